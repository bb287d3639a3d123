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
			throw new NotImplementedException();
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
