using System;
using bririlin.unity.util;
using data;
using java.io;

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

		/// <summary>A room of the given kind, with the floor data of that id; the two slots (-1, 0) have none.</summary>
		public HangarFloor(int modelId)
		{
			modelId_ = modelId;
			data_ = modelId > 0 ? main.AppData.GetInstance().floorData_[modelId] : null;
			// The labs always have their work, idle at first.
			laboTask_ = modelId == 2 || modelId == 3 ? new LaboTask() : null;
		}

		/// <summary>Reads a room as Serialize wrote it; its planes are found among the owned planes.</summary>
		public HangarFloor(InputStream input) : this(StreamUtil.ReadInt(input))
		{
			state_ = StreamUtil.ReadInt(input);
			if (StreamUtil.ReadBoolean(input))
			{
				laboTask_ = new LaboTask(input);
			}
			int[] planes = (int[])StreamUtil.ReadArray(input, typeof(int[]), 4);
			if (planes != null)
			{
				planes_ = new Airplane[planes.Length];
				for (int i = 0; i < planes.Length; i++)
				{
					planes_[i] = main.AppData.GetInstance().SearchAirplane(planes[i]);
				}
			}
			param_ = (int[])StreamUtil.ReadArray(input, typeof(int[]), 4);
			paramL_ = (long[])StreamUtil.ReadArray(input, typeof(long[]), 8);
			buildTimeBegin_ = StreamUtil.ReadLong(input);
			buildTimeLength_ = StreamUtil.ReadLong(input);
			xi_ = StreamUtil.ReadInt(input);
		}

		public FloorData GetData()
		{
			return data_;
		}

		public string GetName()
		{
			return data_.name_;
		}

		/// <summary>The kind, state, lab work, planes (by id, -1 for an empty place) and values of the room.</summary>
		public void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, modelId_);
			StreamUtil.WriteInt(bout, state_);
			StreamUtil.WriteBoolean(bout, laboTask_ != null);
			if (laboTask_ != null)
			{
				laboTask_.Serialize(bout);
			}
			int[] planes = null;
			if (planes_ != null)
			{
				planes = new int[planes_.Length];
				for (int i = 0; i < planes_.Length; i++)
				{
					planes[i] = planes_[i] != null ? planes_[i].id_ : -1;
				}
			}
			StreamUtil.WriteArray(bout, planes, 4);
			StreamUtil.WriteArray(bout, param_, 4);
			StreamUtil.WriteArray(bout, paramL_, 8);
			StreamUtil.WriteLong(bout, buildTimeBegin_);
			StreamUtil.WriteLong(bout, buildTimeLength_);
			StreamUtil.WriteInt(bout, xi_);
		}

		/// <summary>Where the worker stands for lab work of the given type (-1 idle).</summary>
		public int[] GetWorkerOffset(int laboType)
		{
			return WORKER_OFFSETS[laboType + 1];
		}

		// {x, y, lift} from the room's bottom left, by lab work type + 1: idle by the door, working at the bench.
		private static readonly int[][] WORKER_OFFSETS = {
			new int[] { 45, -2, 0 }, new int[] { 70, -2, 0 }, new int[] { 90, -2, 4 },
			new int[] { 45, -2, 0 }, new int[] { 70, -2, 0 }, new int[] { 90, -2, 0 },
		};
	}
}
