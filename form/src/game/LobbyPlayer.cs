/*
 * Builds a lobby team in one of two ways: from a server challenge record, by parsing its
 * '|'-separated member string, or from a stream that Serialize wrote. The stream constructor must
 * read fields in the order Serialize writes them, with a presence flag before each member. Every
 * parsed member gets type 2 and carries the team's friend id, number and name.
 */
using bririlin.unity.system;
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

		/// <summary>
		/// A team from its challenge record (t_gamedata_chal): t_user.name and s_info, the skill
		/// selection then "|name,gender,head,job,level,skills" a member, skills "id@level&amp;-1&amp;...".
		/// </summary>
		public LobbyPlayer(GameDataRecord rec)
		{
			friendId_ = rec.GetFriendId();
			number_ = rec.GetNumber();
			teamName_ = rec.GetString("t_user.name");
			string[] charas = rec.GetString("s_info").Split('|');
			// The first '|' field is the skill selection and is skipped, so "sel|A,...|B,..."
			// gives two members.
			members_ = new data.Character[charas.Length - 1];
			for (int i = 0; i < members_.Length; i++)
			{
				string[] v = charas[i + 1].Split(',');
				data.Character chara = new data.Character(-1);
				chara.NewGame();
				chara.type_ = 2;
				chara.name_ = v[0];
				chara.gender_ = int.Parse(v[1]);
				chara.head_ = int.Parse(v[2]);
				chara.job_ = int.Parse(v[3]);
				chara.level_ = int.Parse(v[4]);
				// An entry without '@', such as -1, sets only the equipped id and keeps the level
				// NewGame gave; entries past equipSkill_'s length are ignored.
				string[] skills = v[5].Split('&');
				for (int d = 0; d < skills.Length && d < chara.equipSkill_.Length; d++)
				{
					string[] skill = skills[d].Split('@');
					chara.equipSkill_[d] = int.Parse(skill[0]);
					if (skill.Length > 1)
					{
						// The level is stored by skill id, so that id must be a valid index into
						// skillLevel_.
						chara.skillLevel_[chara.equipSkill_[d]] = int.Parse(skill[1]);
					}
				}
				chara.belongTeamId_ = friendId_;
				chara.belongNumber_ = number_;
				chara.belongTeam_ = teamName_;
				members_[i] = chara;
			}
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
				// A false flag leaves the slot null, as Serialize wrote it for a null member.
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
