using System.Linq;
using bririlin.unity.input.constant;
using form;
using game;
using game.room;
using Xunit;

namespace Tests
{
	/// <summary>An item's one count, as 持ち物, the quest board, the tool cafe, analysis and an expedition read and change it, on a new game.</summary>
	public class ItemTests : DepartureTest
	{
		/// <summary>The main menu's 格納庫, 持ち物: the item ids its list (全て) shows.</summary>
		private int[] Belongings()
		{
			Key(KEY.A);
			Key(KEY.Down);
			Key(KEY.A);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_BELONGINGS, TopType());
			java.util.Vector all = (java.util.Vector)((object[])Top().ary1_.ElementAt(0))[1];
			return Enumerable.Range(0, all.Size()).Select(i => ((DataPack)all.ElementAt(i)).GetItem()).Where(item => item != null).Select(item => item.GetItemId()).ToArray();
		}

		/// <summary>Two dialogs back to the base; the auto save's dialog takes a frame over it.</summary>
		private void Back()
		{
			Key(SOFT2);
			Key(SOFT2);
			Frames(2);
		}

		/// <summary>The main menu's 施設.</summary>
		private SubForm Facilities()
		{
			Key(KEY.A);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.A);
			return Top();
		}

		[Fact]
		public void ANewGameListsItsStockInTheBelongings()
		{
			Assert.Equal(new[] { 1, 9 }, Belongings());
			Assert.Equal((3L, 1L), (apdat_.items_[1].GetStock(), apdat_.items_[9].GetStock()));
			Assert.True(Shows("7種類"));
		}

		[Fact]
		public void AQuestsHandInTakesItsItemsAndGivesItsPrizes()
		{
			long potions = apdat_.GetStockItem(1);
			long charms = apdat_.GetStockItem(11);
			int points = (int)apdat_.save_.ints[15];
			// 依頼: 鉄くず集め (3個) is taken, then, once the items are held, handed in from 受注.
			Key(KEY.A);
			for (int i = 0; i < 4; i++)
			{
				Key(KEY.Down);
			}
			Key(KEY.A);
			SubForm board = Top();
			Key(KEY.A);
			Quest quest = (Quest)Top().ary1_.ElementAt(Top().page_);
			Key(KEY.A);
			Assert.Equal((board, 1), (Top(), apdat_.GetAcceptQuestNum()));
			apdat_.AddStockItem(2, 0, 5);
			Key(KEY.Left);
			Key(KEY.A);
			Key(KEY.A);
			// 成功報酬 (43) gives the first prize as it closes back to the board; the success script the points and the rest.
			Assert.Equal(43, TopType());
			Frames(20);
			Key(KEY.A);
			Assert.Same(board, Top());
			Assert.Equal(2L, apdat_.items_[2].GetStock());
			Assert.Null(apdat_.GetQuest(quest.id_));
			Assert.NotEqual(0L, quest.data_.completeDate_);
			Assert.Equal((potions + 2, charms + 2, points + 20), (apdat_.GetStockItem(1), apdat_.GetStockItem(11), (int)apdat_.save_.ints[15]));
			// The done tab lists it.
			Key(KEY.Right);
			Key(KEY.Right);
			Assert.True(Shows("全  1件"));
			Back();
			Assert.Contains(2, Belongings());
			Assert.Equal(2L, apdat_.GetStockItem(2));
		}

		// The drone (item 9) takes 30 minutes and brings 3 scrap and a potion.
		[Fact]
		public void TheDroneBringsItsItemsOnceItsTimeHasPassedAndTheToolCafeGreys()
		{
			// A medal is worth an hour: one makes it at once.
			Assert.Equal(0L, apdat_.itemData_[9].GetUseItemTime(1));
			SubForm menu = Facilities();
			Assert.Contains(menu.menus_, row => row[0] == 38 && row[1] == 1);
			// 道具カフェ, the drone, without medals.
			Key(KEY.A);
			Key(KEY.A);
			Key(KEY.A);
			Assert.Equal((menu, 9), (Top(), (int)apdat_.save_.ints[SubForm.TYPE_ADD_FLOOR]));
			Key(KEY.A);
			Assert.True(Shows("\"0:30:00\"") || Shows("\"0:29:59\""));
			// Not yet: the cafe's list takes no tap on the running tool.
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_USE_TOOL_SELECT, TopType());
			apdat_.save_.lngs[22] = (long)apdat_.save_.lngs[22] - (long)apdat_.save_.lngs[23];
			Key(KEY.A);
			Assert.Equal((0L, 3L, -1), (apdat_.GetStockItem(9), apdat_.GetStockItem(2), (int)apdat_.save_.ints[SubForm.TYPE_ADD_FLOOR]));
			// Once the box has opened, the window over it lists the finds.
			Frames(90);
			Assert.True(Shows("\"鉄くず\"") && Shows("\"回復薬\""));
			Key(KEY.A);
			Back();
			menu = Facilities();
			Assert.Contains(menu.menus_, row => row[0] == 38 && row[1] == -1);
			// The greyed row refuses.
			Key(KEY.A);
			Assert.Same(menu, Top());
			Back();
			Assert.DoesNotContain(9, Belongings());
		}

		/// <summary>施設, ｱｲﾃﾑの解析 (the new game's research lab), its first slot's picker.</summary>
		private SubForm OpenAnalysisPicker()
		{
			Facilities();
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.A);
			Until(SubForm.TYPE_ANALYZE);
			SubForm analysis = Top();
			Key(KEY.A);
			Until(SubForm.TYPE_ANALYZE_ITEM);
			return analysis;
		}

		[Fact]
		public void BackInTheAnalysisPickerLeavesTheSlotEmpty()
		{
			apdat_.AddStockItem(11, 0, 2);
			SubForm analysis = OpenAnalysisPicker();
			Key(SOFT2);
			Assert.Same(analysis, Top());
			Assert.All(analysis.list1_, slot => Assert.Equal(-1, slot));
			Back();
			Key(SOFT2);
			Frames(3);
			Assert.Same(apdat_.frmGame_, TopForm());
			Assert.Equal(1, apdat_.hangar_.GetIdleFloors(3));
		}

		[Fact]
		public void ASuccessfulAnalysissBlueprintIsInTheBelongings()
		{
			apdat_.AddStockItem(11, 0, 2);
			long money = (long)apdat_.save_.lngs[1];
			OpenAnalysisPicker();
			// The picker shows the charms held.
			Assert.True(Shows("2個"));
			Key(KEY.A);
			Key(KEY.Down);
			Key(KEY.A);
			Until(SubForm.TYPE_ANALYZE_CONFIRM);
			Key(KEY.A);
			Assert.Equal(1L, apdat_.GetStockItem(11));
			Assert.Equal(money - apdat_.items_[apdat_.GetItemIndex(11, 0)].GetAnalyzeCost(), (long)apdat_.save_.lngs[1]);
			Back();
			Frames(3);
			Assert.Same(apdat_.frmGame_, TopForm());
			Assert.Equal(0, apdat_.hangar_.GetIdleFloors(3));
			LaboTask task = apdat_.hangar_.floors_.SelectMany(row => row).First(f => f != null && f.laboTask_ != null && f.laboTask_.type_ == 3).laboTask_;
			// The roll made at the start comes out a success.
			task.analyzeResult_[0][2] = 1;
			task.timeBegin_ -= task.timeLength_;
			Frames(3);
			Assert.Equal(SubForm.TYPE_ANALYZE_FINISH, TopType());
			Frames(80);
			Key(KEY.A);
			Frames(3);
			Assert.Same(apdat_.frmGame_, TopForm());
			Assert.Equal(1L, apdat_.GetStockItem(12));
			Assert.True(apdat_.itemData_[11].analyzed_);
			Assert.Contains(12, Belongings());
		}

		[Fact]
		public void AToolLoadedForAnExpeditionComesBackWhenItEnds()
		{
			long potions = apdat_.GetStockItem(1);
			// 探検に出発, the area, the stage; a 回復薬 loaded, the leader as pilot, 出発する.
			OpenPlan();
			Key(KEY.Up);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_INVENTORY_SELECT, TopType());
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_ADVENTURE_PLAN, TopType());
			Assert.Equal(potions - 1, apdat_.GetStockItem(1));
			Key(KEY.Down);
			ChooseTheLeaderAndDepart();
			ToTheField();
			Assert.Same(apdat_.frmField_, TopForm());
			Assert.Equal(potions - 1, apdat_.GetStockItem(1));
			// 戻る and the leader retreats.
			Key(SOFT2);
			Until(SubForm.TYPE_ESCAPE_SELECT);
			Key(KEY.A);
			Frames(3);
			Assert.Equal(potions, apdat_.GetStockItem(1));
		}
	}
}
