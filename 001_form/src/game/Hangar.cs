using System;
using game.room;

/// <summary>The team's base: floors_[row][column] are its rooms.</summary>
public class Hangar
{
	public HangarFloor[][] floors_;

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

	public void Serialize(java.io.ByteArrayOutputStream bout)
	{
		throw new NotImplementedException();
	}
}
