using System;

namespace data
{
	/// <summary>A wappen (badge) bought with real money, and its perks.</summary>
	public class WappenData : BaseData
	{
		public int image_;
		public string photoGraph_;
		public int airplane_;
		public int medal_;
		public int compose_;
		public int exp_;

		/// <summary>Each wappen has an owned flag in the system save at IS_S_FLAG_WAPPEN_LAYOUT + id_.</summary>
		public bool HasGet()
		{
			return (int)main.AppData.GetInstance().sysSave_.ints[AppDefine.IS_S_FLAG_WAPPEN_LAYOUT + id_] != 0;
		}

		/// <summary>The wappen that a billing item provides: its provision value is the wappen's id.</summary>
		public static WappenData GetWappen(system.billing.ui.BillingItem item)
		{
			return main.AppData.GetInstance().wappenData_[item.provisionValue_];
		}
	}
}
