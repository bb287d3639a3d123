/*
 * Draws the header and overlay pieces of the game screen: the medal and point counters, the
 * auto-save indicator, the event banner, the level bar and the record box. It also resets the
 * runtime collections and forms, and computes costs and login limits from values in save_. The
 * drawing methods take sprites from resCom_ or resGame_ and register touch areas with GameView.
 * When CheckTouch reports an id as touched, the method redraws that sprite highlighted.
 * DrawAutoSave moves its animation on by one step per call and clears showSave_ when the animation
 * ends.
 */
using System;
using bririlin.unity.ui;
using game;
using surface;
using bririlin.unity.util;
using bririlin.unity.form;
using bririlin.unity.surface;
using form;
using Rectangle = bririlin.unity.graphics.Rectangle;
using data;
using Vector = java.util.Vector;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		//============
		public void DrawMedalPoint(Graphics g, int y, bool medal = true, bool point = true)
		{
			GameView view = GameView.GetInstance();
			// The panel is aligned to the right edge: x starts at the game width and moves left 63
			// for the medal block and 53 for the point block. With both shown, x is width-116, and
			// the medal block then moves x on by 63 so the points follow it.
			int x = view.GetGameWidth();
			int dy = y;
			if (medal)
				x -= 63;
			if (point)
				x -= 53;
			if (medal)
			{
				FormManager formManager = FormManager.GetInstance();

				//メダル
				resCom_.DrawSeb(g, x, dy, RESCOM_MEDAL_BG);
				resCom_.DrawSebAnchor(g, x + 18 + 10, dy + 1 - 4, RESCOM_MEDAL, 0, 2);
				DrawNumImage(g, 38, GetMedal(), x + 50 + 10, dy + 1, 0, 4);
				// The plus icon and its touch area appear only when the current form is the top
				// form, so a covered form does not take the tap.
				if ((object)formManager.GetCurrentForm() == (object)formManager.GetTopForm())
				{
					resCom_.DrawSebAnchor(g, x + 6, dy, RESCOM_MEDAL_PLUS, 0);
					if (GameView.GetInstance().CheckTouch(38))
					{
						g.SetRenderMode(1, 128, 128);
						resCom_.DrawSeb(g, x, dy, RESCOM_MEDAL_BG, 1);
						g.SetRenderMode();
					}
					// The touch area reaches 5 pixels past the panel's top-left corner and is 80
					// by 25 pixels.
					GameView.AddTouch(g, 38, x - 5, dy - 5, 80, 25, 0, TouchOption.Create(4));
				}
				x += 63;
			}
			if (point)
			{
				//ポイント
				resCom_.DrawSeb(g, x, dy, RESCOM_POINT_BG);
				resCom_.DrawSebAnchor(g, x + 18, dy + 1, 106, 0, 2);
				DrawNumImage(g, 38, (int)save_.ints[15], x + 50, dy + 1, 0, 4);
			}
		}

		/// <summary>
		/// Clears reservedAllInit_ at the end and returns true in every case.
		/// </summary>
		public bool AllInit()
		{
			shopGoods_ = null;
			field_ = null;
			popupMessages_ = new Vector();
			popupScriptBuffer_ = null;
			viewportList_ = new Vector();
			vapourList_ = new Vector();
			vapourBuffer_ = new Vector();
			effect_ = new Vector();
			objects_ = new Vector();
			effectObjectBuffer_ = new Vector();
			effectObjects_ = new Vector();
			effectEvents_ = new Vector();
			imgOffScreen_ = null;
			updateStoreEnable_ = true;
			fighters_ = new Vector();
			consortList_ = null;
			challengeCoop_ = null;
			challengeOtherTeams_ = new Character[0][];
			emblemBuffer_ = new Vector();
			bullets_ = new Vector();
			pubObjects_ = new Vector();
			roomObjectEmphasis_ = new Vector();
			checkScriptWait_ = 0;
			checkScriptIndex_ = null;
			checkScriptData_ = null;
			auraGaugeUpCardInfo_ = null;
			frmGame_ = new GameForm();
			frmField_ = new FieldForm();
			frmBattle_ = new BattleForm();
			frmRunway_ = new RunwayForm();
			reservedAllInit_ = false;
			return true;
		}

		//============
		public void DrawAutoSave(Graphics g)
		{
			if (!showSave_)
				return;
			GameView view = GameView.GetInstance();
			g.ResetRender();
			g.SetRenderRect(view.GetX(), view.GetY(), view.GetWidth(), view.GetHeight());
			g.Scale(view.GetScaleRatio());

			//ゲーム画面の位置に合わせる
			FormManager fm = FormManager.GetInstance();
			int x = view.GetGameWidth();
			int y = 0;
			// The vertical offset follows the id of form 0 (2, 3 or 4). Any form in the stack with
			// id 7 then sets it back to 0, whatever form 0 is.
			FormBase subFrm = fm.GetForm(0);
			if (subFrm.GetId() == 2)
				y = GameForm.VIEW_Y + 15;
			if (subFrm.GetId() == 3)
				y = FieldForm.VIEW_Y;
			if (subFrm.GetId() == 4)
				y = BattleForm.VIEW_Y;
			for (int i = 0; i < fm.GetFormsNum(); i++)
			{
				subFrm = fm.GetForm(i);
				if (subFrm.GetId() == 7)
					y = 0;
			}
			// The indicator is drawn at half scale.
			g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0.0f, 0.0f));
			// Each animation frame is shown for two calls, because the frame index is
			// showSaveFrame_/2. showSaveFrame_ is not reset in this method.
			resCom_.DrawSebAnchor(g, x - 1, y + 1, RESCOM_SAVE, showSaveFrame_ / 2, 4);
			g.PopMatrix();
			showSaveFrame_++;
			if (showSaveFrame_ / 2 >= resCom_.seb[RESCOM_SAVE].GetMaxFrame())
				showSave_ = false;
		}

		//============
		public void SetTouchGuide(int id)
		{
			// Ids outside the array are ignored. Slot 0 holds an on flag and slot 1 counts how
			// many times the guide was set.
			if (0 <= id && id < (int)touchGuide_.Length)
			{
				touchGuide_[id][0] = 1;
				touchGuide_[id][1]++;
			}
		}

		//============
		public void ClearTouchGuide(int id)
		{
			if (0 <= id && id < (int)touchGuide_.Length)
				touchGuide_[id][0] = 0;
		}

		//============
		public string GetTeamName(string name = null)
		{
			if (name == null)
				name = (string)save_.strs[0];
			// Scans from the last entry and prefixes only the first obtained wappen's picture tag.
			// If none is obtained, the name comes back unchanged.
			for (int i = wappenData_.Length - 1; i >= 0; i--)
			{
				WappenData wappenData = wappenData_[i];
				if (wappenData != null && wappenData.HasGet())
				{
					name = "<pic=" + wappenData.photoGraph_ + ">" + name;
					break;
				}
			}
			return name;
		}

		//============
		public void DrawTechnologyBar(Graphics g, int x, int y, int level)
		{
			resCom_.DrawSeb(g, x, y, 209, 0);
			// Each level adds a segment 9 pixels to the right of the one before, inset 1 pixel
			// into the frame.
			for (int i = 0; i < level; i++)
				resCom_.DrawSeb(g, x + 1 + 9 * i, y + 1, 209, 1);
		}

		//============
		public int GetRecoveryCost()
		{
			int count = (int)save_.ints[AppData.SAVEI_RECOVERY_COUNT];
			int coin;
			// A count of 0 or less costs 2, a count of 1 costs 4, and 2 or more costs 5.
			if (count <= 0)
				coin = 2;
			else if (count == 1)
				coin = 4;
			else
				coin = 5;
			return coin;
		}

		public int GetCardResetCost()
		{
			int coin = 5;
			return coin;
		}

		//============
		public void DrawAbfaraBanner(Graphics g)
		{
			if (!CheckAlreadyEvent(RESCOM_MEDAL_BG))
				return;
			GameView view = GameView.GetInstance();

			//存在感を出すようにする。
			g.PushOrigin(0, 0, false);
			int x = AppData.SAVEI_CHALLENGE_STAGE;
			int y = view.GetGameHeight() - 25;
			float scale = 0.5f;
			g.PushMatrix(Matrix.Scale(scale, scale, 0.0f, 0.0f));
			// The banner frame switches between 0 and 1 every 10 loop ticks.
			resCom_.DrawSeb(g, x, y, 210, FormManager.GetInstance().loopCounter_ / 10 % 2);
			if (view.CheckTouch(39))
			{
				g.SetRenderMode(1, 128, 255);
				resCom_.DrawSeb(g, x, y, 210, FormManager.GetInstance().loopCounter_ / 10 % 2);
				g.SetRenderMode();
			}
			g.PopMatrix();
			int[] rect = resCom_.seb[210].GetBoundingRect();
			// The touch area is the sprite's bounding rectangle scaled by the same 0.5, so it
			// matches what was drawn, plus a margin.
			GameView.AddTouch(g, 39, x + (int)((float)rect[0] * scale), y + (int)((float)rect[1] * scale), (int)((float)rect[2] * scale), (int)((float)rect[3] * scale), 0, TouchOption.Create().Margin(10, 10, 5, 5));
			g.PopOrigin();
		}

		//============
		/**
		 * 戦闘記録の枠を描く。
		 */
		public void DrawRirekiBox(Graphics g, int x, int y, int width)
		{
			resGame_.DrawSeb(g, x, y, 97, 0);
			// The 10-pixel end caps frame a middle piece that repeats across width-20.
			DrawSebRepeat(g, resGame_, x + 10, y, 97, 1, width - 20);
			resGame_.DrawSeb(g, x + width - 10, y, 97, 2);
		}

		//============
		public int GetLoginGoldMax()
		{
			// Example: ints[24]=1 gives 1000 and ints[24]=5 gives 1400.
			return 1000 + ((int)save_.ints[24] - 1) * 100;
		}

		//============
		public int GetLoginMedalMax()
		{
			return 50 - (int)save_.ints[132];
		}

		//============
		public int GetLoginPointMax()
		{
			// Uses integer division. Example: ints[24]=7 gives 10+6/3=12.
			return 10 + ((int)save_.ints[24] - 1) / 3;
		}

	}

}
