using System;
using game;
using game.field;

namespace form
{
	/// <summary>The field map that the team moves on.</summary>
	public class FieldForm : MyFormBase
	{
		/// <summary>The top of the view under the title bar.</summary>
		public const int VIEW_Y = 17;

		public FieldGroup myGroup_;
		/// <summary>Set when a battle ends, so the field goes on from it.</summary>
		public bool returnFromBattle_;

		public FieldForm()
			: base(3)
		{
		}

		public void ChangeResult(int result)
		{
			throw new NotImplementedException();
		}

		/// <summary>The scale a unit is drawn at on the field.</summary>
		public static float GetUnitScale(Fighter token)
		{
			throw new NotImplementedException();
		}
	}
}
