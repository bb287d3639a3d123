using bririlin.unity.util;
using java.io;

namespace game
{
	/// <summary>A team waiting in the co-op lobby: its server record (friend id and number), name and members.</summary>
	public class LobbyPlayer
	{
		public int friendId_;
		public int number_;
		public string teamName_;
		public data.Character[] members_;

		public LobbyPlayer()
		{
		}

		/// <summary>Reads a team as Serialize wrote it.</summary>
		public LobbyPlayer(InputStream input)
		{
			friendId_ = StreamUtil.ReadInt(input);
			number_ = StreamUtil.ReadInt(input);
			teamName_ = StreamUtil.ReadString(input);
			members_ = new data.Character[StreamUtil.ReadInt(input)];
			for (int i = 0; i < members_.Length; i++)
			{
				if (StreamUtil.ReadBoolean(input))
				{
					members_[i] = new data.Character(-1);
					members_[i].Deserialize(input);
				}
			}
		}

		public void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, friendId_);
			StreamUtil.WriteInt(bout, number_);
			StreamUtil.WriteString(bout, teamName_);
			StreamUtil.WriteInt(bout, members_.Length);
			foreach (data.Character chara in members_)
			{
				StreamUtil.WriteBoolean(bout, chara != null);
				if (chara != null)
				{
					chara.Serialize(bout);
				}
			}
		}
	}
}
