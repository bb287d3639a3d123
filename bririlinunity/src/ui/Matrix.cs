namespace bririlin.unity.ui
{
	/// <summary>
	/// A 2-D affine matrix: x' = a x + c y + tx, y' = b x + d y + ty. Graphics applies it around
	/// the point of each drawing call, so a scale of 0.5 halves a sprite where it stands.
	/// </summary>
	public class Matrix
	{
		private float a_ = 1, b_, c_, d_ = 1, tx_, ty_;

		public Matrix()
		{
		}

		private Matrix(float a, float b, float c, float d, float tx, float ty)
		{
			a_ = a;
			b_ = b;
			c_ = c;
			d_ = d;
			tx_ = tx;
			ty_ = ty;
		}

		public static Matrix Scale(float sx, float sy)
		{
			return Scale(sx, sy, 0, 0);
		}

		/// <summary>A scale about the point px, py.</summary>
		public static Matrix Scale(float sx, float sy, float px, float py)
		{
			Matrix m = new Matrix();
			m.SetScale(sx, sy, px, py);
			return m;
		}

		public static Matrix Translate(float tx, float ty)
		{
			return new Matrix(1, 0, 0, 1, tx, ty);
		}

		public void SetScale(float sx, float sy)
		{
			SetScale(sx, sy, 0, 0);
		}

		public void SetScale(float sx, float sy, float px, float py)
		{
			a_ = sx;
			d_ = sy;
			b_ = c_ = 0;
			tx_ = px - sx * px;
			ty_ = py - sy * py;
		}

		/// <summary>Rotates by degrees about px, py before this matrix applies.</summary>
		public void PreRotate(float degrees, float px, float py)
		{
			double r = degrees * System.Math.PI / 180;
			float cos = (float)System.Math.Cos(r), sin = (float)System.Math.Sin(r);
			Matrix m = Concat(new Matrix(cos, sin, -sin, cos, px - cos * px + sin * py, py - sin * px - cos * py));
			a_ = m.a_;
			b_ = m.b_;
			c_ = m.c_;
			d_ = m.d_;
			tx_ = m.tx_;
			ty_ = m.ty_;
		}

		/// <summary>This matrix after m: m maps a point first.</summary>
		internal Matrix Concat(Matrix m)
		{
			return new Matrix(a_ * m.a_ + c_ * m.b_, b_ * m.a_ + d_ * m.b_, a_ * m.c_ + c_ * m.d_,
				b_ * m.c_ + d_ * m.d_, a_ * m.tx_ + c_ * m.ty_ + tx_, b_ * m.tx_ + d_ * m.ty_ + ty_);
		}

		internal float MapX(float x, float y)
		{
			return a_ * x + c_ * y + tx_;
		}

		internal float MapY(float x, float y)
		{
			return b_ * x + d_ * y + ty_;
		}
	}
}
