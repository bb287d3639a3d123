using System.Collections.Generic;

namespace bririlin.unity.ui
{
	/// <summary>
	/// Text laid out in a box: broken at '\n' and where a line would pass the box width, with
	/// colour tags as in Graphics.DrawString2. Until Flush, each Draw shows one more character;
	/// IsEnd tells when all are shown. A line is drawn when it fits in the box after the scroll
	/// (the first line always).
	/// </summary>
	public class TextLayout
	{
		private static bool renderRectVisible_;

		private string plain_ = "";
		private List<int> colors_ = new List<int>();
		private float width_, height_;
		private int lineSpace_;
		private int color_ = -1;
		private int anchor_;
		private int shown_;
		/// <summary>{start, end} of each line, laid out for the font size fontSize_.</summary>
		private List<int[]> lines_;
		private int fontSize_;

		/// <summary>Also outlines the box of every layout drawn, to check layouts.</summary>
		public static void SetRenderRectVisible(bool visible)
		{
			renderRectVisible_ = visible;
		}

		public static bool GetRenderRectVisible()
		{
			return renderRectVisible_;
		}

		/// <summary>Draws text in the box x, y, width, height at once.</summary>
		public static void Draw(Graphics g, string text, float x, float y, float width, float height, int color, int lineSpace, int anchor)
		{
			TextLayout t = new TextLayout();
			t.SetText(text);
			t.SetSize(width, height);
			t.SetColor(color);
			t.SetLineSpace(lineSpace);
			t.SetAnchor(anchor);
			t.Flush();
			t.Draw(g, x, y);
		}

		public void SetText(string text)
		{
			colors_ = new List<int>();
			plain_ = Graphics.Untag(text != null ? text : "", colors_);
			lines_ = null;
			shown_ = 0;
		}

		public void SetSize(float width, float height)
		{
			width_ = width;
			height_ = height;
			lines_ = null;
		}

		/// <summary>Pixels between lines.</summary>
		public void SetLineSpace(int space)
		{
			lineSpace_ = space;
		}

		public void SetColor(int color)
		{
			color_ = color;
		}

		/// <summary>Graphics anchor flags placing the lines in the box, such as HCENTER.</summary>
		public void SetAnchor(int anchor)
		{
			anchor_ = anchor;
		}

		/// <summary>Lays the text out now and shows it whole.</summary>
		public void Flush()
		{
			Layout(new Font());
			shown_ = plain_.Length;
		}

		public bool IsEnd()
		{
			return shown_ >= plain_.Length;
		}

		/// <summary>The height of all the lines.</summary>
		public int GetHeight()
		{
			if (lines_ == null)
			{
				Layout(new Font());
			}
			return lines_.Count == 0 ? 0 : lines_.Count * (fontSize_ + lineSpace_) - lineSpace_;
		}

		/// <summary>The height of the box the lines show in.</summary>
		public int GetRenderingHeight()
		{
			return (int)height_;
		}

		public void Draw(Graphics g, float x, float y)
		{
			Draw(g, x, y, 0);
		}

		/// <summary>Draws the lines scrolled up by scroll pixels.</summary>
		public void Draw(Graphics g, float x, float y, int scroll)
		{
			if (lines_ == null || fontSize_ != g.GetFont().GetSize())
			{
				Layout(g.GetFont());
			}
			if (renderRectVisible_)
			{
				g.DrawRect2(x, y, width_, height_);
			}
			if (shown_ < plain_.Length)
			{
				shown_++;
			}
			float top = y;
			if ((anchor_ & Graphics.VCENTER) != 0)
			{
				top += (height_ - GetHeight()) / 2;
			}
			else if ((anchor_ & Graphics.BOTTOM) != 0)
			{
				top += height_ - GetHeight();
			}
			float lx = (anchor_ & Graphics.HCENTER) != 0 ? x + width_ / 2 : (anchor_ & Graphics.RIGHT) != 0 ? x + width_ : x;
			int color = color_ >= 0 ? color_ : g.GetColor();
			for (int i = 0; i < lines_.Count; i++)
			{
				int rel = i * (fontSize_ + lineSpace_) - scroll;
				int end = System.Math.Min(lines_[i][1], shown_);
				if (rel >= 0 && (rel + fontSize_ <= height_ || rel == 0) && end > lines_[i][0])
				{
					g.DrawColored(plain_, colors_, lines_[i][0], end, color, lx, top + rel,
						(anchor_ & (Graphics.HCENTER | Graphics.RIGHT)) | Graphics.TOP);
				}
			}
		}

		private void Layout(Font font)
		{
			lines_ = new List<int[]>();
			fontSize_ = font.GetSize();
			int start = 0;
			float w = 0;
			for (int i = 0; i <= plain_.Length; i++)
			{
				if (i == plain_.Length || plain_[i] == '\n')
				{
					lines_.Add(new int[] { start, i });
					start = i + 1;
					w = 0;
					continue;
				}
				float cw = font.StringWidth(plain_.Substring(i, 1));
				if (w + cw > width_ && i > start)
				{
					lines_.Add(new int[] { start, i });
					start = i;
					w = 0;
				}
				w += cw;
			}
		}
	}
}
