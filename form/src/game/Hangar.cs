using System;
using bririlin.unity.util;
using game.room;
using java.io;

/// <summary>The team's base: floors_[row][column] are its rooms.</summary>
public class Hangar
{
	public HangarFloor[][] floors_;

	public Hangar()
	{
	}

	/// <summary>Reads the rooms as Serialize wrote them; the planes must be read before.</summary>
	public Hangar(InputStream input)
	{
		floors_ = new HangarFloor[StreamUtil.ReadInt(input)][];
		for (int i = 0; i < floors_.Length; i++)
		{
			floors_[i] = new HangarFloor[StreamUtil.ReadInt(input)];
			for (int j = 0; j < floors_[i].Length; j++)
			{
				if (StreamUtil.ReadBoolean(input))
				{
					floors_[i][j] = new HangarFloor(input);
				}
			}
		}
	}

	// An expansion costs this much for each room the hangar has.
	private const long EXPAND_COST_PER_ROOM = 1000L;

	/// <summary>Builds the room of floor data <paramref name="floorId"/> on floor (null: the first slot to build on), at once when <paramref name="immediate"/>; returns the new room.</summary>
	public HangarFloor BuildFloor(int floorId, HangarFloor floor, bool immediate, int direction)
	{
		HangarFloor room = new HangarFloor(floorId);
		if (!immediate)
		{
			room.state_ = 1;
			room.buildTimeBegin_ = main.AppData.GetTimeMillis();
			room.buildTimeLength_ = room.GetData().GetBuildTimeLength(0);
		}
		if (floorId == 1)
		{
			room.planes_ = new game.Airplane[1];
		}
		if (floorId == 6 || floorId == 7)
		{
			room.param_ = new int[] { -1 };
			room.paramL_ = new long[] { main.AppData.GetTimeMillis() };
		}
		int[] at = floor != null ? Find(floor) : Find(0);
		if (at != null)
		{
			room.xi_ = floors_[at[0]][at[1]].xi_;
			floors_[at[0]][at[1]] = room;
			return room;
		}
		// With no slot free, the room gets a row of its own, at the bottom for DIRECTION_DOWN.
		HangarFloor[][] floors = new HangarFloor[floors_.Length + 1][];
		int offset = direction == AppDefine.DIRECTION_DOWN ? 1 : 0;
		Array.Copy(floors_, 0, floors, offset, floors_.Length);
		floors[direction == AppDefine.DIRECTION_DOWN ? 0 : floors_.Length] = new HangarFloor[] { room };
		floors_ = floors;
		return room;
	}

	/// <summary>The expansion slot becomes a slot to build on, and a new expansion slot gets a row above.</summary>
	public void ExpandFloor()
	{
		int[] at = Find(-1);
		HangarFloor[][] floors = new HangarFloor[floors_.Length + 1][];
		Array.Copy(floors_, floors, floors_.Length);
		floors[floors_.Length] = new HangarFloor[] { new HangarFloor(at != null ? -1 : 0) };
		if (at != null)
		{
			floors[at[0]][at[1]] = new HangarFloor(0);
		}
		floors_ = floors;
	}

	public long GetExpandCost()
	{
		int num = 0;
		foreach (HangarFloor[] row in floors_)
		{
			foreach (HangarFloor floor in row)
			{
				if (floor != null)
				{
					num++;
				}
			}
		}
		return EXPAND_COST_PER_ROOM * num;
	}

	/// <summary>The rooms under construction whose time has passed are built; returns them.</summary>
	public java.util.Vector FinishBuild()
	{
		java.util.Vector built = new java.util.Vector();
		long now = main.AppData.GetTimeMillis();
		foreach (HangarFloor[] row in floors_)
		{
			foreach (HangarFloor floor in row)
			{
				if (floor != null && floor.state_ == 1 && now - floor.buildTimeBegin_ >= floor.buildTimeLength_)
				{
					floor.state_ = 0;
					built.AddElement(floor);
				}
			}
		}
		return built;
	}

	// {row, column} of the first room of modelId, or null.
	private int[] Find(int modelId)
	{
		for (int i = 0; i < floors_.Length; i++)
		{
			for (int j = 0; j < floors_[i].Length; j++)
			{
				if (floors_[i][j] != null && floors_[i][j].modelId_ == modelId)
				{
					return new int[] { i, j };
				}
			}
		}
		return null;
	}

	private int[] Find(HangarFloor floor)
	{
		for (int i = 0; i < floors_.Length; i++)
		{
			int j = Array.IndexOf(floors_[i], floor);
			if (j != -1)
			{
				return new int[] { i, j };
			}
		}
		return null;
	}

	/// <summary>The number of rooms of <paramref name="modelId"/>; with <paramref name="built"/>, only those not under construction.</summary>
	public int GetFloorNum(int modelId, bool built)
	{
		int num = 0;
		foreach (HangarFloor[] row in floors_)
		{
			foreach (HangarFloor floor in row)
			{
				if (floor != null && floor.modelId_ == modelId && (!built || floor.state_ == 0))
				{
					num++;
				}
			}
		}
		return num;
	}

	/// <summary>The first built room of <paramref name="modelId"/> whose lab is idle, or null.</summary>
	public HangarFloor GetIdleFloor(int modelId)
	{
		foreach (HangarFloor[] row in floors_)
		{
			foreach (HangarFloor floor in row)
			{
				if (IsIdle(floor, modelId))
				{
					return floor;
				}
			}
		}
		return null;
	}

	public int GetIdleFloors(int modelId)
	{
		int num = 0;
		foreach (HangarFloor[] row in floors_)
		{
			foreach (HangarFloor floor in row)
			{
				if (IsIdle(floor, modelId))
				{
					num++;
				}
			}
		}
		return num;
	}

	private static bool IsIdle(HangarFloor floor, int modelId)
	{
		return floor != null && floor.modelId_ == modelId && floor.state_ == 0 && floor.laboTask_ != null && floor.laboTask_.type_ == -1;
	}

	public void Serialize(ByteArrayOutputStream bout)
	{
		StreamUtil.WriteInt(bout, floors_.Length);
		foreach (HangarFloor[] row in floors_)
		{
			StreamUtil.WriteInt(bout, row.Length);
			foreach (HangarFloor floor in row)
			{
				StreamUtil.WriteBoolean(bout, floor != null);
				if (floor != null)
				{
					floor.Serialize(bout);
				}
			}
		}
	}
}
