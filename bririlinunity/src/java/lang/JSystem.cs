/*
 * Java System and Math helpers over .NET: the time in whole milliseconds since the Unix epoch in
 * UTC, array copy, a forced collection, and absolute values.
 */
using System;

namespace java.lang
{
	public static class JSystem
	{
		private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static long CurrentTimeMillis()
		{
			return (long)(DateTime.UtcNow - EPOCH).TotalMilliseconds;
		}

		public static void Arraycopy(Array src, int srcPos, Array dest, int destPos, int length)
		{
			Array.Copy(src, srcPos, dest, destPos, length);
		}

		public static void Gc()
		{
			GC.Collect();
		}
	}

	public static class JMath
	{
		public static int Abs(int a) { return System.Math.Abs(a); }
		public static float Abs(float a) { return System.Math.Abs(a); }
	}
}
