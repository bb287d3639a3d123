using System;
using data;
using form;
using main;
using Xunit;

namespace Tests
{
	/// <summary>Event scripts run through the game's frames. A test closes a talk by hand (Pop).</summary>
	public class ScriptTests : GameTest
	{
		public ScriptTests()
		{
			AddLeader();
			ShowTheBase();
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
			Frames(2);
			Assert.Equal(money + 500, (long)apdat_.save_.lngs[1]);
			Assert.Equal(0, apdat_.popupScriptBuffer_.Size());
			apdat_.OnSaveGame(false);
			Assert.True(apdat_.LoadGame());
			Assert.True(apdat_.CheckAlreadyEvent(289));
			Assert.Equal(money + 500, (long)apdat_.save_.lngs[1]);
		}

		/// <summary>FIRE and some frames, each dialog's type noted, until the base is back on top.</summary>
		private System.Collections.Generic.List<int> CloseAll()
		{
			System.Collections.Generic.List<int> seen = new System.Collections.Generic.List<int>();
			for (int i = 0; i < 60 && app_.GetFormManager().GetTopForm() != apdat_.frmGame_; i++)
			{
				if (Top() != null)
				{
					seen.Add(Top().type_);
				}
				Key(bririlin.unity.input.constant.KEY.A);
				Frames(40);
			}
			Assert.Same(apdat_.frmGame_, app_.GetFormManager().GetTopForm());
			return seen;
		}

		// Stamina comes back one a minute from the recorded time; the last one is the runway's repair (opcode 17).
		[Fact]
		public void StaminaComesBackOverTimeAndTheRunwaysRepairFillsIt()
		{
			int repairs = apdat_.eventNum_[AppData.EVENT_RUNWAY_REPAIR];
			apdat_.save_.ints[25] = 0;
			apdat_.save_.lngs[3] = AppData.GetTimeMillis() - 3 * AppData.STAMINA_RECOVER_MILLIS - 1000;
			TestApp.Frame(app_);
			Assert.Equal(3, (int)apdat_.save_.ints[25]);
			Assert.Equal(repairs, apdat_.eventNum_[AppData.EVENT_RUNWAY_REPAIR]);
			apdat_.save_.lngs[3] = AppData.GetTimeMillis() - apdat_.GetStaminaMax() * AppData.STAMINA_RECOVER_MILLIS;
			TestApp.Frame(app_);
			Assert.Equal(apdat_.GetStaminaMax(), (int)apdat_.save_.ints[25]);
			Assert.Equal(repairs + 1, apdat_.eventNum_[AppData.EVENT_RUNWAY_REPAIR]);
			Assert.True(AppData.GetTimeMillis() - (long)apdat_.save_.lngs[3] < AppData.STAMINA_RECOVER_MILLIS);
		}

		[Fact]
		public void ARankUpRefillsTheStaminaToTheNewRanksMax()
		{
			apdat_.save_.ints[25] = 0;
			int max = apdat_.GetStaminaMax();
			int rank = (int)apdat_.save_.ints[EnumISave.STAR_RANK.num_];
			apdat_.ExecuteScript(new int[][] { new int[] { 16, 2 } });
			Assert.Equal(rank + 2, (int)apdat_.save_.ints[EnumISave.STAR_RANK.num_]);
			Assert.True(apdat_.GetStaminaMax() > max);
			Assert.Equal(apdat_.GetStaminaMax(), (int)apdat_.save_.ints[25]);
			// RANKUP's second page says so.
			Frames(20);
			Assert.Equal(SubForm.TYPE_RANKUP, Top().type_);
			Key(bririlin.unity.input.constant.KEY.A);
			Frames(20);
			Assert.Contains(bririlin.unity.ui.Canvas.GetInstance().GetFrame(), d => d.Contains("ｽﾀﾐﾅ"));
			Key(bririlin.unity.input.constant.KEY.A);
			Assert.Same(apdat_.frmGame_, app_.GetFormManager().GetTopForm());
		}

		[Fact]
		public void ThePhotoBonusOpensWithItsItemAndGivesIt()
		{
			ItemData potion = apdat_.itemData_[apdat_.photoBonusData_[0].item_];
			long stock = potion.GetStock();
			apdat_.save_.ints[124] = apdat_.photoBonusData_[0].points_;
			apdat_.UpdatePhotoBonus();
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_PHOTO_BONUS, Top().type_);
			Assert.Equal(stock, potion.GetStock());
			CloseAll();
			Assert.Equal(stock + apdat_.photoBonusData_[0].itemNum_, potion.GetStock());
			Assert.Equal(1, (int)apdat_.save_.ints[125]);
		}

		[Fact]
		public void AMedalRisesOnceWhenItsCountReachesItsGoal()
		{
			DecorationData explorer = apdat_.decorationData_[0];
			apdat_.stageData_[0].clearCnt_ = (int)explorer.acquireValues_[0];
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_ACQUIRE_DECORATION, Top().type_);
			Frames(2);
			// Its picture, drawn into itself each frame, holds itself once.
			Assert.DoesNotContain(Top().offscreen_.Image.drawn_, line => line.StartsWith("  "));
			// Once the award's text is shown, the alert beside it is drawn outside the text's clip.
			Frames(40);
			bririlin.unity.ui.Graphics g = new bririlin.unity.ui.Graphics();
			Top().Draw(g);
			Assert.Contains(g.drawn_, line => line.StartsWith("image 203,") && !line.Contains("clip"));
			Assert.Equal(0, explorer.acquireRank_);
			CloseAll();
			Assert.Equal(1, explorer.acquireRank_);
			Assert.NotEqual(0L, explorer.acquireDate_[0]);
			TestApp.Frame(app_);
			Assert.Same(apdat_.frmGame_, app_.GetFormManager().GetTopForm());
		}

		[Fact]
		public void TheEndingDraws()
		{
			Open(new SubForm(SubForm.TYPE_ENDING));
			Frames(60);
			Assert.Contains("クリア", string.Join("\n", bririlin.unity.ui.Canvas.GetInstance().GetFrame()));
		}

		// The second stage's first clear: a new area, its news, goods on sale, a room, a training and a pilot; once.
		[Fact]
		public void AStagesClearEventOpensItsDialogsOnce()
		{
			// The new area's picture flies the leader; the pilot who joins is a resident.
			apdat_.GetLeader().NewGame();
			for (int i = 1; i < 24; i++)
			{
				Character resident = new Character(i);
				resident.NewGame();
				apdat_.AddNewCharacter(resident);
			}
			apdat_.ExecEvent(AppData.EVENT_STAGE_CLEAR + 1, "ソラ");
			System.Collections.Generic.List<int> seen = CloseAll();
			foreach (int type in new int[] { SubForm.TYPE_NEW_FIELD, 11, SubForm.TYPE_NEW_PARTS, SubForm.TYPE_NEW_AIRPLANE, SubForm.TYPE_NEW_FLOOR, SubForm.TYPE_NEW_TRAINING, SubForm.TYPE_EMPLOY })
			{
				Assert.Contains(type, seen);
			}
			Assert.NotEqual(0, apdat_.areaData_[1].state_);
			Assert.NotEqual(0, apdat_.stageData_[2].state_);
			// The pilot who joins (opcode 13, テストパイロット) is ready to fly: state 2, as the sorties take their pilots.
			Assert.Equal(2, apdat_.characters_[1].state_);
			Assert.Null(apdat_.ExecEvent(AppData.EVENT_STAGE_CLEAR + 1, "ソラ"));
			apdat_.ExecEvent(AppData.EVENT_STAGE_CLEAR + 2);
			Assert.Contains(SubForm.TYPE_ADD_FLOOR, CloseAll());
		}

		// The town-leave talk (552) runs at the first leave only, as its terms say.
		[Fact]
		public void TheTownLeaveTalkRunsOnce()
		{
			Assert.NotNull(apdat_.ExecEvent(EnumTag.VFID_ADVENTURE_TOWN_SELECT.num_));
			CloseAll();
			Assert.Null(apdat_.ExecEvent(EnumTag.VFID_ADVENTURE_TOWN_SELECT.num_));
		}

		[Fact]
		public void AnEventWithoutARecordRunsNothing()
		{
			Assert.Null(apdat_.ExecEvent(204));
			Assert.False(apdat_.CheckAlreadyEvent(204));
		}
	}
}
