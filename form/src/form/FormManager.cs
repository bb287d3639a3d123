using System;
using bririlin.unity.form;
using java.lang;

namespace form
{
	/// <summary>The game's form manager: it counts the loop steps and the frames drawn each second.</summary>
	public class FormManager : FormManagerBase
	{
		private static FormManager instance_;

		public int loopCounter_;

		private int fps_;
		private int frames_;
		private long fpsTime_;

		public FormManager()
		{
			instance_ = this;
			fpsTime_ = JSystem.CurrentTimeMillis();
		}

		public static FormManager GetInstance()
		{
			return instance_;
		}

		protected override void PreUpdate()
		{
			base.PreUpdate();
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			main.AppData.GetInstance().UpdateScript();
			main.AppData.GetInstance().UpdateSound();
		}

		protected override void Drawn()
		{
			base.Drawn();
			frames_++;
			long now = JSystem.CurrentTimeMillis();
			if (now - fpsTime_ >= 1000)
			{
				fps_ = (int)(frames_ * 1000L / (now - fpsTime_));
				frames_ = 0;
				fpsTime_ = now;
			}
		}

		/// <summary>Frames drawn per second, measured over the last second.</summary>
		public int GetFps()
		{
			return fps_;
		}

		/// <summary>The frames a second the host runs the game at.</summary>
		public void SetTargetFps(int fps)
		{
			UnityEngine.Application.targetFrameRate = fps;
		}
	}
}
