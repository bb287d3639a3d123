/*
 * Float counterpart of Rectangle that can also be filled from an integer Rectangle; edges, derived
 * width and height, value equality and the Unity Rect conversion follow the same rules.
 */
using UnityEngine;

namespace bririlin.unity.graphics
{
	public class RectangleF
	{
		public float bottom;
		public float left;
		public float right;
		public float top;

		public RectangleF()
		{
		}

		public RectangleF(float left, float top, float right, float bottom)
		{
			Set(left, top, right, bottom);
		}

		public RectangleF(RectangleF rc)
		{
			Set(rc);
		}

		/// <summary>
		/// Copies the integer edges, each converted to float.
		/// </summary>
		public RectangleF(Rectangle rc)
		{
			Set(rc);
		}

		public void Set(float left, float top, float right, float bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		public void Set(RectangleF rc)
		{
			left = rc.left;
			top = rc.top;
			right = rc.right;
			bottom = rc.bottom;
		}

		public void Set(Rectangle rc)
		{
			left = rc.left;
			top = rc.top;
			right = rc.right;
			bottom = rc.bottom;
		}

		public float Width()
		{
			return right - left;
		}

		public float Height()
		{
			return bottom - top;
		}

		public override bool Equals(object obj)
		{
			if (obj != null && obj is RectangleF)
			{
				RectangleF rectangleF = (RectangleF) obj;
				// Edges are compared with float ==, so 0f and -0f count as equal here.
				return left == rectangleF.left && top == rectangleF.top && right == rectangleF.right && bottom == rectangleF.bottom;
			}
			return this == obj;
		}

		public Rect ToRect()
		{
			return new Rect(left, top, Width(), Height());
		}

		/// <summary>
		/// Hash is derived from the edge values, so value-equal instances hash alike, as Equals
		/// requires.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = 17;
				// Zero edges hash as 0 instead of calling float.GetHashCode, so 0f and -0f, which
				// Equals treats as equal, give the same hash; for example two rectangles differing
				// only in a -0f left hash alike.
				hash = hash * 31 + (left == 0f ? 0 : left.GetHashCode());
				hash = hash * 31 + (top == 0f ? 0 : top.GetHashCode());
				hash = hash * 31 + (right == 0f ? 0 : right.GetHashCode());
				hash = hash * 31 + (bottom == 0f ? 0 : bottom.GetHashCode());
				return hash;
			}
		}
	}
}
