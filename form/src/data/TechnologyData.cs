using bririlin.unity.util;
using java.io;

namespace data
{
	/// <summary>A technology; levelups_[level] is the item id and count its next level needs.</summary>
	public class TechnologyData : BaseData
	{
		public int icon_;
		public int level_;
		public int[][] levelups_;

		public override void Serialize(ByteArrayOutputStream bout)
		{
			base.Serialize(bout);
			StreamUtil.WriteInt(bout, level_);
		}

		public override void Deserialize(InputStream input)
		{
			base.Deserialize(input);
			level_ = StreamUtil.ReadInt(input);
		}
	}
}
