namespace bririlin.unity.ui
{
	/// <summary>The canvas's key bits: the number keys are the low bits, then the pad.</summary>
	public static class KeyPad
	{
		public const int KEY_NUM0 = 1;
		public const int KEY_NUM1 = 2;
		public const int KEY_NUM2 = 4;
		public const int KEY_NUM3 = 8;
		public const int KEY_NUM4 = 16;
		public const int KEY_NUM6 = 64;
		public const int KEY_NUM8 = 256;
		public const int KEY_NUM9 = 512;
		public const int KEY_LEFT = 65536;
		public const int KEY_UP = 131072;
		public const int KEY_RIGHT = 262144;
		public const int KEY_DOWN = 524288;
		public const int KEY_FIRE = 1048576;
	}

	/// <summary>The key bits of the soft keys past the four labelled ones.</summary>
	public static class SoftKey
	{
		public const int INFO = 67108864;
		public const int BACK = 134217728;
	}
}
