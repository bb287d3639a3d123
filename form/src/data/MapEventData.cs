using bririlin.unity.util;
using java.io;

namespace data
{
	/// <summary>An event placed on a stage map, with the scripts it runs.</summary>
	public class MapEventData : BaseData
	{
		public int type_;
		public int chara_ = -1;
		public int item_ = -1;
		public int itemNum_;
		public int[][] execsScript_;
		public int[][] successScript_;
		public int[][] failureScript_;
		public int[][] battleScript_;
		public int[][] winScript_;
		public int[][] loseScript_;

		/// <summary>Writes the event's state for a challenge save: its id (which the reader reads before LoadChallenge) and state.</summary>
		public void SaveChallenge(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, id_);
			StreamUtil.WriteInt(bout, state_);
		}

		public void LoadChallenge(InputStream input)
		{
			state_ = StreamUtil.ReadInt(input);
		}
	}
}
