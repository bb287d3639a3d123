namespace data
{
	/// <summary>An attack attribute and its affinities against the others.</summary>
	public class AttributeData : BaseData
	{
		// The plane spec that defends against each attribute; filled from the data files.
		public static int[] AIRPLANE_DEFENSE_SPECK;

		public int icon_;
		public int[] affinities_;
	}
}
