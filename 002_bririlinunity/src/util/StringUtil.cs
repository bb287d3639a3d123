using System.Collections.Generic;
using System.Text;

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
