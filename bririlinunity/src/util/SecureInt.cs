namespace bririlin.unity.util
{
	/// <summary>
	/// An int kept in memory XOR'd with a random mask, so the plain value of a save field cannot
	/// be found by searching memory. It converts to and from int; the default value is 0.
	/// </summary>
	public struct SecureInt
	{
		private readonly int mask_;
		private readonly int value_;

		public SecureInt(int value)
		{
			mask_ = System.Random.Shared.Next(int.MinValue, int.MaxValue);
			value_ = value ^ mask_;
		}

		public int Get()
		{
			return value_ ^ mask_;
		}

		public static implicit operator int(SecureInt s)
		{
			return s.Get();
		}

		public static implicit operator SecureInt(int value)
		{
			return new SecureInt(value);
		}

		public static SecureInt operator ++(SecureInt s)
		{
			return new SecureInt(s.Get() + 1);
		}

		public override bool Equals(object obj)
		{
			return obj is SecureInt && ((SecureInt)obj).Get() == Get();
		}

		public override int GetHashCode()
		{
			return Get().GetHashCode();
		}

		public override string ToString()
		{
			return Get().ToString();
		}
	}
}
