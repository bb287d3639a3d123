namespace data
{
	/// <summary>A pilot job: its grade, cost and status growth ratios.</summary>
	public class JobData : BaseData
	{
		public int icon_;
		public int grade_;
		public int cost_;
		public int mercenaryType_;
		public int[] status_;
		public int[][] findsScript_;

		public int GetMercenaryType()
		{
			return mercenaryType_;
		}
	}
}
