using game;

namespace main
{
	public partial class AppData
	{
		// Work times in milliseconds: an improvement takes this per slot changed, a reinforcement this per slot filled.
		private const long IMPROVE_TIME_PER_SLOT = 60 * 1000;
		private const long REINFORCE_TIME_PER_SLOT = 60 * 1000;
		// Merge experience per level of the material, plus one level.
		private const int COMPOSE_EXP_PER_LEVEL = 50;

		/// <summary>The time to go from the plane's equipment to the layout items (a part a slot); none when they agree.</summary>
		public long GetAirplaneImproveTime(Airplane plane, java.util.Vector items)
		{
			long time = 0;
			for (int i = 0; i < plane.parts_[0].Length; i++)
			{
				if (plane.parts_[0][i] != (i < items.Size() ? items.ElementAt(i) : null))
				{
					time += IMPROVE_TIME_PER_SLOT;
				}
			}
			return time;
		}

		/// <summary>slots[i][0] is the item queued in slot i (-1 none).</summary>
		public long GetPartsReinforceTime(Parts parts, int[][] slots)
		{
			long time = 0;
			foreach (int[] slot in slots)
			{
				if (slot != null && slot[0] != -1)
				{
					time += REINFORCE_TIME_PER_SLOT;
				}
			}
			return time;
		}

		/// <summary>An empty material slot (null) gives none.</summary>
		public int GetComposeExp(DataPack pack)
		{
			if (pack == null)
			{
				return 0;
			}
			int level = pack.GetPlane() != null ? pack.GetPlane().level_ : pack.GetParts() != null ? pack.GetParts().level_ : 0;
			return COMPOSE_EXP_PER_LEVEL * (level + 1);
		}
	}
}
