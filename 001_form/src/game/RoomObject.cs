using System;

/// <summary>A character or object shown in a room of the base.</summary>
public class RoomObject
{
	private data.Character chara_;
	private int flag_;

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
