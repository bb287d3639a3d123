using data;
using java.util;
using system.friend;
using system.friend.ui;

namespace main
{
	public partial class AppData
	{
		/// <summary>The game server's address (app_static.tsv); the environment's BRIRILIN_SERVER takes its place when set.</summary>
		public static string serverUrl_;

		/// <summary>The text of the last connection's error, as Http's error code tells it.</summary>
		public string GetHttpErrorText()
		{
			if (bririlin.unity.io.Http.GetErrorCode() == -1)
			{
				return "通信に失敗しました";
			}
			return "通信に失敗しました(" + bririlin.unity.io.Http.GetErrorCode() + ")";
		}

		/// <summary>The mercenaries among the members.</summary>
		public Character[] GetMercenaries()
		{
			Vector vec = new Vector();
			for (int i = 0; i < members_.Size(); i++)
			{
				Character chara = (Character)members_.ElementAt(i);
				if (chara.IsMercenary())
				{
					vec.AddElement(chara);
				}
			}
			Character[] res = new Character[vec.Size()];
			for (int i = 0; i < res.Length; i++)
			{
				res[i] = (Character)vec.ElementAt(i);
			}
			return res;
		}

		/// <summary>True when the team is a friend whose request both sides have made.</summary>
		public bool CheckFriend(long teamId)
		{
			Friend friend = MyFriend.GetInstance().GetFriend(teamId);
			return friend != null && friend.state_ == Friend.STATE_COMPLETED;
		}

		/// <summary>True when a mercenary of that team is hired.</summary>
		public bool CheckMercenaryFriend(long friendId)
		{
			foreach (Character chara in GetMercenaries())
			{
				if (chara.belongTeamId_ == friendId)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>True when that team's pilot (record number and character id) is hired.</summary>
		public bool CheckMercenaryFriend(long teamId, int number, int charaId)
		{
			foreach (Character chara in GetMercenaries())
			{
				if (chara.belongTeamId_ == teamId && chara.belongNumber_ == number && chara.belongCharaId_ == charaId)
				{
					return true;
				}
			}
			return false;
		}
	}
}
