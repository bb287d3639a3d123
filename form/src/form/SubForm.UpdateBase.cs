/*
 * Handles one frame of input for the base's dialogs, picked by type_. _updateBase runs the simple
 * lists itself and hands the bonus, pilot information, job change, skill try and quest command
 * screens to their own methods. A dialog opens the next one by filling its fields, such as chara_,
 * list1_, page_ and arg1_, and returning Push. It closes with Pop, passing -1 when the return
 * label backs out, 0 when done, or the try's result. Shared fields change role by type: page_ is a
 * tab in one dialog and a list position in another.
 */
using java.util;
using bririlin.unity.input.constant;
using data;
using game;
using bririlin.unity.util;
using main;

namespace form
{
	public partial class SubForm
	{
		// The base's dialogs (research, rooms, pilots, pupils, quests, encyclopedias) whose input is here.
		private static readonly int[] BASE_TYPES = { 30, 31, 18, 15, TYPE_CHARA_JOB, 50, TYPE_EQUIP_SKILL, TYPE_EQUIP_ITEM, TYPE_ACQUIRE_SKILL, TYPE_ACQUIRE_SKILL_TRY,
			TYPE_AIRPLANE_BOOKLIST, TYPE_AIRPLANE_BOOK, TYPE_LOGIN_BONUS, TYPE_ESTIMATE_BONUS };
		// The bonus window grows (mode 0) in this many frames; its amounts then count up in about as many (mode 1).
		private const int BONUS_FRAMES = 10;

		private bool _updateBase()
		{
			if (type_ == TYPE_LOGIN_BONUS || type_ == TYPE_ESTIMATE_BONUS)
			{
				return UpdateBonus();
			}
			if (type_ == 30)
			{
				// dialog_ is set here when a detail opens, so finding it set on a later frame
				// means the detail has returned; the tabs are rebuilt because the quest may have
				// changed state.
				if (dialog_ != null)
				{
					dialog_ = null;
					MakeQuestList();
				}
				int page = page_;
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					// Adding Length - 1 instead of subtracting 1 keeps the index non-negative:
					// with 3 tabs, left from 0 gives 2.
					page_ = (page_ + aryList_.Length - 1) % aryList_.Length;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + 1) % aryList_.Length;
				}
				if (page != page_)
				{
					// A new tab starts at its top row.
					select_ = 0;
					scrollValue_ = 0;
				}
				// The taken and board tabs show 4 rows, the done tab 8.
				ScrollControl(aryList_[page_].Size(), page_ < 2 ? 4 : 8);
				// Only the first two tabs open a detail. The detail gets the whole tab and starts
				// at the selected quest, so left and right can page through that tab's quests.
				if (page_ < 2 && aryList_[page_].Size() > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					dialog_ = new SubForm(31);
					dialog_.arg1_ = page_;
					dialog_.ary1_ = aryList_[page_];
					dialog_.page_ = select_;
					return Push(dialog_);
				}
			}
			else if (type_ == 31)
			{
				// The quest is read before left or right moves page_, but A is tested only when
				// neither moved, so A always acts on the quest shown.
				Quest quest = (Quest)ary1_.ElementAt(page_);
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					page_ = (page_ + ary1_.Size() - 1) % ary1_.Size();
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + 1) % ary1_.Size();
				}
				else if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return UpdateQuestCommand(quest);
				}
			}
			else if (type_ == 18)
			{
				// Left and right turn the tabs; a pilot opens its information, on the job tab its job change.
				page_ = (page_ + tabs_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % tabs_.Length;
				ScrollControl(list1_.Length, 6);
				if (list1_.Length > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					SubForm f = new SubForm(tabs_[page_] == 1 ? TYPE_CHARA_JOB : 15);
					f.chara_ = apdat_.characters_[list1_[select_]];
					f.list1_ = list1_;
					f.page_ = select_;
					return Push(f);
				}
			}
			else if (type_ == 15)
			{
				return UpdateCharaInfo();
			}
			else if (type_ == TYPE_CHARA_JOB)
			{
				// RIGHT wins when both repeat. The list must hold a pilot, as the modulo divides
				// by its length.
				page_ = (page_ + list1_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % list1_.Length;
				Character chara = apdat_.characters_[list1_[page_]];
				// "転職先を選ぶ" shows only when the pilot may change job.
				if (chara.CheckJobChange() && canvas_.CheckKeyPulse(CTRL.A))
				{
					SubForm f = new SubForm(50);
					f.chara_ = chara;
					return Push(f);
				}
			}
			else if (type_ == 50)
			{
				return UpdateJobChange();
			}
			else if (type_ == TYPE_EQUIP_SKILL)
			{
				ScrollControl(list1_.Length, 6);
				if (list1_.Length > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					// arg1_ is the slot picked in pilot information, and list1_ holds skill ids.
					chara_.equipSkill_[arg1_] = list1_[select_];
					return Pop(0);
				}
			}
			else if (type_ == TYPE_EQUIP_ITEM)
			{
				ScrollControl(ary1_.Size(), 6);
				if (ary1_.Size() > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					// A null entry in the list empties the slot.
					DataPack pack = (DataPack)ary1_.ElementAt(select_);
					// The item taken off goes back to the stock, the one put on leaves it.
					if (chara_.equips_[arg1_] != null)
					{
						chara_.equips_[arg1_].AddStock(1);
					}
					chara_.equips_[arg1_] = pack == null ? null : pack.GetItem();
					if (pack != null)
					{
						pack.GetItem().AddStock(-1);
					}
					apdat_.EndEvent(529);
					return Pop(0);
				}
			}
			else if (type_ == TYPE_ACQUIRE_SKILL)
			{
				int page = page_;
				page_ = (page_ + qlist1_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % qlist1_.Length;
				if (page != page_)
				{
					select_ = 0;
					scrollValue_ = 0;
				}
				ScrollControl(qlist1_[page_].Length, 5);
				if (qlist1_[page_].Length > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					SkillData skill = apdat_.skillData_[qlist1_[page_][select_]];
					// A skill at its maximum level ignores A, and the dialog stays open.
					if (chara_.skillLevel_[skill.id_] >= chara_.skillLevelMax_[skill.id_])
					{
						return true;
					}
					// The points are checked against save int 15, the number EnumISave.POINT
					// holds. Nothing is paid here; payment happens in the try.
					if (GetAcquireSkillCost(skill) > (int)apdat_.save_.ints[15])
					{
						return Push("ポイントが足りません");
					}
					SubForm f = new SubForm(TYPE_ACQUIRE_SKILL_TRY);
					f.chara_ = chara_;
					f.skill_ = skill;
					return Push(f);
				}
			}
			else if (type_ == TYPE_ACQUIRE_SKILL_TRY)
			{
				return UpdateAcquireSkillTry();
			}
			else if (type_ == TYPE_AIRPLANE_BOOKLIST)
			{
				int page = page_;
				page_ = (page_ + list1_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % list1_.Length;
				if (page != page_)
				{
					select_ = 0;
					scrollValue_ = 0;
				}
				int[] ids = qlist1_[page_];
				// NOT_FOUND marks an empty slot on the page.
				ScrollControl(ids.Length, 8);
				// A plane seen opens its page, with the others seen of its kind to turn to.
				if (canvas_.CheckKeyPulse(CTRL.A) && ids[select_] != NOT_FOUND && apdat_.airplaneData_[ids[select_]].isAcquire_)
				{
					Vector seen = new Vector();
					for (int i = 0; i < ids.Length; i++)
					{
						if (ids[i] != NOT_FOUND && apdat_.airplaneData_[ids[i]].isAcquire_)
						{
							seen.AddElement(new java.lang.JInteger(ids[i]));
						}
					}
					SubForm f = new SubForm(TYPE_AIRPLANE_BOOK);
					f.list1_ = Util.IntegerVectorToIntAry(seen);
					// The chosen id passed the same test as every entry of seen, so the index is
					// never -1.
					f.page_ = System.Array.IndexOf(f.list1_, ids[select_]);
					return Push(f);
				}
			}
			else if (type_ == TYPE_AIRPLANE_BOOK)
			{
				int page = page_;
				page_ = (page_ + list1_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % list1_.Length;
				if (page != page_)
				{
					// A fresh Airplane is built from the new page's data.
					airplane_ = new Airplane();
					airplane_.Init(apdat_.airplaneData_[list1_[page_]]);
				}
			}
			// Only the dialogs that fall through to here reach this return-label check; those
			// handed to their own methods return earlier.
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>A pilot's information: tab 0 its skill slots, tab 1 its equipment, then "スキルを成長" and "訓練する"; tab 2 its skills.</summary>
		/// <summary>
		/// The bonus window grows with a flash (mode 0), its amounts (opt_ {shown, bonus}) count up
		/// (mode 1), and "ﾎﾞｰﾅｽをうけとる" (mode 2) gives them.
		/// </summary>
		private bool UpdateBonus()
		{
			// A skips whichever stage is running: it completes the growth or the count, and in
			// mode 2 it takes the bonus.
			bool skip = canvas_.CheckKeyPulse(CTRL.A);
			if (mode_ == 0)
			{
				// The window grows by 10 a frame (100 / BONUS_FRAMES), so it is full on the tenth
				// frame.
				value3_ = skip ? 100 : System.Math.Min(100, value3_ + 100 / BONUS_FRAMES);
				if (value3_ >= 100)
				{
					mode_ = 1;
					// The flash starts at 255 and falls by 25 on each later call, reaching 0 on
					// the eleventh: 255 - 250 = 5, then clamped.
					value2_ = 255;
				}
				return true;
			}
			value2_ = System.Math.Max(0, value2_ - 255 / BONUS_FRAMES);
			if (mode_ == 1)
			{
				bool counted = true;
				for (int i = 0; i < ary2_.Size(); i++)
				{
					DataPack pack = (DataPack)ary2_.ElementAt(i);
					// Each amount climbs by a tenth of value1_, at least 1, and stops at its
					// target. With value1_ 95 the step is 9, so 0 reaches 95 in eleven frames.
					pack.opt_[0] = skip ? pack.opt_[1] : System.Math.Min(pack.opt_[1], pack.opt_[0] + System.Math.Max(1, value1_ / BONUS_FRAMES));
					counted = counted && pack.opt_[0] == pack.opt_[1];
				}
				// An empty list counts as done at once. A skip here only finishes the count;
				// giving the bonus takes a later A in mode 2.
				if (counted)
				{
					mode_ = 2;
				}
				return true;
			}
			if (skip)
			{
				for (int i = 0; i < ary2_.Size(); i++)
				{
					GiveGift((DataPack)ary2_.ElementAt(i));
				}
				return Pop(0);
			}
			return true;
		}

		private bool UpdateCharaInfo()
		{
			Character chara = apdat_.characters_[list1_[page_]];
			// scrollValue_ holds the tab position here, and scrollSelect_ the row within that tab.
			int tab = tabs_[scrollValue_];
			// The skills tab has no rows, so Down there moves straight to the buttons.
			int rows = tab == 0 ? chara.GetEquipSkillMax() : tab == 1 ? chara.equips_.Length : 0;
			// The menu (TYPE_CHARA_COMMAND_MENU) has a row for a job change or for a member not the leader.
			if (apdat_.IsPushSoftLabel(Command.MENU) && (chara.CheckJobChange() || chara.type_ != 3))
			{
				SubForm menu = new SubForm(TYPE_CHARA_COMMAND_MENU);
				menu.chara_ = chara;
				return Push(menu);
			}
			// focus_ 1 is the button row under the list. On the first two tabs, left and right
			// switch its two buttons instead of the tab.
			if (focus_ == 1 && tab != 2 && (canvas_.CheckKeyRepeat(CTRL.LEFT) || canvas_.CheckKeyRepeat(CTRL.RIGHT)))
			{
				select2_ = 1 - select2_;
			}
			else if (canvas_.CheckKeyRepeat(CTRL.LEFT) || canvas_.CheckKeyRepeat(CTRL.RIGHT))
			{
				// RIGHT wins when both repeat. A tab change goes back to the first row and to the
				// list.
				scrollValue_ = (scrollValue_ + tabs_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : -1)) % tabs_.Length;
				scrollSelect_ = 0;
				focus_ = 0;
			}
			else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
			{
				// Down from the last row moves to the buttons; with 3 rows, Down at row 2 sets
				// focus_ to 1.
				if (focus_ == 0 && scrollSelect_ + 1 < rows)
				{
					scrollSelect_++;
				}
				else
				{
					focus_ = 1;
				}
			}
			else if (canvas_.CheckKeyRepeat(CTRL.UP))
			{
				if (focus_ == 1)
				{
					focus_ = 0;
				}
				else if (scrollSelect_ > 0)
				{
					scrollSelect_--;
				}
			}
			else if (canvas_.CheckKeyPulse(CTRL.A) && !chara.IsMercenary())
			{
				SubForm f;
				// The skills tab and the first button open skill learning, and the second button
				// opens training. Otherwise the row opens the editor for its slot.
				if (tab == 2 || (focus_ == 1 && select2_ == 0))
				{
					f = new SubForm(TYPE_ACQUIRE_SKILL);
				}
				else if (focus_ == 1)
				{
					f = new SubForm(TYPE_TRAINING);
				}
				else if (tab == 0)
				{
					f = new SubForm(TYPE_EQUIP_SKILL);
					// An empty skill slot holds -1 and passes null.
					f.skill_ = chara.equipSkill_[scrollSelect_] == -1 ? null : apdat_.skillData_[chara.equipSkill_[scrollSelect_]];
				}
				else
				{
					f = new SubForm(TYPE_EQUIP_ITEM);
					f.item_ = chara.equips_[scrollSelect_];
				}
				f.chara_ = chara;
				// arg1_ carries the row as the slot index that the editor writes to.
				f.arg1_ = scrollSelect_;
				return Push(f);
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>Mode 0 picks the job, paid in points; mode 1 plays the change; mode 2 shows it done.</summary>
		private bool UpdateJobChange()
		{
			frame_++;
			if (mode_ == 0)
			{
				// Every job shows at once, as the visible row count equals the list length.
				ScrollControl(list1_.Length, list1_.Length);
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					JobData job = apdat_.jobData_[list1_[select_]];
					if (job.cost_ > (int)apdat_.save_.ints[15])
					{
						return Push("ポイントが足りません");
					}
					apdat_.AddPoint(-job.cost_);
					// qlist1_[status] {before, after, change} for the draw of the change done.
					qlist1_ = new int[chara_.status_.Length][];
					for (int i = 0; i < qlist1_.Length; i++)
					{
						qlist1_[i] = new int[] { chara_.GetStatus(i), 0, 0 };
					}
					// Statuses are read before and after ChangeJob, so the snapshot must come
					// first. For example, 40 before and 46 after gives {40, 46, 6}.
					chara_.ChangeJob(job.id_, false);
					for (int i = 0; i < qlist1_.Length; i++)
					{
						qlist1_[i][1] = chara_.GetStatus(i);
						qlist1_[i][2] = qlist1_[i][1] - qlist1_[i][0];
					}
					mode_ = 1;
					frame_ = 0;
				}
				else if (apdat_.IsPushSoftLabel(Command.RETURN))
				{
					// Backing out is offered only before paying.
					return Pop(-1);
				}
			}
			else if (mode_ == 1)
			{
				// The change plays for TYPE_NEW_FIELD frames unless A cuts it short.
				if (frame_ >= TYPE_NEW_FIELD || canvas_.CheckKeyPulse(CTRL.A))
				{
					mode_ = 2;
					frame_ = 0;
				}
			}
			else if (canvas_.CheckKeyPulse(CTRL.A))
			{
				return Pop(0);
			}
			return true;
		}

		// The points a skill's next level takes.
		private int GetAcquireSkillCost(SkillData skill)
		{
			// For example, a skill at level 2 costs GetAcquirePoint(3).
			return skill.GetAcquirePoint(chara_.skillLevel_[skill.id_] + 1);
		}

		/// <summary>Mode 0 takes medals (left, right) for the rate and tries; mode 1 plays it and OK gives the level on success.</summary>
		private bool UpdateAcquireSkillTry()
		{
			if (mode_ == 0)
			{
				if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					// The medals staked range from 0 up to the medals held.
					value3_ = AppData.ClampMax(value3_ + 1, apdat_.GetMedal());
				}
				else if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					value3_ = AppData.ClampMin(value3_ - 1, 0);
				}
				else if (canvas_.CheckKeyPulse(CTRL.A))
				{
					// Points and medals are paid whether or not the try succeeds; the points were
					// checked before this dialog opened.
					apdat_.AddPoint(-GetAcquireSkillCost(skill_));
					apdat_.AddMedal(-value3_, 0);
					// value1_ becomes 1 when the roll is below the first value
					// GetAcquireSkillRatio gives for these medals, and 0 otherwise.
					value1_ = Util.Random(100) < chara_.GetAcquireSkillRatio(skill_.id_, value3_)[0] ? 1 : 0;
					mode_ = 1;
					frame_ = 0;
				}
				else if (apdat_.IsPushSoftLabel(Command.RETURN))
				{
					return Pop(-1);
				}
				return true;
			}
			frame_++;
			// "了解" shows twenty frames into the result.
			if (frame_ >= TYPE_CARD_SELECT + 20 && canvas_.CheckKeyPulse(CTRL.A))
			{
				if (value1_ == 1)
				{
					chara_.skillLevel_[skill_.id_]++;
				}
				// The opener receives 1 on success and 0 on failure.
				return Pop(value1_);
			}
			return true;
		}

		/// <summary>The command the quest's detail shows: take it, fund it, hand its items over, or cancel it.</summary>
		private bool UpdateQuestCommand(Quest quest)
		{
			// A money quest still on the board is funded rather than taken. The money removed is
			// questData_[0], and state 2 marks it funded from the recorded start time.
			if (quest.state_ == 0 && quest.questType_ == QuestData.TYPE_MONEY)
			{
				if (!quest.CheckClear())
				{
					return Push("資金が足りません");
				}
				apdat_.SubMoney(quest.questData_[0]);
				quest.state_ = 2;
				quest.investStartTime_ = AppData.GetTimeMillis();
				return Pop(0);
			}
			// A state-0 money quest never reaches this branch, because the branch above always
			// returns.
			if ((quest.state_ == 0 || quest.state_ == 1 || quest.state_ == 2) && quest.CheckClear())
			{
				if (quest.questType_ == QuestData.TYPE_ITEM)
				{
					// An item quest removes ARRAY_COUNT of the ARRAY_TARGET_NUM item from stock.
					apdat_.itemData_[quest.questData_[QuestData.ARRAY_TARGET_NUM]].AddStock(-quest.questData_[QuestData.ARRAY_COUNT]);
				}
				// 成功報酬 (43) shows the prize over the list once this closes.
				SubForm prize = new SubForm(43);
				prize.quest_ = quest;
				if (quest.data_.successScript_ != null)
				{
					// A success script replaces the default AcquirePrize.
					apdat_.ExecuteScript(quest.data_.successScript_);
				}
				else
				{
					quest.AcquirePrize();
				}
				Push(prize);
				return Pop(0);
			}
			// For a quest not yet clear, a board quest is taken if fewer than the maximum are
			// held, and a taken quest goes back to the board.
			if (quest.state_ == 0)
			{
				if (apdat_.GetAcceptQuestMax() <= apdat_.GetAcceptQuestNum())
				{
					return Push("これ以上依頼を引き受けられません");
				}
				quest.state_ = 1;
				quest.new_ = false;
				return Pop(0);
			}
			if (quest.state_ == 1)
			{
				quest.state_ = 0;
				return Pop(0);
			}
			// A funded quest that is not clear, or any other state, does nothing.
			return true;
		}

		/// <summary>The quest board's tabs: taken, on the board (a quest not yet done is posted), done (the rest counted as "その他").</summary>
		private void MakeQuestList()
		{
			for (int i = 0; i < apdat_.questData_.Length; i++)
			{
				QuestData data = apdat_.questData_[i];
				// Each quest not completed and not already in questList_ is added and marked new,
				// so repeated calls never add the same id twice.
				if (data != null && data.completeDate_ == 0 && apdat_.GetQuest(data.id_) == null)
				{
					Quest quest = new Quest();
					quest.id_ = data.id_;
					quest.data_ = data;
					quest.questType_ = data.questType_;
					// The array is cloned so the quest's own numbers can change without touching
					// the shared data.
					quest.questData_ = (int[])data.questData_.Clone();
					quest.client_ = data.client_;
					quest.new_ = true;
					apdat_.questList_.AddElement(quest);
				}
			}
			aryList_ = new Vector[] { new Vector(), new Vector(), new Vector() };
			for (int i = 0; i < apdat_.questList_.Size(); i++)
			{
				Quest quest = (Quest)apdat_.questList_.ElementAt(i);
				// State 0 goes to the board tab 1; taken and funded quests go to tab 0.
				aryList_[quest.state_ == 0 ? 1 : 0].AddElement(quest);
			}
			for (int i = 0; i < apdat_.questData_.Length; i++)
			{
				if (apdat_.questData_[i] != null && apdat_.questData_[i].completeDate_ != 0)
				{
					// The done tab holds the QuestData records themselves, not Quest objects.
					aryList_[2].AddElement(apdat_.questData_[i]);
				}
			}
			if (apdat_.save_.ints[SAVE.SN_CREATE] > 0)
			{
				// A null entry follows the done quests when this save count is above 0.
				aryList_[2].AddElement(null);
			}
			// Clamps the selection into the current tab: select_ 5 with 3 entries gives 2, and an
			// empty tab gives 0.
			select_ = AppData.ClampMax(select_, AppData.ClampMin(aryList_[page_].Size() - 1, 0));
		}
	}
}
