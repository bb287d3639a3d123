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

		/// <summary>The character joins the team's members.</summary>
		public void Employ(Character chara)
		{
			if (!members_.Contains(chara))
			{
				members_.AddElement(chara);
			}
		}
	}
}
