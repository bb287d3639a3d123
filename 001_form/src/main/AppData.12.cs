using data;

namespace main
{
	public partial class AppData
	{
		/// <summary>The stamina limit at the team's rank.</summary>
		public int GetStaminaMax()
		{
			return GetStaminaMax((int)save_.ints[EnumISave.STAR_RANK.num_]);
		}

		/// <summary>The stamina limit at a rank: 20, and 2 more a rank.</summary>
		public int GetStaminaMax(int rank)
		{
			return 20 + rank * 2;
		}

		/// <summary>The rank points to the next rank: 100 a rank reached.</summary>
		public int GetNextRankPoint()
		{
			return ((int)save_.ints[EnumISave.STAR_RANK.num_] + 1) * 100;
		}

		/// <summary>The tools a sortie carries at most.</summary>
		public int GetAdvInventoryMax()
		{
			return ADV_INVENTORY_SLOTS;
		}

		/// <summary>The play points: a point for each percent explored of every stage and 100 a goal reached.</summary>
		public long GetPlayPoint()
		{
			long point = 0;
			foreach (StageData stage in stageData_)
			{
				if (stage != null)
				{
					point += stage.achieveRatio_ / 100 + stage.clearCnt_ * 100L;
				}
			}
			return point;
		}
	}
}
