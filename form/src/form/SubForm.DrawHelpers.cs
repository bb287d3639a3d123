using java.util;
using bririlin.unity.ui;
using data;
using game;
using game.room;
using main;
using Graphics = bririlin.unity.ui.Graphics;

namespace form
{
	/// <summary>The dialogs' drawing helpers of tables, planes, containers, fields, floors and parts.</summary>
	public partial class SubForm
	{
		// The rows of a list and of a table are this many pixels apart.
		private const int LIST_ROW_HEIGHT = 19;
		private const int TABLE_ROW_HEIGHT = 17;
		// The special effect icons and the mini map's cells.
		private const int SE_ICON_STEP = 16;
		private const int MINIMAP_CELL = 6;
		// resLottery_'s sheets of the container (frame its kind), its floor, its wall, its shadow, and the prize box.
		private const int SEB_CONTAINER = 7;
		private const int SEB_CONTAINER_FLOOR = 8;
		private const int SEB_CONTAINER_WALL = 10;
		private const int SEB_CONTAINER_SHADOW = 13;
		private const int SEB_ITEM_BOX = 16;
		// resField_'s sheet of the field bars (frame the landform) and resCom_'s of the field icons.
		private const int SEB_FIELD_BAR = 20;
		private const int SEB_FIELD_ICON = 54;
		// resHangar_'s sheet of the hangar's wall.
		private const int SEB_HANGAR = 0;
		// The effect of the lottery's shining rope, and of its rare one.
		private const int EFFECT_SHINE_ROPE = 0;
		private const int EFFECT_SHINE_ROPE_RARE = 1;

		/// <summary>rowCount rows of TABLE_ROW_HEIGHT from x, y in columnCount columns of the widths, each filled with its colour of colors (-1 white).</summary>
		private void DrawTable(Graphics g, float x, float y, int rowCount, int columnCount, int[] widths, int[] colors)
		{
			for (int i = 0; i < rowCount; i++)
			{
				float cx = x;
				for (int j = 0; j < columnCount && j < widths.Length; j++)
				{
					FillRect2(g, cx, y + i * TABLE_ROW_HEIGHT, widths[j], TABLE_ROW_HEIGHT + 1, AppData.COLOR_LINE, colors[j] == -1 ? Graphics.GetColorOfRGB(255, 255, 255) : colors[j]);
					cx += widths[j] - 1;
				}
			}
		}

		/// <summary>steps bands from (ox, oy) down w by h, from colour r1, g1, b1 to r2, g2, b1.</summary>
		private void DrawGradation(Graphics g, float x, float y, float ox, float oy, float w, float h, int steps, int r1, int g1, int b1, int r2, int g2)
		{
			for (int i = 0; i < steps; i++)
			{
				g.SetColor(r1 + (r2 - r1) * i / steps, g1 + (g2 - g1) * i / steps, b1);
				float from = h * i / steps;
				g.FillRect(x + ox, y + oy + from, w, h * (i + 1) / steps - from);
			}
		}

		/// <summary>
		/// The value in digits characters ending at x; while input the arrows that raise (65 to the left)
		/// and lower it (30 to the right), where the callers' touch areas lie. Medals in blue.
		/// </summary>
		private void DrawInputValue(Graphics g, float x, float y, int value, bool input, bool medal, int digits)
		{
			g.SetColor(medal ? AppData.COLOR_SELECT_BG : AppData.COLOR_FONT_BLACK);
			g.DrawString(Format(value, digits, ' '), x, y, Graphics.RIGHT);
			if (input)
			{
				apdat_.resCom_.DrawSeb(g, x - 65, y + 5, 0, 3);
				apdat_.resCom_.DrawSeb(g, x + 30, y + 5, 0, 1);
			}
		}

		/// <summary>The pack's icon at size pixels (a plane, a chara's face or an icon); count adds the item's stock.</summary>
		private void DrawIcon(Graphics g, DataPack pack, float x, float y, int size, bool gray, bool count)
		{
			if (pack.type_ == DataPack.TYPE_PLANE)
				apdat_.DrawIcon(g, x, y, pack.GetPlane(), gray, false, false, size, size);
			else if (pack.type_ == DataPack.TYPE_SALVAGE_PLANE)
				apdat_.resCom_.DrawSeb(g, x, y, TYPE_ADD_FLOOR, pack.GetPlaneData().type_);
			else if (pack.type_ == DataPack.TYPE_PARTS || pack.type_ == DataPack.TYPE_PARTSDATA)
				apdat_.DrawIcon(g, x, y, pack.GetPartsData(true), gray, null);
			else if (pack.GetChara() != null)
				g.DrawImage(apdat_.resHead_.img[pack.GetChara().head_], x, y);
			else if (pack.GetTechnology() != null)
				apdat_.DrawIcon(g, x, y, pack.GetTechnology());
			else
				apdat_.DrawIcon(g, x, y, pack.GetItemData(true), gray);
			if (count && pack.GetItem() != null)
			{
				g.SetColor(AppData.COLOR_FONT_BLACK);
				g.DrawString("x" + pack.GetItem().GetStock(), x + size, y + size, Graphics.RIGHT | Graphics.BOTTOM);
			}
		}

		private void DrawAirplaneView(Graphics g, float x, float y, float w, float h, object airplane, int scale)
		{
			DrawAirplaneView(g, x, y, w, h, y + h - 10, airplane, scale);
		}

		private void DrawAirplaneView(Graphics g, float x, float y, float w, float h, float groundY, object airplane, int scale)
		{
			DrawAirplaneView(g, x, y, w, h, groundY, airplane, false, 0, scale);
		}

		/// <summary>The plane (Airplane or AirplaneData) standing on groundY in the view's middle moved by ox, with its shadow.</summary>
		private void DrawAirplaneView(Graphics g, float x, float y, float w, float h, float groundY, object airplane, bool shadow, float ox, int scale)
		{
			g.ClipRect(x, y, w, h, true);
			AppData.FillGradientRect(g, (int)x, (int)y, (int)w, (int)(groundY - y), Graphics.GetColorOfRGB(150, 200, 250), Graphics.GetColorOfRGB(230, 240, 255), 0);
			FillRect(g, x, groundY, w, y + h - groundY, Graphics.GetColorOfRGB(170, 170, 160));
			int cx = (int)(x + w / 2 + ox);
			if (shadow)
				FillRect(g, cx - w / 4, groundY - 1, w / 2, 3, Graphics.GetColorOfRGB(120, 120, 110));
			if (airplane is Airplane)
				apdat_.DrawAirplane(g, cx, (int)groundY, 0, 2, (Airplane)airplane, 0, null, 3, scale, true, 0, false);
			else if (airplane != null)
				apdat_.DrawAirplane(g, cx, (int)groundY, 0, 2, (AirplaneData)airplane, 0, 0, null, 3, scale, true, 0, false);
			g.PopClip();
		}

		/// <summary>
		/// The characters of list (-1 the slot of a new pupil; null: the applicants' DataPacks in ary1_) in rows from scrollValue_ inside the box of rect:
		/// the face, the name and the tab's column (0 level, 1 job, 2 energy, else the type); each row a touch area.
		/// </summary>
		private void DrawCharaList(Graphics g, int[] rect, int tab, int[] list, int rows)
		{
			float px = rect[9] + 10;
			float py = rect[6] + 6;
			int count = list != null ? list.Length : ary1_.Size();
			for (int i = scrollValue_; i < scrollValue_ + rows && i < count; i++, py += LIST_ROW_HEIGHT)
			{
				if (select_ == i)
					FillRect(g, px - 1, py - 2, rect[7] - 10 - px + 2, LIST_ROW_HEIGHT - 2, AppData.COLOR_SELECT_BG);
				g.SetColor(select_ == i ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK);
				surface.GameView.AddTouch(g, 12, (int)px - 1, (int)py - 2, rect[7] - 10 - (int)px + 2, LIST_ROW_HEIGHT - 2, TOUCH_LIST_SELECT | i);
				if (list != null && list[i] == -1)
				{
					g.DrawString("新しい弟子", px + 20, py);
					continue;
				}
				Character chara = list != null ? apdat_.characters_[list[i]] : ((DataPack)ary1_.ElementAt(i)).GetChara();
				g.DrawImage(apdat_.resHead_.img[chara.head_], px, py - 2);
				g.DrawString(chara.name_, px + 20, py);
				string col = tab == 0 ? "Lv" + chara.level_ : tab == 1 ? chara.GetJob().name_ : tab == 2 ? chara.energy_ + "/" + chara.GetEnergyMax() : chara.GetTypeName();
				g.DrawString(col, rect[7] - 10, py, Graphics.RIGHT);
			}
			DrawScroll(g, rect, count, rows, 0, TOUCH_LIST_SELECT);
		}

		/// <summary>The lottery's container of the kind (resLottery_'s container sheet, frame the kind), standing on x, y.</summary>
		private void DrawContainer(Graphics g, float x, float y, int kind)
		{
			apdat_.resLottery_.DrawSebAnchor(g, x, y, SEB_CONTAINER, kind, Graphics.HCENTER | Graphics.BOTTOM);
		}

		private void DrawContainerFloor(Graphics g, float x, float y, int kind)
		{
			apdat_.resLottery_.DrawSebAnchor(g, x, y, SEB_CONTAINER_FLOOR, kind, Graphics.HCENTER | Graphics.BOTTOM);
		}

		/// <summary>The shadow under a container, or under the pack that comes out of it.</summary>
		private void DrawContainerShadow(Graphics g, float x, float y, DataPack pack)
		{
			apdat_.resLottery_.DrawSebAnchor(g, x, y, SEB_CONTAINER_SHADOW, pack == null ? 0 : 1, Graphics.HCENTER | Graphics.VCENTER);
		}

		/// <summary>The container's wall, open percent of it slid up out of view.</summary>
		private void DrawContainerWall(Graphics g, float x, float y, int kind, int open)
		{
			short[] r = apdat_.resLottery_.seb[SEB_CONTAINER_WALL].GetBoundingRect(kind % apdat_.resLottery_.seb[SEB_CONTAINER_WALL].GetMaxFrame());
			g.ClipRect(x - r[2] / 2, y - r[3], r[2], r[3] * (100 - open) / 100, true);
			apdat_.resLottery_.DrawSebAnchor(g, x, y - r[3] * open / 100, SEB_CONTAINER_WALL, kind, Graphics.HCENTER | Graphics.BOTTOM);
			g.PopClip();
		}

		/// <summary>The field's bar with its name over it, bold when selected.</summary>
		private void DrawFieldBar(Graphics g, float x, float y, float w, object field, bool select)
		{
			int[] p = DrawFieldBarImage(g, x, y, w, field, select);
			g.SetColor(AppData.COLOR_SELECT_TEXT);
			g.DrawStringBold(((AreaData)field).name_, p[0] - 22, p[1], select ? AppData.COLOR_SELECT_BG : AppData.COLOR_LINE, Graphics.HCENTER);
		}

		/// <summary>The field's landform tiled w wide and its icon at the left; returns {the bar's middle + 22, the y of its text}.</summary>
		private int[] DrawFieldBarImage(Graphics g, float x, float y, float w, object field, bool select)
		{
			AreaData area = (AreaData)field;
			apdat_.DrawSebRepeat(g, apdat_.resField_, (int)x, (int)y, SEB_FIELD_BAR, area.baseLandform_, (int)w);
			DrawFieldIcon(g, x + 2, y + 2, area);
			if (select)
			{
				g.SetColor(AppData.COLOR_SELECT_BG);
				g.DrawRect(x, y, w, 16);
			}
			return new int[] { (int)(x + w / 2) + 22, (int)y + 3 };
		}

		private void DrawFieldIcon(Graphics g, float x, float y, object field)
		{
			apdat_.resCom_.DrawSeb(g, x, y, SEB_FIELD_ICON, ((AreaData)field).baseLandform_);
		}

		/// <summary>The floor's room (resHangar_'s sheet of its model) in the box, with the pack in its middle; returns {middle x, floor y}.</summary>
		private int[] DrawFloorView(Graphics g, float x, float y, float w, float h, HangarFloor floor, DataPack pack = null)
		{
			g.ClipRect(x, y, w, h, true);
			FillRect(g, x, y, w, h, Graphics.GetColorOfRGB(200, 200, 190));
			apdat_.resHangar_.DrawSeb(g, x, y, floor.GetData().seb_, 0);
			int[] center = { (int)(x + w / 2), (int)(y + h - 8) };
			if (pack != null)
				DrawIcon(g, pack, center[0] - 8, center[1] - 16, 16, false, false);
			g.PopClip();
			return center;
		}

		/// <summary>The prize box (frame kind * 2, open one after), the pack's icon above it once open.</summary>
		private void DrawGetItemBox(Graphics g, float x, float y, DataPack pack, bool open, int kind)
		{
			apdat_.resLottery_.DrawSebAnchor(g, x, y, SEB_ITEM_BOX, kind * 2 + (open ? 1 : 0), Graphics.HCENTER | Graphics.BOTTOM);
			if (open)
				DrawIcon(g, pack, x - 8, y - 36, 16, false, false);
		}

		private const int GET_ITEM_WINDOW_FRAMES = 5;

		/// <summary>
		/// A window of the packs' rows in the middle of the area x, y, w, h, opening over GET_ITEM_WINDOW_FRAMES,
		/// then the packs' icons and names in rows (a lottery's entries hold their pack first).
		/// </summary>
		private void DrawGetItemWindow(Graphics g, float x, float y, float w, float h, int frame, Vector packs, bool lottery)
		{
			y += (h - packs.Size() * LIST_ROW_HEIGHT - 12) / 2;
			h = packs.Size() * LIST_ROW_HEIGHT + 12;
			float oh = h * AppData.Clamp(frame, 0, GET_ITEM_WINDOW_FRAMES) / GET_ITEM_WINDOW_FRAMES;
			FillRect2(g, x, y + (h - oh) / 2, w, oh, AppData.COLOR_LINE, Graphics.GetColorOfRGB(255, 255, 255));
			if (frame < GET_ITEM_WINDOW_FRAMES)
				return;
			for (int i = 0; i < packs.Size(); i++)
			{
				DataPack pack = lottery ? (DataPack)((object[])packs.ElementAt(i))[0] : (DataPack)packs.ElementAt(i);
				DrawIcon(g, pack, x + 6, y + 6 + i * LIST_ROW_HEIGHT, 16, false, false);
				g.SetColor(AppData.COLOR_FONT_BLACK);
				g.DrawString(pack.GetName(), x + 26, y + 8 + i * LIST_ROW_HEIGHT);
			}
		}

		/// <summary>A window of the title with the subtitle over its box and, once open, the text in it; returns DrawWindow's rectangles.</summary>
		private int[] DrawGetWindow(Graphics g, string title, string subtitle, string text, bool open)
		{
			int[] r = DrawWindow(g, 200, 120, title, 8, 24, 21);
			g.SetColor(AppData.COLOR_SELECT_BG);
			g.DrawString(subtitle, r[9], GetBoxHeaderY(r[6]));
			if (open)
			{
				TextLayout.Draw(g, text, r[9] + 5, r[6] + 5, r[10] - 10, r[11] - 10, AppData.COLOR_FONT_BLACK, 0, Graphics.LEFT);
			}
			return r;
		}

		/// <summary>The hangar's wall down to groundY and its floor below, the wall tiled at scale; shadow darkens the floor's edge.</summary>
		private void DrawHanger(Graphics g, float x, float y, float w, float h, float groundY, float scale, bool shadow)
		{
			g.ClipRect(x, y, w, h, true);
			short[] r = apdat_.resHangar_.seb[SEB_HANGAR].GetBoundingRect(0);
			g.PushMatrix(Matrix.Scale(scale, scale));
			for (float dy = 0; dy < groundY - y; dy += r[3] * scale)
			{
				for (float dx = 0; dx < w; dx += r[2] * scale)
					apdat_.resHangar_.DrawSeb(g, x + dx, y + dy, SEB_HANGAR, 0);
			}
			g.PopMatrix();
			FillRect(g, x, groundY, w, y + h - groundY, Graphics.GetColorOfRGB(150, 150, 140));
			if (shadow)
				FillRect(g, x, groundY, w, 2, Graphics.GetColorOfRGB(100, 100, 90));
			g.PopClip();
		}

		/// <summary>A lobby row: the team's name and its members' faces, highlighted when selected.</summary>
		private void DrawLobbyPlayer(Graphics g, float x, float y, LobbyPlayer player, bool select)
		{
			if (select)
				FillRect(g, x - 1, y - 2, 180, LIST_ROW_HEIGHT - 2, AppData.COLOR_SELECT_BG);
			g.SetColor(select ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK);
			g.DrawString(player.teamName_, x, y);
			for (int i = 0; i < player.members_.Length; i++)
			{
				if (player.members_[i] != null)
					g.DrawImage(apdat_.resHead_.img[player.members_[i].head_], x + 100 + i * 16, y - 2);
			}
		}

		/// <summary>
		/// The grid chips (cell -1 empty, else resMapChip_'s frame) in MINIMAP_CELL squares from the cell ox, oy,
		/// w by h with a border of 2; returns the scale percent it is drawn at.
		/// </summary>
		private int DrawMiniMap(Graphics g, float x, float y, int w, int h, int ox, int oy, StageData stage, int[][] chips)
		{
			FillRect(g, x, y, w, h, Graphics.GetColorOfRGB(40, 60, 100));
			g.ClipRect(x + 2, y + 2, w - 4, h - 4, true);
			for (int i = 0; i < chips.Length; i++)
			{
				for (int j = 0; j < chips[i].Length; j++)
				{
					if (chips[i][j] != -1)
						apdat_.resMapChip_.DrawSeb(g, x + 2 + (j + ox) * MINIMAP_CELL, y + 2 + (i + oy) * MINIMAP_CELL, 0, chips[i][j]);
				}
			}
			g.PopClip();
			return 100;
		}

		private void DrawMiniMapFrame(Graphics g, float x, float y, float w, float h)
		{
			g.SetColor(AppData.COLOR_LINE);
			g.DrawRect(x - 1, y - 1, w + 1, h + 1);
			g.SetColor(255, 255, 255);
			g.DrawRect(x - 2, y - 2, w + 3, h + 3);
		}

		/// <summary>The part's (Parts, or PartsData as a new part) weight and specs of its category in two columns w wide, at font size when given.</summary>
		private void DrawPartsInfo(Graphics g, float x, float y, float w, object parts, object data = null, int size = 0)
		{
			Parts p = parts as Parts;
			if (p == null)
				p = new Parts((PartsData)parts);
			int[] specks = new int[p.GetCategory().specks_.Length + 1];
			System.Array.Copy(p.GetCategory().specks_, 0, specks, 1, specks.Length - 1);
			if (size > 0)
				g.PushFont(size);
			for (int i = 0; i < specks.Length; i++)
			{
				float sx = x + (i % 2) * w / 2;
				float sy = y + (i / 2) * 14;
				g.SetColor(AppData.COLOR_SELECT_BG);
				g.DrawString(PartsData.SPECKNAMES[specks[i]], sx, sy);
				g.SetColor(AppData.COLOR_FONT_BLACK);
				g.DrawString(p.GetSpeckText(specks[i]), sx + w / 2 - 6, sy, Graphics.RIGHT);
			}
			if (size > 0)
				g.PopFont();
		}

		/// <summary>The quest's prize text, or its prizes' icons and counts in a row; style 1 leaves out the counts.</summary>
		private void DrawQuestPrize(Graphics g, float x, float y, object quest, int style = 0)
		{
			Quest q = (Quest)quest;
			g.SetColor(AppData.COLOR_FONT_BLACK);
			if (q.data_.prizeText_ != null && q.data_.prizeText_.Length > 0)
			{
				g.DrawString(q.data_.prizeText_, x, y);
				return;
			}
			foreach (int[] prize in q.GetPrizeList())
			{
				DrawIcon(g, apdat_.UnpackElements(prize[1]), x, y - 3, 16, false, false);
				x += 18;
				if (style == 0)
				{
					g.DrawString("x" + prize[2], x, y);
					x += g.StringWidth("x" + prize[2]) + 6;
				}
			}
		}

		/// <summary>The effect the item of quality would give in a slot of the type.</summary>
		private void DrawReinforceEffect(Graphics g, object slot, object item, int quality, Parts parts, float x, float y, float w, float h, bool select)
		{
			DrawReinforceEffect(g, parts.GetReinforce((int)slot, ((Item)item).GetData(), quality, 0), parts, x, y, w, h, select);
		}

		/// <summary>
		/// The effect rows {spec, value} (or those of a slot's item) side by side from x, w wide: the spec's name and
		/// its signed value; colType 2 marks a row in red, 1 in blue.
		/// </summary>
		private void DrawReinforceEffect(Graphics g, object slot, Parts parts, float x, float y, float w, float h, bool select, int style = 0, int[] colType = null)
		{
			int[][] eff = slot as int[][];
			if (slot is Parts.ReinforceSlot)
			{
				Parts.ReinforceSlot rs = (Parts.ReinforceSlot)slot;
				if (rs.itemId_ < 0)
					return;
				eff = parts.GetReinforce(rs.type_, apdat_.itemData_[rs.itemId_], rs.quality_, rs.bonus_);
			}
			for (int i = 0; i < eff.Length; i++)
			{
				int type = colType == null ? 0 : colType[i];
				g.SetColor(select ? AppData.COLOR_SELECT_TEXT : type == 2 ? Graphics.GetColorOfRGB(220, 40, 40) : type == 1 ? AppData.COLOR_SELECT_BG : AppData.COLOR_FONT_BLACK);
				g.DrawString(PartsData.SPECKNAMES[eff[i][0]] + (eff[i][1] >= 0 ? "+" : "") + eff[i][1], x + w * i / eff.Length, y);
			}
		}

		/// <summary>The special effects of a part, or of every part of a plane (none for a plane's data), as icons in b slots (at least as many as the effects).</summary>
		private void DrawSpecialEffect(Graphics g, float x, float y, object target, int a, int b, int c = 0, int d = 0)
		{
			Vector effects = new Vector();
			// A model's record (the encyclopedia's rows) carries no parts, so its slots show empty.
			if (target is Parts)
				effects = ((Parts)target).specialEffects_;
			else if (target is Airplane)
			{
				foreach (Parts[] slots in ((Airplane)target).parts_)
				{
					foreach (Parts ps in slots)
					{
						for (int i = 0; ps != null && i < ps.specialEffects_.Size(); i++)
							effects.AddElement(ps.specialEffects_.ElementAt(i));
					}
				}
			}
			for (int i = 0; i < System.Math.Max(b, effects.Size()); i++)
			{
				if (i < effects.Size())
				{
					int[] se = (int[])effects.ElementAt(i);
					apdat_.DrawSpeicalEffectIcon(g, (int)x + i * SE_ICON_STEP, (int)y, se[0], se[1], se[2] == 1);
				}
				else
				{
					g.SetColor(AppData.COLOR_RULED_LINE);
					g.DrawRect(x + i * SE_ICON_STEP, y, 14, 14);
				}
			}
		}

		private void DrawSpecialEffect(Graphics g, float x, float y, object target, PartsData data, int a, int b, int c)
		{
			DrawSpecialEffect(g, x, y, target, a, b, c);
		}

		/// <summary>The shine that runs down the lottery's rope from y to groundY.</summary>
		private void AddShineRopeEffect(float x, float y, float groundY, bool rare)
		{
			apdat_.AddEffectObject(null, null, rare ? EFFECT_SHINE_ROPE_RARE : EFFECT_SHINE_ROPE, (int)x, (int)y, 0, (int)(groundY - y));
		}
	}
}
