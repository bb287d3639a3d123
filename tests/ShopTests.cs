/*
 * Runs the game's shops, medal shop, billing purchases, lottery and hangar building on a new game.
 * Each form is driven with keys, taps and frames, and the tests check money, medals, stock and
 * which form is on top. OpenShop waits for a form's worker thread before sending keys, and OpenLot
 * and DrawItem walk a lottery from its selection to the prize. The constructor pads the residents
 * so every shop's owner exists. Dispose puts billing item 10's state back, because MyBilling is a
 * single shared instance across tests.
 */
using System;
using bririlin.unity.input.constant;
using bririlin.unity.ui;
using data;
using form;
using game;
using main;
using Xunit;

namespace Tests
{
	/// <summary>The shops, the belongings, the medal shop and the lottery, on a new game with its leader.</summary>
	public class ShopTests : GameTest
	{
		// The key a tap on a guest presses, and the kind of value that names the guest.
		private const int PICK = 33554432;
		private const int TOUCH_GUEST = 786432;

		public ShopTests()
		{
			AddLeader();
			// The shops' owners are residents of the base (character ids up to 31).
			while (apdat_.characters_.Length < 32)
			{
				Character resident = new Character(0);
				resident.name_ = "店主";
				apdat_.AddNewCharacter(resident);
			}
			ShowTheBase();
		}

		public override void Dispose()
		{
			system.billing.MyBilling.GetInstance().GetItem(10).state_ = 0;
			base.Dispose();
		}

		private SubForm OpenShop(SubForm dialog)
		{
			Open(dialog);
			// The medal shop takes no key while its worker reads the store.
			Until(() => dialog.thState_ != 1);
			return dialog;
		}

		[Fact]
		public void TheStoreSellsTwoGoodsAtTheirPricesAndRefusesWithoutMoney()
		{
			// Two goods cost 100 and 500, with 700 in hand. Buying both leaves 100, and another
			// try at the 500 good is refused with the money unchanged.
			apdat_.AddShopGoods(new DataPack(new Item(apdat_.itemData_[1])), 100);
			apdat_.AddShopGoods(new DataPack(new Item(apdat_.itemData_[3])), 500);
			apdat_.save_.lngs[1] = 700;
			long potions = apdat_.GetStockItem(1);
			SubForm shop = OpenShop(new SubForm(21));
			Assert.True(Shows("回復薬") && Shows("飛行帽"));
			// A opens the confirmation and a second A buys. The frame lets the purchase finish
			// before the cursor moves down to the second good.
			Key(KEY.A);
			Assert.Contains("買いますか", Top().text_);
			Key(KEY.A);
			TestApp.Frame(app_);
			Key(KEY.Down);
			Key(KEY.A);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(100L, (long)apdat_.save_.lngs[1]);
			Assert.Equal(potions + 1, apdat_.GetItem(1, 0).GetStock());
			Assert.Equal(1L, apdat_.GetItem(3, 0).GetStock());
			// Another A on the 500 good cannot be paid from 100.
			Key(KEY.A);
			Assert.Equal("お金が足りません", Top().text_);
			Assert.Equal(100L, (long)apdat_.save_.lngs[1]);
		}

		[Fact]
		public void SellingOneGivesHalfItsPrice()
		{
			// Without the new game's spare parts and stock, which the list shows first.
			apdat_.parts_.RemoveAllElements();
			apdat_.SubStockItem(1, apdat_.GetStockItem(1));
			// With two of item 3 and no money, selling one gives 250, half a price of 500, and the
			// stock goes from 2 to 1.
			apdat_.AddStockItem(3, 0, 2);
			apdat_.save_.lngs[1] = 0;
			SubForm pawn = new SubForm(SubForm.TYPE_PAWN_SHOP);
			pawn.chara_ = apdat_.characters_[4];
			OpenShop(pawn);
			Assert.True(Shows("飛行帽"));
			Key(KEY.A);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(250L, (long)apdat_.save_.lngs[1]);
			Assert.Equal(1L, apdat_.GetItem(3, 0).GetStock());
			// Both the item and its ItemData report the one left.
			Assert.Equal(1L, apdat_.itemData_[3].GetStock());
		}

		[Fact]
		public void AMedalPackEndsUnpaidWithTheMedalsUnchanged()
		{
			int medals = apdat_.GetMedal();
			SubForm shop = OpenShop(new SubForm(SubForm.TYPE_MEDAL_SHOP));
			// The frame lets the shop draw before A opens the medal packs, which show as mode_ 1
			// after two frames.
			TestApp.Frame(app_);
			Key(KEY.A);
			Frames(2);
			Assert.Equal(1, shop.mode_);
			Assert.True(Shows("青空ﾒﾀﾞﾙ"));
			Key(KEY.A);
			SubForm buy = Top();
			Assert.Equal(SubForm.TYPE_BUY_BILLING_ITEM, buy.type_);
			// Until waits on the purchase form's worker, once when it opens and again after the
			// second choice is taken.
			Until(() => buy.thState_ != 1);
			Key(KEY.Down);
			Key(KEY.A);
			Until(() => buy.thState_ != 1);
			TestApp.Frame(app_);
			// With no paid state, the form stays on top, the item's state stays 0 and no medals
			// are added.
			Assert.Same(buy, Top());
			Assert.Equal(0, buy.billingItem_.GetState());
			Assert.Equal(medals, apdat_.GetMedal());
		}

		[Fact]
		public void APaidMedalPackIsDelivered()
		{
			int medals = apdat_.GetMedal();
			SubForm buy = new SubForm(SubForm.TYPE_BUY_BILLING_ITEM);
			buy.billingItem_ = (system.billing.ui.BillingItem)system.billing.MyBilling.GetInstance().GetItemList(false).ElementAt(0);
			// Setting state_ to 1 by hand marks the pack as paid. Opening the form then delivers
			// its GetProvisionValue medals in one frame and shows the received form.
			buy.billingItem_.state_ = 1;
			OpenShop(buy);
			TestApp.Frame(app_);
			Assert.Equal(medals + buy.billingItem_.GetProvisionValue(), apdat_.GetMedal());
			Assert.Equal(SubForm.TYPE_RECEIVED_MARKET, Top().type_);
		}

		[Fact]
		public void APlanRowShowsItsBadgesPerksWhoseNextGoesOnToTheUnpaidPurchase()
		{
			SubForm shop = OpenShop(new SubForm(SubForm.TYPE_MEDAL_SHOP));
			TestApp.Frame(app_);
			Key(KEY.A);
			Frames(2);
			// After the opening A has switched to the pack list, Down Down A opens a plan's perks.
			// In the last-row test, without that A, the same keys open the lottery.
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.A);
			SubForm perks = Top();
			Assert.Equal(SubForm.TYPE_WAPPEN_DETAIL, perks.type_);
			Assert.True(Shows(apdat_.wappenData_[0].name_ + "の特典"));
			// A on the perks goes on to the purchase of the same billing item. SOFT2 there returns
			// to the shop with nothing bought and the badge not held.
			Key(KEY.A);
			SubForm buy = Top();
			Assert.Equal(SubForm.TYPE_BUY_BILLING_ITEM, buy.type_);
			Assert.Same(perks.billingItem_, buy.billingItem_);
			Until(() => buy.thState_ != 1);
			Key(SOFT2);
			TestApp.Frame(app_);
			Assert.Same(shop, Top());
			Assert.False(perks.billingItem_.GetState() != 0 || WappenData.GetWappen(perks.billingItem_).HasGet());
		}

		/// <summary>The lottery's selection, its cursor on the lot given, and A: the lottery opened, past its entry.</summary>
		private SubForm OpenLot(int lot)
		{
			// No sound is loaded yet: silent slots stand in for the lottery's music and effects.
			apdat_.resSound_.sound = new bririlin.unity.ui.SoundBase[256];
			for (int i = 0; i < apdat_.resSound_.sound.Length; i++)
			{
				apdat_.resSound_.sound[i] = new bririlin.unity.ui.SoundBase();
			}
			SubForm select = OpenShop(new SubForm(SubForm.TYPE_LOTTERY_SELECT));
			Frames(6);
			// At most four moves, alternately right and down, bring the cursor to the wanted lot.
			// qlist1_ is indexed first by selects_[1] and then by selects_[0].
			for (int i = 0; i < 4 && select.qlist1_[select.selects_[1]][select.selects_[0]] != lot; i++)
			{
				Key(i % 2 == 0 ? KEY.Right : KEY.Down);
			}
			Key(KEY.A);
			SubForm lottery = Top();
			// A lot the player cannot pay for opens a dialog instead, and that form is returned as
			// it is. Only a real lottery is checked against lotData_ and given 20 frames for its
			// entry.
			if (lottery.type_ == SubForm.TYPE_LOTTERY)
			{
				Assert.Same(apdat_.lotData_[lot], lottery.lot_);
				Frames(20);
			}
			return lottery;
		}

		/// <summary>A tap on "ｽﾀｰﾄ" (its column and row) and A.</summary>
		private void Start(SubForm lottery)
		{
			// The touch value is set directly instead of tapped, so the next A acts on the start
			// button.
			lottery.SetTouchValue(0xF0000 | bririlin.unity.util.BitUtil.Join(1, 0), bririlin.unity.util.BitUtil.Join(1, 0));
			Key(KEY.A);
		}

		/// <summary>Past the cells' shuffle, A draws; an item lot's prizes then open in their window, and A takes them.</summary>
		private Item DrawItem(SubForm lottery)
		{
			// DrawItem expects mode_ 4 after the draw, 5 while the prize window is up and 6 once A
			// has taken the prize, with the prize's stock rising by exactly one.
			Frames(10);
			Key(KEY.A);
			Assert.Equal(4, lottery.mode_);
			// The prize is the first entry of ary3_'s first vector: a DataPack wrapping the item.
			Item prize = ((DataPack)((object[])((java.util.Vector)lottery.ary3_.ElementAt(0)).ElementAt(0))[0]).GetItem();
			// Money (category 5, お金) is no prize.
			Assert.NotEqual(5, prize.GetData().category_);
			long stock = apdat_.GetStockItem(prize.GetItemId());
			Until(() => lottery.mode_ == 5);
			Frames(10);
			Assert.True(Shows(prize.GetName()));
			Key(KEY.A);
			Assert.Equal(6, lottery.mode_);
			Assert.Equal(stock + 1, apdat_.GetStockItem(prize.GetItemId()));
			return prize;
		}

		[Fact]
		public void ThePointLotRefusesTooFewPointsThenTakesItsCostAndAddsThePrizeItShows()
		{
			// save_.ints[15] holds the points. 99 is refused, and after raising them to 1000 a
			// draw leaves 900, so the lot costs 100.
			apdat_.save_.ints[15] = 99;
			SubForm lottery = OpenLot(0);
			Assert.Equal(1, lottery.mode_);
			Start(lottery);
			Assert.Equal("ﾏｲﾙﾎﾟｲﾝﾄが足りません", Top().text_);
			// The first A closes the message, and the second, now with enough points, starts the
			// draw.
			Key(KEY.A);
			apdat_.save_.ints[15] = 1000;
			Key(KEY.A);
			Assert.Equal(900, (int)apdat_.save_.ints[15]);
			DrawItem(lottery);
		}

		[Fact]
		public void TheFreeLotDrawsOnePrizeForNothing()
		{
			int medals = apdat_.GetMedal();
			SubForm lottery = OpenLot(2);
			Assert.Equal(2, lottery.mode_);
			DrawItem(lottery);
			Assert.Equal(medals, apdat_.GetMedal());
			// The free lot changes neither the medals nor the points, which stay at the new game's
			// 0.
			Assert.Equal(0, (int)apdat_.save_.ints[15]);
		}

		[Fact]
		public void ThePlaneLotRefusesTooFewMedalsThenAsksWhenTheHangarIsFullAndAddsThePlane()
		{
			int planes = apdat_.airplanes_.Size();
			// Medals are set to exactly one short of lot 3's cost, so the selection answers with
			// the medal dialog. One more medal then lets the lottery open, and paying leaves 0.
			apdat_.SubMedal(apdat_.GetMedal(), 0);
			apdat_.AddMedal(apdat_.lotData_[3].GetMedalCost() - 1, 0);
			Assert.Equal(SubForm.TYPE_DIALOG_MEDAL, OpenLot(3).type_);
			Key(KEY.A);
			apdat_.AddMedal(1, 0);
			Key(KEY.A);
			SubForm lottery = Top();
			Frames(20);
			Start(lottery);
			// A plane lot asks first when the hangars have no room; "続行" goes on.
			Assert.StartsWith("格納庫に空きがありません", Top().text_);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(0, apdat_.GetMedal());
			Frames(10);
			Key(KEY.A);
			Assert.Equal(4, lottery.mode_);
			Airplane prize = ((DataPack)((object[])((java.util.Vector)lottery.ary3_.ElementAt(0)).ElementAt(0))[0]).GetPlane();
			Until(() => lottery.mode_ == 6);
			Assert.Equal(planes + 1, apdat_.airplanes_.Size());
			// The won plane is added after the planes already held.
			Assert.Same(prize, apdat_.airplanes_.ElementAt(planes));
		}

		[Fact]
		public void AFullStorageRefusesMoreGoods()
		{
			apdat_.AddShopGoods(new DataPack(new Item(apdat_.itemData_[1])), 100);
			apdat_.save_.lngs[1] = 1000;
			// Filling storage with GetStoreItemMax parts makes the first purchase fail with the
			// money untouched.
			for (int i = 0; i < apdat_.GetStoreItemMax(); i++)
			{
				apdat_.AddStockParts(new Parts(apdat_.partsData_[0]));
			}
			OpenShop(new SubForm(21));
			Key(KEY.A);
			Assert.Equal("持ち物がいっぱいです", Top().text_);
			Assert.Equal(1000L, (long)apdat_.save_.lngs[1]);
		}

		[Fact]
		public void MedalGoodsCostTheirMedalsAndAreRefusedWithTooFew()
		{
			SubForm shop = OpenShop(new SubForm(SubForm.TYPE_MEDAL_SHOP));
			TestApp.Frame(app_);
			Key(KEY.Down);
			Key(KEY.A);
			Frames(2);
			ItemData goods = apdat_.itemData_[13];
			apdat_.SubMedal(apdat_.GetMedal(), 0);
			// This follows the same shortage pattern as the plane lot: one medal short gives the
			// medal dialog, and one more buys the good and leaves 0.
			apdat_.AddMedal(goods.GetMedalCost() - 1, 0);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_DIALOG_MEDAL, Top().type_);
			Key(KEY.A);
			apdat_.AddMedal(1, 0);
			Key(KEY.A);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(0, apdat_.GetMedal());
			Assert.Equal(1L, apdat_.GetStockItem(goods.id_));
			// What is bought is held among the belongings, and the next one costs more until the shop resets it.
			Assert.True(apdat_.GetItem(goods.id_, 0).IsBelongings());
			// The bought good's medal cost doubles. Pushing lastBuyTime_ back by 3600000 and
			// reopening the shop brings it back to medalshopBaseCost_.
			Assert.Equal(2 * goods.medalshopBaseCost_, goods.GetMedalCost());
			goods.lastBuyTime_ -= 3600000L;
			OpenShop(new SubForm(SubForm.TYPE_MEDAL_SHOP));
			Assert.Equal(goods.medalshopBaseCost_, goods.GetMedalCost());
		}

		[Fact]
		public void AGuestOnTheMainMenuOpensTheShopItKeeps()
		{
			apdat_.SetGuestChara(26, true);
			Key(KEY.A);
			// The guest is picked by setting the touch value to TOUCH_GUEST combined with its id,
			// then pressing PICK.
			Top().SetTouchValue(TOUCH_GUEST | 26, 26);
			Key(PICK);
			Assert.Equal(SubForm.TYPE_TOOL_SHOP, Top().type_);
			TestApp.Frame(app_);
			Assert.True(Shows("煙幕弾") && Shows("300円"));
		}

		[Fact]
		public void TheArmsAndPartsDealersComeAsGuestsAndOpenTheirShops()
		{
			// Each pair is a guest id and the form type its shop must open; guest 25's shop has
			// type 99.
			foreach (int[] guest in new[] { new[] { 13, SubForm.TYPE_WEAPON_SHOP }, new[] { 25, 99 } })
			{
				apdat_.SetGuestChara(guest[0], true);
				Key(KEY.A);
				SubForm menu = Top();
				Assert.Contains(menu.qlist1_, q => q[0] == guest[0]);
				menu.SetTouchValue(TOUCH_GUEST | guest[0], guest[0]);
				Key(PICK);
				Assert.Equal(guest[1], Top().type_);
				TestApp.Frame(app_);
				Assert.True(Shows("持ち物の売却"));
				// Both forms are popped and two frames run so the next guest starts from the base
				// screen.
				Top().Pop(-1);
				menu.Pop(-1);
				Frames(2);
			}
		}

		[Fact]
		public void TheMedalShopsHistoryButtonAndTheShortagesMedalBarOpenTheirDialogsByATap()
		{
			SubForm shop = OpenShop(new SubForm(SubForm.TYPE_MEDAL_SHOP));
			TestApp.Frame(app_);
			// 「メダルの購入履歴」 under the window.
			Tap(100, 233);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_MARKET_RIREKI, Top().type_);
			Top().Pop(-1);
			TestApp.Frame(app_);
			// The shortage's 「青空ﾒﾀﾞﾙをｹﾞｯﾄする」 bar, over the OK that catches the rest of the screen.
			OpenShop(shop.MakeMedalDialogInfo("青空ﾒﾀﾞﾙが足りません", apdat_.GetMedal() + 1, -1));
			TestApp.Frame(app_);
			Tap(120, 70);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_MEDAL_SHOP2, Top().type_);
		}

		[Fact]
		public void TheMedalShopsLastRowOpensTheLottery()
		{
			OpenShop(new SubForm(SubForm.TYPE_MEDAL_SHOP));
			TestApp.Frame(app_);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_LOTTERY_SELECT, Top().type_);
		}

		[Fact]
		public void ThePlaneDealerBuysBackAPlaneAndSellsOneWhereThereIsRoom()
		{
			apdat_.save_.lngs[1] = 0;
			Airplane sold = (Airplane)apdat_.airplanes_.ElementAt(0);
			int planes = apdat_.airplanes_.Size();
			OpenShop(new SubForm(SubForm.TYPE_PLANE_SHOP));
			// The first A opens the sale list and the second picks a plane. Two more As confirm
			// the sale and pay the plane's GetPurchasePrice.
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_SALEPLANE_LIST, Top().type_);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_SALE_PLANE_SELECT, Top().type_);
			Key(KEY.A);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(sold.GetPurchasePrice(), (long)apdat_.save_.lngs[1]);
			Assert.Equal(planes - 1, apdat_.airplanes_.Size());
			Assert.Equal(SubForm.TYPE_SALEPLANE_LIST, Top().type_);
			Key(SOFT2);
			Key(KEY.Down);
			Key(KEY.A);
			SubForm sheet = Top();
			Assert.Equal(SubForm.TYPE_BUY_PLANE_SELECT, sheet.type_);
			long price = ((Airplane)sheet.ary1_.ElementAt(0)).GetPrice();
			// With no money, the first plane for sale is refused. Clearing all planes makes room,
			// and setting the money to its price lets the second try leave exactly 0 and one
			// plane.
			Key(KEY.A);
			Assert.Equal("お金が足りません", Top().text_);
			Key(KEY.A);
			apdat_.airplanes_.RemoveAllElements();
			apdat_.save_.lngs[1] = price;
			Key(KEY.A);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(0L, (long)apdat_.save_.lngs[1]);
			Assert.Equal(1, apdat_.airplanes_.Size());
		}

		[Fact]
		public void TheDebugMenusDummyPurchaseAddsAMedalPacksMedalsAndLeavesTheStoreUnpaid()
		{
			int medals = apdat_.GetMedal();
			app_.GetFormManager().Push(new DebugForm());
			TestApp.Frame(app_);
			// ﾒﾀﾞﾙのﾀﾞﾐｰ購入 is the menu's 34th row.
			for (int i = 0; i < 33; i++)
			{
				Key(KEY.Down);
			}
			Key(KEY.A);
			// The dummy purchase adds one pack's medals, 100 or 550, and leaves every pack's state
			// at 0.
			Assert.Contains(apdat_.GetMedal() - medals, new[] { 100, 550 });
			java.util.Vector packs = system.billing.MyBilling.GetInstance().GetItemList(false);
			for (int i = 0; i < packs.Size(); i++)
			{
				Assert.Equal(0, ((system.billing.ui.BillingItem)packs.ElementAt(i)).GetState());
			}
		}

		[Fact]
		public void ANewGamesBaseCanBuildAHangarRoomForOneMorePlane()
		{
			int max = apdat_.GetAirplaneMax();
			// A new game already holds at least as many planes as the hangar allows.
			Assert.True(apdat_.airplanes_.Size() >= max);
			SubForm select = new SubForm(SubForm.TYPE_CREATE_FLOOR_SELECT);
			select.floor_ = apdat_.hangar_.floors_[0][3];
			OpenShop(select);
			Assert.Equal(1, select.list1_[0]);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_BUILD_CONFIRM, Top().type_);
			// A medal makes it at once.
			Key(KEY.Right);
			Key(KEY.A);
			TestApp.Frame(app_);
			// After building with a medal, one more plane fits.
			Assert.Equal(max + 1, apdat_.GetAirplaneMax());
		}

		[Fact]
		public void TheNotesOnBuyingTurnTheirPages()
		{
			// The build that shows the notes itself rather than the browser's page.
			bririlin.common.cfg.Config.APPLI_TYPE = 0;
			try
			{
				SubForm buy = new SubForm(SubForm.TYPE_BUY_BILLING_ITEM);
				buy.billingItem_ = (system.billing.ui.BillingItem)system.billing.MyBilling.GetInstance().GetItemList(false).ElementAt(0);
				OpenShop(buy);
				Key(KEY.A);
				Assert.Equal(SubForm.TYPE_MARKET_NOTES, Top().type_);
				// The notes have three pages. Right turns to the second, and A returns to the
				// purchase form.
				Assert.True(Shows("1/3"));
				Key(KEY.Right);
				Assert.True(Shows("2/3"));
				Key(KEY.A);
				Assert.Same(buy, Top());
			}
			finally
			{
				// APPLI_TYPE is set back to 2 in finally, so later tests see that value whatever
				// this one does.
				bririlin.common.cfg.Config.APPLI_TYPE = 2;
			}
		}
	}
}
