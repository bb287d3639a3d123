using System;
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

		/// <summary>Writes the event's state for a challenge save.</summary>
		public void SaveChallenge(ByteArrayOutputStream bout)
		{
			throw new NotImplementedException();
		}
	}
}
