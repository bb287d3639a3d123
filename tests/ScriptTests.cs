using System;
using data;
using form;
using main;
using Xunit;

namespace Tests
{
	/// <summary>Event scripts run through the game's frames. The talk window's input is another issue's, so a test closes a talk by hand (Pop).</summary>
	public class ScriptTests : GameTest
	{

		public ScriptTests()
		{
			AddLeader();
			app_.GetFormManager().ChangeCurrentForm(apdat_.frmGame_);
			TestApp.Frame(app_);
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		// Event 289 (a town's first visit): a talk, then 500 money.
		[Fact]
		public void ScriptStoppedOnATalkGoesOnAfterTheTalkCloses()
		{
			long money = (long)apdat_.save_.lngs[1];
			SubForm talk = (SubForm)apdat_.ExecEvent(289, "はじまりの村");
			TestApp.Frame(app_);
			Assert.Same(talk, Top());
			Assert.Equal(0, talk.type_);
			Assert.Contains("text 30,71 \"会話ウィンドウ\" 12px #ffffff", bririlin.unity.ui.Canvas.GetInstance().GetFrame());
			Assert.Equal(money, (long)apdat_.save_.lngs[1]);
			talk.Pop();
			TestApp.Frame(app_);
			Assert.Equal(money + 500, (long)apdat_.save_.lngs[1]);
			Assert.Equal(0, apdat_.popupScriptBuffer_.Size());
			Assert.Same(apdat_.frmGame_, app_.GetFormManager().GetTopForm());
		}

		[Fact]
		public void MoneyEventSavedHalfwayGoesOnOnceAfterLoadGame()
		{
			long money = (long)apdat_.save_.lngs[1];
			SubForm talk = (SubForm)apdat_.ExecEvent(289, "はじまりの村");
			apdat_.OnSaveGame(false);
			Assert.True(apdat_.LoadGame());
			Assert.True(apdat_.CheckAlreadyEvent(289));
			talk.Pop();
			TestApp.Frame(app_);
			TestApp.Frame(app_);
			Assert.Equal(money + 500, (long)apdat_.save_.lngs[1]);
			Assert.Equal(0, apdat_.popupScriptBuffer_.Size());
			apdat_.OnSaveGame(false);
			Assert.True(apdat_.LoadGame());
			Assert.True(apdat_.CheckAlreadyEvent(289));
			Assert.Equal(money + 500, (long)apdat_.save_.lngs[1]);
		}

		// The same through the menus: 施設 shows on a new game, and its labs let 機体のｶｽﾀﾏｲｽﾞ open.
		[Fact]
		public void CustomisationFromTheFacilitiesMenuShowsItsHelpOnce()
		{
			Key(bririlin.unity.input.constant.KEY.A);
			for (int i = 0; i < 3; i++)
			{
				Key(bririlin.unity.input.constant.KEY.Down);
			}
			Key(bririlin.unity.input.constant.KEY.A);
			SubForm menu = Top();
			Assert.Equal(3, menu.type_);
			for (int n = 0; n < 50 && menu.menus_[menu.select_][0] != 15; n++)
			{
				Key(bririlin.unity.input.constant.KEY.Down);
			}
			Key(bririlin.unity.input.constant.KEY.A);
			Assert.Equal(0, Top().type_);
			Top().Pop();
			TestApp.Frame(app_);
			Assert.Equal(34, Top().type_);
			Top().Pop();
			TestApp.Frame(app_);
			Assert.Same(menu, Top());
			Key(bririlin.unity.input.constant.KEY.A);
			Assert.Equal(34, Top().type_);
		}

		// The rest of event 289 from its money line, kept in the save, runs on the base once its time has come.
		[Fact]
		public void DelayedEventKeptInTheSaveRunsOnTheBaseWhenDue()
		{
			long money = (long)apdat_.save_.lngs[1];
			apdat_.delayEvents_.AddElement(new game.DelayEvent(289, 1, null, null, AppData.GetTimeMillis() + 60000));
			apdat_.delayEvents_.AddElement(new game.DelayEvent(289, 1, null, null, AppData.GetTimeMillis()));
			apdat_.OnSaveGame(false);
			Assert.True(apdat_.LoadGame());
			TestApp.Frame(app_);
			Assert.Equal(money + 500, (long)apdat_.save_.lngs[1]);
			Assert.Equal(1, apdat_.delayEvents_.Size());
		}

		[Fact]
		public void AnEventWithoutARecordRunsNothing()
		{
			Assert.Null(apdat_.ExecEvent(204));
			Assert.False(apdat_.CheckAlreadyEvent(204));
		}
	}
}
