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
			// The new stage takes the map and attribute of the area's last fixed stage, one stage number on.
			main.AppData apdat = main.AppData.GetInstance();
			StageData last = apdat.stageData_[stages_[stages_.Length - 1]];
			StageData stage = new StageData();
			stage.id_ = apdat.stageData_.Length;
			stage.name_ = name_ + " " + (index + 1);
			stage.area_ = id_;
			stage.stageNo_ = index;
			stage.attribute_ = last.attribute_;
			stage.timeLimit_ = last.timeLimit_;
			stage.mapchips_ = last.mapchips_;
			stage.visibleMapChips_ = java.util.JTool.MakeArray<int[][]>(last.visibleMapChips_.Length, last.visibleMapChips_[0].Length);
			stage.fieldDropItems_ = new java.util.Vector();
			stage.state_ = 1;
			StageData[] table = new StageData[stage.id_ + 1];
			Array.Copy(apdat.stageData_, table, stage.id_);
			table[stage.id_] = stage;
			apdat.stageData_ = table;
			int[] stages = new int[index + 1];
			Array.Copy(stages_, stages, Math.Min(stages_.Length, index));
			for (int i = stages_.Length; i <= index; i++)
			{
				stages[i] = stage.id_;
			}
			stages_ = stages;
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
