using System;

/// <summary>A character or object shown in a room of the base.</summary>
public class RoomObject
{
	/// <summary>The room it is in: the floor's model and its index among the rooms of that model.</summary>
	public int kind_;
	public int index_;
	private data.Character chara_;
	private int flag_;

	public RoomObject(int kind, int index, data.Character chara)
	{
		kind_ = kind;
		index_ = index;
		chara_ = chara;
	}

	/// <summary>The speech bubble a visiting guest shows, or -1.</summary>
	public static int GetGuestFukidashi(int charaId)
	{
		// A guest with something to say greets; the others stay silent.
		int[][] script = main.AppData.GetInstance().characters_[charaId].execsScript_;
		return script != null && script.Length > 0 ? main.AppData.FUKIDASHI_HELLO : -1;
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
