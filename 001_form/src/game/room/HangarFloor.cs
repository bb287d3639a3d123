using System;
using data;

namespace game.room
{
	/// <summary>
	/// A room of the hangar. modelId_ is what it is: -1 a slot for expanding, 0 a slot for building,
	/// 1 a hangar for planes, 2 and 3 labs, 6 and 7 crop rooms. state_ 1 is under construction.
	/// </summary>
	public class HangarFloor
	{
		public int modelId_ = -1;
		public int state_;
		public LaboTask laboTask_;
		public Airplane[] planes_;
		public int[] param_;
		public long[] paramL_;
		public long buildTimeBegin_;
		public long buildTimeLength_;
		/// <summary>The frame of the room's sprite.</summary>
		public int xi_;
		private FloorData data_;

		public FloorData GetData()
		{
			return data_;
		}

		public string GetName()
		{
			return data_.name_;
		}

		/// <summary>Where the worker stands for lab work of the given type (-1 idle).</summary>
		public int[] GetWorkerOffset(int laboType)
		{
			throw new NotImplementedException();
		}
	}
}
