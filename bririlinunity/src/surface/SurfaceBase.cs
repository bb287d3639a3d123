using System.Collections.Generic;
using bririlin.unity.ui;
using java.util;

namespace bririlin.unity.surface
{
	/// <summary>
	/// A region of the screen. A game surface shows the forms of the form manager.
	/// While a frame is drawn the surface registers its touch components; the touches of the
	/// next events are found among them and handed to OnTouchEvent. Components are in the
	/// surface's units: screen pixels times 100 over the scale ratio.
	/// </summary>
	public class SurfaceBase
	{
		private class Touch
		{
			public TouchComponent component_;
			public bool inside_;
		}

		protected int x_, y_, width_, height_;
		protected float scaleRatio_ = 100;

		private readonly List<TouchComponent> components_ = new List<TouchComponent>();
		private readonly Dictionary<int, Touch> touches_ = new Dictionary<int, Touch>();
		internal bool registering_;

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

		/// <summary>Surface units per 100 screen pixels.</summary>
		public float GetScaleRatio()
		{
			return scaleRatio_;
		}

		public void SetScaleRatio(float ratio)
		{
			scaleRatio_ = ratio;
		}

		public virtual bool IsGameSurface()
		{
			return true;
		}

		/// <summary>Registers a touch area; null while the frame's registration is closed.</summary>
		public TouchComponent AddTouchComponent(int id, int x, int y, int width, int height, int value, TouchOption option)
		{
			if (!registering_)
			{
				return null;
			}
			TouchComponent component = new TouchComponent(id, x, y, width, height, value, option);
			components_.Add(component);
			return component;
		}

		public virtual void ClearTouchComponent()
		{
			components_.Clear();
		}

		/// <summary>True while a touch that began on a component with the id is held on it.</summary>
		public bool CheckFirstTouch(int id)
		{
			foreach (Touch touch in touches_.Values)
			{
				if (touch.inside_ && touch.component_.id == id)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>The same for the component with the id and value.</summary>
		public bool CheckFirstTouch(int id, int value)
		{
			foreach (Touch touch in touches_.Values)
			{
				if (touch.inside_ && touch.component_.id == id && touch.component_.value == value)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>The screen turned: the touch areas and the touches held belong to the old layout.</summary>
		public virtual void RotateClear()
		{
			ClearTouchComponent();
			touches_.Clear();
		}

		protected virtual void OnTouchEvent(TouchEvent evt)
		{
		}

		/// <summary>
		/// The component at the screen point: the smallest there with its margins, so that a row lies over
		/// the area that catches the rest of the screen; of two the same size, the one registered last.
		/// </summary>
		internal TouchComponent HitTest(float x, float y)
		{
			float ux = x * 100 / scaleRatio_;
			float uy = y * 100 / scaleRatio_;
			TouchComponent hit = null;
			foreach (TouchComponent c in components_)
			{
				if (c.Contains(ux, uy) && (hit == null || Area(c) <= Area(hit)))
				{
					hit = c;
				}
			}
			return hit;
		}

		private static long Area(TouchComponent c)
		{
			int[] m = c.option_.margin_;
			return (long)(c.width_ + m[0] + m[1]) * (c.height_ + m[2] + m[3]);
		}

		internal void Press(int pointer, TouchComponent component)
		{
			Touch touch = new Touch();
			touch.component_ = component;
			touch.inside_ = true;
			touches_[pointer] = touch;
			Send(component, TouchEvent.PRESS);
		}

		/// <summary>
		/// A moving touch drags the component it began on, or, between two sliding components,
		/// leaves one and presses the other.
		/// </summary>
		internal void Move(int pointer, float x, float y)
		{
			Touch touch;
			if (!touches_.TryGetValue(pointer, out touch))
			{
				return;
			}
			TouchComponent hit = HitTest(x, y);
			touch.inside_ = touch.component_.Is(hit);
			if (hit != null && !touch.inside_ && Slides(touch.component_) && Slides(hit))
			{
				Send(touch.component_, TouchEvent.CANCEL);
				touch.component_ = hit;
				touch.inside_ = true;
				Send(hit, TouchEvent.PRESS);
				return;
			}
			Send(touch.component_, TouchEvent.DRAG);
		}

		/// <summary>A touch let go on the component it began on clicks it.</summary>
		internal void Release(int pointer, float x, float y, bool cancel)
		{
			Touch touch;
			if (!touches_.TryGetValue(pointer, out touch))
			{
				return;
			}
			touches_.Remove(pointer);
			if (cancel)
			{
				Send(touch.component_, TouchEvent.CANCEL);
				return;
			}
			bool click = touch.component_.Is(HitTest(x, y));
			Send(touch.component_, TouchEvent.RELEASE);
			if (click)
			{
				Send(touch.component_, TouchEvent.CLICK);
			}
		}

		private static bool Slides(TouchComponent component)
		{
			return (component.option_.flag & TouchOption.FLAG_SLIDE) != 0;
		}

		private void Send(TouchComponent component, int type)
		{
			OnTouchEvent(new TouchEvent(component, type));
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
	/// Holds the surfaces of the screen, lays them out and draws them in order. It hands the
	/// touches the host reports to the surfaces, the last one drawn first.
	/// </summary>
	public class SurfaceManagerBase
	{
		protected Vector<SurfaceBase> surfaces_ = new Vector<SurfaceBase>();
		private int orientation_;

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

		/// <summary>
		/// A touch of the host, in screen pixels. A touch that goes down is given to the top
		/// surface with a component under it; moves and releases go to the surface holding it.
		/// </summary>
		public void OnTouch(MotionEvent e)
		{
			int action = e.GetAction();
			int index = action >> 8;
			switch (action & 0xff)
			{
			case MotionEvent.ACTION_DOWN:
			case MotionEvent.ACTION_POINTER_DOWN:
				for (int i = surfaces_.Size() - 1; i >= 0; i--)
				{
					SurfaceBase surface = surfaces_.ElementAt(i);
					TouchComponent hit = surface.HitTest(e.GetX(index), e.GetY(index));
					if (hit != null)
					{
						surface.Press(e.GetPointerId(index), hit);
						break;
					}
				}
				break;
			case MotionEvent.ACTION_MOVE:
				for (int p = 0; p < e.GetPointerCount(); p++)
				{
					for (int i = 0; i < surfaces_.Size(); i++)
					{
						surfaces_.ElementAt(i).Move(e.GetPointerId(p), e.GetX(p), e.GetY(p));
					}
				}
				break;
			case MotionEvent.ACTION_UP:
			case MotionEvent.ACTION_POINTER_UP:
				for (int i = 0; i < surfaces_.Size(); i++)
				{
					surfaces_.ElementAt(i).Release(e.GetPointerId(index), e.GetX(index), e.GetY(index), false);
				}
				break;
			case MotionEvent.ACTION_CANCEL:
				for (int p = 0; p < e.GetPointerCount(); p++)
				{
					for (int i = 0; i < surfaces_.Size(); i++)
					{
						surfaces_.ElementAt(i).Release(e.GetPointerId(p), e.GetX(p), e.GetY(p), true);
					}
				}
				break;
			}
		}

		public void ClearTouchComponent()
		{
			for (int i = 0; i < surfaces_.Size(); i++)
			{
				surfaces_.ElementAt(i).ClearTouchComponent();
			}
		}

		/// <summary>
		/// A game surface without a size is given the whole screen. When the screen has turned,
		/// every surface clears what it held for the old layout.
		/// </summary>
		public virtual void AdjustSurfaceLayout()
		{
			int orientation = IApplication.GetCurrentApp().GetOrientation();
			bool turned = orientation_ != 0 && orientation != orientation_;
			orientation_ = orientation;
			Canvas canvas = Canvas.GetInstance();
			for (int i = 0; i < surfaces_.Size(); i++)
			{
				SurfaceBase surface = surfaces_.ElementAt(i);
				if (turned)
				{
					surface.RotateClear();
				}
				if (surface.IsGameSurface() && surface.GetWidth() == 0)
				{
					surface.SetBounds(0, 0, canvas.GetWidth(), canvas.GetHeight());
				}
			}
		}

		/// <summary>Opens the surfaces' touch registration for the frame being drawn.</summary>
		public virtual void BeginTouchRegist(Graphics g)
		{
			SetTouchRegist(true);
		}

		public virtual void EndTouchRegist(Graphics g)
		{
			SetTouchRegist(false);
		}

		private void SetTouchRegist(bool open)
		{
			for (int i = 0; i < surfaces_.Size(); i++)
			{
				surfaces_.ElementAt(i).registering_ = open;
			}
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
