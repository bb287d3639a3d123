namespace form
{
	/// <summary>Values of SubForm's arg1_.</summary>
	public class EnumSubForm
	{
		/// <summary>A new airplane from the lottery: its sheet shows the "new" mark.</summary>
		public static readonly EnumSubForm SHEET_ADD_FOR_GACHA = new EnumSubForm(1);

		public readonly int num_;

		private EnumSubForm(int num)
		{
			num_ = num;
		}
	}
}
