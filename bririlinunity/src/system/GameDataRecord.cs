using System;
using System.Collections.Generic;
using System.Globalization;

namespace bririlin.unity.system
{
	/// <summary>
	/// One row of the game data server, named by friend id and number. Before a request, Add(column)
	/// names a column to read and Add(column, value) a value to write; a long is stored as a
	/// number and a string as an expression the server evaluates, such as "helper+1". The
	/// connection puts the columns read into values_ and sets exist_ when the row exists.
	/// </summary>
	public class GameDataRecord
	{
		private readonly int friendId_;
		private readonly int number_;

		public readonly List<string> keys_ = new List<string>();
		public readonly Dictionary<string, object> values_ = new Dictionary<string, object>();
		public bool exist_;

		public GameDataRecord(int friendId, int number)
		{
			friendId_ = friendId;
			number_ = number;
		}

		/// <summary>A row of the player's own; the friend id -1 stands for the player's.</summary>
		public GameDataRecord(int number) : this(-1, number)
		{
		}

		public int GetFriendId()
		{
			return friendId_;
		}

		public int GetNumber()
		{
			return number_;
		}

		public bool Exist()
		{
			return exist_;
		}

		public void Add(string column)
		{
			if (!keys_.Contains(column))
			{
				keys_.Add(column);
			}
		}

		public void Add(string column, long value)
		{
			values_[column] = value;
		}

		public void Add(string column, string expression)
		{
			values_[column] = expression;
		}

		public void Add(string column, byte[] data)
		{
			values_[column] = data;
		}

		public long GetValue(string column)
		{
			return Convert.ToInt64(values_[column], CultureInfo.InvariantCulture);
		}

		public string GetString(string column)
		{
			object value = values_[column];
			return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public byte[] GetData(string column)
		{
			return (byte[])values_[column];
		}
	}
}
