namespace bririlin.unity.util
{
	/// <summary>Packs two bytes into the low 16 bits of an int, as touch ids carry a row and a column.</summary>
	public static class BitUtil
	{
		/// <summary>high in bits 8-15, low in bits 0-7; for example Join(1, 2) is 0x0102.</summary>
		public static int Join(int high, int low)
		{
			return (high & 0xff) << 8 | (low & 0xff);
		}

		/// <summary>The inverse of Join: the high and the low byte, each as a signed byte.</summary>
		public static int[] Split(short value)
		{
			return new int[] { (sbyte)(value >> 8), (sbyte)value };
		}

		public static bool Check(int value, int bits)
		{
			return (value & bits) != 0;
		}
	}
}
