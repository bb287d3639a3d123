// STAND-IN (stubs/, compiled into the game by form/form.csproj): the app store. It lists its
// medal packs and its two plans (a badge each), and every item it is asked about answers "not
// purchased" (state 0) until a test's own call sets the item's state_; a purchase flow ends unpaid.
using System;
using System.Collections.Generic;
using system.billing.ui;

namespace system.billing
{
	/// <summary>The app-store purchase service.</summary>
	public class MyBilling
	{
		/// <summary>Id of the character who runs the medal shop now open.</summary>
		public static int SHOP_OWNER;

		private static MyBilling instance_;

		private readonly Dictionary<int, BillingItem> items_ = new Dictionary<int, BillingItem>();

		public static MyBilling GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new MyBilling();
			}
			return instance_;
		}

		public BillingItem GetItem(int id)
		{
			if (!items_.TryGetValue(id, out BillingItem item))
			{
				item = new BillingItem(id);
				items_[id] = item;
			}
			return item;
		}

		// The store's medal packs: {item id, medals, price in yen}.
		private static readonly int[][] MEDAL_PACKS = { new int[] { 10, 100, 120 }, new int[] { 11, 550, 600 } };
		// The store's plans, each a badge: {item id, wappen id (its provision value), price in yen}.
		private static readonly int[][] WAPPEN_PLANS = {
			new int[] { system.coin.MyCoin.ID_COIN_PLAN_MONTHLY, 0, 300 }, new int[] { system.coin.MyCoin.ID_COIN_PLAN_YEARLY, 1, 3000 },
		};

		/// <summary>The store's items on sale.</summary>
		public java.util.Vector GetItemList(bool update)
		{
			if (update)
			{
				UpdateBillingItems(true);
			}
			java.util.Vector list = new java.util.Vector();
			foreach (int[] pack in MEDAL_PACKS)
			{
				BillingItem item = GetItem(pack[0]);
				item.name_ = "青空ﾒﾀﾞﾙ|枚|枚セット";
				item.explain_ = "青空ﾒﾀﾞﾙ" + pack[1] + "枚のセット";
				item.price_ = pack[2] + "円";
				item.provisionType_ = "medal";
				item.provisionValue_ = pack[1];
				item.flags_ = BillingItem.FLAGS_MEDAL | data.BillingItemData.P_GOLD;
				list.AddElement(item);
			}
			foreach (int[] plan in WAPPEN_PLANS)
			{
				global::data.WappenData wappen = main.AppData.GetInstance().wappenData_[plan[1]];
				BillingItem item = GetItem(plan[0]);
				item.name_ = wappen.name_;
				item.explain_ = wappen.explain_;
				item.price_ = plan[2] + "円";
				item.provisionType_ = "wappen";
				item.provisionValue_ = plan[1];
				list.AddElement(item);
			}
			return list;
		}

		/// <summary>The stand-in store has nothing new to tell.</summary>
		public void UpdateBillingItems(bool wait)
		{
		}

		/// <summary>Delivers the purchases the store has not delivered yet: the stand-in has none.</summary>
		public void UpdateApplyTask(bool wait)
		{
		}

		/// <summary>The stand-in store takes no payment: the item stays unpaid.</summary>
		public void LaunchPurchaseFlow(BillingItem item)
		{
		}
	}
}
