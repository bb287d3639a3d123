using bririlin.unity.surface;

namespace surface
{
	/// <summary>The effects that would show where a surface's touch components were clicked; this build draws none.</summary>
	public class TouchEffectManager
	{
		private static TouchEffectManager instance_;

		public static TouchEffectManager GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new TouchEffectManager();
			}
			return instance_;
		}

		public void AddEffect(SurfaceBase surface, int type, int x, int y, TouchComponent component, object[] param)
		{
		}

		public void Clear()
		{
		}
	}
}
