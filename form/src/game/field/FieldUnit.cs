using System;

namespace game.field
{
	/// <summary>A fighter as a member of a group on the field and in battle.</summary>
	public class FieldUnit
	{
		public const int PLANE_FIGHTER = 1;

		/// <summary>2 is a creature; other types are planes.</summary>
		public int type_;
		public Fighter fighter_;
		/// <summary>The figure that stands for the unit on the field map.</summary>
		public Fighter token_;
		public FieldGroup group_;
		public int area_;
		public int frame_;
		/// <summary>Battle records: 0 hits, 1 misses, 2 criticals, 3 hits taken, 4 evasions,
		/// 5 actions, 7 damage dealt, 8 shoot-downs.</summary>
		public int[] records_ = new int[9];
		public int accumulatedDamage_;
		public int acquireExp_;
		/// <summary>Uses left per skill id.</summary>
		public int[] skillUseNum_;
		private int fukidashi_ = -1;
		private int fukidashiFrame_;

		public void Init(int type, Fighter fighter)
		{
			type_ = type;
			fighter_ = fighter;
			// The figure drawn for the unit is its fighter.
			token_ = fighter;
			fighter.unit_ = this;
			area_ = fighter.GetArea();
		}

		public void Ready()
		{
			// A new sortie: its records and gains start from nothing.
			records_ = new int[9];
			accumulatedDamage_ = 0;
			acquireExp_ = 0;
			skillUseNum_ = new int[main.AppData.GetInstance().skillData_.Length];
			fukidashi_ = -1;
		}

		public string GetName()
		{
			return fighter_.GetName();
		}

		public string GetNameP()
		{
			return fighter_.GetNameP();
		}

		/// <summary>The type of the unit's group: 0 the player's side, 1 the enemy.</summary>
		public int GetGroupType()
		{
			return group_.type_;
		}

		public bool IsExistField()
		{
			// On the field while it holds a front slot of its group.
			return group_ != null && System.Array.IndexOf(group_.units_, this) != -1;
		}

		public StatusBox GetStatusBox()
		{
			return main.AppData.GetInstance().statusBox_[System.Array.IndexOf(group_.units_, this)];
		}

		/// <summary>Shows speech bubble <paramref name="id"/> from its first frame; -1 hides it.</summary>
		public void SetFukidashi(int id)
		{
			fukidashi_ = id;
			fukidashiFrame_ = 0;
		}

		public void UpdateFukidashi()
		{
			if (fukidashi_ != -1)
			{
				fukidashiFrame_++;
			}
		}
	}
}
