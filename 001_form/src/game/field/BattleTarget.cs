using System;
using data;

namespace game.field
{
	/// <summary>The units one use of a skill, weapon or item reaches, chosen from a group.</summary>
	public class BattleTarget
	{
		public java.util.Vector units_;
		public SkillData skill_;

		public BattleTarget(FieldUnit target, FieldGroup group, SkillData skill, Parts parts, int cact, ItemData item, FieldUnit from)
		{
			throw new NotImplementedException();
		}
	}
}
