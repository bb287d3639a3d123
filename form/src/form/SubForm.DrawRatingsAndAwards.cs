/*
 * Draws the body of one sub-form panel per frame, chosen by type_: a battle-record rating sheet,
 * an aircraft index page, a card overwrite picker, a town growth report, a bonus reward popup,
 * decoration info, team promotion or clear banners, and a decoration award ceremony. Each branch
 * lays out its contents from the coordinate array returned by DrawWindow or DrawGetWindow and
 * reads state held in fields such as mode_, frame_, loopCounter_, select_, list1_, qlist1_, ary1_
 * and object_. Touch regions are registered through GameView.AddTouch while drawing, so the
 * clickable areas always match what was drawn this frame. Any other type is passed on to Draw6.
 */
namespace form {
    using System;
    using java.lang;
    using java.util;
    using game;
    using main;
    using system;
    using data;
    using system.form;
    using bririlin.unity.ui;
    using bririlin.unity.util;
    using bririlin.unity.surface;
    using surface;
    using system.friend;
    using system.friend.ui;
    using bririlin.unity.graph;

    public partial class SubForm : MyFormBase, JRunnable {

        /// <summary>
        /// Dispatches on type_, and each branch is self-contained; some branches return early when
        /// the window is still opening or the form is not topmost.
        /// </summary>
        private void _draw5a(Graphics g) {
			if (type_ == TYPE_CONSORT_RESULT) {
				int width = 212, height = 138;
				if (mode_ == MODE_OPENING) {
					// While opening, the window grows from a tenth of its size to full size over
					// 10 frames (OPENING_FRAME is the easing's edging), e.g. 21 to 212 wide and 13 to 138 high.
					width = Graph.Easing(width / 10, width, 10, frame_, OPENING_FRAME);
					height = Graph.Easing(height / 10, height, 10, frame_, OPENING_FRAME);
				}
				// In this branch c[9] and c[7] are used as the left and right x bounds of the
				// content area, c[6] and c[8] as its top and bottom y, and c[10] as its width.
				int[] c = DrawWindow(g, width, height, BririlinText.LT("戦績評価"), 5, 10, 21, 0);
				// During the opening animation only the growing frame is drawn, so none of the
				// contents or touch regions exist until the window reaches full size.
				if (mode_ == MODE_OPENING) {
					return;
				}
				ResourceManager res_friend = FriendForm.resFriend_;
				int column1 = c[9], row1 = c[6];
				// avatar_width is really the x where the profile box starts, 50 px right of the
				// content edge; for example, with column1 = 14 the box starts at 64 and the avatar
				// is centred at 14 + 25 - 2 = 37.
				int avatar_width = column1 + 50;
				int avatar_height = row1;
				int profile_width = c[7] - 10 - avatar_width;
				int profile_height = 40;
				int avatar_x = column1 + (avatar_width - column1) / 2 - 2, avatar_y = avatar_height + profile_height - 2;
				apdat_.DrawHuman(g, avatar_x, avatar_y, 2, apdat_.GetBodyFrame(2, loopCounter_), chara_, 0, 0, -1);
				apdat_.DrawBox(g, avatar_width, avatar_height, avatar_width + profile_width, avatar_height + profile_height);
				int profile_x1 = avatar_width + 10, profile_y1 = avatar_height + 6;
				g.SetColor(30, 30, 30);
				g.DrawString(chara_.name_, profile_x1, profile_y1);
				apdat_.resCom_.DrawSebAnchor(g, avatar_width + profile_width - 10 - 30, profile_y1 + 4, 10, 0, ANCHOR_UP_RIGHT);
				apdat_.DrawNumImage(g, FontManager.TYPE_DEFAULT, chara_.level_, avatar_width + profile_width - 10, profile_y1, 0, ANCHOR_UP_RIGHT);
				profile_y1 += 16;
				g.SetColor(130, 150, 200);
				// The team name is drawn grey instead of blue when the character has no team.
				if (chara_.belongTeam_ == null) {
					g.SetColor(200, 200, 200);
				}
				g.DrawString(chara_.GetBelongTeamName(), profile_x1, profile_y1);
				apdat_.DrawFukidashi(g, avatar_x, avatar_y - 35, main.AppData.FUKIDASHI_DOKIDOKI, loopCounter_);
				int detail_width = c[10], detail_height = c[8] - (row1 + profile_height + 3);
				apdat_.DrawBox(g, column1, row1 + profile_height + 3, column1 + detail_width, row1 + profile_height + 3 + detail_height);
				int detail_x1 = column1 + 10, detail_y1 = row1 + profile_height + 3 + 6;
				int detail_y2 = detail_y1, detail_span = 16, detail_value_x = 180;
				// records_ is indexed by fixed slots; here 0 and 1 form the hit ratio, 2 counts
				// criticals out of slot 0, 3 and 4 form the evasion ratio, and 5, 7 and 8 are
				// shown as raw totals.
				int[] d = unit_.records_;
				int all_battle = d[0] + d[1];
				g.SetColor(130, 150, 200);
				g.DrawString("命中率", detail_x1, detail_y1);
				g.SetColor(30, 30, 30);
				// The "--" guard avoids dividing by zero; for example, d[0] = 30 and d[1] = 10
				// give 30 * 100 / 40 = 75%, using integer division that truncates.
				g.DrawString((all_battle == 0 ? "--" : d[0] * 100 / all_battle + "%"), detail_value_x - 5, detail_y1, ANCHOR_RIGHT);
				detail_y1 += detail_span;
				g.SetColor(130, 150, 200);
				g.DrawString("ｸﾘﾃｨｶﾙ", detail_x1, detail_y1);
				// Criticals are a share of slot 0, not of all battles; if d[0] is 0 but d[1] is
				// not, the percentage falls back to 0 and shows "0%" rather than "--".
				int critical_percent = (d[0] <= 0 ? 0 : d[2] * 100 / d[0]);
				g.SetColor(30, 30, 30);
				g.DrawString(all_battle == 0 ? "--" : (critical_percent + "%"), detail_value_x - 5, detail_y1, ANCHOR_RIGHT);
				detail_y1 += detail_span;
				g.SetColor(130, 150, 200);
				g.DrawString("回避率", detail_x1, detail_y1);
				int all_evasion = d[3] + d[4];
				g.SetColor(30, 30, 30);
				g.DrawString((all_evasion == 0 ? "--" : d[4] * 100 / all_evasion + "%"), detail_value_x - 5, detail_y1, ANCHOR_RIGHT);
				// The right column restarts at the same top row as the left column.
				detail_y1 = detail_y2;
				g.SetColor(130, 150, 200);
				g.DrawString("攻撃", detail_value_x + 5, detail_y1);
				g.SetColor(30, 30, 30);
				g.DrawString(JString.ValueOf(d[7]) + "pt", c[7] - 40, detail_y1, ANCHOR_RIGHT);
				g.SetColor(130, 150, 200);
				// list1_ holds ranks using the same slot numbers as records_ (7, 5 and 8), so the
				// two arrays must stay aligned.
				g.DrawString(list1_[7] + "位", c[7] - 10, detail_y1, ANCHOR_RIGHT);
				detail_y1 += detail_span;
				g.SetColor(130, 150, 200);
				g.DrawString("行動", detail_value_x + 5, detail_y1);
				g.SetColor(30, 30, 30);
				g.DrawString(JString.ValueOf(d[5]) + "回", c[7] - 40, detail_y1, ANCHOR_RIGHT);
				g.SetColor(130, 150, 200);
				g.DrawString(list1_[5] + "位", c[7] - 10, detail_y1, ANCHOR_RIGHT);
				detail_y1 += detail_span;
				g.SetColor(130, 150, 200);
				g.DrawString("撃墜", detail_value_x + 5, detail_y1);
				g.SetColor(30, 30, 30);
				g.DrawString(JString.ValueOf(d[8]) + "体", c[7] - 40, detail_y1, ANCHOR_RIGHT);
				g.SetColor(130, 150, 200);
				g.DrawString(list1_[8] + "位", c[7] - 10, detail_y1, ANCHOR_RIGHT);
				// The separator and rating row are anchored 23 px above the content bottom,
				// independent of how many stat rows were drawn.
				detail_y1 = c[8] - 23;
				g.SetColor(main.AppData.COLOR_LINE);
				g.DrawLine(c[9] + 1, detail_y1, c[7] - 2, detail_y1, 1);
				detail_y1 += 5;
				g.SetColor(130, 150, 200);
				g.DrawString("今回の評価", detail_x1, detail_y1);
				int max_rank = 3;
				// With three stars, 16 * 2 + 13 = 45 px is reserved, which covers three 13 px
				// stars placed 15 px apart (0, 15 and 30, ending at 43).
				int rank_width = 16 * (max_rank - 1) + 13;
				int rank_x1 = c[7] - 10 - rank_width - 18;
				// select_ 0 highlights the star row; select_ 1 together with select2_ picks one of
				// the two buttons below.
				if (select_ == 0) {
					g.SetColor(main.AppData.COLOR_SELECT_BG);
					g.FillRect(rank_x1 - 3, detail_y1 - 2, rank_width + 6, 15);
				}
				// Touch ids 26 and 27 are the left and right arrows; loopCounter_ / 5 % 2
				// alternates between 0 and 1, so each arrow nudges 1 px outward every 5 frames.
				GameView.AddTouch(g, 26, rank_x1 - 8 - loopCounter_ / 5 % 2, detail_y1 + 5, apdat_.resCom_.seb[44], 0, 0x00020000, TouchOption.Create(4));
				GameView.AddTouch(g, 27, rank_x1 + rank_width + 8 + loopCounter_ / 5 % 2, detail_y1 + 5, apdat_.resCom_.seb[44], 1, 0x00020000, TouchOption.Create(4));
				for (int i = 0; i < max_rank; i++) {
					// value1_ is the number of filled stars; for example, value1_ = 2 draws two
					// filled stars and one empty one.
					int type = (i < value1_ ? 1 : 0);
					apdat_.resCom_.DrawSeb(g, rank_x1 + i * 15, detail_y1 - 1, SebManager.TYPE_RANK, type);
				}
				detail_y2 = GetBoxFooterY(c[8]);
				for (int i = 0; i < 2; i++) {
					// The footer width is split into two equal halves, and each button is centred
					// in its half.
					int[] d1 = apdat_.GetEvenlyDivisionArea(c[9], c[7], 0, i, 2);
					int x1 = d1[0] + (d1[1] - d1[0]) / 2;
					bool is_selecting = (select_ == 1 && select2_ == i);
					if (i == 0) {
						Friend friend_ = MyFriend.GetInstance().GetFriend(chara_.GetBelongTeamId());
						// Once the friend entry is completed, a fixed sprite replaces the button
						// and no touch region is registered.
						if (friend_ != null && friend_.state_.Get() == Friend.STATE_COMPLETED) {
							apdat_.resCom_.DrawSebAnchor(g, x1, detail_y2, 99, 0, ANCHOR_MIDDLE);
						} else {
							g.SetColor(30, 30, 30);
							// The button is greyed when a friend entry already exists or the team
							// id is -1, but it is still drawn and still registers a touch.
							if (friend_ != null || chara_.belongTeamId_ == -1) {
								g.SetColor(200, 200, 200);
							}
							int[] d2 = DrawCommand(g, "フレンド申請", x1, detail_y2, ANCHOR_MIDDLE, is_selecting, 5, is_selecting);
							// Both buttons share touch id 3 and are told apart by the index i
							// packed into the value.
							GameView.AddTouch(g, 3, d2[0], d2[1], d2[2], d2[3], 0x00100000 | BitUtil.Join(1, (sbyte)i));
						}
					} else {
						g.SetColor(30, 30, 30);
						int[] d3 = DrawCommand(g, "評価を送信", x1, detail_y2, ANCHOR_MIDDLE, is_selecting, 5, is_selecting);
						GameView.AddTouch(g, 3, d3[0], d3[1], d3[2], d3[3], 0x00100000 | BitUtil.Join(1, (sbyte)i));
					}
				}
			} else if (type_ == TYPE_AIRPLANE_BOOKLIST) {
				// The window is paged, with one page per entry of list1_ and page_ as the current
				// page.
				int[] c = DrawWindow(g, 218, 148, "機体図鑑 索引", 8, 24, 21, WINDOW_OPTION_PAGE, page_, list1_.Length);
				int open_x1 = c[9] + 10, open_y2;
				open_y2 = GetBoxHeaderY(c[6]);
				// For each page, list1_ gives the aircraft type shown in the header and qlist1_
				// gives that page's list of aircraft indices, where NOT_FOUND marks a row with no
				// aircraft.
				int type = list1_[page_];
				int[] d = qlist1_[page_];
				int count_aquire = 0;
				for (int i = 0; i < d.Length; i++) {
					if (apdat_.airplaneData_[d[i]].isAcquire_) {
						count_aquire++;
					}
				}
				apdat_.resCom_.DrawSeb(g, open_x1, open_y2 - 1, SebManager.TYPE_APB_FIELD, type);
				g.SetColor(130, 150, 200);
				g.DrawString(AirplaneData.TYPENAMES[type], open_x1 + 20, open_y2);
				g.SetColor(30, 30, 30);
				g.DrawString(count_aquire + " / " + d.Length + "種類", c[7] - 63, open_y2, ANCHOR_RIGHT);
				// The header gauge pieces use frame 0 for the CRU_CHU speck and frame 1 for every
				// other speck, laid out evenly in the 32 px before the right margin.
				for (int i = 0; i < AirplaneData.COMPATI_SPECKS.Length; i++) {
					int speck = AirplaneData.COMPATI_SPECKS[i];
					int[] d1 = apdat_.GetEvenlyDivisionArea(c[7] - 10 - 32, c[7] - 10, 5, i, AirplaneData.COMPATI_SPECKS.Length);
					apdat_.resCom_.DrawSebAnchor(g, d1[1] + 2, open_y2 - 1, SebManager.TYPE_GAUGE_PIECE, (speck == AirplaneData.SPECK_INDEX__CRU_CHU ? 0 : 1), ANCHOR_UP_RIGHT);
				}
				DrawScroll(g, c, d.Length, MAX_ROWS, 0, 0x00020000);
				// Int32.MaxValue marks "selected row not visible"; the cursor is drawn later only
				// if this is replaced and the form is topmost.
				int check_x1 = Int32.MaxValue, check_y1 = Int32.MaxValue;
				int y1_2 = c[6] + 9;
				// Only rows from scrollValue_ up to MAX_ROWS further are drawn, and the loop stops
				// early at the end of the list.
				for (int i = scrollValue_; i < scrollValue_ + MAX_ROWS; i++) {
					if (i >= d.Length) {
						break;
					}
					int open_x2 = open_x1;
					// Rows that hold an aircraft start 20 px further right to leave room for the
					// field icon.
					if (d[i] != NOT_FOUND) {
						open_x2 += 20;
					}
					int x2 = c[7] - 10 - 38 - 31 - 3;
					g.SetColor(30, 30, 30);
					if (select_ == i) {
						g.SetColor(main.AppData.COLOR_SELECT_BG);
						g.FillRect(open_x2 - 1, y1_2 - 1, x2 - open_x2 + 2, 14);
						g.SetColor(main.AppData.COLOR_SELECT_TEXT);
						check_x1 = open_x1 - 6;
						check_y1 = y1_2 + 10;
					}
					// A touch region with id 12 and the row index in its low bits is registered
					// for every visible row, including empty and undiscovered ones.
					GameView.AddTouch(g, 12, open_x2 - 1, y1_2 - 1, x2 - open_x2 + 2, 14, 0x00020000 | i);
					if (d[i] != NOT_FOUND) {
						AirplaneData a1 = apdat_.airplaneData_[d[i]];
						if (a1.isAcquire_) {
							apdat_.resCom_.DrawSeb(g, open_x1, y1_2 - 1, SebManager.TYPE_APB_FIELD, a1.type_);
							g.DrawString(a1.GetName(), open_x1 + 20, y1_2);
							// The per-aircraft gauge uses the same column layout as the header, so
							// each piece lines up under its header piece.
							DrawSpecialEffect(g, c[7] - 10 - 38 - 31, y1_2 - 1, a1, 1, 1);
							for (int j1 = 0; j1 < AirplaneData.COMPATI_SPECKS.Length; j1++) {
								int speck = AirplaneData.COMPATI_SPECKS[j1];
								int[] d1 = apdat_.GetEvenlyDivisionArea(c[7] - 10 - 32, c[7] - 10, 5, j1, AirplaneData.COMPATI_SPECKS.Length);
								apdat_.resCom_.DrawSebAnchor(g, d1[1], y1_2 - 1, SebManager.TYPE_GAUGE_PIECE, AirplaneData.GetCompatiFromValue(a1.GetSpeck(speck)), ANCHOR_UP_RIGHT);
							}
						} else {
							// The dashes for an undiscovered aircraft stay in the selection text
							// colour when that row is selected, and are grey otherwise.
							if (select_ != i) {
								g.SetColor(200, 200, 200);
							}
							g.DrawString("------------", open_x1 + 20, y1_2);
						}
					}
					y1_2 += APB_ROW_HEIGHT;
				}
				if (apdat_.IsTopForm(this) && check_x1 != Int32.MaxValue) {
					apdat_.resCom_.seb[2].Draw(g, check_x1, check_y1, apdat_.resCom_.img);
				}
				int footer_y = GetBoxFooterY(c[8]);
				// select_ is an index into the whole page list, not a position relative to the
				// scroll, so the footer text follows the selection even when it is scrolled out of
				// view.
				if (d[select_] != NOT_FOUND) {
					AirplaneData d1 = apdat_.airplaneData_[d[select_]];
					if (d1.isAcquire_) {
						g.SetColor(30, 30, 30);
						g.DrawString("タッチで詳細を確認します", 120, footer_y, ANCHOR_MIDDLE);
					} else {
						g.SetColor(130, 150, 200);
						g.DrawString("この機体は未発見です", 120, footer_y, ANCHOR_MIDDLE);
					}
				}
			} else if (type_ == TYPE_CARD_REPAINT) {
				int[] c = DrawWindow(g, 212, 120, "カードの上書き", 8, 24, 21, 0);
				int x1 = c[9] + 10, y1;
				y1 = GetBoxHeaderY(c[6]);
				g.SetColor(130, 150, 200);
				g.DrawString("どのカードへ上書きしますか？", 120, y1, ANCHOR_MIDDLE);
				x1 = c[9];
				y1 = c[6] + 8;
				int inner = 6, span = 37;
				// The source card box is 33 x 50 plus 6 px padding on each side, which makes it 45
				// x 62.
				apdat_.DrawBox(g, x1, y1, x1 + 33 + inner * 2, y1 + 50 + inner * 2);
				int startX = x1 + inner, startY = y1 + inner;
				Card.DrawCard(g, startX, startY, card_.type_, card_.value_);
				x1 += 33 + inner * 2;
				// The arrow between the boxes shifts through 0, 1 and 2 px as loopCounter_ / 4 % 3
				// cycles.
				apdat_.resCom_.DrawSeb(g, x1 + 2 + loopCounter_ / 4 % 3, startY + 25 - 2, SebManager.TYPE_SELECT, 1);
				x1 += 14;
				apdat_.DrawBox(g, x1, y1, c[7], y1 + 50 + inner * 2);
				for (int i = 0; i < list1_.Length; i++) {
					// Candidate cards are placed 37 px apart, and each one is drawn with list1_[i]
					// as its type but the source card's value.
					startX = x1 + inner + 2 + i * span;
					int subY = startY;
					// The selected card is raised by 4 px, and its touch region moves up with it.
					if (select_ == i) {
						subY -= 4;
					}
					Card.DrawCard(g, startX, subY, list1_[i], card_.value_);
					if (select_ == i) {
						apdat_.resCom_.DrawSeb(g, startX + 17, subY + 4, SebManager.TYPE_LOGOUT, loopCounter_ % apdat_.resCom_.seb[SebManager.TYPE_LOGOUT].GetMaxFrame());
					}
					GameView.AddTouch(g, 3, startX - 1, subY - 1, 35, 37, 0x00020000 | i, TouchOption.Create(16));
				}
				y1 = GetBoxFooterY(c[8]);
				g.SetColor(130, 150, 200);
				g.DrawString("タッチで実行します", 120, y1, ANCHOR_MIDDLE);
			} else if (type_ == TYPE_TOWN_GROWTH) {
				int width = 198, height = 182;
				int[] c = DrawWindow(g, width, height, town_.name_, 8, 8, 21, 0);
				int x1 = c[9] + 10;
				int y1 = GetBoxHeaderY(c[6]);
				y1 = c[6] + 40;
				// The gold border sprite's bounding rect gives the map chip frame size, with width
				// in d[2] and height in d[3].
				int[] d = apdat_.resCom_.seb[SebManager.TYPE_BORDER_GOLD].GetBoundingRect();
				int mapchip_width = d[2], mapchip_height = d[3];
				int mapchip_x = c[9] + c[10] / 2 - mapchip_width / 2, mapchip_y = c[6] + 5;
				apdat_.resCom_.DrawSeb(g, mapchip_x, mapchip_y, SebManager.TYPE_BORDER_GOLD);
				// The clip is set 3 px inside the border, and the 2x scale matrix is pushed after
				// it; the PopMatrix and ClearClip calls must follow so that later drawing is
				// neither scaled nor clipped.
				g.SetClip(mapchip_x + 3, mapchip_y + 3, mapchip_width - 6, mapchip_height - 6);
				Matrix m = new Matrix();
				m.SetScale(2.0f, 2.0f, 0.0f, 0.0f);
				g.PushMatrix(m);
				apdat_.resMapChip_.DrawSeb(g, mapchip_x + mapchip_width / 2 - 20, mapchip_y + mapchip_height - 32, town_.mapchip_, town_.GetRenderFrame());
				g.PopMatrix();
				g.ClearClip();
				// The bubble width is summed from its icons, 14 px for items and discs and 16 px
				// for anything else, plus 1 px between icons; for example, two items and one part
				// give 14 + 14 + 16 + 2 = 46.
				if (mode_ == MODE_RESULT && ary1_.Size() > 0) {
					int dive_107_spanX = 1;
					width = 0;
					for (int i = 0; i < ary1_.Size(); i++) {
						DataPack a1 = (DataPack)ary1_.ElementAt(i);
						if (a1.type_ == DataPack.TYPE_ITEM || a1.type_ == DataPack.TYPE_DISC) {
							width += 14;
						} else {
							width += 16;
						}
					}
					width += (ary1_.Size() - 1) * dive_107_spanX;
					// The bubble bobs 1 px every 4 frames.
					int fukidashi_x = mapchip_x + mapchip_width / 2, fukidashi_y = mapchip_y + mapchip_height / 2 - 8 - frame_ / 4 % 2;
					int x2 = fukidashi_x, y2 = fukidashi_y;
					apdat_.DrawFukidashiWindow(g, x2, y2, width);
					fukidashi_y -= 16;
					// Icons start at the bubble's left edge, which is half the computed width left
					// of its centre.
					fukidashi_x -= width / 2;
					for (int i = 0; i < ary1_.Size(); i++) {
						DataPack a1 = (DataPack)ary1_.ElementAt(i);
						if (a1.type_ == DataPack.TYPE_ITEM || a1.type_ == DataPack.TYPE_DISC) {
							apdat_.DrawIcon(g, fukidashi_x, fukidashi_y, a1.GetItemData(true), false);
							fukidashi_x += 14 + dive_107_spanX;
						} else {
							apdat_.DrawIcon(g, fukidashi_x, fukidashi_y - 1, a1.GetParts(), true, true);
							fukidashi_x += 16 + dive_107_spanX;
						}
					}
					apdat_.DrawNew(g, x2 - width / 2 - 8, y2 - 20, 0, 0.67f);
				}
				// The placement effect plays once, indexed by frame_, until it reaches its last
				// frame.
				if (mode_ == MODE_ADD_EVENT && frame_ < apdat_.resCom_.seb[SebManager.TYPE_PUT].GetMaxFrame()) {
					apdat_.resCom_.DrawSeb(g, mapchip_x + mapchip_width / 2, mapchip_y + mapchip_height / 2, SebManager.TYPE_PUT, frame_);
				}
				int residentY = mapchip_y + mapchip_height - 2;
				// object_ is read as a jagged array of characters drawn back to front, so row 0
				// and column 0 are drawn last and appear in front; each row moves 5 px up and
				// left, and each column moves 19 px left, so [1][2] lands at mapchip_x - 22 - 38 -
				// 5.
				Character[][] characters = (Character[][])object_;
				for (int i = characters.Length - 1; i >= 0; i--) {
					for (int j = characters[i].Length - 1; j >= 0; j--) {
						int residentX = mapchip_x - 22 - j * 19 - i * 5;
						int sub_y = residentY - i * 5;
						if (characters[i][j] != null) {
							int bodyId = 2;
							// Residents use body 5 instead of 2 while rewards are being shown.
							if (mode_ == MODE_RESULT && ary1_.Size() > 0) {
								bodyId = 5;
							}
							apdat_.DrawHuman(g, residentX, sub_y, bodyId, apdat_.GetBodyFrame(bodyId, frame2_), characters[i][j], 0, 0, -1);
						}
					}
				}
				// The town's own character stands to the right of the map chip.
				apdat_.DrawResident(g, mapchip_x + mapchip_width + 22, residentY, 0, loopCounter_ / 11 % 2, apdat_.characters_[town_.chara_]);
				if (mode_ == MODE_RESULT && ary1_.Size() == 0) {
					apdat_.DrawFukidashi(g, mapchip_x + mapchip_width + 22, residentY - 35, main.AppData.FUKIDASHI_ARIGATOU, frame_); 
				}
				y1 = mapchip_y + mapchip_height + 6;
				apdat_.DrawBox(g, c[9], y1, c[7], c[8]);
				y1 += 8;
				int col_x = c[9] + 10, col_width = c[7] - 10, value_x = 120 + 40, title_x = 46 + 40;
				int span = 18;
				// Row 0 of qlist1_ is a plain count and row 1 a percentage formatted by
				// FixedNumber; a negative d1[5] hides the value, or the increment on row 1.
				for (int i = 0; i < qlist1_.Length; i++) {
					int[] d1 = qlist1_[i];
					g.SetColor(130, 150, 200);
					if (i == 0) {
						g.DrawString("撃破数", title_x, y1, ANCHOR_RIGHT);
					} else if (i == 1) {
						g.DrawString("発展度", title_x, y1, ANCHOR_RIGHT);
					}
					int value_x2 = value_x;
					g.SetColor(30, 30, 30);
					if (i == 0) {
						if (d1[5] >= 0) {
							g.DrawString(d1[0], value_x2, y1, ANCHOR_RIGHT);
						}
					} else {
						g.DrawString(FixedNumber(d1[0]) + "%", value_x2, y1, ANCHOR_RIGHT);
						if (d1[5] >= 0) {
							if (select_ == i) {
								g.SetColor(00, 00, 255);
								// For the selected row, the increment slides in from 5 px to the
								// left over 3 steps driven by d1[5].
								g.DrawString("+" + FixedNumber(d1[1]), value_x2 + 2 + Graph.Easing(-5, 0, 3, d1[5], OPENING_FRAME), y1);
							}
						}
					}
					y1 += span;
				}
				if (mode_ == MODE_RESULT) {
					y1 = GetBoxFooterY(c[8]);
					if (ary1_.Size() == 0) {
						g.SetColor(30, 30, 30);
						g.DrawString(town_.name_ + "が発展しました", 120, y1, ANCHOR_MIDDLE);
					} else {
						g.SetColor(130, 150, 200);
						g.DrawString("掘り出し物が追加されました!!", 120, y1, ANCHOR_MIDDLE);
					}
					// The alert sprite is advanced one frame on each draw and shown near the
					// window corner given by c[1] and c[2].
					apdat_.resCom_.seb[SebManager.TYPE_ALERT].Frame();
					apdat_.resCom_.DrawSeb(g, c[1] - 5, c[2] - 5, SebManager.TYPE_ALERT);
				}
				GameView.AddTouch(TOUCH_OPTION_EXIT);
			} else if (type_ == TYPE_ADV_SPECIAL_BONUS) {
				Item item = null;
				Parts parts = null;
				int value1 = 0;
				String subtitle = null;
				String value2 = null;
				// arg1_ 0 and 1 select the subtitle; any other value leaves it null.
				if (arg1_ == 0) {
					subtitle = "ｸﾘｱﾎﾞｰﾅｽGET";
				} else if (arg1_ == 1) {
					subtitle = "探索ﾎﾞｰﾅｽGET";
				}
				if (data_.type_ == DataPack.TYPE_ITEM) {
					item = data_.GetItem();
				} else if (data_.type_ == DataPack.TYPE_PARTS) {
					parts = data_.GetParts();
				}
				value1 = data_.opt_[0];
				if (item != null) {
					// The item's name and its count text for opt_[0] are passed as one
					// tab-separated argument list to fill the two placeholders.
					value2 = LT("<co=0070FF><0> <1></co><br>獲得しました!!", item.GetName() + "\t" + item.GetNumText(value1));
				} else {
					value2 = LT("<co=0070FF><0></co><br>獲得しました!!", parts.GetName());
				}
				int[] c = DrawGetWindow(g, "報告", subtitle, value2, switch1_);
				ResourceManager res_friend = FriendForm.resFriend_;
				// Timeline with apear = 30: before frame 20 the closed sprite (frame 1) is shown;
				// from frame 20 the open sprite appears and the icon rises 25 px over 10 frames;
				// from frame 38 a sprite rises by at most 2 px; during frames 30 to 45 another
				// sprite plays four frames of 4 ticks each.
				int apear = 30;
				int x1 = c[9] + 50;
				int y1 = c[6] + 15;
				apdat_.resCom_.DrawSeb(g, x1, y1, SebManager.TYPE_GAME_CLEAR, 0);
				int t1 = frame_ - (apear - 10);
				if (t1 < 0) {
					apdat_.resCom_.DrawSeb(g, x1, y1, SebManager.TYPE_GAME_CLEAR, 1);
				} else {
					apdat_.resCom_.DrawSeb(g, x1, y1, SebManager.TYPE_GAME_CLEAR, 2);
					int ofs = Graph.Easing(0, 25, 10, t1, OPENING_FRAME);
					if (data_.type_ == DataPack.TYPE_ITEM) {
						apdat_.DrawIcon(g, x1 - 7, y1 - 14 - ofs, data_.GetItem(), false, true);
					}
					if (data_.type_ == DataPack.TYPE_PARTS) {
						apdat_.DrawIcon(g, x1 - 8, y1 - 15 - ofs, data_.GetParts(), true, true);
					}
					// Layer 3 is drawn after the icon so that it overlaps the rising icon.
					apdat_.resCom_.DrawSeb(g, x1, y1, SebManager.TYPE_GAME_CLEAR, 3);
					t1 = frame_ - (apear + 8);
					if (t1 >= 0) {
						res_friend.seb[18].DrawFrame(g, x1 - 15, y1 - 25 - 14 - 15 - main.AppData.ClampMax(t1, 2), res_friend.img);
					}
				}
				if (frame_ >= apear && frame_ < apear + 16) {
					t1 = (frame_ - apear) / 4;
					res_friend.seb[4].DrawFrame(g, x1, y1 - 25 - 7, res_friend.img, t1);
					// The sound plays only on the exact frame the effect starts, so it is not
					// repeated on later frames.
					if (frame_ == apear) {
						apdat_.PlaySe(Sound.SE_SEISYUN2);
					}
				}
				GameView.AddTouch(TOUCH_OPTION_EXIT);
			} else if (type_ == TYPE_DECORATION_INFO) {
				// Each page shows the decoration with index list1_[page_].
				int[] c = DrawWindow(g, 218, 148, "勲章情報", 8, 8, 8, 0, page_, list1_.Length);
				int open_x1 = c[9] + 10, open_y2;
				open_y2 = GetBoxHeaderY(c[6]);
				DecorationData a1 = apdat_.decorationData_[list1_[page_]];
				int info_height = 50;
				apdat_.DrawBox(g, c[9], c[6], c[7], c[6] + info_height);
				open_y2 = c[6] + 7 + 5;
				g.SetColor(130, 150, 200);
				g.DrawString("『 " + a1.name_ + " 』", 120, open_y2, ANCHOR_MIDDLE);
				open_y2 += 22;
				TextLayout.Draw(g, a1.explain_, open_x1, open_y2, c[7] - 10 - open_x1, 28, Graphics.GetColorOfRGB(30, 30, 30), ANCHOR_UP_LEFT, 0);
				int deco_y2 = c[6] + info_height + 5, deco_height = 216, deco_height2 = c[0] + c[5] - deco_y2 - 4;
				// The case is centred as if 216 px wide, and it is drawn twice, once behind the
				// medals (false) and once in front of them (true).
				int deco_x2 = c[9] + (c[10] - deco_height) / 2;
				apdat_.DrawDecoCase(g, deco_x2, deco_y2, deco_height2, false);
				int deco_width = 34, deco_height3 = 40;
				int span = deco_width + 4;
				for (int j = a1.GetRankMax(), k = 0; k < j; k++) {
					// The medals are centred on x = 120; for example, with 3 ranks x2 is 65, 103
					// and 141, so their centres are 82, 120 and 158.
					int x2 = 120 - deco_width / 2 - (j - 1) * span / 2 + k * span;
					int y2 = deco_y2 + 19;
					if (a1.CheckAcquire(k + 1)) {
						// Acquired ranks animate with a 5-frame stagger per rank, and their
						// acquire date is shown from GetCalendar as d[0] above d[1]:d[2].
						apdat_.DrawDecoration(g, x2 + deco_width / 2, y2 + deco_height3 / 2 + 5, a1, k + 1, true, loopCounter_ - k * 5 - 2);
						long date = a1.acquireDate_[k];
						int[] d = apdat_.GetCalendar(date, false);
						y2 += 5;
						g.SetRenderMode(1, 200, 200);
						apdat_.resDeco_.DrawSeb(g, x2 + deco_width / 2, y2, 5, 1);
						g.SetRenderMode();
						apdat_.DrawNumImage(g, FontManager.TYPE_DEFAULT, "", d[0], "", x2 + deco_width / 2, y2 - 3 - 4, 0, ANCHOR_MIDDLE_BOTTOM);
						apdat_.DrawNumImage(g, FontManager.TYPE_DEFAULT, (d[1] + ":" + d[2]), x2 + deco_width / 2, y2 - 3 + 3, 0, ANCHOR_MIDDLE_BOTTOM);
					} else {
						// Ranks not yet acquired are drawn as a semi-transparent rank 0 image.
						g.SetRenderMode(1, 0, 200);
						apdat_.DrawDecoration(g, x2 + deco_width / 2, y2 + deco_height3 / 2 + 5, a1, 0, true);
						g.SetRenderMode();
					}
				}
				apdat_.DrawDecoCase(g, deco_x2, deco_y2, deco_height2, true);
				String title2 = "受賞歴";
				int x3 = 120;
				int y3 = deco_y2 + deco_height2 - 15;
				// A dark copy drawn at three 1 px offsets gives the light text an outline.
				g.SetColor(32, 32, 32);
				g.DrawString(title2, x3, y3 - 1, ANCHOR_MIDDLE);
				g.DrawString(title2, x3 - 1, y3 - 1, ANCHOR_MIDDLE);
				g.DrawString(title2, x3 - 1, y3, ANCHOR_MIDDLE);
				g.SetColor(240, 240, 240);
				g.DrawString(title2, 120, deco_y2 + deco_height2 - 15, ANCHOR_MIDDLE);
			} else if (type_ == TYPE_RATING_UP || type_ == TYPE_ENDING) {
				// Nothing is drawn unless this form is topmost.
				if (!apdat_.IsTopForm(this)) {
					return;
				}
				apdat_.DrawWindow(g, 200, 198, 0, type_ == TYPE_RATING_UP ? "チーム昇格" : "クリア");
				apdat_.DrawBox(g, 13 * 2, 57 * 2, 212, 207);
				int sub_id = 4;
				ResourceManager res2 = resEvents_[sub_id];
				int bannerTop = 57;
				int bannerX = 15 * 2, bannerY = bannerTop + 2, bannerWidth = 107 * 2, bannerHeight = 17 * 2;
				g.DrawImage(offscreen_.Image, bannerX, bannerY, 0, 0, bannerWidth, bannerHeight);
				if (mode_ == MODE_CLOSING) {
					int span = 13 * 2;
					// teamRatingData_.Length - 1 badges, 26 px apart, are centred under the
					// banner.
					int x2 = bannerX + bannerWidth / 2 - (apdat_.teamRatingData_.Length - 1 - 1) * span / 2;
					x2 -= apdat_.resGame_.seb[SebManager.TYPE_BORDER_BLUE].GetBoundingRect()[2] / 2;
					if (type_ == TYPE_RATING_UP) {
						// The saved registration value plus one sets how many badges shine.
						int save_value = (int)apdat_.save_.ints[main.AppData.LOAD_TEAM_REGIST] + 1;
						for (int i = 0; i < apdat_.teamRatingData_.Length - 1; i++) {
							int badgeY = bannerY + 20;
							// Each badge starts 2 frames after the previous one and rises 20 px
							// over 12 frames.
							int sub_frame = frame_ - i * 2;
							if (sub_frame < 0) {
								continue;
							}
							badgeY = main.Util.Easing2(badgeY, badgeY - 20, 12, sub_frame + 2, OPENING_FRAME);
							if (i < save_value) {
								apdat_.DrawSebShine(g, x2, badgeY, apdat_.resGame_.seb[SebManager.TYPE_BORDER_BLUE], 1, sub_frame - 5);
							} else {
								apdat_.DrawSebShine(g, x2, badgeY, apdat_.resGame_.seb[SebManager.TYPE_BORDER_BLUE], 0, -1);
							}
							x2 += span;
						}
						if (frame_ >= 18) {
							int sub_frame = frame_ - 18;
							Matrix m = new Matrix();
							// The stamp shrinks from 2.0 to 0.8 over frames 18 to 21; after that
							// the matrix is left unscaled.
							if (sub_frame <= 3) {
								float scale = Graph.Easing(2.0f, 0.8f, 3.0f, sub_frame, 80);
								m.SetScale(scale, scale);
							}
							g.PushMatrix(m);
							apdat_.DrawSebShine(g, bannerX + bannerWidth / 2, bannerY + bannerHeight, res2.seb[9], 0, sub_frame - 5);
							g.PopMatrix();
						}
					} else {
						// The clear mark fades in over 15 frames.
						int a1 = Graph.Easing(0, 255, 15, frame_, 0);
						g.SetRenderMode(1, a1, 255 - a1);
						apdat_.resField_.DrawSeb(g, bannerX + bannerWidth / 2, bannerY + bannerHeight, SebManager.TYPE_RANK_ADDITIONAL);
						g.SetRenderMode();
						if (frame_ >= 18) {
							int sub_frame = frame_ - 18;
							Matrix m = new Matrix();
							if (sub_frame <= 3) {
								float scale = Graph.Easing(2.0f, 0.8f, 3.0f, sub_frame, 80);
								m.SetScale(scale, scale);
							}
							g.PushMatrix(m);
							apdat_.DrawSebShine(g, bannerX + bannerWidth / 2, bannerY + bannerHeight, apdat_.resField_.seb[6], 0, sub_frame - 5);
							g.PopMatrix();
						}
					}
				}
				if (mode_ == MODE_RUNNING) {
					// While running, a black overlay on the banner fades out over 10 frames.
					int a1 = Graph.Easing(255, 0, 10, frame_);
					if (a1 > 0) {
						g.SetRenderMode(1, a1, 255 - a1);
						g.SetColor(00, 00, 00);
						g.FillRect(bannerX + 1, bannerY + 1, bannerWidth - 2, bannerHeight - 2);
						g.SetRenderMode();
					}
				}
				if (switch1_) {
					apdat_.resCom_.seb[SebManager.TYPE_ALERT].Frame();
					apdat_.resCom_.seb[SebManager.TYPE_ALERT].Draw(g, 203, bannerTop + 118, apdat_.resCom_.img);
				}
				GameView.AddTouch(TOUCH_OPTION_EXIT);
			} else if (type_ == TYPE_ACQUIRE_DECORATION) {
				if (!apdat_.IsTopForm(this)) {
					return;
				}
				apdat_.DrawWindow(g, 200, 198, 0, "勲章の授与式");
				apdat_.DrawBox(g, 13 * 2, 59 * 2, 212, 199);
				DecorationData a1 = decoration_;
				int sub_id = 4;
				ResourceManager res = resEvents_[sub_id];
				int bannerTop = 59 + 1;
				int bannerX = 15 * 2, bannerY = bannerTop + 2, bannerWidth = 107 * 2, bannerHeight = 17 * 2;
				g.DrawImage(offscreen_.Image, bannerX, bannerY, 0, 0, bannerWidth, bannerHeight);
				if (mode_ == MODE_CLOSING) {
					// The message is revealed 3 px per frame by a growing clip, capped at 105 px,
					// which is reached at frame 35.
					int anime_frame = frame_ * 3;
					if (anime_frame >= 105) {
						anime_frame = 105;
					}
					g.SetClip(13 * 2 + 2, 69 + 1, 93 * 2 - 4, anime_frame);
					String message = null;
					if (mode_ == MODE_CLOSING) {
						// The award shown is the rank after acquireRank_.
						message = "<co=60,100,200>" + a1.GetName(a1.acquireRank_ + 1) + "</co>を\n受賞しました!!";
					}
					if (message != null) {
						TextLayout.Draw(g, message, 13 * 2 + 2, 69 + 1, 93 * 2 - 4, 22 * 2, Graphics.GetColorOfRGB(37, 35, 206), ANCHOR_UP_LEFT, FontManager.TITLE_SIZE + 4);
					}
					g.ClearClip();
				}
				if (switch1_) {
					apdat_.resCom_.seb[SebManager.TYPE_ALERT].Frame();
					apdat_.resCom_.seb[SebManager.TYPE_ALERT].Draw(g, 203, bannerTop + 80, apdat_.resCom_.img);
				}
				// switch1_ chooses between the decorate and the decoration-list touch options.
				if (switch1_) {
					GameView.AddTouch(TOUCH_OPTION_DECORATE);
				} else {
					GameView.AddTouch(TOUCH_OPTION_DECOLIST);
				}
			} else {
				// Every other type is drawn by Draw6.
				Draw6(g);
			}
		}
    }
}
