/*
 * Animation interpolation helpers: quadratic Bezier points with a fixed-point parameter, a stepped
 * interpolation whose per-frame steps shrink linearly, and sine-shaped easing with an optional
 * overshoot bump. All methods are static. The Bezier variants fill and return a caller-supplied
 * array when one is given, so per-frame callers can reuse one buffer.
 */
using bririlin.unity.m3d4.util3d;

namespace bririlin.unity.graph
{
    public class Graph
    {
        /// <summary>
        /// Private, so the class is used only through its static methods.
        /// </summary>
        private Graph()
        {
        }

        /// <summary>
        /// Quadratic Bezier with t in 0..4096 as fixed point; dividing by 16777216 (4096 squared)
        /// scales back. t=2048 gives (x1+2*x2+x3)/4.
        /// </summary>
        public static int[] Bezier(int x1, int y1, int x2, int y2, int x3, int y3, int t, int[] result = null)
        {
            // A supplied array is overwritten in place and returned; it needs at least two
            // elements.
            if (result == null)
            {
                result = new int[2];
            }

            // Long arithmetic keeps the t squared products from overflowing int.
            var x = (long)x1 * (4096 - t) * (4096 - t) + (long)2 * x2 * t * (4096 - t) + (long)x3 * t * t;
            var y = (long)y1 * (4096 - t) * (4096 - t) + (long)2 * y2 * t * (4096 - t) + (long)y3 * t * t;
            result[0] = (int)(x / 16777216);
            // Division truncates toward zero; e.g. x1=0, x2=-1, x3=-1 at t=2048 gives -0.75,
            // stored as 0.
            result[1] = (int)(y / 16777216);
            return result;
        }

        /// <summary>
        /// Float form of Bezier with the same 0..4096 parameter, without truncation, so t=2048
        /// gives (x1+2*x2+x3)/4 up to float rounding.
        /// </summary>
        public static float[] BezierF(float x1, float y1, float x2, float y2, float x3, float y3, int t, float[] result = null)
        {
            if (result == null)
            {
                result = new float[2];
            }

            // Each product starts with a float operand, so the sum is float arithmetic and cannot
            // overflow int, though large coordinates lose low bits.
            var x = x1 * (4096 - t) * (4096 - t) + 2 * x2 * t * (4096 - t) + x3 * t * t;
            var y = y1 * (4096 - t) * (4096 - t) + 2 * y2 * t * (4096 - t) + y3 * t * t;
            result[0] = x / 16777216;
            result[1] = y / 16777216;
            return result;
        }

        // パラメータ計算を大域的に補正する
        public static int Lerp(int v1, int v2, int length, int frame)
        {
            // A negative frame skips the loop below and returns v1.
            if (frame >= length)
            {
                return v2;
            }

            long pv1 = v1 * 100000000L;
            long pv2 = v2 * 100000000L;
            long sa = pv2 - pv1;
            // Divides by the triangular number length*(length+1)/2; e.g. length 4 splits the
            // difference into 4+3+2+1 = 10 parts. Length zero divides by zero.
            long pt = sa / ((length + 1) * length / 2);
            // The first step is length parts and each later step one part fewer, so the steps sum
            // to the whole difference and motion slows toward the end. Example v1=0, v2=10,
            // length=4: pt is one unit, frames 1..3 give 4, 7, 9, and frame 4 returns 10.
            long t = pt * length;
            var v = pv1;

            for (var i = 0; i < frame; i++)
            {
                v += t;
                t -= pt;
            }

            // Values are scaled by 1e8 so integer division loses little; v1 or v2 too large
            // overflows the scaled long.
            return (int)(v / 100000000);
        }

        public static int Easing(int v0, int v1, int length, int frame, int edging = 0)
        {
            // Negative frames hold v0 and frames at or past length hold v1, so frame counters may
            // run past the animation; length zero never reaches the division.
            if (frame < 0)
            {
                return v0;
            }
            if (frame >= length)
            {
                return v1;
            }

            var delta = frame / (float)length;
            // The argument is delta*180, so FastMath.Sin here takes degrees: half a sine arc over
            // the animation.
            var dEx = FastMath.Sin(3.1415926535897932384626433832795f * delta * 180 / 3.1415926535897932384626433832795f);
            // Edging adds a bump peaking mid-way; edging 100 adds about 0.32 of the range at delta
            // 0.5. Result is clamped between v0 and v1.
            var vx = v0 + (v1 - v0) * (delta + edging / 314.1592653589793f * dEx);
            // The cast truncates toward zero; e.g. v0=0, v1=100, length=10, frame=5 gives 50 with
            // edging 0, and 81.8, stored as 81, with edging 100.
            var v = (int)vx;

            // The bounds are chosen by direction, so descending ranges stay inside too, and
            // negative edging that would undershoot is held at v0.
            if (v0 < v1)
            {
                if (v < v0)
                {
                    v = v0;
                }
                else if (v > v1)
                {
                    v = v1;
                }
            }
            else
            {
                if (v > v0)
                {
                    v = v0;
                }
                else if (v < v1)
                {
                    v = v1;
                }
            }

            return v;
        }

        /// <summary>
        /// Same steps as the int overload. delta and the interpolated value are float, so values
        /// beyond about 2^24 are rounded before the cast to long.
        /// </summary>
        public static long Easing(long v0, long v1, long length, long frame, int edging)
        {
            if (frame < 0)
            {
                return v0;
            }
            if (frame >= length)
            {
                return v1;
            }

            var delta = frame / (float)length;
            var dEx = FastMath.Sin(3.1415926535897932384626433832795f * delta * 180 / 3.1415926535897932384626433832795f);
            var vx = v0 + (v1 - v0) * (delta + edging / 314.1592653589793f * dEx);
            var v = (long)vx;

            if (v0 < v1)
            {
                if (v < v0)
                {
                    v = v0;
                }
                else if (v > v1)
                {
                    v = v1;
                }
            }
            else
            {
                if (v > v0)
                {
                    v = v0;
                }
                else if (v < v1)
                {
                    v = v1;
                }
            }

            return v;
        }

        /// <summary>
        /// Frame and length may be fractional, and the result is only clamped, not truncated.
        /// </summary>
        public static float Easing(float v0, float v1, float length, float frame, float edging)
        {
            if (frame < 0)
            {
                return v0;
            }
            if (frame >= length)
            {
                return v1;
            }

            var delta = frame / length;
            var dEx = FastMath.Sin(3.1415926535897932384626433832795f * delta * 180 / 3.1415926535897932384626433832795f);
            var vx = v0 + (v1 - v0) * (delta + edging / 314.1592653589793f * dEx);
            var v = vx;

            if (v0 < v1)
            {
                if (v < v0)
                {
                    v = v0;
                }
                else if (v > v1)
                {
                    v = v1;
                }
            }
            else
            {
                if (v > v0)
                {
                    v = v0;
                }
                else if (v < v1)
                {
                    v = v1;
                }
            }

            return v;
        }
    }
}
