using bririlin.unity.ui;

namespace bririlin.unity.form
{
	/// <summary>
	/// A screen of the game. FormManagerBase runs Init once, then Update and Draw in turn, and
	/// Finish when the form is popped; each returns false to be run again on the next step.
	/// </summary>
	public class FormBase
	{
		internal int formProcMode_;
		public string leftSoftLabel_;
		public string rightSoftLabel_;
		public string softLabel3_;
		public string softLabel4_;
		public FormManagerBase formManager_;
		public int continuousUpdate_;

		private readonly int id_;

		public FormBase(int id)
		{
			id_ = id;
		}

		public int GetId()
		{
			return id_;
		}

		public virtual bool Init()
		{
			return true;
		}

		public virtual bool Update()
		{
			return true;
		}

		public virtual void Draw(Graphics g)
		{
		}

		public virtual bool Finish()
		{
			return true;
		}

		public virtual bool Resume()
		{
			return true;
		}

		/// <summary>A main window is drawn even when another form is above it.</summary>
		public virtual bool CheckMainWindow()
		{
			return false;
		}

		/// <summary>Returns true when the form consumed the event, so that forms below do not see it.</summary>
		public virtual bool ProcessEvent(AppEvent evt)
		{
			return false;
		}

		/// <summary>True while the form is on a manager's stack and not finishing.</summary>
		public bool IsAlive()
		{
			return formManager_ != null && formProcMode_ != FormManagerBase.MODE_FINISH;
		}
	}

	public enum AppEventType
	{
		Sleep,
		Hidden,
		Exit,
	}

	public class AppEvent
	{
		public readonly AppEventType Type;

		public AppEvent(AppEventType type, object[] args)
		{
			Type = type;
		}
	}
}
