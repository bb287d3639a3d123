using System.Text;

namespace java.lang
{
	/// <summary>java.lang.String's methods over C# strings.</summary>
	public static class StringEx
	{
		public static int Length(string s)
		{
			return s.Length;
		}

		public static char CharAt(string s, int index)
		{
			return s[index];
		}

		public static string ToLowerCase(string s)
		{
			return s.ToLowerInvariant();
		}

		public static bool EqualsIgnoreCase(string s, string other)
		{
			return other != null && string.Equals(s, other, System.StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>String.substring(begin, end): the end index is exclusive.</summary>
		public static string SubstringJ(string s, int begin, int end)
		{
			return s.Substring(begin, end - begin);
		}
	}

	public static class JString
	{
		/// <summary>new String(bytes): UTF-8.</summary>
		public static string New(byte[] bytes)
		{
			return Encoding.UTF8.GetString(bytes);
		}

		/// <summary>new String(s): strings do not change, so s itself serves.</summary>
		public static string New(string s)
		{
			return s;
		}

		public static string ValueOf(object value)
		{
			if (value is bool)
			{
				return (bool)value ? "true" : "false";
			}
			return value == null ? "null" : value.ToString();
		}
	}
}
