using bririlin.unity.ui;
using java.util;

namespace bririlin.unity.surface
{
	/// <summary>
	/// A region of the screen. A game surface shows the forms of the form manager.
	/// </summary>
	public class SurfaceBase
	{
		protected int x_, y_, width_, height_;

		public SurfaceBase()
		{
		}

		public int GetX() { return x_; }
		public int GetY() { return y_; }
		public int GetWidth() { return width_; }
		public int GetHeight() { return height_; }

		public void SetBounds(int x, int y, int width, int height)
		{
			x_ = x;
			y_ = y;
			width_ = width;
			height_ = height;
		}

		public virtual bool IsGameSurface()
		{
			return true;
		}

		public virtual void ClearTouchComponent()
		{
		}

		public virtual void Draw(Graphics g)
		{
			if (IsGameSurface())
			{
				g.SetOrigin(x_, y_);
				IApplication.GetCurrentApp().GetFormManager().Draw(g);
			}
		}
	}

	/// <summary>
	/// Holds the surfaces of the screen, lays them out and draws them in order.
	/// </summary>
	public class SurfaceManagerBase
	{
		protected Vector<SurfaceBase> surfaces_ = new Vector<SurfaceBase>();

		public Vector<SurfaceBase> GetSurfaceList()
		{
			return surfaces_;
		}

		public void AddSurface(SurfaceBase surface)
		{
			surfaces_.AddElement(surface);
		}

		/// <summary>Runs the input that the host has queued for the game loop.</summary>
		public void DoEvents()
		{
			IApplication.GetCurrentApp().DoEvents();
		}

		public void ClearTouchComponent()
		{
			for (int i = 0; i < surfaces_.Size(); i++)
			{
				surfaces_.ElementAt(i).ClearTouchComponent();
			}
		}

		/// <summary>A game surface without a size is given the whole screen.</summary>
		public virtual void AdjustSurfaceLayout()
		{
			Canvas canvas = Canvas.GetInstance();
			for (int i = 0; i < surfaces_.Size(); i++)
			{
				SurfaceBase surface = surfaces_.ElementAt(i);
				if (surface.IsGameSurface() && surface.GetWidth() == 0)
				{
					surface.SetBounds(0, 0, canvas.GetWidth(), canvas.GetHeight());
				}
			}
		}

		public virtual void BeginTouchRegist(Graphics g)
		{
		}

		public virtual void EndTouchRegist(Graphics g)
		{
		}

		public void Draw(Graphics g)
		{
			for (int i = 0; i < surfaces_.Size(); i++)
			{
				SurfaceBase surface = surfaces_.ElementAt(i);
				g.SetOrigin(0, 0);
				g.ClearClip();
				surface.Draw(g);
			}
		}

		public virtual void DrawComponents(Graphics g)
		{
		}
	}
}
