using System;
using game;

/// <summary>An animated effect drawn on the battle field.</summary>
public class Effect
{
	/// <summary>A short-lived battle event; it is dropped after its third update.</summary>
	public class Event
	{
		public int frame_;
	}

	/// <summary>Frames before the effect starts.</summary>
	public int wait_;
	/// <summary>What caused the effect, such as the skill.</summary>
	public object arg_;
	/// <summary>The fighter the effect is attached to, or null.</summary>
	public Fighter fighter_;

	public void Move(int x, int y, int z, int h)
	{
		throw new NotImplementedException();
	}
}
