using data;
using game;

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

		/// <summary>The percent of its points a skill costs; 100 until research lowers it.</summary>
		public int GetReviseSkillPointRatio()
		{
			return 100;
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
	}
}
