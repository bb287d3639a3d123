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

		public Card()
		{
		}

		/// <summary>Reads a card as Serialize wrote it.</summary>
		public Card(InputStream input)
		{
			type_ = StreamUtil.ReadInt(input);
			value_ = StreamUtil.ReadInt(input);
			comboLevel_ = StreamUtil.ReadInt(input);
		}

		public static void DrawCard(Graphics g, int x, int y, int type, int value)
		{
			throw new NotImplementedException();
		}

		public void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, type_);
			StreamUtil.WriteInt(bout, value_);
			StreamUtil.WriteInt(bout, comboLevel_);
		}
	}
}
