/*
 * Draws one frame of the SubForm dialog selected by type_. The dialogs are character creation
 * (leader or pupil, two pages), training, the work confirm screen shared by four types, the part
 * customization result and the adventure result; any other type goes to _draw4. Each branch calls
 * DrawWindow and lays out its contents from the returned array: index 9 is the left x, 6 the
 * header y, 7 the right edge and 8 the footer y. Touch areas are registered with GameView.AddTouch
 * as each item is drawn. Lists, counters and modes set elsewhere (clist1_, qlist1_, qlist2_,
 * list1_, list3_, value1_ to value3_, mode_, frame_, select_) drive the layout. Drawing also
 * changes state: creation page 0 writes the current choices into chara_, training advances
 * frame2_, and the adventure result creates viewport_ on first use.
 */
using data;
using game;
using game.@field;
using game.room;
using main;
using bririlin.unity.graph;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.surface;
using bririlin.unity.ui;
using System;
namespace form {
	public partial class SubForm : MyFormBase, java.lang.JRunnable
	{
		private void _draw3b (Graphics g)
		{
			// Creation branch. The window starts at width 218. Page 1 is 40 narrower and 80 taller
			// (36 + 44); page 0 adds 32 to the height. For example, page 1 gives w = 178 and h =
			// TYPE_PHOTO_BONUS + 80.
			if (type_ == TYPE_CREATE_PC || type_ == TYPE_CREATE_PUPIL) {
				int w = 218;
				int h = TYPE_PHOTO_BONUS;
				if (page_ == 1) {
					w -= 40;
					h += 36;
				}
				if (page_ == 0) {
					h += 32;
				}
				else if (page_ == 1) {
					h += 44;
				}
				int y;
				string str = "リーダーの作成";
				if (type_ == TYPE_CREATE_PUPIL) {
					str = "弟子の作成";
				}
				// The returned array holds the window geometry that every later position in this
				// branch is built from.
				int[] a = DrawWindow (g, w, h, str, 8, 24, 21, 4);
				int x = a[9] + 10;
				y = GetBoxHeaderY (a[6]);
				// Each clist1_ entry is a row: [0] is its kind, [1] a parameter, and for kind 4
				// [2] the points added. sel is the kind of the highlighted row; it chooses the
				// help text and which control is highlighted.
				int[] t = clist1_[page_][select_];
				int sel = t[0];
				int genderButton = 0, headButton = 0, jobButton = 0;
				// Every page is scanned, so the gender, face and job choices are found even while
				// page 1 is shown. Entries of kind 1, 2 and 3 carry their button index in [1]. A
				// missing kind leaves 0, and if a kind repeats, the last entry wins.
				for (int ki = 0; ki < clist1_.Length; ++ki) {
					for (int pi = 0; pi < clist1_[ki].Length; ++pi) {
						if (clist1_[ki][pi][0] == 1) {
							genderButton = clist1_[ki][pi][1];
						}
						if (clist1_[ki][pi][0] == 2) {
							headButton = clist1_[ki][pi][1];
						}
						if (clist1_[ki][pi][0] == 3) {
							jobButton = clist1_[ki][pi][1];
						}
					}
				}
				// jobButton indexes qlist1_[2], which yields the job id used to look up jobData_.
				// Face choices map the same way through qlist1_[1].
				data.JobData job = apdat_.jobData_[qlist1_[2][jobButton]];
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
				string msg = string.Empty;
				if (page_ == 0) {
					msg = "外見と職業を設定しましょう";
				}
				else {
					msg = "ﾎﾟｲﾝﾄを割り振って能力ｱｯﾌﾟ!!";
				}
				// The help line explains the job when a job row is highlighted (kind 3), explains
				// the status named by t[1] for a kind 4 row, and otherwise shows the page message.
				if (sel == 3) {
					g.DrawString2 (job.explain_, 120f, y, 2);
				}
				else if (sel == 4) {
					g.DrawString2 (data.Character.STATUSEXPLAIN[t[1]], 120f, y, 2);
				}
				else {
					g.DrawString (msg, 120f, y, 2);
				}
				int wid = 24;
				y = a[6] + 13;
				int y2 = y;
				int posX = a[9] + TYPE_LOTTERY_SELECT;
				int right = a[7] - 10;
				int selectX = posX + 24 + 5;
				y2 = y;
				// The choices are copied into chara_ before DrawHuman, so the preview figure
				// always matches the current buttons. This runs on every frame while page 0 is
				// shown.
				if (page_ == 0) {
					chara_.job_ = job.id_;
					chara_.gender_ = genderButton;
					chara_.head_ = qlist1_[1][headButton];
					int aris = a[9] + 36;
					int test = y2 + TYPE_DYMMY2 + 16;
					apdat_.DrawHuman (g, aris, test, 3, apdat_.GetBodyFrame (3, loopCounter_), chara_);
					// kino selects one of five rows 24 px apart: name, short name, gender, face
					// and job. Each row's touch id is 131072 ORed with kino, so the row number
					// sits in the low bits.
					for (int kino = 0; kino < 5; ++kino) {
						if (kino == 0) {
							g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString ("名前", posX, y2);
							string strName = chara_.name_;
							g.SetColor (0, 0, 0);
							// An empty name is replaced by a placeholder in a grey colour.
							// Highlighting uses row kind 0 for the name and kind 6 for the short
							// name, so kinds do not match kino.
							if (java.lang.StringEx.Length (strName) == 0) {
								strName = "(未設定)";
								g.SetColor (TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
							}
							int[] a0 = DrawSelect (g, strName, selectX, y2, right - selectX, 2, sel == 0, sel == 0);
							surface.GameView.AddTouch (g, 3, a0[0], a0[1], a0[2], a0[3], 131072 | kino, TouchOption.Create (256));
						}
						if (kino == 1) {
							g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString ("略称", posX, y2);
							string strNameO = chara_.omit_;
							g.SetColor (0, 0, 0);
							if (java.lang.StringEx.Length (strNameO) == 0) {
								strNameO = "(未設定)";
								g.SetColor (TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
							}
							int[] a1 = DrawSelect (g, strNameO, selectX, y2, right - selectX, 2, sel == 6, sel == 6);
							surface.GameView.AddTouch (g, 3, a1[0], a1[1], a1[2], a1[3], 131072 | kino, TouchOption.Create (256));
						}
						if (kino == 2) {
							g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString ("性別", posX, y2);
							g.SetColor (0, 0, 0);
							int[] a3 = DrawSelect (g, data.Character.GENDERNAMES[genderButton], selectX, y2, right - selectX, 2, false, false);
							// The two arrow touches (ids 26 and 27) move one pixel toward and away
							// from the centre as loopCounter_ / 5 % 2 flips every five ticks. For
							// example, ticks 5 to 9 give 1 and ticks 10 to 14 give 0.
							surface.GameView.AddTouch (g, 26, selectX + 10 - loopCounter_ / 5 % 2, y2 + 5, apdat_.resCom_.seb[44], 0, 131072 | kino, TouchOption.Create (4));
							surface.GameView.AddTouch (g, 27, right - 10 + loopCounter_ / 5 % 2, y2 + 5, apdat_.resCom_.seb[44], 1, 131072 | kino, TouchOption.Create (4));
						}
						if (kino == 3) {
							g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString ("顔", posX + 6, y2);
							g.SetColor (0, 0, 0);
							// Faces are shown 1-based, so headButton 0 displays as 1.
							int[] a5 = DrawSelect (g, java.lang.JString.ValueOf (headButton + 1), selectX, y2, right - selectX, 2, false, false);
							surface.GameView.AddTouch (g, 26, selectX + 10 - loopCounter_ / 5 % 2, y2 + 5, apdat_.resCom_.seb[44], 0, 131072 | kino, TouchOption.Create (4));
							surface.GameView.AddTouch (g, 27, right - 10 + loopCounter_ / 5 % 2, y2 + 5, apdat_.resCom_.seb[44], 1, 131072 | kino, TouchOption.Create (4));
						}
						if (kino == 4) {
							g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString ("職業", posX, y2);
							g.SetColor (30, 30, 30);
							// The job icon and its name are centred as one block. The block width
							// is the text width plus 20 px for the icon, and the name starts 20 px
							// after the icon.
							int width = g.GetFont ().StringWidth (job.name_) + 20;
							apdat_.resCom_.DrawSeb (g, selectX + (right - selectX) / 2 - width / 2, y2 - 3, TYPE_LVUP_TECHNOLOGY_LIST, job.icon_);
							g.DrawString (job.name_, selectX + (right - selectX) / 2 - width / 2 + 20, y2);
							surface.GameView.AddTouch (g, 26, selectX + 10 - loopCounter_ / 5 % 2, y2 + 5, apdat_.resCom_.seb[44], 0, 131072 | kino, TouchOption.Create (4));
							surface.GameView.AddTouch (g, 27, right - 10 + loopCounter_ / 5 % 2, y2 + 5, apdat_.resCom_.seb[44], 1, 131072 | kino, TouchOption.Create (4));
						}
						y2 += wid;
					}
				}
				else {
					// Page 1 is the point allocation page. It uses a narrower layout with the
					// value column 50 px from the right edge and a "remaining points" header drawn
					// from value1_.
					posX = a[9] + 20;
					right = a[7] - 20;
					selectX = right - 50;
					g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString ("残り", posX, y2);
					g.SetColor (30, 30, 30);
					g.DrawString (value1_, posX + 24 + 20, y2, 4);
					g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString ("P", posX + 24 + 20 + 2, y2);
					int selectWidth = 34;
					g.SetColor (0, 0, 0);
					// The random button is registered with the bare 131072 id, which is row 0 of
					// this page.
					int[] a6 = DrawSelect (g, "ﾗﾝﾀﾞﾑ", selectX + (right - selectX) / 2 - selectWidth / 2, y2, selectWidth, 2, sel == 7, sel == 7);
					surface.GameView.AddTouch (g, 3, a6[0], a6[1], a6[2], a6[3], 131072, TouchOption.Create (256));
					y2 += wid + 2;
					// Shows one row per MAIN_STATUS entry. pc is the number of points already
					// assigned to that status by a kind 4 entry on any page, and the value drawn
					// is the base status plus pc.
					for (int i3 = 0; i3 < data.Character.MAIN_STATUS.Length; ++i3) {
						int i4 = data.Character.MAIN_STATUS[i3];
						apdat_.resCom_.DrawSeb (g, posX, y2 - 1, TYPE_RECRUIT_LIST, data.Character.STATUSICONS[i4]);
						g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString (data.Character.STATUSNAME[i4], posX + 20, y2);
						g.SetColor (30, 30, 30);
						int pc = 0;
						for (int ci = 0; ci < clist1_.Length; ++ci) {
							for (int cj = 0; cj < clist1_[ci].Length; ++cj) {
								if ((clist1_[ci][cj][0] == 4) && (clist1_[ci][cj][1] == i4)) {
									pc = clist1_[ci][cj][2];
								}
							}
						}
						g.DrawString (chara_.status_[i4] + pc, selectX + (right - selectX) / 2, y2, 2);
						int a7 = -1;
						int[] t3 = null;
						// Finds this page's row for the status, so the arrow touch ids carry that
						// row index (a7).
						for (int k4 = 0; k4 < clist1_[page_].Length; ++k4) {
							if ((clist1_[page_][k4][0] == 4) && (clist1_[page_][k4][1] == i4)) {
								t3 = clist1_[page_][k4];
								a7 = k4;
								break;
							}
						}
						// The minus arrow appears only when points have been added to this status.
						// The plus arrow appears only while points remain and the total is below
						// 50. For example, base 48 plus pc 2 reaches 50, so no plus arrow is
						// shown.
						if (t3[2] > 0) {
							surface.GameView.AddTouch (g, 26, selectX + 10 - loopCounter_ / 5 % 2, y2 + 5, apdat_.resCom_.seb[44], 0, 131072 | a7, TouchOption.Create (4));
						}
						if ((value1_ > 0) && (chara_.status_[i4] + pc < 50)) {
							surface.GameView.AddTouch (g, 27, right - 10 + loopCounter_ / 5 % 2, y2 + 5, apdat_.resCom_.seb[44], 1, 131072 | a7, TouchOption.Create (4));
						}
						y2 += wid;
					}
				}
				y = GetBoxFooterY (a[8]);
				g.SetColor (0, 0, 0);
				if (page_ == 0) {
					int[] a8 = DrawCommand (g, "次へ", TYPE_CARD_SELECT, y, 2, sel == 5, 10, sel == 5);
					// The footer command is registered as the page's last row (Length - 1), so
					// moving the cursor past the final row reaches it.
					surface.GameView.AddTouch (g, 2, a8[0], a8[1], a8[2], a8[3], 131072 | (clist1_[page_].Length - 1), TouchOption.Create (2));
				}
				else {
					int[] a9 = null;
					// Only a leader created with arg1_ == 0 gets the start-game label; every other
					// case says creation complete.
					if (type_ == TYPE_CREATE_PC && arg1_ == 0) {
						a9 = DrawCommand (g, "ゲームを開始する", TYPE_CARD_SELECT, y, 2, sel == 5, 10, sel == 5);
					}
					else {
						a9 = DrawCommand (g, "作成完了", TYPE_CARD_SELECT, y, 2, sel == 5, 10, sel == 5);
					}
					surface.GameView.AddTouch (g, 2, a9[0], a9[1], a9[2], a9[3], 131072 | (clist1_[page_].Length - 1), TouchOption.Create (2));
					// When the command is focused (sel 5), the preview uses body set 5 driven by
					// frame2_, with the frame flipped by (1 + f) % 2. Otherwise it uses body set 2
					// driven by loopCounter_.
					int cf = 2;
					int turn = 0;
					if (sel == 5) {
						cf = 5;
						turn = (1 + apdat_.GetBodyFrame (cf, frame2_)) % 2;
					}
					else {
						turn = apdat_.GetBodyFrame (cf, loopCounter_);
					}
					apdat_.DrawHuman (g, a[9] + 6, y + 14, cf, turn, chara_);
				}
			}
			else if (type_ == TYPE_TRAINING) {
				// Training branch. Bit 8 is added to the window mode whenever a training is
				// running (mode_ != 0). The page count is the list length rounded up to groups of
				// five; for example, 12 entries give (12 + 4) / 5 = 3 pages.
				int wMode;
				wMode = 4;
				if (mode_ != 0) {
					wMode |= 8;
				}
				int[] a0 = DrawWindow (g, 218, TYPE_DIALOG_STAMINA, "訓練", 8, 24, 37, wMode, page_, (list1_.Length + 5 - 1) / 5);
				int x = a0[9] + 10;
				int y = GetBoxHeaderY (a0[6]);
				int x2 = a0[9] + TYPE_SE_BOOK;
				int right = a0[7] - 10;
				// t is the training whose stat effects appear below. In running modes it is
				// training_; in mode 0 it is the highlighted list entry. It stays null past the
				// list end or for an id of -1, which is the skill growth row.
				TrainingData t = null;
				if (mode_ != 0) {
					t = training_;
				}
				else if (page_ * 5 + select_ < list1_.Length) {
					int trainingId = list1_[page_ * 5 + select_];
					if (trainingId != -1) {
						t = apdat_.trainingData_[list1_[page_ * 5 + select_]];
					}
				}
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
				// Mode 0 header. While energy is below its maximum, the seconds left are (heal
				// time - time since energyHealTime_) / 1000. For example, a 300000 ms heal time
				// with 100000 ms elapsed gives 200 s, drawn as 3 and 20. Minutes are drawn only
				// when they are above 0.
				if (mode_ == 0) {
					int staX = x2 - 37;
					int staY = y - 10;
					apdat_.resGame_.DrawSeb (g, staX, staY, 18);
					if (chara_.energy_ < chara_.GetEnergyMax ()) {
						long a3 = (chara_.GetEnergyHealTime () - (main.AppData.GetTimeMillis () - chara_.energyHealTime_)) / 1000L;
						apdat_.DrawNumImage (g, TYPE_TEAM_REGIST, Format (a3 % 60L, 2, '0'), staX + 25, staY + 3, 0f, 4);
						if ((a3 / 60L) > 0) {
							apdat_.resCom_.DrawSebAnchor (g, staX + 14, staY + 3, TYPE_TEAM_REGIST, 10, 4);
							apdat_.DrawNumImage (g, TYPE_TEAM_REGIST, a3 / 60L, staX + 9, staY + 3, 0, 4);
						}
					}
					else {
						apdat_.resGame_.DrawSeb (g, staX + 6, staY + 3, TYPE_ANALYZE_FINISH);
					}
					g.DrawString ("気力", x2, y);
					g.DrawString ("費用", right, y, 4);
					int staX2 = x2 + 50;
					g.SetColor (30, 30, 30);
					g.DrawString (chara_.energy_, staX2, y, 4);
					// The selected training's energy cost is drawn in red after the current
					// energy, as a preview of the deduction.
					if (t != null) {
						staX2 += 4;
						g.SetColor (255, 0, 0);
						g.DrawString ("-" + t.energy_, staX2, y);
					}
				}
				else {
					g.DrawString (chara_.name_, x2, y);
				}
				x = a0[9] + 8;
				y = a0[6] + 8;
				// The preview box is 45 px across (held in height) and a0[8] - 8 - y tall (held in
				// width), as passed to DrawRect2 and DrawHanger. resIndex is the figure's centre x
				// and pY its foot line, 8 px above the box bottom.
				int height = 45;
				int width = a0[8] - 8 - y;
				int seFrame = 3;
				int zoomRatio = apdat_.GetBodyFrame (seFrame, loopCounter_);
				int upper = 0;
				int resIndex = x + height / 2;
				int pY = y + width - 8;
				g.SetColor (TYPE_REPAIR_FINISH, 19, 21);
				g.DrawRect2 (x - 1, y - 1, height + 2, width + 2);
				DrawHanger (g, x, y, height, width, pY, 1f, false);
				if (mode_ == 0) {
					apdat_.DrawHuman (g, resIndex, pY, seFrame, zoomRatio, chara_.id_, upper, 0, -1);
				}
				else {
					// The training's animation_ picks the body set: 0 gives 7, 1 gives 12 and 2
					// gives 13.
					int bx = training_.animation_;
					if (bx == 0) {
						seFrame = 7;
					}
					if (bx == 1) {
						seFrame = 12;
					}
					if (bx == 2) {
						seFrame = 13;
					}
					if (bx == 2) {
						// Timeline for animation 2 in mode 1, counted in frame_: frames 0 to 9
						// show frame 0, 10 to 19 frame 1, 20 to 39 frame 2, 40 to 49 frame 1 and
						// 50 to 79 frame 3. From 80 on, the chain matches nothing and the preset 0
						// stays.
						if (mode_ == 1) {
							zoomRatio = 0;
							int wt = 0;
							if (frame_ < (wt += 10)) {
								zoomRatio = 0;
							}
							else if (frame_ < (wt += 10)) {
								zoomRatio = 1;
							}
							else if (frame_ < (wt += 20)) {
								zoomRatio = 2;
							}
							else if (frame_ < (wt += 10)) {
								zoomRatio = 1;
							}
							else if (frame_ < (wt += 30)) {
								zoomRatio = 3;
							}
						}
						// After the run (mode 2 or later), a failed paid training (value2_ <= 0
						// with cost_ >= 0) switches to body set 14, played by frame_.
						if (mode_ >= 2) {
							zoomRatio = 0;
							if (training_ != null) {
								if (value2_ <= 0) {
									if (training_.cost_ >= 0) {
										seFrame = 14;
										zoomRatio = apdat_.GetBodyFrame (seFrame, frame_);
									}
								}
							}
						}
					}
					else {
						if (mode_ == 1) {
							int frameTicks = main.AppData.BODY_PARAMS[seFrame][0];
							int fn = apdat_.resBody_.seb[seFrame].GetMaxFrame ();
							// One loop runs fn frames, each lasting frameTicks ticks. It repeats up to a
							// whole-loop multiple of 40 ticks, or of 50 ticks when a loop is
							// longer than 40, then the figure rests. Integer division makes maxF 0
							// when a loop exceeds 50 ticks; the figure then rests from the very
							// first frame.
							zoomRatio = (1 + frame_ / frameTicks) % fn;
							int maxF = fn * frameTicks;
							if (maxF > 40) {
								maxF = 50 / maxF * maxF;
							}
							else {
								maxF = 40 / maxF * maxF;
							}
							if (maxF <= frame_) {
								zoomRatio = 0;
							}
						}
						// In mode 2 a big bonus plays set 6, delayed by 4 frames. The failure
						// check runs afterwards, so failure overrides it with set 15 when the
						// animation was set 12, and with set 14 otherwise.
						if (mode_ == 2) {
							zoomRatio = 0;
							if (trainingBigBonus_) {
								seFrame = 6;
								zoomRatio = (1 + apdat_.GetBodyFrame (seFrame, frame_ - 4)) % 2;
							}
							if (value2_ <= 0) {
								if (training_.cost_ >= 0) {
									if (seFrame == 12) {
										seFrame = 15;
									}
									else {
										seFrame = 14;
									}
									zoomRatio = apdat_.GetBodyFrame (seFrame, frame_);
								}
							}
						}
					}
					g.SetColor (TYPE_REPAIR_FINISH, 19, 21);
					g.DrawRect2 (x - 1, y - 1, height + 2, width + 2);
					// Animation 2 builds its scene by z-sorting inside the clipped box. The figure
					// is moved 11 px left and 25 px up. Depth slices of resPub_ seb 40 and of the
					// body are inserted with keys of y * 200 plus the slice depth. The last
					// argument packs depth.start from bit 16 and GetLast into bits 8 to 15.
					if (bx == 2) {
						g.SetClip (x, y, height, width);
						resIndex = resIndex - 5 - 6;
						pY = pY - 8 - 20 + 3;
						apdat_.ClearZSortObjects ();
						int pX = x - 6;
						int pZ = y + TYPE_NEW_PARTS + TYPE_ANALYZE_ITEM;
						foreach (bririlin.unity.ui.DepthInfo depth in apdat_.resPub_.seb[40].GetDepthInfo (0, 200, 0)) {
							apdat_.InsertGameObject (0, 23, 0, pZ * 200 + depth.depth, 40, 0, pX, pZ, 0, depth.start << 16 | depth.GetLast () << 8);
						}
						foreach (bririlin.unity.ui.DepthInfo depth in apdat_.resBody_.seb[seFrame].GetDepthInfo (zoomRatio, 200, 0)) {
							apdat_.InsertGameObject (0, 2, chara_.id_, (pY + 5) * 200 + depth.depth, seFrame, zoomRatio, resIndex, pY, 0, depth.start << 16 | depth.GetLast () << 8);
						}
						int pwX = x + 33;
						int pwY = y + TYPE_LOTTERY;
						zoomRatio = 0;
						// The third object's frame is 0 for the first TYPE_NEW_FIELD ticks of mode
						// 1, 1 for the next 20 ticks and 2 after that. In later modes it is always
						// 2.
						if (mode_ == 1) {
							int wt = 0;
							if (frame_ < (wt += TYPE_NEW_FIELD)) {
								zoomRatio = 0;
							}
							else if (frame_ < (wt += 20)) {
								zoomRatio = 1;
							}
							else {
								zoomRatio = 2;
							}
						}
						else {
							zoomRatio = 2;
						}
						apdat_.InsertGameObject (0, 3, -1, pwY * 200, 8, zoomRatio, pwX, pwY);
						apdat_.Zsort (0);
						apdat_.DrawZSortObjects (g, 0, false);
						g.ClearClip ();
					}
					else {
						DrawHanger (g, x, y, height, width, pY, 1, false);
						apdat_.DrawHuman (g, resIndex, pY, seFrame, zoomRatio, chara_.id_, upper, 0, -1);
					}
					// The aura bubble shows only in the first 30 frames of mode 1 when
					// useAuraType_ is 0. The success bubble needs mode 3 or later, a big bonus and
					// trainingBigBonusFrame_ above 0.
					if ((mode_ == 1) && (chara_.useAuraType_ == 0) && (frame_ < 30)) {
						apdat_.DrawFukidashi (g, resIndex, (pY - 35), main.AppData.FUKIDASHI_AURA, frame_);
					}
					if ((mode_ >= 3) && (trainingBigBonus_) && (trainingBigBonusFrame_ > 0)) {
						apdat_.DrawFukidashi (g, resIndex, (pY - 35), main.AppData.FUKIDASHI_YATTA, frame_);
					}
				}
				y = a0[6] + 9;
				int x3 = x2;
				if (mode_ == 0) {
					int w2 = 0;
					int h2 = 0;
					// The list shows five rows per page starting at page_ * 5, each 20 px apart.
					// Every row gets a touch area, even one past the list end. The selected row's
					// right edge and y are saved in w2 and h2 for the cursor sprite.
					int index = page_ * 5;
					for (int i2 = 0; i2 < 5; ++i2, index += 1) {
						int color = i2 == select_ ? main.AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB (30, 30, 30);
						if (i2 == select_) {
							g.SetColor (main.AppData.COLOR_SELECT_BG);
							g.FillRectPoint (x2 - 1, y - 1, right + 1, y + 12 + 1);
							w2 = right - 12;
							h2 = y;
						}
						surface.GameView.AddTouch (g, 11, x2 - 1, y - 1, right - x2 + 2, 14, 131072 | i2, TouchOption.Create (16));
						if (index < list1_.Length) {
							TrainingData t2 = null;
							if (list1_[index] != -1) {
								t2 = apdat_.trainingData_[list1_[index]];
							}
							// A row turns grey when its energy cost would take energy below 0. A
							// negative cost_ is a reward shown as "+" an amount; it turns blue
							// only on unselected rows that leave energy strictly above 0. A
							// positive cost turns red when CheckMoney fails.
							if ((t2 != null) && (chara_.energy_ - t2.energy_ < 0)) {
								color = Graphics.GetColorOfRGB (TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
							}
							g.SetColor (color);
							if (t2 == null) {
								g.DrawString ("スキルを成長", x2, y);
								apdat_.resCom_.DrawSebAnchor (g, a0[7] - 10, y, TYPE_CHOOSE_PARTS_SE, 0, 4);
							}
							else {
								g.DrawString (t2.name_, x2, y);
								if (t2.cost_ < 0) {
									if ((i2 != select_) && (chara_.energy_ - t2.energy_ > 0)) {
										g.SetColor (0, 0, 255);
									}
									g.DrawString ("+" + (YEN (-t2.cost_)), right, y, 4);
								}
								else {
									if (!apdat_.CheckMoney (t2.cost_)) {
										g.SetColor (255, 0, 0);
									}
									g.DrawString (YEN (t2.cost_), right, y, 4);
								}
							}
						}
						y += 20;
					}
					// The cursor sprite is drawn only while this form is the top form.
					if (apdat_.IsTopForm (this)) {
						apdat_.resCom_.seb[1].Draw (g, w2 + 20, h2 - 2 + 6, apdat_.resCom_.img);
					}
				}
				else if (mode_ == 1) {
					// The progress gauge runs for 40 frames, or 80 for animation 2. Its fill
					// passed to DrawSeb is frame_ * 1000 / (frame - 10) per mille. For example,
					// frame_ 15 of 40 gives 15 * 1000 / 30 = 500.
					int textX = x3 + (a0[7] - 10 - x3) / 2;
					string sel = training_.execText_ + "中";
					g.SetColor (Graphics.GetColorOfRGB (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200));
					g.DrawString (sel, textX, y + 20, 2);
					int frame = 40;
					if (training_.animation_ == 2) {
						frame += 40;
					}
					if (frame_ < frame) {
						apdat_.resCom_.DrawSeb (g, textX - 40, y + 50, TYPE_ESCAPE_SELECT, 0);
						apdat_.DrawSeb (g, textX - 40, y + 50, apdat_.resCom_.seb[TYPE_ESCAPE_SELECT], apdat_.resCom_.img, 1, frame_ * 1000 / (frame - 10), 1000);
					}
					surface.GameView.AddTouch (2);
				}
				else if (mode_ == 2) {
					int textX = x3 + (a0[7] - 10 - x3) / 2;
					g.SetColor (Graphics.GetColorOfRGB (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200));
					g.DrawString (training_.execText_ + "中", textX, y + 20, 2);
					surface.GameView.AddTouch (2);
				}
				// The result word appears from frame 43 of mode 1 (83 for animation 2) and always
				// in mode 2. In mode 1, movY starts 12 px below its rest line and rises as r2 =
				// frame_ - (vh + 3) grows; ClampMax stops it at 12, which is the rest position.
				// The 12 px clip at y + 50 hides the text while it sits below the line.
				int vh = 43;
				if ((mode_ == 1) && (training_.animation_ == 2)) {
					vh += 40;
				}
				if ((mode_ == 2) || ((mode_ == 1) && (frame_ >= vh))) {
					int movY = y + 50;
					if (mode_ == 1) {
						int r2 = frame_ - (vh + 3);
						movY = movY + 12 - AppData.ClampMax (r2, 12);
					}
					g.SetClip (0f, (y + 50), view_.GetGameWidth (), 12f);
					int r2x = x3 + (a0[7] - 10 - x3) / 2;
					// The result word is chosen in this order: reward (negative cost), big
					// success, failure (no gain on a paid training), then complete.
					if (training_.cost_ < 0) {
						g.SetColor (Graphics.GetColorOfRGB (30, 30, 30));
						g.DrawString ("報酬 " + YEN (value3_), r2x, movY, 2);
					}
					else if (trainingBigBonus_) {
						g.SetColor (Graphics.GetColorOfRGB (0, 0, 255));
						g.DrawString ("大成功!!", r2x, movY, 2);
					}
					else if ((value2_ <= 0) && (training_.cost_ >= 0)) {
						g.SetColor (Graphics.GetColorOfRGB (30, 30, 30));
						g.DrawString ("失敗…", r2x, movY, 2);
					}
					else {
						g.SetColor (Graphics.GetColorOfRGB (30, 30, 30));
						g.DrawString ("完了", r2x, movY, 2);
					}
					g.ClearClip ();
				}
				x = a0[9] + 3;
				y = GetBoxFooterY (a0[8]);
				y = a0[2] - 32 - 1;
				// Six stats are laid out three per row: h % 3 picks the column from
				// GetEvenlyDivisionArea, and h / 3 picks the row, 16 px apart.
				for (int h = 0; h < 6; ++h) {
					int r3 = TrainingData.EFFIDSTATUS[h];
					int[] a1 = apdat_.GetEvenlyDivisionArea (a0[9] + 2, a0[7], 5, h % 3, 3);
					int sY = y + h / 3 * 16;
					g.SetColor (Graphics.GetColorOfRGB (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200));
					g.DrawString (data.Character.STATUSNAME[r3], a1[0], sY);
					// Mode 0 shows each current stat value, plus the effect icon of the
					// highlighted training t when it has one for that stat.
					if (mode_ == 0) {
						apdat_.DrawNumImage (g, 25, chara_.GetStatus (r3), a1[1] - 10, sY + 1, 0, 4);
						int[] a2 = null;
						if (t != null) {
							a2 = t.GetEffectSebFrameStatus (r3);
						}
						if (a2 != null) {
							apdat_.resGame_.DrawSeb (g, a1[1] - 8, sY, a2[0], a2[1]);
						}
					}
					else if (mode_ == 2) {
						// Mode 2 animates stat changes, with p2 taken from list3_ and p4 = frame_
						// - 13. The signed change blinks on for p4 0 to 9 and 21 to 39. Unchanged
						// stats reappear after p4 39. Changed stats ease their new value up from
						// 12 px below, starting after p4 44, in number set 35 for a gain and 36
						// for a loss.
						int p2 = list3_[r3];
						int p4 = frame_ - 13;
						if (p4 >= 0) {
							if ((p4 < 10) || ((20 < p4) && (p4 < 40))) {
								if (p2 < 0) {
									g.SetColor (Graphics.GetColorOfRGB (255, 0, 0));
									g.DrawString (java.lang.JString.ValueOf (p2), a1[1] - 10, sY, 4);
								}
								else if (p2 > 0) {
									g.SetColor (Graphics.GetColorOfRGB (0, 0, 255));
									g.DrawString ("+" + p2, a1[1] - 10, sY, 4);
								}
							}
							if (p2 == 0) {
								if (39 < p4) {
									apdat_.DrawNumImage (g, 25, chara_.GetStatus (r3) + p2, a1[1] - 10, sY + 1, 0, 4);
								}
							}
							else if (44 < p4) {
								g.ClipRect (0f, sY, view_.GetGameWidth (), 12f, true);
								g.SetColor (Graphics.GetColorOfRGB (30, 30, 30));
								seFrame = 25;
								if (p2 > 0) {
									seFrame = 35;
								}
								else if (p2 < 0) {
									seFrame = 36;
								}
								apdat_.DrawNumImage (g, seFrame, chara_.GetStatus (r3) + p2, a1[1] - 10, sY + 1 + Graph.Easing (12, 0, 12, p4 - 44, 0), 0, 4);
								g.PopClip ();
							}
						}
					}
				}
				// frame2_ advances only here while switch1_ is set. The marker shows for 12
				// frames, then hides for 12.
				if (switch1_) {
					if (((frame2_) / 12) % 2 == 0) {
						apdat_.resCom_.DrawSeb (g, a0[1] - 12, a0[2] - 8, 0, 2);
					}
					frame2_ += 1;
				}
			}
			else if (type_ == TYPE_IMPROVE_CONFIRM || (type_ == TYPE_REINFORCE_CONFIRM) || (type_ == TYPE_ANALYZE_CONFIRM) || (type_ == TYPE_LVUP_TECHNOLOGY_CONFIRM)) {
				// The four confirm types share this screen: a floor view with an animated
				// resident, or a hangar sprite for modelId_ 2, alternating frames every 10 ticks.
				// A speech bubble shows the remaining time, and below it are the medal input and
				// the start command.
				int[] w = DrawWindow (g, 198, TYPE_WAIRO_GIFT, "作業確認", 8, 8, 21, 4);
				int x = w[9] + 10;
				int y = GetBoxHeaderY (w[6]);
				LaboTask t = floor_.laboTask_;
				y = w[6] + 10;
				int boxWidth = w[9] + 3;
				int boxY = w[6] + 3;
				// boxHeight is the horizontal span (right edge minus the left inset) and
				// boxHeaderHeight the vertical size. The clip below keeps the sprite and the
				// bubble inside that view.
				int boxHeight = w[7] - 3 - boxWidth;
				int boxHeaderHeight = TYPE_LOTTERY_SELECT;
				int[] a = DrawFloorView (g, boxWidth, boxY, boxHeight, boxHeaderHeight, floor_);
				g.SetClip (boxWidth, boxY, boxHeight, boxHeaderHeight);
				int resId = a[0] + 45;
				int resId3 = a[1] - 2;
				if (floor_.modelId_ == 2) {
					apdat_.resHangar_.DrawSeb (g, resId, resId3, 10, loopCounter_ / 10 % 2);
				}
				else {
					apdat_.DrawResident (g, resId, resId3, 0, loopCounter_ / 10 % 2, apdat_.characters_[7]);
				}
				String talkText = string.Empty;
				// GetTotalTime takes the medal count in value3_. A result of 0 switches the bubble
				// to the can-do-now text in blue.
				long tkposX = t.GetTotalTime (value3_);
				if (tkposX == 0) {
					talkText = "すぐ出来ます";
				}
				else {
					talkText = "完了まで " + main.AppData.GetTimeText (tkposX, false) + " 必要";
				}
				int widtha = g.GetFont ().StringWidth (talkText);
				int[] n = apdat_.DrawFukidashiWindow (g, resId, resId3 - 45, widtha, true, boxWidth + 5, boxHeight - 10);
				g.SetColor (30, 30, 30);
				if (tkposX == 0) {
					g.SetColor (0, 0, 255);
				}
				g.DrawString (talkText, n[0] + n[2] / 2, n[1], 2);
				g.ClearClip ();
				y = boxY + boxHeaderHeight + 10;
				g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
				g.DrawString ("ﾒﾀﾞﾙを使ってｽﾋﾟｰﾄﾞｱｯﾌﾟ!!", 120f, y, 2);
				int tp = value3_;
				y += 20;
				apdat_.resCom_.DrawSeb (g, 90f, y - 4, TYPE_SALEPLANE_LIST, 0);
				DrawInputValue (g, TYPE_SALEPLANE_LIST, y, tp, inputMode_, true, 3);
				int minusX = TYPE_ANALYZE_FINISH;
				int plusX = TYPE_COMPOSE_MENU;
				// The minus and plus buttons register ids 16 and 18 with widened margins, and the
				// start command registers id 0.
				surface.GameView.AddTouch (g, 25, minusX, y + 5, apdat_.resCom_.seb[0], 3, 16, TouchOption.Create ().Margin (30, 15, 25, 25));
				surface.GameView.AddTouch (g, 25, plusX, y + 5, apdat_.resCom_.seb[0], 1, 18, TouchOption.Create ().Margin (15, 30, 25, 25));
				y = GetBoxFooterY (w[8]);
				g.SetColor (30, 30, 30);
				int[] v = DrawCommand (g, "作業スタート", TYPE_CARD_SELECT, y, 2, true, 10, false);
				surface.GameView.AddTouch (g, 2, v[0], v[1], v[2], v[3], 0, TouchOption.Create ().Margin (31, 31, 9, 18));
			}
			else if (type_ == TYPE_IMPROVE_FINISH) {
				// The customization result shows slots in a row, read from object_ as Parts[][]:
				// l[0] holds the old part and l[1] the new part per slot. Slots are centred 17 px
				// apart. For example, 3 slots sit at offsets -17, 0 and 17 from the centre.
				int[] a = DrawWindow (g, 218, TYPE_BUILD_FINISH, "機体のカスタマイズ結果", 8, 8, 21, 4);
				int x = a[9] + 10;
				int y = GetBoxHeaderY (a[6]);
				int ax = a[9] + 7;
				int ay = a[6] + 7;
				int aw = a[7] - 7 - ax;
				int ah = TYPE_ARMS_SELECT;
				DrawFloorView (g, ax, ay, aw, ah, floor_, new game.DataPack (airplane_));
				g.SetClip (ax + 1, ay + 1, aw - 2, ah - 2);
				Parts[][] l = (Parts[][])object_;
				int boltSize = 17;
				int boltCount = l[0].Length;
				for (int i2 = 0; i2 < boltCount; ++i2) {
					int boltX = ax + aw / 2 - (boltCount - 1) * boltSize / 2 + i2 * boltSize;
					int boltY = ay + ah - 17;
					int moveFrame = 14;
					int moveDuration = 2;
					apdat_.resCom_.DrawSeb (g, boltX - 8, boltY, TYPE_TOWN, 0);
					// In mode 1 the old part's background shows until frame 14 (moveFrame), and
					// the new part's from frame 16 (moveFrame + moveDuration). Before mode 1 only
					// the old part's background shows; after it, only the new part's.
					if (l[0][i2] != null) {
						if ((mode_ == 0) || ((mode_ == 1) && (frame_ <= moveFrame))) {
							apdat_.resCom_.DrawSeb (g, boltX - 8, boltY, TYPE_TOWN, l[0][i2].GetIconBg ());
						}
					}
					if (l[1][i2] != null) {
						if ((mode_ >= 2) || ((mode_ == 1) && (frame_ >= moveFrame + moveDuration))) {
							apdat_.resCom_.DrawSeb (g, boltX - 8, boltY, TYPE_TOWN, l[1][i2].GetIconBg ());
						}
					}
					// int.MaxValue means "do not draw". The new icon is drawn from frame 9 of mode
					// 1, eased from -15 by frame_ - moveFrame, and rests at 0 from mode 2. It is
					// skipped when the slot holds the same object before and after.
					int moveY = int.MaxValue;
					if (( mode_ == 1) && (frame_ >= 9)) {
						moveY = Graph.Easing (-15, 0, moveDuration, frame_ - moveFrame, -80);
					}
					if (mode_ >= 2) {
						moveY = 0;
					}
					if (moveY != int.MaxValue) {
						if ((object)l[0][i2] != (object)l[1][i2]) {
							apdat_.DrawIcon (g, boltX - 8, boltY + moveY, l[1][i2]);
						}
					}
					// The old icon eases down from 0 to 15 after frame 14 and disappears from
					// frame 16. Outside mode 1 it stays at 0 until mode 2 hides it.
					moveY = 0;
					if ((mode_ == 1) && (frame_ >= moveFrame)) {
						moveY = Graph.Easing (0, 15, moveDuration, frame_ - moveFrame, -80);
					}
					if ((mode_ >= 2) || ((mode_ == 1) && (frame_ >= moveFrame + moveDuration))) {
						moveY = int.MaxValue;
					}
					if (moveY != int.MaxValue) {
						apdat_.DrawIcon (g, boltX - 8, boltY + moveY, l[0][i2]);
					}
				}
				int hX = ax + aw / 2 - (boltCount - 1) * boltSize / 2 - 12;
				int hY = ay + ah - 1;
				// Hangar sprite phases in mode 1: frames 0 to 6 use set 12 frame 1, 7 to 8 set 12
				// frame 0, 9 to 14 set 15 frame 0, and 15 on set 15 frame 1. Mode 2 alternates set
				// 9 every 10 frames.
				if (mode_ == 0) {
					apdat_.resHangar_.DrawSeb (g, hX, hY, 14, 2);
				}
				else if (mode_ == 1) {
					int anim = 0;
					int cnt = 0;
					if (frame_ < 7) {
						anim = 12;
						cnt = 1;
					}
					else if (frame_ < 9) {
						anim = 12;
						cnt = 0;
					}
					else if (frame_ < 15) {
						anim = 15;
						cnt = 0;
					}
					else {
						anim = 15;
						cnt = 1;
					}
					apdat_.resHangar_.DrawSeb (g, hX, hY, anim, cnt);
				}
				else if (mode_ == 2) {
					apdat_.resHangar_.DrawSeb (g, hX, hY, 9, frame_ / 10 % 2);
				}
				g.ClearClip ();
				int[] n;
				// Each ary1_ element is an int[] of slot index, effect kind and counter. A
				// negative counter is skipped. Halving the counter gives the sprite frame. Kind 0
				// uses resCom_, while any other kind uses resEffect_ offset by 4 frames; nothing
				// is drawn past the last frame. For example, a counter of 6 gives frame 3, or
				// frame 7 for kind 1.
				for (int m = 0; m < ((java.util.Vector<object>)ary1_).Size (); ++m) {
					n = (int[])((java.util.Vector<object>)ary1_).ElementAt (m);
					int anim = n[2];
					if (anim < 0) {
						continue;
					}
					anim /= 2;
					int boltX = ax + aw / 2 - (boltCount - 1) * boltSize / 2 + n[0] * boltSize;
					int boltY = ay + ah - 17 + 7;
					if (n[1] == 0) {
						if (anim < apdat_.resCom_.seb[TYPE_TRAINING].GetMaxFrame ()) {
							apdat_.resCom_.DrawSeb (g, boltX, boltY + 2, TYPE_TRAINING, anim);
						}
					}
					else {
						anim += 4;
						if (anim < apdat_.resEffect_.seb[TYPE_BELL_FIELD].GetMaxFrame ()) {
							apdat_.resEffect_.DrawSeb (g, boltX, boltY, TYPE_BELL_FIELD, anim);
						}
					}
				}
				y = ay + ah + 8;
				// Spec rows follow the order in u, which swaps specs 4 and 5, in two columns with
				// rows 18 px apart. Here x holds the row's y. A spec with an icon draws the icon;
				// one with -1 draws its name instead.
				int[] u = { 0, 1, 2, 3, 5, 4 };
				for (int q = 0; q < u.Length; ++q) {
					int[] o = apdat_.GetEvenlyDivisionArea (a[9] + 20, a[7] - 20, 15, q % 2, 2);
					int k = u[q];
					int right = o[0];
					x = y + (q / 2) * 18;
					int subj = data.AirplaneData.SPECKICONS[k];
					if (subj != -1) {
						apdat_.resCom_.DrawSeb (g, o[0], x - 1, TYPE_RECRUIT_LIST, subj);
					}
					else {
						g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString (data.AirplaneData.SPECKNAMES[k], o[0], x);
					}
					int pqrefault = qlist1_[k][0];
					right = o[1] - 22;
					if ((k == 6) || (k == 7)) {
						apdat_.resCom_.DrawSebAnchor (g, right, x - 1, TYPE_FLOOR_BUILD, data.AirplaneData.GetCompatiFromValue (pqrefault), 4);
					}
					else {
						apdat_.DrawNumImage (g, 35, pqrefault, right, x + 1, 0, 4);
					}
					// qlist1_[k][3] is the change to show. It eases in from 10 px left over 5
					// steps of qlist1_[k][4]. It is blue by default and red when IsBadSpeck
					// reports the change as bad.
					int strerr = qlist1_[k][3];
					if (strerr != 0) {
						String ol = java.lang.JString.ValueOf (strerr);
						if (strerr > 0) {
							ol = "+" + ol;
						}
						right = Graph.Easing (right - 10, right, 5, qlist1_[k][4], TYPE_LVUP_TECHNOLOGY_CONFIRM);
						g.SetColor (0, 0, 255);
						if (data.AirplaneData.IsBadSpeck (k, strerr)) {
							g.SetColor (255, 0, 0);
						}
						g.DrawString (ol, right + 4, x);
					}
				}
				DrawSpecialEffect (g, a[9] + 5, a[8] - 19, airplane_, 6, 1);
				// Mode 2 adds the completion line and advances seb 42 one frame before drawing it
				// at the window corner.
				if (mode_ == 2) {
					y = GetBoxFooterY (a[8]);
					g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString ("機体のｶｽﾀﾏｲｽﾞが完了しました", 120f, y, 2);
					apdat_.resCom_.seb[42].Frame ();
					apdat_.resCom_.DrawSeb (g, a[1] - 5, a[2] - 5, 42);
				}
				surface.GameView.AddTouch (2);
			}
			else if (type_ == TYPE_ADVENTURE_RESULT) {
				// Adventure result. In mode 0 the window grows from 0 to full size over frames 0
				// to 5, then the field bar widens over the next 4 frames. The bar is skipped while
				// its width is 0 or less.
				int w = 218;
				int h = TYPE_DIALOG_MEDAL;
				int barHeight = 21;
				if (mode_ == 0) {
					w = Graph.Easing (0, w, 6, frame_ + 1, TYPE_LVUP_TECHNOLOGY_CONFIRM);
					h = Graph.Easing (0, h, 6, frame_ + 1, TYPE_LVUP_TECHNOLOGY_CONFIRM);
				}
				int[] a = DrawWindow (g, w, h, "探検結果", 4, 37, barHeight, 4);
				int x = a[9] + 10;
				int y = GetBoxHeaderY (a[6]);
				int aw = a[10] - 9;
				if (mode_ == 0) {
					aw = Graph.Easing (0, aw, 4, frame_ - 6, 0);
				}
				if (aw > 0) {
					int ax = a[9] + a[10] / 2 - aw / 2;
					int[] ay = DrawFieldBarImage (g, ax, y - 10, aw, area_, false);
					g.SetColor (255, 255, 255);
					// The bar title is the quest name if there is a quest. For a challenge stage
					// it is the area name, an icon and the 1-based stage number, centred by width:
					// name + 5 + icon + 1 + digits × digit width. For example, stageNo_ 9 shows
					// 10, which has 2 digits. Otherwise the stage name is used.
					if (quest_ != null) {
						g.DrawStringBold (quest_.GetName (), ay[0] - 22, ay[1], Graphics.GetColorOfRGB (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200), 2);
					}
					else if (stage_.IsChallenge ()) {
						g.PushFont (10);
						int area = g.StringWidth (stage_.GetArea ().name_);
						int ah = area + 5 + apdat_.resCom_.seb[TYPE_MARKET_RIREKI].GetBoundingRect(0)[2] + 1 + main.Util.GetNumFigures (stage_.stageNo_ + 1) * apdat_.resCom_.seb[TYPE_CONTRACT_CONTINUE].GetBoundingRect(0)[2];
						int aware = ay[0] - 22 - ah / 2;
						g.DrawStringBold (stage_.GetArea ().name_, aware, ay[1] + 1, Graphics.GetColorOfRGB (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200));
						aware += area + 5;
						apdat_.resCom_.DrawSeb (g, aware, ay[1] + 4 - 2, TYPE_MARKET_RIREKI, 0);
						aware += apdat_.resCom_.seb[TYPE_MARKET_RIREKI].GetBoundingRect(0)[2] + 1;
						apdat_.DrawNumImage (g, TYPE_CONTRACT_CONTINUE, stage_.stageNo_ + 1, aware + 1, ay[1] + 1 - 1, 0, 0);
						g.PopFont ();
					}
					else {
						g.DrawStringBold (stage_.name_, ay[0] - 22, ay[1], Graphics.GetColorOfRGB (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200), 2);
					}
					g.SetColor (255, 255, 255);
					// arg1_ picks the outcome label: 0 is clear, 2 is rescue, and anything else is
					// failure in red.
					if (arg1_ == 0) {
						g.DrawStringBold ("ｸﾘｱ!!", ax + aw - 25, ay[1], Graphics.GetColorOfRGB (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200), 2);
					}
					else if (arg1_ == 2) {
						g.DrawStringBold ("救助", ax + aw - 25, ay[1], Graphics.GetColorOfRGB (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200), 2);
					}
					else {
						g.DrawStringBold ("失敗", ax + aw - 25, ay[1], Graphics.GetColorOfRGB (255, 0, 0), 2);
					}
				}
				// Mode 3 shows up to three fighter panels, 36 px apart. A panel whose
				// qlist1_[i][4] is 1 shakes vertically by a cosine of qlist1_[i][5], damped from 4
				// to 0 over 10 steps.
				if (mode_ == 3) {
					y = GetBoxHeaderY (a[6]);
					int fh = 26;
					int interval = 36;
					if (viewport_ == null) {
						viewport_ = new game.@field.Viewport ();
						viewport_.Init ((FieldUnit[])null, 0, 0, TYPE_PAWN_SHOP, TYPE_PAWN_SHOP, false, 0f, 0f, 0f, 0, true);
					}
					y = a[6] + 8;
					for (int i = 0; i < 3; ++i, y += interval) {
						if (i >= fighters_.Length) {
							continue;
						}
						int bx = a[9] + 10;
						int by = y;
						int bw = a[10] - 20;
						int bh = fh;
						if ((i < fighters_.Length) && (qlist1_[i][4] == 1)) {
							by -= main.Util.Around (FastMath.Cos (qlist1_[i][5] * TYPE_POWERUP_CHARA_PLAN) * Graph.Easing (4f, 0f, 10f, qlist1_[i][5], 0f));
						}
						if ((bw <= 0) || (bh <= 0)) {
							continue;
						}
						int fx = bx - 7;
						int fy = by - 5;
						int fw = bw + 13;
						int fhh = bh + 11;
						// The frame is four nested rectangles, each inset by 1 px; the innermost
						// is filled.
						for (int k = 0; k < 4; ++k) {
							if (k == 0) {
								g.SetColor (TYPE_SALEPLANE_LIST, TYPE_WAIRO_GIFT, TYPE_DECORATION_INFO);
							}
							if (k == 1) {
								g.SetColor (246, 255, 241);
							}
							if (k == 2) {
								g.SetColor (TYPE_GIFT, TYPE_TECHNOLOGY_LVUP, TYPE_LUNCH_SELECT);
							}
							if (k == 3) {
								g.SetColor (247, 255, 231);
							}
							if (k == 3) {
								g.FillRect (fx + 1 + k, fy + 1 + k, fw - 2 - k * 2, fhh - 2 - k * 2);
							}
							else {
								g.DrawRect2 (fx + 1 + k, fy + 1 + k, fw - 2 - k * 2, fhh - 2 - k * 2);
							}
						}
						fx += 3;
						fy += 3;
						fw -= 6;
						fhh -= 6;
						g.SetClip (fx, fy, fw, fhh);
						// The inner geometry is recomputed from the unshaken y, so only the frame
						// and the clip move with the shake.
						bx = a[9] + 10;
						by = y;
						bw = a[10] - 20;
						bh = fh;
						fx = bx - 7 + 3;
						fy = by - 5 + 3;
						fw = bw + 13 - 6;
						fhh = bh + 11 - 6;
						// A shot-down fighter gets a field background rendered through viewport_.
						// Otherwise the hangar is drawn at half scale. Either way a black
						// rectangle is then filled under SetRenderMode(1, …) before the contents
						// are drawn.
						if ((i < fighters_.Length) && (fighters_[i].IsShootDown ())) {
							viewport_.SetCamera (0f, 0f, 57f);
							viewport_.SetViewportRect (fx, fy, fw, fhh);
							apdat_.ClearZSortObjects ();
							apdat_.RenderZBackGround (viewport_, apdat_.field_, 0);
							apdat_.Zsort (0);
							apdat_.DrawZSortObjects (g, 0, false);
						}
						else {
							DrawHanger (g, fx, fy, fw, fhh, fy + fhh - 5, 0.5f, false);
						}
						g.SetRenderMode (1, TYPE_DYMMY2, 207);
						g.SetColor (0, 0, 0);
						g.FillRect (fx, fy, fw, fhh);
						g.SetRenderMode ();
						if (i < fighters_.Length) {
							Fighter fighter = fighters_[i];
							Airplane plane = fighter.airplane_;
							int[] r = qlist1_[i];
							int tx;
							int ty = by + 1;
							g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							bw = 40;
							bx++;
							by++;
							bh -= 2;
							if (mode_ == 3) {
								// Planes with state_ 2 are not drawn. The burst effect 37 plays at
								// 1.5× scale while r[5] / 2 is still below its frame count.
								if (plane.state_ != 2) {
									apdat_.DrawScaledAirplane (g, bx + bw / 2, by + bh / 2 + 8, plane, 0, bx, by, bx + bw, by + bh, true, 0);
								}
								if ((r[4] == 1) && (r[5] / 2 < apdat_.resEffect_.seb[37].GetMaxFrame ())) {
									Matrix scale = new Matrix ();
									scale.SetScale (1.5f, 1.5f, 0f, 0f);
									g.PushMatrix (scale);
									apdat_.resEffect_.DrawSeb (g, bx + bw / 2, by + bh / 2, 37, r[5] / 2);
									g.PopMatrix ();
								}
								apdat_.DrawHuman (g, bx + 5, by + bh + 4, 1, 2, fighter.pilot_);
								g.SetColor (255, 255, 255);
								g.DrawString (plane.GetName (), bx + bw + 10, ty);
								g.SetColor (255, 255, 255);
								if (fighter.IsShootDown ()) {
									g.DrawStringBold ("墜落", a[7] - 10, ty, Graphics.GetColorOfRGB (255, 0, 0), 4);
								}
								else {
									g.DrawStringBold ("帰還", a[7] - 10, ty, Graphics.GetColorOfRGB (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200), 4);
								}
								ty += 14;
								tx = bx + bw + 10;
								g.SetColor (TYPE_COMPOSE_MENU, 240, 255);
								g.DrawString ("耐久度", tx, ty);
								tx += 41;
								tx += 24;
								apdat_.DrawNumImage (g, 35, plane.durability_, tx, ty + 1, 0, 4);
								tx += 2;
								// The durability change shows only when r[3] is 0, r[1] is past 5
								// and state_ is not 2. It eases in from 5 px left over 3 steps,
								// with a separate prefix string passed for negative values.
								if ((r[3] == 0) && (r[1] > 5) && (plane.state_ != 2)) {
									apdat_.DrawNumImage (g, 36, r[0] >= 0 ? string.Empty : ";", java.lang.JMath.Abs (r[0]), string.Empty, tx + Graph.Easing (-5, 0, 3, r[1] - 5, TYPE_LVUP_TECHNOLOGY_CONFIRM), ty + 1, 0f, 0);
								}
								tx += 24;
								tx += 2;
								apdat_.DrawDurabilityGauge (g, tx, ty, a[7] - 10 - tx, plane);
							}
						}
						g.ClearClip ();
					}
					y = GetBoxFooterY (a[8]);
					// While switch1_ is set, the command shows next for arg1_ 0 and done
					// otherwise. Otherwise only the bare id 2 touch is registered.
					if (switch1_) {
						string label = arg1_ == 0 ? "次へ" : "完了";
						g.SetColor (0, 0, 0);
						int[] c = DrawCommand (g, label, TYPE_CARD_SELECT, y, 2, true, 10, true);
						surface.GameView.AddTouch (g, 2, c[0], c[1], c[2], c[3]);
					}
					else {
						surface.GameView.AddTouch (2);
					}
				}
				else if ((mode_ == 0) || (mode_ == 1)) {
					// Modes 0 and 1 list one row per qlist2_ entry, 25 px apart. In mode 0 each
					// box grows from its centre over 4 frames starting at frame 6, and rows still
					// at zero size are skipped.
					y = a[6] + 12;
					int labelLeft = a[9] + 15;
					int labelRight = labelLeft + TYPE_TARGET_SELECT;
					int valueLeft = labelRight + 5;
					int valueRight = a[7] - 15;
					int labelX = labelLeft + (labelRight - labelLeft) / 2;
					int valueX = valueLeft + (valueRight - valueLeft) / 2 + 10;
					for (int i = 0; i < qlist2_.Length; ++i, y += 25) {
						int[] r = qlist2_[i];
						int rowH = 16;
						int rx = labelLeft - 5;
						int rw = valueRight + 5 - rx;
						int ry = y;
						int rh = 16;
						if (mode_ == 0) {
							int ow = rw;
							rw = Graph.Easing (0, rw, 4, frame_ - 6, 0);
							rx += (ow - rw) / 2;
							rh = Graph.Easing (0, rh, 4, frame_ - 6, 0);
							ry += (rowH - rh) / 2;
						}
						if ((rw <= 0) || (rh <= 0)) {
							continue;
						}
						g.SetColor (TYPE_SALEPLANE_LIST, TYPE_WAIRO_GIFT, TYPE_DECORATION_INFO);
						g.DrawRect2 (rx - 5, ry - 5, rw + 10, rh + 10);
						g.SetColor (246, 255, 241);
						g.DrawRect2 (rx - 4, ry - 4, rw + 8, rh + 8);
						g.SetColor (TYPE_GIFT, TYPE_TECHNOLOGY_LVUP, TYPE_LUNCH_SELECT);
						g.DrawRect2 (rx - 3, ry - 3, rw + 6, rh + 6);
						g.SetColor (247, 255, 231);
						g.FillRect (rx - 2, ry - 2, rw + 4, rh + 4);
						int ty = y + 2;
						g.SetColor (TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString (ADVRESULTTEXT[i], labelX, ty, 2);
						if ((i == 3) && (apdat_.GetReviseMoneyRatio () > TYPE_PAWN_SHOP)) {
							apdat_.resCom_.DrawSebAnchor (g, labelX + g.GetFont ().StringWidth (ADVRESULTTEXT[i]) / 2, y + 9, TYPE_TARGET_SELECT, 2, 4);
						}
						// The change value eases in from 10 px left as r[5] advances. Changes are
						// drawn only on the row equal to select_, and only once r[5] >= 0.
						int diffX = rx + rw - 5;
						diffX -= Graph.Easing (10, 0, 5, r[5], TYPE_LVUP_TECHNOLOGY_CONFIRM);
						if (mode_ == 1) {
							// The turn row is marked as a record when no turns were added (r[1] ==
							// 0) and either no high score exists (-1) or the turns beat it, and
							// select_ has reached this row.
							if (i == 0) {
								bool record = false;
								if (r[1] == 0) {
									if ((stage_.highscoreTurn_ == -1) || (r[0] < stage_.highscoreTurn_)) {
										if (i <= select_) {
											record = true;
										}
									}
								}
								g.SetColor (30, 30, 30);
								if (record) {
									g.SetColor (30, 30, 255);
								}
								g.DrawString (r[0] + " ﾀｰﾝ", valueX, ty, 4);
								if ((r[1] != 0) && (r[5] >= 0) && (select_ == i)) {
									g.SetColor (0, 0, 255);
									g.DrawString ("+" + r[1], diffX, ty, 4);
								}
								else if (record) {
									apdat_.resCom_.DrawSebAnchor (g, diffX, ty + 2, 7, 4);
								}
							}
							else if (i == 1) {
								g.SetColor (30, 30, 30);
								apdat_.DrawRankGauge (g, valueX - 30, ty, 30, r[0]);
								g.SetColor (0, 0, 255);
								if ((r[5] >= 0) && (select_ == i)) {
									g.DrawString ("+" + r[1], diffX, ty, 4);
								}
							}
							else if (i == 2) {
								g.SetColor (30, 30, 30);
								g.DrawString (FixedNumber (r[0]) + "%", valueX, ty, 4);
								g.SetColor (0, 0, 255);
								if ((r[5] >= 0) && (select_ == i)) {
									g.DrawString ("+" + FixedNumber (r[1]), diffX, ty, 4);
								}
							}
							else if (i == 3) {
								string money = YEN (r[0]);
								g.SetColor (30, 30, 30);
								g.DrawString (money, valueX, ty, 4);
								if ((r[5] >= 0) && (select_ == i)) {
									if (r[1] >= 0) {
										g.SetColor (0, 0, 255);
										g.DrawString ("+" + r[1], diffX, ty, 4);
									}
									else {
										g.SetColor (255, 0, 0);
										g.DrawString (r[1], diffX, ty, 4);
									}
								}
							}
							// The prize box shows on row 2 for an unclaimed achievement prize and
							// on row 3 for an unclaimed first prize. A positive r[6] switches the
							// sprite and lifts the lid: r[6] 1 gives 1 px, 2 to 4 give 2 px, 5
							// gives 1 px, and higher values give 0.
							if (((i == 2) && (!stage_.acquireAchievePrize_) && (stage_.achievePrizeItem_ != -1)) || ((i == 3) && (!stage_.acquireFirstPrize_) && (stage_.firstPrizeItem_ != -1))) {
								int bx = valueX - TYPE_NEW_FIELD;
								int by = ty + 12;
								int lift = 0;
								int seb = TYPE_WORK_SPEEDUP;
								if (r[6] > 0) {
									if (r[6] == 1) {
										lift = 1;
									}
									else if (r[6] < 5) {
										lift = 2;
									}
									else if (r[6] == 5) {
										lift = 1;
									}
									seb = TYPE_BUILD_FINISH;
								}
								apdat_.resCom_.DrawSeb (g, bx, by, seb, 0);
								apdat_.resCom_.DrawSeb (g, bx, by - lift, seb, 1);
							}
						}
					}
					// As in mode 3, the done command appears only when switch1_ is set; otherwise
					// the bare id 2 touch is registered.
					y = GetBoxFooterY (a[8]);
					if (switch1_) {
						g.SetColor (0, 0, 0);
						int[] c = DrawCommand (g, "完了", TYPE_CARD_SELECT, y, 2, true, 10, true);
						surface.GameView.AddTouch (g, 2, c[0], c[1], c[2], c[3]);
					}
					else {
						surface.GameView.AddTouch (2);
					}
				}
			}
			else {
				this._draw4 (g);
			}
		}
	}
}
