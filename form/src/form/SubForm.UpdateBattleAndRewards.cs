using System;
using data;
using game;
using game.field;

namespace form
{
	public partial class SubForm
	{
		// The rewards' announcements: a tap closes them once their text is up.
		private static readonly int[] REWARD_TYPES = { TYPE_RANKUP, TYPE_NEW_AIRPLANE, TYPE_NEW_PARTS, TYPE_NEW_LUNCH, TYPE_GIFT, TYPE_WAIRO_GIFT, TYPE_PHOTO_BONUS, TYPE_GUEST, TYPE_ADV_SPECIAL_BONUS, TYPE_TOWN_GROWTH, TYPE_ACQUIRE_DECORATION, TYPE_RATING_UP, TYPE_DECORATION_INFO };
		// The announcements whose draw counts frame_ up to their text.
		private static readonly int[] ANNOUNCE_TYPES = { TYPE_RANKUP, TYPE_NEW_AIRPLANE, TYPE_NEW_PARTS, TYPE_NEW_LUNCH, TYPE_GIFT, TYPE_WAIRO_GIFT, TYPE_PHOTO_BONUS, TYPE_GUEST };
		// The frame the announcements' text shows from, as their draw counts it.
		private const int REWARD_TEXT_FRAME = 17;
		// The special bonus's box opens at this frame (its draw's apear).
		private const int SPECIAL_BONUS_OPEN_FRAME = 30;
		// The award's text is whole at this frame (its draw's clip, 3 a frame up to 105).
		private const int DECORATION_TEXT_FRAME = 35;
		// A town's growth_ is in hundredths of a percent, 100% at most (TownData.GetGrowth).
		private const int TOWN_GROWTH_MAX = 10000;
		// The battle's command dialogs: 155 the command (attack or skill), 53 a skill card, 51 an arms card.
		private static readonly int[] COMMAND_TYPES = { TYPE_SKILL_CHARA, TYPE_SKILL_SELECT, TYPE_ARMS_SELECT, TYPE_TARGET_SELECT, TYPE_CARD_SELECT, TYPE_CARD_REPAINT, 51, 53, 155 };

		/// <summary>
		/// The battle's command dialogs. Each passes its child's answer up: a chosen target comes back
		/// with result 0 and the command in the CommandBox, -1 is back.
		/// </summary>
		private bool _updateBattle()
		{
			CommandBox box = CommandBox.GetInstance();
			if (Array.IndexOf(REWARD_TYPES, type_) != -1)
			{
				return _updateReward();
			}
			// The arms panel's draw slides it up as frame_ counts.
			frame_++;
			if ((object)dialog_ != null)
			{
				int result = dialog_.result_;
				bool tool = dialog_.type_ == TYPE_USE_INVENTORY_SELECT;
				// The skill chosen on the field comes back to who uses it.
				if (type_ == TYPE_SKILL_CHARA)
				{
					skill_ = dialog_.skill_;
				}
				dialog_ = null;
				// A tool chosen goes on to its skill's targets.
				if (tool && result != -1)
				{
					itemData_ = apdat_.advInventory_[result];
					skill_ = itemData_.GetSkill();
					return PushBattle(TYPE_TARGET_SELECT);
				}
				if (result != -1 || type_ == 51 || type_ == 53 || type_ == 155)
				{
					return Pop(result);
				}
			}
			if (type_ == 51 || type_ == 53 || type_ == 155)
			{
				// 155 opens the arms (select_ 0), the skills (1) or the tools (2); a card opens its own list.
				int rows = type_ == 155 ? 3 : 2;
				if (canvas_.CheckKeyRepeat(CTRL.UP))
				{
					select_ = (select_ + rows - 1) % rows;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
				{
					select_ = (select_ + 1) % rows;
				}
				if (type_ == 155 && !canvas_.CheckKeyPulse(CTRL.A) && !apdat_.IsPushSoftLabel(Command.RETURN))
				{
					return true;
				}
				if (type_ == 155 && apdat_.IsPushSoftLabel(Command.RETURN))
				{
					return Pop(-1);
				}
				bool arms = type_ == 51 || (type_ == 155 && select_ == 0);
				return PushBattle(select_ == 2 ? TYPE_USE_INVENTORY_SELECT : arms ? TYPE_ARMS_SELECT : TYPE_SKILL_SELECT);
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				if (type_ == TYPE_TARGET_SELECT || type_ == TYPE_CARD_SELECT)
				{
					box.SetMode(value1_);
				}
				return Pop(-1);
			}
			if (type_ == TYPE_SKILL_CHARA)
			{
				int n = Array.IndexOf(fighters_, null);
				ScrollControl(n == -1 ? fighters_.Length : n, 4);
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					fighter_ = fighters_[select_];
					return PushBattle(TYPE_SKILL_SELECT);
				}
			}
			else if (type_ == TYPE_SKILL_SELECT)
			{
				ScrollControl(list1_.Length, list1_.Length);
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					skill_ = list1_[select_] == -1 ? null : apdat_.skillData_[list1_[select_]];
					// A greyed skill (too few FP or uses, or not for here) refuses.
					bool field = formMan_.GetForm(0) == apdat_.frmField_;
					if (!fighter_.CheckUsableSkill(skill_, field, card_, null))
					{
						return true;
					}
					// On the field the skill acts at once on the group (FieldForm).
					if (field)
					{
						return Pop(select_);
					}
					return PushBattle(skill_.armsCategories_.Length > 0 ? TYPE_ARMS_SELECT : TYPE_TARGET_SELECT);
				}
			}
			else if (type_ == TYPE_ARMS_SELECT)
			{
				ScrollControl(qlist1_.Length, qlist1_.Length);
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					// A greyed weapon (out of shots too) or an empty slot refuses.
					int slot = qlist1_[select_][0];
					if (qlist1_[select_][1] != 1 || slot == -1 || fighter_.airplane_.parts_[1][slot] == null || fighter_.airplane_.parts_[1][slot].useNum_ <= 0)
					{
						return true;
					}
					parts_ = fighter_.airplane_.parts_[1][qlist1_[select_][0]];
					return PushBattle(TYPE_TARGET_SELECT);
				}
			}
			else if (type_ == TYPE_TARGET_SELECT)
			{
				BattleTarget[] targets = box.GetTargets();
				int d = canvas_.CheckKeyRepeat(CTRL.LEFT) || canvas_.CheckKeyRepeat(CTRL.UP) ? -1 : canvas_.CheckKeyRepeat(CTRL.RIGHT) || canvas_.CheckKeyRepeat(CTRL.DOWN) ? 1 : 0;
				// The cursor skips the slots nobody stands in.
				for (int i = 0; d != 0 && i < targets.Length; i++)
				{
					box.select_ = (box.select_ + d + targets.Length) % targets.Length;
					if (targets[box.select_].units_.Size() > 0)
					{
						break;
					}
				}
				if (canvas_.CheckKeyPulse(CTRL.A) && targets[box.select_].units_.Size() > 0)
				{
					box.target_ = targets[box.select_];
					box.skillUnit_ = fighter_.unit_;
					box.skill_ = skill_;
					box.parts_ = parts_;
					box.item_ = itemData_;
					box.SetMode(value1_);
					return Pop(0);
				}
			}
			else if (type_ == TYPE_CARD_SELECT)
			{
				int n = apdat_.cards_.Size();
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					box.select_ = (box.select_ + n - 1) % n;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					box.select_ = (box.select_ + 1) % n;
				}
				else if (canvas_.CheckKeyPulse(CTRL.A))
				{
					card_ = (Card)apdat_.cards_.ElementAt(box.select_);
					int chosen = box.select_;
					box.skillCard_ = card_;
					box.SetMode(value1_);
					return Pop(chosen);
				}
			}
			else if (type_ == TYPE_CARD_REPAINT)
			{
				ScrollControl(list1_.Length, list1_.Length);
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					card_.type_ = list1_[select_];
					return Pop(select_);
				}
			}
			return true;
		}

		/// <summary>The medal info pages with left and right; the others close on a tap once shown; back closes all.</summary>
		private bool _updateReward()
		{
			if (type_ == TYPE_ADV_SPECIAL_BONUS && !switch1_)
			{
				return UpdateSpecialBonus();
			}
			if (type_ == TYPE_TOWN_GROWTH && mode_ != MODE_RESULT)
			{
				return UpdateTownGrowth();
			}
			if (type_ == TYPE_ACQUIRE_DECORATION && !switch1_)
			{
				// The award's text is revealed (MODE_CLOSING) until its clip is full.
				mode_ = MODE_CLOSING;
				switch1_ = ++frame_ >= DECORATION_TEXT_FRAME;
				return true;
			}
			if (type_ == TYPE_DECORATION_INFO)
			{
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					page_ = (page_ + list1_.Length - 1) % list1_.Length;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + 1) % list1_.Length;
				}
			}
			else if (canvas_.CheckKeyPulse(CTRL.A) && (frame_ >= REWARD_TEXT_FRAME || Array.IndexOf(ANNOUNCE_TYPES, type_) == -1))
			{
				if (type_ == TYPE_RANKUP && mode_ == 0)
				{
					// The second page: the stamina refilled (RankUp).
					mode_ = 1;
					frame_ = 0;
					return true;
				}
				if (type_ == TYPE_PHOTO_BONUS || (type_ == TYPE_GIFT && password_ == null))
				{
					GiveDataPack(data_);
				}
				if (type_ == TYPE_ACQUIRE_DECORATION)
				{
					// The rank the award announces is earned now.
					decoration_.acquireDate_[decoration_.acquireRank_] = main.AppData.GetTimeMillis();
					decoration_.acquireRank_++;
					decoration_.acquireOk_ = false;
				}
				return Pop(0);
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>The box opens at SPECIAL_BONUS_OPEN_FRAME (FIRE opens it at once) and its prize, data_, is given.</summary>
		private bool UpdateSpecialBonus()
		{
			frame_++;
			if (frame_ < SPECIAL_BONUS_OPEN_FRAME && !canvas_.CheckKeyPulse(CTRL.A))
			{
				return true;
			}
			frame_ = Math.Max(frame_, SPECIAL_BONUS_OPEN_FRAME);
			switch1_ = true;
			GiveDataPack(data_);
			return true;
		}

		/// <summary>The prize of a reward: an item's count (opt_[0]) to the stock, or the part.</summary>
		private void GiveDataPack(DataPack pack)
		{
			if (pack.type_ == DataPack.TYPE_ITEM)
			{
				apdat_.AddStockItem(pack.GetItem().GetItemId(), pack.GetItem().GetQuality(), Math.Max(pack.opt_[0], 1));
			}
			else if (pack.type_ == DataPack.TYPE_PARTS)
			{
				apdat_.AddStockParts(pack.GetParts());
			}
		}

		/// <summary>
		/// The defeats (row 0) then the growth (row 1) count up by their steps (FIRE all at once); the
		/// town's growth_ then holds the sum shown, up to 100%, and FIRE closes.
		/// </summary>
		private bool UpdateTownGrowth()
		{
			frame_++;
			bool skip = canvas_.CheckKeyPulse(CTRL.A);
			foreach (int[] row in qlist1_)
			{
				row[5]++;
			}
			int[] d = qlist1_[select_];
			if (d[5] >= 0)
			{
				int t = skip ? d[1] : Math.Min(Math.Max(d[3], 1), d[1]);
				d[1] -= t;
				d[0] += t;
			}
			if (d[1] == 0 && select_ == 0)
			{
				select_ = 1;
			}
			else if (d[1] == 0)
			{
				town_.growth_ = Math.Min(d[0], TOWN_GROWTH_MAX);
				ary1_ = new java.util.Vector();
				mode_ = MODE_RESULT;
			}
			return true;
		}

		/// <summary>Opens the next command dialog with this one's choice so far.</summary>
		private bool PushBattle(int type)
		{
			SubForm f = new SubForm(type);
			// The targets offered are the side the skill reaches.
			CommandBox.GetInstance().skill_ = skill_;
			f.fighter_ = fighter_;
			f.skill_ = skill_;
			f.parts_ = parts_;
			f.card_ = card_;
			f.itemData_ = itemData_;
			dialog_ = f;
			return Push(f);
		}
	}
}
