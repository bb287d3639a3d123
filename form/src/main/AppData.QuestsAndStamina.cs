using bririlin.unity.util;
using data;
using game;
using form;

namespace main
{
	public partial class AppData
	{
		// The quests a team can have taken at once.
		public const int ACCEPT_QUEST_MAX = 3;

		/// <summary>The quest of the id on the board or taken; null when there is none.</summary>
		public Quest GetQuest(int id)
		{
			for (int i = 0; i < questList_.Size(); i++)
			{
				Quest quest = (Quest)questList_.ElementAt(i);
				if (quest.id_ == id)
				{
					return quest;
				}
			}
			return null;
		}

		public int GetAcceptQuestMax()
		{
			return ACCEPT_QUEST_MAX;
		}

		/// <summary>The quests taken and not yet done (state 1, or 2 while a fund runs).</summary>
		public int GetAcceptQuestNum()
		{
			int num = 0;
			for (int i = 0; i < questList_.Size(); i++)
			{
				Quest quest = (Quest)questList_.ElementAt(i);
				if (quest.state_ == 1 || quest.state_ == 2)
				{
					num++;
				}
			}
			return num;
		}

		// The technology whose levels lower the skills' costs, and what each level takes off (percent).
		public const int TECHNOLOGY_SKILL = 2;
		private const int SKILL_POINT_RATIO_PER_LEVEL = 10;

		/// <summary>The percent of its points a skill costs: 100, less a tenth for each level of the skill technology.</summary>
		public int GetReviseSkillPointRatio()
		{
			return 100 - technologyData_[TECHNOLOGY_SKILL].level_ * SKILL_POINT_RATIO_PER_LEVEL;
		}

		public int GetStaminaMax()
		{
			return GetStaminaMax(save_.ints[24]);
		}

		// Ten stamina, and two more each team rank.
		public int GetStaminaMax(int rank)
		{
			return 10 + rank * 2;
		}

		// One stamina comes back a minute.
		public const long STAMINA_RECOVER_MILLIS = 60000L;
		// The event of the runway's repair (opcode 17: the stamina full, the time recorded).
		public const int EVENT_RUNWAY_REPAIR = 600;
		// The events of the stages' clears, by stage id.
		public const int EVENT_STAGE_CLEAR = 700;

		/// <summary>
		/// Stamina comes back one each STAMINA_RECOVER_MILLIS from the time recorded in lngs[3]; the
		/// last one is the runway's repair. Full, the recorded time is now.
		/// </summary>
		public void UpdateStamina()
		{
			long now = GetTimeMillis();
			int lack = GetStaminaMax() - (int)save_.ints[25];
			long n = (now - (long)save_.lngs[3]) / STAMINA_RECOVER_MILLIS;
			if (lack <= 0)
			{
				save_.lngs[3] = (SecureLong)now;
			}
			else if (n >= lack)
			{
				ExecEvent(EVENT_RUNWAY_REPAIR);
			}
			else if (n > 0)
			{
				AddStamina((int)n);
				save_.lngs[3] = (SecureLong)((long)save_.lngs[3] + n * STAMINA_RECOVER_MILLIS);
			}
		}

		/// <summary>The pupil at hand (its id in the save), or null.</summary>
		public Character GetPupil()
		{
			int id = save_.ints[SubForm.TYPE_TOWN];
			return id == -1 ? null : characters_[id];
		}

		/// <summary>The pupil of the number, or null.</summary>
		public Character GetPupil(int number)
		{
			for (int i = 0; i < pupilList_.Size(); i++)
			{
				Character chara = (Character)pupilList_.ElementAt(i);
				if (chara.pupilNumber_ == number)
				{
					return chara;
				}
			}
			return null;
		}

		/// <summary>The character joins the team's members, ready to fly (state 2, as the sortie reads it).</summary>
		public void Employ(Character chara)
		{
			if (!members_.Contains(chara))
			{
				members_.AddElement(chara);
			}
			chara.ChangeState(2);
		}
	}
}
