/*
 * Integer rectangle held as four edges; width and height come from right minus left and bottom
 * minus top, equality and hashing both compare the four edges by value, and ToRect hands the
 * left/top corner plus that size to a Unity Rect.
 */
using UnityEngine;

namespace bririlin.unity.graphics
{
	public class Rectangle
	{
		public int bottom;
		public int left;
		public int right;
		public int top;

		public Rectangle()
		{
		}

		public Rectangle(int left, int top, int right, int bottom)
		{
			Set(left, top, right, bottom);
		}

		public Rectangle(Rectangle rc)
		{
			Set(rc);
		}

		public void Set(int left, int top, int right, int bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		public void Set(Rectangle rc)
		{
			left = rc.left;
			top = rc.top;
			right = rc.right;
			bottom = rc.bottom;
		}

		/// <summary>
		/// No ordering of the edges is enforced, so width is negative when right lies left of left.
		/// </summary>
		public int Width()
		{
			return right - left;
		}

		public int Height()
		{
			return bottom - top;
		}

		public override bool Equals(object obj)
		{
			if (obj != null && obj is Rectangle)
			{
				Rectangle rectangle = (Rectangle) obj;
				return left == rectangle.left && top == rectangle.top && right == rectangle.right && bottom == rectangle.bottom;
			}
			// Reached only for null or a non-Rectangle, where this reference comparison gives
			// false.
			return this == obj;
		}

		public Rect ToRect()
		{
			return new Rect(left, top, Width(), Height());
		}

		/// <summary>
		/// Hash is value-based like Equals, so equal rectangles hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = left;
				hash = hash * 31 + top;
				hash = hash * 31 + right;
				hash = hash * 31 + bottom;
				return hash;
			}
		}
	}
}
