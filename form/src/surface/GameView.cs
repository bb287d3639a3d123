using bririlin.unity.surface;
using bririlin.unity.ui;

namespace surface
{
	/// <summary>
	/// The surface that shows the forms, the size of the canvas. While a frame is drawn the forms
	/// register their touch areas here, in game units relative to the drawing origin.
	/// </summary>
	public class GameView : SurfaceBase
	{
		private static GameView instance_;

		private bool touchRegistEnable_ = true;

		public GameView()
		{
			instance_ = this;
		}

		public static GameView GetInstance()
		{
			return instance_;
		}

		public int GetGameWidth()
		{
			return Canvas.GetInstance().GetWidth();
		}

		public int GetGameHeight()
		{
			return Canvas.GetInstance().GetHeight();
		}

		/// <summary>Turned off, touch areas are not registered until the next frame or until turned on.</summary>
		public void SetTouchRegistEnable(bool enable)
		{
			touchRegistEnable_ = enable;
		}

		public override void ClearTouchComponent()
		{
			base.ClearTouchComponent();
			touchRegistEnable_ = true;
		}

		/// <summary>The forms, then the auto-save mark above them.</summary>
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			main.AppData.GetInstance().DrawAutoSave(g);
		}

		/// <summary>True while a touch is held on an area with the id.</summary>
		public bool CheckTouch(int id)
		{
			return CheckFirstTouch(id);
		}

		public bool CheckTouch(int id, int value)
		{
			return CheckFirstTouch(id, value);
		}

		/// <summary>The whole game view.</summary>
		public static void AddTouch(int id)
		{
			AddTouch(id, 0, null);
		}

		public static void AddTouch(int id, TouchOption option)
		{
			AddTouch(id, 0, option);
		}

		public static void AddTouch(int id, int value, TouchOption option)
		{
			GameView view = GetInstance();
			view.Regist(id, (int)(view.x_ * 100 / view.scaleRatio_), (int)(view.y_ * 100 / view.scaleRatio_),
				view.GetGameWidth(), view.GetGameHeight(), value, option);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, int width, int height)
		{
			AddTouch(g, id, x, y, width, height, 0, null);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, int width, int height, int value)
		{
			AddTouch(g, id, x, y, width, height, value, null);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, int width, int height, int value, TouchOption option)
		{
			GetInstance().Regist(id, g.GetOriginX() + x, g.GetOriginY() + y, width, height, value, option);
		}

		/// <summary>The area of a frame of the sheet drawn at x, y.</summary>
		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value)
		{
			AddTouch(g, id, x, y, seb, frame, value, null);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value, TouchOption option)
		{
			short[] r = seb.GetBoundingRect(frame);
			AddTouch(g, id, x + r[0], y + r[1], r[2], r[3], value, option);
		}

		/// <summary>
		/// A tap on a form's area. Its value and extend value are kind &lt;&lt; 16 | value: kind 1 presses
		/// the key of that code (a key's bit is 1 &lt;&lt; code), another goes to the top form's
		/// SetTouchValue (0x20000 and a row moves the cursor). Then the area presses its keys; id 5
		/// the key of its value's code, 26 and 27 left and right, and any other area that pressed no
		/// key by its values OK.
		/// </summary>
		protected override void OnTouchEvent(TouchEvent evt)
		{
			if (evt.type != TouchEvent.CLICK)
			{
				return;
			}
			TouchComponent c = evt.component;
			Canvas canvas = Canvas.GetInstance();
			bool pressed = ApplyTouchValue(c.value) | ApplyTouchValue(c.option_.extendValues_);
			if (c.option_.keys_ != null)
			{
				foreach (int key in c.option_.keys_)
				{
					canvas.KeyClick(key);
				}
			}
			else if (c.id == 5)
			{
				canvas.KeyClick(c.value == 0 ? KeyPad.KEY_FIRE : 1 << c.value);
			}
			else if (c.id == 26 || c.id == 27)
			{
				canvas.KeyClick(c.id == 26 ? KeyPad.KEY_LEFT : KeyPad.KEY_RIGHT);
			}
			else if (!pressed)
			{
				canvas.KeyClick(KeyPad.KEY_FIRE);
			}
		}

		/// <summary>True when the value pressed a key.</summary>
		private static bool ApplyTouchValue(int value)
		{
			int kind = (int)((uint)value >> 16);
			if (kind == 1)
			{
				Canvas.GetInstance().KeyClick(1 << (value & 0xffff));
				return true;
			}
			form.MyFormBase top = form.FormManager.GetInstance().GetTopForm() as form.MyFormBase;
			if (kind != 0 && top != null)
			{
				top.SetTouchValue(value, value & 0xffff);
			}
			return false;
		}

		private void Regist(int id, int x, int y, int width, int height, int value, TouchOption option)
		{
			if (touchRegistEnable_)
			{
				AddTouchComponent(id, x, y, width, height, value, option);
			}
		}
	}
}
