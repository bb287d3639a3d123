using bririlin.unity.ui;
using data;
using game;
using main;

namespace form
{
	public partial class SubForm
	{
		// The expedition's dialogs whose input _updateField takes.
		private static readonly int[] FIELD_TYPES = {
			26, 27, TYPE_ADVENTURE_PLAN, TYPE_LUNCH_SELECT, TYPE_INVENTORY_SELECT, 45, TYPE_USE_INVENTORY_SELECT,
			TYPE_FIGHTER_STATUS_LIST, TYPE_ESCAPE_SELECT, TYPE_CONTACT, TYPE_NEW_FIELD,
		};

		/// <summary>Planning a sortie (area, stage, team, tools, lunch, helper) and the field's own dialogs.</summary>
		private bool _updateField()
		{
			if (type_ == 26)
			{
				int[] list = qlist1_[page_];
				ScrollControl(list.Length, 4);
				if (canvas_.CheckKeyPulse(CTRL.A) && select_ < list.Length && list[select_] != -1)
				{
					SubForm f = new SubForm(apdat_.areaData_[list[select_]].IsChallenge() ? TYPE_CHALLENGE_AREA : 27);
					f.area_ = apdat_.areaData_[list[select_]];
					return Push(f);
				}
			}
			else if (type_ == 27)
			{
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					page_ = (page_ - 1 + list1_.Length) % list1_.Length;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + 1) % list1_.Length;
				}
				else if (canvas_.CheckKeyPulse(CTRL.A))
				{
					SubForm f = new SubForm(TYPE_ADVENTURE_PLAN);
					f.area_ = area_;
					f.stage_ = apdat_.stageData_[list1_[page_]];
					return Push(f);
				}
			}
			else if (type_ == TYPE_ADVENTURE_PLAN && (thState_ != 0 || !apdat_.IsPushSoftLabel(Command.RETURN)))
			{
				return UpdateAdventurePlan();
			}
			else if (type_ == TYPE_LUNCH_SELECT)
			{
				ScrollControl(list1_.Length, 5);
				if (canvas_.CheckKeyPulse(CTRL.A) && list1_.Length > 0)
				{
					ItemData lunch = list1_[select_] == -1 ? null : apdat_.itemData_[list1_[select_]];
					// A lunch still being made (state 4) cannot be taken.
					if (lunch != null && lunch.state_ == 4)
					{
						return true;
					}
					itemData_ = lunch;
					return Pop(select_);
				}
			}
			else if (type_ == TYPE_INVENTORY_SELECT)
			{
				ScrollControl(list1_.Length, 6);
				if (canvas_.CheckKeyPulse(CTRL.A) && list1_.Length > 0)
				{
					int[] slot = (int[])object_;
					// The tool loaded before goes back to the stock; a tool out of stock is bought at departure (1).
					if (slot[0] != -1 && slot[1] == 0)
					{
						apdat_.itemData_[slot[0]].AddStock(1);
					}
					slot[0] = list1_[select_];
					slot[1] = 0;
					if (slot[0] != -1 && apdat_.GetStockItem(slot[0]) > 0)
					{
						apdat_.itemData_[slot[0]].AddStock(-1);
					}
					else if (slot[0] != -1)
					{
						slot[1] = 1;
					}
					return Pop(select_);
				}
			}
			else if (type_ == 45)
			{
				ScrollControl(consortList_.Length, consortList_.Length);
				if (canvas_.CheckKeyPulse(CTRL.A) && consortList_.Length > 0)
				{
					return Pop(select_);
				}
			}
			else if (type_ == TYPE_USE_INVENTORY_SELECT || type_ == TYPE_CONTACT)
			{
				ScrollControl(list1_ == null ? CONTACT_COMMANDS : list1_.Length, 6);
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					// An empty slot, or a tool greyed for here (its skill not for the field or the battle), refuses.
					if (type_ == TYPE_USE_INVENTORY_SELECT)
					{
						ItemData tool = apdat_.advInventory_[select_];
						bool field = formMan_.GetForm(0) == apdat_.frmField_;
						if (tool == null || (field ? !tool.GetSkill().IsField() : !tool.GetSkill().IsBattle()))
						{
							return true;
						}
					}
					// あいさつする and 話しかける: the other team answers in the contact's talk window (talk type 5); 出発する closes.
					if (type_ == TYPE_CONTACT && list1_[select_] != EnumTownCommand.LEAVE)
					{
						SubForm talk = MakeTalkForm(CONTACT_TALKS[select_], null);
						talk.talkType_ = 5;
						return Push(talk);
					}
					return Pop(select_);
				}
			}
			else if (type_ == TYPE_FIGHTER_STATUS_LIST || type_ == TYPE_ESCAPE_SELECT)
			{
				int n = 0;
				while (n < fighters_.Length && fighters_[n] != null)
				{
					n++;
				}
				ScrollControl(n, n);
				if (canvas_.CheckKeyPulse(CTRL.A) && n > 0)
				{
					if (type_ == TYPE_ESCAPE_SELECT)
					{
						return Pop(select_);
					}
					SubForm f = new SubForm(TYPE_FIGHTER_STATUS);
					f.fighters_ = new Fighter[n];
					System.Array.Copy(fighters_, f.fighters_, n);
					f.page_ = select_;
					f.fighter_ = fighters_[select_];
					f.unit_ = fighters_[select_].unit_;
					return Push(f);
				}
			}
			else if (type_ == TYPE_NEW_FIELD)
			{
				frame_++;
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(0);
				}
				return true;
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				if (type_ == TYPE_ADVENTURE_PLAN)
				{
					ReturnAdventureInventory();
				}
				return Pop(-1);
			}
			return true;
		}

		// The rows a contact with another team offers: あいさつする, 話しかける, 出発する.
		private const int CONTACT_COMMANDS = 3;
		// The talks (talk.txt) of the rows あいさつする and 話しかける.
		private static readonly int[] CONTACT_TALKS = { 17, 18 };

		/// <summary>
		/// 探検準備: selects_ is {slot, row}, the rows the plane, the pilot, the tools and lunch, and "出発する".
		/// Departing asks the server for helpers (thread 0), offers them (45), then builds the field (thread 1).
		/// </summary>
		private bool UpdateAdventurePlan()
		{
			if (thState_ == 1)
			{
				return true;
			}
			if (thState_ == 2 || thState_ == 3)
			{
				int mode = thMode_;
				bool ok = thState_ == 2;
				thState_ = 0;
				if (mode == 0)
				{
					// With no helpers the sortie goes on without one.
					if (!ok)
					{
						dialog_ = SubForm.MakeDialog(apdat_.GetHttpErrorText());
						return Push(dialog_);
					}
					consortList_ = (Character[])thResult_;
					dialog_ = new SubForm(45);
					dialog_.area_ = area_;
					dialog_.consortList_ = consortList_;
					return Push(dialog_);
				}
				if (!ok && (thResult_ == null || thResult_ != apdat_.field_))
				{
					return Push(apdat_.GetHttpErrorText());
				}
				Depart();
				return formMan_.ChangeCurrentForm(apdat_.frmField_);
			}
			if (dialog_ != null)
			{
				SubForm d = dialog_;
				dialog_ = null;
				if (d.type_ == TYPE_LUNCH_SELECT && d.result_ != -1)
				{
					itemData_ = d.itemData_;
					value3_ = 0;
				}
				else if (d.type_ == 29 && d.result_ == 0)
				{
					// The slot takes the plane; a slot that had it takes the slot's plane before (乗機を交換する).
					int plane = d.airplane_ == null ? -1 : apdat_.airplanes_.IndexOf(d.airplane_);
					for (int n = 0; n < qlist1_.Length; n++)
					{
						if (plane != -1 && qlist1_[n][1] == plane)
						{
							qlist1_[n][1] = qlist1_[selects_[0]][1];
						}
					}
					qlist1_[selects_[0]][1] = plane;
				}
				else if (d.type_ == TYPE_LOBBY && d.result_ == 0)
				{
					Depart();
					return formMan_.ChangeCurrentForm(apdat_.frmField_);
				}
				else if (d.type_ == 45 || d.type_ == 1)
				{
					// The helper flies in the team's last slot, where the battle start looks for it.
					Character helper = d.type_ == 45 && d.result_ != -1 ? consortList_[d.result_] : null;
					if (helper != null)
					{
						apdat_.battleTeam_[apdat_.battleTeam_.Length - 1] = helper;
					}
					ThreadStart(1);
				}
				return true;
			}
			int row = selects_[1];
			int count = GetPlanSlots(row);
			if (canvas_.CheckKeyRepeat(CTRL.UP))
			{
				selects_[1] = AppData.ClampMin(row - 1, 0);
			}
			else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
			{
				selects_[1] = AppData.ClampMax(row + 1, 3);
			}
			else if (canvas_.CheckKeyRepeat(CTRL.LEFT))
			{
				selects_[0] = (selects_[0] - 1 + count) % count;
			}
			else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
			{
				selects_[0] = (selects_[0] + 1) % count;
			}
			else if (canvas_.CheckKeyPulse(CTRL.A))
			{
				int slot = selects_[0];
				if (row == 0)
				{
					// 搭乗機を選びましょう over the team's slots (qlist1_).
					dialog_ = new SubForm(29);
					dialog_.qlist1_ = qlist1_;
					dialog_.chara_ = qlist1_[slot][0] == -1 ? null : apdat_.characters_[qlist1_[slot][0]];
					dialog_.airplane_ = qlist1_[slot][1] == -1 ? null : (Airplane)apdat_.airplanes_.ElementAt(qlist1_[slot][1]);
					return Push(dialog_);
				}
				if (row == 1)
				{
					qlist1_[slot][0] = NextPlanPilot(slot);
				}
				else if (row == 2 && slot < adventureInventory_.Length)
				{
					SubForm f = new SubForm(TYPE_INVENTORY_SELECT);
					f.object_ = adventureInventory_[slot];
					return Push(f);
				}
				else if (row == 2)
				{
					dialog_ = new SubForm(TYPE_LUNCH_SELECT);
					dialog_.itemData_ = itemData_;
					return Push(dialog_);
				}
				else
				{
					return StartAdventure();
				}
			}
			selects_[0] = AppData.ClampMax(selects_[0], GetPlanSlots(selects_[1]) - 1);
			return true;
		}

		/// <summary>The slots of a row of 探検準備: the team's, the tools and the lunch (when it is open), the one command.</summary>
		private int GetPlanSlots(int row)
		{
			if (row == 2)
			{
				return adventureInventory_.Length + (apdat_.Check(0x20000L) ? 1 : 0);
			}
			return row == 3 ? 1 : qlist1_.Length;
		}

		/// <summary>The next free member (a character id, column 0 of qlist1_) after the slot's, or -1 for none.</summary>
		private int NextPlanPilot(int slot)
		{
			java.util.Vector vec = new java.util.Vector();
			vec.AddElement(new java.lang.JInteger(-1));
			for (int i = 0; i < apdat_.members_.Size(); i++)
			{
				Character chara = (Character)apdat_.members_.ElementAt(i);
				if (chara.state_ != 2)
				{
					continue;
				}
				bool used = false;
				for (int n = 0; n < qlist1_.Length; n++)
				{
					used |= n != slot && qlist1_[n][0] == chara.id_;
				}
				if (!used)
				{
					vec.AddElement(new java.lang.JInteger(chara.id_));
				}
			}
			int[] ids = Util.IntegerVectorToIntAry(vec);
			return ids[(System.Array.IndexOf(ids, qlist1_[slot][0]) + 1) % ids.Length];
		}

		/// <summary>The cost of departing: the fee, a lunch paid in money and the tools bought for the trip.</summary>
		private long GetAdventureCost()
		{
			long cost = stage_.GetDepartCost();
			if (itemData_ != null && value3_ == 0)
			{
				cost += itemData_.GetPrice();
			}
			for (int n = 0; n < adventureInventory_.Length; n++)
			{
				if (adventureInventory_[n][0] != -1 && adventureInventory_[n][1] == 1)
				{
					cost += apdat_.itemData_[adventureInventory_[n][0]].GetPrice();
				}
			}
			return cost;
		}

		/// <summary>"出発する": a team with pilots in planes, the stamina and the money; then the helpers are asked for.</summary>
		private bool StartAdventure()
		{
			int pilots = 0;
			for (int n = 0; n < qlist1_.Length; n++)
			{
				if (qlist1_[n][0] != -1 && qlist1_[n][1] == -1)
				{
					return Push("搭乗機を選んでください");
				}
				pilots += qlist1_[n][0] != -1 ? 1 : 0;
			}
			if (pilots == 0)
			{
				return Push("パイロットを選んでください");
			}
			if (stage_.GetStaminaCost() > (int)apdat_.save_.ints[25])
			{
				return Push(MakeDialog("スタミナが足りません", TYPE_DIALOG_STAMINA));
			}
			if (!apdat_.CheckMoney(GetAdventureCost()))
			{
				return Push(MakeDialog("お金が足りません", TYPE_DIALOG_MONEY));
			}
			apdat_.battleTeam_[apdat_.battleTeam_.Length - 1] = null;
			for (int n = 0; n < apdat_.sortiePilots_.Length; n++)
			{
				apdat_.sortiePilots_[n] = n < qlist1_.Length && qlist1_[n][0] != -1 ? apdat_.characters_[qlist1_[n][0]] : null;
				apdat_.sortiePlanes_[n] = n < qlist1_.Length && qlist1_[n][1] != -1 ? (Airplane)apdat_.airplanes_.ElementAt(qlist1_[n][1]) : null;
				apdat_.battleTeam_[n] = apdat_.sortiePilots_[n];
				if (apdat_.battleTeam_[n] != null)
				{
					apdat_.battleTeam_[n].plane_ = apdat_.sortiePlanes_[n];
					apdat_.battleTeam_[n].lastPlaneId_ = apdat_.sortiePlanes_[n].id_;
				}
			}
			if (area_.IsChallenge())
			{
				return PushLobby();
			}
			if (apdat_.sortiePilots_[apdat_.sortiePilots_.Length - 1] != null)
			{
				ThreadStart(1);
			}
			else
			{
				ThreadStart(0);
			}
			return true;
		}

		/// <summary>The field is built: the stamina, the money, the lunch and the tools go with the team.</summary>
		private void Depart()
		{
			apdat_.SubMoney(GetAdventureCost());
			apdat_.AddStamina(-stage_.GetStaminaCost());
			if (itemData_ != null)
			{
				if (value3_ == 1)
				{
					apdat_.itemData_[5].AddStock(-1);
				}
				itemData_.ChangeState(4);
				itemData_.lunchReadyBegin_ = AppData.GetTimeMillis();
				apdat_.field_.EatLunch(itemData_);
			}
			apdat_.advInventory_ = new ItemData[adventureInventory_.Length];
			apdat_.advInventoryRecord_ = new int[adventureInventory_.Length];
			for (int n = 0; n < adventureInventory_.Length; n++)
			{
				int id = adventureInventory_[n][0];
				apdat_.advInventory_[n] = id == -1 ? null : apdat_.itemData_[id];
				apdat_.advInventoryRecord_[n] = id;
			}
			stage_.tryCnt_++;
			// A hired mercenary's contract runs for its sorties.
			foreach (Character chara in apdat_.battleTeam_)
			{
				if (chara != null && chara.IsMercenary() && apdat_.members_.Contains(chara))
				{
					chara.sortieCount_++;
				}
			}
		}

		/// <summary>Leaving 探検準備 puts the tools taken out for it back in the stock.</summary>
		private void ReturnAdventureInventory()
		{
			for (int n = 0; n < adventureInventory_.Length; n++)
			{
				if (adventureInventory_[n][0] != -1 && adventureInventory_[n][1] == 0)
				{
					apdat_.itemData_[adventureInventory_[n][0]].AddStock(1);
				}
			}
		}

		private void RegistLoadImage(Seb seb, string[] imageFiles, bool[] loadList)
		{
			int max = seb.GetMaxFrame();
			for (int i = 0; i < max; i++)
			{
				int[][] sprites = seb.GetSprites(i);
				for (int j = 0; j < sprites.Length; j++)
				{
					int index = sprites[j][1];
					if (0 <= index && index < imageFiles.Length && imageFiles[index] != null)
					{
						loadList[index] = true;
					}
				}
			}
		}
	}
}
