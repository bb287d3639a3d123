using bririlin.unity.util;

namespace system
{
	/// <summary>Texts of the game, written in Japanese and shown in the player's language.</summary>
	public static class BririlinText
	{
		public static string LT(string text)
		{
			return Language.TranslateText(text);
		}
	}
}
