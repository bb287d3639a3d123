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
			throw new NotImplementedException();
		}

		public string GetAcquireTermsText()
		{
			throw new NotImplementedException();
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
