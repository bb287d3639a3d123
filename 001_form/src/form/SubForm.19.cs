using bririlin.unity.system;
using data;
using java.util;

namespace form
{
	public partial class SubForm
	{
		// The teams listed in the co-op lobby at most.
		private const int LOBBY_LIST_MAX = 10;

		/// <summary>NPC mercenaries for the applicants' list, at the leader's level.</summary>
		private Vector GetRecruitNpcList(int num)
		{
			Vector vec = new Vector();
			for (int c = 0; c < num; ++c)
			{
				vec.AddElement(MakeNpc(apdat_.GetLeader().level_));
			}
			return vec;
		}

		/// <summary>NPC helpers of a level between minLevel and maxLevel.</summary>
		private Vector GetConsortNpcList(int num, int minLevel, int maxLevel)
		{
			Vector vec = new Vector();
			for (int c = 0; c < num; ++c)
			{
				vec.AddElement(MakeNpc(minLevel + main.Util.Random(maxLevel - minLevel + 1)));
			}
			return vec;
		}

		/// <summary>A table pilot (type 1) of no team: a random gender, head and job, named after its job.</summary>
		private Character MakeNpc(int level)
		{
			Character npc = new Character(-1);
			npc.NewGame();
			npc.type_ = 1;
			npc.gender_ = main.Util.Random(Character.GENDERNAMES.Length);
			npc.head_ = Character.PC_HEADS[npc.gender_][main.Util.Random(Character.PC_HEADS[npc.gender_].Length)];
			npc.ChangeJob(main.Util.Random(apdat_.jobData_.Length), true);
			npc.level_ = level;
			npc.name_ = npc.GetJob().name_;
			return npc;
		}

		/// <summary>The other teams asking for a partner (signal_state 1) on this stage of the challenge.</summary>
		private GameDataRecord[] GetLobbyList()
		{
			system.BririlinService ser = system.BririlinService.GetInstance();
			GameDataRecord[] res = ser.ConnectGameDataSearch("t_gamedata_chal", "friendid, number, rank, s_info, t_user.name"
				, "pid=" + bririlin.common.cfg.Config.PID + ", ban=0, is_alive=1, signal_state=1", null, "stage", stage_.stageNo_
				, stage_.stageNo_, stage_.stageNo_, LOBBY_LIST_MAX.ToString(), 0);
			Vector vec = new Vector();
			for (int c = 0; c < res.Length; ++c)
			{
				if (res[c].GetFriendId() != ser.GetFriendIdInt())
				{
					vec.AddElement(res[c]);
				}
			}
			GameDataRecord[] list = new GameDataRecord[vec.Size()];
			for (int c = 0; c < list.Length; ++c)
			{
				list[c] = (GameDataRecord)vec.ElementAt(c);
			}
			return list;
		}

		/// <summary>The record of the team that joined the player's posting (signal_state 2, coop), or null.</summary>
		private GameDataRecord GetMyCoop()
		{
			system.BririlinService ser = system.BririlinService.GetInstance();
			GameDataRecord rec = new GameDataRecord(ser.GetFriendIdInt(), 0);
			rec.Add("signal_state");
			rec.Add("coop");
			rec = ser.ConnectGameData("t_gamedata_chal", rec);
			if (!rec.Exist() || rec.GetValue("signal_state") != 2)
			{
				return null;
			}
			GameDataRecord coop = new GameDataRecord((int)rec.GetValue("coop"), 0);
			coop.Add("friendid");
			coop.Add("number");
			coop.Add("rank");
			coop.Add("s_info");
			coop.Add("t_user.name");
			coop = ser.ConnectGameData("t_gamedata_chal", coop);
			return coop.Exist() ? coop : null;
		}
	}
}
