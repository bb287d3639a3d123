using System;
using bririlin.unity.ui;
using data;
using game;
using game.room;

namespace main
{
	/// <summary>The drawing helpers of icons, figures, bubbles and gauges, and the texts of times and weights.</summary>
	public partial class AppData
	{
		// resCom_'s sheets whose number the code does not name: the item icons are sheet 9.
		public const int SEB_NEW = 45;
		public const int SEB_FUKIDASHI = 46;
		public const int SEB_PARTS_ICON = 47;
		public const int SEB_TECHNOLOGY_ICON = 49;
		public const int SEB_EMBLEM = 50;
		public const int SEB_SE_ICON = 51;
		public const int SEB_REINFORCE_SLOT = 56;
		public const int SEB_COMPATI = 53;
		// resGame_'s sheet of the planes: frame is the model's id.
		public const int SEB_AIRPLANE = 60;
		// resDeco_'s sheet of the case the decorations stand in, and the first of the decorations' (one per id).
		public const int SEB_DECO_CASE = 4;
		public const int SEB_DECORATION = 10;
		public const int DECO_CASE_WIDTH = 216;
		// A resident's frame lasts this many ticks, as the callers' loopCounter_ / 11.
		public const int RESIDENT_FRAME_TICKS = 11;
		// The top of the status and spec gauges, as the callers' DrawGauge(…, 500, …).
		public const int STATUS_GAUGE_MAX = 500;
		// The points toward the next team rank fill the rank gauge at this many.
		public const int RANK_GAUGE_MAX = 100;
		// A shine sweeps over the sheet for the first SHINE_LENGTH ticks of each SHINE_PERIOD.
		public const int SHINE_PERIOD = 60;
		public const int SHINE_LENGTH = 8;
		public static readonly int COLOR_GAUGE = Graphics.GetColorOfRGB(60, 180, 60);
		public static readonly int COLOR_GAUGE_SUB = Graphics.GetColorOfRGB(240, 160, 40);
		public static readonly int COLOR_GAUGE_OVER = Graphics.GetColorOfRGB(220, 40, 40);

		/// <summary>"h:mm:ss" of the time (not below 0); without second "h:mm".</summary>
		public static string GetTimeText(long millis, bool second = true)
		{
			long s = ClampMin(millis, 0L) / 1000;
			string text = s / 3600 + ":" + (s / 60 % 60).ToString("00");
			return second ? text + ":" + (s % 60).ToString("00") : text;
		}

		/// <summary>The time in its largest whole unit: days, hours, minutes or seconds.</summary>
		public static string GetTimeTextUnit(long millis)
		{
			long s = ClampMin(millis, 0L) / 1000;
			if (s >= 86400)
				return s / 86400 + "日";
			if (s >= 3600)
				return s / 3600 + "時間";
			if (s >= 60)
				return s / 60 + "分";
			return s + "秒";
		}

		public string GetWeight(int weight)
		{
			return weight + "kg";
		}

		/// <summary>{year, month, day, day of the week (0 Sunday), hour, minute, second} of the time, local or UTC.</summary>
		public int[] GetCalendar(long time, bool local)
		{
			DateTimeOffset t = DateTimeOffset.FromUnixTimeMilliseconds(time);
			DateTime d = local ? t.LocalDateTime : t.UtcDateTime;
			return new int[] { d.Year, d.Month, d.Day, (int)d.DayOfWeek, d.Hour, d.Minute, d.Second };
		}

		/// <summary>"通信中" in a dark box centred on x, y.</summary>
		public void DrawConnecting(Graphics g, int x, int y)
		{
			g.SetColor(0, 0, 0, 160);
			g.FillRect(x - 40, y - 10, 80, 20);
			g.SetColor(COLOR_SELECT_TEXT);
			g.DrawString("通信中", x, y, Graphics.HVCENTER);
		}

		public void DrawNew(Graphics g, float x, float y, int anchor, float scale)
		{
			g.PushMatrix(Matrix.Scale(scale, scale));
			resCom_.DrawSebAnchor(g, x, y, SEB_NEW, 0, anchor);
			g.PopMatrix();
		}

		/// <summary>The frame scaled from x, y, drawn again added while shine is in the first ticks of its period.</summary>
		public void DrawSebShine(Graphics g, float x, float y, Seb seb, int frame, int shine, float scale = 1f)
		{
			g.PushMatrix(Matrix.Scale(scale, scale));
			seb.DrawFrame(g, x, y, seb.GetManager().img, frame % seb.GetMaxFrame());
			if (shine >= 0 && shine % SHINE_PERIOD < SHINE_LENGTH)
			{
				g.PushRenderMode(Graphics.TRANS_ADD, 255 - 255 * (shine % SHINE_PERIOD) / SHINE_LENGTH, 255);
				seb.DrawFrame(g, x, y, seb.GetManager().img, frame % seb.GetMaxFrame());
				g.PopRenderMode();
			}
			g.PopMatrix();
		}

		/// <summary>The bubble of the type (its frame in the bubbles' sheet), bobbing with the tick.</summary>
		public void DrawFukidashi(Graphics g, float x, float y, int type, int frame)
		{
			resCom_.DrawSebAnchor(g, x, y - frame / 8 % 2, SEB_FUKIDASHI, type, Graphics.BOTTOM | Graphics.HCENTER);
		}

		/// <summary>DrawFukidashiWindow with the content's left at x.</summary>
		public void DrawFukidashiWindow2(Graphics g, int x, int y, int w, bool arrow, int target)
		{
			DrawFukidashiWindow(g, x + w / 2, y, w, arrow, 0f, 0, target);
		}

		/// <summary>A bubble w wide from x, its arrow pointing left at the speaker.</summary>
		public void DrawSideFukidashi(Graphics g, int x, int y, int w)
		{
			g.SetColor(255, 255, 255);
			g.FillRect(x, y, w, 18);
			g.SetColor(COLOR_LINE);
			g.DrawRect(x, y, w, 18);
			g.DrawLine(x, y + 6, x - 5, y + 9);
			g.DrawLine(x, y + 12, x - 5, y + 9);
		}

		/// <summary>A bubble from left to right above y with the text, its arrow at x.</summary>
		public void DrawVariableFukidashi(Graphics g, int x, int y, int left, int right, string text)
		{
			int[] r = DrawFukidashiWindow(g, (left + right) / 2, y, right - left, true, 0f, 0, x);
			g.SetColor(COLOR_FONT_BLACK);
			g.DrawString(text, r[0] + r[2] / 2, r[1] + 2, Graphics.HCENTER);
		}

		/// <summary>A resident's figure in the posture: resResident_'s sheet, its sprite 0 the character's face.</summary>
		public void DrawResident(Graphics g, float x, float y, int posture, int frame, Character chara)
		{
			Seb seb = resResident_.seb[posture];
			foreach (int[] sprite in seb.GetSprites(frame % seb.GetMaxFrame()))
			{
				Image image = sprite[1] == 0 ? resHead_.img[chara.head_] : resResident_.img[sprite[1]];
				g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2], sprite[3], sprite[4], sprite[5]);
			}
		}

		public int GetResidentBodyFrame(int posture, int frame)
		{
			return frame / RESIDENT_FRAME_TICKS % resResident_.seb[posture].GetMaxFrame();
		}

		public void DrawAirplane(Graphics g, int x, int y, int a, int b, Airplane plane, int c, Character pilot, int frame, int scale, bool d = true, int e = 0, bool f = false)
		{
			DrawAirplane(g, x, y, a, b, plane.GetData(), c, 0, pilot, frame, scale, d, e, f);
		}

		/// <summary>The model's plane (resGame_'s plane sheet, frame its id) at scale percent, its pilot's face over it.</summary>
		public void DrawAirplane(Graphics g, int x, int y, int a, int b, AirplaneData plane, int c, int d, Character pilot, int frame, int scale, bool e, int f, bool h)
		{
			g.PushMatrix(Matrix.Scale(scale / 100f, scale / 100f));
			resGame_.DrawSebAnchor(g, x, y, SEB_AIRPLANE, plane.id_, Graphics.BOTTOM | Graphics.HCENTER);
			if (pilot != null)
				g.DrawImage(resHead_.img[pilot.head_], x - 8, y - 24);
			g.PopMatrix();
		}

		/// <summary>The plane at x, y cut to the box left, top, right, bottom.</summary>
		public void DrawScaledAirplane(Graphics g, int x, int y, Airplane plane, int a, int left, int top, int right, int bottom, bool b, int c)
		{
			g.ClipRect(left, top, right - left, bottom - top, true);
			DrawAirplane(g, x, y, a, 2, plane, 0, null, 3, 100, b, c, false);
			g.PopClip();
		}

		public void DrawIcon(Graphics g, float x, float y, Item item, bool a = false, bool b = false)
		{
			DrawIcon(g, x, y, item == null ? null : item.GetData(), a, b);
		}

		/// <summary>The item's icon (resCom_'s sheet 9).</summary>
		public void DrawIcon(Graphics g, float x, float y, ItemData item, bool a = false, bool b = false)
		{
			// An empty slot (null) draws nothing.
			if (item != null) DrawIcon(g, x, y, item.icon_, false);
		}

		public void DrawIcon(Graphics g, float x, float y, int icon, bool gray)
		{
			resCom_.DrawSeb(g, x, y, 9, icon);
			if (gray)
				DrawGrayIcon(g, x, y);
		}

		private void DrawGrayIcon(Graphics g, float x, float y)
		{
			g.SetColor(128, 128, 128, 128);
			g.FillRect(x, y, 15, 15);
		}

		public void DrawIcon(Graphics g, float x, float y, PartsCategoryData category)
		{
			resCom_.DrawSeb(g, x, y, SEB_PARTS_ICON, category.id_);
		}

		public void DrawIcon(Graphics g, float x, float y, TechnologyData technology)
		{
			resCom_.DrawSeb(g, x, y, SEB_TECHNOLOGY_ICON, technology.icon_);
		}

		/// <summary>The skill's icon (resCom_'s sheet of the skill icons, as the dialogs draw it), an empty slot for none; a level above 0 at its corner; dimmed when not usable.</summary>
		public void DrawIcon(Graphics g, float x, float y, SkillData skill, int level, bool usable)
		{
			resCom_.DrawSeb(g, x, y, form.SubForm.TYPE_LOTTERY_SELECT, skill == null ? 0 : skill.icon_);
			if (skill != null && level > 0)
				DrawSkillLevel(g, x + 15, y + 15, skill, level, Graphics.RIGHT | Graphics.BOTTOM);
			if (!usable)
				DrawGrayIcon(g, x, y);
		}

		/// <summary>An empty slot (null) draws nothing.</summary>
		public void DrawIcon(Graphics g, float x, float y, Parts parts, bool a = false, bool b = true, bool c = true, bool d = true, Airplane plane = null)
		{
			if (parts != null)
				DrawIcon(g, x, y, parts.GetData(), a, plane);
		}

		public void DrawIcon(Graphics g, float x, float y, Parts parts, bool a, Airplane plane)
		{
			DrawIcon(g, x, y, parts.GetData(), a, plane);
		}

		/// <summary>A part's icon is its category's.</summary>
		public void DrawIcon(Graphics g, float x, float y, PartsData parts, bool a, Airplane plane)
		{
			DrawIcon(g, x, y, parts.GetCategory());
		}

		public void DrawIcon(Graphics g, float x, float y, PartsData parts, bool a, int b, Airplane plane)
		{
			DrawIcon(g, x, y, parts, a, plane);
		}

		/// <summary>The plane in a box of w by h from x, y.</summary>
		public void DrawIcon(Graphics g, float x, float y, Airplane plane, bool a, bool b, bool c, int w, int h)
		{
			DrawScaledAirplane(g, (int)x + w / 2, (int)y + h, plane, 0, (int)x, (int)y, (int)x + w, (int)y + h, false, 0);
		}

		public void DrawItemIcon(Graphics g, int x, int y, ItemData item)
		{
			DrawIcon(g, x, y, item);
		}

		/// <summary>The part's icon with, for arms, the shots left in its magazine.</summary>
		public void DrawIconMagazine(Graphics g, int x, int y, Parts parts, bool a, bool b, bool c, Airplane plane)
		{
			DrawIcon(g, x, y, parts, a, b, c, true, plane);
			if (parts != null && parts.IsArms())
				DrawNumImage(g, 20, parts.useNum_, x + 15, y + 1, 0, Graphics.RIGHT);
		}

		public void DrawEmblem(Graphics g, int x, int y, int emblem, int a, int anchor)
		{
			resCom_.DrawSebAnchor(g, x, y, SEB_EMBLEM, emblem, anchor);
		}

		/// <summary>The skill's level in small digits, placed by anchor.</summary>
		public void DrawSkillLevel(Graphics g, float x, float y, SkillData skill, int level, int anchor)
		{
			DrawNumImage(g, 20, level, x, y, 0, anchor);
		}

		/// <summary>The special effect's icon; its level unless int.MaxValue; dimmed when not active.</summary>
		public void DrawSpeicalEffectIcon(Graphics g, int x, int y, int id, int level, bool active)
		{
			resCom_.DrawSeb(g, x, y, SEB_SE_ICON, id);
			if (level != int.MaxValue)
				DrawNumImage(g, 20, level, x + 15, y + 15, 0, Graphics.RIGHT | Graphics.BOTTOM);
			if (!active)
				DrawGrayIcon(g, x, y);
		}

		/// <summary>The decoration's sheet (resDeco_'s from SEB_DECORATION, one per decoration) at the rank's frame; shine makes it sparkle with the tick.</summary>
		public void DrawDecoration(Graphics g, int x, int y, DecorationData deco, int rank, bool shine, int frame = 0)
		{
			DrawSebShine(g, x, y, resDeco_.seb[SEB_DECORATION + deco.id_], rank, shine ? frame : -1);
		}

		/// <summary>The case the decorations stand in, h high: its back, or its glass front.</summary>
		public void DrawDecoCase(Graphics g, int x, int y, int h, bool front)
		{
			if (front)
			{
				g.SetColor(255, 255, 255, 60);
				g.FillRect(x, y, DECO_CASE_WIDTH, h);
				g.SetColor(COLOR_LINE);
				g.DrawRect(x, y, DECO_CASE_WIDTH, h);
				return;
			}
			FillGradientRect(g, x, y, DECO_CASE_WIDTH, h, Graphics.GetColorOfRGB(150, 100, 60), Graphics.GetColorOfRGB(90, 60, 30), 0);
			resDeco_.DrawSeb(g, x, y, SEB_DECO_CASE, 0);
		}

		/// <summary>A frame round an image of w by h; returns the image's {x, y, w, h} from x, y.</summary>
		public int[] DrawPhotoFrame(Graphics g, int x, int y, Image image, int w, int h)
		{
			g.SetColor(255, 255, 255);
			g.FillRect(x, y, w + 8, h + 8);
			g.SetColor(COLOR_LINE);
			g.DrawRect(x, y, w + 8, h + 8);
			if (image != null)
				g.DrawScaledImage(image, x + 4, y + 4, w, h, 0, 0, image.GetWidth(), image.GetHeight());
			return new int[] { 4, 4, w, h };
		}

		/// <summary>The time the floor's building, or its lab's work, still takes, in a bubble placed by anchor.</summary>
		public void DrawWorkInfo(Graphics g, int x, int y, HangarFloor floor, int anchor)
		{
			string text = GetTimeText(floor.state_ == 1 ? floor.buildTimeLength_ - (GetTimeMillis() - floor.buildTimeBegin_) : floor.laboTask_.GetRemainingTime());
			int w = g.StringWidth(text);
			float[] p = Graphics.GetAnchorPositionF(x, y, w, 16, anchor);
			int[] r = DrawFukidashiWindow(g, p[0] + w / 2, p[1] + 16, w, true);
			g.SetColor(COLOR_FONT_BLACK);
			g.DrawString(text, r[0], r[1] + 2);
		}

		public void DrawReinforceSlot(Graphics g, int x, int y, Parts.ReinforceSlot slot, Item item = null)
		{
			DrawReinforceSlot(g, x, y, slot, item != null ? item.GetData() : slot.itemId_ >= 0 ? itemData_[slot.itemId_] : null);
		}

		public void DrawReinforceSlot(Graphics g, int x, int y, Parts.ReinforceSlot slot, int itemId, int quality)
		{
			DrawReinforceSlot(g, x, y, slot, itemId >= 0 ? itemData_[itemId] : null);
		}

		/// <summary>The slot's frame by its type, and the item set in it.</summary>
		private void DrawReinforceSlot(Graphics g, int x, int y, Parts.ReinforceSlot slot, ItemData item)
		{
			resCom_.DrawSeb(g, x, y, SEB_REINFORCE_SLOT, slot.type_);
			if (item != null)
				DrawIcon(g, x, y, item);
		}

		/// <summary>The arm's shot count from x, after the attack that ends there.</summary>
		public void DrawArmsShotNum(Graphics g, int x, int y, int num)
		{
			DrawNumImage(g, 20, num, x, y, 0);
		}

		/// <summary>max cells of 2 by 3 pixels placed by anchor, num of them filled.</summary>
		public void DrawBulletMeter(Graphics g, int x, int y, int num, int max, int anchor)
		{
			float[] p = Graphics.GetAnchorPositionF(x, y, max * 2, 3, anchor);
			for (int i = 0; i < max; i++)
			{
				g.SetColor(i < num ? COLOR_GAUGE_SUB : COLOR_RULED_LINE);
				g.FillRect(p[0] + i * 2, p[1], 1, 3);
			}
		}

		/// <summary>The label, the load gauge from after it to right (after replacing before), and with text the load over the payload.</summary>
		public void DrawPayload(Graphics g, string label, int x, int y, int right, int weightParts, int weightArms, int payload, Parts before, Parts after, bool a, int b, bool text)
		{
			if (before != after)
				weightParts += (after == null ? 0 : after.GetSpeck(0) * (after.IsArms() ? after.GetUseMax() : 1)) - (before == null ? 0 : before.GetSpeck(0) * (before.IsArms() ? before.GetUseMax() : 1));
			int gx = x;
			if (label != null)
			{
				g.SetColor(COLOR_FONT_BLACK);
				g.DrawString(label, x, y);
				gx += g.StringWidth(label) + 4;
			}
			if (text)
			{
				string s = GetWeight(weightParts + weightArms) + "/" + GetWeight(payload);
				g.SetColor(weightParts + weightArms > payload ? COLOR_GAUGE_OVER : COLOR_FONT_BLACK);
				g.DrawString(s, right, y, Graphics.RIGHT);
				right -= g.StringWidth(s) + 4;
			}
			DrawPayloadGauge(g, gx, y + 4, right - gx, weightParts, weightArms, payload, a, b);
		}

		/// <summary>The parts' and the arms' weight side by side in proportion to the payload; red when over it.</summary>
		public void DrawPayloadGauge(Graphics g, int x, int y, int w, int weightParts, int weightArms, int payload, bool a, int b)
		{
			int wp = FillGauge(g, x, y, w, 4, weightParts, payload, weightParts + weightArms > payload ? COLOR_GAUGE_OVER : COLOR_GAUGE);
			g.SetColor(COLOR_GAUGE_SUB);
			g.FillRect(x + wp, y, w * Clamp(weightParts + weightArms, 0, payload) / Math.Max(payload, 1) - wp, 4);
		}

		/// <summary>The compatibility grade's frame, for diving (down) or climbing, w wide.</summary>
		public void DrawWideAreaCompati(Graphics g, int x, int y, bool down, int compati, int w)
		{
			g.SetColor(COLOR_RULED_LINE);
			g.DrawRect(x, y, w, 15);
			resCom_.DrawSebAnchor(g, x + w / 2, y, SEB_COMPATI, compati * 2 + (down ? 1 : 0), Graphics.HCENTER);
		}

		/// <summary>
		/// A gauge of w by h with value of max filled from the left in the colour, on a grey ground;
		/// returns the filled width.
		/// </summary>
		public int FillGauge(Graphics g, float x, float y, int w, int h, long value, long max, int color)
		{
			int fill = max <= 0 ? 0 : (int)(w * ClampMax(ClampMin(value, 0L), max) / max);
			g.SetColor(COLOR_RULED_LINE);
			g.FillRect(x, y, w, h);
			g.SetColor(color);
			g.FillRect(x, y, fill, h);
			return fill;
		}

		/// <summary>The plane's durability of its maximum, red below a quarter; a adds the numbers under it.</summary>
		public void DrawDurabilityGauge(Graphics g, int x, int y, int w, Airplane plane, bool a = false, int anchor = 0)
		{
			float[] p = Graphics.GetAnchorPositionF(x, y, w, 4, anchor);
			int max = plane.GetDurabilityMax(true);
			FillGauge(g, p[0], p[1], w, 4, plane.durability_, max, plane.durability_ * 4 < max ? COLOR_GAUGE_OVER : COLOR_GAUGE);
			if (a)
			{
				g.SetColor(COLOR_FONT_BLACK);
				g.DrawString(plane.durability_ + "/" + max, p[0] + w, p[1] + 4, Graphics.RIGHT);
			}
		}

		public void DrawStatusGauge(Graphics g, int x, int y, int w, Airplane plane, int status)
		{
			FillGauge(g, x, y, w, 4, plane.GetSpeck(status), STATUS_GAUGE_MAX, COLOR_GAUGE);
		}

		/// <summary>The character's status with the part that its powerups add in their own colour after it.</summary>
		public void DrawPowerupGauge(Graphics g, int x, int y, int w, Character chara, int status)
		{
			int value = chara.GetStatus(status);
			int up = chara.powerupStatus_[status];
			int fill = FillGauge(g, x, y, w, 4, value + up, STATUS_GAUGE_MAX, COLOR_GAUGE_SUB);
			g.SetColor(COLOR_GAUGE);
			g.FillRect(x, y, Math.Min(fill, w * Math.Max(value, 0) / STATUS_GAUGE_MAX), 4);
		}

		public void DrawEnergyGauge(Graphics g, int x, int y, int w, int energy, int max, int a, int anchor)
		{
			float[] p = Graphics.GetAnchorPositionF(x, y, w, 3, anchor);
			FillGauge(g, p[0], p[1], w, 3, energy, max, COLOR_GAUGE_SUB);
		}

		/// <summary>The experience gained since base_ of that needed from base_ to next.</summary>
		public void DrawExpGauge(Graphics g, int x, int y, int w, long exp, long next, long base_)
		{
			FillGauge(g, x, y, w, 3, exp - base_, next - base_, COLOR_SELECT_BG);
		}

		/// <summary>Type 0 a thin gauge, type 1 a thick one; a colour (0 the default) fills it.</summary>
		public void DrawGauge(Graphics g, int x, int y, int w, int value, int max, int type, int color = 0)
		{
			FillGauge(g, x, y, w, type == 0 ? 3 : 6, value, max, color == 0 ? COLOR_GAUGE : color);
		}

		public void DrawPhotoGauge(Graphics g, int x, int y, int w, int value, int max, int anchor)
		{
			float[] p = Graphics.GetAnchorPositionF(x, y, w, 4, anchor);
			FillGauge(g, p[0], p[1], w, 4, value, max, COLOR_GAUGE_SUB);
		}

		public void DrawRankGauge(Graphics g, int x, int y, int w, int point)
		{
			FillGauge(g, x, y, w, 4, point % RANK_GAUGE_MAX, RANK_GAUGE_MAX, COLOR_SELECT_BG);
		}
	}
}
