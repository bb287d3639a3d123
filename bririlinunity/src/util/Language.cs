namespace bririlin.unity.util
{
	/// <summary>
	/// The language the game shows. Text is written in Japanese, so Japanese needs no translation.
	/// </summary>
	public static class Language
	{
		public static bool japanese_ = true;

		public static bool Japanese()
		{
			return japanese_;
		}

		/// <summary>The resource folder of the language, as in Android's values-ja.</summary>
		public static string GetFolder()
		{
			return japanese_ ? "ja" : "en";
		}

		public static string TranslateText(string text)
		{
			return text;
		}

		/// <summary>A soft label may carry colours after '|'; only the text is shown on a native button.</summary>
		public static string TranslateSoftLabel(string text)
		{
			if (text == null)
			{
				return null;
			}
			int i = text.IndexOf('|');
			return i == -1 ? text : text.Substring(0, i);
		}
	}
}
