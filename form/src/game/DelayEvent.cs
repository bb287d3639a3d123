using bririlin.unity.util;
using java.io;

namespace game
{
	/// <summary>An event waiting to run later, kept in the save: the rest of a script from line_, at time_.</summary>
	public class DelayEvent
	{
		/// <summary>The script's owner as AppData.GetDelayId gives it.</summary>
		public int delayId_;
		public int line_;
		public string args_;
		public int[] argi_;
		/// <summary>The time (AppData.GetTimeMillis) at which it runs.</summary>
		public long time_;

		/// <summary>Reads back what Serialize wrote.</summary>
		public DelayEvent(InputStream bin)
		{
			delayId_ = StreamUtil.ReadInt(bin);
			line_ = StreamUtil.ReadInt(bin);
			args_ = StreamUtil.ReadString(bin);
			argi_ = (int[])StreamUtil.ReadArray(bin, typeof(int[]), 4);
			time_ = StreamUtil.ReadLong(bin);
		}

		public void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, delayId_);
			StreamUtil.WriteInt(bout, line_);
			StreamUtil.WriteString(bout, args_);
			StreamUtil.WriteArray(bout, argi_, 4);
			StreamUtil.WriteLong(bout, time_);
		}
	}
}
