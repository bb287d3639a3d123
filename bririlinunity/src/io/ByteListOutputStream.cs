namespace bririlin.unity.io
{
	/// <summary>
	/// A byte output stream that can also hand out a part of what it holds.
	/// </summary>
	public class ByteListOutputStream : java.io.ByteArrayOutputStream
	{
		/// <summary>
		/// Copies length bytes from index into dst, or into a new array when dst is null or too
		/// short, and returns that array.
		/// </summary>
		public byte[] ToByteArray(int index, int length, byte[] dst)
		{
			if (dst == null || dst.Length < length)
			{
				dst = new byte[length];
			}
			buf_.CopyTo(index, dst, 0, length);
			return dst;
		}
	}
}
