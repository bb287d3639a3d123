using game;

namespace form
{
	/// <summary>An airplane on the runway.</summary>
	public class RunwayForm : MyFormBase
	{
		public int mode_;
		public Airplane airplane_;

		public RunwayForm()
			: base(9)
		{
		}

		public RunwayForm(int mode)
			: this()
		{
			mode_ = mode;
		}
	}
}
