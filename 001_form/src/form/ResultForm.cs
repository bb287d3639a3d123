using System.Collections.Generic;
using bririlin.unity.form;
using data;
using game;
using game.field;
using java.util;

namespace form
{
	/// <summary>The result of a won battle: the experience the members gain and the items dropped.</summary>
	public class ResultForm : MyFormBase
	{
		private class Member
		{
			public FieldUnit unit_;
			public Character pilot_;
			public int exp_;
		}

		/// <summary>The DataPacks dropped.</summary>
		public Vector items_ = new Vector();

		private FormBase field_;
		private int mode_;
		private AreaData area_;
		private StageData stage_;
		private Quest quest_;
		private int exp_;
		private readonly List<Member> members_ = new List<Member>();
		private readonly List<DataPack> bossItems_ = new List<DataPack>();

		public ResultForm()
			: base(10)
		{
		}

		/// <summary>field is the form to go back to; mode the kind of result.</summary>
		public void Start(FormBase field, int mode, AreaData area, StageData stage, Quest quest)
		{
			field_ = field;
			mode_ = mode;
			area_ = area;
			stage_ = stage;
			quest_ = quest;
		}

		public void AddUnit(FieldUnit unit, int exp)
		{
			AddMember(unit, null, exp);
		}

		public void AddPilot(Character pilot, int exp)
		{
			AddMember(null, pilot, exp);
		}

		private void AddMember(FieldUnit unit, Character pilot, int exp)
		{
			Member member = new Member();
			member.unit_ = unit;
			member.pilot_ = pilot;
			member.exp_ = exp;
			members_.Add(member);
		}

		/// <summary>The experience the enemies dropped.</summary>
		public void SetExp(int exp)
		{
			exp_ = exp;
		}

		public void AddItem(DataPack pack)
		{
			AddItem(pack, false);
		}

		/// <summary>boss: the item the boss drops.</summary>
		public void AddItem(DataPack pack, bool boss)
		{
			items_.AddElement(pack);
			if (boss)
			{
				bossItems_.Add(pack);
			}
		}
	}
}
