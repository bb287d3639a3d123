using System.Collections;
using bririlin.unity.graph;
using java.lang;
using java.util;

namespace main
{
	public static class Util
	{
		/// <summary>Rounds half up, as Java's Math.round.</summary>
		public static int Around(float v)
		{
			return (int)System.Math.Floor(v + 0.5f);
		}

		/// <summary>Swaps elements i and j (arrays and lists).</summary>
		public static void ArrayChange(IList a, int i, int j)
		{
			object t = a[i];
			a[i] = a[j];
			a[j] = t;
		}

		public static void ArrayChange(Vector<object> v, int i, int j)
		{
			object t = v.ElementAt(i);
			v.SetElementAt(v.ElementAt(j), i);
			v.SetElementAt(t, j);
		}

		public static int[] ArrayCopy(int[] a)
		{
			return (int[])a.Clone();
		}

		/// <summary>Copies the rows too, so the copy shares no array with the original.</summary>
		public static int[][] ArrayCopy(int[][] a)
		{
			int[][] r = new int[a.Length][];
			for (int i = 0; i < a.Length; i++)
			{
				r[i] = a[i] == null ? null : (int[])a[i].Clone();
			}
			return r;
		}

		public static void ArrayInit(int[] a, int v)
		{
			System.Array.Fill(a, v);
		}

		public static void ArrayInit(int[][] a, int v)
		{
			foreach (int[] row in a)
			{
				ArrayInit(row, v);
			}
		}

		/// <summary>
		/// A pulse: Graph.Easing from v0 to v1 over the first half of length, mirrored back to v0
		/// over the second half, so frame % length loops without a jump.
		/// </summary>
		public static int Easing2(int v0, int v1, int length, int frame, int edging)
		{
			int half = length / 2;
			return Graph.Easing(v0, v1, half, frame < half ? frame : length - frame, edging);
		}

		public static float Easing2(float v0, float v1, float length, float frame, float edging)
		{
			float half = length / 2;
			return Graph.Easing(v0, v1, half, frame < half ? frame : length - frame, edging);
		}

		/// <summary>Drops only the extension; a directory part stays, so a sibling file can be named.</summary>
		public static string GetFileNameWithoutExtension(string name)
		{
			int dot = name.LastIndexOf('.');
			if (dot <= name.LastIndexOfAny(new[] { '/', '\\' }))
			{
				return name;
			}
			return name.Substring(0, dot);
		}

		/// <summary>Parses comma-separated ints; an empty string gives an empty array.</summary>
		public static int[] GetIntArray(string s)
		{
			string[] parts = (s != null ? s : string.Empty).Split(',', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries);
			int[] r = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				r[i] = JInteger.ParseInt(parts[i]);
			}
			return r;
		}

		/// <summary>Number of decimal digits, without a sign; 0 has one.</summary>
		public static int GetNumFigures(long v)
		{
			int n = 1;
			while (v >= 10 || v <= -10)
			{
				v /= 10;
				n++;
			}
			return n;
		}

		/// <summary>Half-width characters (printable ASCII, half-width kana) count 1, others 2.</summary>
		public static int GetStringLength(string s)
		{
			int length = 0;
			foreach (char c in s)
			{
				length += (0x20 <= c && c < 0x7F) || (0xFF60 < c && c <= 0xFF9F) ? 1 : 2;
			}
			return length;
		}

		public static int[] IntegerVectorToIntAry(Vector<object> v)
		{
			int[] r = new int[v.Size()];
			for (int i = 0; i < r.Length; i++)
			{
				r[i] = ((JInteger)v.ElementAt(i)).IntValue();
			}
			return r;
		}

		/// <summary>0 to n-1.</summary>
		public static int Random(int n)
		{
			return System.Random.Shared.Next(n);
		}

		/// <summary>An index picked with probability proportional to its weight; -1 when all weights are 0.</summary>
		public static int RandomChoice(int[] weights)
		{
			int sum = 0;
			foreach (int w in weights)
			{
				sum += w;
			}
			if (sum <= 0)
			{
				return -1;
			}
			int r = Random(sum);
			for (int i = 0; i < weights.Length; i++)
			{
				r -= weights[i];
				if (r < 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>Index of the first value in a[start..end), end -1 meaning the array's end; -1 if absent.</summary>
		public static int Search(int[] a, int value, int start = 0, int end = -1)
		{
			if (end == -1)
			{
				end = a.Length;
			}
			for (int i = start; i < end; i++)
			{
				if (a[i] == value)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
