using System.Collections.Generic;
using bririlin.unity.native;
using bririlin.unity.surface;

namespace bririlin.unity.ui
{
	/// <summary>
	/// The screen: the surfaces, the soft key labels and the keys. Drawing happens between
	/// BeginPaint and EndPaint; EndPaint keeps the frame's draw list for the host.
	/// </summary>
	public class Canvas
	{
		/// <summary>Frames a key is held before it repeats, and the frames between repeats.</summary>
		private const int REPEAT_DELAY = 10;
		private const int REPEAT_INTERVAL = 3;

		private static Canvas instance_;

		private int width_, height_;
		private Graphics graphics_ = new Graphics();
		private List<string> frame_ = new List<string>();
		private int frames_;
		private SurfaceManagerBase surfaceManager_;
		private string[] softLabels_ = new string[4];
		private string[] shownSoftLabels_ = new string[4];
		private bool linearFilter_;

		private int keyState_;
		private int keyPending_;
		private int keyPulse_;
		private int keyRepeat_;
		private int[] keyHeld_ = new int[32];

		public Canvas(int width, int height, SurfaceManagerBase surfaceManager)
		{
			width_ = width;
			height_ = height;
			surfaceManager_ = surfaceManager;
			instance_ = this;
		}

		public static Canvas GetInstance()
		{
			return instance_;
		}

		public int GetWidth() { return width_; }
		public int GetHeight() { return height_; }

		public SurfaceManagerBase GetSurfaceManager()
		{
			return surfaceManager_;
		}

		/// <summary>Keeps the screen lit while the game runs.</summary>
		public static void BackLight(bool on)
		{
		}

		public void SetSoftLabel(string left, string right, string label3, string label4)
		{
			softLabels_ = new string[] { left, right, label3, label4 };
		}

		/// <summary>Shows the soft labels set since the last update.</summary>
		public void UpdateSoftLabel()
		{
			shownSoftLabels_ = (string[])softLabels_.Clone();
		}

		public string GetSoftLabel(int index)
		{
			return shownSoftLabels_[index];
		}

		public string GetSoftLabelL()
		{
			return GetSoftLabel(0);
		}

		public string GetSoftLabelR()
		{
			return GetSoftLabel(1);
		}

		/// <summary>Images are drawn smoothed (bilinear) rather than with hard pixels.</summary>
		public bool IsLinearFilterEnable()
		{
			return linearFilter_;
		}

		public void SetLinearFilterEnable(bool enable)
		{
			linearFilter_ = enable;
		}

		/// <summary>Opens the page in the device's browser; false when it cannot.</summary>
		public static bool OpenBrowser(string url)
		{
			return BririlinPlugin.OpenBrowser(url);
		}

		public Graphics BeginPaint()
		{
			graphics_.SetOrigin(0, 0);
			graphics_.ClearClip();
			lock (graphics_.drawn_)
			{
				graphics_.drawn_.Clear();
			}
			return graphics_;
		}

		public void EndPaint()
		{
			lock (graphics_.drawn_)
			{
				frame_ = new List<string>(graphics_.drawn_);
			}
			frames_++;
		}

		/// <summary>What the last frame drew, a line for each drawing call.</summary>
		public List<string> GetFrame()
		{
			return frame_;
		}

		public int GetFrames()
		{
			return frames_;
		}

		public void KeyDown(int key, bool repeat)
		{
			lock (keyHeld_)
			{
				if ((keyState_ & key) == 0 || repeat)
				{
					keyPending_ |= key;
				}
				keyState_ |= key;
			}
		}

		public void KeyUp(int key)
		{
			lock (keyHeld_)
			{
				keyState_ &= ~key;
			}
		}

		/// <summary>A press that is released at once: it pulses for one update.</summary>
		public void KeyClick(int key)
		{
			lock (keyHeld_)
			{
				keyPending_ |= key;
			}
		}

		/// <summary>
		/// Fixes the keys for the next update: a key pressed since the last one pulses, and a key
		/// held REPEAT_DELAY updates repeats every REPEAT_INTERVAL.
		/// </summary>
		public void DecideKeyState()
		{
			lock (keyHeld_)
			{
				keyPulse_ = keyPending_;
				keyPending_ = 0;
				keyRepeat_ = keyPulse_;
				for (int i = 0; i < 32; i++)
				{
					if ((keyState_ & (1 << i)) == 0)
					{
						keyHeld_[i] = 0;
						continue;
					}
					keyHeld_[i]++;
					if (keyHeld_[i] >= REPEAT_DELAY && (keyHeld_[i] - REPEAT_DELAY) % REPEAT_INTERVAL == 0)
					{
						keyRepeat_ |= 1 << i;
					}
				}
			}
		}

		public void ClearKeyBuffer()
		{
			lock (keyHeld_)
			{
				keyPending_ = keyPulse_ = keyRepeat_ = 0;
			}
		}

		public bool CheckKeyState(int key)
		{
			return (keyState_ & key) != 0;
		}

		public bool CheckKeyPulse(int key)
		{
			return (keyPulse_ & key) != 0;
		}

		public bool CheckKeyRepeat(int key)
		{
			return (keyRepeat_ & key) != 0;
		}
	}
}
