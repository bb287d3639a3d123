namespace data
{
	/// <summary>A reward given when the scouting points reach points_.</summary>
	public class PhotoBonusData : BaseData
	{
		public int points_;
		// The prize: a packed element id and its count.
		public int item_;
		public int itemNum_;
	}
}
