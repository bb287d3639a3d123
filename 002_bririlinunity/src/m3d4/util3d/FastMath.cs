namespace bririlin.unity.m3d4.util3d
{
	public static class FastMath
	{
		/// <summary>The sine of an angle in degrees.</summary>
		public static float Sin(float degree)
		{
			return (float)System.Math.Sin(degree * System.Math.PI / 180.0);
		}
	}
}
