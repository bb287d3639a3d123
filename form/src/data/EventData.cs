namespace data
{
	/// <summary>An event script of the data tables.</summary>
	public class EventData : BaseData
	{
		// Strings the event scripts refer to by index; filled from the data files.
		public static string[] stringTable_;

		public int[][] execsScript_;
		// The terms (AppData.CheckTermScript) under which the event runs; none runs it always.
		public int[][] termsScript_;
	}
}
