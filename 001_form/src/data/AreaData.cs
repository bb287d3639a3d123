using System;

namespace data
{
	/// <summary>An exploration area: a row of stages on one landform.</summary>
	public class AreaData : BaseData
	{
		// Filled from the data files.
		public static string[] LANDFORMNAMES;

		public int type_;
		public int number_;
		public int baseLandform_;
		public int[] stages_;

		/// <summary>Areas of type 1 are the challenge areas; type 0 are the free ones.</summary>
		public bool IsChallenge()
		{
			return type_ == 1;
		}

		/// <summary>Makes the challenge stage at the given index past the area's fixed stages.</summary>
		public void MakeChallengeStage(int index)
		{
			throw new NotImplementedException();
		}

		public TownData GetTown()
		{
			foreach (TownData town in main.AppData.GetInstance().townData_)
			{
				if (town != null && town.GetField() == this)
				{
					return town;
				}
			}
			return null;
		}
	}
}
