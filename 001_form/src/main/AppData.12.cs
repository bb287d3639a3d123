using data;

namespace main
{
	public partial class AppData
	{
		/// <summary>The rank points to the next rank: 100 a rank reached.</summary>
		public int GetNextRankPoint()
		{
			return ((int)save_.ints[EnumISave.STAR_RANK.num_] + 1) * 100;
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
