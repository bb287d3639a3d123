using System.Collections.Generic;
using UnityEngine;
using bririlin.unity.graphics;

namespace bririlin.unity.ui
{
	/// <summary>
	/// Draws onto the canvas. Each drawing call of a frame is recorded as one line of text in
	/// drawn_ (what, where, with which colour), which the canvas hands to the host at EndPaint.
	/// </summary>
	public class Graphics
	{
		public const int HCENTER = 1;
		public const int VCENTER = 2;
		public const int LEFT = 4;
		public const int RIGHT = 8;
		public const int TOP = 16;
		public const int BOTTOM = 32;
		public const int HVCENTER = HCENTER | VCENTER;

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
		protected int clipX_, clipY_, clipWidth_, clipHeight_;

		public Graphics()
		{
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

		public void SetClip(int x, int y, int width, int height)
		{
			clipX_ = originX_ + x;
			clipY_ = originY_ + y;
			clipWidth_ = width;
			clipHeight_ = height;
			clipEnable_ = true;
		}

		public void ClearClip()
		{
			clipEnable_ = false;
		}

		public void SetColor(int rgb)
		{
			color_ = rgb;
		}

		public static int GetColorOfRGB(int r, int g, int b)
		{
			return (r << 16) | (g << 8) | b;
		}

		public void FillRect(float x, float y, float width, float height)
		{
			MaterialManager.GetInstance().GetMaterial(this).SetPass(0);
			Record("rect " + Pos(x, y) + " " + width + "x" + height + " #" + color_.ToString("x6"));
		}

		public void DrawString(string text, float x, float y, int anchor)
		{
			Record("text " + Pos(x, y) + " \"" + text + "\" #" + color_.ToString("x6"));
		}

		public void DrawImage(Image image, float x, float y)
		{
			MaterialManager.GetInstance().GetMaterial(this, image).SetPass(0);
			Record("image " + Pos(x, y) + " " + image.GetName() + " " + image.GetWidth() + "x" + image.GetHeight());
		}

		/// <summary>Draws the part sx, sy, sw, sh of the image stretched to dx, dy, dw, dh.</summary>
		public void DrawScaledImage(Image image, float dx, float dy, float dw, float dh, int sx, int sy, int sw, int sh)
		{
			MaterialManager.GetInstance().GetMaterial(this, image).SetPass(0);
			Record("image " + Pos(dx, dy) + " " + dw + "x" + dh + " " + image.GetName()
				+ " [" + sx + "," + sy + " " + sw + "x" + sh + "]");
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

		private string Pos(float x, float y)
		{
			return (originX_ + x) + "," + (originY_ + y);
		}

		private void Record(string line)
		{
			lock (drawn_)
			{
				drawn_.Add(clipEnable_ ? line + " clip(" + clipX_ + "," + clipY_ + " " + clipWidth_ + "x" + clipHeight_ + ")" : line);
			}
		}
	}
}
