using System;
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
				throw new NotImplementedException();
			}
		}

		public virtual void Serialize(ByteArrayOutputStream bout)
		{
			throw new NotImplementedException();
		}

		/// <summary>Reads back what Serialize wrote.</summary>
		public virtual void Deserialize(InputStream input)
		{
			throw new NotImplementedException();
		}
	}
}
