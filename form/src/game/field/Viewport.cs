using System;
using surface;

namespace game.field
{
	/// <summary>
	/// A camera onto the field, drawn into a rectangle of the screen. Camera positions are
	/// {x, depth, height}; the view centre is drawn at the camera's x and height minus depth.
	/// </summary>
	public class Viewport
	{
		public int id_;
		public bool visible_;
		public bool isCameraFollow_;
		public Field field_;
		public java.util.Vector lightnings_;
		public float[] camera_ = new float[3];
		/// <summary>The point the camera looks at.</summary>
		public float[] cameraAt_ = new float[3];
		/// <summary>The camera's move per frame while it does not follow a fighter.</summary>
		public float[] cameraSpeed_ = new float[3];
		/// <summary>How far the view scrolls sideways each frame.</summary>
		public int scrollSpeed_;
		private int[] rect_ = new int[4];
		private int shake_;

		/// <summary>The rectangle is given in percent of the game screen, the camera position in field units.</summary>
		public void Init(FieldUnit[] units, int x, int y, int w, int h, bool visible, float cameraX, float cameraY, float cameraH, int id, bool sub = false)
		{
			GameView view = GameView.GetInstance();
			int gw = view.GetGameWidth();
			int gh = view.GetGameHeight();
			SetViewportRect(x * gw / 100, y * gh / 100, w * gw / 100, h * gh / 100);
			visible_ = visible;
			SetCamera(cameraX, cameraY, cameraH);
			id_ = id;
			isCameraFollow_ = false;
			shake_ = 0;
		}

		public void SetVisible(bool visible)
		{
			visible_ = visible;
		}

		/// <summary>Sets the screen rectangle in pixels.</summary>
		public void SetViewportRect(int x, int y, int w, int h)
		{
			rect_ = new int[] { x, y, w, h };
		}

		/// <summary>The screen rectangle {x, y, width, height}.</summary>
		public int[] GetViewRect()
		{
			return rect_;
		}

		public float[] GetCamera()
		{
			return camera_;
		}

		public void SetCamera(float x, float y, float h)
		{
			camera_[0] = x;
			camera_[1] = y;
			camera_[2] = h;
		}

		/// <summary>Moves the camera and the point it looks at together.</summary>
		public void AddCamera(float x, float y, float h)
		{
			camera_[0] += x;
			camera_[1] += y;
			camera_[2] += h;
			cameraAt_[0] += x;
			cameraAt_[1] += y;
			cameraAt_[2] += h;
		}

		/// <summary>The camera follows a fighter: its own move (cameraSpeed_) stops.</summary>
		public void SetCameraFollow(Fighter fighter, float x, float y, float h, int delay)
		{
			isCameraFollow_ = true;
		}

		public void SetShake(int scale)
		{
			shake_ = scale;
		}

		/// <summary>A frame's drawing starts: a shake puts the camera a step aside, which EndUpdate takes back.</summary>
		public void BeginUpdate()
		{
			camera_[0] += GetShakeOffset();
		}

		public void EndUpdate()
		{
			camera_[0] -= GetShakeOffset();
			shake_ = Math.Max(shake_ - 1, 0);
		}

		private int GetShakeOffset()
		{
			return shake_ % 2 == 0 ? shake_ : -shake_;
		}
	}
}
