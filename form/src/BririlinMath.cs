public static class BririlinMath
{
	/// <summary>
	/// A normal of the line from (x1, y1) to (x2, y2): its direction turned a quarter, not scaled
	/// to unit length. Swapping the ends flips it.
	/// </summary>
	public static float[] GetNormalVector2D(float x1, float y1, float x2, float y2)
	{
		return new float[] { y1 - y2, x2 - x1 };
	}
}
