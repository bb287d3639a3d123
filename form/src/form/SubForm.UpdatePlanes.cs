using bririlin.unity.ui;
using data;
using game;
using java.lang;
using java.util;
using main;
using surface;

namespace form
{
	public partial class SubForm
	{
		// The planes', parts' and merging dialogs whose input _updatePlane takes.
		private static readonly int[] PLANE_TYPES = {
			19, 23, 28, 29, 34, 24, 25, TYPE_PAINT_PLANE, TYPE_PAINT_COLOR, TYPE_PAINT_EXEC, TYPE_REPAIR_FINISH, TYPE_LOST_PLANE,
			TYPE_COMPOSE_PLANE_SELECT, TYPE_COMPOSE_PARTS_SELECT, TYPE_COMPOSE_MATERIAL, TYPE_COMPOSE_EXECUTE,
			TYPE_CHOOSE_PARTS_SE, TYPE_CHOOSE_PARTS_ATTRIBUTE, TYPE_FIGHTER_STATUS,
		};
		// The plane list's left soft label (メニュー) opens its sort menu.
		private const int LABEL_MENU = 5;
		// Rows of the parts table on screen.
		private const int PARTS_TABLE_ROWS = 6;
		private const int PARTS_TABLE_SPECKS = 3;
		// Money per unit of fuel refilled.
		private const int REFUEL_COST_PER_FUEL = 1;
		// Medals to take back a lost plane (its money price is Airplane.GetSalvageCost).
		private const int SALVAGE_MEDALS = 1;
		// Frames of the merge's show before its result.
		private const int COMPOSE_FRAMES = 10;

		private bool _updatePlane()
		{
			frame_++;
			if (type_ == 28)
			{
				if (frame_ == 1)
				{
					SetSoftLabel(AppData.softLabels_[LABEL_MENU], AppData.softLabels_[Command.RETURN]);
				}
				if (dialog_ != null)
				{
					// The sort menu's result is the sort key (its menu id), kept in value1_.
					if (dialog_.type_ == TYPE_PLANE_SORT_MENU && dialog_.result_ > 0)
					{
						value1_ = dialog_.result_;
					}
					dialog_ = null;
					list1_ = SortPlaneList(GetPlaneList(), value1_);
					select_ = System.Math.Min(select_, list1_.Length - 1);
				}
				ScrollControl(list1_.Length, 6);
				if (apdat_.IsPushSoftLabel(LABEL_MENU))
				{
					dialog_ = new SubForm(TYPE_PLANE_SORT_MENU);
					return Push(dialog_);
				}
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					page_ = (page_ - 1 + tabs_.Length) % tabs_.Length;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + 1) % tabs_.Length;
				}
				else if (list1_.Length > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					// A lost plane offers its recovery; an owned one its information.
					SubForm f = new SubForm(list1_[select_] < TYPE_PAWN_SHOP ? 19 : TYPE_LOST_COMMAND_MENU);
					f.airplane_ = GetListPlane(list1_[select_]);
					f.ary1_ = new Vector();
					f.ary1_.AddElement(f.airplane_);
					dialog_ = f;
					return Push(f);
				}
			}
			else if (type_ == 29)
			{
				// A plane's 搭乗機の選択 (23) boards it; [搭乗機の解除] leaves the slot without one. airplane_ is the choice.
				if (dialog_ != null)
				{
					bool board = dialog_.result_ == 0;
					airplane_ = dialog_.airplane_;
					dialog_ = null;
					return board ? Pop(0) : true;
				}
				ScrollControl(list1_.Length, 6);
				if (canvas_.CheckKeyRepeat(CTRL.LEFT) || canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + tabs_.Length + (canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 1)) % tabs_.Length;
				}
				else if (list1_.Length > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					if (list1_[select_] == -1)
					{
						airplane_ = null;
						return Pop(0);
					}
					dialog_ = new SubForm(23);
					dialog_.chara_ = chara_;
					dialog_.qlist2_ = qlist1_;
					dialog_.airplane_ = GetListPlane(list1_[select_]);
					return Push(dialog_);
				}
			}
			else if (type_ == 19 || type_ == 23 || type_ == 34 || type_ == TYPE_PAINT_PLANE || type_ == TYPE_COMPOSE_PLANE_SELECT || type_ == TYPE_LOST_PLANE)
			{
				return UpdatePlaneInfo();
			}
			else if (type_ == 24 || type_ == 25)
			{
				return UpdateEquipParts();
			}
			else if (type_ == TYPE_PAINT_COLOR)
			{
				if (dialog_ != null)
				{
					dialog_ = null;
					return Pop(0);
				}
				ScrollControl(qlist1_.Length, qlist1_.Length);
				if (qlist1_.Length > 0 && canvas_.CheckKeyPulse(CTRL.A) && qlist1_[select_][0] != airplane_.color_)
				{
					if (!apdat_.CheckMoney(qlist1_[select_][1]))
					{
						return Push("お金が足りません");
					}
					apdat_.SubMoney(qlist1_[select_][1]);
					dialog_ = new SubForm(TYPE_PAINT_EXEC);
					dialog_.airplane_ = airplane_;
					dialog_.value1_ = qlist1_[select_][0];
					return Push(dialog_);
				}
			}
			else if (type_ == TYPE_PAINT_EXEC)
			{
				// Mode 0 waits on the worker (thread mode 6), 1 shows the paint going on, 2 is done.
				if (mode_ == 0 && thState_ == 0)
				{
					ThreadStart(6);
				}
				else if (mode_ == 0 && thState_ >= 2)
				{
					thState_ = 0;
					airplane_.SetColor(AirplaneData.PAINTCOLOR[value1_][airplane_.GetData().colorPattern_]);
					mode_ = 1;
					frame_ = 0;
				}
				else if (mode_ == 1 && frame_ >= apdat_.resEffect_.seb[TYPE_BELL_FIELD].GetMaxFrame() * 2)
				{
					mode_ = 2;
				}
				else if (mode_ == 2 && canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(0);
				}
				return true;
			}
			else if (type_ == TYPE_REPAIR_FINISH)
			{
				// The repair shows its effect, then its end.
				if (mode_ == 0 && frame_ >= 8 + apdat_.resEffect_.seb[TYPE_BELL_FIELD].GetMaxFrame() * 2)
				{
					mode_ = 2;
					frame_ = 0;
				}
				else if (mode_ == 2 && canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(0);
				}
				return true;
			}
			else if (type_ == TYPE_COMPOSE_PARTS_SELECT)
			{
				if (ary1_.Size() > 0)
				{
					UpdatePartsTableCursor();
					Vector packs = (Vector)((object[])ary1_.ElementAt(page_))[1];
					Parts parts = select_ < packs.Size() && packs.ElementAt(select_) != null ? ((DataPack)packs.ElementAt(select_)).GetParts() : null;
					if (parts != null && parts.HasLevel() && canvas_.CheckKeyPulse(CTRL.A))
					{
						SubForm f = new SubForm(TYPE_COMPOSE_MATERIAL);
						f.parts_ = parts;
						return Push(f);
					}
				}
			}
			else if (type_ == TYPE_COMPOSE_MATERIAL)
			{
				return UpdateComposeMaterial();
			}
			else if (type_ == TYPE_COMPOSE_EXECUTE)
			{
				if (mode_ == 0 && frame_ == 1)
				{
					Compose();
				}
				else if (mode_ == 0 && frame_ >= COMPOSE_FRAMES)
				{
					mode_ = 5;
					frame_ = 0;
				}
				else if (mode_ == 5 && frame_ >= 8 && canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(0);
				}
				return true;
			}
			else if (type_ == TYPE_CHOOSE_PARTS_SE || type_ == TYPE_CHOOSE_PARTS_ATTRIBUTE)
			{
				// The choice is made for the part: a special effect of qlist1_ or an attribute of list1_.
				int n = type_ == TYPE_CHOOSE_PARTS_SE ? qlist1_.Length : list1_.Length;
				ScrollControl(n, n);
				if (n > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					if (type_ == TYPE_CHOOSE_PARTS_SE)
					{
						parts_.specialEffects_.AddElement(qlist1_[select_]);
						// 特性図鑑 lists the effects found.
						apdat_.specialEffectData_[qlist1_[select_][0]].state_ = 1;
					}
					else
					{
						parts_.attribute_ = list1_[select_];
					}
					value1_ = select_;
					return Pop(select_);
				}
				return true;
			}
			else if (type_ == TYPE_FIGHTER_STATUS)
			{
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					page_ = (page_ - 1 + fighters_.Length) % fighters_.Length;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + 1) % fighters_.Length;
				}
				fighter_ = fighters_[page_];
				unit_ = fighter_.unit_;
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>The plane list's values: the lost planes (TYPE_PAWN_SHOP and up), then the owned ones.</summary>
		private int[] GetPlaneList()
		{
			int[] list = new int[apdat_.salvageAirplanes_.Size() + apdat_.airplanes_.Size()];
			for (int i = 0; i < list.Length; i++)
			{
				list[i] = i < apdat_.salvageAirplanes_.Size() ? TYPE_PAWN_SHOP + i : i - apdat_.salvageAirplanes_.Size();
			}
			return list;
		}

		/// <summary>
		/// The plane list in the order of a sort key (menu ids 28-34 of TYPE_PLANE_SORT_MENU): names and
		/// acquisition up, the rest highest first; 0 leaves it as it is.
		/// </summary>
		private int[] SortPlaneList(int[] list, int key)
		{
			// Only planes strictly after their neighbour are swapped, so equal ones keep their order.
			for (int i = 0; key != 0 && i < list.Length - 1; i++)
			{
				for (int j = list.Length - 1; j > i; j--)
				{
					Airplane a = GetListPlane(list[j - 1]);
					Airplane b = GetListPlane(list[j]);
					if (key == 28 ? string.CompareOrdinal(a.GetName(), b.GetName()) > 0 : GetPlaneSortValue(a, key) > GetPlaneSortValue(b, key))
					{
						int t = list[j];
						list[j] = list[j - 1];
						list[j - 1] = t;
					}
				}
			}
			return list;
		}

		private static int GetPlaneSortValue(Airplane plane, int key)
		{
			int attack = 0;
			foreach (Parts p in plane.parts_[1])
			{
				attack += p == null ? 0 : p.GetSpeck(12);
			}
			switch (key)
			{
				case 29: return -plane.level_;
				case 30: return -plane.GetSpeck(AirplaneData.SPECK_SPEED);
				case 31: return -attack;
				case 32: return -plane.durability_;
				case 33: return -plane.GetSpeck(AirplaneData.SPECK_CHARGE);
				default: return plane.id_;
			}
		}

		/// <summary>The plane at a list1_ value: owned below TYPE_PAWN_SHOP, lost above.</summary>
		private Airplane GetListPlane(int index)
		{
			return (Airplane)(index < TYPE_PAWN_SHOP ? apdat_.airplanes_.ElementAt(index) : apdat_.salvageAirplanes_.ElementAt(index % TYPE_PAWN_SHOP));
		}

		/// <summary>
		/// The plane screens: LEFT/RIGHT the plane (or the footer's two commands), UP/DOWN the tabs; on the
		/// information's first tab UP/DOWN go over the arms' slots and the footer first. A runs the row.
		/// </summary>
		private bool UpdatePlaneInfo()
		{
			if (dialog_ != null)
			{
				bool done = dialog_.result_ == 0 && type_ != 19;
				dialog_ = null;
				if (type_ == 19)
				{
					// A merge may have used up a plane.
					list1_ = GetPlaneList();
					page_ = System.Math.Max(System.Array.IndexOf(list1_, apdat_.airplanes_.IndexOf(airplane_)), 0);
				}
				if (done || list1_.Length == 0)
				{
					return Pop(0);
				}
			}
			if (list1_.Length == 0)
			{
				return apdat_.IsPushSoftLabel(Command.RETURN) ? Pop(-1) : true;
			}
			Airplane plane = GetListPlane(list1_[page_]);
			int tab = tabs_[scrollValue_];
			bool arms = type_ == 19 && tab == 0 && plane.state_ == 0;
			bool two = focus_ == 1 && (arms || type_ == TYPE_LOST_PLANE);
			if (canvas_.CheckKeyRepeat(CTRL.LEFT) || canvas_.CheckKeyRepeat(CTRL.RIGHT))
			{
				int d = canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 1;
				if (two)
				{
					select2_ = (select2_ + 2 + d) % 2;
				}
				else
				{
					page_ = (page_ + list1_.Length + d) % list1_.Length;
				}
			}
			else if (canvas_.CheckKeyRepeat(CTRL.UP) || canvas_.CheckKeyRepeat(CTRL.DOWN))
			{
				int d = canvas_.CheckKeyRepeat(CTRL.UP) ? -1 : 1;
				int row = arms ? (focus_ == 1 ? ARMS_SLOTS : scrollSelect_) + d : -1;
				if (row >= 0 && row <= ARMS_SLOTS)
				{
					focus_ = row == ARMS_SLOTS ? 1 : 0;
					scrollSelect_ = System.Math.Min(row, ARMS_SLOTS - 1);
				}
				else
				{
					scrollValue_ = (scrollValue_ + tabs_.Length + d) % tabs_.Length;
					focus_ = type_ == 19 && tabs_[scrollValue_] == 0 && d > 0 ? 0 : 1;
					scrollSelect_ = 0;
				}
			}
			else if (canvas_.CheckKeyPulse(CTRL.A))
			{
				airplane_ = plane;
				if (arms && focus_ == 0)
				{
					if (plane.parts_[1][scrollSelect_] == null && !HasStockParts(true))
					{
						return true;
					}
					SubForm f = new SubForm(25);
					f.airplane_ = plane;
					f.parts_ = plane.parts_[1][scrollSelect_];
					f.value2_ = scrollSelect_;
					return Push(f);
				}
				return PlaneCommand(plane, tab);
			}
			else if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		// The arms' slots of a plane (Airplane.ARMS_MAX).
		private const int ARMS_SLOTS = 3;

		/// <summary>The footer's command of the plane screens.</summary>
		private bool PlaneCommand(Airplane plane, int tab)
		{
			SubForm f = null;
			if (type_ == 19 && plane.state_ != 0 || type_ == TYPE_LOST_PLANE)
			{
				if (type_ == 19)
				{
					f = new SubForm(TYPE_LOST_PLANE);
					f.ary1_ = new Vector();
					f.ary1_.AddElement(plane);
					f.airplane_ = plane;
					return Push(f);
				}
				if (select2_ == 0 ? !apdat_.CheckMoney(plane.GetSalvageCost()) : (int)apdat_.save_.ints[30] < SALVAGE_MEDALS)
				{
					return Push(select2_ == 0 ? "お金が足りません" : "メダルが足りません");
				}
				if (select2_ == 0)
				{
					apdat_.SubMoney(plane.GetSalvageCost());
				}
				else
				{
					apdat_.save_.ints[30] = (int)apdat_.save_.ints[30] - SALVAGE_MEDALS;
				}
				apdat_.salvageAirplanes_.RemoveElement(plane);
				plane.state_ = 0;
				plane.durability_ = 1;
				apdat_.AddAirplane(plane);
				// The plane list under this dialog lists the plane among the owned ones now.
				for (int i = 0; i < formMan_.GetFormsNum(); i++)
				{
					SubForm list = formMan_.GetForm(i) as SubForm;
					if (list != null && list.type_ == 28)
					{
						list.list1_ = list.SortPlaneList(list.GetPlaneList(), list.value1_);
					}
					// The command menu that offered 機体の回収 closes with it.
					if (list != null && list.type_ == TYPE_LOST_COMMAND_MENU)
					{
						formMan_.Pop(list);
					}
				}
				f = new SubForm(TYPE_SALVAGE);
				f.ary1_ = new Vector();
				f.ary1_.AddElement(plane);
				formMan_.Push(this, f);
				return Pop(0);
			}
			if (type_ == 19 && tab == 0)
			{
				if (select2_ == 1)
				{
					f = new SubForm(TYPE_COMPOSE_MATERIAL);
					f.airplane_ = plane;
					dialog_ = f;
					return Push(f);
				}
				int cost = plane.GetRepairCost();
				if (cost <= 0)
				{
					return true;
				}
				if (!apdat_.CheckMoney(cost))
				{
					return Push("お金が足りません");
				}
				apdat_.SubMoney(cost);
				f = new SubForm(TYPE_REPAIR_FINISH);
				f.airplane_ = plane;
				Push(f);
				plane.durability_ = plane.GetDurabilityMax(true);
				return true;
			}
			if (type_ == TYPE_PAINT_PLANE)
			{
				if (plane.GetData().colorPattern_ == 0 || plane.state_ == 1)
				{
					return true;
				}
				f = new SubForm(TYPE_PAINT_COLOR);
			}
			else if (type_ == TYPE_COMPOSE_PLANE_SELECT)
			{
				f = new SubForm(TYPE_COMPOSE_MATERIAL);
			}
			else if (type_ == 23)
			{
				// 搭乗する / 乗機を交換する: the plane (airplane_) goes to the opener's slot of qlist2_.
				return Pop(0);
			}
			if (f == null)
			{
				return true;
			}
			f.airplane_ = plane;
			dialog_ = f;
			return Push(f);
		}

		/// <summary>
		/// The parts to fit in a slot (value2_ of the opener's slots: equipment for 24, arms for 25), a page a
		/// category; a part too heavy for the payload is refused, "[外す]" takes the part off.
		/// </summary>
		private bool UpdateEquipParts()
		{
			if (ary1_.Size() > 0)
			{
				UpdatePartsTableCursor();
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					Vector packs = (Vector)((object[])ary1_.ElementAt(page_))[1];
					if (select_ >= packs.Size())
					{
						return true;
					}
					DataPack pack = (DataPack)packs.ElementAt(select_);
					Parts parts = pack == null ? null : pack.GetParts();
					if (pack != null && parts == null || parts != null && parts == parts_)
					{
						return pack == null || parts == null ? true : Pop(-1);
					}
					Parts[] slots = airplane_.parts_[type_ == 24 ? 0 : 1];
					// From the customising (35) only the layout changes; the stock changes when its work starts.
					bool layout = dialog_ != null && dialog_.type_ == 35;
					if (parts != null && equipPartsCategories_[parts.GetCategoryId()][0] >= equipPartsCategories_[parts.GetCategoryId()][1])
					{
						return Push("これ以上装着できません");
					}
					slots[value2_] = null;
					if (parts != null && !airplane_.CheckEquipPossible(parts))
					{
						slots[value2_] = parts_;
						return Push("積載量が足りません");
					}
					if (parts_ != null && !layout)
					{
						apdat_.parts_.AddElement(parts_);
					}
					if (parts != null)
					{
						if (!layout)
						{
							apdat_.parts_.RemoveElement(parts);
						}
						else if (System.Array.IndexOf(slots, parts) != -1)
						{
							slots[System.Array.IndexOf(slots, parts)] = null;
						}
						parts.useNum_ = parts.GetUseMax();
						slots[value2_] = parts;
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

		/// <summary>Whether the stock holds arms (or, with false, equipment): an empty slot has nothing to fit otherwise (24, 25).</summary>
		private bool HasStockParts(bool arms)
		{
			for (int i = 0; i < apdat_.parts_.Size(); i++)
			{
				if (((Parts)apdat_.parts_.ElementAt(i)).IsArms() == arms)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>LEFT/RIGHT the table's pages (categories), UP/DOWN its rows.</summary>
		private void UpdatePartsTableCursor()
		{
			if (canvas_.CheckKeyRepeat(CTRL.LEFT) || canvas_.CheckKeyRepeat(CTRL.RIGHT))
			{
				page_ = (page_ + ary1_.Size() + (canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 1)) % ary1_.Size();
				select_ = 0;
			}
			Vector packs = (Vector)((object[])ary1_.ElementAt(page_))[1];
			if (packs.Size() > 0)
			{
				if (canvas_.CheckKeyRepeat(CTRL.UP))
				{
					select_ = (select_ - 1 + packs.Size()) % packs.Size();
				}
				else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
				{
					select_ = (select_ + 1) % packs.Size();
				}
			}
			ScrollUpdatePartstable();
		}

		private void ScrollUpdatePartstable()
		{
			ScrollUpdate(((Vector)((object[])ary1_.ElementAt(page_))[1]).Size(), PARTS_TABLE_ROWS);
		}

		/// <summary>
		/// Rows {parts, plane it is on (or null)} as table pages {category, packs}, categories in id order:
		/// a plane's parts under the plane's own row; equip puts "[外す]" (null) first.
		/// </summary>
		private Vector GetPartsTable(Vector parts, bool equip)
		{
			Vector table = new Vector();
			for (int c = 0; c < apdat_.partsCategoryData_.Length; c++)
			{
				Vector packs = new Vector();
				Airplane plane = null;
				for (int i = 0; i < parts.Size(); i++)
				{
					object[] row = (object[])parts.ElementAt(i);
					Parts p = (Parts)row[0];
					if (p.GetCategoryId() != c)
					{
						continue;
					}
					Airplane on = row.Length > 1 ? (Airplane)row[1] : null;
					if (on != null && on != plane)
					{
						packs.AddElement(new DataPack(on));
					}
					plane = on;
					packs.AddElement(new DataPack(p));
				}
				if (packs.Size() == 0)
				{
					continue;
				}
				if (equip)
				{
					packs.InsertElementAt(null, 0);
				}
				table.AddElement(new object[] { new JInteger(c), packs });
			}
			return table;
		}

		/// <summary>
		/// One page of the parts table: the category, then the rows with their specs (tab 0), special effects
		/// (tab 1) or reinforce slots (tab 2). Parts the plane can't carry are red. Returns the part at the cursor.
		/// </summary>
		private Parts DrawPartsTable(Graphics g, int[] rect, int kind, Vector parts, int tab, Airplane airplane = null, bool equip = false)
		{
			PartsCategoryData category = apdat_.partsCategoryData_[kind];
			int x = rect[9] + 10;
			int y = GetBoxHeaderY(rect[6]);
			apdat_.DrawIcon(g, rect[9], y - 2, category);
			g.SetColor(60, 100, 200);
			g.DrawString(category.name_, x + 10, y);
			int right = rect[7] - 10;
			// Tab 0 shows the category's specs, as many as fit.
			int specks = System.Math.Min(category.specks_.Length, PARTS_TABLE_SPECKS);
			if (tab == 0)
			{
				for (int j = 0; j < specks; j++)
				{
					g.DrawString(PartsData.SPECKNAMES[category.specks_[j]], right - (specks - 1 - j) * 36, y, Graphics.RIGHT);
				}
			}
			else
			{
				g.DrawString(tab == 1 ? "特殊効果" : PartsData.SPECKNAMES[11], right, y, Graphics.RIGHT);
			}
			DrawScroll(g, rect, parts.Size(), PARTS_TABLE_ROWS, 0, TOUCH_LIST_SELECT);
			Parts selected = null;
			y = rect[6] + 10;
			for (int i = scrollValue_; i < scrollValue_ + PARTS_TABLE_ROWS && i < parts.Size(); i++)
			{
				DataPack pack = (DataPack)parts.ElementAt(i);
				Parts p = pack == null ? null : pack.GetParts();
				if (select_ == i)
				{
					g.SetColor(AppData.COLOR_SELECT_BG);
					g.FillRect(x - 1, y - 1, right - x + 2, 14);
					selected = p;
				}
				GameView.AddTouch(g, 12, x - 1, y - 1, right - x + 2, 14, TOUCH_LIST_SELECT | i);
				int col = select_ == i ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK;
				g.SetColor(col);
				if (pack == null)
				{
					g.DrawString("[外す]", 120, y, Graphics.HCENTER);
				}
				else if (p == null)
				{
					g.SetColor(60, 100, 200);
					g.DrawString(pack.GetPlane().GetName(), x, y);
				}
				else
				{
					apdat_.DrawIcon(g, x, y - 1, p, true, airplane);
					if (equip && airplane != null && !airplane.CheckEquipPossible(p))
					{
						g.SetColor(255, 30, 30);
					}
					g.DrawString(p.GetName(), x + 20, y);
					g.SetColor(col);
					if (tab == 0)
					{
						for (int j = 0; j < specks; j++)
						{
							g.DrawString(p.GetSpeck(category.specks_[j]), right - (specks - 1 - j) * 36, y, Graphics.RIGHT);
						}
					}
					else if (tab == 1)
					{
						DrawSpecialEffect(g, right, y - 1, p, 4, p.GetSpecialEffectSlot(), 1);
					}
					else
					{
						g.DrawString(p.reinforceSlot_.Length, right, y, Graphics.RIGHT);
					}
				}
				if (select_ == i)
				{
					apdat_.resCom_.seb[2].Draw(g, x - 10, y + 6, apdat_.resCom_.img);
				}
				y += 20;
			}
			return selected;
		}

		private int GetRefuelCost()
		{
			return GetRefuelSize() * REFUEL_COST_PER_FUEL;
		}

		/// <summary>
		/// The materials: UP/DOWN the list (ary2_, opt_ {chosen, owned}), RIGHT puts one in a free slot of
		/// ary1_, LEFT takes one back; below the list the start of the merge, for its cost.
		/// </summary>
		private bool UpdateComposeMaterial()
		{
			if (dialog_ != null)
			{
				dialog_ = null;
				return Pop(0);
			}
			for (int i = 0; i < ary3_.Size(); i++)
			{
				int[] fly = (int[])ary3_.ElementAt(i);
				if ((fly[0] == 1 || fly[0] == -1) && ++fly[3] > fly[4])
				{
					ary3_.RemoveElementAt(i--);
				}
			}
			int n = ary2_.Size();
			if (canvas_.CheckKeyRepeat(CTRL.UP) || canvas_.CheckKeyRepeat(CTRL.DOWN))
			{
				int row = (focus_ == 1 ? n : select_) + (canvas_.CheckKeyRepeat(CTRL.UP) ? -1 : 1);
				row = (row + n + 1) % (n + 1);
				focus_ = row == n ? 1 : 0;
				select_ = focus_ == 1 ? select_ : row;
				ScrollUpdate(n, 5);
			}
			else if (focus_ == 0 && n > 0 && (canvas_.CheckKeyRepeat(CTRL.LEFT) || canvas_.CheckKeyRepeat(CTRL.RIGHT)))
			{
				DataPack pack = (DataPack)ary2_.ElementAt(select_);
				bool add = canvas_.CheckKeyRepeat(CTRL.RIGHT);
				int slot = add ? ary1_.IndexOf(null) : -1;
				for (int i = ary1_.Size() - 1; !add && i >= 0 && slot == -1; i--)
				{
					if (ary1_.ElementAt(i) != null && ((DataPack)ary1_.ElementAt(i)).opt_[1] == select_)
					{
						slot = i;
					}
				}
				if (slot != -1 && (add ? pack.opt_[0] < pack.opt_[1] : pack.opt_[0] > 0))
				{
					pack.opt_[0] += add ? 1 : -1;
					DataPack one = new DataPack(pack).SetOption(1, select_);
					ary1_.SetElementAt(add ? one : null, slot);
					ary3_.AddElement(new int[] { add ? TYPE_PAWN_SHOP : -100, slot, select_, 0 });
				}
			}
			else if (focus_ == 1 && canvas_.CheckKeyPulse(CTRL.A))
			{
				int cost = 0;
				for (int i = 0; i < ary1_.Size(); i++)
				{
					if (ary1_.ElementAt(i) != null)
					{
						cost += airplane_ != null ? airplane_.GetComposeCost((DataPack)ary1_.ElementAt(i)) : parts_.GetComposeCost((DataPack)ary1_.ElementAt(i));
					}
				}
				if (cost == 0)
				{
					return true;
				}
				if (!apdat_.CheckMoney(cost))
				{
					return Push("お金が足りません");
				}
				apdat_.SubMoney(cost);
				dialog_ = new SubForm(TYPE_COMPOSE_EXECUTE);
				dialog_.airplane_ = airplane_;
				dialog_.parts_ = parts_;
				dialog_.ary1_ = ary1_;
				return Push(dialog_);
			}
			else if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>
		/// Merges: the materials go, the plane or part gains list1_[0] experience and its levels, and
		/// qlist1_[spec][1] holds each spec's gain.
		/// </summary>
		private void Compose()
		{
			for (int i = 0; i < ary1_.Size(); i++)
			{
				DataPack pack = (DataPack)ary1_.ElementAt(i);
				if (pack.GetPlane() != null)
				{
					apdat_.airplanes_.RemoveElement(pack.GetPlane());
				}
				else if (pack.GetParts() != null)
				{
					apdat_.parts_.RemoveElement(pack.GetParts());
				}
				else if (pack.GetItem() != null)
				{
					pack.GetItem().GetData().AddStock(-1);
				}
			}
			int[] up = airplane_ != null ? airplane_.GetLevelUpInfo(list1_[0]) : parts_.GetLevelUpInfo(list1_[0]);
			if (airplane_ != null)
			{
				airplane_.level_ += up[0];
				airplane_.exp_ = up[1];
			}
			else
			{
				parts_.level_ += up[0];
				parts_.exp_ = up[1];
			}
			for (int i = 0; i < qlist1_.Length; i++)
			{
				qlist1_[i][1] = (airplane_ != null ? airplane_.GetSpeck(i) : parts_.GetSpeck(i)) - qlist1_[i][0];
			}
			text_ = up[0] > 0 ? "レベルが " + up[0] + " 上がりました" : "経験値が " + list1_[0] + " 増えました";
		}
	}
}
