/*
 * Decodes standard Base64 text to bytes through Convert, which throws on malformed input.
 */
namespace bririlin.unity.util
{
	public static class Base64
	{
		public static byte[] Decode(string s)
		{
			return System.Convert.FromBase64String(s);
		}
	}
}
