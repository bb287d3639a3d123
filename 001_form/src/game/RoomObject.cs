using System;

/// <summary>A character or object shown in a room of the base.</summary>
public class RoomObject
{
	private data.Character chara_;
	private int flag_;

	/// <summary>The speech bubble a visiting guest shows, or -1.</summary>
	public static int GetGuestFukidashi(int charaId)
	{
		throw new NotImplementedException();
	}

	public data.Character GetChara()
	{
		return chara_;
	}

	public void FlagOn(int flag)
	{
		flag_ |= flag;
	}
}
