using bririlin.unity.ui;

namespace bririlin.unity.graphics
{
	/// <summary>
	/// An image that a form draws into through render methods and then draws as an image. The
	/// layout method gives the screen rect {x, y, width, height} the image covers: the image is
	/// width x height, and the render methods draw in screen coordinates. Reading Image renders
	/// it when due, at most once a frame: while it is empty with the static method and then the
	/// dynamic one, afterwards with the dynamic one every interval + 1 frames, never again when
	/// the interval is negative. A render method returns whether it drew.
	/// </summary>
	public class Offscreen
	{
		public delegate bool RenderMethod(Graphics g, Offscreen offscreen);

		public delegate int[] GetLayoutMethod();

		/// <summary>True until a render method has drawn into the image.</summary>
		public bool IsEmpty = true;

		private Image image_;
		private RenderMethod dynamic_, static_;
		private GetLayoutMethod layout_;
		private int interval_;
		private int renderedFrame_ = int.MinValue;
		private bool rendering_;
		private System.Collections.Generic.List<string> staticDrawn_ = new System.Collections.Generic.List<string>();

		private Offscreen(Image image)
		{
			image_ = image;
		}

		public static Offscreen CreateOffscreen(RenderMethod dynamicRender, RenderMethod staticRender, GetLayoutMethod layout, int interval)
		{
			Offscreen o = new Offscreen(null);
			o.dynamic_ = dynamicRender;
			o.static_ = staticRender;
			o.layout_ = layout;
			o.interval_ = interval;
			return o;
		}

		/// <summary>Draws into the image once.</summary>
		public static void Render(Image image, RenderMethod method)
		{
			new Offscreen(image).Draw(method, null, 0, 0);
		}

		/// <summary>The image, rendered first when due; a render method reading it gets it as last finished.</summary>
		public Image Image
		{
			get
			{
				int frame = Frames();
				if (!rendering_ && frame != renderedFrame_ && (IsEmpty || (interval_ >= 0 && frame - renderedFrame_ > interval_)))
				{
					renderedFrame_ = frame;
					Update();
				}
				return image_;
			}
		}

		private void Update()
		{
			Canvas canvas = Canvas.GetInstance();
			int[] r = layout_ != null ? layout_() : new int[] { 0, 0, canvas.GetWidth(), canvas.GetHeight() };
			if (image_ == null || image_.GetWidth() != r[2] || image_.GetHeight() != r[3])
			{
				Dispose();
				image_ = Image.CreateImage(r[2], r[3], Image.Format.kARGB8888, Image.Filter.Default);
			}
			Draw(IsEmpty ? static_ : null, dynamic_, r[0], r[1]);
		}

		private void Draw(RenderMethod first, RenderMethod second, int x, int y)
		{
			Graphics g = new Graphics(false);
			g.SetOrigin(-x, -y);
			rendering_ = true;
			// A render drawing the image gets it as last finished; its draws are printed where it is shown, not again inside it.
			System.Collections.Generic.List<string> finished = image_.drawn_;
			image_.drawn_ = null;
			try
			{
				bool drawn = first != null && first(g, this);
				int firstLines = g.drawn_.Count;
				drawn |= second != null && second(g, this);
				if (drawn)
				{
					IsEmpty = false;
					// The image holds the static render's draws under the latest dynamic one's.
					if (first != null)
					{
						staticDrawn_ = g.drawn_.GetRange(0, firstLines);
						image_.drawn_ = new System.Collections.Generic.List<string>(g.drawn_);
					}
					else
					{
						image_.drawn_ = new System.Collections.Generic.List<string>(staticDrawn_);
						image_.drawn_.AddRange(g.drawn_);
					}
				}
			}
			finally
			{
				if (image_.drawn_ == null)
				{
					image_.drawn_ = finished;
				}
				rendering_ = false;
			}
		}

		private static int Frames()
		{
			Canvas canvas = Canvas.GetInstance();
			return canvas == null ? 0 : canvas.GetFrames();
		}

		public void Dispose()
		{
			if (image_ != null)
			{
				image_.Dispose();
			}
			image_ = null;
			IsEmpty = true;
		}
	}
}
