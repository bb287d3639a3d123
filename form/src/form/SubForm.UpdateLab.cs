using bririlin.unity.ui;
using data;
using game;
using game.room;
using java.lang;
using java.util;
using main;
using surface;

namespace form
{
	public partial class SubForm
	{
		// The labs' dialogs whose input _updateLab takes: customising planes, improving parts, research.
		private static readonly int[] LAB_TYPES = {
			34, 35, 36, TYPE_IMPROVE_CONFIRM, TYPE_IMPROVE_FINISH, 37, 38, 39, 40, 41, TYPE_REINFORCE_CONFIRM,
			TYPE_ANALYZE_CONFIRM, TYPE_LVUP_TECHNOLOGY_CONFIRM, TYPE_TECHNOLOGY_LVUP, TYPE_WORK_SPEEDUP,
		};
		// Frames a finish shows before A closes it.
		private const int LAB_FINISH_FRAMES = 20;
		// The item category (素材) that goes into the parts' reinforce slots.
		private const int REINFORCE_ITEM_CATEGORY = 1;

		private bool _updateLab()
		{
			frame_++;
			if (type_ == 34)
			{
				// A plane not at work lays out its parts anew (35); the rest is the plane screens' cursor.
				if (dialog_ == null && list1_.Length > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					Airplane plane = GetListPlane(list1_[page_]);
					if (plane.IsWorking())
					{
						return Push("作業中です");
					}
					dialog_ = new SubForm(35);
					dialog_.airplane_ = plane;
					dialog_.ary1_ = new Vector();
					foreach (Parts p in plane.parts_[0])
					{
						dialog_.ary1_.AddElement(p);
					}
					return Push(dialog_);
				}
				return UpdatePlaneInfo();
			}
			else if (type_ == 35)
			{
				return UpdateCustomize();
			}
			else if (type_ == 36)
			{
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(0);
				}
				return true;
			}
			else if (type_ == TYPE_IMPROVE_CONFIRM || type_ == TYPE_REINFORCE_CONFIRM || type_ == TYPE_ANALYZE_CONFIRM || type_ == TYPE_LVUP_TECHNOLOGY_CONFIRM)
			{
				int d = canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : 0;
				value3_ = AppData.ClampMin(AppData.ClampMax(value3_ + d, apdat_.GetMedal()), 0);
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return StartLaboTask();
				}
				if (apdat_.IsPushSoftLabel(Command.RETURN))
				{
					floor_.laboTask_.Stop();
					return Pop(-1);
				}
				return true;
			}
			else if (type_ == TYPE_IMPROVE_FINISH || type_ == 41 || type_ == TYPE_TECHNOLOGY_LVUP)
			{
				switch1_ = frame_ > LAB_FINISH_FRAMES;
				if (switch1_ && canvas_.CheckKeyPulse(CTRL.A))
				{
					if (type_ == TYPE_IMPROVE_FINISH)
					{
						// object_[1] is the layout the work made; the parts taken off go back to the stock.
						Parts[] after = ((Parts[][])object_)[1];
						System.Array.Copy(after, airplane_.parts_[0], after.Length);
						for (int i = 0; i < floor_.laboTask_.removeData_.Size(); i++)
						{
							apdat_.parts_.AddElement(((DataPack)floor_.laboTask_.removeData_.ElementAt(i)).GetParts());
						}
					}
					if (floor_ != null)
					{
						floor_.laboTask_.Stop();
					}
					if (type_ == 41 && parts_.specialEffects_.Size() < parts_.GetSpecialEffectSlot())
					{
						PushChoosePartsSe();
					}
					return Pop(0);
				}
				return true;
			}
			else if (type_ == 37)
			{
				if (dialog_ != null)
				{
					int r = dialog_.result_;
					dialog_ = null;
					if (r == 0)
					{
						return Pop(0);
					}
				}
				if (ary1_.Size() > 0)
				{
					UpdatePartsTableCursor();
					Vector packs = (Vector)((object[])ary1_.ElementAt(page_))[1];
					Parts parts = select_ < packs.Size() ? ((DataPack)packs.ElementAt(select_)).GetParts() : null;
					if (parts != null && canvas_.CheckKeyPulse(CTRL.A))
					{
						dialog_ = new SubForm(39);
						dialog_.parts_ = parts;
						dialog_.floor_ = floor_ != null ? floor_ : apdat_.hangar_.GetIdleFloor(2);
						return Push(dialog_);
					}
				}
			}
			else if (type_ == 38)
			{
				if (canvas_.CheckKeyRepeat(CTRL.LEFT) || canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + qlist1_.Length + (canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 1)) % qlist1_.Length;
				}
				ScrollControl(qlist1_[page_].Length, qlist1_[page_].Length);
				if (qlist1_[page_][select_] != -1 && canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(qlist1_[page_][select_]);
				}
			}
			else if (type_ == 39)
			{
				return UpdateReinforce();
			}
			else if (type_ == 40)
			{
				// 0 deletes the slot's item, 1 reuses it.
				ScrollControl(2, 2);
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(select_);
				}
			}
			else if (type_ == TYPE_WORK_SPEEDUP)
			{
				int d = canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : 0;
				value3_ = AppData.ClampMin(AppData.ClampMax(value3_ + d, apdat_.GetMedal()), 0);
				if (value3_ > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					apdat_.SubMedal(value3_, 0);
					if (floor_.state_ == 1)
					{
						floor_.buildTimeLength_ -= value3_ * LaboTask.MEDAL_TIME;
					}
					else
					{
						floor_.laboTask_.timeLength_ -= value3_ * LaboTask.MEDAL_TIME;
					}
					return Pop(0);
				}
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>
		/// The new layout (ary1_ keeps the plane's own, a part a slot): A on a slot chooses its part (24);
		/// A on "次へ" asks to start the work for the parts' costs.
		/// </summary>
		private bool UpdateCustomize()
		{
			if (dialog_ != null)
			{
				int r = dialog_.result_;
				Vector layout = dialog_.ary1_;
				bool confirm = dialog_.type_ == TYPE_IMPROVE_CONFIRM;
				dialog_ = null;
				if (confirm && r == 0)
				{
					return Pop(0);
				}
				if (confirm)
				{
					SetLayout(layout);
				}
				// The key that closed it is not this screen's.
				return true;
			}
			// The plane carries the new layout while this screen is open; ary1_ keeps its own.
			int n = ary1_.Size();
			if (canvas_.CheckKeyRepeat(CTRL.UP))
			{
				select_ = (select_ + n) % (n + 1);
			}
			else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
			{
				select_ = (select_ + 1) % (n + 1);
			}
			else if (canvas_.CheckKeyRepeat(CTRL.LEFT) || canvas_.CheckKeyRepeat(CTRL.RIGHT))
			{
				page_ = (page_ + 1) % 2;
			}
			else if (canvas_.CheckKeyPulse(CTRL.A))
			{
				if (select_ == n)
				{
					if (apdat_.GetAirplaneImproveTime(airplane_, ary1_) == 0)
					{
						return true;
					}
					// The confirmation takes the new layout as its ary1_, its parts' cost (the screen's 合計) and the plane as it is.
					dialog_ = new SubForm(TYPE_IMPROVE_CONFIRM);
					dialog_.airplane_ = airplane_;
					dialog_.ary1_ = new Vector();
					foreach (Parts p in airplane_.parts_[0])
					{
						dialog_.ary1_.AddElement(p);
						if (p != null && !ary1_.Contains(p))
						{
							dialog_.value1_ += p.GetImproveCost();
						}
					}
					SetLayout(ary1_);
					return Push(dialog_);
				}
				if (airplane_.parts_[0][select_] == null && !HasStockParts(false))
				{
					return true;
				}
				dialog_ = new SubForm(24);
				dialog_.airplane_ = airplane_;
				dialog_.parts_ = airplane_.parts_[0][select_];
				dialog_.value2_ = select_;
				dialog_.dialog_ = this;
				return Push(dialog_);
			}
			else if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				SetLayout(ary1_);
				return Pop(-1);
			}
			return true;
		}

		private void SetLayout(Vector layout)
		{
			for (int i = 0; i < layout.Size(); i++)
			{
				airplane_.parts_[0][i] = (Parts)layout.ElementAt(i);
			}
		}

		/// <summary>
		/// The part's slots (qlist1_ {item index, 1 the item is in the slot now}) and "スタートする": A on a slot
		/// picks its material (38) or, over an item in use, deletes or reuses it (40).
		/// </summary>
		private bool UpdateReinforce()
		{
			int n = qlist1_.Length;
			if (dialog_ != null)
			{
				int r = dialog_.result_;
				if (dialog_.type_ == 38 && r != -1)
				{
					qlist1_[select_] = new int[] { r, 0, 0 };
				}
				else if (dialog_.type_ == 40 && r != -1)
				{
					qlist1_[select_] = new int[] { -1, 0, 0 };
					ary1_.AddElement(new int[] { select_, 0, r });
				}
				else if (dialog_.type_ == TYPE_REINFORCE_CONFIRM && r == 0)
				{
					return Pop(0);
				}
				dialog_ = null;
			}
			if (canvas_.CheckKeyRepeat(CTRL.UP))
			{
				select_ = (select_ + n) % (n + 1);
			}
			else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
			{
				select_ = (select_ + 1) % (n + 1);
			}
			else if (canvas_.CheckKeyPulse(CTRL.A))
			{
				if (select_ < n)
				{
					if (qlist1_[select_][1] == 1)
					{
						dialog_ = new SubForm(40);
						dialog_.item_ = apdat_.items_[qlist1_[select_][0]];
						dialog_.parts_ = parts_;
						dialog_.reinSlot_ = parts_.reinforceSlot_[select_];
						return Push(dialog_);
					}
					dialog_ = new SubForm(38);
					dialog_.parts_ = parts_;
					dialog_.reinSlot_ = parts_.reinforceSlot_[select_];
					dialog_.item_ = qlist1_[select_][0] != -1 ? apdat_.items_[qlist1_[select_][0]] : null;
					dialog_.list1_ = GetReinforceItems();
					dialog_.list2_ = list1_;
					return Push(dialog_);
				}
				return StartReinforce();
			}
			else if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>A reinforced part with a free special effect slot chooses one (TYPE_CHOOSE_PARTS_SE) in place of this dialog.</summary>
		private void PushChoosePartsSe()
		{
			// Each effect is offered as strong as the part's reinforce slots are in all.
			int value = 0;
			foreach (Parts.ReinforceSlot slot in parts_.reinforceSlot_)
			{
				foreach (int[] eff in parts_.GetReinforce(slot.type_, slot.itemId_ == -1 ? null : apdat_.itemData_[slot.itemId_], slot.quality_, slot.bonus_))
				{
					value += eff[1];
				}
			}
			if (value == 0)
			{
				return;
			}
			SubForm f = new SubForm(TYPE_CHOOSE_PARTS_SE);
			f.parts_ = parts_;
			f.qlist1_ = new int[apdat_.specialEffectData_.Length][];
			for (int i = 0; i < f.qlist1_.Length; i++)
			{
				f.qlist1_[i] = new int[] { i, value, 0, 0 };
			}
			formMan_.Push(this, f);
		}

		/// <summary>The materials in stock (item indexes), less those already queued in the other slots.</summary>
		private int[] GetReinforceItems()
		{
			Vector vec = new Vector();
			for (int i = 0; i < apdat_.items_.Length; i++)
			{
				Item item = apdat_.items_[i];
				long stock = item == null ? 0 : item.GetStock();
				for (int j = 0; j < qlist1_.Length; j++)
				{
					if (j != select_ && qlist1_[j][0] == i && qlist1_[j][1] == 0)
					{
						stock--;
					}
				}
				if (item != null && item.GetCategoryId() == REINFORCE_ITEM_CATEGORY && stock > 0)
				{
					vec.AddElement(new JInteger(i));
				}
			}
			return Util.IntegerVectorToIntAry(vec);
		}

		/// <summary>Queues the slots' materials on the heavy lab and asks to start (TYPE_REINFORCE_CONFIRM).</summary>
		private bool StartReinforce()
		{
			if (apdat_.GetPartsReinforceTime(parts_, qlist1_) == 0 || floor_ == null)
			{
				return true;
			}
			int cost = 0;
			Vector inserts = new Vector();
			int[][] removes = new int[qlist1_.Length][];
			int[][] material = new int[qlist1_.Length][];
			for (int i = 0; i < qlist1_.Length; i++)
			{
				int now = apdat_.GetItemIndex(parts_.reinforceSlot_[i].itemId_, parts_.reinforceSlot_[i].quality_);
				bool kept = qlist1_[i][1] == 1;
				removes[i] = new int[] { kept ? -1 : now, 0 };
				material[i] = new int[] { qlist1_[i][0], 0 };
				if (!kept && qlist1_[i][0] != -1)
				{
					cost += apdat_.items_[qlist1_[i][0]].GetReinforceCost();
					inserts.AddElement(new int[] { i, qlist1_[i][0], 1 });
				}
			}
			// A removed item chosen for reuse (40) goes back to the stock for its recycle cost in points.
			Vector reuse = new Vector();
			int points = 0;
			for (int i = 0; i < ary1_.Size(); i++)
			{
				int[] a = (int[])ary1_.ElementAt(i);
				int now = removes[a[0]][0];
				if (a[2] == 1 && now != -1 && qlist1_[a[0]][1] == 0)
				{
					reuse.AddElement(new JInteger(now));
					points += apdat_.items_[now].GetRecycleCost();
				}
			}
			if (!apdat_.CheckMoney(cost))
			{
				return Push("お金が足りません");
			}
			if ((int)apdat_.save_.ints[15] < points)
			{
				return Push("ポイントが足りません");
			}
			floor_.laboTask_.materialSlot_ = material;
			dialog_ = new SubForm(TYPE_REINFORCE_CONFIRM);
			dialog_.floor_ = floor_;
			dialog_.parts_ = parts_;
			dialog_.value1_ = cost;
			dialog_.value2_ = points;
			dialog_.ary1_ = reuse;
			dialog_.qlist1_ = removes;
			dialog_.qlist2_ = new int[inserts.Size()][];
			for (int i = 0; i < inserts.Size(); i++)
			{
				dialog_.qlist2_[i] = (int[])inserts.ElementAt(i);
			}
			return Push(dialog_);
		}

		/// <summary>"作業スタート": pays the cost (value1_) and the medals, takes what the work uses and starts the clock.</summary>
		private bool StartLaboTask()
		{
			LaboTask task = floor_.laboTask_;
			if (!apdat_.CheckMoney(value1_))
			{
				return Push("お金が足りません");
			}
			apdat_.SubMoney(value1_);
			apdat_.SubMedal(value3_, 0);
			if (task.type_ == 1)
			{
				for (int i = 0; i < ary1_.Size(); i++)
				{
					Parts p = (Parts)ary1_.ElementAt(i);
					apdat_.parts_.RemoveElement(p);
					airplane_.parts_[0][i] = p;
				}
			}
			else if (task.type_ == 0)
			{
				foreach (int[] row in qlist2_)
				{
					apdat_.items_[row[1]].AddStock(-row[2]);
				}
				for (int i = 0; i < ary1_.Size(); i++)
				{
					apdat_.items_[((JInteger)ary1_.ElementAt(i)).IntValue()].AddStock(1);
				}
				apdat_.AddPoint(-value2_);
			}
			else if (task.type_ == 3)
			{
				int j = 0;
				foreach (int index in list1_)
				{
					if (index != -1)
					{
						Item item = apdat_.items_[index];
						item.AddStock(-1);
						task.analyzeResult_[j++][2] = Util.Random(100) < item.GetAnalyzeRatio(list1_) ? 1 : 0;
					}
				}
			}
			else if (task.type_ == 4)
			{
				TechnologyData data = task.target_.GetTechnology();
				apdat_.itemData_[data.levelups_[data.level_][0]].AddStock(-data.levelups_[data.level_][1]);
			}
			task.Start(value3_);
			if (task.type_ <= 1)
			{
				SubForm f = new SubForm(36);
				f.floor_ = floor_;
				formMan_.Push(this, f);
			}
			return Pop(0);
		}
	}
}
