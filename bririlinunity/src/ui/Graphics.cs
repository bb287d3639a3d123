using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using bririlin.unity.graphics;

namespace bririlin.unity.ui
{
	/// <summary>
	/// Draws onto the canvas. Each drawing call of a frame is recorded as one line of text in
	/// drawn_ (what, where on the screen after origin, matrix and scale, with which colour, mode
	/// and clip), which the canvas hands to the host at EndPaint.
	/// A point is placed as render rect + scale * local(origin + point + matrix * offset), where
	/// offset is the part of the shape relative to the drawing point: a matrix scales or turns a
	/// shape where it stands, unless local coordination moved the matrix into local().
	/// </summary>
	public class Graphics
	{
		public const int LEFT = 0x01;
		public const int HCENTER = 0x02;
		public const int RIGHT = 0x04;
		public const int TOP = 0x10;
		public const int VCENTER = 0x20;
		public const int BOTTOM = 0x40;
		public const int HVCENTER = HCENTER | VCENTER;

		/// <summary>Render operator: source * src / 255 + destination * dst / 255.</summary>
		public const int TRANS_ADD = 1;

		public bool setFigureClip_;
		public bool isFigureClipMask_;
		public bool clipEnable_;
		public int blendMode_;
		public Color blendColor_;
		public int renderOperator_;
		public int renderSrcRatio_ = 255;
		public int renderDstRatio_;

		public readonly List<string> drawn_ = new List<string>();

		protected bool gui_ = true;
		protected int originX_, originY_;
		protected int color_;
		private int alpha_ = 255;
		private Font font_ = new Font();
		private Matrix matrix_ = new Matrix();
		private Matrix local_ = new Matrix();
		private float scale_ = 1;
		private bool renderRect_;
		private float renderX_, renderY_, renderWidth_, renderHeight_;
		/// <summary>The clip in screen pixels.</summary>
		private float clipX_, clipY_, clipWidth_, clipHeight_;

		/// <summary>A clip kept for PopClip.</summary>
		private class Clip
		{
			public bool enable_;
			public float x_, y_, width_, height_;
		}

		private class Blend
		{
			public int mode_;
			public Color color_;
		}

		/// <summary>What BeginLocal keeps for EndLocalCoordination.</summary>
		private class Local
		{
			public Matrix local_, matrix_;
			public int originX_, originY_;
		}

		private readonly Stack<int[]> origins_ = new Stack<int[]>();
		private readonly Stack<Clip> clips_ = new Stack<Clip>();
		private readonly Stack<Font> fonts_ = new Stack<Font>();
		private readonly Stack<Matrix> matrices_ = new Stack<Matrix>();
		private readonly Stack<Blend> blends_ = new Stack<Blend>();
		private readonly Stack<int[]> renderModes_ = new Stack<int[]>();
		private readonly Stack<Local> locals_ = new Stack<Local>();

		public Graphics()
		{
		}

		/// <summary>gui false: draws into an image (an off-screen) rather than the screen.</summary>
		internal Graphics(bool gui)
		{
			gui_ = gui;
		}

		/// <summary>True when drawing in the screen's interface pass rather than into a texture.</summary>
		public bool IsGUI()
		{
			return gui_;
		}

		public void SetOrigin(int x, int y)
		{
			originX_ = x;
			originY_ = y;
		}

		public int GetOriginX()
		{
			return originX_;
		}

		public int GetOriginY()
		{
			return originY_;
		}

		public void PushOrigin(int x, int y)
		{
			PushOrigin(x, y, true);
		}

		/// <summary>Keeps the origin for PopOrigin and moves it by x, y, or to x, y when not relative.</summary>
		public void PushOrigin(int x, int y, bool relative)
		{
			origins_.Push(new int[] { originX_, originY_ });
			SetOrigin(relative ? originX_ + x : x, relative ? originY_ + y : y);
		}

		public void PopOrigin()
		{
			if (origins_.Count > 0)
			{
				int[] o = origins_.Pop();
				SetOrigin(o[0], o[1]);
			}
		}

		public void SetClip(float x, float y, float width, float height)
		{
			float[] r = ScreenRect(x, y, width, height);
			clipX_ = r[0];
			clipY_ = r[1];
			clipWidth_ = r[2];
			clipHeight_ = r[3];
			clipEnable_ = true;
		}

		public void ClearClip()
		{
			clipEnable_ = false;
		}

		/// <summary>Narrows the clip to the rectangle; with push the old clip is kept for PopClip.</summary>
		public void ClipRect(float x, float y, float width, float height, bool push)
		{
			if (push)
			{
				KeepClip();
			}
			float[] r = Intersect(clipEnable_ ? new float[] { clipX_, clipY_, clipWidth_, clipHeight_ } : null, ScreenRect(x, y, width, height));
			clipX_ = r[0];
			clipY_ = r[1];
			clipWidth_ = r[2];
			clipHeight_ = r[3];
			clipEnable_ = true;
		}

		/// <summary>Keeps the clip for PopClip and sets it to the rectangle.</summary>
		public void PushClip(float x, float y, float width, float height)
		{
			KeepClip();
			SetClip(x, y, width, height);
		}

		public void PopClip()
		{
			if (clips_.Count > 0)
			{
				Clip c = clips_.Pop();
				clipEnable_ = c.enable_;
				clipX_ = c.x_;
				clipY_ = c.y_;
				clipWidth_ = c.width_;
				clipHeight_ = c.height_;
			}
		}

		private void KeepClip()
		{
			Clip c = new Clip();
			c.enable_ = clipEnable_;
			c.x_ = clipX_;
			c.y_ = clipY_;
			c.width_ = clipWidth_;
			c.height_ = clipHeight_;
			clips_.Push(c);
		}

		public void SetColor(int rgb)
		{
			color_ = rgb;
			alpha_ = 255;
		}

		public void SetColor(int r, int g, int b)
		{
			SetColor(GetColorOfRGB(r, g, b));
		}

		public void SetColor(int r, int g, int b, int a)
		{
			SetColor(GetColorOfRGB(r, g, b));
			alpha_ = a;
		}

		public int GetColor()
		{
			return color_;
		}

		public static int GetColorOfRGB(int r, int g, int b)
		{
			return (r << 16) | (g << 8) | b;
		}

		public Font GetFont()
		{
			return font_;
		}

		public void SetFont(Font font)
		{
			font_ = font;
		}

		public void PushFont(int size)
		{
			PushFont(new Font(size));
		}

		public void PushFont(Font font)
		{
			fonts_.Push(font_);
			font_ = font;
		}

		public void PopFont()
		{
			if (fonts_.Count > 0)
			{
				font_ = fonts_.Pop();
			}
		}

		public int StringWidth(string text)
		{
			return font_.StringWidth(text);
		}

		/// <summary>Applies m, after the current matrix, until PopMatrix.</summary>
		public void PushMatrix(Matrix m)
		{
			matrices_.Push(matrix_);
			matrix_ = matrix_.Concat(m);
		}

		public void PopMatrix()
		{
			if (matrices_.Count > 0)
			{
				matrix_ = matrices_.Pop();
			}
		}

		/// <summary>
		/// Makes x, y the origin of a local space that the current matrix transforms as a whole,
		/// so positions relative to it scale too; x and y become 0. EndLocalCoordination ends it.
		/// </summary>
		public void BeginLocalCoordination(ref int x, ref int y)
		{
			BeginLocal(x, y);
			x = y = 0;
		}

		internal void BeginLocal(float x, float y)
		{
			Local l = new Local();
			l.local_ = local_;
			l.matrix_ = matrix_;
			l.originX_ = originX_;
			l.originY_ = originY_;
			locals_.Push(l);
			local_ = local_.Concat(Matrix.Translate(originX_ + x, originY_ + y)).Concat(matrix_);
			matrix_ = new Matrix();
			originX_ = originY_ = 0;
		}

		public void EndLocalCoordination()
		{
			if (locals_.Count > 0)
			{
				Local l = locals_.Pop();
				local_ = l.local_;
				matrix_ = l.matrix_;
				originX_ = l.originX_;
				originY_ = l.originY_;
			}
		}

		/// <summary>mode 1 tints what is drawn with the colour r, g, b at strength a, until PopBlendMode.</summary>
		public void PushBlendMode(int mode, int r, int g, int b, int a)
		{
			Blend blend = new Blend();
			blend.mode_ = blendMode_;
			blend.color_ = blendColor_;
			blends_.Push(blend);
			blendMode_ = mode;
			blendColor_ = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
		}

		public void PopBlendMode()
		{
			if (blends_.Count > 0)
			{
				Blend blend = blends_.Pop();
				blendMode_ = blend.mode_;
				blendColor_ = blend.color_;
			}
		}

		/// <summary>Back to plain drawing.</summary>
		public void SetRenderMode()
		{
			SetRenderMode(0, 255, 0);
		}

		/// <summary>operator TRANS_ADD (1) adds, 2 subtracts, source * src / 255 and destination * dst / 255.</summary>
		public void SetRenderMode(int op, int src, int dst)
		{
			renderOperator_ = op;
			renderSrcRatio_ = src;
			renderDstRatio_ = dst;
		}

		public void PushRenderMode(int op, int src, int dst)
		{
			renderModes_.Push(new int[] { renderOperator_, renderSrcRatio_, renderDstRatio_ });
			SetRenderMode(op, src, dst);
		}

		public void PopRenderMode()
		{
			if (renderModes_.Count > 0)
			{
				int[] m = renderModes_.Pop();
				SetRenderMode(m[0], m[1], m[2]);
			}
		}

		/// <summary>Scales all drawing by percent (100 is actual size).</summary>
		public void Scale(float percent)
		{
			scale_ = percent / 100f;
		}

		/// <summary>Draws into the screen area x, y, width, height: coordinates start at its corner and it clips.</summary>
		public void SetRenderRect(float x, float y, float width, float height)
		{
			renderRect_ = true;
			renderX_ = x;
			renderY_ = y;
			renderWidth_ = width;
			renderHeight_ = height;
		}

		public void ClearRenderRect()
		{
			renderRect_ = false;
			renderX_ = renderY_ = 0;
		}

		/// <summary>Drops origin, clip, matrices, scale, render rect, render and blend modes and their stacks.</summary>
		public void ResetRender()
		{
			origins_.Clear();
			clips_.Clear();
			matrices_.Clear();
			blends_.Clear();
			renderModes_.Clear();
			locals_.Clear();
			SetOrigin(0, 0);
			ClearClip();
			matrix_ = new Matrix();
			local_ = new Matrix();
			scale_ = 1;
			ClearRenderRect();
			SetRenderMode();
			blendMode_ = 0;
			setFigureClip_ = isFigureClipMask_ = false;
		}

		public void FillRect(float x, float y, float width, float height)
		{
			Pass(null);
			Record("rect " + Box(x, y, width, height) + Colour());
		}

		/// <summary>Fills from corner x1, y1 to corner x2, y2.</summary>
		public void FillRectPoint(float x1, float y1, float x2, float y2)
		{
			FillRect(x1, y1, x2 - x1, y2 - y1);
		}

		/// <summary>An outline covering width + 1 by height + 1 pixels.</summary>
		public void DrawRect(float x, float y, float width, float height)
		{
			DrawRect2(x, y, width + 1, height + 1);
		}

		/// <summary>An outline covering exactly width by height pixels.</summary>
		public void DrawRect2(float x, float y, float width, float height)
		{
			Pass(null);
			Record("frame " + Box(x, y, width, height) + Colour());
		}

		public void DrawLine(float x1, float y1, float x2, float y2)
		{
			DrawLine(x1, y1, x2, y2, 1);
		}

		public void DrawLine(float x1, float y1, float x2, float y2, float width)
		{
			Pass(null);
			Record("line " + Pos(At(x1, y1, 0, 0)) + " " + Pos(At(x1, y1, x2 - x1, y2 - y1)) + " w" + F(width * scale_) + Colour());
		}

		public void DrawString(string text, float x, float y)
		{
			DrawString(text, x, y, LEFT | TOP);
		}

		/// <summary>Text with tags (&lt;co=…&gt;, &lt;pic=…&gt;) is drawn as DrawString2 draws it.</summary>
		public void DrawString(string text, float x, float y, int anchor)
		{
			if (text != null && text.IndexOf('<') >= 0)
			{
				DrawString2(text, x, y, anchor);
				return;
			}
			Text("text", text, x, y, float.MaxValue, anchor, "");
		}

		public void DrawString(long value, float x, float y, int anchor)
		{
			DrawString(value.ToString(), x, y, anchor);
		}

		/// <summary>
		/// Draws with a layout "size,x,y" (as from a language table): an empty field keeps the
		/// value, a signed number adds to it, an unsigned one replaces the size or adds to x, y.
		/// </summary>
		public void DrawString(string layout, string text, float x, float y, int anchor)
		{
			string[] f = (layout != null ? layout : "").Split(',');
			PushFont(Adjust(f, 0, font_.GetSize()));
			DrawString(text, x + Adjust(f, 1, 0), y + Adjust(f, 2, 0), anchor);
			PopFont();
		}

		private static int Adjust(string[] fields, int i, int value)
		{
			int n;
			if (i >= fields.Length || !int.TryParse(fields[i], out n))
			{
				return value;
			}
			return fields[i][0] == '+' || fields[i][0] == '-' || i > 0 ? value + n : n;
		}

		/// <summary>Draws text whose parts between &lt;co=r,g,b&gt; (or &lt;co=rrggbb&gt;) and &lt;/co&gt; have that colour.</summary>
		public void DrawString2(string text, float x, float y)
		{
			DrawString2(text, x, y, LEFT | TOP);
		}

		public void DrawString2(string text, float x, float y, int anchor)
		{
			List<int> colors = new List<int>();
			string plain = Untag(text, colors);
			DrawColored(plain, colors, 0, plain.Length, color_, x, y, anchor);
		}

		/// <summary>Text in the current colour, edged in edgeColor.</summary>
		public void DrawStringBold(string text, float x, float y, int edgeColor)
		{
			DrawStringBold(text, x, y, edgeColor, LEFT | TOP);
		}

		public void DrawStringBold(string text, float x, float y, int edgeColor, int anchor)
		{
			Text("bold", text, x, y, float.MaxValue, anchor, " edge#" + (edgeColor & 0xffffff).ToString("x6"));
		}

		/// <summary>Text in the box x..x + width, placed in it by the anchor, squeezed sideways to fit when it is wider.</summary>
		public void DrawText(string text, float x, float y, float width, int anchor)
		{
			Text("text", text, InBox(x, width, anchor), y, width, anchor, "");
		}

		public void DrawTextBold(string text, float x, float y, float width, int edgeColor, int anchor)
		{
			Text("bold", text, InBox(x, width, anchor), y, width, anchor, " edge#" + (edgeColor & 0xffffff).ToString("x6"));
		}

		/// <summary>The anchor point of the box x..x + width: its centre with HCENTER, its right edge with RIGHT.</summary>
		private static float InBox(float x, float width, int anchor)
		{
			return (anchor & HCENTER) != 0 ? x + width / 2 : (anchor & RIGHT) != 0 ? x + width : x;
		}

		private void Text(string kind, string text, float x, float y, float maxWidth, int anchor, string extra)
		{
			float w = font_.StringWidth(text);
			string fit = w > maxWidth ? " fit" + F(maxWidth / w) : "";
			Record(kind + " " + TextAt(x, y, System.Math.Min(w, maxWidth), anchor) + " \"" + text + "\" "
				+ font_.GetSize() + "px" + fit + extra + Colour());
		}

		/// <summary>The picture that a text's &lt;pic=name&gt; draws: a sheet of a resource manager.</summary>
		public static void SetPicture(string name, ResourceManager manager, int seb)
		{
			pictures_[name] = new KeyValuePair<ResourceManager, int>(manager, seb);
		}

		private static readonly Dictionary<string, KeyValuePair<ResourceManager, int>> pictures_ = new Dictionary<string, KeyValuePair<ResourceManager, int>>();

		/// <summary>Removes the colour tags and turns &lt;br&gt; into a line break; colors gets each character's colour, -1 for the current one.</summary>
		internal static string Untag(string text, List<int> colors)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			int color = -1;
			for (int i = 0; i < text.Length; i++)
			{
				int end = text.IndexOf('>', i);
				if (end > 0 && string.CompareOrdinal(text, i, "<co=", 0, 4) == 0)
				{
					// r,g,b in decimal, or rrggbb in hex.
					string[] c = text.Substring(i + 4, end - i - 4).Split(',');
					color = c.Length == 3 ? GetColorOfRGB(int.Parse(c[0]), int.Parse(c[1]), int.Parse(c[2])) : System.Convert.ToInt32(c[0], 16);
					i = end;
				}
				else if (string.CompareOrdinal(text, i, "</co>", 0, 5) == 0)
				{
					color = -1;
					i += 4;
				}
				else if (string.CompareOrdinal(text, i, "<br>", 0, 4) == 0)
				{
					sb.Append('\n');
					colors.Add(color);
					i += 3;
				}
				else
				{
					sb.Append(text[i]);
					colors.Add(color);
				}
			}
			return sb.ToString();
		}

		/// <summary>Draws plain[start, end) as one line, each run of characters in its own colour (-1: color).</summary>
		internal void DrawColored(string plain, List<int> colors, int start, int end, int color, float x, float y, int anchor)
		{
			int pic = plain.IndexOf("<pic=", start, end - start, System.StringComparison.Ordinal);
			int close = pic < 0 ? -1 : plain.IndexOf('>', pic, end - pic);
			if (close > 0)
			{
				// <pic=name> or <pic=name,frame>: the text before it, its picture scaled to a full-width character, the text after it.
				float[] p = GetAnchorPositionF(x, y, font_.StringWidth(plain.Substring(start, end - start)), font_.GetSize(), anchor);
				float px = p[0] + font_.StringWidth(plain.Substring(start, pic - start));
				if (pic > start)
				{
					DrawColored(plain, colors, start, pic, color, p[0], p[1], LEFT | TOP);
				}
				string[] f = plain.Substring(pic + 5, close - pic - 5).Split(',');
				KeyValuePair<ResourceManager, int> sheet;
				if (pictures_.TryGetValue(f[0], out sheet))
				{
					int frame = f.Length > 1 ? int.Parse(f[1]) : 0;
					short[] b = sheet.Key.seb[sheet.Value].GetBoundingRect(frame % sheet.Key.seb[sheet.Value].GetMaxFrame());
					float k = (float)font_.GetSize() / System.Math.Max(1, System.Math.Max((int)b[2], b[3]));
					PushMatrix(Matrix.Scale(k, k));
					sheet.Key.DrawSeb(this, px - b[0] * k, p[1] - b[1] * k, sheet.Value, frame);
					PopMatrix();
				}
				if (close + 1 < end)
				{
					DrawColored(plain, colors, close + 1, end, color, px + font_.GetSize(), p[1], LEFT | TOP);
				}
				return;
			}
			string line = plain.Substring(start, end - start);
			string runs = "";
			for (int i = start; i < end; )
			{
				int j = i;
				while (j < end && colors[j] == colors[i])
				{
					j++;
				}
				runs += " \"" + plain.Substring(i, j - i) + "\"#" + ((colors[i] < 0 ? color : colors[i]) & 0xffffff).ToString("x6");
				i = j;
			}
			Record("text " + TextAt(x, y, font_.StringWidth(line), anchor) + runs + " " + font_.GetSize() + "px"
				+ (alpha_ < 255 ? " a" + alpha_ : ""));
		}

		public void DrawImage(Image image, float x, float y)
		{
			Pass(image);
			Record("image " + Box(x, y, image.GetWidth(), image.GetHeight()) + " " + image.GetName());
			RecordContents(image);
		}

		/// <summary>An image drawn into off screen is followed by what was drawn into it, indented.</summary>
		private void RecordContents(Image image)
		{
			if (image.drawn_ == null)
			{
				return;
			}
			lock (drawn_)
			{
				foreach (string line in image.drawn_)
				{
					drawn_.Add("  " + line);
				}
			}
		}

		/// <summary>Draws the part sx, sy, width, height of the image at x, y.</summary>
		public void DrawImage(Image image, float x, float y, int sx, int sy, int width, int height)
		{
			DrawScaledImage(image, x, y, width, height, sx, sy, width, height);
		}

		/// <summary>
		/// Draws the part sx, sy, sw, sh of the image stretched to dx, dy, dw, dh; a negative
		/// width or height mirrors or flips it within the box.
		/// </summary>
		public void DrawScaledImage(Image image, float dx, float dy, float dw, float dh, int sx, int sy, int sw, int sh)
		{
			Pass(image);
			Record("image " + Box(dx, dy, System.Math.Abs(dw), System.Math.Abs(dh)) + " " + image.GetName()
				+ " [" + sx + "," + sy + " " + sw + "x" + sh + "]" + (dw < 0 ? " mirror" : "") + (dh < 0 ? " flip" : ""));
			RecordContents(image);
		}

		/// <summary>
		/// The top left corner of a width x height box whose anchor point is x, y: with HCENTER
		/// the box is centred on x, with RIGHT it ends at x; likewise VCENTER and BOTTOM for y.
		/// </summary>
		public static float[] GetAnchorPositionF(float x, float y, float width, float height, int anchor)
		{
			if ((anchor & HCENTER) != 0)
			{
				x -= width / 2;
			}
			else if ((anchor & RIGHT) != 0)
			{
				x -= width;
			}
			if ((anchor & VCENTER) != 0)
			{
				y -= height / 2;
			}
			else if ((anchor & BOTTOM) != 0)
			{
				y -= height;
			}
			return new float[] { x, y };
		}

		private void Pass(Image image)
		{
			MaterialManager.GetInstance().GetMaterial(this, image, image == null ? alpha_ / 255f : 1).SetPass(0);
		}

		/// <summary>The screen position of the point u, v away from the drawing point x, y.</summary>
		private float[] At(float x, float y, float u, float v)
		{
			float px = originX_ + x + matrix_.MapX(u, v);
			float py = originY_ + y + matrix_.MapY(u, v);
			return new float[] { renderX_ + scale_ * local_.MapX(px, py), renderY_ + scale_ * local_.MapY(px, py) };
		}

		private float[] ScreenRect(float x, float y, float width, float height)
		{
			float px = originX_ + x, py = originY_ + y;
			float x1 = renderX_ + scale_ * local_.MapX(px, py), y1 = renderY_ + scale_ * local_.MapY(px, py);
			float x2 = renderX_ + scale_ * local_.MapX(px + width, py + height);
			float y2 = renderY_ + scale_ * local_.MapY(px + width, py + height);
			return new float[] { System.Math.Min(x1, x2), System.Math.Min(y1, y2), System.Math.Abs(x2 - x1), System.Math.Abs(y2 - y1) };
		}

		private static float[] Intersect(float[] a, float[] b)
		{
			if (a == null)
			{
				return b;
			}
			float x = System.Math.Max(a[0], b[0]), y = System.Math.Max(a[1], b[1]);
			return new float[] { x, y, System.Math.Max(0, System.Math.Min(a[0] + a[2], b[0] + b[2]) - x),
				System.Math.Max(0, System.Math.Min(a[1] + a[3], b[1] + b[3]) - y) };
		}

		private string Box(float x, float y, float width, float height)
		{
			float[] p = At(x, y, 0, 0), q = At(x, y, width, height);
			return Pos(p) + " " + F(q[0] - p[0]) + "x" + F(q[1] - p[1]);
		}

		private string TextAt(float x, float y, float width, int anchor)
		{
			float[] p = GetAnchorPositionF(x, y, width, font_.GetSize(), anchor);
			return Pos(At(x, y, p[0] - x, p[1] - y));
		}

		private static string Pos(float[] p)
		{
			return F(p[0]) + "," + F(p[1]);
		}

		private static string F(float v)
		{
			return v.ToString("0.##", CultureInfo.InvariantCulture);
		}

		private string Colour()
		{
			return " #" + (color_ & 0xffffff).ToString("x6") + (alpha_ < 255 ? " a" + alpha_ : "");
		}

		private void Record(string line)
		{
			if (renderOperator_ != 0)
			{
				line += " op" + renderOperator_ + "(" + renderSrcRatio_ + "," + renderDstRatio_ + ")";
			}
			if (blendMode_ != 0)
			{
				line += " blend" + blendMode_ + "(" + F(blendColor_.r * 255) + "," + F(blendColor_.g * 255) + ","
					+ F(blendColor_.b * 255) + "," + F(blendColor_.a * 255) + ")";
			}
			float[] clip = clipEnable_ ? new float[] { clipX_, clipY_, clipWidth_, clipHeight_ } : null;
			if (renderRect_)
			{
				clip = Intersect(clip, new float[] { renderX_, renderY_, renderWidth_, renderHeight_ });
			}
			if (clip != null)
			{
				line += " clip(" + F(clip[0]) + "," + F(clip[1]) + " " + F(clip[2]) + "x" + F(clip[3]) + ")";
			}
			lock (drawn_)
			{
				drawn_.Add(line);
			}
		}
	}
}
