using System;
using System.IO;
using System.Text;
using java.io;

namespace bririlin.unity.util
{
	/// <summary>
	/// Writes and reads the save blocks: numbers big-endian, a string as its UTF-8 byte count (an
	/// int, -1 for null) and the bytes. Each Read is the inverse of the Write of the same name.
	/// </summary>
	public static class StreamUtil
	{
		private static void WriteNumber(ByteArrayOutputStream output, long value, int size)
		{
			for (int i = size - 1; i >= 0; i--)
			{
				output.Write((int)(value >> (i * 8)));
			}
		}

		private static long ReadNumber(InputStream input, int size)
		{
			long value = 0;
			for (int i = 0; i < size; i++)
			{
				int b = input.Read();
				if (b == -1)
				{
					throw new EndOfStreamException();
				}
				value = value << 8 | (long)b;
			}
			return value;
		}

		public static void WriteByte(ByteArrayOutputStream output, int value)
		{
			WriteNumber(output, value, 1);
		}

		/// <summary>A signed byte, as WriteByte wrote it.</summary>
		public static int ReadByte(InputStream input)
		{
			return (sbyte)ReadNumber(input, 1);
		}

		public static void WriteBoolean(ByteArrayOutputStream output, bool value)
		{
			WriteNumber(output, value ? 1 : 0, 1);
		}

		public static bool ReadBoolean(InputStream input)
		{
			return ReadNumber(input, 1) != 0;
		}

		public static void WriteShort(ByteArrayOutputStream output, int value)
		{
			WriteNumber(output, value, 2);
		}

		public static int ReadShort(InputStream input)
		{
			return (short)ReadNumber(input, 2);
		}

		public static void WriteInt(ByteArrayOutputStream output, int value)
		{
			WriteNumber(output, value, 4);
		}

		public static int ReadInt(InputStream input)
		{
			return (int)ReadNumber(input, 4);
		}

		public static void WriteLong(ByteArrayOutputStream output, long value)
		{
			WriteNumber(output, value, 8);
		}

		public static long ReadLong(InputStream input)
		{
			return ReadNumber(input, 8);
		}

		public static void WriteString(ByteArrayOutputStream output, string value)
		{
			Write(output, value == null ? null : Encoding.UTF8.GetBytes(value), true);
		}

		public static string ReadString(InputStream input)
		{
			byte[] b = ReadBytes(input);
			return b == null ? null : Encoding.UTF8.GetString(b);
		}

		/// <summary>The bytes as they are, with no length.</summary>
		public static void Write(ByteArrayOutputStream output, byte[] b)
		{
			output.Write(b);
		}

		/// <summary>With withLength, the byte count (an int, -1 for null) goes first, as ReadBytes reads it.</summary>
		public static void Write(ByteArrayOutputStream output, byte[] b, bool withLength)
		{
			if (withLength)
			{
				WriteInt(output, b == null ? -1 : b.Length);
			}
			if (b != null)
			{
				output.Write(b);
			}
		}

		public static byte[] ReadBytes(InputStream input)
		{
			int length = ReadInt(input);
			if (length == -1)
			{
				return null;
			}
			byte[] b = new byte[length];
			for (int off = 0; off < length; )
			{
				int n = input.Read(b, off, length - off);
				if (n <= 0)
				{
					throw new EndOfStreamException();
				}
				off += n;
			}
			return b;
		}

		/// <summary>
		/// Writes an array of integers, or of such arrays to any depth: the length (an int, -1 for
		/// null), then each element, a number in size bytes or a nested array written the same way.
		/// </summary>
		public static void WriteArray(ByteArrayOutputStream output, Array array, int size)
		{
			if (array == null)
			{
				WriteInt(output, -1);
				return;
			}
			WriteInt(output, array.Length);
			foreach (object e in array)
			{
				if (e is Array || e == null)
				{
					WriteArray(output, (Array)e, size);
				}
				else
				{
					WriteNumber(output, Convert.ToInt64(e), size);
				}
			}
		}

		/// <summary>Reads what WriteArray wrote, as an array of the given type (int[], int[][], long[] ...).</summary>
		public static Array ReadArray(InputStream input, Type type, int size)
		{
			int n = ReadInt(input);
			if (n == -1)
			{
				return null;
			}
			Type e = type.GetElementType();
			Array array = Array.CreateInstance(e, n);
			for (int i = 0; i < n; i++)
			{
				int shift = 64 - size * 8;
				array.SetValue(e.IsArray ? ReadArray(input, e, size) : Convert.ChangeType(ReadNumber(input, size) << shift >> shift, e), i);
			}
			return array;
		}
	}
}
