// Stand-in for the Unity engine: plain value types.
namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public struct Vector4
    {
    }

    public struct Matrix4x4
    {
    }

    public struct Rect
    {
        /// <summary>
        /// This stub ignores its arguments and keeps nothing, unlike Unity's Rect, which stores
        /// them.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
        }
    }
}
