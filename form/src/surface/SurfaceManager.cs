using bririlin.unity.surface;
using bririlin.unity.ui;

namespace surface
{
	public class SurfaceManager : SurfaceManagerBase
	{
		/// <summary>The game view, which the pad is laid out around.</summary>
		public static SurfaceBase view_;

		/// <summary>In layout mode the canvas is shown pixel for pixel (scale 100); GamePad turns it off.</summary>
		public void SetLayoutMode(bool layout)
		{
			if (layout)
			{
				IApplication.GetCurrentApp().SetScaleRatio(100);
			}
		}

		/// <summary>
		/// The game view at the top of the screen, centred across at the app's scale, and the pad
		/// over the whole screen: its strips are what the view leaves free.
		/// </summary>
		public override void AdjustSurfaceLayout()
		{
			base.AdjustSurfaceLayout();
			IApplication app = IApplication.GetCurrentApp();
			Canvas canvas = Canvas.GetInstance();
			float scale = app.GetScaleRatio(false);
			int width = (int)(canvas.GetWidth() * scale / 100);
			view_.SetBounds((UnityEngine.Screen.width - width) / 2, 0, width, (int)(canvas.GetHeight() * scale / 100));
			view_.SetScaleRatio(scale);
			GamePad.GetInstance().SetBounds(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
		}
	}
}
