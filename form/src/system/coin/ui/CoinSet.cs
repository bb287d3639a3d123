using bririlin.unity.util;

namespace system.coin.ui
{
	/// <summary>One purchase of paid medals: Num are left of it.</summary>
	public class CoinSet
	{
		private const long DAY_MILLIS = 86400000L;

		/// <summary>The billing item bought; -1 for medals not bought through an item.</summary>
		public SecureInt ItemId;
		public SecureInt Num;
		public SecureLong PurchaseTime;
		private readonly int expireDays_;

		public CoinSet(int itemId, int num, long purchaseTime, int expireDays)
		{
			ItemId = itemId;
			Num = num;
			PurchaseTime = purchaseTime;
			expireDays_ = expireDays;
		}

		/// <summary>Whole days left before the set expires; -1 when it does not expire.</summary>
		public long RemainDays
		{
			get
			{
				if (expireDays_ == -1)
				{
					return -1;
				}
				return expireDays_ - (main.AppData.GetTimeMillis() - PurchaseTime) / DAY_MILLIS;
			}
		}

		public bool Expiration
		{
			get { return expireDays_ != -1 && RemainDays <= 0; }
		}
	}
}
