using System;
using data;
using game;
using game.room;
using main;

namespace form
{
	public partial class SubForm
	{
		// The base's rooms and the tool cafe.
		private static readonly int[] ROOM_TYPES = { TYPE_FLOOR_EDIT, TYPE_CREATE_FLOOR_SELECT, TYPE_FLOOR_INFO, TYPE_FLOOR_BUILD, TYPE_BUILD_CONFIRM, TYPE_BUILD_FINISH,
			TYPE_NEW_FLOOR, TYPE_ADD_FLOOR, TYPE_USE_TOOL_SELECT, TYPE_USE_TOOL, TYPE_USE_TOOL_CHARA };
		// The dialogs of a lab's rows, by LABOMENUTEXT index: improving parts, customising, analysing, technology.
		private static readonly int[] LABO_TYPES = { 37, 34, TYPE_ANALYZE, TYPE_LVUP_TECHNOLOGY_LIST };
		// The frames the edit screen shows a new construction before its list takes keys again.
		private const int FLOOR_EDIT_ANIMATION = 28;
		// The frame from which the finish and announcement dialogs take a tap, as their draw reveals their text.
		private const int ROOM_TEXT_FRAME = 17;
		// The frame from which the tool's result window is up (approach, shaking, opening).
		private const int USE_TOOL_RESULT_FRAME = 8 + 20 + 13 + 5;

		/// <summary>
		/// The rooms: the edit list opens a slot's construction, an expansion, or a room's info; the
		/// construction is chosen, confirmed with medals and paid. The tool cafe starts a tool or
		/// opens a finished one.
		/// </summary>
		private bool _updateRooms()
		{
			if ((object)dialog_ != null)
			{
				int result = dialog_.result_;
				int type = dialog_.type_;
				dialog_ = null;
				return UpdateRoomsReturn(type, result);
			}
			if (type_ == TYPE_BUILD_FINISH || type_ == TYPE_NEW_FLOOR || type_ == TYPE_ADD_FLOOR)
			{
				if (frame_ >= ROOM_TEXT_FRAME && canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(0);
				}
				return true;
			}
			if (type_ == TYPE_USE_TOOL && mode_ == 1)
			{
				frame_++;
				if (frame_ >= USE_TOOL_RESULT_FRAME && canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(0);
				}
				return true;
			}
			if (type_ == TYPE_FLOOR_EDIT && mode_ != 0)
			{
				if (++frame_ >= FLOOR_EDIT_ANIMATION || canvas_.CheckKeyPulse(CTRL.A))
				{
					mode_ = 0;
				}
				return true;
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			if (type_ == TYPE_FLOOR_EDIT)
			{
				return UpdateFloorEdit();
			}
			else if (type_ == TYPE_CREATE_FLOOR_SELECT)
			{
				page_ = (page_ + GetLeftRight() + list1_.Length) % list1_.Length;
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					FloorData fdata = apdat_.floorData_[list1_[page_]];
					// A unique room with none left is greyed.
					if (fdata.IsUnique() && fdata.haveNum_ <= 0)
					{
						return true;
					}
					if (!apdat_.CheckMoney(fdata.GetBuildCost()))
					{
						return Push("お金が足りません");
					}
					SubForm f = PushRoom(TYPE_BUILD_CONFIRM, floor_);
					f.floorData_ = fdata;
					return Push(f);
				}
			}
			else if (type_ == TYPE_BUILD_CONFIRM)
			{
				value3_ = AppData.Clamp(value3_ + GetLeftRight(), 0, apdat_.GetMedal());
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					if (floorData_.IsUnique() && floorData_.haveNum_ <= 0)
					{
						return true;
					}
					long cost = floorData_.GetBuildCost();
					if (!apdat_.CheckMoney(cost))
					{
						return Push("お金が足りません");
					}
					apdat_.AddMoney(-cost);
					apdat_.AddMedal(-value3_, 0);
					if (floorData_.IsUnique())
					{
						floorData_.haveNum_--;
					}
					long time = floorData_.GetBuildTimeLength(value3_);
					HangarFloor room = apdat_.hangar_.BuildFloor(floorData_.id_, floor_, time == 0L, AppDefine.DIRECTION_DOWN);
					room.buildTimeLength_ = time;
					apdat_.frmGame_.ResetOffscreen();
					return Pop(0);
				}
			}
			else if (type_ == TYPE_FLOOR_INFO)
			{
				return UpdateFloorInfo();
			}
			else if (type_ == TYPE_FLOOR_BUILD)
			{
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					// The room goes; its place is a slot to build on again.
					foreach (HangarFloor[] row in apdat_.hangar_.floors_)
					{
						int i = Array.IndexOf(row, floor_);
						if (i != -1)
						{
							row[i] = new HangarFloor(0);
						}
					}
					apdat_.frmGame_.ResetOffscreen();
					return Pop(0);
				}
			}
			else if (type_ == TYPE_USE_TOOL_SELECT)
			{
				ScrollControl(qlist1_.Length, 5);
				if (qlist1_.Length > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					ItemData item = apdat_.itemData_[qlist1_[select_][0]];
					int running = (int)apdat_.save_.ints[TYPE_ADD_FLOOR];
					// The running tool opens once its time has passed; another one that takes time waits for it.
					if (running == item.id_ && (long)apdat_.save_.lngs[23] - (AppData.GetTimeMillis() - (long)apdat_.save_.lngs[22]) > 0L)
					{
						return true;
					}
					if (running != -1 && running != item.id_ && item.GetUseItemTime(0) > 0L)
					{
						return Push("使用中のアイテムがあります");
					}
					SubForm f = PushRoom(TYPE_USE_TOOL, null);
					f.itemData_ = item;
					if (running == item.id_)
					{
						f.mode_ = 1;
						f.ary1_ = apdat_.UseTool(item);
						f.data_ = (DataPack)f.ary1_.FirstElement();
					}
					return Push(f);
				}
			}
			else if (type_ == TYPE_USE_TOOL)
			{
				bool timed = itemData_.GetUseItemTime(0) > 0L;
				if (timed)
				{
					value1_ = AppData.Clamp(value1_ + GetLeftRight(), 0, apdat_.GetMedal());
				}
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					apdat_.AddMedal(-value1_, 0);
					long time = itemData_.GetUseItemTime(value1_);
					if (time > 0L)
					{
						apdat_.StartUseTool(itemData_, time);
						return Pop(0);
					}
					ary1_ = apdat_.UseTool(itemData_);
					data_ = (DataPack)ary1_.FirstElement();
					arg1_ = timed ? 1 : 0;
					mode_ = 1;
					frame_ = 0;
				}
			}
			else if (type_ == TYPE_USE_TOOL_CHARA)
			{
				page_ = (page_ + GetLeftRight() + list1_.Length) % list1_.Length;
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(list1_[page_]);
				}
			}
			return true;
		}

		/// <summary>The cursor over the rows of two; A opens a slot's construction, the expansion, or a room's info.</summary>
		private bool UpdateFloorEdit()
		{
			java.util.Vector built = apdat_.hangar_.FinishBuild();
			if (built.Size() > 0)
			{
				floorTable_ = GetFloorEditTable();
				apdat_.frmGame_.ResetOffscreen();
				SubForm f = PushRoom(TYPE_BUILD_FINISH, null);
				f.ary1_ = built;
				return Push(f);
			}
			int n = floorTable_.Length;
			if (canvas_.CheckKeyRepeat(CTRL.UP))
			{
				select_ = (select_ - 1 + n) % n;
			}
			else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
			{
				select_ = (select_ + 1) % n;
			}
			ScrollUpdate(n, 4);
			int cols = floorTable_[select_].Length;
			select2_ = (AppData.ClampMax(select2_, cols - 1) + GetLeftRight() + cols) % cols;
			if (!canvas_.CheckKeyPulse(CTRL.A))
			{
				return true;
			}
			HangarFloor floor = floorTable_[select_][select2_];
			if (floor.modelId_ == -1)
			{
				ItemData gift = apdat_.itemData_[TYPE_GIFT];
				// A gift in stock pays for the expansion; else its cost.
				if (gift.GetStock() > 0L)
				{
					apdat_.SubStockItem(gift.id_, 1);
				}
				else if (!apdat_.CheckMoney(apdat_.hangar_.GetExpandCost()))
				{
					return Push("お金が足りません");
				}
				else
				{
					apdat_.AddMoney(-apdat_.hangar_.GetExpandCost());
				}
				apdat_.hangar_.ExpandFloor();
				floorTable_ = GetFloorEditTable();
				apdat_.frmGame_.ResetOffscreen();
				return true;
			}
			if (floor.modelId_ == 0)
			{
				foreach (FloorData d in apdat_.floorData_)
				{
					if (d != null && d.state_ == 1 && d.Check(2))
					{
						return Push(PushRoom(TYPE_CREATE_FLOOR_SELECT, floor));
					}
				}
				return Push("建設できる部屋がありません");
			}
			return Push(PushRoom(TYPE_FLOOR_INFO, floor));
		}

		// A room the player built (flag 2), finished, with no work running and no plane in it.
		private bool CheckRemoveFloor()
		{
			if (floor_.planes_ != null)
			{
				foreach (Airplane p in floor_.planes_)
				{
					if (p != null)
					{
						return false;
					}
				}
			}
			return floor_.GetData() != null && floor_.GetData().Check(2) && floor_.state_ == 0 && (floor_.laboTask_ == null || floor_.laboTask_.type_ == -1);
		}

		/// <summary>A building room speeds up; an idle lab opens its rows' work; a running one speeds up or stops; a plane room shows its plane, the store its belongings; 撤去 opens its removal.</summary>
		private bool UpdateFloorInfo()
		{
			LaboTask task = floor_.laboTask_;
			if (CheckRemoveFloor() && apdat_.IsPushSoftLabel(Command.REMOVE))
			{
				return Push(PushRoom(TYPE_FLOOR_BUILD, floor_));
			}
			if (floor_.state_ == 0 && task != null && task.type_ == -1)
			{
				select_ = (select_ + GetLeftRight() + qlist1_.Length) % qlist1_.Length;
			}
			else if (task != null)
			{
				select2_ = (select2_ + GetLeftRight() + 2) % 2;
			}
			if (!canvas_.CheckKeyPulse(CTRL.A))
			{
				return true;
			}
			if (floor_.state_ == 1)
			{
				SubForm f = PushRoom(TYPE_WORK_SPEEDUP, floor_);
				f.valueL1_ = floor_.buildTimeLength_ - (AppData.GetTimeMillis() - floor_.buildTimeBegin_);
				return Push(f);
			}
			if (task != null && task.type_ == -1)
			{
				// A greyed row refuses.
				if (qlist1_[select_][1] == 0)
				{
					return true;
				}
				return Push(PushRoom(LABO_TYPES[qlist1_[select_][0]], floor_));
			}
			if (task != null)
			{
				if (select2_ == 1)
				{
					task.Stop();
					UpdateLaboMenu();
					return true;
				}
				SubForm f = PushRoom(TYPE_WORK_SPEEDUP, floor_);
				f.valueL1_ = task.GetRemainingTime();
				return Push(f);
			}
			if (floor_.modelId_ == 1 && floor_.planes_[0] != null)
			{
				SubForm f = PushRoom(19, floor_);
				f.airplane_ = floor_.planes_[0];
				return Push(f);
			}
			if (floor_.modelId_ == 4)
			{
				return Push(PushRoom(TYPE_BELONGINGS, floor_));
			}
			return true;
		}

		/// <summary>What a dialog opened here hands back: a construction started, a room opened, a tool used.</summary>
		private bool UpdateRoomsReturn(int type, int result)
		{
			if (type_ == TYPE_FLOOR_EDIT)
			{
				floorTable_ = GetFloorEditTable();
				if (type == TYPE_CREATE_FLOOR_SELECT && result == 0)
				{
					floor_ = floorTable_[select_][select2_];
					// A room under construction shows its scaffold going up; one built at once its finish.
					if (floor_.state_ == 1)
					{
						mode_ = 4;
						frame_ = 0;
						apdat_.frmGame_.ResetOffscreen();
						return true;
					}
					SubForm f = PushRoom(TYPE_BUILD_FINISH, null);
					f.ary1_ = new java.util.Vector();
					f.ary1_.AddElement(floor_);
					return Push(f);
				}
				return true;
			}
			if (type_ == TYPE_FLOOR_INFO)
			{
				// A removed room's info closes.
				if (type == TYPE_FLOOR_BUILD && result == 0)
				{
					return Pop(0);
				}
				UpdateLaboMenu();
				return true;
			}
			if (result == 0 && (type_ == TYPE_CREATE_FLOOR_SELECT || type_ == TYPE_USE_TOOL_SELECT))
			{
				return Pop(0);
			}
			return true;
		}

		/// <summary>-1 for LEFT, 1 for RIGHT, else 0.</summary>
		private int GetLeftRight()
		{
			return canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : 0;
		}

		/// <summary>A dialog of the given type over floor, kept to read its answer.</summary>
		private SubForm PushRoom(int type, HangarFloor floor)
		{
			SubForm f = new SubForm(type);
			f.floor_ = floor;
			dialog_ = f;
			return f;
		}

		/// <summary>The hangar's rooms in rows of two, as the edit screen lists them.</summary>
		private HangarFloor[][] GetFloorEditTable()
		{
			java.util.Vector rooms = new java.util.Vector();
			foreach (HangarFloor[] row in apdat_.hangar_.floors_)
			{
				foreach (HangarFloor floor in row)
				{
					if (floor != null)
					{
						rooms.AddElement(floor);
					}
				}
			}
			int n = rooms.Size();
			HangarFloor[][] table = new HangarFloor[(n + 1) / 2][];
			for (int i = 0; i < table.Length; i++)
			{
				table[i] = new HangarFloor[Math.Min(2, n - i * 2)];
				for (int j = 0; j < table[i].Length; j++)
				{
					table[i][j] = (HangarFloor)rooms.ElementAt(i * 2 + j);
				}
			}
			return table;
		}
	}
}
