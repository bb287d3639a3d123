namespace bririlin.unity.surface
{
	/// <summary>
	/// How a touch component reacts, built in a chain: TouchOption.Create(flag).Margin(...).Keys(...).
	/// The surface uses flag and margin to find the touched component; the rest is read by the
	/// surface that handles the component's events.
	/// </summary>
	public class TouchOption
	{
		/// <summary>A touch that slides onto another component with this flag moves to it.</summary>
		internal const int FLAG_SLIDE = 1;

		public int flag;
		/// <summary>How far the touch area reaches past the component: left, right, top, bottom.</summary>
		public int[] margin_ = new int[4];
		public int[] keys_;
		public int extendValues_;

		public static TouchOption Create()
		{
			return new TouchOption();
		}

		public static TouchOption Create(int flag)
		{
			return Create().Flag(flag);
		}

		public static TouchOption Create(int[] arg)
		{
			return Create().Arg(arg);
		}

		public static TouchOption Drag(int x, int y, int length, int min, int max, int direction)
		{
			return Create();
		}

		public TouchOption Flag(int flag)
		{
			this.flag = flag;
			return this;
		}

		public TouchOption Margin(int left, int right, int top, int bottom)
		{
			margin_ = new int[] { left, right, top, bottom };
			return this;
		}

		public TouchOption Keys(int[] keys)
		{
			keys_ = keys;
			return this;
		}

		public TouchOption ExtendValues(int values)
		{
			extendValues_ = values;
			return this;
		}

		public TouchOption Arg(int[] arg)
		{
			return this;
		}
	}

	/// <summary>
	/// A touch area that a surface registered while drawing a frame, in the surface's units.
	/// paintX and paintY are where it was painted, int.MaxValue until SetPaint.
	/// </summary>
	public class TouchComponent
	{
		public int id;
		public int value;
		public int x_, y_, width_, height_;
		public TouchOption option_;
		public int paintX = int.MaxValue;
		public int paintY = int.MaxValue;

		public TouchComponent(int id, int x, int y, int width, int height, int value, TouchOption option)
		{
			this.id = id;
			x_ = x;
			y_ = y;
			width_ = width;
			height_ = height;
			this.value = value;
			option_ = option != null ? option : TouchOption.Create();
		}

		public void SetPaint(int x, int y)
		{
			paintX = x;
			paintY = y;
		}

		internal bool Contains(float px, float py)
		{
			int[] m = option_.margin_;
			return px >= x_ - m[0] && px < x_ + width_ + m[1] && py >= y_ - m[2] && py < y_ + height_ + m[3];
		}

		/// <summary>Components are made anew each frame; the same id and value is the same component.</summary>
		internal bool Is(TouchComponent other)
		{
			return other != null && other.id == id && other.value == value;
		}
	}

	/// <summary>A touch on a component.</summary>
	public class TouchEvent
	{
		public const int PRESS = 0;
		public const int CLICK = 5;
		public const int RELEASE = 6;
		public const int CANCEL = 10;
		public const int DRAG = 13;

		public TouchComponent component;
		public int type;

		public TouchEvent(TouchComponent component, int type)
		{
			this.component = component;
			this.type = type;
		}
	}
}
