using System.Collections.Generic;
using bririlin.unity.form;
using bririlin.unity.ui;
using data;
using game;
using game.field;
using java.util;
using main;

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
		private int exp_;
		private readonly List<Member> members_ = new List<Member>();
		private readonly List<DataPack> bossItems_ = new List<DataPack>();

		// The soft label "決定" that closes the result.
		private const int LABEL_DECIDE = 11;
		// Money won per point of the enemies' experience.
		public const int MONEY_PER_EXP = 10;

		private bool given_;

		public ResultForm()
			: base(10)
		{
		}

		public override bool Init()
		{
			base.Init();
			SetSoftLabel("", AppData.softLabels_[LABEL_DECIDE]);
			return true;
		}

		/// <summary>FIRE or 決定 takes the winnings and goes back to the field.</summary>
		public override bool Update()
		{
			base.Update();
			if (canvas_.CheckKeyPulse(SubForm.CTRL.A) || apdat_.IsPushSoftLabel(LABEL_DECIDE))
			{
				Give();
				return formMan_.ChangeCurrentForm(field_);
			}
			return true;
		}

		/// <summary>Each member's experience: its own from the shoot-downs and an equal share of the enemies'.</summary>
		public int GetExp(int index)
		{
			return members_[index].exp_ + (members_.Count == 0 ? 0 : exp_ / members_.Count);
		}

		public long GetMoney()
		{
			return mode_ == 0 ? (long)exp_ * MONEY_PER_EXP : 0;
		}

		/// <summary>The experience goes to the members' planes, the money and items to the stock; once only.</summary>
		public void Give()
		{
			if (given_)
			{
				return;
			}
			given_ = true;
			for (int i = 0; i < members_.Count; i++)
			{
				Member m = members_[i];
				Airplane plane = m.unit_ != null ? m.unit_.fighter_.airplane_ : m.pilot_.plane_;
				if (plane != null)
				{
					plane.exp_ += GetExp(i);
				}
			}
			apdat_.AddMoney(GetMoney());
			for (int i = 0; i < items_.Size(); i++)
			{
				DataPack pack = (DataPack)items_.ElementAt(i);
				if (pack.type_ == DataPack.TYPE_ITEM)
				{
					apdat_.AddStockItem(pack.GetItemData(true).id_, pack.GetItem() != null ? pack.GetItem().GetQuality() : 0, 1);
				}
				else if (pack.type_ == DataPack.TYPE_PARTS)
				{
					apdat_.AddStockParts(pack.GetParts(), false);
				}
			}
		}

		public override void Draw(Graphics g)
		{
			apdat_.DrawWindow(g, 220, 200, 0, mode_ == 0 ? "勝利!!" : "戦闘結果");
			int x = 20;
			int y = 40;
			g.SetColor(30, 30, 30);
			for (int i = 0; i < members_.Count; i++, y += 16)
			{
				Member m = members_[i];
				g.DrawString(m.unit_ != null ? m.unit_.GetName() : m.pilot_.name_, x, y);
				g.DrawString("経験値 +" + GetExp(i), x + 200, y, Graphics.RIGHT);
			}
			g.DrawString("お金 +" + YEN(GetMoney()), x, y);
			y += 20;
			for (int i = 0; i < items_.Size(); i++, y += 16)
			{
				DataPack pack = (DataPack)items_.ElementAt(i);
				string name = pack.type_ == DataPack.TYPE_ITEM ? pack.GetItemData(true).name_ : pack.type_ == DataPack.TYPE_PARTS ? pack.GetParts().GetName() : "";
				g.DrawString(name + " を手に入れた", x, y);
			}
		}

		/// <summary>field is the form to go back to; mode the kind of result.</summary>
		public void Start(FormBase field, int mode, AreaData area, StageData stage, Quest quest)
		{
			field_ = field;
			mode_ = mode;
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
