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
			// Five levels an area after the first, one a stage number and one a bell rung.
			return (GetArea().number_ - 1) * 5 + stageNo_ + bellUseNum_;
		}

		/// <summary>The stage's casket info; [3] is the number of caskets.</summary>
		public int[] GetCasketInfo()
		{
			// {opened, still closed, 0, all}: the caskets are the map events of type 0 on the map.
			int[] info = new int[4];
			foreach (int[][] row in mapchips_)
			{
				foreach (int[] chip in row)
				{
					if (chip[2] >= 100 && main.AppData.GetInstance().mapEventData_[chip[2] - 100].type_ == 0)
					{
						info[main.AppData.GetInstance().mapEventData_[chip[2] - 100].state_ == 2 ? 0 : 1]++;
						info[3]++;
					}
				}
			}
			return info;
		}

		public int GetStaminaCost()
		{
			// Stamina: 4, and one a level.
			return 4 + GetLevel();
		}

		public long GetDepartCost()
		{
			// The departure fee: 100 a level.
			return GetLevel() * 100L;
		}

		public long GetBellCost()
		{
			// The bell's fee: 50 a level.
			return GetLevel() * 50L;
		}

		public long GetPrizeGold()
		{
			// The goal's prize money: 500 a level.
			return GetLevel() * 500L;
		}

		public int GetPrizeRankPoint()
		{
			// The goal's rank points: 10 a level.
			return GetLevel() * 10;
		}

		public int GetClearBonusRatio(int turn)
		{
			// Percent of the prize: 100, plus up to 100 more for the turns left of the time limit.
			return 100 + Math.Max(timeLimit_ - turn, 0) * 100 / Math.Max(timeLimit_, 1);
		}

		public int CalcAchieveRatio()
		{
			// The explored share of the ground cells, in hundredths of a percent; it never goes down.
			int ground = 0;
			int seen = 0;
			for (int y = 0; y < mapchips_.Length; y++)
			{
				for (int x = 0; x < mapchips_[y].Length; x++)
				{
					if (mapchips_[y][x][1] != -1)
					{
						ground++;
						seen += visibleMapChips_[y][x] > 0 ? 1 : 0;
					}
				}
			}
			return Math.Max(ground == 0 ? 0 : seen * 10000 / ground, achieveRatio_);
		}

		public int[][][] GetMap()
		{
			return mapchips_;
		}

		public void UpdateMap()
		{
			// The explored cells follow the map's size; a new stage has explored none.
			if (visibleMapChips_ == null || visibleMapChips_.Length != mapchips_.Length)
			{
				visibleMapChips_ = new int[mapchips_.Length][];
				for (int y = 0; y < mapchips_.Length; y++)
				{
					visibleMapChips_[y] = new int[mapchips_[y].Length];
				}
			}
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
