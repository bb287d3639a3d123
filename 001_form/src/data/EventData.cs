namespace data
{
	/// <summary>An event script of the data tables.</summary>
	public class EventData : BaseData
	{
		// Strings the event scripts refer to by index; filled from the data files.
		public static string[] stringTable_;

		public int[][] execsScript_;
	}
}
