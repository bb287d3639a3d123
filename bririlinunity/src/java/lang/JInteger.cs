/*
 * A boxed int whose equality and hash are its value. Its parsers trim whitespace first and throw
 * as int.Parse and long.Parse do on bad text.
 */
namespace java.lang
{
	/// <summary>java.lang.Integer: a boxed int that can be kept in a Vector.</summary>
	public class JInteger
	{
		private readonly int value_;

		public JInteger(int value)
		{
			value_ = value;
		}

		public int IntValue()
		{
			return value_;
		}

		public static int ParseInt(string s)
		{
			return int.Parse(s.Trim());
		}

		public override bool Equals(object obj)
		{
			return obj is JInteger && ((JInteger)obj).value_ == value_;
		}

		public override int GetHashCode()
		{
			return value_;
		}

		public override string ToString()
		{
			return value_.ToString();
		}
	}

	public static class JLong
	{
		public static long ParseLong(string s)
		{
			return long.Parse(s.Trim());
		}
	}
}
