using System;
using bririlin.unity.util;
using java.io;

namespace data
{
	/// <summary>A medal (decoration) with ranks the player earns one by one.</summary>
	public class DecorationData : BaseData
	{
		public int sort_;
		public string[] rankNames_;
		public long[] acquireValues_;
		public int acquireRank_;
		public long[] acquireDate_;
		public bool acquireOk_;

		/// <summary>The name of a rank; rank 0 (none earned) is the plain name.</summary>
		public string GetName(int rank)
		{
			return rank <= 0 ? name_ : rankNames_[rank - 1];
		}

		public int GetRankMax()
		{
			return acquireValues_.Length;
		}

		public bool CheckAcquire(int rank)
		{
			return acquireRank_ >= rank;
		}

		public bool CheckRankMax()
		{
			return acquireRank_ >= GetRankMax();
		}

		/// <summary>The player's current value and the goal of the next rank.</summary>
		public long[] GetAcquireValue()
		{
			main.AppData apdat = main.AppData.GetInstance();
			long value = 0;
			// Medal 0 counts the stages cleared, medal 1 the photos taken (their explain_ texts).
			if (id_ == 0)
			{
				foreach (StageData stage in apdat.stageData_)
				{
					value += stage == null ? 0 : stage.clearCnt_;
				}
			}
			else if (id_ == 1)
			{
				foreach (CreatureData creature in apdat.creatureData_)
				{
					value += creature == null ? 0 : creature.photoCount_;
				}
			}
			return new long[] { value, acquireValues_[Math.Min(acquireRank_, GetRankMax() - 1)] };
		}

		/// <summary>What the next rank asks: the counted thing and its goal.</summary>
		public string GetAcquireTermsText()
		{
			return explain_ + "が" + GetAcquireValue()[1] + "以上";
		}

		public override void Serialize(ByteArrayOutputStream bout)
		{
			base.Serialize(bout);
			StreamUtil.WriteInt(bout, acquireRank_);
			StreamUtil.WriteArray(bout, acquireDate_, 8);
			StreamUtil.WriteBoolean(bout, acquireOk_);
		}

		public override void Deserialize(InputStream input)
		{
			base.Deserialize(input);
			acquireRank_ = StreamUtil.ReadInt(input);
			acquireDate_ = ReadLongs(input);
			acquireOk_ = ReadBoolean(input);
		}
	}
}
