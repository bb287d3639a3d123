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
		public int[] margin = new int[4];
		public int[] keys;
		public int extendValues;
		public int[] arg;
		/// <summary>The drag area: x, y, length, min, max, direction.</summary>
		public int[] drag;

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
			TouchOption option = Create();
			option.drag = new int[] { x, y, length, min, max, direction };
			return option;
		}

		public TouchOption Flag(int flag)
		{
			this.flag = flag;
			return this;
		}

		public TouchOption Margin(int left, int right, int top, int bottom)
		{
			margin = new int[] { left, right, top, bottom };
			return this;
		}

		public TouchOption Keys(int[] keys)
		{
			this.keys = keys;
			return this;
		}

		public TouchOption ExtendValues(int values)
		{
			extendValues = values;
			return this;
		}

		public TouchOption Arg(int[] arg)
		{
			this.arg = arg;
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
		public int x, y, width, height;
		public TouchOption option;
		public int paintX = int.MaxValue;
		public int paintY = int.MaxValue;

		public TouchComponent(int id, int x, int y, int width, int height, int value, TouchOption option)
		{
			this.id = id;
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
			this.value = value;
			this.option = option ?? TouchOption.Create();
		}

		public void SetPaint(int x, int y)
		{
			paintX = x;
			paintY = y;
		}

		internal bool Contains(float px, float py)
		{
			int[] m = option.margin;
			return px >= x - m[0] && px < x + width + m[1] && py >= y - m[2] && py < y + height + m[3];
		}

		/// <summary>Components are made anew each frame; the same id and value is the same component.</summary>
		internal bool Is(TouchComponent other)
		{
			return other != null && other.id == id && other.value == value;
		}
	}

	/// <summary>A touch on a component, at x, y in the surface's units.</summary>
	public class TouchEvent
	{
		public const int PRESS = 0;
		public const int CLICK = 5;
		public const int RELEASE = 6;
		public const int CANCEL = 10;
		public const int DRAG = 13;

		public TouchComponent component;
		public int type;
		public float x, y;

		public TouchEvent(TouchComponent component, int type, float x, float y)
		{
			this.component = component;
			this.type = type;
			this.x = x;
			this.y = y;
		}
	}
}
