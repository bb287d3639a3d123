namespace system.billing.ui
{
	/// <summary>
	/// An item of the app store. Its name may be packed as "prefix|suffix|unit" around the amount
	/// provided. State 0 is not purchased; any other state is sold out.
	/// </summary>
	public class BillingItem
	{
		public const int FLAGS_NEW = 1;
		public const int FLAGS_MEDAL = 2;

		public int id_;
		public string name_ = "";
		public string explain_ = "";
		public string price_ = "";
		public string provisionType_ = "";
		public int provisionValue_;
		public int flags_;
		public int state_;

		public BillingItem(int id)
		{
			id_ = id;
		}

		public bool Check(int flags)
		{
			return (flags_ & flags) != 0;
		}

		public string GetName()
		{
			return name_;
		}

		public string GetExplain()
		{
			return explain_;
		}

		/// <summary>The price as the store shows it; empty when the store gave none.</summary>
		public string GetPrice()
		{
			return price_;
		}

		/// <summary>"medal" for a medal pack.</summary>
		public string GetProvisionType()
		{
			return provisionType_;
		}

		public int GetProvisionValue()
		{
			return provisionValue_;
		}

		public int GetState()
		{
			return state_;
		}
	}
}
