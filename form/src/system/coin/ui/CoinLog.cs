namespace system.coin.ui
{
	/// <summary>One change of the paid medals: when, of which MyCoin.LOGTYPENAMES type, and the count before and after.</summary>
	public class CoinLog
	{
		public long Time;
		public int Type;
		public int Before;
		public int After;

		public CoinLog(long time, int type, int before, int after)
		{
			Time = time;
			Type = type;
			Before = before;
			After = after;
		}
	}
}
