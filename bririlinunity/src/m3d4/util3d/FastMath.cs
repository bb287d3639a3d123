namespace bririlin.unity.m3d4.util3d
{
	public static class FastMath
	{
		/// <summary>The sine of an angle in degrees.</summary>
		public static float Sin(float degree)
		{
			return (float)System.Math.Sin(degree * System.Math.PI / 180.0);
		}

		/// <summary>The cosine of an angle in degrees.</summary>
		public static float Cos(float degree)
		{
			return (float)System.Math.Cos(degree * System.Math.PI / 180.0);
		}

		public static float Sqrt(float v)
		{
			return (float)System.Math.Sqrt(v);
		}
	}
}
