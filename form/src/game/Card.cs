using System;
using bririlin.unity.ui;
using bririlin.unity.util;
using java.io;

namespace game
{
	/// <summary>A battle card: its kind and value, the combo level it reached and where it was last drawn.</summary>
	public class Card
	{
		public int type_;
		public int value_;
		public int comboLevel_;
		public int paintX_;
		public int paintY_;

		/// <summary>Reads a card as Serialize wrote it.</summary>
		public Card(InputStream input)
		{
			type_ = StreamUtil.ReadInt(input);
			value_ = StreamUtil.ReadInt(input);
			comboLevel_ = StreamUtil.ReadInt(input);
		}

		/// <summary>The colour of each card type.</summary>
		public static readonly int[] TYPE_COLORS = { Graphics.GetColorOfRGB(200, 60, 60), Graphics.GetColorOfRGB(60, 120, 200), Graphics.GetColorOfRGB(60, 170, 80), Graphics.GetColorOfRGB(200, 160, 40) };

		/// <summary>A card: a 32×40 frame in its type's colour with its value.</summary>
		public static void DrawCard(Graphics g, int x, int y, int type, int value)
		{
			g.SetColor(TYPE_COLORS[type]);
			g.FillRect(x, y, 32, 40);
			g.SetColor(255, 255, 255);
			g.DrawRect(x, y, 32, 40);
			g.DrawString("" + value, x + 16, y + 14, Graphics.HCENTER);
		}

		public void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, type_);
			StreamUtil.WriteInt(bout, value_);
			StreamUtil.WriteInt(bout, comboLevel_);
		}
	}
}
