using System;
using bririlin.unity.input.constant;
using bririlin.unity.util;
using data;
using main;

namespace form
{
	public partial class SubForm
	{
		// The pilots' training and its pilot choice (44 "操縦者の選択"), the pupils' dialogs and the encyclopedias, whose input is here.
		private static readonly int[] PEOPLE_TYPES = { 44, TYPE_TRAINING, TYPE_NEW_TRAINING, TYPE_PUPIL_MANAGER, TYPE_PUPIL_SELECT, TYPE_PUPIL_DELETE, TYPE_PUPIL_SELECT_LIST, TYPE_PUPIL_DELETE_LIST,
			TYPE_CREATURE_LIST, TYPE_CREATURE_BOOK, TYPE_SE_BOOK, TYPE_ATTRIBUTE_CHART, TYPE_POWERUP_CHARA_PLAN, TYPE_POWERUP_CHARA_EXEC,
			TYPE_EMPLOY, TYPE_CONTRACT_CONTINUE };
		// The start command's row of the coaching plan, as its draw numbers it.
		private const int POWERUP_START_ROW = 8;
		// The rows of the encyclopedias' lists that their draw shows at once.
		private const int BOOK_ROWS = 6;
		// A training's big success (its gains doubled) comes one time in this many.
		private const int TRAINING_BIG_BONUS_ODDS = 10;
		// The training's rows on a page, as its draw shows them.
		private const int TRAINING_ROWS = 5;

		private bool _updatePeople()
		{
			if (type_ == 44)
			{
				// Left and right turn the pilots; A trains the one shown, in this dialog's place.
				page_ = (page_ + list1_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % list1_.Length;
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					SubForm f = new SubForm(TYPE_TRAINING);
					f.chara_ = apdat_.characters_[list1_[page_]];
					formMan_.Push(this, f);
					return Pop(0);
				}
			}
			else if (type_ == TYPE_TRAINING)
			{
				return UpdateTraining();
			}
			else if (type_ == TYPE_NEW_TRAINING && canvas_.CheckKeyPulse(CTRL.A))
			{
				return Pop(0);
			}
			else if (type_ == TYPE_EMPLOY || type_ == TYPE_CONTRACT_CONTINUE)
			{
				// The announcement closes once its text is out (the draw counts frame_).
				if (frame_ >= ROOM_TEXT_FRAME && canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(0);
				}
				return true;
			}
			else if (type_ == TYPE_PUPIL_MANAGER)
			{
				// A pupil made here joins with its announcement, one called back comes with its own.
				if (dialog_ != null)
				{
					// A list hands on the pupil's page or the new pupil it opened.
					SubForm done = dialog_.type_ != TYPE_CREATE_PUPIL && dialog_.dialog_ != null ? dialog_.dialog_ : dialog_;
					bool made = done.type_ == TYPE_CREATE_PUPIL && done.result_ == 0;
					bool recalled = done.type_ == TYPE_PUPIL_SELECT && done.result_ == 0;
					dialog_ = null;
					if (made)
					{
						return Push(MakeEmployForm((Character)apdat_.pupilList_.LastElement(), 1));
					}
					if (recalled)
					{
						return Push(MakeEmployForm(apdat_.GetPupil(), 2));
					}
				}
				// Left and right choose 見習いを作る, 見習いを解雇する or 呼び戻す; a greyed one refuses.
				UpdateLaboMenu();
				select_ = (select_ + qlist1_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % qlist1_.Length;
				if (qlist1_[select_][1] == 1 && canvas_.CheckKeyPulse(CTRL.A))
				{
					dialog_ = new SubForm(qlist1_[select_][0] == 4 ? TYPE_CREATE_PUPIL : qlist1_[select_][0] == 6 ? TYPE_PUPIL_SELECT_LIST : TYPE_PUPIL_DELETE_LIST);
					return Push(dialog_);
				}
			}
			else if (type_ == TYPE_PUPIL_SELECT || type_ == TYPE_PUPIL_DELETE)
			{
				// Left and right turn the pupils; A calls the one shown back to hand, or deletes it.
				if (list1_.Length == 0)
				{
					return Pop(-1);
				}
				page_ = (page_ + list1_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % list1_.Length;
				int id = list1_[page_];
				if (type_ == TYPE_PUPIL_SELECT && id != (int)apdat_.save_.ints[TYPE_TOWN] && canvas_.CheckKeyPulse(CTRL.A))
				{
					apdat_.save_.ints[TYPE_TOWN] = (SecureInt)id;
					return Pop(0);
				}
				if (type_ == TYPE_PUPIL_DELETE && canvas_.CheckKeyPulse(CTRL.A))
				{
					DeletePupil(id);
					return Pop(0);
				}
			}
			else if (type_ == TYPE_PUPIL_SELECT_LIST || type_ == TYPE_PUPIL_DELETE_LIST)
			{
				// Left and right turn the tabs; A opens the pupil's page (呼び戻す, 登録を削除する) or, on the
				// empty row, 弟子の作成; the list closes once that is done.
				if (dialog_ != null && dialog_.result_ == 0)
				{
					return Pop(0);
				}
				page_ = (page_ + tabs_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % tabs_.Length;
				ScrollControl(list1_.Length, BOOK_ROWS);
				if (list1_.Length > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					int id = list1_[select_];
					dialog_ = new SubForm(id == -1 ? TYPE_CREATE_PUPIL : type_ == TYPE_PUPIL_SELECT_LIST ? TYPE_PUPIL_SELECT : TYPE_PUPIL_DELETE);
					dialog_.chara_ = id == -1 ? null : apdat_.characters_[id];
					return Push(dialog_);
				}
			}
			else if (type_ == TYPE_CREATURE_LIST)
			{
				// Left and right turn the attributes; A opens the album at the creature chosen.
				int page = page_;
				page_ = (page_ + list1_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % list1_.Length;
				if (page != page_)
				{
					select_ = 0;
					scrollValue_ = 0;
				}
				ScrollControl(qlist1_[page_].Length, BOOK_ROWS);
				if (qlist1_[page_].Length > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					SubForm f = new SubForm(TYPE_CREATURE_BOOK);
					f.list1_ = qlist1_[page_];
					f.page_ = select_;
					return Push(f);
				}
			}
			else if (type_ == TYPE_CREATURE_BOOK)
			{
				page_ = (page_ + list1_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % list1_.Length;
			}
			else if (type_ == TYPE_SE_BOOK || type_ == TYPE_ATTRIBUTE_CHART)
			{
				// Their Init leaves before its SetSoftlabel.
				if (frame_++ == 0)
				{
					SetSoftlabel();
				}
				ScrollControl(list1_.Length, BOOK_ROWS);
			}
			else if (type_ == TYPE_POWERUP_CHARA_PLAN)
			{
				return UpdatePowerupPlan();
			}
			else if (type_ == TYPE_POWERUP_CHARA_EXEC && canvas_.CheckKeyPulse(CTRL.A))
			{
				// The coaching's points go on the pilot's coached statuses, and its aura comes back.
				for (int i = 0; i < qlist1_.Length; i++)
				{
					chara_.powerupStatus_[i] += qlist1_[i][0];
				}
				chara_.auraLevel_ = value1_;
				return Pop(0);
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>Mode 0 picks a training, 1 plays it, 2 shows the gains until A; the gains go on then.</summary>
		private bool UpdateTraining()
		{
			HealEnergy(chara_);
			if (mode_ == 0)
			{
				int pages = Math.Max((list1_.Length + TRAINING_ROWS - 1) / TRAINING_ROWS, 1);
				if (canvas_.CheckKeyRepeat(CTRL.UP))
				{
					select_ = (select_ + TRAINING_ROWS - 1) % TRAINING_ROWS;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
				{
					select_ = (select_ + 1) % TRAINING_ROWS;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.LEFT) || canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + pages + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : -1)) % pages;
				}
				else if (apdat_.IsPushSoftLabel(Command.RETURN))
				{
					return Pop(-1);
				}
				int index = page_ * TRAINING_ROWS + select_;
				// The row without a training (-1) is "スキルを成長".
				if (index < list1_.Length && list1_[index] == -1 && canvas_.CheckKeyPulse(CTRL.A))
				{
					SubForm f = new SubForm(TYPE_ACQUIRE_SKILL);
					f.chara_ = chara_;
					return Push(f);
				}
				if (index < list1_.Length && canvas_.CheckKeyPulse(CTRL.A))
				{
					TrainingData t = apdat_.trainingData_[list1_[index]];
					// A greyed row (too little energy) or a cost beyond the money refuses.
					if (chara_.energy_ - t.energy_ < 0 || (t.cost_ >= 0 && !apdat_.CheckMoney(t.cost_)))
					{
						return true;
					}
					StartTraining(t);
				}
			}
			else if (mode_ == 1)
			{
				// The draw's progress gauge runs 40 ticks, 80 for animation 2.
				if (++frame_ >= (training_.animation_ == 2 ? 80 : 40))
				{
					mode_ = 2;
					frame_ = 0;
				}
			}
			else if (mode_ == 2)
			{
				frame_++;
				// The marker shows once the new totals have slid in.
				switch1_ = frame_ > 56;
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					for (int i = 0; i < list3_.Length; i++)
					{
						chara_.status_[i] = (short)(chara_.status_[i] + list3_[i]);
					}
					mode_ = 0;
					switch1_ = false;
					training_ = null;
				}
			}
			return true;
		}

		/// <summary>The announcement that chara joins (arg 1 a new pupil, 0 one called back), set up as its scene needs.</summary>
		private SubForm MakeEmployForm(Character chara, int arg)
		{
			SubForm f = new SubForm(TYPE_EMPLOY);
			f.chara_ = chara;
			f.arg1_ = arg;
			f.resEvents_ = new bririlin.unity.ui.ResourceManager[7];
			f.eventIds_ = new int[] { 2 };
			f.SetEvent(0);
			return f;
		}

		/// <summary>A pupil leaves the pupils and the hand; the save leaves out its character (state 3).</summary>
		private void DeletePupil(int id)
		{
			Character pupil = apdat_.characters_[id];
			pupil.ChangeState(3);
			apdat_.pupilList_.RemoveElement(pupil);
			if (id == (int)apdat_.save_.ints[TYPE_TOWN])
			{
				apdat_.save_.ints[TYPE_TOWN] = (SecureInt)(-1);
			}
		}

		/// <summary>
		/// Up and down choose a status row or the start row; right moves one of the coaching points
		/// (save int 15) onto the status, left takes it back; start coaches with them, back returns them.
		/// </summary>
		private bool UpdatePowerupPlan()
		{
			int rows = Character.MAIN_STATUS.Length;
			int row = select_ == POWERUP_START_ROW ? rows : select_;
			if (canvas_.CheckKeyRepeat(CTRL.UP) || canvas_.CheckKeyRepeat(CTRL.DOWN))
			{
				row = (row + rows + 1 + (canvas_.CheckKeyRepeat(CTRL.DOWN) ? 1 : -1)) % (rows + 1);
				select_ = row == rows ? POWERUP_START_ROW : row;
			}
			else if (row < rows && canvas_.CheckKeyRepeat(CTRL.RIGHT) && (int)apdat_.save_.ints[15] > 0)
			{
				list1_[Character.MAIN_STATUS[row]]++;
				apdat_.save_.ints[15] = (SecureInt)((int)apdat_.save_.ints[15] - 1);
			}
			else if (row < rows && canvas_.CheckKeyRepeat(CTRL.LEFT) && list1_[Character.MAIN_STATUS[row]] > 0)
			{
				list1_[Character.MAIN_STATUS[row]]--;
				apdat_.save_.ints[15] = (SecureInt)((int)apdat_.save_.ints[15] + 1);
			}
			else if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				apdat_.save_.ints[15] = (SecureInt)value1_;
				return Pop(-1);
			}
			else if (select_ == POWERUP_START_ROW && canvas_.CheckKeyPulse(CTRL.A))
			{
				// The coaching takes a row a status, as its draw reads them: {points, effect frame, -, gain step}.
				int[][] plan = java.util.JTool.MakeArray<int[][]>(new int[] { list1_.Length, 4 });
				int total = 0;
				for (int i = 0; i < list1_.Length; i++)
				{
					plan[i][0] = list1_[i];
					total += list1_[i];
				}
				if (total == 0)
				{
					return true;
				}
				SubForm f = new SubForm(TYPE_POWERUP_CHARA_EXEC);
				f.chara_ = chara_;
				f.qlist1_ = plan;
				formMan_.Push(this, f);
				return Pop(0);
			}
			return true;
		}

		/// <summary>Pays the training and its energy and rolls its gains into list3_, value2_ their sum.</summary>
		private void StartTraining(TrainingData t)
		{
			training_ = t;
			if (chara_.energy_ >= chara_.GetEnergyMax())
			{
				chara_.energyHealTime_ = AppData.GetTimeMillis();
			}
			chara_.energy_ -= t.energy_;
			value3_ = 0;
			if (t.cost_ >= 0)
			{
				apdat_.SubMoney(t.cost_);
			}
			else
			{
				value3_ = -t.cost_;
				apdat_.AddMoney(value3_);
			}
			trainingBigBonus_ = main.Util.Random(TRAINING_BIG_BONUS_ODDS) == 0;
			// The calendar's bonus 0 (訓練の効果が2倍!) doubles the gains, and so does a big success.
			int ratio = ((apdat_.calendarBonus_ & 1) != 0 ? 2 : 1) * (trainingBigBonus_ ? 2 : 1);
			list3_ = new int[chara_.status_.Length];
			value2_ = 0;
			for (int i = 0; i < list3_.Length; i++)
			{
				list3_[i] = t.status_[i] * ratio;
				value2_ += list3_[i];
			}
			mode_ = 1;
			frame_ = 0;
		}

		/// <summary>
		/// A figure of the prize scenes: {type, character id (-1 none), x, y, height, option, layer,
		/// frame}, then three values its motion may use; the scenes' draw reads the first eight.
		/// </summary>
		private int[] MakePrizeObject(int type, int id, int x, int y, int h, int layer, int frame)
		{
			return new int[] { type, id, x, y, h, 0, layer, frame, 0, 0, 0 };
		}

		/// <summary>The pilot's energy comes back one a GetEnergyHealTime since energyHealTime_.</summary>
		private static void HealEnergy(Character chara)
		{
			long now = AppData.GetTimeMillis();
			long heal = chara.GetEnergyHealTime();
			int max = chara.GetEnergyMax();
			if (chara.energy_ < max && now - chara.energyHealTime_ >= heal)
			{
				long ticks = (now - chara.energyHealTime_) / heal;
				chara.energy_ = (int)Math.Min(max, chara.energy_ + ticks);
				chara.energyHealTime_ += ticks * heal;
			}
		}
	}
}
