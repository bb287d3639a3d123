using System;

namespace bririlin.unity.util
{
	/// <summary>Writes the framework's messages to the standard error stream.</summary>
	public static class Log
	{
		public static void Info(object message)
		{
			Console.Error.WriteLine("[info] " + message);
		}

		public static void Info(object message, Exception e)
		{
			Console.Error.WriteLine("[info] " + message + (e == null ? "" : ": " + e));
		}

		public static void Error(object message, Exception e)
		{
			Console.Error.WriteLine("[error] " + message + ": " + e);
		}
	}

	public static class DisplayMetrics
	{
		public static float Density = 1.0f;
	}

	/// <summary>
	/// Decodes the encrypted data files. The key is not part of this source; the data that ships
	/// is plain and nothing turns the encryption on, so this refuses to run.
	/// </summary>
	public static class Encrypter
	{
		public static void Decode(byte[] data)
		{
			throw new NotSupportedException("Encrypter.Decode: encrypted data is not supported");
		}
	}
}
