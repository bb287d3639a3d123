using System;
using bririlin.unity.ui;

namespace game
{
	/// <summary>A fighter's status panel in battle.</summary>
	public class StatusBox
	{
		/// <summary>The statuses shown as bars: durability (0) and fuel (1).</summary>
		public static readonly int[] STATUSTABLE = { 0, 1 };
		/// <summary>Per STATUSTABLE row: {icon sprite of resField_, number font of resCom_}.</summary>
		public static int[][] STATUSSEB = { new int[] { 21, 20 }, new int[] { 22, 20 } };
		/// <summary>A status bar's width in pixels.</summary>
		public const int BAR_WIDTH = 20;
		/// <summary>A box's height: its name, then a number and a bar a status.</summary>
		public const int HEIGHT = 48;

		private game.field.FieldUnit unit_;
		// Per STATUSTABLE row, the frames its bar still flashes.
		private int[] effect_ = new int[STATUSTABLE.Length];
		private int shock_;

		public void SetUnit(game.field.FieldUnit unit)
		{
			unit_ = unit;
		}

		public void Update()
		{
			for (int i = 0; i < effect_.Length; i++)
			{
				if (effect_[i] > 0)
				{
					effect_[i]--;
				}
			}
			if (shock_ > 0)
			{
				shock_--;
			}
		}

		/// <summary>The bar of value (at most max), BAR_WIDTH pixels at drawMax; the callers draw the number.</summary>
		public static void DrawStatusBar(Graphics g, int x, int y, int value, int max, int drawMax, int status)
		{
			g.SetColor(40, 40, 40);
			g.FillRect(x, y, BAR_WIDTH, 4);
			g.SetColor(status == 0 ? Graphics.GetColorOfRGB(80, 220, 80) : Graphics.GetColorOfRGB(80, 160, 255));
			g.FillRect(x, y, drawMax <= 0 ? 0 : BAR_WIDTH * Math.Min(Math.Max(value, 0), max) / drawMax, 4);
		}

		/// <summary>Flashes the bar of a status that changed.</summary>
		public void Effect(int status)
		{
			int row = Array.IndexOf(STATUSTABLE, status);
			if (row != -1)
			{
				effect_[row] = 8;
			}
		}

		public void Shock(int scale)
		{
			shock_ = scale * 4;
		}

		/// <summary>The unit's name and its bars; the box shakes while shocked.</summary>
		public void Draw(Graphics g, int x, int y)
		{
			if (unit_ == null)
			{
				return;
			}
			Fighter f = unit_.fighter_;
			x += shock_ % 2 == 0 ? 0 : 2;
			g.SetColor(255, 255, 255);
			g.DrawString(f.GetName(), x, y);
			for (int i = 0; i < STATUSTABLE.Length; i++)
			{
				int s = STATUSTABLE[i];
				DrawStatusBar(g, x, y + 24 + i * 14, f.GetStatus(s), f.GetStatusLimit(s)[1], f.GetStatusLimit(s)[1], s);
				g.SetColor(255, 255, 255);
				g.DrawString("" + f.GetStatus(s), x + BAR_WIDTH, y + 14 + i * 14, Graphics.RIGHT);
				if (effect_[i] > 0)
				{
					g.DrawRect(x - 1, y + 23 + i * 14, BAR_WIDTH + 2, 6);
				}
			}
		}
	}
}
