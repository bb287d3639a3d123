namespace bririlin.unity.ui
{
	/// <summary>
	/// A native message box. The type says which buttons it has: 3 is yes/no. Show waits for the
	/// player and returns the button pressed: 4 for yes, 8 for no.
	/// </summary>
	public class Dialog
	{
		private int type_;
		private string title_;
		private string text_ = "";

		public Dialog(int type, string title)
		{
			type_ = type;
			title_ = title;
		}

		public void SetText(string text)
		{
			text_ = text;
		}

		public int Show()
		{
			return bririlin.unity.native.BririlinPlugin.ShowDialog(type_, title_, text_);
		}
	}
}
