/*
 * Keeps a long XOR'd with a fresh random mask, so the stored field differs from the value.
 * Converting back XORs again, and equality and hashing use the decoded value, so two copies with
 * different masks compare equal.
 */
namespace bririlin.unity.util
{
	/// <summary>A long kept in memory XOR'd with a random mask; see SecureInt.</summary>
	public struct SecureLong
	{
		private readonly long mask_;
		private readonly long value_;

		public SecureLong(long value)
		{
			mask_ = System.Random.Shared.NextInt64(long.MinValue, long.MaxValue);
			value_ = value ^ mask_;
		}

		public static implicit operator long(SecureLong s)
		{
			return s.value_ ^ s.mask_;
		}

		public static implicit operator SecureLong(long value)
		{
			return new SecureLong(value);
		}

		public override bool Equals(object obj)
		{
			return obj is SecureLong && (long)(SecureLong)obj == (long)this;
		}

		public override int GetHashCode()
		{
			return ((long)this).GetHashCode();
		}
	}
}
