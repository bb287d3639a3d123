using System;
using game;
using game.field;

/// <summary>A shot flying from one fighter to its targets. state_ 3 is the hit, 4 the end.</summary>
public class Bullet
{
	public const int STATE_REMOVE = 4;

	public data.BulletData data_;
	public int state_;
	public int frame_;
	public Viewport view_;
	public Fighter from_;
	public Fighter target_;
	public Fighter[] targets_;
	/// <summary>Per target, whether the shot hits it.</summary>
	public bool[] hit_;
	public bool[] critical_;
	public int[] damage_;
	public int[] attackTechnique_;
	/// <summary>Per target, the percent of the damage it takes.</summary>
	public int[] influence_;
	public int[] badEnchantRatio_;
	public int armsBonus_;
	public int attribute_;
	public Parts parts_;
	public float x_;
	public float y_;
	public float h_;
	public float baseH_;
	public float speed_;
	public float rotate_;
	public int depth_;
	/// <summary>Frames left until the hit.</summary>
	public int hitFrame_;
	public float[] hitPoint_;
	/// <summary>Per target, where it is struck: {x, y, z, depth}.</summary>
	public float[][] hitStruckOffset_;
	public float[] shockVector_;
	public bool isPlayedShotSe_;

	/// <summary>Enters <paramref name="state"/> and counts its frames from 0.</summary>
	public void ChangeState(int state)
	{
		state_ = state;
		frame_ = 0;
	}

	public bool IsTarget(Fighter fighter)
	{
		return Array.IndexOf(targets_, fighter) != -1;
	}

	public void Update()
	{
		throw new NotImplementedException();
	}

	public void Move()
	{
		throw new NotImplementedException();
	}

	public void Render(int x, int y)
	{
		throw new NotImplementedException();
	}

	/// <summary>The move of one frame of flight: {x, y, h}.</summary>
	public float[] GetMoveVector()
	{
		throw new NotImplementedException();
	}

	/// <summary>Per hit effect on <paramref name="target"/>: {effect, wait, se}, -1 for none.</summary>
	public int[][] GetHitInfo(Fighter target)
	{
		throw new NotImplementedException();
	}

	public int GetArmsCategory()
	{
		throw new NotImplementedException();
	}

	public int GetAttributeColor()
	{
		throw new NotImplementedException();
	}

	public int GetShakeScale()
	{
		throw new NotImplementedException();
	}
}
