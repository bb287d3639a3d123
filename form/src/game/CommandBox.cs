using System;
using bririlin.unity.ui;
using game.field;

namespace game
{
	/// <summary>The battle command box: the command menu, target and card choice, and the script message log.</summary>
	public class CommandBox
	{
		private static CommandBox instance_;

		// The lines of the message log shown at once.
		private const int MESSAGE_LINES = 3;

		public int mode_;
		public FieldUnit skillUnit_;
		public data.SkillData skill_;
		public Card skillCard_;
		public data.ItemData item_;
		/// <summary>The command chosen through the dialogs: its weapon and target, null until a target is chosen.</summary>
		public Parts parts_;
		public BattleTarget target_;
		/// <summary>The cursor: in mode 2 over the cards, then "待機" and "コマンド"; in mode 5 over the targets.</summary>
		public int select_;
		private BattleTarget[][] targetTable_;
		private java.util.Vector messages_ = new java.util.Vector();
		private int messageWait_;

		public static CommandBox GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new CommandBox();
			}
			return instance_;
		}

		public void SetMode(int mode)
		{
			mode_ = mode;
			select_ = 0;
		}

		/// <summary>The targets to choose from, by skill range.</summary>
		public void SetTargetTable(BattleTarget[][] targets)
		{
			targetTable_ = targets;
		}

		/// <summary>The enemies' side of the target table ([1]), or the own side's when the skill reaches only that.</summary>
		public BattleTarget[] GetTargets()
		{
			return skill_ != null && skill_.IsForFriend() ? targetTable_[0] : targetTable_[targetTable_.Length - 1];
		}

		/// <summary>Runs one frame; returns {command, index} when a command was chosen, else null.</summary>
		public int[] Update(bool enable)
		{
			if (messageWait_ > 0)
			{
				messageWait_--;
			}
			if (!enable || mode_ != 2)
			{
				return null;
			}
			Canvas canvas = Canvas.GetInstance();
			main.AppData apdat = main.AppData.GetInstance();
			int n = apdat.cards_.Size() + 2;
			if (canvas.CheckKeyRepeat(form.SubForm.CTRL.LEFT))
			{
				select_ = (select_ + n - 1) % n;
			}
			else if (canvas.CheckKeyRepeat(form.SubForm.CTRL.RIGHT))
			{
				select_ = (select_ + 1) % n;
			}
			else if (canvas.CheckKeyPulse(form.SubForm.CTRL.A))
			{
				if (select_ < apdat.cards_.Size())
				{
					return new int[] { 6, select_ };
				}
				return new int[] { select_ == n - 2 ? 7 : 8, 0 };
			}
			return null;
		}

		public void AddScriptMessage(string message)
		{
			messages_.AddElement(message);
			while (messages_.Size() > MESSAGE_LINES)
			{
				messages_.RemoveElementAt(0);
			}
		}

		public void AddScriptMessageWait(int frame)
		{
			messageWait_ = frame;
		}

		public bool IsMessageWait()
		{
			return messageWait_ > 0;
		}

		public void ClearMessage()
		{
			messages_.RemoveAllElements();
		}

		/// <summary>The box below the battle view: the message log, and in mode 2 the cards and commands.</summary>
		public void Draw(Graphics g, int x, int y, int w, int h)
		{
			main.AppData apdat = main.AppData.GetInstance();
			g.SetColor(20, 30, 60);
			g.FillRect(x, y, w, h);
			g.SetColor(255, 255, 255);
			for (int i = 0; i < messages_.Size(); i++)
			{
				g.DrawString2((string)messages_.ElementAt(i), x + 4, y + 2 + i * 14);
			}
			if (mode_ == 2)
			{
				int cy = y + h - 18;
				for (int i = 0; i < apdat.cards_.Size(); i++)
				{
					Card card = (Card)apdat.cards_.ElementAt(i);
					card.paintX_ = x + 4 + i * 16;
					card.paintY_ = cy;
					apdat.DrawCardMini(g, card.paintX_, cy, card.type_, card.value_, 0);
				}
				string[] commands = { "待機", "コマンド" };
				for (int i = 0; i < commands.Length; i++)
				{
					int cx = x + w - 100 + i * 50;
					if (select_ == apdat.cards_.Size() + i)
					{
						g.SetColor(main.AppData.COLOR_SELECT_BG);
						g.FillRect(cx - 2, cy - 1, 50, 14);
					}
					g.SetColor(select_ == apdat.cards_.Size() + i ? main.AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(255, 255, 255));
					g.DrawString(commands[i], cx, cy);
				}
				if (select_ < apdat.cards_.Size())
				{
					g.SetColor(255, 255, 0);
					g.DrawRect(x + 3 + select_ * 16, cy - 1, 14, 18);
				}
			}
			else if (mode_ == 5 && targetTable_ != null)
			{
				BattleTarget t = GetTargets()[select_];
				g.SetColor(255, 255, 0);
				g.DrawString(t.units_.Size() > 0 ? ((FieldUnit)t.units_.FirstElement()).GetName() : "-", x + w - 4, y + h - 18, Graphics.RIGHT);
			}
		}
	}
}
