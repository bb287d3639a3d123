namespace system.billing.data
{
	/// <summary>What a billing item provides.</summary>
	public static class BillingItemData
	{
		/// <summary>Flag of the items that provide medals, the paid currency.</summary>
		public const int P_GOLD = 4;
	}
}
