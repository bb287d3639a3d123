/*
 * Draws one of several sub-form screens each time it is called, choosing the screen from type_:
 * airplane customizing, lab work start, part selection for improving or composing, improvement
 * material choice, improvement confirmation and result, removal of an improvement item, and helper
 * selection; any other type goes to _draw3a. Each branch opens a window with DrawWindow and lays
 * its rows out from the returned box array, using box[9] and box[7] as left and right x, box[6]
 * and box[8] as top and bottom y, and box[10] and box[11] as the inner size. Rows register touch
 * areas with GameView.AddTouch under the id 131072 | index, so a touch can be mapped back to the
 * same select_ value the highlight uses. The method reads shared form state (select_, page_,
 * mode_, ary1_, ary2_, qlist1_, qlist2_, task_) and also changes some of it while drawing: it
 * advances animation counters in ary2_ entries and steps sprite frames.
 */
using System;


using game;
using game.room;

using main;
using surface;

namespace form {

	/// <summary>
	/// サブフォーム
	/// </summary>
	public partial class SubForm : MyFormBase, java.lang.JRunnable {
		void _draw3 (bririlin.unity.ui.Graphics g) {
			// Customizing screen. Each slot of airplane_.parts_[0] is a row, up to ary1_.Size()
			// rows. Page 0 shows spec 0 and the improvement cost. Page 1 shows the category specs
			// and the special effect slots. A select_ value equal to ary1_.Size() means the "Next"
			// command in the footer.
			if (type_ == 35) { //機体のカスタマイズ
				int parts_num = airplane_.GetSpeck (10);
				
				int h = 226;
				int tabNum = 4;
				int[] box = DrawWindow (g, 222, h, "機体のカスタマイズ", 8, 24, 21, tabNum, page_, 2);
				int xx = box[9] + 10;
				int yy = GetBoxHeaderY (box[6]);
				//説明
				if (select_ < ary1_.Size () && airplane_.parts_[0][select_] != null) {
					game.Parts p = airplane_.parts_[0][select_];
					if (page_ == 0) {
						DrawPartsInfo (g, box[9], yy, box[10], p, p.GetData (), 10);
					}
					else {
						apdat_.DrawIcon (g, box[9], yy - 2, p, true, true, true, true, null);
						g.SetColor (30, 30, 30); g.DrawString (p.GetName (), box[9] + 20, yy);
						g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString (data.PartsData.SPECKNAMES[0], box[7] - 35, yy, 4); g.SetColor (30, 30, 30); g.DrawString (p.GetSpeckText (0), box[7], yy, 4);
					}
				}
				else {
					g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString ("どんなパーツ構成にしますか？", 120, yy, 2);
				}
				
				// The background image is blended at a reduced size. The source rectangle is
				// centered horizontally and aligned to the bottom of imgTmp_. For example, a
				// 400-wide image with img_w 200 is cut from x 100. The SetRenderMode() call with
				// no arguments restores normal drawing afterwards.
				g.SetRenderMode (1, TYPE_LOGIN_NEWS, TYPE_PARTS_LIST);
				int img_w = (box[10] - 5); int img_h = (box[11] - 5);
				g.DrawImage (imgTmp_, box[9] + 2, box[6] + 2, imgTmp_.GetWidth () / 2 - img_w / 2, imgTmp_.GetHeight () - img_h, img_w, img_h);
				g.SetRenderMode ();
				yy = box[6] + 6;
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString (airplane_.GetName (), xx, yy);
				if (page_ == 0) {
					g.DrawString (data.PartsData.SPECKNAMES[0], box[7] - TYPE_SE_BOOK, yy, 4); g.DrawString ("費用", box[7] - 10, yy, 4);
				} else {
					g.DrawString ("ﾊﾟｰﾂ性能", box[7] - 10, yy, 4);
				}
				yy += 14;
				g.SetColor (0, TYPE_DECORATION_INFO, 255);
				g.DrawLine (box[9] + 5, yy, box[7] - 5, yy, 1);
				yy += 5;
				//パーツの取り外し/購入
				int menuMaxH = 20;
				// Int32.MaxValue is a "no selected row" sentinel. The scroll cursor is drawn after
				// the loop only if a selected row replaced it.
				int menuScroll_x = System.Int32.MaxValue; int menuScroll_y = System.Int32.MaxValue;
				int menu_x = box[9] + 10;
				int menu2_x = box[7] - 10;
				int cost = 0;
				// Rows are 20 pixels apart, so row 3 starts at yy + 60. The highlight and touch
				// height is 14 (menuMaxH - 6), which leaves a gap between rows.
				for (int i = 0; i < ary1_.Size (); i++) {
					int mx = xx; int my = yy + i * menuMaxH;
					game.Parts p = airplane_.parts_[0][i];
					
					//アイコン
					apdat_.DrawIcon (g, mx, my - 2, p, true, true, true, true, null);
					
					//選択肢
					mx += 20;
					int mc = main.AppData.COLOR_FONT_BLACK;
					if (select_ == i) {
						int box_width = menu2_x - mx + 2;
						// On page 1 the highlight stops 40 pixels short of menu2_x. This matches
						// the right edge of the spec columns on that page.
						if (page_ == 1) { box_width = menu2_x - 40 - mx + 2; }
						g.SetColor (main.AppData.COLOR_SELECT_BG);
						g.FillRect (mx - 1, my - 1, box_width, menuMaxH - 6);
						mc = main.AppData.COLOR_SELECT_TEXT;
						menuScroll_x = box[9] - 2; menuScroll_y = my + 6;
					}
					// Both branches register the same rectangle and id. Only occupied slots add
					// the TouchOption created with 16.
					if (p == null) {
						GameView.AddTouch (g, 11, mx - 1, my - 1, menu2_x - mx + 2, menuMaxH - 6, 131072 | i);
					} else {
						GameView.AddTouch (g, 11, mx - 1, my - 1, menu2_x - mx + 2, menuMaxH - 6, 131072 | i,
							bririlin.unity.surface.TouchOption.Create (16));
					}
					
					g.SetColor (30, 30, 30);
					if (select_ == i) { g.SetColor (main.AppData.COLOR_SELECT_TEXT); }
					if (p != null) {
						
						//各項目色
						if (ary1_.Contains (p)) {
							//除く項目は色を変える
							g.SetColor (TYPE_ADVENTURE_RESULT, TYPE_ADVENTURE_RESULT, TYPE_ADVENTURE_RESULT);
						}
						
						//セット色
						if (select_ == i) { g.SetColor (mc); }

						//名前、購入
						g.SetColor (mc);
						// Page 0 shows the name, spec 0 right-anchored, and the improvement cost.
						// Parts listed in ary1_ are being removed, so their cost is neither drawn
						// nor added to the footer total. For example, with costs 100, 200 and 300
						// where the second part is in ary1_, cost ends at 400.
						if (page_ == 0) {
							g.DrawString (p.GetName (), mx, my);
							bool remove = ary1_.Contains (p);
							{ g.DrawString (p.GetSpeckText (0), box[7] - TYPE_SE_BOOK, my, 4); }
							//ｺｽﾄ計算
							if (!remove) {
								cost += p.GetImproveCost ();
								{ g.SetColor (mc); g.DrawString (YEN (p.GetImproveCost ()), menu2_x, my, 4); }
							}
						}
						else {
							//ﾊﾟｰﾂ性能
							data.PartsCategoryData pcd = p.GetCategory ();
							// Each category spec gets one cell from GetEvenlyDivisionArea over the
							// span mx to menu2_x - 40. area[0] is the x for the label and area[1]
							// is the x for the right-anchored value. Values that IsBadSpeck flags
							// for that spec are drawn in red.
							for (int j = 0; j < pcd.specks_.Length; j++) {
								int speck = pcd.specks_[j];
								int[] area = apdat_.GetEvenlyDivisionArea (mx, menu2_x - 40, 10, j, 2);
								{ g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); if (select_ == i) { g.SetColor (mc); } }
								g.DrawString (data.PartsData.SPECKNAMES[speck], area[0], my);
								g.SetColor (mc);
								if (data.PartsData.IsBadSpeck (speck, p.GetSpeck (speck))) {
									g.SetColor (255, 30, 30);
								}
								g.DrawString (p.GetSpeckText (speck), area[1], my, 4);
							}
							//特殊効果
							if (p.GetSpecialEffectSlot () > 0) {
								DrawSpecialEffect (g, menu2_x, my - 1, p, 4, 0, 1);
							}
						}
					}
				}
				// The cursor is drawn once, after all rows, at the position saved from the
				// selected row.
				if (menuScroll_x != System.Int32.MaxValue) {
					apdat_.resCom_.DrawSeb (g, menuScroll_x, menuScroll_y, 2);
				}

				//コスト合計
				yy = box[8] - 23;
				g.SetColor (0, TYPE_DECORATION_INFO, 255);
				g.DrawLine (box[9] + 5, yy, box[7] - 5, yy, 1);
				yy += 5;
				int footer_middle_x = xx + (TYPE_PAWN_SHOP - xx) / 2;
				g.SetColor (30, 30, 30);
				// The improvement time for the current plane and removal list decides whether
				// "Next" is usable. A time of 0 greys the command and skips its touch area, so it
				// cannot be tapped, although it can still be shown as selected.
				long time = apdat_.GetAirplaneImproveTime(airplane_, ary1_);
				if (time == 0) {
					g.SetColor (TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
				}
				int[] nextRect = DrawCommand (g, "次へ", xx + (TYPE_PAWN_SHOP - xx) / 2, yy, 2, (select_ == ary1_.Size ()), 5, false);
				if (time > 0) {
					GameView.AddTouch (g,
						2, nextRect[0], nextRect[1], nextRect[2], nextRect[3], 131072 | ary1_.Size (),
						bririlin.unity.surface.TouchOption.Create (258));
				}
				// The animated cursor beside "Next" appears only when this form is on top and
				// "Next" is selected. Its frame cycles through loopCounter_ modulo the sprite's
				// frame count.
				if (apdat_.IsTopForm (this) && select_ == ary1_.Size ()) {
					apdat_.resCom_.DrawSeb (g, footer_middle_x - 26, yy + 6, 2, loopCounter_ % apdat_.resCom_.seb[1].GetMaxFrame ());
				}
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString ("合計", box[7] - TYPE_SE_BOOK, yy, 4);
				g.SetColor (30, 30, 30);
				//ｺｽﾄ計算
				if (!apdat_.CheckMoney (cost)) { g.SetColor (255, 0, 0); }
				g.DrawString (YEN (cost), box[7] - 10, yy, 4);
				
				//ﾍﾟｲﾛｰﾄﾞ
				yy = GetBoxFooterY (box[8]);
				game.Parts targetParts = null;
				//選択がアクティブのときのみ参照
				if (select_ < airplane_.GetSpeck (10)) {
					targetParts = airplane_.parts_[0][select_];
				}
				apdat_.DrawPayload (g, data.AirplaneData.SPECKNAMES[8], box[9], yy, box[7] - 36, airplane_.GetWeightParts (), airplane_.GetWeightArms (), airplane_.GetSpeck (8), targetParts, targetParts, true, 0, true);

			}
			else if (type_ == 36) { //作業開始
				int[] box = DrawWindow (g, 208, TYPE_WAIRO_GIFT, "作業開始", 8, 8, 8, 4);
				int xx = box[9] + 10;
				int yy = GetBoxHeaderY (box[6]);
				//説明
				game.room.LaboTask labo = floor_.laboTask_;
				yy = box[6] + 10;
				//見取図
				int vx = box[9]+3;
				int vy = box[6] + 3;
				int vw = box[7] - 3 - vx;
				int vh = TYPE_LOTTERY_SELECT;
				// DrawFloorView returns an anchor in ret. The worker is placed at ret[0] + 45,
				// ret[1] - 2 and clipped to the view rectangle until ClearClip.
				int[] ret = DrawFloorView (g, vx, vy, vw, vh, floor_);
				g.SetClip (vx, vy, vw, vh);
				int zs_x = ret[0] + 45;
				int zs_y = ret[1] - 2;
				// Floors with modelId_ 2 use the hangar sprite; other floors draw a resident
				// character. loopCounter_ / 10 % 2 switches the frame every 10 counts: counts 0 to
				// 9 give frame 0 and counts 10 to 19 give frame 1.
				if (floor_.modelId_ == 2) {
					apdat_.resHangar_.DrawSeb (g, zs_x, zs_y, 10, (loopCounter_ / 10 % 2));
				} else {
					apdat_.DrawResident (g, zs_x, zs_y, (int) ResidentConst.POSTURE.STAND, loopCounter_ / 10 % 2 , apdat_.characters_[(int)ResidentConst.SEB_ID.OIKAWA]);
				}
				apdat_.DrawFukidashi (g, zs_x, zs_y - 32, main.AppData.FUKIDASHI_GANBARUZO, 0);
				g.ClearClip ();
				
				//行動内容
				yy = vy + vh + 20;
				if (floor_.modelId_ == 2) {
					apdat_.resHangar_.DrawSeb (g, box[9] + 15, yy + 14, 8);
				} else {
					apdat_.DrawResident (g, box[9] + 15, yy + 14, (int) ResidentConst.POSTURE.SIT_ONE_FOOT, 3, apdat_.characters_[(int)ResidentConst.SEB_ID.OIKAWA]);
				}
				//フキダシ
				int fukidasi_x = box[9] + 25;
				apdat_.DrawSideFukidashi (g, fukidasi_x, yy - 3, box[7] - 10 - fukidasi_x);
				//ラボ説明
				string labo_text = string.Empty;
				if (labo.type_ == 1) { labo_text = "機体のｶｽﾀﾏｲｽﾞを開始します。"; }
				if (labo.type_ == 0) { labo_text = "ﾊﾟｰﾂの改良を開始します。"; }
				g.SetColor (30, 30, 30);
				g.DrawString (labo_text, fukidasi_x + 10, yy);
				
				//残り時間
				yy = box[8] - 30;
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
				g.DrawString (main.AppData.GetTimeText (labo.GetRemainingTime (), true), 120, yy, 2);
				
				//ラボ使用上限解除
				apdat_.resCom_.seb[42].Frame ();
				apdat_.resCom_.seb[42].Draw (g, box[7] - 5, box[8] + 5, apdat_.resCom_.img);
				
				GameView.AddTouch (2);
			}
			else if (type_ == 37 || type_ == TYPE_COMPOSE_PARTS_SELECT) { //改良・合成のパーツ選択
				int h = 196;
				int[] box = null;
				if (type_ == 37) {
					box = DrawWindow (g, 218, h, "改良するパーツの選択", 8, 24, 8, 4, page_, ary1_.Size ());
				} else {
					box = DrawWindow (g, 218, h+13, "合成するパーツの選択", 8, 24, 21, 4, page_, ary1_.Size ());
				}
				int xx = box[9] + 10;
				int yy = GetBoxHeaderY (box[6]);
				//上部:一覧
				object[] ary4 = (object[]) ary1_.ElementAt(page_);
				//ﾊﾟｰﾂ一覧の表示
				DrawPartsTable (g, box, ((java.lang.JInteger)ary4[0]).IntValue(), (java.util.Vector) ary4[1], tabs_[ tab_ ]);
				java.util.Vector ary = (java.util.Vector) ary4[1];
				//下部:説明
				xx = box[9] + 5;
				yy = GetBoxFooterY (box[8]);
				if (type_ == TYPE_COMPOSE_PARTS_SELECT) {
					// The range check keeps select_ inside the rows of this page before reading a
					// DataPack.
					if (select_ >= 0 && select_ < ary.Size()) {
						game.DataPack dp = (game.DataPack) ary.ElementAt(select_);
						game.Parts parts = dp.GetParts ();
						if (parts != null) {
							// Only levelled parts show the level number, a sprite and an
							// experience gauge from exp_ toward GetNextExp(). Parts without levels
							// show a message that they cannot be composed.
							if (parts.HasLevel ()) {
								apdat_.resCom_.DrawSebAnchor (g, box[9], yy + 11, 10, 0,
									TYPE_ADVENTURE_RESULT);
								apdat_.DrawNumImage (g, TYPE_CONTRACT_CONTINUE, parts.level_,
									box[9] + 18, yy + 11, 0, TYPE_SE_BOOK);

								apdat_.resCom_.DrawSeb (g, box[9] + 40, yy + 1, TYPE_SALVAGE);
								
								int ex_x = box[9] + 40 + 18;
								int ex_w = box[7] - 45;
								apdat_.DrawExpGauge (g, ex_x, yy, ex_w - ex_x, parts.exp_, parts.GetNextExp (), 0);
								// When GetNextExp() returns -1 the "exp/next" text is left out and
								// only the gauge is drawn.
								if (parts.GetNextExp() != -1) {
									g.PushFont (10);
									g.SetColor (30, 30, 30);
									g.DrawString (string.Empty + parts.exp_ + "/" + parts.GetNextExp(), ex_w + 2, yy + 1);
									g.PopFont ();
								}
							} else {
								g.SetColor (30, 30, 30);
								g.DrawString ("このパーツは合成出来ません", 120, yy, 2);
							}
						}
					}
				}
			}
			else if (type_ == 38) { //改良:材料の選択
				string title = ("ﾊﾟｰﾂ改良に使うｱｲﾃﾑ");
				int[] box = DrawWindow (g, 218, 196, title, 8, 24, 21, 4, page_, qlist1_.Length);
				int xx = box[9] + 10;
				int yy = GetBoxHeaderY (box[6]);
				//説明
				apdat_.DrawIcon (g, box[9], yy - 2, parts_, true, true, true, true, null);
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString (parts_.GetName (), box[9] + 20, yy);
				//list
				int[] a = qlist1_[page_];
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
				if (mode_ == 0) {
					g.DrawString ("所有", (box[7] - TYPE_NEW_FIELD), yy, 4); g.DrawString ("費用", (box[7] - 10), yy, 4);
				}
				else {
					g.DrawString ("効果", (box[7] - 10), yy, 4);
				}
				yy = box[6] + 10;
				// Rows are 20 pixels apart with a 14-pixel highlight and touch area. The touch
				// area starts 20 pixels right of xx, past the icon.
				for (int i = 0; i < a.Length; i++) {
					int sc = (select_ == i) ? main.AppData.COLOR_SELECT_TEXT : bririlin.unity.ui.Graphics.GetColorOfRGB (30, 30, 30);
					if (select_ == i) {
						int xx2 = xx + 20;
						g.SetColor (main.AppData.COLOR_SELECT_BG);
						g.FillRect (xx2 - 1, yy - 1, ((box[7] - 10) - xx2 + 2), 14);
					}
					GameView.AddTouch (g, 11, xx + 20 - 1, yy - 1, (box[7] - 10) - (xx + 20) + 2, 14,
						131072 | i);
					if (a[i] != -1) {
						game.Item item = apdat_.items_[a[i]];
						apdat_.DrawIcon (g, xx, yy - 3, item, false, true);
						g.SetColor (sc);
						g.DrawString (item.GetName(), xx + 20, yy, 17);
						if (mode_ == 0) {
							int rank = item.GetRank();
							if (rank != -1) {
								apdat_.resCom_.DrawSeb (g, xx + 20 + TYPE_NEW_FIELD + 5, yy, TYPE_ARMS_SELECT, rank);
							}
							// list2_ is indexed by item id and supplies the count passed to
							// GetNumText for the stock column.
							g.DrawString (item.GetNumText (list2_[item.id_]), box[7] - TYPE_NEW_FIELD, yy, 4);
							g.DrawString (YEN (item.GetReinforceCost ()), (box[7] - 10), yy, 4);
						}
						else {
							int mx = box[7] - 10;
							// my is used as an x here: the effect is drawn from mx -
							// TYPE_PAWN_SHOP to mx, with width mx - my.
							int my = mx - TYPE_PAWN_SHOP;
							DrawReinforceEffect (g, reinSlot_.type_, item, 0, parts_, my, yy, mx - my, 0, select_ == i);
						}
					}
					//矢印
					if (select_ == i) {
						apdat_.resCom_.seb[2].Draw (g, xx - 10, yy + 6, apdat_.resCom_.img);
					}
					yy += 20;
				}
				// wItem stays null for an empty row. The footer then draws only its labels.
				game.Item wItem = null;
				if (a[select_] != -1) {
					wItem = apdat_.items_[a[select_]];
				}
				//下部:説明
				yy = box[8] - 22;
				g.SetColor (main.AppData.COLOR_RULED_LINE);
				g.DrawLine (box[9] + 2, yy, box[7] - 2, yy, 1);
				yy += 4;
				if (mode_ == 0) {
					g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString ("効果", box[9] + 10, yy);
					int mx = box[7] - 10;
					int my = mx - TYPE_PAWN_SHOP;
					if (wItem != null) { DrawReinforceEffect (g, reinSlot_.type_, wItem, 0, parts_, my, yy, mx - my, 0, false); }
				}
				else {
					g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString ("所有", box[9] + 10, yy);
					if (wItem != null) { g.SetColor (30, 30, 30); g.DrawString (wItem.GetNumText (list2_[wItem.id_]), 95, yy, 4); }
					g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString ("費用", 125, yy);
					if (wItem != null) { g.SetColor (30, 30, 30); g.DrawString (YEN (wItem.GetReinforceCost ()), (box[7] - 10), yy, 4); }
				}
				xx = box[9] + 5;
				yy = GetBoxFooterY (box[8]);
				if (wItem != null) { g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString2 (wItem.GetExplain (), 120, yy, 2); }
			}
			else if (type_ == 39) { //改良の内容確認
				string title = "パーツの改良内容";
				// The slot count comes from GetSpeck(11). Each slot adds 21 pixels to the window,
				// so 3 slots add 63.
				int neq = parts_.GetSpeck (11);
				int neq_h = 21;
				int h = TYPE_GIFT + neq * neq_h;
				int[] box = DrawWindow (g, 218, h + 8, title, 8, 24, 29, 4);
				int xx = box[9] + 10;
				int yy = GetBoxHeaderY (box[6]);
				//説明
				apdat_.DrawIcon (g, box[9], yy - 2, parts_, true, true, true, true, null);
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString (parts_.GetName (), box[9] + 20, yy);
				//ﾊﾟｰﾂｽにｽﾛｯﾄｱｲｺﾝを描画
				if (parts_.GetSpecialEffectSlot () > 0) {
					DrawSpecialEffect (g, box[7], yy - 1, parts_, parts_.GetData (), 4, parts_.GetData ().seSlotMax_,1);
				}
				//見取図
				int vx = box[9] + 8;
				int vy = box[6] + 8;
				int vw = TYPE_PAWN_SHOP;
				int vh = 45;
				int[] ret = DrawFloorView (g, vx, vy, vw, vh, floor_, new game.DataPack (parts_));
				apdat_.resHangar_.DrawSeb (g, vx + vw - 10, vy + vh - 2, 10, loopCounter_ / 10 % 2);
				//ﾊﾟｰﾂ性能
				int px = vx + vw + 10;
				int py = vy;
				data.PartsData pd = parts_.GetData();
				data.PartsCategoryData pcd = pd.GetCategory();
				// Three spec rows are filled from the category. A missing third entry falls back
				// to spec 0. A missing second entry leaves that row blank, though py still
				// advances 16. For example, a category with one spec draws rows 0 and 2.
				for (int i = 0; i < 3; i++) {
					int speck = -1;
					if (i < pcd.specks_.Length){
						speck = pcd.specks_[i];
					} else if (i == 2) {
						speck = 0;
					}
					if (speck != -1) {
						int mx = px;
						g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString (data.PartsData.SPECKNAMES[speck], mx, py);
						mx += TYPE_TARGET_SELECT;
						{
							int mx2 = box[7] - 10;
							// Spec 12 is drawn as a number image followed by the shot count from
							// spec 13. Spec 14 is drawn as a rank sprite. Other specs use their
							// text form.
							if (speck == 12) {
								apdat_.DrawNumImage (g, TYPE_LOGIN, parts_.GetSpeck(12), mx2 - 15, py + 1, 0, 4);
								int num = parts_.GetSpeck (13); apdat_.DrawArmsShotNum (g, mx2 - 15 + 1, py + 1, num);
							} else if (speck == 14) {
								int rank = parts_.GetHitRank ();
								apdat_.resCom_.DrawSebAnchor (g, mx2, py, TYPE_ARMS_SELECT, rank, 4);
							} else {
								g.SetColor (30, 30, 30); g.DrawString (parts_.GetSpeckText (speck), mx2, py, 4);
							}
						}
					}
					py += 16;
				}
				//データの一覧
				yy = box[8] - 3 - neq * neq_h;
				int cx = box[9] + 4;
				int cw = box[7] - 4;
				int sc = 0;
				int list_y = yy;
				int zTop_x = System.Int32.MaxValue;
				int zTop_y = System.Int32.MaxValue;
				//改良ﾊﾟｰﾂ
				for (int i = 0; i < neq; i++) {
					// The first row gets a three-line top border and later rows a single ruled
					// line.
					if (i == 0) {
						g.SetColor (TYPE_KIYAKU, TYPE_METHODLOAD, TYPE_BELL_STAGE); g.DrawLine (box[9] + 1, yy - 2, box[7] - 2, yy - 2, 1);
						g.SetColor (239, 246, 231); g.DrawLine (box[9] + 2, yy - 1, box[7] - 3, yy - 1, 1);
						g.SetColor (219, 232, TYPE_CREATURE_LIST); g.DrawLine (box[9] + 3, yy - 0, box[7] - 4, yy - 0, 1);
					} else {
						g.SetColor (main.AppData.COLOR_RULED_LINE); g.DrawLine (box[9] + 2, yy, box[7] - 3, yy, 1);
					}
					if (i < neq) {
						bool select = (i == select_);
						int mc = main.AppData.COLOR_FONT_BLACK;
						if (select) {
							mc = main.AppData.COLOR_SELECT_TEXT;
							g.SetColor (main.AppData.COLOR_SELECT_BG);
							g.FillRect (cx - 1, yy + 1, (cw - cx + 2), neq_h - 1);
							zTop_x = cw + 6; zTop_y = yy + 7;
						}
						// In this screen qlist1_[i][0] is the planned item id and qlist1_[i][1] ==
						// 1 marks a slot whose item is already in use. Such rows are greyed and
						// show their current effect instead of a cost, and their cost is not added
						// to sc.
						if (qlist1_[i][1] == 1) {
							mc = bririlin.unity.ui.Graphics.GetColorOfRGB (TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						}
						GameView.AddTouch (g, 11, cx - 1, yy + 1, (cw - cx + 2), neq_h - 1, 131072 | i);

						py = yy + 3 + 2;
						game.Item item = null;
						if (qlist1_[i][0] != -1) { item = apdat_.items_[qlist1_[i][0]]; }
						
						apdat_.DrawReinforceSlot (g, cx, py - 1, parts_.reinforceSlot_[i], item);
						
						if (item != null) {
							g.SetColor (mc); g.DrawString (item.GetName (), cx + 20, py);
							//使用
							if (qlist1_[i][1] == 1) {
								int mx = cw - 5;
								int my = mx - TYPE_PAWN_SHOP;
								DrawReinforceEffect (g, parts_.reinforceSlot_[i], parts_, my, py, mx - my, 0, select);
							}
							else {
								int rank = item.GetRank();
								if (rank != -1) {
									apdat_.resCom_.DrawSeb (g, cx + 20 + TYPE_NEW_FIELD + 10, py, TYPE_ARMS_SELECT, rank);
								}
								sc += item.GetReinforceCost ();
								g.DrawString (YEN (item.GetReinforceCost ()), cw - 5, py, 4);
							}
						}
						else {
							// A slot with no planned item that still holds an item will lose that
							// item. ary1_ entries are int arrays; any entry with a2[0] equal to
							// this slot and a2[2] > 0 marks the item for reuse, otherwise the row
							// says it will be deleted.
							if (parts_.reinforceSlot_[i].itemId_ != -1) {
								//作業リストを参照
								bool fl = false;
								for (int j = 0; j < ary1_.Size (); j++) {
									int[] a2 = (int[])ary1_.ElementAt (j);
									if (a2[0] == i && a2[2] > 0) { fl = true; }
								}
								g.SetColor (TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
								if (fl) {
									g.DrawString ("予定：ｱｲﾃﾑの再利用", cx + 20, py);
								} else {
									g.DrawString ("予定：削除", cx + 20, py);
								}
							}
						}
					} else {
						g.SetRenderMode (1, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						g.SetColor (0, 0, 0);
						g.FillRect (box[9] + 3, yy + 3 - 2, box[10] - 7, 17);
						g.SetRenderMode ();
					}
					yy += neq_h;
				}
				
				//SE
				for (int j1 = 0; j1 < ary2_.Size (); j1++) {
					int[] a1 = (int[])ary2_.ElementAt (j1);
					{
						px = cx; py = list_y + a1[0] * neq_h + 2;
						int type = a1[1];
						int c1 = a1[2];
						int c2 = a1[3];
						bool del = false;
						// Kind 0 plays sound 45 on its first frame. It draws the item icon 1 pixel
						// low on frame 0 and 1 pixel high on frame 1, then overlays the effect
						// sprite at frame c1 until the sprite's frames run out.
						if (type == 0) {
							if (c1 == 0) { apdat_.PlaySe (45); }
							if (c1 <= 0) {
								apdat_.resCom_.DrawSeb (g, px, py + 1, 9, apdat_.items_[c2].GetIcon ());
							}
							else if (c1 <= 1) {
								apdat_.resCom_.DrawSeb (g, px, py - 1, 9, apdat_.items_[c2].GetIcon ());
							}
							apdat_.resGame_.DrawSeb (g, px + 7, py + 7, TYPE_NEW_FIELD, c1);
							a1[2]++;
							if (a1[2] >= apdat_.resGame_.seb[TYPE_NEW_FIELD].GetMaxFrame ()) { del = true; }
						} else { //SEレベル 紙切れ
							// The flying icon is given a starting velocity of (3, -8) on frame 0,
							// and 2 is added to the vertical velocity each frame. From zero
							// offsets it is drawn at (0,0), (3,-8), (6,-14) and so on. Its alpha
							// comes from Graph.Easing driven by c1 - 5, and it is removed after 8
							// frames.
							if (c1 == 0) {
								//初速
								a1[6] = 3;
								a1[7] = -8;
								apdat_.PlaySe (TYPE_EQUIP_SKILL);
							}
							px += a1[4];
							py += a1[5];
							a1[4] += a1[6];
							a1[5] += a1[7];
							a1[7] += 2;
							{
								int a = bririlin.unity.graph.Graph.Easing (255, 0, 3, c1 - 5, 0);
								g.SetRenderMode (1, a, 255 - a);
							}
							apdat_.resCom_.DrawSeb (g, px, py, 9, apdat_.items_[c2].GetIcon ());
							g.SetRenderMode ();
							a1[2]++;
							if (a1[2] >= 8) {
								del = true;
							}
						}
						if (del) {
							ary2_.RemoveElementAt (j1);
						}
					}
				}
				
				//マーク
				if (zTop_x != System.Int32.MaxValue) {
					apdat_.resCom_.DrawSeb (g, zTop_x, zTop_y, 1);
				}
				
				//費用
				xx = box[9] + 5;
				yy = GetBoxFooterY (box[8]) + 8;
				// A reinforce time of 0 greys "start" and registers no touch area for it. The cost
				// turns red when sc exceeds what CheckMoney allows.
				long time = apdat_.GetPartsReinforceTime(parts_, qlist1_);
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString ("費用", box[9] + 10, yy);
				g.SetColor (30, 30, 30);
				{
					if (!apdat_.CheckMoney (sc)) { g.SetColor (255, 0, 0); }
					g.DrawString (YEN (sc), 115, yy, 4);
				}

				g.SetColor (30, 30, 30);
				if (time == 0) {
					g.SetColor (TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
				}
				int[] nextRect = DrawCommand(g, "スタートする", TYPE_AUTO_SAVE + (box[7] - TYPE_AUTO_SAVE) / 2, yy, 2, (select_ == neq), 5, (select_ == neq));
				if (time > 0) {
					GameView.AddTouch (g,
						2, nextRect[0], nextRect[1], nextRect[2], nextRect[3], 131072 | neq,
						bririlin.unity.surface.TouchOption.Create (258));
				}
				
			}
			
			else if (type_ == 41) { //改良の成功
				int neq = parts_.GetSpeck (11);
				game.Parts.ReinforceSlot[] res = parts_.reinforceSlot_;
				
				int neq_h = 17;
				int h = TYPE_GIFT + (neq * neq_h);
				int[] box = DrawWindow (g, 218, h, "パーツの改良結果", 8, 24, 21, 4);
				int xx = box[9] + 10;
				int yy = GetBoxHeaderY (box[6]);
				yy += 1;
				//説明

				apdat_.DrawIcon (g, box[9], yy - 2, parts_, true, true, true, true, null);
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString (parts_.GetName (), box[9] + 20, yy);
				//ﾊﾟｰﾂｽにｽﾛｯﾄｱｲｺﾝを描画
				if (parts_.GetSpecialEffectSlot () > 0) {
					DrawSpecialEffect (g, box[7], yy - 1, parts_, parts_.GetData (), 4, parts_.GetData ().seSlotMax_, 1);
				}
				//見取図
				int vx = box[9] + 8;
				int vy = box[6] + 8;
				int vw = TYPE_LVUP_TECHNOLOGY_CONFIRM;
				int vh = 45;
				int[] ret = DrawFloorView (g, vx, vy, vw, vh, floor_, new game.DataPack (parts_));
				
				//ﾊﾟｰﾂ性能
				int px = vx + vw + 10;
				int py = vy;
				data.PartsData pd = parts_.GetData ();
				data.PartsCategoryData pcd = pd.GetCategory ();
				java.util.Vector ary = new java.util.Vector ();
				// The spec list always has three entries: the first two category specs, or -1
				// where the category has fewer, followed by spec 0.
				for (int i = 0; i < 2; i++) {
					if (i < pcd.specks_.Length) { ary.AddElement (new java.lang.JInteger (pcd.specks_[i])); } else { ary.AddElement (new java.lang.JInteger (-1)); }
				}
				ary.AddElement (new java.lang.JInteger (0));//速度
				for (int i = 0; i < ary.Size (); i++) {
					int speck = ((java.lang.JInteger) ary.ElementAt (i)).IntValue ();
					int mx = px;
					if (speck != -1) {
						g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString (data.PartsData.SPECKNAMES[speck], mx, py);
						mx += TYPE_TARGET_SELECT;
						{
							// qlist2_[speck][0] is the value shown. The change shown is [1] - [2].
							// For example, {120, 130, 125} shows "120" followed by a blue "+5".
							// Specs 0 and 1 are formatted by GetWeight, and changes that
							// IsBadSpeck flags are red.
							string text = qlist2_[speck][0] + "";
							if (speck == 0 || speck == 1) { text = apdat_.GetWeight (qlist2_[speck][0]); }
							g.SetColor (30, 30, 30); g.DrawString (text, box[7] - 40, py, 4);
							int num = qlist2_[speck][1] - qlist2_[speck][2];
							if (num != 0) {
								text = "" + num; if (speck == 0 || speck == 1) { text = apdat_.GetWeight (num); }
								if (num > 0) { text = "+" + text; }
								g.SetColor (0, 0, 0xff);
								if (data.PartsData.IsBadSpeck (speck, num)) {
									g.SetColor (255, 0, 0);
								}
								g.DrawString (text, box[7] - 40 + 4, py);
							}
						}
					}
					py += 16;
				}
				//データ
				yy = box[8] - 3 - (neq * neq_h);
				int cx = box[9] + 4;
				int cw = box[7] - 4;

				// The first task_ entry drives the current animation: [0] is the kind, [1] the
				// frame counter and [2] the target, here a slot index.
				int[] task = null;
				if (task_.Size () > 0){ task = ((int[]) task_.FirstElement ()); }
				//改良ﾊﾟｰﾂ
				for (int i = 0; i < neq; i++) {
					int mx = cx;
					int my = yy + (i * neq_h);
					game.Item item = null;
					if (i == 0) {
						g.SetColor (TYPE_KIYAKU, TYPE_METHODLOAD, TYPE_BELL_STAGE); g.DrawLine (box[9] + 1, my - 2, box[7] - 2, my - 2, 1);
						g.SetColor (239, 246, 231); g.DrawLine (box[9] + 2, my - 1, box[7] - 3, my - 1, 1);
						g.SetColor (219, 232, TYPE_CREATURE_LIST); g.DrawLine (box[9] + 3, my - 0, box[7] - 4, my - 0, 1);
					} else {
						g.SetColor (main.AppData.COLOR_RULED_LINE); g.DrawLine (box[9] + 2, my, box[7] - 3, my, 1);
					}
					int mc = main.AppData.COLOR_FONT_BLACK;
					py = my + 3;
					if (i < neq) {
						if (res[i].itemId_ != -1) { item = apdat_.GetItem (res[i].itemId_, res[i].quality_); }
						apdat_.DrawReinforceSlot (g, mx, py - 1, res[i]);
						//アイテム名
						if (item != null) {
							g.SetColor (mc); g.DrawString (item.GetName (), mx + 20, py);
							int mx2 = cw - 5;
							int my2 = mx2 - TYPE_PAWN_SHOP;
							int py2 = py;
							//クリッピング ON
							g.SetClip (0, py - 3, view_.GetGameWidth(), 18);
							// aryList_[i] holds three elements for the slot: [0] the effect table,
							// [1] the numbers and [2] colour types. A colour type that is
							// non-negative and not a multiple of 3 selects draw colour 2;
							// otherwise 0 is used. So 4 gives 2, while 3 and -1 give 0. The array
							// is built only when the numbers are present.
							int[][] eff = (int[][])((java.util.Vector)aryList_[i]).ElementAt(0);
							int[] num = (int[])((java.util.Vector)aryList_[i]).ElementAt(1);
							int[] colType = (int[])((java.util.Vector)aryList_[i]).ElementAt(2);
							int[] drawColType = null;
							if (num != null) {
								for (int j = 0; j < eff.Length; j++) {
									int drawColType2 = 0;
									if (colType[j] >= 0 && (colType[j]%3) != 0) {
										drawColType2 = 2;
									}
									if (drawColType == null) { drawColType = new int[eff.Length]; }
									drawColType[j] = drawColType2;
								}
							}
							// While a TYPE_FLOOR_EDIT task targets this slot, the effect text
							// slides up from 16 pixels below, eased by task[1] - 15.
							if (task != null && task[0] == TYPE_FLOOR_EDIT && task[2] == i) {
								py2 += bririlin.unity.graph.Graph.Easing (16, 0, 4, task[1] - 15, 0);
							}
							DrawReinforceEffect (g, eff, parts_, my2, py2, mx2 - my2, 0, false, 1, drawColType);
							//クリッピング OFF
							g.ClearClip ();
						}
					}
				} //各部位のループの終わり
				
				
				//作業の手のアニメーション
				for (int j = 0; j < ary1_.Size (); j++) {
					int[] a1 = (int[])ary1_.ElementAt (j);
					if (a1[0] == 0) {
						int slotNum = a1[1];
						int itemId = a1[7] - 0;
						//アイテムを格納しているとき

						if (itemId < 0) { continue; }
						game.Item item = apdat_.items_[a1[2]];
						int my = yy + (slotNum * neq_h) + 3 - 1;
						apdat_.resCom_.DrawSeb (g, cx + a1[3], my + a1[4], 9, item.GetIcon ());
					}
					else if (a1[0] == 1) {
						//各部位
						int slotNum = a1[1];
						int type = a1[2];
						int c1 = a1[3] - 0;
						
						if (c1 < 0) { continue; }
						
						if (type == 0) { continue; }
						
						int my = yy + (slotNum * neq_h) + 3 - 1;
						int mx = cx + 7;
						my -= main.AppData.ClampMax(c1, 2);
						apdat_.resGame_.DrawSeb (g, mx, my, TYPE_IMPROVE_CONFIRM, (type >= 0 ? 0 : 1));
					}
					
				}
				
				//クルクル
				if (task != null && list1_[0] == 1) {
					int kind = task[0];
					int sub2 = task[1];
					
					int i = list1_[1];
					yy = yy + (i * neq_h);
					int mx = cx - 8;
					int my = yy + 14;
					int cut_frame = 14; int cut_line = 2;
					if (kind == 0) {
						int boxNum = task[2];
					} else if (kind == TYPE_PAWN_SHOP) {
						int num = task[2];
						if (sub2 < 10) {
							cut_frame = 15; cut_line = 1;
						}
						else {
							cut_frame = 12; cut_line = 0;
						}
					} else if (kind == TYPE_FLOOR_EDIT) {
						int s_num = task[2];
						int itemId = qlist1_[s_num][1];

						if (sub2 < 7) { //準備40%
							cut_frame = 12; cut_line = 1;
						} else if (sub2 < 9) { //作業20%
							cut_frame = 12; cut_line = 0;
						} else if (sub2 < 15) { //箱入れ30%&&元ﾊﾟｰﾂ
							cut_frame = 15; cut_line = 0;
						} else {
							cut_frame = 15; cut_line = 1;
						}

						int f_mx = mx;
						int f_my = my;

						if (cut_frame == 12) {
							if (cut_line == 0) {
								f_mx -= 17;
								f_my -= 23;
							}
							else {
								f_mx -= 18;
								f_my -= 18;
							}
						}
						else if (cut_frame == 15) {
							if (cut_line == 0) {
								f_mx += 3;
								f_my -= 23;
							}
							else {
								f_mx += 4;
								f_my -= 18;
							}
						}
						if (2 <= sub2 && sub2 < 15) {
							apdat_.resCom_.DrawSeb (g, f_mx, f_my, 9, apdat_.items_[itemId].GetIcon ());
						}
						apdat_.resHangar_.DrawSeb (g, mx, my, cut_frame, cut_line);
						// Setting cut_frame to -1 stops the shared draw below from drawing the
						// worker a second time.
						cut_frame = -1;
						if (sub2 >= 15) {
							// From counter 15 the effect frame is (4 + sub2 - 15) / 2, so counters
							// 15 and 16 give 2 and counter 17 gives 3. It is drawn until it passes
							// the sprite's frame count.
							cut_line = (4 + sub2 - 15) / 2;
							if (cut_line < apdat_.resEffect_.seb[TYPE_BELL_FIELD].GetMaxFrame()) {
								apdat_.resEffect_.DrawSeb (g, cx + 7, yy + 2 + 7, TYPE_BELL_FIELD, cut_line);
							}
						}
					} else {
						cut_frame = 14; cut_line = 2;
					}
					if (cut_frame != -1) {
						apdat_.resHangar_.DrawSeb (g, mx, my, cut_frame, cut_line);
					}
				}

				// The completion footer counts only slots whose qlist1_[i][2] is non-zero. The
				// improvement message appears if any of them has qlist1_[i][1] set; otherwise the
				// removal message is shown.
				if (mode_ == 2) {
					apdat_.resHangar_.DrawSeb (g, cx - 8, box[2] - 3, 13, ((frame_ / 10) % 2));
					yy = GetBoxFooterY (box[8]);
					int reinNum = 0;
					int removeNum = 0;
					for (int i = 0; i < qlist1_.Length; i++) {
						if (qlist1_[i][2] == 0) { continue; }
						if (qlist1_[i][0] != -1) { removeNum++; }
						if (qlist1_[i][1] != -1) { reinNum++; }
					}
					g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					if (reinNum > 0) {
						g.DrawString ("ﾊﾟｰﾂ改良が完了しました", 120, yy, 2);
					} else {
						g.DrawString ("ｱｲﾃﾑを取り外しました", 120, yy, 2);
					}
					apdat_.resCom_.seb[42].Frame ();
					apdat_.resCom_.DrawSeb (g, box[1] - 5, box[2] - 5, 42);
				}

				GameView.AddTouch (2);
				
			}
			
			else if (type_ == 40) { //改良:削除
				bool cur = apdat_.Check (0x4000000L);
				int dcs_height = TYPE_CREATURE_LIST;
				if (!cur) { dcs_height -= 21; }
				int[] box = DrawWindow (g, 214, dcs_height, "改良ｱｲﾃﾑの取り外し", 4, 8, 8, 0);
				int xx = box[9] + 10;
				int yy = GetBoxHeaderY (box[6]);
				
				apdat_.DrawBox (g, box[9], box[6], box[7], box[6] + TYPE_REPAIR_FINISH);
				int px = box[7] - TYPE_EMBLEM_SELECT;
				yy = box[6] + 9;
				int h = 18;
				int py = yy + h * 2;
				g.SetColor (main.AppData.COLOR_LINE);
				g.DrawLine (px, box[6], px, py - 1, 1);
				g.DrawLine (box[9], py, box[7] - 1, py, 1);
				int yy2 = yy;
				// The top box shows the slot and item with rank and stock on the left and the
				// item's effect on the right of the divider at px, followed by the explanation
				// text.
				apdat_.DrawReinforceSlot (g, xx, yy2 - 1, reinSlot_, item_.GetItemId (), item_.GetQuality ());
				g.SetColor (30, 30, 30); g.DrawString (item_.GetName (), xx + 20, yy2);
				int rank = item_.GetRank();
				if (rank != -1) {
					apdat_.resCom_.DrawSebAnchor (g, px - 10, yy2, TYPE_ARMS_SELECT, rank, 4);
				}
				yy2 += h;
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString ("所有", xx, yy2);
				g.SetColor (30, 30, 30); g.DrawString (item_.GetNumText (item_.GetStock ()), px - 10, yy2, 4);
				yy2 = yy;
				xx = px + 10;
				DrawReinforceEffect (g, reinSlot_, parts_, xx, yy2, box[7] - 10 - xx, h, false);
				yy2 = yy + h * 2 + 5;
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString2 (item_.GetExplain (), 120, yy2, 2);
				yy = box[6] + TYPE_TOWN_SHOP;
				apdat_.DrawBox (g, box[9], yy, box[7], box[8]);
				yy += 6;
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString ("ｱｲﾃﾑを...", box[9] + 10, yy);
				yy += 18;
				int i1 = cur ? 2 : 1;
				for (int i = 0; i < i1; i++) {
					int tc = main.AppData.COLOR_FONT_BLACK;
					if (i == select_) {
						g.SetColor (main.AppData.COLOR_SELECT_BG);
						g.FillRect (box[9] + 10 - 1, yy - 1, box[7] - box[9] - 20 + 2, 13);
						tc = main.AppData.COLOR_SELECT_TEXT;
					}
					GameView.AddTouch (g, 2, box[9] + 10 - 1, yy - 1, box[7] - box[9] - 20 + 2, 13, 131072 | i);
					
					g.SetColor (tc);
					if (i == 0) {
						g.DrawString ("削除する", 120, yy, 2);
					}
					else {
						// The reuse option centers its sprite, cost number and label at
						// TYPE_CARD_SELECT, treating the group as the text width plus 45. The
						// number image colour is 38 when the cost is within apdat_.save_.ints[15]
						// and 41 otherwise.
						int cost = item_.GetRecycleCost ();
						string text = "使って再利用";
						int w = g.GetFont ().StringWidth (text) + 45;
						int x2 = TYPE_CARD_SELECT - w / 2;
						apdat_.resCom_.DrawSeb (g, x2, yy, TYPE_CHOOSE_PARTS_SE);
						int color = (cost <= apdat_.save_.ints[15]) ? 38 : 41;
						apdat_.DrawNumImage (g, color, cost, x2 + 15 + 15, yy, 0, 2);
						g.DrawString (text, x2 + 45, yy);
					}
					// The animated cursor appears only while the form is active, beside the
					// selected option.
					if (Active () && select_ == i) { apdat_.resCom_.DrawSeb (g, box[7] - 10 + 7, yy + 6, 1, loopCounter_ % apdat_.resCom_.seb[1].GetMaxFrame ()); }
					yy += 20;
				}
			}
			else if (type_ == 45) { //顧問選択
				int[] box = DrawWindow (g, 234, 230, "お手伝いの選択", 4, 24, 21, 4);
				int xx = box[9] + 10;
				int yy = GetBoxHeaderY (box[6]);
				apdat_.DrawResident (g, box[9] + 8, yy + 16, (int) ResidentConst.POSTURE.SIT_ONE_FOOT, 1, apdat_.characters_[(int)ResidentConst.SEB_ID.AIKO_MECHANIC]);
				int fx = box[9] + 20;
				apdat_.DrawSideFukidashi (g, fx, yy - 3, box[7] - fx);
				g.SetColor (30, 30, 30); g.DrawString ("誰に手伝ってもらいますか？", fx + 8, yy);
				data.Character[] gChar = consortList_;
				yy = box[6] + 6;
				int[] insideCbH = new int[] { 13, 12 };
				int full_cbH = insideCbH[0] * 1 + insideCbH[1];
				int cbH = full_cbH + 8;
				{
					for (int i = 0; i < gChar.Length; i++) {
						data.Character c = gChar[i];
						data.JobData j = (c == null) ? null : c.GetJob ();
						if (i != 0) {
							g.SetColor (main.AppData.COLOR_LINE);
							g.DrawLine (box[9] + 2, yy - 4, box[7] - 3, yy - 4, 1);
						}
						int xx1 = box[9] + 6;
						int xx2 = box[7] - 6;
						if (select_ == i) {
							int x1 = xx1; int x2 = xx2;
							g.SetColor (main.AppData.COLOR_SELECT_BG);
							g.FillRect (x1 - 1, yy - 2, (x2 - x1 + 2), full_cbH + 4);
						}
						GameView.AddTouch (g, 11, xx1, yy - 2, xx2 - xx1, full_cbH + 4, 131072 | i,
							bririlin.unity.surface.TouchOption.Create (16));
						int mc = (select_ == i) ? main.AppData.COLOR_SELECT_TEXT : bririlin.unity.ui.Graphics.GetColorOfRGB (30, 30, 30);
						int tt_x = box[9] + 7;
						int hanger_w = 20;
						DrawHanger (g, tt_x, yy, hanger_w, full_cbH - 1, yy + full_cbH, 0.67f, true);
						int xx4 = tt_x + hanger_w + 5;
						int yy2 = yy;
						bool isFriend = apdat_.CheckFriend (c.belongTeamId_);
						// The portrait is clipped to the 20-pixel hanger area and scaled by 0.67.
						// Every PushClip and PushMatrix is paired with a pop before the next block
						// draws.
						g.PushClip (tt_x, yy, hanger_w, full_cbH - 1);
						g.PushMatrix (bririlin.unity.ui.Matrix.Scale (0.67f, 0.67f, 0, 0));
						apdat_.DrawHuman (g, tt_x + hanger_w / 2, yy + full_cbH - 1 + (isFriend ? 4 : 0), ResidentConst.POSTURE.SIT,
							apdat_.GetBodyFrame (ResidentConst.POSTURE.SIT, loopCounter_), c, 0, 0, -1);
						g.PopMatrix ();
						g.PopClip ();
						if (isFriend) {
							g.PushMatrix (bririlin.unity.ui.Matrix.Scale (0.67f, 0.67f, 0, 0));
							apdat_.resCom_.DrawSebAnchor (g, tt_x + hanger_w / 2, yy - 1, 99, 0, 
								2);
							g.PopMatrix ();
						}
						// The text block uses a 0.84 scale that stays pushed through the skill
						// loop and is popped after it.
						g.PushMatrix (bririlin.unity.ui.Matrix.Scale (0.84f, 0.84f, 0, 0));
						int insideCbW = TYPE_NEW_FIELD;
						int nameW = box[7] - 10 - insideCbW;
						fx = xx4 + 25;
						int yy3 = yy2 + 1;
						apdat_.resCom_.DrawSebAnchor (g, xx4 + 18, yy3 - 2, TYPE_LVUP_TECHNOLOGY_LIST, j.icon_,
							4);
						g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						if (select_ == i) { g.SetColor (mc); }
						g.DrawText (c.GetBelongTeamName () + "の" + j.name_, fx, yy3, nameW - 5 - fx, 0);
						int level = c.level_;
						// The level sprite moves 3 pixels left once level reaches TYPE_PAWN_SHOP.
						apdat_.resCom_.DrawSeb (g, xx4 + (level < TYPE_PAWN_SHOP ? 0 : -3),
							(yy3 + insideCbH[0] + 3),
							TYPE_CREATURE_LIST);
						apdat_.DrawNumImage (g, TYPE_CONTRACT_CONTINUE, level, xx4 + 18, (yy3 + insideCbH[0] + 1), 0, 
							4);
						g.SetColor (mc);
						g.DrawString (c.name_, fx, (yy3 + insideCbH[0]));
						int num = c.GetEquipSkillMax ();
						// One line per equip slot, 13 pixels apart. Slot value -1 draws an
						// empty-slot sprite with no name.
						for (int j2 = 0; j2 < num; j2++) {
							yy2 = yy3 + j2 * insideCbH[0];
							int eSkill = c.equipSkill_[j2];
							if (eSkill == -1) {
								apdat_.resCom_.DrawSeb (g, nameW,
									yy2 - 1,
									TYPE_CREATE_FLOOR_SELECT, 0);
							}
							else {
								apdat_.DrawIcon (g, nameW, yy2 - 1, apdat_.skillData_[eSkill], 0, true);
							}
							g.PushFont (10);
							g.SetColor (mc);
							if (eSkill != -1) { g.DrawString (apdat_.skillData_[eSkill].name_, nameW + 14, yy2 + 1); }
							g.PopFont ();
						}
						g.PopMatrix ();

						if (select_ == i) { apdat_.resCom_.seb[2].Draw (g, xx - 10, yy + 6, apdat_.resCom_.img); }
						yy += cbH;
					}
				}
				yy = GetBoxFooterY (box[8]);
				// The footer reads gChar[select_], so select_ must be a valid index into
				// consortList_. Magazine icons for parts_[1] are spaced 22 pixels apart.
				data.Character c2 = gChar[select_];
				game.Airplane p = c2.plane_;
				int xx6 = box[9];
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); g.DrawString ("乗機", xx6, yy); xx6 += 34;
				apdat_.resCom_.DrawSeb (g, xx6, yy - 1, TYPE_ADD_FLOOR, p.GetPlaneType ());
				xx6 += 18;
				g.SetColor (30, 30, 30); g.DrawString (p.GetName (), xx6, yy);
				xx6 = box[7] - 44 - 21;
				for (int i = 0; i < p.parts_[1].Length; i++) {
					apdat_.DrawIconMagazine (g, xx6 + i * (15 + 7), yy - 2, p.parts_[1][i], true, true, true, null);
				}
			} else {
				// Every other type_ is drawn by _draw3a.
				_draw3a (g);
			}
    }

	}
}
