using System;

namespace java.util
{
	public static class JTool
	{
		/// <summary>
		/// Makes a jagged array of type T with the given lengths, as Java's new X[a][b] does:
		/// MakeArray&lt;string[][]&gt;(7, 0) gives seven empty string arrays.
		/// </summary>
		public static T MakeArray<T>(params int[] lengths)
		{
			return (T)(object)Make(typeof(T), lengths, 0);
		}

		private static Array Make(Type type, int[] lengths, int depth)
		{
			Type element = type.GetElementType();
			Array array = Array.CreateInstance(element, lengths[depth]);
			if (depth + 1 < lengths.Length)
			{
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(Make(element, lengths, depth + 1), i);
				}
			}
			return array;
		}
	}
}
