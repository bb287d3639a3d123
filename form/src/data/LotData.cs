namespace data
{
	/// <summary>A lottery: its costs in medals and points and how many draws it allows at once.</summary>
	public class LotData : BaseData
	{
		public int type_;
		public int rare_;
		public bool free_;
		public int medalCost_;
		public int pointCost_;
		public int maxCount_;

		public int GetMedalCost()
		{
			return medalCost_;
		}

		public int GetPointCost()
		{
			return pointCost_;
		}

		public int GetMaxCount()
		{
			return maxCount_;
		}
	}
}
