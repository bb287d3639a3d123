using System;
using bririlin.unity.ui;

namespace game
{
	/// <summary>A fighter's status panel in battle.</summary>
	public class StatusBox
	{
		/// <summary>The statuses shown as bars: durability (0) and fuel (1).</summary>
		public static readonly int[] STATUSTABLE = { 0, 1 };
		/// <summary>Per STATUSTABLE row: {icon sprite, number font}.</summary>
		public static int[][] STATUSSEB;

		private game.field.FieldUnit unit_;

		public void SetUnit(game.field.FieldUnit unit)
		{
			unit_ = unit;
		}

		public void Update()
		{
			throw new NotImplementedException();
		}

		public static void DrawStatusBar(Graphics g, int x, int y, int value, int max, int drawMax, int status)
		{
			throw new NotImplementedException();
		}

		/// <summary>Flashes the bar of a status that changed.</summary>
		public void Effect(int status)
		{
			throw new NotImplementedException();
		}

		public void Shock(int scale)
		{
			throw new NotImplementedException();
		}
	}
}
