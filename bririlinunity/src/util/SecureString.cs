namespace bririlin.unity.util
{
	/// <summary>
	/// A string kept in memory with each character XOR'd with a random mask; see SecureInt. A null
	/// string converts to a null SecureString and back.
	/// </summary>
	public class SecureString
	{
		private readonly char mask_;
		private readonly char[] chars_;

		private SecureString(string value)
		{
			mask_ = (char)System.Random.Shared.Next(1, char.MaxValue + 1);
			chars_ = value.ToCharArray();
			for (int i = 0; i < chars_.Length; i++)
			{
				chars_[i] ^= mask_;
			}
		}

		public static SecureString ValueOf(string value)
		{
			return value == null ? null : new SecureString(value);
		}

		public string Get()
		{
			char[] c = new char[chars_.Length];
			for (int i = 0; i < c.Length; i++)
			{
				c[i] = (char)(chars_[i] ^ mask_);
			}
			return new string(c);
		}

		public int Length()
		{
			return chars_.Length;
		}

		public static string ToString(SecureString s)
		{
			return s == null ? null : s.Get();
		}

		public override string ToString()
		{
			return Get();
		}

		public static implicit operator string(SecureString s)
		{
			return ToString(s);
		}

		public static implicit operator SecureString(string value)
		{
			return ValueOf(value);
		}
	}
}
