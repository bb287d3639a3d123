/*
 * Encodes arrays of one, two or three string dimensions into one flat string and decodes them
 * back. Each element is wrapped in double quotes, with ',', '&', '@' and backslash each prefixed
 * by a backslash. Elements are joined with ',', rows with '&' and planes with '@'. Decoding runs
 * the reverse path: GetStrArray3 splits on '@' and hands each piece to GetStrArray2, which splits
 * on '&' and hands each piece to GetStrArray, which splits on ',' and unescapes. Split skips the
 * character after every backslash, so escaped separators stay inside their element at every level.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace bririlin.unity.native.util
{
	public static class StringUtil
	{
        private const String ESCAPES = ",&@\\";

        /// <summary>
        /// A null element becomes an empty, unquoted string, while any other element is wrapped in
        /// quotes, so null and empty strings stay apart: Unescape turns an empty piece into null
        /// and a bare pair of quotes into an empty string. Example: a,b becomes "a\,b" with the
        /// quotes.
        /// </summary>
        private static String Escape(String str)
        {
            if (str == null)
            {
                return "";
            }
            var sb = new StringBuilder(str.Length);
            for (int i = 0; i < str.Length; ++i)
            {
                char c = str[i];
                if (ESCAPES.IndexOf(c) != -1)
                {
                    sb.Append('\\');
                }
                sb.Append(c);
            }
            return "\""+sb.ToString()+"\"";
        }

        /// <summary>
        /// Drops the first and last characters unchecked, since they are the quotes Escape added.
        /// After a character from ESCAPES, the index steps on and the next character is copied
        /// instead.
        /// </summary>
        private static String Unescape(String str)
        {
            if (str.Length == 0)
            {
                return null;
            }
            var sb = new StringBuilder(str.Length);
            for (int i = 1; i < str.Length-1; i++)
            {
                char c = str[i];
                if (ESCAPES.IndexOf(c) != -1)
                {
                    c = str[++i];
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        private static String[] Split(String src, char sep)
        {
            var buf = new List<String>();
            int last_index = 0;
            for (int i = 0; i < src.Length; ++i)
            {
                char c = src[i];
                // A backslash and the character after it are passed over together, so an escaped
                // separator never ends a piece; the backslash stays in the piece for Unescape to
                // remove.
                if (c == '\\')
                {
                    ++i;
                }
                else if(c == sep)
                {
                    buf.Add(src.Substring(last_index, i - last_index));
                    last_index = i + 1;
                }
            }
            // This always holds, so n unescaped separators give n+1 pieces: "" gives one empty
            // piece, and "a,b," ends with an empty one.
            if (last_index <= src.Length)
            {
                buf.Add(src.Substring(last_index));
            }

            var result = new String[buf.Count];
            for (int i = 0; i < result.Length; ++i)
            {
                result[i] = buf[i];
            }

            return result;
        }

        /// <summary>
        /// An empty array and an array holding one null both encode to "", which GetStrArray
        /// decodes as one null element.
        /// </summary>
        public static String GetString(String[] ary)
        {
            if (ary == null)
            {
                return null;
            }
            var sb = new StringBuilder();
            for (int i = 0; i < ary.Length; ++i)
            {
                if (i != 0)
                {
                    sb.Append(',');
                }
                sb.Append(Escape(ary[i]));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Joins inner elements with ',' and outer elements with '&amp;', as GetStrArray2 splits them.
        /// </summary>
        public static String GetString(String[][] ary)
        {
            if (ary == null)
            {
                return null;
            }
            var sb = new StringBuilder();
            for (int i = 0; i < ary.Length; ++i)
            {
                if (i != 0)
                {
                    sb.Append('&');
                }
                // Each inner array must be non-null, as its Length is read.
                for (int j = 0; j < ary[i].Length; ++j)
                {
                    if (j != 0)
                    {
                        sb.Append(',');
                    }
                    sb.Append(Escape(ary[i][j]));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Joins the innermost elements with ',', the middle ones with '&amp;' and the outer ones
        /// with '@', as GetStrArray3 splits them.
        /// </summary>
        public static String GetString(String[][][] ary)
        {
            if (ary == null)
            {
                return null;
            }
            var sb = new StringBuilder();
            for (int i = 0; i < ary.Length; ++i)
            {
                if (i != 0)
                {
                    sb.Append('@');
                }
                for (int j = 0; j < ary[i].Length; ++j)
                {
                    if (j != 0)
                    {
                        sb.Append('&');
                    }
                    for (int k = 0; k < ary[i][j].Length; ++k)
                    {
                        if (k != 0)
                        {
                            sb.Append(',');
                        }
                        sb.Append(Escape(ary[i][j][k]));
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Example: the input "a\,b",,"" splits into three pieces that unescape to a,b, null and an
        /// empty string.
        /// </summary>
        public static String[] GetStrArray(String src)
        {
            if (src == null)
            {
                return null;
            }
            var splitted = Split(src, ',');
            var result = new String[splitted.Length];
            for (int i = 0; i < result.Length; ++i)
            {
                result[i] = Unescape(splitted[i]);
            }
            return result;
        }

        public static String[][] GetStrArray2(String src)
        {
            if (src == null)
            {
                return null;
            }
            var splitted = Split(src, '&');
            var result = new String[splitted.Length][];
            for (int i = 0; i < result.Length; ++i)
            {
                result[i] = GetStrArray(splitted[i]);
            }
            return result;
        }

        public static String[][][] GetStrArray3(String src)
        {
            if (src == null)
            {
                return null;
            }
            var splitted = Split(src, '@');
            var result = new String[splitted.Length][][];
            for (int i = 0; i < result.Length; ++i)
            {
                result[i] = GetStrArray2(splitted[i]);
            }
            return result;
        }
    }
}
