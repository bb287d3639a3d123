/// <summary>
/// A mutable float 3-vector that normalizes in place; only x and y can be read back.
/// </summary>
public class Vector3D
{
	private float x_;
	private float y_;
	private float z_;

	public Vector3D(float x, float y, float z)
	{
		x_ = x;
		y_ = y;
		z_ = z;
	}

	/// <summary>Scales to length 1; a zero vector stays zero.</summary>
	public void Normalize()
	{
		float len = (float)System.Math.Sqrt(x_ * x_ + y_ * y_ + z_ * z_);
		if (len == 0f)
		{
			return;
		}
		x_ /= len;
		y_ /= len;
		z_ /= len;
	}

	public float GetX()
	{
		return x_;
	}

	public float GetY()
	{
		return y_;
	}
}
