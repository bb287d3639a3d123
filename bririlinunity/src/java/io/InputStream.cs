/*
 * Java-style byte streams over memory. InputStream reads one byte at a time and builds its bulk
 * read from that. ByteArrayInputStream reads an array through a moving cursor.
 * ByteArrayOutputStream gathers written bytes in a growing list until ToByteArray copies them out.
 */
using System;
using System.Collections.Generic;

namespace java.io
{
	public abstract class InputStream
	{
		/// <summary>The next byte, 0 to 255, or -1 at the end.</summary>
		public abstract int Read();

		/// <summary>
		/// The loop stops at the first -1. It returns the bytes read so far, or -1 if there were
		/// none; for example, two bytes left and len 5 gives 2.
		/// </summary>
		public virtual int Read(byte[] b, int off, int len)
		{
			int n = 0;
			for (; n < len; n++)
			{
				int c = Read();
				if (c == -1)
				{
					return n == 0 ? -1 : n;
				}
				b[off + n] = (byte)c;
			}
			return n;
		}

		public virtual void Close()
		{
		}
	}

	public class ByteArrayInputStream : InputStream
	{
		protected byte[] buf_;
		protected int pos_;

		public ByteArrayInputStream(byte[] buf)
		{
			buf_ = buf;
		}

		public override int Read()
		{
			return pos_ < buf_.Length ? buf_[pos_++] : -1;
		}

		public override int Read(byte[] b, int off, int len)
		{
			if (pos_ >= buf_.Length)
			{
				return -1;
			}
			int n = Math.Min(len, buf_.Length - pos_);
			Array.Copy(buf_, pos_, b, off, n);
			pos_ += n;
			return n;
		}

		public int Available()
		{
			return buf_.Length - pos_;
		}
	}

	public class ByteArrayOutputStream
	{
		protected readonly List<byte> buf_ = new List<byte>();

		public void Write(int b)
		{
			buf_.Add((byte)b);
		}

		public void Write(byte[] b)
		{
			buf_.AddRange(b);
		}

		public int Size()
		{
			return buf_.Count;
		}

		public void Reset()
		{
			buf_.Clear();
		}

		public byte[] ToByteArray()
		{
			return buf_.ToArray();
		}

		public void Close()
		{
		}
	}
}
