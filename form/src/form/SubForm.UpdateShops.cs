using java.util;
using bririlin.unity.input.constant;
using data;
using game;
using main;
using system.billing;
using system.coin;
using system.billing.ui;

namespace form
{
	public partial class SubForm
	{
		// The shops, the medal shop and its billing screens, the town list and the new-plane sheet.
		private static readonly int[] SHOP_TYPES = {
			21, 99, TYPE_WEAPON_SHOP, TYPE_PLANE_SHOP, TYPE_TOOL_SHOP, TYPE_TOWN_SHOP, TYPE_PAWN_SHOP,
			TYPE_TOWN_INFO, TYPE_MEDAL_SHOP, TYPE_MEDAL_SHOP2, TYPE_BUY_BILLING_ITEM, TYPE_MARKET_RIREKI,
			TYPE_BILLING_ERR, TYPE_RECEIVED_MARKET, TYPE_RECEIVED_INSTALLBONUS, TYPE_DIALOG_MEDAL,
			TYPE_WAPPEN_DETAIL, 22, TYPE_BUY_PLANE_SELECT, TYPE_SALE_PLANE_SELECT, TYPE_SALEPLANE_LIST, TYPE_MARKET_NOTES,
		};
		// The notes on buying (subform_static.tsv), a page a text.
		public static string[] MARKETNOTES;
		// The goods type of a medal-shop category row: a group of goods, the store's medal packs, the lottery.
		private const int MEDALSHOP_GOODS_GROUP = 0;
		private const int MEDALSHOP_GOODS_BILLING = 1;
		private const int MEDALSHOP_GOODS_LOTTERY = 2;
		// A touch on a guest of the main menu or on the medal dialog's button (SubForm.DrawMessagesAndMenus, SubForm.DrawAnnouncementsAndBooks) presses this key; a guest's id is kept under TOUCH_GUEST.
		private const int KEY_PICK = 33554432;
		private const int TOUCH_GUEST = 786432;
		// A touch of this kind carries a column and a row (BitUtil.Join), as the lottery's count and ｽﾀｰﾄ give them.
		private const int TOUCH_SELECTS = 0xF0000;
		// {resident, the shop the resident keeps}, as the shops' Init names their owners; the bell ringer (19, a guest as the main menu draws it) keeps the bells.
		private static readonly int[][] SHOP_OWNERS = {
			new int[] { 4, 21 }, new int[] { 9, TYPE_MEDAL_SHOP }, new int[] { 12, TYPE_PLANE_SHOP }, new int[] { 13, TYPE_WEAPON_SHOP },
			new int[] { 25, 99 }, new int[] { 26, TYPE_TOOL_SHOP }, new int[] { 31, TYPE_MEDAL_SHOP2 }, new int[] { 19, TYPE_BELL_FIELD },
		};
		// Frames of the medal shop's fade between its category list and its goods.
		private const int MEDALSHOP_FADE_FRAMES = 2;

		private bool _updateShop()
		{
			if (type_ == TYPE_MEDAL_SHOP || type_ == TYPE_MEDAL_SHOP2)
			{
				return UpdateMedalShop();
			}
			if (type_ == TYPE_BUY_BILLING_ITEM)
			{
				return UpdateBuyBillingItem();
			}
			if (type_ == TYPE_BUY_PLANE_SELECT || type_ == TYPE_SALE_PLANE_SELECT || type_ == TYPE_SALEPLANE_LIST)
			{
				return UpdatePlaneTrade();
			}
			if (type_ == TYPE_DIALOG_MEDAL)
			{
				int n = selectButtons_.Length;
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					select_ = (select_ - 1 + n) % n;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					select_ = (select_ + 1) % n;
				}
				else if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(select_);
				}
				else if (canvas_.CheckKeyPulse(KEY_PICK))
				{
					return Push(new SubForm(TYPE_MEDAL_SHOP2));
				}
				return true;
			}
			if (type_ == TYPE_MARKET_NOTES)
			{
				int page = page_;
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					page_ = (page_ - 1 + marketNotes_.Length) % marketNotes_.Length;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + 1) % marketNotes_.Length;
				}
				else if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(0);
				}
				if (page != page_)
				{
					textLay_.SetText(marketNotes_[page_]);
					textLay_.Flush();
				}
			}
			else if (type_ == TYPE_TOWN_INFO || type_ == TYPE_MARKET_RIREKI)
			{
				int pages = type_ == TYPE_TOWN_INFO ? list1_.Length : 2;
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					page_ = (page_ - 1 + pages) % pages;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + 1) % pages;
				}
			}
			else if (type_ == TYPE_WAPPEN_DETAIL)
			{
				// "次へ >>" goes on to buy the badge, and the perks close with the purchase; an owned badge closes.
				if (dialog_ != null)
				{
					return Pop(dialog_.result_);
				}
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					if (WappenData.GetWappen(billingItem_).HasGet())
					{
						return Pop(0);
					}
					dialog_ = new SubForm(TYPE_BUY_BILLING_ITEM);
					dialog_.billingItem_ = billingItem_;
					return Push(dialog_);
				}
			}
			else if (type_ != 21 && type_ != 99 && type_ != TYPE_WEAPON_SHOP && type_ != TYPE_PLANE_SHOP
				&& type_ != TYPE_TOOL_SHOP && type_ != TYPE_TOWN_SHOP && type_ != TYPE_PAWN_SHOP)
			{
				// The reports and notices close on OK.
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(0);
				}
			}
			else
			{
				return UpdateShopList();
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>The notes on buying, from the terms and the medal store.</summary>
		private static SubForm MakeMarketNotes()
		{
			SubForm f = new SubForm(TYPE_MARKET_NOTES);
			f.marketNotes_ = MARKETNOTES;
			return f;
		}

		/// <summary>The guest touched on the main menu opens the shop it keeps.</summary>
		private bool OpenGuestShop()
		{
			int id = GetTouchValue(TOUCH_GUEST, 0);
			foreach (int[] owner in SHOP_OWNERS)
			{
				if (owner[0] == id)
				{
					return Push(new SubForm(owner[1]));
				}
			}
			return true;
		}

		/// <summary>The goods' tabs and rows; A buys (the pawn shop sells) after a yes, the first row of a shop opens selling.</summary>
		private bool UpdateShopList()
		{
			Vector list = aryList_[page_];
			if (dialog_ != null)
			{
				bool yes = dialog_.result_ == 0;
				dialog_ = null;
				if (yes && select_ < list.Size())
				{
					return Trade((DataPack)list.ElementAt(select_));
				}
				return true;
			}
			int tabs = type_ == TYPE_PLANE_SHOP ? 2 : list1_.Length;
			int tab = type_ == TYPE_PLANE_SHOP ? mode_ : page_;
			int next = canvas_.CheckKeyRepeat(CTRL.LEFT) ? (tab - 1 + tabs) % tabs : canvas_.CheckKeyRepeat(CTRL.RIGHT) ? (tab + 1) % tabs : tab;
			if (next != tab)
			{
				if (type_ == TYPE_PLANE_SHOP)
				{
					mode_ = next;
				}
				else
				{
					page_ = next;
					select_ = 0;
					scrollValue_ = 0;
				}
				return true;
			}
			ScrollControl(list.Size(), 5);
			if (canvas_.CheckKeyPulse(CTRL.A) && select_ < list.Size())
			{
				DataPack pack = (DataPack)list.ElementAt(select_);
				if (pack.type_ == -1)
				{
					SubForm f = new SubForm(type_ == TYPE_PLANE_SHOP ? TYPE_SALEPLANE_LIST : TYPE_PAWN_SHOP);
					f.chara_ = chara_;
					return Push(f);
				}
				if (type_ == TYPE_PLANE_SHOP)
				{
					// The dealer's planes open on their sheet, paged through the list.
					SubForm f = new SubForm(TYPE_BUY_PLANE_SELECT);
					f.ary1_ = new Vector();
					for (int i = 0; i < list.Size(); i++)
					{
						DataPack goods = (DataPack)list.ElementAt(i);
						if (goods.type_ != -1)
						{
							if (goods == pack)
							{
								f.page_ = f.ary1_.Size();
							}
							f.ary1_.AddElement(goods.GetPlane());
						}
					}
					return Push(f);
				}
				long price = GetPrice(pack);
				if (type_ == TYPE_PAWN_SHOP)
				{
					return Push(pack.GetName() + "を" + YEN(price) + "で売りますか？", "はい\tいいえ");
				}
				if (type_ == TYPE_TOWN_SHOP && pack.opt_[DataPack.OPT_LEVEL] <= 0)
				{
					return true;
				}
				if (!apdat_.CheckMoney(price))
				{
					return Push("お金が足りません");
				}
				if (pack.type_ == DataPack.TYPE_PLANE || pack.type_ == DataPack.TYPE_SALVAGE_PLANE)
				{
					if (apdat_.airplanes_.Size() >= apdat_.GetAirplaneMax())
					{
						return Push("格納庫に空きがありません\n機体の売却が必要です");
					}
				}
				else if (apdat_.GetStoreItemNum() >= apdat_.GetStoreItemMax())
				{
					return Push("持ち物がいっぱいです");
				}
				return Push(pack.GetName() + "を" + YEN(price) + "で買いますか？", "はい\tいいえ");
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>Buys the row's goods, or in the pawn shop sells one of them.</summary>
		private bool Trade(DataPack pack)
		{
			long price = GetPrice(pack);
			Item item = pack.GetItem();
			Vector list = aryList_[page_];
			if (type_ == TYPE_PAWN_SHOP)
			{
				apdat_.AddMoney(price);
				if (item != null)
				{
					item.AddStock(-1);
					pack.opt_[0]--;
				}
				else
				{
					apdat_.parts_.RemoveElement(pack.GetParts());
					pack.opt_[0] = 0;
				}
				if (pack.opt_[0] <= 0)
				{
					foreach (Vector v in aryList_)
					{
						v.RemoveElement(pack);
					}
					select_ = AppData.ClampMin(AppData.ClampMax(select_, list.Size() - 1), 0);
				}
				return true;
			}
			apdat_.SubMoney(price);
			if (item != null || pack.type_ == DataPack.TYPE_ITEM)
			{
				ItemData data = pack.GetItemData(true);
				apdat_.AddStockItem(data.id_, item != null ? item.GetQuality() : 0, 1);
			}
			else if (pack.type_ == DataPack.TYPE_PARTSDATA)
			{
				apdat_.AddStockParts(new Parts(pack.GetPartsData()));
			}
			else if (pack.type_ == DataPack.TYPE_PARTS)
			{
				apdat_.AddStockParts(pack.GetParts());
			}
			else
			{
				Airplane plane = pack.GetPlane();
				if (plane == null)
				{
					plane = new Airplane(pack.GetPlaneData());
				}
				plane.GetData().SetAcquire();
				plane.Regist();
				apdat_.AddAirplane(plane);
			}
			if (type_ == TYPE_TOWN_SHOP)
			{
				town_.buyItemNum_[pack.opt_[DataPack.OPT_ID]]++;
				pack.opt_[DataPack.OPT_LEVEL]--;
			}
			else if (type_ == 21 && pack.type_ != DataPack.TYPE_ITEM)
			{
				// A part or plane of the store's shelf is sold once.
				for (int i = apdat_.shopGoods_.Size() - 1; i >= 0; i--)
				{
					DataPack goods = (DataPack)apdat_.shopGoods_.ElementAt(i);
					if (goods.GetName() == pack.GetName() && goods.type_ == pack.type_)
					{
						apdat_.shopGoods_.RemoveElementAt(i);
						break;
					}
				}
				foreach (Vector v in aryList_)
				{
					v.RemoveElement(pack);
				}
				select_ = AppData.ClampMin(AppData.ClampMax(select_, list.Size() - 1), 0);
			}
			return true;
		}

		/// <summary>
		/// The plane dealer's sheets: LEFT and RIGHT page the planes, UP and DOWN their tabs, A buys or
		/// sells the one shown after a yes; the sale list opens the sale sheet of the row chosen.
		/// </summary>
		private bool UpdatePlaneTrade()
		{
			if (type_ == TYPE_SALEPLANE_LIST)
			{
				if (dialog_ != null)
				{
					dialog_ = null;
					list1_ = new int[apdat_.airplanes_.Size()];
					for (int i = 0; i < list1_.Length; i++)
					{
						list1_[i] = i;
					}
					select_ = AppData.ClampMin(AppData.ClampMax(select_, list1_.Length - 1), 0);
				}
				ScrollControl(list1_.Length, 6);
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					page_ = (page_ - 1 + tabs_.Length) % tabs_.Length;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + 1) % tabs_.Length;
				}
				else if (list1_.Length > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					// arg1_ 1: the list has played the sale's event already.
					dialog_ = new SubForm(TYPE_SALE_PLANE_SELECT);
					dialog_.airplane_ = (Airplane)apdat_.airplanes_.ElementAt(list1_[select_]);
					dialog_.arg1_ = 1;
					return Push(dialog_);
				}
				else if (apdat_.IsPushSoftLabel(Command.RETURN))
				{
					return Pop(-1);
				}
				return true;
			}
			bool buy = type_ == TYPE_BUY_PLANE_SELECT;
			int n = buy ? ary1_.Size() : list1_.Length;
			if (dialog_ != null)
			{
				bool yes = dialog_.result_ == 0;
				dialog_ = null;
				if (yes)
				{
					TradePlane(buy ? (Airplane)ary1_.ElementAt(page_) : (Airplane)apdat_.airplanes_.ElementAt(list1_[page_]));
					if (!buy)
					{
						return Pop(0);
					}
				}
				return true;
			}
			if (n > 0 && (canvas_.CheckKeyRepeat(CTRL.LEFT) || canvas_.CheckKeyRepeat(CTRL.RIGHT)))
			{
				page_ = (page_ + n + (canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 1)) % n;
			}
			else if (canvas_.CheckKeyRepeat(CTRL.UP) || canvas_.CheckKeyRepeat(CTRL.DOWN))
			{
				scrollValue_ = (scrollValue_ + tabs_.Length + (canvas_.CheckKeyRepeat(CTRL.UP) ? -1 : 1)) % tabs_.Length;
			}
			else if (n > 0 && canvas_.CheckKeyPulse(CTRL.A))
			{
				if (!buy)
				{
					Airplane sale = (Airplane)apdat_.airplanes_.ElementAt(list1_[page_]);
					return Push(sale.GetName() + "を" + YEN(sale.GetPurchasePrice()) + "で売却しますか？", "はい\tいいえ");
				}
				Airplane plane = (Airplane)ary1_.ElementAt(page_);
				if (!apdat_.CheckMoney(plane.GetPrice()))
				{
					return Push("お金が足りません");
				}
				if (apdat_.airplanes_.Size() >= apdat_.GetAirplaneMax())
				{
					return Push("格納庫に空きがありません\n機体の売却が必要です");
				}
				return Push(plane.GetData().GetName() + "を" + YEN(plane.GetPrice()) + "で購入しますか？", "はい\tいいえ");
			}
			else if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>Buys a new plane of the one shown, or sells the owned one: its pilot is left without it.</summary>
		private void TradePlane(Airplane plane)
		{
			if (type_ == TYPE_BUY_PLANE_SELECT)
			{
				apdat_.SubMoney(plane.GetPrice());
				Airplane bought = new Airplane(plane.GetData());
				bought.GetData().SetAcquire();
				bought.Regist();
				apdat_.AddAirplane(bought);
				return;
			}
			apdat_.AddMoney(plane.GetPurchasePrice());
			apdat_.airplanes_.RemoveElement(plane);
			foreach (Character chara in apdat_.characters_)
			{
				if (chara != null && chara.plane_ == plane)
				{
					chara.plane_ = null;
				}
			}
		}

		// A sale brings half the price, by the purchase ratio; buying pays the price by the price ratio.
		private long GetPrice(DataPack pack)
		{
			long price = pack.optL_[0];
			if (price <= 0)
			{
				switch (pack.type_)
				{
					case DataPack.TYPE_ITEM:
					case DataPack.TYPE_NEW_ITEM: price = pack.GetItemData(true).GetPrice(); break;
					case DataPack.TYPE_PARTS: price = pack.GetParts().GetPrice(); break;
					case DataPack.TYPE_PARTSDATA: price = new Parts(pack.GetPartsData()).GetPrice(); break;
					case DataPack.TYPE_PLANE: price = pack.GetPlane().GetPrice(); break;
					case DataPack.TYPE_SALVAGE_PLANE: price = new Airplane(pack.GetPlaneData()).GetPrice(); break;
				}
			}
			if (type_ == TYPE_PAWN_SHOP || type_ == TYPE_SALE_PLANE_SELECT || type_ == TYPE_SALEPLANE_LIST)
			{
				return price / 2 * apdat_.GetRevisePurchaseRatio() / 100;
			}
			return price * apdat_.GetRevisePriceRatio() / 100;
		}

		/// <summary>Mode 0 the categories, 1 the goods of one, 2 and 3 the fades between; the store's list is fetched first.</summary>
		private bool UpdateMedalShop()
		{
			if (value4_ == 0)
			{
				value4_ = 1;
				ThreadStart(20);
				return true;
			}
			if (thState_ == 1)
			{
				return true;
			}
			if (thState_ == 3)
			{
				thState_ = 0;
				return Push(new SubForm(TYPE_BILLING_ERR));
			}
			thState_ = 0;
			if (dialog_ != null)
			{
				bool yes = dialog_.result_ == 0;
				dialog_ = null;
				if (yes)
				{
					BuyMedalGoods((DataPack)aryList_[page_].ElementAt(select_));
				}
				return true;
			}
			Vector list = aryList_[page_];
			if (mode_ == 2 || mode_ == 3)
			{
				// The draw shows the old list on the fade's first frame and the new one from the next.
				if (++frame_ == 1)
				{
					page_ = value3_;
				}
				if (frame_ >= MEDALSHOP_FADE_FRAMES)
				{
					mode_ = mode_ == 2 ? 1 : 0;
					frame_ = 0;
				}
				return true;
			}
			// The owner's greeting plays on the frames of the category list.
			frame_++;
			// 「メダルの購入履歴」's tap.
			if (canvas_.CheckKeyPulse(bririlin.unity.ui.SoftKey.BACK))
			{
				return Push(new SubForm(TYPE_MARKET_RIREKI));
			}
			ScrollControl(list.Size(), SHOW_MEDALSHOP_H);
			if (canvas_.CheckKeyPulse(CTRL.A) && select_ < list.Size())
			{
				DataPack pack = (DataPack)list.ElementAt(select_);
				if (mode_ == 0)
				{
					ItemData category = pack.GetItemData();
					if (category.data_[DataPack.DAT_MEDALSHOP_GROUP][0] == MEDALSHOP_GOODS_LOTTERY)
					{
						return Push(new SubForm(TYPE_LOTTERY_SELECT));
					}
					if (category.data_[DataPack.DAT_MEDALSHOP_GROUP][0] == MEDALSHOP_GOODS_BILLING)
					{
						Vector packs = new Vector();
						Vector items = MyBilling.GetInstance().GetItemList(false);
						for (int i = 0; i < items.Size(); i++)
						{
							packs.AddElement(new DataPack((BillingItem)items.ElementAt(i)));
						}
						Vector[] pages = new Vector[aryList_.Length + 1];
						System.Array.Copy(aryList_, pages, aryList_.Length);
						pages[aryList_.Length] = packs;
						aryList_ = pages;
						value3_ = aryList_.Length - 1;
					}
					else
					{
						// The other category rows open the goods groups in their order, from group 1.
						int group = 1;
						for (int i = 0; i < select_; i++)
						{
							if (((DataPack)list.ElementAt(i)).GetItemData().data_[DataPack.DAT_MEDALSHOP_GROUP][0] == MEDALSHOP_GOODS_GROUP)
							{
								group++;
							}
						}
						value3_ = AppData.ClampMax(group, aryList_.Length - 1);
					}
					value2_ = select_;
					select_ = 0;
					scrollValue_ = 0;
					mode_ = 2;
					frame_ = 0;
					return true;
				}
				if (pack.type_ == DataPack.TYPE_BILLING)
				{
					// A plan's row shows its badge's perks first ("詳しくはタッチしてみてね").
					int id = pack.GetBillingItem().id_;
					SubForm f = new SubForm(id == MyCoin.ID_COIN_PLAN_MONTHLY || id == MyCoin.ID_COIN_PLAN_YEARLY ? TYPE_WAPPEN_DETAIL : TYPE_BUY_BILLING_ITEM);
					f.billingItem_ = pack.GetBillingItem();
					return Push(f);
				}
				ItemData data = pack.GetItemData();
				if (pack.opt_[0] == 0)
				{
					return Push("売り切れです");
				}
				if (apdat_.GetMedal() < data.GetMedalCost())
				{
					return Push(MakeMedalDialogInfo("青空ﾒﾀﾞﾙが足りません", data.GetMedalCost(), -1));
				}
				return Push(data.GetName() + "を青空ﾒﾀﾞﾙ" + data.GetMedalCost() + "枚で買いますか？", "はい\tいいえ");
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				if (mode_ == 0)
				{
					return Pop(-1);
				}
				value3_ = 0;
				select_ = value2_;
				mode_ = 3;
				frame_ = 0;
			}
			return true;
		}

		private void BuyMedalGoods(DataPack pack)
		{
			ItemData data = pack.GetItemData();
			apdat_.SubMedal(data.GetMedalCost(), 0);
			apdat_.AddStockItem(data.id_, 0, 1);
			data.buyNum_++;
			data.buyContinues_++;
			data.lastBuyTime_ = AppData.GetTimeMillis();
			if (pack.opt_[0] > 0)
			{
				pack.opt_[0]--;
			}
		}

		/// <summary>Row 0 reads the terms, row 1 goes to the store; a paid item's medals are delivered, an unpaid one leaves all as it was.</summary>
		private bool UpdateBuyBillingItem()
		{
			if (thState_ == 1)
			{
				return true;
			}
			if (thState_ == 3)
			{
				thState_ = 0;
				return Push(new SubForm(TYPE_BILLING_ERR));
			}
			if (thState_ == 2)
			{
				thState_ = 0;
				if (billingItem_.GetState() != 0)
				{
					system.coin.MyCoin.GetInstance().AddCoin(billingItem_.GetProvisionValue(), billingItem_);
					SubForm f = new SubForm(TYPE_RECEIVED_MARKET);
					f.value1_ = billingItem_.GetProvisionValue();
					formMan_.Push(this, f);
					return Pop(0);
				}
			}
			ScrollControl(2, 2);
			if (canvas_.CheckKeyPulse(CTRL.A))
			{
				if (select_ == 0)
				{
					return Push(MakeMarketNotes());
				}
				ThreadStart(21);
				return true;
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		// A plane lot draws among the planes, another among the items; a rare cell's prize is of rank 2 and above, and marked rare.
		private DataPack MakeLotteryItem(bool rare)
		{
			DataPack pack;
			if (lot_.type_ == TYPE_PARTS)
			{
				System.Collections.Generic.List<AirplaneData> list = new System.Collections.Generic.List<AirplaneData>();
				foreach (AirplaneData d in apdat_.airplaneData_)
				{
					// The team's plane (the one TYPE_TEAM_REGIST shows) is no prize.
					if (d != null && d.id_ != TYPE_LOGIN)
					{
						list.Add(d);
					}
				}
				pack = new DataPack(new Airplane(list[Util.Random(list.Count)]));
			}
			else
			{
				System.Collections.Generic.List<ItemData> list = new System.Collections.Generic.List<ItemData>();
				foreach (ItemData d in apdat_.itemData_)
				{
					// Money (category 5) is no item to win.
					if (d != null && d.GetPrice() > 0 && d.category_ != 5 && !d.IsMedalshopCategory() && (d.GetRank() >= 2) == rare)
					{
						list.Add(d);
					}
				}
				pack = new DataPack(apdat_.GetItem(list[Util.Random(list.Count)].id_, 0));
			}
			pack.optL_[0] = rare ? 1 : 0;
			apdat_.lotteryGiftBuffer_.Add(pack);
			return pack;
		}

		/// <summary>Pays the lot's cost for the count chosen and marks which cells hold a rare prize.</summary>
		private void lotteryDecide()
		{
			int count = qlist3_[selects_[1]][1];
			if (!lot_.free_)
			{
				if (qlist3_[selects_[1]][0] == 0)
				{
					apdat_.AddPoint(-lot_.GetPointCost() * count);
				}
				else
				{
					apdat_.SubMedal(lot_.GetMedalCost() * count, 0);
				}
			}
			// rare_ of the 12 cells hold a rare prize.
			for (int i = 0; i < qlist1_.Length; i++)
			{
				qlist1_[i][3] = i < lot_.rare_ ? 1 : 0;
			}
			// The draw reads the stage timer (list1_[3]) from the cells' shuffle on.
			list1_ = new int[4];
			list2_ = new int[count];
			for (int i = 0; i < count; i++)
			{
				list2_[i] = -1;
			}
			mode_ = 2;
			frame_ = 0;
		}

		/// <summary>Opens the cells picked: the prizes are made (worker mode 2) before the draw shows them.</summary>
		private void lotteryRun()
		{
			list1_ = new int[4];
			ary2_ = new Vector();
			thMode_ = 2;
			thState_ = 1;
			Run();
			thState_ = 0;
			mode_ = 4;
			frame_ = 0;
		}
	}
}
