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

	/// <summary>The move of one frame, set when the shot is made.</summary>
	public float[] move_ = new float[3];

	public void Update()
	{
		if (state_ != 3)
		{
			frame_++;
		}
	}

	/// <summary>A flying shot (state 1) moves one step; a piercing one flies on after its hit.</summary>
	public void Move()
	{
		if (state_ == 1)
		{
			x_ += move_[0];
			y_ += move_[1];
			h_ += move_[2];
		}
	}

	public void Render(int x, int y)
	{
		if (state_ == 1)
		{
			main.AppData.GetInstance().InsertGameObject(0, 1, -1, depth_, -1, 0, x + x_ - 2, y + y_ - h_ - 1, GetAttributeColor(), 4, 2);
		}
	}

	/// <summary>The move of one frame of flight: {x, y, h}.</summary>
	public float[] GetMoveVector()
	{
		return move_;
	}

	/// <summary>Per hit effect on <paramref name="target"/>: {effect, wait, se}, -1 for none.</summary>
	public int[][] GetHitInfo(Fighter target)
	{
		// One spark (effect 0) at once, with the hit sound 9.
		return new int[][] { new int[] { 0, 0, 9 } };
	}

	public int GetArmsCategory()
	{
		return parts_ != null ? parts_.GetCategoryId() : -1;
	}

	public int GetAttributeColor()
	{
		return attribute_ == 1 ? bririlin.unity.ui.Graphics.GetColorOfRGB(255, 120, 40) : attribute_ == 2 ? bririlin.unity.ui.Graphics.GetColorOfRGB(120, 200, 255) : bririlin.unity.ui.Graphics.GetColorOfRGB(255, 255, 160);
	}

	/// <summary>A critical shakes twice as hard.</summary>
	public int GetShakeScale()
	{
		return Array.IndexOf(critical_, true) != -1 ? 2 : 1;
	}
}
