using System;
using System.Linq;
using bririlin.unity.input.constant;
using bririlin.unity.ui;
using form;
using game;
using game.room;
using Xunit;

namespace Tests
{
	/// <summary>An item's one count, as 持ち物, the quest board, the tool cafe, analysis and an expedition read and change it, on a new game.</summary>
	public class ItemTests : DepartureTest
	{
		private const int SOFT2 = 4194304;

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
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("7種類"));
		}

		[Fact]
		public void AQuestsHandInTakesItsItemsAndGivesItsPrizes()
		{
			apdat_.AddStockItem(2, 0, 5);
			long potions = apdat_.GetStockItem(1);
			long charms = apdat_.GetStockItem(11);
			int points = (int)apdat_.save_.ints[15];
			// 依頼: 鉄くず集め (3個) is taken, then handed in from 受注.
			Key(KEY.A);
			for (int i = 0; i < 4; i++)
			{
				Key(KEY.Down);
			}
			Key(KEY.A);
			SubForm board = Top();
			Key(KEY.A);
			Key(KEY.A);
			Key(KEY.Left);
			Key(KEY.A);
			Key(KEY.A);
			// 成功報酬 (43) gives the first prize as it closes back to the board; the success script the points and the rest.
			for (int i = 0; i < 20; i++)
			{
				TestApp.Frame(app_);
			}
			Key(KEY.A);
			Assert.Same(board, Top());
			Assert.Equal(2L, apdat_.items_[2].GetStock());
			Assert.Equal(potions + 2, apdat_.GetStockItem(1));
			Assert.Equal(charms + 2, apdat_.GetStockItem(11));
			Assert.Equal(points + 20, (int)apdat_.save_.ints[15]);
			Key(SOFT2);
			Key(SOFT2);
			// The auto save's dialog takes a frame over the base.
			Frames(2);
			Assert.Contains(2, Belongings());
			Assert.Equal(2L, apdat_.GetStockItem(2));
		}

		[Fact]
		public void TheDroneIsUsedUpAndTheToolCafeGreys()
		{
			SubForm menu = Facilities();
			Assert.Contains(menu.menus_, row => row[0] == 38 && row[1] == 1);
			// 道具カフェ, the drone, three medals make it at once.
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_USE_TOOL_SELECT, TopType());
			Key(KEY.A);
			Key(KEY.Right);
			Key(KEY.Right);
			Key(KEY.Right);
			Key(KEY.A);
			Frames(60);
			Key(KEY.A);
			Assert.Equal(0L, apdat_.GetStockItem(9));
			Assert.Equal(3L, apdat_.GetStockItem(2));
			Key(SOFT2);
			Key(SOFT2);
			// The auto save's dialog takes a frame over the base.
			Frames(2);
			menu = Facilities();
			Assert.Contains(menu.menus_, row => row[0] == 38 && row[1] == -1);
			// The greyed row refuses.
			Key(KEY.A);
			Assert.Same(menu, Top());
			Key(SOFT2);
			Key(SOFT2);
			// The auto save's dialog takes a frame over the base.
			Frames(2);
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
			Key(SOFT2);
			Key(SOFT2);
			// The auto save's dialog takes a frame over the base.
			Frames(2);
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
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("2個"));
			Key(KEY.A);
			Key(KEY.Down);
			Key(KEY.A);
			Until(SubForm.TYPE_ANALYZE_CONFIRM);
			Key(KEY.A);
			Assert.Equal(1L, apdat_.GetStockItem(11));
			Assert.Equal(money - apdat_.items_[apdat_.GetItemIndex(11, 0)].GetAnalyzeCost(), (long)apdat_.save_.lngs[1]);
			Key(SOFT2);
			Key(SOFT2);
			// The auto save's dialog takes a frame over the base.
			Frames(5);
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
