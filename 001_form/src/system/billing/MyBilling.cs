// Stand-in for the app store: it has no purchases, so every item it is asked about answers "not
// purchased" (state 0) until a caller sets the item's state_. Its talks with the store throw.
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

		/// <summary>The store's items on sale.</summary>
		public java.util.Vector GetItemList(bool update)
		{
			throw new NotImplementedException();
		}

		public void UpdateBillingItems(bool wait)
		{
			throw new NotImplementedException();
		}

		/// <summary>Delivers the purchases the store has not delivered yet.</summary>
		public void UpdateApplyTask(bool wait)
		{
			throw new NotImplementedException();
		}

		public void LaunchPurchaseFlow(BillingItem item)
		{
			throw new NotImplementedException();
		}
	}
}
