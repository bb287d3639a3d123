using System;
using bririlin.unity.util;
using java.io;
using java.util;

namespace data
{
	/// <summary>A stage of an area: its map, prizes and the player's record on it.</summary>
	public class StageData : BaseData
	{
		public int area_;
		public int stageNo_;
		public int attribute_;
		public int timeLimit_;
		public int[][][] mapchips_;
		public int[][] visibleMapChips_;
		public Vector fieldDropItems_;
		public int firstPrizeItem_ = -1;
		public int firstPrizeItemNum_;
		public int achievePrizeItem_ = -1;
		public int achievePrizeItemNum_;

		/// <summary>Achievement in hundredths of a percent; 10000 is complete.</summary>
		public int achieveRatio_;
		public bool acquireFirstPrize_;
		public bool acquireAchievePrize_;
		public int highscoreTurn_ = -1;
		public int clearCnt_;
		public int tryCnt_;
		public int bellUseNum_;

		public AreaData GetArea()
		{
			return main.AppData.GetInstance().areaData_[area_];
		}

		public TownData GetTown()
		{
			foreach (TownData town in main.AppData.GetInstance().townData_)
			{
				if (town != null && town.GetStage() == this)
				{
					return town;
				}
			}
			return null;
		}

		public bool IsChallenge()
		{
			return GetArea().IsChallenge();
		}

		public int GetAttribute()
		{
			return attribute_;
		}

		/// <summary>Rings a bell on the stage, which raises its level and its caskets.</summary>
		public void UseBell()
		{
			bellUseNum_++;
		}

		public int GetLevel()
		{
			throw new NotImplementedException();
		}

		/// <summary>The stage's casket info; [3] is the number of caskets.</summary>
		public int[] GetCasketInfo()
		{
			throw new NotImplementedException();
		}

		public int GetStaminaCost()
		{
			throw new NotImplementedException();
		}

		public long GetDepartCost()
		{
			throw new NotImplementedException();
		}

		public long GetBellCost()
		{
			throw new NotImplementedException();
		}

		public long GetPrizeGold()
		{
			throw new NotImplementedException();
		}

		public int GetPrizeRankPoint()
		{
			throw new NotImplementedException();
		}

		public int GetClearBonusRatio(int turn)
		{
			throw new NotImplementedException();
		}

		public int CalcAchieveRatio()
		{
			throw new NotImplementedException();
		}

		public int[][][] GetMap()
		{
			throw new NotImplementedException();
		}

		public void UpdateMap()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Writes the stage's state for a challenge save: its id (which the reader reads before
		/// LoadChallenge), state, the map explored, the items lying on it and its counts.
		/// </summary>
		public void SaveChallenge(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, id_);
			StreamUtil.WriteInt(bout, state_);
			StreamUtil.WriteArray(bout, visibleMapChips_, 4);
			StreamUtil.WriteInt(bout, fieldDropItems_ == null ? -1 : fieldDropItems_.Size());
			for (int i = 0; fieldDropItems_ != null && i < fieldDropItems_.Size(); i++)
			{
				((game.DataPack)fieldDropItems_.ElementAt(i)).Serialize(bout);
			}
			StreamUtil.WriteInt(bout, bellUseNum_);
			StreamUtil.WriteInt(bout, tryCnt_);
			StreamUtil.WriteInt(bout, clearCnt_);
		}

		/// <summary>Reads what SaveChallenge wrote after the id.</summary>
		public void LoadChallenge(InputStream input)
		{
			state_ = StreamUtil.ReadInt(input);
			visibleMapChips_ = (int[][])StreamUtil.ReadArray(input, typeof(int[][]), 4);
			int n = StreamUtil.ReadInt(input);
			fieldDropItems_ = n == -1 ? null : new Vector();
			for (int i = 0; i < n; i++)
			{
				fieldDropItems_.AddElement(new game.DataPack(input));
			}
			bellUseNum_ = StreamUtil.ReadInt(input);
			tryCnt_ = StreamUtil.ReadInt(input);
			clearCnt_ = StreamUtil.ReadInt(input);
		}

		public override void Serialize(ByteArrayOutputStream bout)
		{
			base.Serialize(bout);
			StreamUtil.WriteInt(bout, achieveRatio_);
			StreamUtil.WriteBoolean(bout, acquireFirstPrize_);
			StreamUtil.WriteBoolean(bout, acquireAchievePrize_);
			StreamUtil.WriteInt(bout, highscoreTurn_);
			StreamUtil.WriteInt(bout, clearCnt_);
			StreamUtil.WriteInt(bout, tryCnt_);
			StreamUtil.WriteInt(bout, bellUseNum_);
			StreamUtil.WriteArray(bout, visibleMapChips_, 4);
		}

		public override void Deserialize(InputStream input)
		{
			base.Deserialize(input);
			achieveRatio_ = StreamUtil.ReadInt(input);
			acquireFirstPrize_ = ReadBoolean(input);
			acquireAchievePrize_ = ReadBoolean(input);
			highscoreTurn_ = StreamUtil.ReadInt(input);
			clearCnt_ = StreamUtil.ReadInt(input);
			tryCnt_ = StreamUtil.ReadInt(input);
			bellUseNum_ = StreamUtil.ReadInt(input);
			int rows = StreamUtil.ReadInt(input);
			visibleMapChips_ = rows == -1 ? null : new int[rows][];
			for (int i = 0; i < rows; i++)
			{
				visibleMapChips_[i] = ReadInts(input);
			}
		}
	}
}
