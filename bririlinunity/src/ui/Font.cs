namespace bririlin.unity.ui
{
	/// <summary>
	/// A font of one pixel size. Half-width characters (ASCII and half-width katakana) are half
	/// the size wide, all others the full size.
	/// </summary>
	public class Font
	{
		private int size_ = 12;

		public Font()
		{
		}

		public Font(int size)
		{
			size_ = size;
		}

		public void SetSize(int size)
		{
			size_ = size;
		}

		public int GetSize()
		{
			return size_;
		}

		public int StringWidth(string s)
		{
			int half = 0, full = 0;
			if (s == null)
			{
				s = "";
			}
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				int end = s.IndexOf('>', i);
				if (end > 0 && string.CompareOrdinal(s, i, "<pic=", 0, 5) == 0)
				{
					// A picture tag (<pic=name>) stands for one picture, as wide as a full-width character.
					full++;
					i = end;
				}
				else if (c < 0x80 || (c >= '\uff61' && c <= '\uff9f'))
				{
					half++;
				}
				else
				{
					full++;
				}
			}
			return full * size_ + half * size_ / 2;
		}
	}
}
