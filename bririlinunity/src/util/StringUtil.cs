using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace bririlin.unity.util
{
	public static class StringUtil
	{
		/// <summary>Splits at every separator; empty pieces are kept, as in "a,,b".</summary>
		public static string[] Split(string s, string separator)
		{
			return s.Split(new string[] { separator }, System.StringSplitOptions.None);
		}

		public static string Replace(string s, string from, string to)
		{
			return s.Replace(from, to);
		}

		/// <summary>
		/// Puts the arguments into the text: args holds them separated by tabs, and &lt;n&gt; is
		/// replaced by the n-th. Tags with no argument, and the whole text when args is null, stay
		/// as they are.
		/// </summary>
		public static string Replace(string s, string args)
		{
			if (args == null)
			{
				return s;
			}
			string[] a = Split(args, "\t");
			StringBuilder text = new StringBuilder();
			int last = 0;
			foreach (Match m in Regex.Matches(s, "<([0-9]+)>"))
			{
				int i;
				text.Append(s, last, m.Index - last).Append(int.TryParse(m.Groups[1].Value, out i) && i < a.Length ? a[i] : m.Value);
				last = m.Index + m.Length;
			}
			return text.Append(s, last, s.Length - last).ToString();
		}

		/// <summary>Pads s with leading zeros to length characters; a longer s is kept whole.</summary>
		public static string FormatString(string s, int length)
		{
			return s.PadLeft(length, '0');
		}

		/// <summary>
		/// Reads a list file from the archive: one entry a line, blank lines and lines starting
		/// with '#' left out. Null when the archive has no such file.
		/// </summary>
		public static string[] LoadStringArray(JarInflater jar, string name)
		{
			if (!jar.Exist(name))
			{
				return null;
			}
			string text = Encoding.UTF8.GetString(jar.GetData(name)).Replace("\r", "");
			List<string> list = new List<string>();
			foreach (string line in Split(text, "\n"))
			{
				if (line.Trim().Length > 0 && !line.StartsWith("#"))
				{
					list.Add(line);
				}
			}
			return list.ToArray();
		}
	}
}
