using System;
using bririlin.unity.util;
using java.io;

namespace data
{
	/// <summary>A room kind that can be built in the hangar.</summary>
	public class FloorData : BaseData
	{
		public int seb_;
		public bool unique_;
		public int haveNum_;
		public long buildCost_;
		/// <summary>The resident who stays in the room (-1 none).</summary>
		public int resident_ = -1;

		// A room takes a minute for each 100 of its cost; each medal takes LaboTask.MEDAL_TIME off (a tool's use too).
		private const long BUILD_TIME_PER_COST = 600L;

		public bool IsUnique()
		{
			return unique_;
		}

		public long GetBuildCost()
		{
			return buildCost_;
		}

		/// <summary>The build time, shortened by the given number of medals.</summary>
		public long GetBuildTimeLength(int medals)
		{
			return Math.Max(0L, buildCost_ * BUILD_TIME_PER_COST - medals * game.room.LaboTask.MEDAL_TIME);
		}

		public override void Serialize(ByteArrayOutputStream bout)
		{
			base.Serialize(bout);
			StreamUtil.WriteInt(bout, haveNum_);
		}

		public override void Deserialize(InputStream input)
		{
			base.Deserialize(input);
			haveNum_ = StreamUtil.ReadInt(input);
		}
	}
}
