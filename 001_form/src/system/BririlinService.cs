using System;
using bririlin.unity.system;
using bririlin.unity.util;
using java.io;
using java.lang;

namespace system
{
	/// <summary>
	/// The client of the game server: high score registration and ranking, the game data tables
	/// (t_gamedata and t_gamedata_chal) and gift codes. The player is known to the server by a
	/// friend id, which is kept with the game save.
	/// </summary>
	public class BririlinService
	{
		private static BririlinService instance_;

		private string friendId_;

		public static BririlinService GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new BririlinService();
			}
			return instance_;
		}

		public string GetFriendId()
		{
			return friendId_;
		}

		public int GetFriendIdInt()
		{
			return JInteger.ParseInt(friendId_);
		}

		public void Save()
		{
			BririlinBase.GetInstance().Save();
		}

		/// <summary>The service's part of the game save.</summary>
		public byte[] WriteGame()
		{
			ByteArrayOutputStream bout = new ByteArrayOutputStream();
			StreamUtil.WriteBoolean(bout, friendId_ != null);
			if (friendId_ != null)
			{
				StreamUtil.WriteString(bout, friendId_);
			}
			return bout.ToByteArray();
		}

		/// <summary>Reads back what WriteGame wrote.</summary>
		public void ReadGame(byte[] data)
		{
			ByteArrayInputStream bin = new ByteArrayInputStream(data);
			friendId_ = StreamUtil.ReadBoolean(bin) ? StreamUtil.ReadString(bin) : null;
		}

		/// <summary>Registers the score and answers the player's ranks, as text.</summary>
		public byte[] ConnectRegistScore(string page, string score, string option)
		{
			throw new NotImplementedException();
		}

		/// <summary>One page of the ranking of a period, as text.</summary>
		public byte[] ConnectRanking(string page, string period, string pageIndex)
		{
			throw new NotImplementedException();
		}

		public GameDataRecord ConnectGameData(GameDataRecord record)
		{
			throw new NotImplementedException();
		}

		public GameDataRecord[] ConnectGameData(GameDataRecord[] records)
		{
			throw new NotImplementedException();
		}

		public GameDataRecord ConnectGameData(string table, GameDataRecord record)
		{
			throw new NotImplementedException();
		}

		public GameDataRecord[] ConnectGameData(string table, GameDataRecord[] records)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Finds the rows of the condition whose column lies between min and max, nearest to value
		/// first; limit is the row count, as "30,30".
		/// </summary>
		public GameDataRecord[] ConnectGameDataSearch(string keys, string condition, string order, string column, int value, int min, int max, string limit, int offset)
		{
			throw new NotImplementedException();
		}

		public GameDataRecord[] ConnectGameDataSearch(string table, string keys, string condition, string order, string column, int value, int min, int max, string limit, int offset)
		{
			throw new NotImplementedException();
		}

		/// <summary>Redeems a gift code and answers the gifts.</summary>
		public byte[] ConnectGift(string password)
		{
			throw new NotImplementedException();
		}
	}
}
