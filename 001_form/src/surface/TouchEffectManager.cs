using System.Collections.Generic;
using bririlin.unity.surface;

namespace surface
{
	/// <summary>Keeps the effects that show where a surface's touch components were clicked.</summary>
	public class TouchEffectManager
	{
		private class Effect
		{
			public SurfaceBase surface_;
			public int type_, x_, y_;
			public TouchComponent component_;
			public object[] param_;
		}

		private static TouchEffectManager instance_;

		private readonly List<Effect> effects_ = new List<Effect>();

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
			Effect effect = new Effect();
			effect.surface_ = surface;
			effect.type_ = type;
			effect.x_ = x;
			effect.y_ = y;
			effect.component_ = component;
			effect.param_ = param;
			effects_.Add(effect);
		}

		public void Clear()
		{
			effects_.Clear();
		}
	}
}
