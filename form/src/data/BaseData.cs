using System;
using bririlin.unity.util;
using java.io;

namespace data
{
	/// <summary>A record of a data table: what the data files give it, plus the player's progress on it (state, new/read marks).</summary>
	public class BaseData
	{
		public int id_;
		public string name_;
		public string explain_;
		public int state_;
		public int flag_;
		public bool new_;
		public bool read_;

		public bool Check(int flag)
		{
			return (flag_ & flag) != 0;
		}

		public virtual void ChangeState(int state)
		{
			state_ = state;
		}

		/// <summary>Discovers an undiscovered record: it becomes active and is marked new.</summary>
		public virtual void Find()
		{
			if (state_ == 0)
			{
				ChangeState(1);
				new_ = true;
			}
		}

		public void Find(bool popup)
		{
			Find();
			if (popup)
			{
				main.AppData.GetInstance().AddPopupMessage(0, "『<co=60,100,200>" + name_ + "</co>』が追加");
			}
		}

		/// <summary>Writes the player's progress on the record: its state and new/read marks.</summary>
		public virtual void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, state_);
			StreamUtil.WriteBoolean(bout, new_);
			StreamUtil.WriteBoolean(bout, read_);
		}

		/// <summary>Reads back what Serialize wrote.</summary>
		public virtual void Deserialize(InputStream input)
		{
			state_ = StreamUtil.ReadInt(input);
			new_ = ReadBoolean(input);
			read_ = ReadBoolean(input);
		}

		/// <summary>A bool as StreamUtil.WriteBoolean writes it: one byte, 1 for true.</summary>
		protected static bool ReadBoolean(InputStream input)
		{
			return input.Read() == 1;
		}

		/// <summary>Arrays as StreamUtil.WriteArray writes them: the length (-1 for null), then the values.</summary>
		protected static long[] ReadLongs(InputStream input)
		{
			int length = StreamUtil.ReadInt(input);
			if (length == -1)
			{
				return null;
			}
			long[] values = new long[length];
			for (int i = 0; i < length; i++)
			{
				values[i] = StreamUtil.ReadLong(input);
			}
			return values;
		}

		protected static int[] ReadInts(InputStream input)
		{
			int length = StreamUtil.ReadInt(input);
			if (length == -1)
			{
				return null;
			}
			int[] values = new int[length];
			for (int i = 0; i < length; i++)
			{
				values[i] = StreamUtil.ReadInt(input);
			}
			return values;
		}

		protected static bool[] ReadBooleans(InputStream input)
		{
			int length = StreamUtil.ReadInt(input);
			if (length == -1)
			{
				return null;
			}
			bool[] values = new bool[length];
			for (int i = 0; i < length; i++)
			{
				values[i] = ReadBoolean(input);
			}
			return values;
		}
	}
}
