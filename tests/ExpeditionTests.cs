using System;
using bririlin.unity.input.constant;
using bririlin.unity.ui;
using data;
using form;
using main;
using Xunit;

namespace Tests
{
	/// <summary>The expedition end to end through the game's own forms and keys: plan, field, battle, result, retreat.</summary>
	public class ExpeditionTests : DepartureTest
	{
		public ExpeditionTests()
		{
			// The residents, made by hand: the battle start reads characters_[1].
			for (int i = 0; i < 24; i++)
			{
				Character resident = new Character(i);
				resident.NewGame();
				apdat_.AddNewCharacter(resident);
			}
		}

		/// <summary>The main menu's 探検に出発, the area, the stage, the leader as pilot in the first plane, and 出発する.</summary>
		private void Depart()
		{
			OpenPlan();
			ChooseTheLeaderAndDepart();
			ToTheField();
			TestApp.Frame(app_);
		}

		/// <summary>Steps back and forth by the start until an enemy meets the group.</summary>
		private BattleForm MeetEnemy()
		{
			for (int i = 0; i < 200 && TopForm() != apdat_.frmBattle_; i++)
			{
				Key(i % 2 == 0 ? KEY.Right : KEY.Left);
			}
			Assert.Same(apdat_.frmBattle_, TopForm());
			return apdat_.frmBattle_;
		}

		[Fact]
		public void APlannedSortieShowsTheFieldAndMeetsAnEnemyInBattle()
		{
			int stamina = (int)apdat_.save_.ints[25];
			// No server: the helpers end in the connection error, the upload of the pupil at hand fails, and the team departs all the same.
			Character pupil = new Character(0) { type_ = 4 };
			pupil.NewGame();
			apdat_.AddNewCharacter(pupil);
			OpenPlan();
			ChooseTheLeaderAndDepart();
			Until(() => TopType() == 1);
			Assert.StartsWith("通信に失敗しました", Top().text_);
			ToTheField();
			TestApp.Frame(app_);
			Assert.True(Shows("草原の入口"));
			Assert.Equal(stamina - apdat_.stageData_[0].GetStaminaCost(), (int)apdat_.save_.ints[25]);
			MeetEnemy();
			// Every fourth turn on plain ground meets an enemy.
			Assert.Equal(FieldForm.ENCOUNTER_TURNS, apdat_.field_.GetTurn());
			Frames(60);
			Assert.True(Shows("ソラ"));
			Assert.True(Shows("ワタリドリ") || Shows("イワガメ") || Shows("ヒノトカゲ"));
		}

		[Fact]
		public void TheCommandAndATargetShootTheEnemy()
		{
			// A slot with no weapon is refused: the first plane carries a gun of one shot.
			game.Parts gun = new game.Parts(apdat_.partsData_[2]);
			gun.SetUseMax(1);
			((game.Airplane)apdat_.airplanes_.ElementAt(0)).parts_[1][0] = gun;
			Depart();
			MeetEnemy();
			game.field.FieldUnit enemy = apdat_.field_.myGroup_.target_.units_[0];
			// The talk of the first battle, then the friend's turn.
			Frames(300);
			Key(KEY.A);
			Frames(300);
			// コマンド, the first command, the enemy as target.
			Key(KEY.Right);
			Key(KEY.A);
			Frames(30);
			Key(KEY.A);
			Frames(30);
			Key(KEY.A);
			Frames(30);
			Key(KEY.A);
			Func<bool> shot = () => apdat_.bullets_.Size() > 0 && ((global::Bullet)apdat_.bullets_.ElementAt(0)).targets_[0] == enemy.fighter_;
			Until(shot);
			Assert.True(shot());
			Assert.True(Shows("ソラの7.7mm機銃!!"));
		}

		/// <summary>FIRE and some frames, each dialog's type and each frame's drawing noted, until the base is back on top.</summary>
		private System.Collections.Generic.List<int> CloseAllToTheBase(System.Collections.Generic.List<string> drawn)
		{
			System.Collections.Generic.List<int> seen = new System.Collections.Generic.List<int>();
			for (int i = 0; i < 100 && TopForm() != apdat_.frmGame_; i++)
			{
				seen.Add(TopType());
				Key(KEY.A);
				Frames(40);
				drawn.AddRange(Canvas.GetInstance().GetFrame());
			}
			Assert.Same(apdat_.frmGame_, TopForm());
			return seen;
		}

		// 草原の入口 from its start to its goal, the 4th turn on its casket's cell (no enemy there).
		private static readonly int[] CLEAR_ROUTE = { KEY.Right, KEY.Right, KEY.Left, KEY.Right, KEY.Right, KEY.Down, KEY.Right };

		[Fact]
		public void AFirstClearGivesItsBonusesGrowsTheTownOpensTheNextStageAndMarksItsOwnForTheBell()
		{
			TownData town = apdat_.townData_[0];
			town.ChangeState(1);
			long potions = apdat_.itemData_[1].GetStock();
			long scrap = apdat_.itemData_[2].GetStock();
			Depart();
			foreach (int key in CLEAR_ROUTE)
			{
				Key(key);
			}
			Assert.Equal(1, apdat_.stageData_[0].clearCnt_);
			System.Collections.Generic.List<string> drawn = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<int> seen = CloseAllToTheBase(drawn);
			Assert.Contains(SubForm.TYPE_ADV_SPECIAL_BONUS, seen);
			// The bonus's box draws its markup: the prize in colour, 獲得しました!! on the next line.
			Assert.Contains(drawn, d => d.Contains("\"鉄くず 5個\"#0070ff"));
			Assert.DoesNotContain(drawn, d => d.Contains("<co="));
			Assert.Contains(SubForm.TYPE_TOWN_GROWTH, seen);
			Assert.Contains(SubForm.TYPE_GUEST, seen);
			Assert.Contains(SubForm.TYPE_GIFT, seen);
			// The first-clear prize (回復薬 x3, the casket's one besides) and the exploration prize (鉄くず x5).
			Assert.Equal(potions + 1 + apdat_.stageData_[0].firstPrizeItemNum_, apdat_.itemData_[1].GetStock());
			Assert.Equal(scrap + apdat_.stageData_[0].achievePrizeItemNum_, apdat_.itemData_[2].GetStock());
			Assert.True(town.growth_ > 0);
			Assert.NotEqual(0, apdat_.stageData_[1].state_);
			Assert.Equal(7, apdat_.stageData_[0].highscoreTurn_);

			// The clear marks the stage (state 2): the bell ringer, come to the base, rings there for its cost, and refuses without the money.
			StageData stage = apdat_.stageData_[0];
			Assert.Equal(2, stage.state_);
			long money = (long)apdat_.save_.lngs[1];
			long cost = stage.GetBellCost();
			int level = stage.GetLevel();
			apdat_.SetGuestChara(19, true);
			Key(KEY.A);
			Top().SetTouchValue(786432 | 19, 19);
			Key(33554432);
			Assert.Equal(SubForm.TYPE_BELL_FIELD, Top().type_);
			Key(KEY.A);
			Key(KEY.A);
			Assert.Equal((SubForm.TYPE_BELL_EXEC, money - cost, level + 1), (Top().type_, (long)apdat_.save_.lngs[1], stage.GetLevel()));
			// Back on the main menu.
			Key(KEY.A);
			Key(KEY.A);
			apdat_.save_.lngs[1] = 0L;
			Top().SetTouchValue(786432 | 19, 19);
			Key(33554432);
			Key(KEY.A);
			Key(KEY.A);
			Assert.True(Shows("お金が足りません"));
		}

		[Fact]
		public void ARetreatEndsInAFailedResultWithTheTripsTurnsAndKeepsNoBestTurns()
		{
			Depart();
			Key(KEY.Right);
			Key(KEY.Left);
			Key(SOFT2);
			Frames(5);
			Assert.Equal(SubForm.TYPE_ESCAPE_SELECT, TopType());
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal((32, "撤退しました"), (Top().type_, Top().text_));
			Until(SubForm.TYPE_ADVENTURE_RESULT);
			SubForm result = Top();
			Assert.Equal((1, 2), (result.arg1_, result.qlist2_[0][0]));
			CloseAllToTheBase(new System.Collections.Generic.List<string>());
			Assert.Equal((-1, 0), (apdat_.stageData_[0].highscoreTurn_, apdat_.stageData_[0].clearCnt_));
		}

		[Fact]
		public void ThePlaneCellPicksAPlaneWhoseSlotTakesTheSlotsPlaneBefore()
		{
			OpenPlan();
			SubForm plan = Top();
			Key(KEY.Up);
			Key(KEY.Up);
			Key(KEY.A);
			int first = plan.qlist1_[0][1];
			int second = plan.qlist1_[1][1];
			Assert.NotEqual(-1, first);
			Key(KEY.Up);
			Key(KEY.Right);
			Key(KEY.A);
			SubForm list = Top();
			Assert.Equal(29, list.type_);
			for (int i = 0; i < list.list1_.Length && list.list1_[list.select_] != first; i++)
			{
				Key(KEY.Down);
			}
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(23, Top().type_);
			Assert.True(Shows("乗機を交換する"));
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Same(plan, TopForm());
			Assert.Equal(new[] { second, first }, new[] { plan.qlist1_[0][1], plan.qlist1_[1][1] });
		}

		[Fact]
		public void TheReleaseRowDrawsThePlaneListsWeaponsTabWithNoPlane()
		{
			OpenPlan();
			Key(KEY.Up);
			Key(KEY.Up);
			Key(KEY.A);
			Key(KEY.Up);
			Key(KEY.A);
			SubForm list = Top();
			for (int i = 0; i < list.list1_.Length && list.list1_[list.select_] != -1; i++)
			{
				Key(KEY.Up);
			}
			for (int i = 0; i < list.tabs_.Length && list.tabs_[list.page_] != 3; i++)
			{
				Key(KEY.Right);
			}
			Graphics g = new Graphics();
			list.Draw(g);
			Assert.Contains(g.drawn_, d => d.Contains("[搭乗機の解除]"));
		}
	}
}
