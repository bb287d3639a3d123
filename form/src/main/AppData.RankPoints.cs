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

		/// <summary>The play points: the points of every row of GetPlayPointDetails.</summary>
		public long GetPlayPoint()
		{
			long point = 0;
			foreach (long[] row in GetPlayPointDetails())
			{
				point += row[1];
			}
			return point;
		}
	}
}
