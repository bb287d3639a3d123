using System;
using System.Collections.Generic;
using System.Text;
using bririlin.common.cfg;
using bririlin.unity.io;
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
		// The values each record was last given by the server, which are not sent back as writes.
		private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<GameDataRecord, Dictionary<string, object>> read_ = new System.Runtime.CompilerServices.ConditionalWeakTable<GameDataRecord, Dictionary<string, object>>();

		public static BririlinService GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new BririlinService();
			}
			return instance_;
		}

		/// <summary>The player's id; a player without one is given one by the server first.</summary>
		public string GetFriendId()
		{
			if (friendId_ == null)
			{
				friendId_ = JString.New(Http.Post(GetServerUrl() + "user?pid=" + Config.PID, new byte[0]));
				Save();
			}
			return friendId_;
		}

		public int GetFriendIdInt()
		{
			return JInteger.ParseInt(GetFriendId());
		}

		public void Save()
		{
			BririlinBase.GetInstance().Save();
		}

		/// <summary>The service's part of the game save, with the friend server's registration and friends.</summary>
		public byte[] WriteGame()
		{
			ByteArrayOutputStream bout = new ByteArrayOutputStream();
			StreamUtil.WriteBoolean(bout, friendId_ != null);
			if (friendId_ != null)
			{
				StreamUtil.WriteString(bout, friendId_);
			}
			system.friend.MyFriend.GetInstance().Write(bout);
			return bout.ToByteArray();
		}

		/// <summary>Reads back what WriteGame wrote.</summary>
		public void ReadGame(byte[] data)
		{
			ByteArrayInputStream bin = new ByteArrayInputStream(data);
			friendId_ = StreamUtil.ReadBoolean(bin) ? StreamUtil.ReadString(bin) : null;
			system.friend.MyFriend.GetInstance().Read(bin);
		}

		/// <summary>Registers the score and answers the player's ranks, as text.</summary>
		public byte[] ConnectRegistScore(string page, string score, string option)
		{
			return Connect("regist", "page=" + page + "&score=" + score + "&option=" + option, "");
		}

		/// <summary>One page of the ranking of a period, as text.</summary>
		public byte[] ConnectRanking(string page, string period, string pageIndex)
		{
			return Connect("ranking", "page=" + page + "&period=" + period + "&index=" + pageIndex, "");
		}

		public GameDataRecord ConnectGameData(GameDataRecord record)
		{
			return ConnectGameData("t_gamedata", record);
		}

		public GameDataRecord[] ConnectGameData(GameDataRecord[] records)
		{
			return ConnectGameData("t_gamedata", records);
		}

		public GameDataRecord ConnectGameData(string table, GameDataRecord record)
		{
			return ConnectGameData(table, new GameDataRecord[] { record })[0];
		}

		/// <summary>Writes the values of the records and reads back the columns they name, in the same records.</summary>
		public GameDataRecord[] ConnectGameData(string table, GameDataRecord[] records)
		{
			if (records.Length == 0)
			{
				return records;
			}
			StringBuilder body = new StringBuilder();
			foreach (GameDataRecord rec in records)
			{
				body.Append(rec.GetFriendId() == -1 ? GetFriendIdInt() : rec.GetFriendId()).Append(' ').Append(rec.GetNumber());
				foreach (string key in rec.keys_)
				{
					body.Append(" ?").Append(key);
				}
				Dictionary<string, object> read = read_.GetOrCreateValue(rec);
				foreach (KeyValuePair<string, object> value in rec.values_)
				{
					if (read.ContainsKey(value.Key) && ReferenceEquals(read[value.Key], value.Value))
					{
						continue;
					}
					body.Append(' ').Append(value.Key).Append('=').Append(Encode(value.Value));
				}
				body.Append('\n');
			}
			string[] lines = Lines(Connect("gamedata", "table=" + table, body.ToString()));
			for (int i = 0; i < records.Length; i++)
			{
				Read(records[i], lines[i]);
			}
			return records;
		}

		/// <summary>
		/// Finds the rows of the condition whose column lies between min and max, nearest to value
		/// first; limit is the row count, as "30,30".
		/// </summary>
		public GameDataRecord[] ConnectGameDataSearch(string keys, string condition, string order, string column, int value, int min, int max, string limit, int offset)
		{
			return ConnectGameDataSearch("t_gamedata", keys, condition, order, column, value, min, max, limit, offset);
		}

		/// <summary>The same, where the condition's "?" take the values, sent apart from it in order.</summary>
		public GameDataRecord[] ConnectGameDataSearch(string table, string keys, string condition, string order, string column, int value, int min, int max, string limit, int offset, params long[] values)
		{
			string body = keys + "\n" + condition + "\n" + column + "\n" + value + "\n" + min + "\n" + max + "\n" + limit + "\n" + offset + "\n" + string.Join(",", values) + "\n";
			string[] lines = Lines(Connect("search", "table=" + table, body));
			GameDataRecord[] res = new GameDataRecord[lines.Length];
			for (int i = 0; i < lines.Length; i++)
			{
				string[] ids = lines[i].Split(' ');
				res[i] = new GameDataRecord(JInteger.ParseInt(ids[0]), JInteger.ParseInt(ids[1]));
				Read(res[i], lines[i]);
			}
			return res;
		}

		/// <summary>Redeems a gift code and answers the gifts.</summary>
		public byte[] ConnectGift(string password)
		{
			return Connect("gift", "code=" + Uri.EscapeDataString(password), "");
		}

		/// <summary>Posts a call to the server, whose address is the environment's BRIRILIN_SERVER or else the data's serverUrl_.</summary>
		public byte[] Connect(string call, string query, string body)
		{
			return Http.Post(GetServerUrl() + call + "?me=" + GetFriendId() + "&" + query, Encoding.UTF8.GetBytes(body));
		}

		private static string GetServerUrl()
		{
			string url = Environment.GetEnvironmentVariable("BRIRILIN_SERVER");
			return url != null ? url : main.AppData.serverUrl_;
		}

		private static string[] Lines(byte[] reply)
		{
			return Encoding.UTF8.GetString(reply).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>A reply line "friendid number exist column=value ...".</summary>
		private static void Read(GameDataRecord rec, string line)
		{
			string[] tokens = line.Split(' ');
			rec.exist_ = tokens[2] == "1";
			Dictionary<string, object> read = read_.GetOrCreateValue(rec);
			for (int i = 3; i < tokens.Length; i++)
			{
				int eq = tokens[i].IndexOf('=');
				string column = tokens[i].Substring(0, eq);
				rec.values_[column] = read[column] = Decode(tokens[i].Substring(eq + 1));
			}
		}

		/// <summary>Values on the wire: n123 a number, s&lt;base64&gt; a string, b&lt;base64&gt; bytes, - none.</summary>
		private static string Encode(object value)
		{
			if (value is byte[])
			{
				return "b" + Convert.ToBase64String((byte[])value);
			}
			if (value is string)
			{
				return "s" + Convert.ToBase64String(Encoding.UTF8.GetBytes((string)value));
			}
			return "n" + Convert.ToInt64(value);
		}

		private static object Decode(string text)
		{
			switch (text[0])
			{
			case 'n': return long.Parse(text.Substring(1));
			case 's': return Encoding.UTF8.GetString(Convert.FromBase64String(text.Substring(1)));
			case 'b': return Convert.FromBase64String(text.Substring(1));
			}
			return null;
		}
	}
}
