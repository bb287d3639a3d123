using bririlin.unity.input.constant;
using bririlin.unity.system;
using data;
using java.util;

namespace form
{
	public partial class SubForm
	{
		// The teams listed in the co-op lobby at most.
		private const int LOBBY_LIST_MAX = 10;
		// The lobby's opening and closing fades, in frames, as its draw runs them.
		private const int LOBBY_FADE_FRAMES = 20;
		// A posted request asks the server for its partner this often, in frames (two seconds).
		private const int LOBBY_POLL_FRAMES = 120;
		// The new challenge stage's title has faded by this frame, as its draw runs it.
		private const int CHALLENGE_TITLE_FRAMES = 50;
		// The bell's result has counted up by this frame, as its draw runs it.
		private const int BELL_RESULT_FRAMES = 98;
		// The bells and the challenge dungeon, whose input is here.
		private static readonly int[] CHALLENGE_TYPES = { TYPE_BELL_FIELD, TYPE_BELL_STAGE, TYPE_BELL_EXEC, TYPE_CHALLENGE_AREA };

		/// <summary>
		/// The co-op lobby of a challenge stage (stage_, area_ and the team set by its opener): the
		/// list of teams asking for a partner (join one, post our own request, or go alone), or our
		/// request waiting for a partner (出発 with it, or 中止). A departure builds the field (worker
		/// mode 1) and closes with 0.
		/// </summary>
		private bool UpdateLobby()
		{
			frame_++;
			bool posted = (int)apdat_.save_.ints[TYPE_CARD_REPAINT] == 1;
			if (lobbyCoop_ != null)
			{
				lobbyCoopFrame_++;
			}
			if (thState_ == 1)
			{
				return true;
			}
			if (thState_ == 2 || thState_ == 3)
			{
				bool ok = thState_ == 2;
				thState_ = 0;
				if (!ok)
				{
					if (mode_ == 0)
					{
						formMan_.Push(this, MakeDialog(apdat_.GetHttpErrorText()));
						return Pop(-1);
					}
					return Push(apdat_.GetHttpErrorText());
				}
				return LobbyDone();
			}
			if (mode_ == 0)
			{
				if (frame_ == 1)
				{
					// The opening shows an empty list until the server's comes.
					lobbyList_ = new game.LobbyPlayer[0];
					ThreadStart(14);
				}
				else if (frame_ >= LOBBY_FADE_FRAMES)
				{
					mode_ = 1;
				}
				return true;
			}
			if (mode_ == 2)
			{
				return frame_ < LOBBY_FADE_FRAMES || Pop(-1);
			}
			if (posted)
			{
				// Left and right choose 出発 (with a partner only) or 中止.
				select2_ = (select2_ + 2 + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % 2;
				if (apdat_.IsPushSoftLabel(Command.RETURN) || canvas_.CheckKeyPulse(CTRL.A) && select2_ == 1)
				{
					ThreadStart(17);
				}
				else if (canvas_.CheckKeyPulse(CTRL.A) && lobbyCoop_ != null)
				{
					ThreadStart(1, new object[] { 0, lobbyCoop_ });
				}
				else if (lobbyCoop_ == null && frame_ % LOBBY_POLL_FRAMES == 0)
				{
					ThreadStart(19);
				}
				return true;
			}
			// The rows are the teams, then the two buttons, which left and right choose between.
			int n = lobbyList_.Length;
			ScrollControl(n + 1, 7);
			focus_ = select_ < n ? 0 : 1;
			select2_ = (select2_ + 2 + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % 2;
			if (canvas_.CheckKeyPulse(CTRL.A))
			{
				if (focus_ == 0)
				{
					ThreadStart(1, new object[] { 1, lobbyList_[select_] });
				}
				else if (select2_ == 0)
				{
					ThreadStart(16);
				}
				else
				{
					ThreadStart(1);
				}
				return true;
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				mode_ = 2;
				frame_ = 0;
			}
			return true;
		}

		/// <summary>The plan's "待合室へ" on a challenge stage: the lobby, whose departure (0) the plan ends with.</summary>
		private bool PushLobby()
		{
			dialog_ = new SubForm(TYPE_LOBBY);
			dialog_.area_ = area_;
			dialog_.stage_ = stage_;
			return Push(dialog_);
		}

		/// <summary>The end of a lobby worker's job that went well.</summary>
		private bool LobbyDone()
		{
			if (thMode_ == 14 || thMode_ == 15)
			{
				object[] res = (object[])thResult_;
				GameDataRecord[] list = (GameDataRecord[])res[0];
				lobbyList_ = new game.LobbyPlayer[list.Length];
				for (int c = 0; c < list.Length; ++c)
				{
					lobbyList_[c] = new game.LobbyPlayer(list[c]);
				}
				SetLobbyCoop((GameDataRecord)res[1]);
				select_ = 0;
				scrollValue_ = 0;
			}
			else if (thMode_ == 16)
			{
				apdat_.save_.ints[TYPE_CARD_REPAINT] = (bririlin.unity.util.SecureInt)1;
				lobbyCoop_ = null;
				frame_ = 0;
			}
			else if (thMode_ == 17)
			{
				apdat_.save_.ints[TYPE_CARD_REPAINT] = (bririlin.unity.util.SecureInt)0;
				lobbyCoop_ = null;
				ThreadStart(15);
			}
			else if (thMode_ == 18 || thMode_ == 19)
			{
				SetLobbyCoop((GameDataRecord)thResult_);
			}
			else if (thMode_ == 1)
			{
				// The request ends with the departure; the opener goes on to the field.
				apdat_.save_.ints[TYPE_CARD_REPAINT] = (bririlin.unity.util.SecureInt)0;
				return Pop(0);
			}
			return true;
		}

		private void SetLobbyCoop(GameDataRecord rec)
		{
			if (rec != null && lobbyCoop_ == null)
			{
				lobbyCoop_ = new game.LobbyPlayer(rec);
				lobbyCoopFrame_ = 0;
			}
		}

		/// <summary>
		/// The bells: the area (BELL_FIELD), the stage where the bell rings for its cost (BELL_STAGE,
		/// "実行する" on a cleared stage), its result (BELL_EXEC); the challenge dungeon's stage and
		/// start point (CHALLENGE_AREA, "次へ進む" opens the sortie's plan).
		/// </summary>
		private bool UpdateChallenge()
		{
			frame_++;
			if (type_ == TYPE_BELL_EXEC)
			{
				switch1_ = frame_ >= BELL_RESULT_FRAMES;
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					if (!switch1_)
					{
						frame_ = BELL_RESULT_FRAMES;
						return true;
					}
					return Pop(0);
				}
				return true;
			}
			if (type_ == TYPE_CHALLENGE_AREA && mode_ == 1)
			{
				if (frame_ >= CHALLENGE_TITLE_FRAMES || canvas_.CheckKeyPulse(CTRL.A))
				{
					mode_ = 0;
				}
				return true;
			}
			if (dialog_ != null)
			{
				SubForm d = dialog_;
				dialog_ = null;
				// A bell rung closes the choice of where.
				if (d.type_ != TYPE_ADVENTURE_PLAN && d.result_ == 0)
				{
					return Pop(0);
				}
				return true;
			}
			if (type_ == TYPE_BELL_FIELD)
			{
				int[] list = qlist1_[0];
				ScrollControl(list.Length, 4);
				if (list.Length > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					dialog_ = new SubForm(TYPE_BELL_STAGE);
					dialog_.area_ = apdat_.areaData_[list[select_]];
					return Push(dialog_);
				}
			}
			else
			{
				page_ = (page_ + list1_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % list1_.Length;
				StageData stage = apdat_.stageData_[list1_[page_]];
				if (type_ == TYPE_CHALLENGE_AREA)
				{
					// Up and down choose the start point.
					int points = clist2_[page_].Length;
					list3_[page_] = (list3_[page_] + points + (canvas_.CheckKeyRepeat(CTRL.DOWN) ? 1 : canvas_.CheckKeyRepeat(CTRL.UP) ? -1 : 0)) % points;
					if (canvas_.CheckKeyPulse(CTRL.A))
					{
						apdat_.challengeStage_ = stage.id_;
						apdat_.challengeStart_ = clist2_[page_][list3_[page_]][0];
						dialog_ = new SubForm(TYPE_ADVENTURE_PLAN);
						dialog_.area_ = area_;
						dialog_.stage_ = stage;
						return Push(dialog_);
					}
				}
				else if (stage.state_ == 2 && canvas_.CheckKeyPulse(CTRL.A))
				{
					if (!apdat_.CheckMoney(stage.GetBellCost()))
					{
						return Push("お金が足りません");
					}
					apdat_.SubMoney(stage.GetBellCost());
					dialog_ = new SubForm(TYPE_BELL_EXEC);
					dialog_.area_ = area_;
					dialog_.stage_ = stage;
					return Push(dialog_);
				}
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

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

		/// <summary>A table pilot (type 1) of no team: a random gender, head and job, named (and short-named) after its job; its statuses rolled as a new pilot's and raised by a level-up for each level above the first.</summary>
		private Character MakeNpc(int level)
		{
			Character npc = new Character(-1);
			npc.NewGame();
			npc.type_ = 1;
			npc.gender_ = main.Util.Random(Character.GENDERNAMES.Length);
			npc.head_ = Character.PC_HEADS[npc.gender_][main.Util.Random(Character.PC_HEADS[npc.gender_].Length)];
			npc.ChangeJob(main.Util.Random(apdat_.jobData_.Length), true);
			foreach (int status in Character.MAIN_STATUS)
			{
				npc.status_[status] = RollPcStatus();
			}
			while (npc.level_ < level)
			{
				npc.LevelUp();
			}
			npc.name_ = npc.GetJob().name_;
			npc.omit_ = npc.name_;
			return npc;
		}

		/// <summary>The other teams asking for a partner (signal_state 1) on this stage of the challenge.</summary>
		private GameDataRecord[] GetLobbyList()
		{
			system.BririlinService ser = system.BririlinService.GetInstance();
			GameDataRecord[] res = ser.ConnectGameDataSearch("t_gamedata_chal", "friendid, number, rank, s_info, t_user.name"
				, "pid=?, ban=0, is_alive=1, signal_state=?", null, "stage", stage_.stageNo_
				, stage_.stageNo_, stage_.stageNo_, LOBBY_LIST_MAX.ToString(), 0, bririlin.common.cfg.Config.PID, 1);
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
