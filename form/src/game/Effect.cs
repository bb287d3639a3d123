using System;
using game;
using game.field;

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
	public Viewport view_;
	/// <summary>The resEffect_ sheet; -1 for a text effect.</summary>
	public int effect_ = -1;
	/// <summary>A shown number or word, such as the damage.</summary>
	public string text_;
	public int color_;
	public int frame_;
	public int life_ = 16;
	public int x_;
	public int y_;
	public int z_;
	public int h_;
	public int dx_;
	public int dy_;

	public void Move(int x, int y, int z, int h)
	{
		x_ += x;
		y_ += y;
		z_ += z;
	}
}
