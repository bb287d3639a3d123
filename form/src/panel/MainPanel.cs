using bririlin.unity.panel;
using bririlin.unity.ui;

namespace panel
{
	/// <summary>Asks the player for a text, such as a name, with the device's text entry.</summary>
	public class MainPanel : FepPanel
	{
		private readonly TextBox text_;
		private readonly Button ok_;
		private readonly int maxLength_;
		private string result_;

		/// <summary>maxLength counts a full-width character as 2.</summary>
		public MainPanel(string title, string text, int maxLength)
		{
			maxLength_ = maxLength;
			text_ = new TextBox(text, maxLength, 1, TextBox.KANA);
			text_.SetMaxLength(maxLength);
			ok_ = new Button("決定");
			Add(new Label(title));
			Add(text_);
			Add(ok_);
			Add(new Button("戻る"));
		}

		public override void ComponentAction(Component c, int type, int param)
		{
			if (type == BUTTON_PRESSED)
			{
				result_ = c == ok_ ? Fit(text_.GetText()) : null;
			}
		}

		/// <summary>The text entered, or null when the player went back.</summary>
		public string Show(Canvas canvas)
		{
			result_ = null;
			Display.SetCurrent(this);
			Show();
			Display.SetCurrent(canvas);
			return result_;
		}

		private string Fit(string text)
		{
			while (GetStringLength(text) > maxLength_)
			{
				text = text.Substring(0, text.Length - 1);
			}
			return text;
		}
	}
}
