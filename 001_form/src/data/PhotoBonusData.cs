namespace data
{
	/// <summary>A reward given when the scouting points reach points_.</summary>
	public class PhotoBonusData : BaseData
	{
		public int points_;
	}
}
