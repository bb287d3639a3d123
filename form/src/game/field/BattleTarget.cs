using System;
using data;

namespace game.field
{
	/// <summary>The units one use of a skill, weapon or item reaches, chosen from a group.</summary>
	public class BattleTarget
	{
		public java.util.Vector units_;
		public SkillData skill_;

		/// <summary>
		/// By the skill's scope_ (0 自分, 1 単体, 2 全体): the user, the target still flying, or every
		/// unit of the group still flying. With no target a single scope reaches the user in its own group.
		/// </summary>
		public BattleTarget(FieldUnit target, FieldGroup group, SkillData skill, Parts parts, int cact, ItemData item, FieldUnit from)
		{
			skill_ = skill;
			units_ = new java.util.Vector();
			int scope = skill == null ? 1 : skill.scope_;
			if (scope == 0 || (scope == 1 && target == null && from != null && from.group_ == group))
			{
				target = from;
			}
			for (int i = 0; i < group.units_.Length; i++)
			{
				FieldUnit u = group.units_[i];
				if (u != null && u.fighter_.IsExistFront() && (scope == 2 || u == target))
				{
					units_.AddElement(u);
				}
			}
		}
	}
}
