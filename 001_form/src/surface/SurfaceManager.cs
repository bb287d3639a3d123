using System;
using bririlin.unity.surface;

namespace surface
{
	public class SurfaceManager : SurfaceManagerBase
	{
		/// <summary>The game view, which the pad is laid out around.</summary>
		public static SurfaceBase view_;

		public void SetLayoutMode(bool layout)
		{
			throw new NotImplementedException();
		}
	}
}
