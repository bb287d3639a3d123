using System;
using bririlin.unity.ui;

namespace form
{
	/// <summary>The base screen that the other screens open over.</summary>
	public class GameForm : MyFormBase
	{
		/// <summary>The top of the view under the title bar.</summary>
		public const int VIEW_Y = 17;

		/// <summary>Asks for an automatic save.</summary>
		public bool ReserveAutoSave;

		public GameForm()
			: base(2)
		{
		}

		public void DrawMedalPoint(Graphics g)
		{
			throw new NotImplementedException();
		}

		public RoomObject[] GetRoomObjects(int kind, int index)
		{
			throw new NotImplementedException();
		}

		/// <summary>The picture kept off screen is drawn anew.</summary>
		public void ResetOffscreen()
		{
			throw new NotImplementedException();
		}
	}
}
