using System;
using data;

namespace game.field
{
	/// <summary>A team of units on the field: the player's group or an enemy group.</summary>
	public class FieldGroup
	{
		/// <summary>The area the group is in; 2 is the air.</summary>
		public int area_;
		/// <summary>The group this one fights.</summary>
		public FieldGroup target_;
		/// <summary>The units in front, by slot; empty slots are null.</summary>
		public FieldUnit[] units_;
		/// <summary>Every unit of the group, of type FieldUnit.</summary>
		public java.util.Vector unitList_ = new java.util.Vector();
		public Quest battleScriptQuest_;
		public MapEventData battleScriptEvent_;
		public int dropExp_;
		/// <summary>The DataPacks the group drops when beaten.</summary>
		public java.util.Vector dropItems_ = new java.util.Vector();
		internal int type_;

		public void Init(Field field, FieldUnit[] units, int type)
		{
			type_ = type;
			// No units (null) is a group with no slot in front, whose units come by SetUnit.
			units_ = units != null ? units : new FieldUnit[0];
			for (int i = 0; i < units_.Length; i++)
			{
				SetUnit(units_[i]);
			}
		}

		/// <summary>Adds a unit to the group; null is ignored.</summary>
		public void SetUnit(FieldUnit unit)
		{
			if (unit == null)
			{
				return;
			}
			unit.group_ = this;
			unitList_.AddElement(unit);
		}

		public void SetFrontUnit(FieldUnit unit, int slot)
		{
			units_[slot] = unit;
			SetUnit(unit);
		}

		public FieldUnit GetMainUnit()
		{
			// The first unit in front.
			for (int i = 0; i < units_.Length; i++)
			{
				if (units_[i] != null)
				{
					return units_[i];
				}
			}
			return null;
		}

		public FieldUnit GetLeader()
		{
			// The unit the team's leader flies, else the main unit.
			for (int i = 0; i < units_.Length; i++)
			{
				if (units_[i] != null && units_[i].fighter_.pilot_ == main.AppData.GetInstance().GetLeader())
				{
					return units_[i];
				}
			}
			return GetMainUnit();
		}

		public string GetGroupName()
		{
			FieldUnit unit = GetMainUnit();
			return unit == null ? "" : unit.GetName();
		}

		/// <summary>Percent added to a town's growth.</summary>
		public int GetIndustry()
		{
			return GetFrontBonus();
		}

		/// <summary>Percent added to the rank points won.</summary>
		public int GetRankPointBonus()
		{
			return GetFrontBonus();
		}

		/// <summary>A team flies better together: 5 percent for each unit in front after the first.</summary>
		private int GetFrontBonus()
		{
			int num = 0;
			for (int i = 0; i < units_.Length; i++)
			{
				num += units_[i] != null ? 1 : 0;
			}
			return Math.Max(num - 1, 0) * 5;
		}
	}
}
