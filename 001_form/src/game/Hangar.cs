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

	/// <summary>Builds the room of floor data <paramref name="floorId"/>, at once when <paramref name="immediate"/>.</summary>
	public void BuildFloor(int floorId, HangarFloor floor, bool immediate, int direction)
	{
		throw new NotImplementedException();
	}

	public void ExpandFloor()
	{
		throw new NotImplementedException();
	}

	public long GetExpandCost()
	{
		throw new NotImplementedException();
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
