using bririlin.unity.ui;
using bririlin.unity.util;
using game;
using main;

namespace form
{
	/// <summary>An airplane on the runway: mode 0 a new plane lands and taxis to the middle.</summary>
	public class RunwayForm : MyFormBase
	{
		// The frames the landing takes.
		private const int LANDING_FRAMES = 40;

		public Airplane airplane_;
		private int frame_;

		public RunwayForm()
			: base(9)
		{
		}

		public RunwayForm(int mode)
			: this()
		{
		}

		public override bool Init()
		{
			base.Init();
			frame_ = 0;
			SetSoftLabel("", "");
			return true;
		}

		/// <summary>Once the plane has landed, FIRE closes the runway.</summary>
		public override bool Update()
		{
			base.Update();
			if (frame_ < LANDING_FRAMES)
			{
				frame_++;
			}
			else if (canvas_.CheckKeyPulse(SubForm.CTRL.A))
			{
				return Pop();
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			int w = view_.GetGameWidth();
			int h = view_.GetGameHeight();
			apdat_.resRunway_.DrawSeb(g, 0, 0, 0, 0);
			// The plane comes down from the upper left to the middle of the runway.
			int x = -40 + (w / 2 + 40) * frame_ / LANDING_FRAMES;
			int y = h / 4 + (h / 4) * frame_ / LANDING_FRAMES;
			apdat_.resGame_.DrawSeb(g, x, y, AppData.SEB_AIRPLANE, airplane_.modelId_);
			if (frame_ >= LANDING_FRAMES)
			{
				g.SetColor(255, 255, 255);
				g.DrawString(StringUtil.Replace("<0>が到着した!", airplane_.GetName()), w / 2, h - 40, Graphics.HCENTER);
			}
		}
	}
}
