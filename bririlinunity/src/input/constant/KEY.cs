namespace bririlin.unity.input.constant
{
	/// <summary>The canvas's key bits by their pad names; A is the select button.</summary>
	public static class KEY
	{
		public const int Left = 65536;
		public const int Up = 131072;
		public const int Right = 262144;
		public const int Down = 524288;
		public const int A = 1048576;
	}
}
