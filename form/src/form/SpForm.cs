namespace form
{
	/// <summary>The hidden screen that a long press of the web button opens.</summary>
	public class SpForm : MyFormBase
	{
		public SpForm()
			: base(11)
		{
		}
	}
}
