using System;
using System.Linq;
using bririlin.common.cfg;
using bririlin.unity.surface;
using bririlin.unity.ui;
using data;
using game;
using form;
using main;
using surface;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The sounds and the debug menu of a new game at its base.</summary>
	public class SoundDebugTests : GameTest
	{
		public SoundDebugTests()
		{
			AudioSource.played_.Clear();
			AddLeader();
			ShowTheBase();
		}

		public override void Dispose()
		{
			Config.DEBUG = false;
			base.Dispose();
		}

		[Fact]
		public void TheBaseMusicPlaysAndAJingleIsFollowedByItsMusic()
		{
			Assert.Equal(new[] { "play bgm_lobby.ogg loop" }, AudioSource.played_);
			apdat_.PlayJingle(EnumBgm.SUCCESS, EnumBgm.LOBBY);
			TestApp.Frame(app_);
			Assert.Equal(new[] { "play bgm_lobby.ogg loop", "stop bgm_lobby.ogg", "play jingle_success.ogg", "play bgm_lobby.ogg loop" }, AudioSource.played_);
		}

		[Fact]
		public void AMenuMovePlaysItsEffect()
		{
			Key(KeyPad.KEY_FIRE);
			Key(KeyPad.KEY_DOWN);
			Assert.Equal("play se_menu_select.ogg", AudioSource.played_.Last());
		}

		[Fact]
		public void AMutedVolumePlaysNothing()
		{
			apdat_.sysSave_.ints[SubForm.CONFIG_SYSI] = 0;
			apdat_.sysSave_.ints[SubForm.CONFIG_SYSI + 1] = 0;
			TestApp.Frame(app_);
			apdat_.PlaySe(EnumSe.MENU_SELECT);
			apdat_.PlayJingle(EnumBgm.SUCCESS, EnumBgm.LOBBY);
			TestApp.Frame(app_);
			Assert.Equal(new[] { "play bgm_lobby.ogg loop", "stop bgm_lobby.ogg" }, AudioSource.played_);
		}

		[Fact]
		public void TheDebugBuildsDebugKeyOpensTheMenuWhoseMedalRowAddsMedals()
		{
			int medals = apdat_.GetMedal();
			// The rows: 経過時間, 資金, ﾏｲﾙﾎﾟｲﾝﾄ, メダル.
			DebugRow(3);
			Key(KeyPad.KEY_RIGHT);
			Assert.Equal(medals + 10, apdat_.GetMedal());
			// The right soft key shows the leave label.
			Key(SOFT2);
			TestApp.Frame(app_);
			Assert.Same(apdat_.frmGame_, TopForm());
			// The header's medal digits.
			Assert.Contains("image 248,2 8x12 num2.png [0,0 8x12]", Canvas.GetInstance().GetFrame());
		}

		/// <summary>The debug build's menu, opened by its debug key, with the cursor on the row.</summary>
		private DebugForm DebugRow(int row)
		{
			Config.DEBUG = true;
			// The pad draws its debug bar; its "debug" button lies at 3,300 (28x15) on the screen.
			TestApp.Frame(app_);
			Tap(15, 307);
			DebugForm debug = (DebugForm)TopForm();
			for (int i = 0; i < row; i++)
			{
				Key(KeyPad.KEY_DOWN);
			}
			return debug;
		}

		[Fact]
		public void ThePlaneAndMotionViewersShowTheirListsAndTheBackKeyLeavesThemToTheBasesMusic()
		{
			DebugForm debug = DebugRow(18);
			Assert.Equal("戻る", Canvas.GetInstance().GetSoftLabel(1));
			Key(KeyPad.KEY_FIRE);
			Key(KeyPad.KEY_RIGHT);
			Assert.True(Shows("機体 [001/"));
			Key(SOFT2);
			Key(KeyPad.KEY_DOWN);
			Key(KeyPad.KEY_FIRE);
			TestApp.Frame(app_);
			Assert.True(Shows("ﾌｨｰﾙﾄﾞ  000/"));
			Key(SOFT2);
			Assert.True(Shows("モーション確認"));
			Assert.Same(debug, TopForm());
			// The motion view's music stops back on the base, whose own plays again.
			Assert.Contains("play bgm_wh02.ogg loop", AudioSource.played_);
			Key(SOFT2);
			TestApp.Frame(app_);
			Assert.Equal("play bgm_lobby.ogg loop", AudioSource.played_.Last());
		}

		[Fact]
		public void DebugInfoTurnsOnTheMainMenusTimeStrip()
		{
			DebugRow(25);
			Key(KeyPad.KEY_FIRE);
			Assert.True(Shows("\"ON\""));
			Key(SOFT2);
			TestApp.Frame(app_);
			Key(KeyPad.KEY_FIRE);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => System.Text.RegularExpressions.Regex.IsMatch(d, "\"\\d+日 *\\d+時 *\\d+分\""));
		}

		[Fact]
		public void RankUpTheMedalsAndEndingOpenTheirDialogs()
		{
			DebugRow(22);
			Key(KeyPad.KEY_FIRE);
			Assert.Equal(SubForm.DO_RANKUP, TopType());
			Top().Pop();
			TestApp.Frame(app_);
			// 勲章受章 (23) awards the medals and the menu goes on.
			Key(KeyPad.KEY_DOWN);
			Assert.True(System.Threading.Tasks.Task.Run(() => Key(KeyPad.KEY_FIRE)).Wait(10000));
			Assert.True(apdat_.decorationData_[1].acquireOk_);
			for (int i = 23; i < 27; i++)
			{
				Key(KeyPad.KEY_DOWN);
			}
			Key(KeyPad.KEY_FIRE);
			Assert.Equal(SubForm.DO_DEBUG_ENDING, TopType());
			// Back on the base, the award's ceremony.
			Top().Pop();
			TestApp.Frame(app_);
			Key(SOFT2);
			Frames(2);
			Assert.Equal(SubForm.TYPE_ACQUIRE_DECORATION, TopType());
		}

		[Fact]
		public void TheReleaseBuildsDebugKeyOpensNothing()
		{
			// The key that the debug build's debug button gives (GamePad.KEY_DEBUG); the release pad has no such button.
			Key(KeyPad.KEY_NUM0);
			Assert.Same(apdat_.frmGame_, TopForm());
		}

		[Fact]
		public void TheDebugMenusElapsedTimeOpensItsAdjustmentWhichMovesTheStartBack()
		{
			long start = (long)apdat_.save_.lngs[13];
			app_.GetFormManager().Push(new DebugForm());
			TestApp.Frame(app_);
			Key(KeyPad.KEY_FIRE);
			TestApp.Frame(app_);
			SubForm adjust = Top();
			Assert.Equal(SubForm.TYPE_DEBUG_TIMEADVANCE, adjust.type_);
			Frames(3);
			Key(KeyPad.KEY_LEFT);
			Assert.Equal(0, adjust.value1_);
			Key(KeyPad.KEY_RIGHT);
			Key(KeyPad.KEY_RIGHT);
			Key(KeyPad.KEY_FIRE);
			Assert.Equal(start - 2 * 3600000L, (long)apdat_.save_.lngs[13]);
			Assert.IsType<DebugForm>(TopForm());
		}
	}
}
