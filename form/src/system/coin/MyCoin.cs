using System;
using System.Collections.Generic;
using system.billing.ui;
using system.coin.ui;

namespace system.coin
{
	/// <summary>
	/// The player's paid currency (medals): the sets bought, each spent down and expiring on its
	/// own, and the log of changes.
	/// </summary>
	public class MyCoin
	{
		public const int ID_COIN_PLAN_MONTHLY = 1;
		public const int ID_COIN_PLAN_YEARLY = 2;

		/// <summary>Names of the log types, by CoinLog.Type.</summary>
		public static readonly string[] LOGTYPENAMES = { "購入" };

		private const int LOG_BUY = 0;
		/// <summary>Bought medals keep for six months ("有効期間６ヶ月").</summary>
		private const int EXPIRE_DAYS = 180;

		private static MyCoin instance_;

		private readonly List<CoinSet> coins_ = new List<CoinSet>();
		private readonly List<CoinLog> log_ = new List<CoinLog>();

		public static MyCoin GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new MyCoin();
			}
			return instance_;
		}

		public List<CoinSet> GetCoinList()
		{
			return coins_;
		}

		/// <summary>Oldest first.</summary>
		public List<CoinLog> GetLog()
		{
			return log_;
		}

		/// <summary>Days a bought set keeps; -1 when sets do not expire.</summary>
		public int GetExpireDays()
		{
			return EXPIRE_DAYS;
		}

		/// <summary>Medals left in the sets bought that have not expired.</summary>
		public int GetPayCoin()
		{
			int sum = 0;
			foreach (CoinSet coinSet in coins_)
			{
				if (!coinSet.Expiration)
				{
					sum += coinSet.Num;
				}
			}
			return sum;
		}

		/// <summary>Medals given by the game rather than bought.</summary>
		public int GetFreeCoin()
		{
			return Math.Max(main.AppData.GetInstance().GetMedal() - GetPayCoin(), 0);
		}

		/// <summary>Adds a set of num paid medals bought as item to the medals held, and logs it.</summary>
		public void AddCoin(int num, BillingItem item)
		{
			long now = main.AppData.GetTimeMillis();
			int before = GetPayCoin();
			coins_.Add(new CoinSet(item.id_, num, now, EXPIRE_DAYS));
			log_.Add(new CoinLog(now, LOG_BUY, before, before + num));
			main.AppData.GetInstance().AddMedal(num, 0);
		}
	}
}
