namespace data
{
	/// <summary>A technology; levelups_[level] is the item id and count its next level needs.</summary>
	public class TechnologyData : BaseData
	{
		public int icon_;
		public int level_;
		public int[][] levelups_;
	}
}
