/*
 * Draws one frame of the SubForm dialogs chosen by type_. These are the character detail and
 * selection dialogs, the member and pupil lists, and the airplane detail and selection dialogs;
 * every other type_ goes to _draw2a. Each branch first calls DrawWindow and takes its box
 * coordinates from the returned array, then draws the content and finally the footer commands.
 * Everything tappable is registered again each frame through GameView.AddTouch. The touch ids are
 * built from the row or command index so that code outside this method can tell which entry was
 * hit. The method reads selection state such as page_, scrollValue_, tabs_, scrollSelect_, focus_,
 * select2_ and mode_. Animation follows loopCounter_, frame2_ and frame3_, and frame2_ is advanced
 * here.
 */
namespace form {
	using Graphics = bririlin.unity.ui.Graphics;
	using Font = bririlin.unity.ui.Font;
	using JString = java.lang.JString;
	using JMath = java.lang.JMath;
	using ResourceManager = bririlin.unity.ui.ResourceManager;
	using Matrix = bririlin.unity.ui.Matrix;
	using Util = main.Util;
	using AppData = main.AppData;
	using AirplaneData = data.AirplaneData;
	using CharacterData = data.CharacterData;
	using ItemData = data.ItemData;
	using SpecialEffectData = data.SpecialEffectData;
	using TextLayout = bririlin.unity.ui.TextLayout;
	using TouchOption = bririlin.unity.surface.TouchOption;
	using GameView = surface.GameView;
	using Graph = bririlin.unity.graph.Graph;
	using Parts = game.Parts;
	using StringUtil = bririlin.unity.util.StringUtil;

	public partial class SubForm {
		/// <summary>
		/// Dispatches on type_ to one of three drawing layouts or to _draw2a. Touch areas exist
		/// only for the frame in which they are added, so any control skipped on a frame cannot be
		/// tapped on that frame.
		/// </summary>
		private void _draw2(Graphics g) {
			Font font = g.GetFont();
			// Character dialogs share one layout. The whole dialog is skipped for as long as
			// thState_ is non-zero.
			if (type_ == 15 || type_ == 44 || type_ == TYPE_CHARA_JOB || type_ == 16 || type_ == 17 || type_ == TYPE_MERCENARY_EXPIRED || type_ == TYPE_PUPIL_SELECT || type_ == TYPE_PUPIL_DELETE || type_ == TYPE_USE_TOOL_CHARA) {
				if (this.thState_ != 0) {
					return;
				}

				// The title starts with the default text and is replaced by the one if below that
				// matches type_. These conditions test different types, so their order does not
				// matter.
				string @string = "キャラクタの情報";
				if (type_ == 44) {
					@string = "操縦者の選択";
				}
				if (type_ == TYPE_CHARA_JOB) {
					@string = "転職者の選択";
				}
				if (type_ == 16) {
					@string = "傭兵の契約";
				}
				if (type_ == 17) {
					@string = "傭兵の解約";
				}
				if (type_ == TYPE_MERCENARY_EXPIRED) {
					@string = "傭兵の契約更新";
				}
				if (type_ == TYPE_PUPIL_SELECT) {
					@string = "どの弟子を呼び戻しますか？";
				}
				if (type_ == TYPE_PUPIL_DELETE) {
					@string = "どの弟子を削除しますか？";
				}
				if (type_ == TYPE_USE_TOOL_CHARA) {
					@string = "誰に使用しますか？";
				}
				// flag turns on the tool-use result view. In it, window flag 8 is added, the tab
				// scroll is hidden, the tab is forced to 0 or 1, stats are compared with list2_,
				// the item icon flies onto the character and the footer shows the outcome.
				bool flag = type_ == TYPE_USE_TOOL_CHARA && mode_ != 0;

				int windowFlags = 4;
				if (flag) {
					windowFlags |= 8;
				}

				// DrawWindow returns the layout array used for the rest of the method. Index 9
				// serves as the left x, 7 as the right x, 6 as the content top and 8 as the
				// bottom. page_ and list1_.Length give the current page and the page count.
				int[] array = this.DrawWindow(g, 222, 216, @string, 8, 0x18, 0x15, windowFlags, this.page_, list1_.Length);
				if (!flag) {
					this.DrawScroll(g, array, tabs_.Length, 1, 0, -1);
				}
				// num is the tab being shown: 0 is status with equipped skills, 1 is equipment, 2
				// is the skill table. For example, with flag set and a tab value of 2, num becomes
				// 0.
				int num = tabs_[scrollValue_];
				if (flag && num != 0 && num != 1) {
					num = 0;
				}
				data.Character chara = null;
				data.JobData jobData = null;
				int fee = 0;
				// Type 16 reads the character and its fee from the DataPack in ary1_. The other
				// types look the character up through list1_, where -1 means no character, so
				// chara stays null and the placeholders below are drawn.
				if (type_ == 16) {
					game.DataPack dataPack = (game.DataPack)ary1_.ElementAt(this.page_);
					chara = dataPack.GetChara();
					fee = dataPack.opt_[0];
				} else if (list1_[this.page_] != -1) {
					chara = apdat_.characters_[list1_[this.page_]];
				}
				if (chara != null) {
					jobData = chara.GetJob();
				}
				int left = array[9] + 10;
				int baseY = MyFormBase.GetBoxHeaderY(array[6]);
				baseY = MyFormBase.GetBoxHeaderY(array[6]);
				// The header row differs by tab: tab 0 shows the job icon and name, the character
				// name and the level, and the other tabs show a small figure with the name and a
				// suffix.
				if (num == 0) {
					if (jobData != null) {
						apdat_.resCom_.DrawSeb(g, (float)array[9], (float)(baseY - 3), TYPE_LVUP_TECHNOLOGY_LIST, jobData.icon_);
						g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString(jobData.name_, (float)(array[9] + 20), (float)baseY);
					}
					g.SetColor(30, 30, 30);
					// The dashed placeholder stands in when there is no character. The level label
					// is drawn anyway, but the level digits only when chara exists.
					g.DrawString((chara != null) ? chara.name_ : "--------", 122f, (float)baseY, 2);
					apdat_.resCom_.DrawSebAnchor(g, (float)(array[7] - 30), (float)(baseY + 4), 10, 0, 4);
					if (chara != null) {
						apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, (long)chara.level_, (float)(array[7] - 5), (float)baseY, 0, 4);
					}
				} else if (num == 1) {
					if (chara != null) {
						apdat_.DrawHuman(g, array[9] + 10, baseY + 14, 1, 2, chara, 0, 0, -1);
					}
					g.SetColor(30, 30, 30);
					g.DrawString(((chara != null) ? chara.name_ : string.Empty) + " 装備", 104f, (float)baseY, 2);
				} else {
					if (chara != null) {
						apdat_.DrawHuman(g, array[9] + 10, baseY + 14, 1, 2, chara, 0, 0, -1);
					}
					g.SetColor(30, 30, 30);
					g.DrawString(((chara != null) ? chara.name_ : string.Empty) + " 習得ｽｷﾙ", 104f, (float)baseY, 2);
				}
				// baseY is moved from the header line to the top of the content box. Only the
				// skill-table grid of tab 2 still reads it after this point.
				baseY = array[6] + 10;
				int drawX = left;
				int drawY = baseY;
				if (num == 0 || num == 1) {
					// int.MaxValue marks that no row is selected. The cursor arrow at the end is
					// drawn only after a selected row has replaced these values.
					int cursorX = 0x7fffffff;
					int cursorY = 0x7fffffff;
					g.PushFont(10);
					int boxX = array[9] + 10;
					int boxWidth = TYPE_NEW_FIELD;
					int boxY = array[6] + 10;
					int boxHeight = 38;
					// In the two pupil dialogs, when the character is missing or its id differs
					// from save_.ints[TYPE_TOWN], a framed and clipped background is drawn instead
					// of the hangar.
					if ((type_ == TYPE_PUPIL_SELECT || type_ == TYPE_PUPIL_DELETE) && (chara == null || chara.id_ != (int)apdat_.save_.ints[TYPE_TOWN])) {
						g.SetColor(TYPE_REPAIR_FINISH, 19, 21);
						g.DrawRect2((float)(boxX - 1), (float)(boxY - 1), (float)(boxWidth + 2), (float)(boxHeight + 2));
						g.SetClip((float)boxX, (float)boxY, (float)boxWidth, (float)boxHeight);
						// The background scrolls 15 pixels left per page. For example, page 2
						// draws it at boxX - 70, and the clip set above keeps it inside the box.
						apdat_.resGame_.DrawSeb(g, (float)(boxX - 40 - this.page_ * 15), (float)boxY, TYPE_IMPROVE_FINISH);
						g.ClearClip();
					} else {
						DrawHanger(g, boxX, boxY, boxWidth, boxHeight, boxY + boxHeight - 7, 1f, true);
					}
					// The figure is anchored 18 pixels left of the box's center and 1 pixel above
					// its bottom. The floating bubble and the tool animation later reuse this
					// point.
					int figureX = boxX + boxWidth / 2 - 18;
					int figureY = boxY + boxHeight - 1;
					if (chara != null) {
						// Badge frame: mercenaries get 2, and otherwise type 3 gets 0 and type 4
						// gets 1. The mercenary test runs first, so it wins over the type. The
						// badge is drawn at half scale in the box's top-right corner.
						int badgeFrame = -1;
						if (chara.IsMercenary()) {
							badgeFrame = 2;
						} else if (chara.type_ == 3) {
							badgeFrame = 0;
						} else if (chara.type_ == 4) {
							badgeFrame = 1;
						}
						if (badgeFrame != -1) {
							g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0f, 0f));
							apdat_.resGame_.DrawSebAnchor(g, (float)(boxX + boxWidth - 1 - 17), (float)boxY, 0xf, badgeFrame, 2);
							g.PopMatrix();
						}
						// The figure normally loops pose 2 on loopCounter_. In the tool-use view
						// with mode_ 1, from frame3_ 15 on it switches to pose 5 counted from 0.
						// For example, frame3_ 17 gives pose frame 2.
						int pose = 2;
						int poseFrame = loopCounter_;
						if (flag && mode_ == 1 && frame3_ >= 15) {
							pose = 5;
							poseFrame = frame3_ - 15;
						}
						// The figure is clipped to the box, and the clip is cleared right after so
						// that later drawing is not cut off.
						g.SetClip((float)boxX, (float)boxY, (float)boxWidth, (float)boxHeight);
						apdat_.DrawHuman(g, figureX, figureY, pose, apdat_.GetBodyFrame(pose, poseFrame), chara, 0, 0, -1);
						g.ClearClip();
						// Mercenaries get no energy display. The others show energy:max as
						// two-digit numbers plus a gauge whose width is run through Graph.Easing
						// against GetEnergyMax.
						if (!chara.IsMercenary()) {
							int gaugeX = boxX + 29;
							int gaugeWidth = boxX + boxWidth - 1 - gaugeX;
							gaugeWidth = Graph.Easing(2, gaugeWidth, 99, chara.GetEnergyMax(), 50);
							apdat_.DrawNumImage(g, TYPE_PUPIL_MANAGER, MyFormBase.Format(chara.energy_, 2) + ":" + MyFormBase.Format(chara.GetEnergyMax(), 2), (float)gaugeX, (float)(boxY + boxHeight - 14), 0f, 0);
							apdat_.DrawEnergyGauge(g, gaugeX, boxY + boxHeight - 1, gaugeWidth, chara.energy_, chara.GetEnergyMax(), 0, TYPE_ADVENTURE_RESULT);
						}
						if (apdat_.CheckFriend(chara.belongTeamId_)) {
							// x repeats every 20 frames because it is computed from loopCounter_ %
							// 20. It is passed as the last blend-mode argument, so the marker for
							// a friendly team pulses.
							int x = Util.Easing2(TYPE_DECORATION_INFO, 0, 0x14, loopCounter_ % 0x14, 0);
							g.PushBlendMode(1, 0xff, 0xff, 0xff, x);
							apdat_.resCom_.DrawSebAnchor(g, (float)(boxX + boxWidth - 1), (float)(boxY + boxHeight - 27), 99, 0, 4);
							g.PopBlendMode();
						}
						// frame2_ grows by one on every frame drawn while the character can change
						// job in type 15. The bubble shows only for the first 40 of those frames,
						// and nothing in this method resets frame2_.
						if (chara.CheckJobChange() && type_ == 15) {
							if (frame2_ < 40) {
								apdat_.DrawFukidashi(g, (float)figureX, (float)(figureY - 28), AppData.FUKIDASHI_JOBCHANGE, frame2_);
							}
							frame2_++;
						}

						if (chara.IsMercenary()) {
							// A mercenary's remaining sorties are drawn over the top-left corner
							// of the box.
							apdat_.DrawNumImage(g, 0x22, (long)chara.GetSortieRemain(), (float)(boxX - 2), (float)(boxY - 2), 0, 0);
						}
					}
					drawX = boxX + boxWidth + 8;
					drawY = boxY;
					// To the right of the box, the team label comes first. The team-name color
					// depends on chara.type_ 1 or 2, and otherwise on state_ 2; in any other case
					// the label color stays.
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString("所属ﾁｰﾑ", (float)drawX, (float)drawY);
					if (chara != null) {
						string belongTeamName = chara.GetBelongTeamName();
						if (chara.type_ == 1) {
							g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						} else if (chara.type_ == 2) {
							g.SetColor(30, 30, 30);
						} else if (chara.state_ == 2) {
							g.SetColor(0, 0, 255);
						}
						int teamNameX = drawX + 30 + 8;
						// The team name is laid out from teamNameX up to 5 pixels inside the
						// window's right edge.
						TextLayout.Draw(g, belongTeamName, (float)teamNameX, (float)drawY, (float)(array[7] - 5 - teamNameX), 10f, g.GetColor(), 0, 0x20);
					}
					// The sub statuses follow in rows 14 pixels apart, so the first one sits 14
					// pixels below the team line.
					for (int i = 0; i < data.Character.SUB_STATUS.Length; i++) {
						int statusId = data.Character.SUB_STATUS[i];
						drawY += 14;
						g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString(data.Character.STATUSNAME[statusId], (float)drawX, (float)drawY);
						if (chara != null) {
							g.SetColor(30, 30, 30);

							int status = chara.GetStatus(statusId);
							// In the tool-use view, list2_ holds the values each status is
							// compared with: a higher value is drawn in blue, a lower one in red.
							if (flag) {
								if (list2_[statusId] < status) {
									g.SetColor(0, 0, 255);
								} else if (status < list2_[statusId]) {
									g.SetColor(255, 0, 0);
								}
							}
							g.DrawString((long)status, (float)(array[7] - 10), (float)drawY, 4);
							// The change is printed in a smaller font after the value. For
							// example, 120 against a list2_ of 110 prints +10, and 105 against 110
							// prints -5, since the minus comes from the integer itself.
							if (flag && list2_[statusId] != status) {
								int diff = status - list2_[statusId];
								g.PushFont(8);
								g.DrawString(((diff > 0) ? "+" : string.Empty) + diff, (float)(array[7] - 10 + 1), (float)(drawY + 2));
								g.PopFont();
							}
							int gaugeX = drawX + 30 + 8;
							// The gauge is scaled against 500 and ends 18 pixels before the value
							// column.
							apdat_.DrawGauge(g, gaugeX, drawY, array[7] - 10 - 18 - gaugeX, chara.GetStatus(statusId), 500, 1, TYPE_LVUP_TECHNOLOGY_CONFIRM);
						}
					}
					g.SetColor(AppData.COLOR_RULED_LINE);
					// A ruled line separates the upper status area from the lists below it.
					g.FillRect((float)(array[9] + 10 - 1), (float)(boxY + boxHeight + 5), (float)(array[7] - array[9] - 20 + 2), 1f);
					// boxWidth is reused as the width of the lower-left list, and right marks that
					// list's right edge.
					boxWidth = TYPE_PAWN_SHOP;
					int listTop = boxY + boxHeight + 12;
					drawX = boxX;
					drawY = listTop;
					int right = boxX + boxWidth;
					if (num == 0) {
						apdat_.resCom_.DrawSeb(g, (float)(drawX - 1), (float)drawY, TYPE_PUPIL_SELECT_LIST, 0);
						drawY += 9;
						// rowCount defaults to 4 so that an empty frame of the same height is
						// still drawn when there is no character.
						int rowCount = 4;
						if (chara != null) {
							rowCount = chara.GetEquipSkillMax();
						}
						int rowHeight = 0x13;
						g.SetColor(0xf5, 0xf5, 0xf5);
						// Mercenaries get a darker list background, which matches the lack of
						// highlight and touch on their rows below.
						if (chara != null && chara.IsMercenary()) {
							g.SetColor(200, 200, 200);
						}
						// Every list frame is built the same way: a fill, an outer line rectangle
						// one pixel larger, and an inner ruled rectangle.
						g.FillRect((float)(drawX - 1), (float)(drawY - 2), (float)(right - drawX + 2), (float)(rowHeight * rowCount + 1));
						g.SetColor(AppData.COLOR_LINE);
						g.DrawRect2((float)(drawX - 2), (float)(drawY - 3), (float)(right - drawX + 4), (float)(rowHeight * rowCount + 3));
						g.SetColor(AppData.COLOR_RULED_LINE);
						g.DrawRect2((float)(drawX - 1), (float)(drawY - 2), (float)(right - drawX + 2), (float)(rowHeight * rowCount + 1));
						if (chara != null) {
							int equipSkillMax = chara.GetEquipSkillMax();
							for (int j = 0; j < equipSkillMax; j++) {
								int skillId = chara.equipSkill_[j];
								// Separator lines are drawn at the top of each row except the
								// first, so the frame border is never doubled.
								if (j > 0) {
									g.SetColor(AppData.COLOR_RULED_LINE);
									g.DrawLine((float)(drawX - 1 + 1), (float)(drawY - 2), (float)(right + 1 - 1), (float)(drawY - 2), 1f);
								}
								int textColor = AppData.COLOR_FONT_BLACK;
								// A row is highlighted only in types 15 and 44, for a
								// non-mercenary, while the list holds the focus (focus_ 0) and the
								// row matches scrollSelect_. The highlight also places the cursor
								// 6 pixels left of the row.
								if ((type_ == 15 || type_ == 44) && scrollSelect_ == j && !chara.IsMercenary() && focus_ == 0) {
									g.SetColor(AppData.COLOR_SELECT_BG);
									g.FillRect((float)drawX, (float)(drawY - 1), (float)(right - drawX), (float)(rowHeight - 2));
									textColor = AppData.COLOR_SELECT_TEXT;
									cursorX = drawX - 6;
									cursorY = drawY + 8;
								}
								if (!chara.IsMercenary() && (type_ == 15 || type_ == 44)) {
									// The touch id carries the row index in its low bits (0x150000
									// | j), so a tap can be mapped back to the equip slot.
									GameView.AddTouch(g, 3, drawX, drawY - 1, right - drawX, rowHeight - 2, 0x150000 | j, TouchOption.Create().Keys(new int[]
									{
								33554432
									}).ExtendValues(1441792));
								}
								if (skillId != -1) {
									data.SkillData skillData = apdat_.skillData_[skillId];
									// An equipped skill shows its icon and name, then the level at
									// 0.67 scale at the row's right end, using the skill's entry
									// in chara.skillLevel_.
									apdat_.resCom_.DrawSeb(g, (float)(drawX + 1), (float)((drawY + 1) - 1), TYPE_LOTTERY_SELECT, skillData.icon_);
									apdat_.DrawIcon(g, drawX + 1, drawY, skillData, -1, true);
									int nameX = drawX + 18;
									TextLayout.Draw(g, skillData.name_, (float)nameX, (float)(drawY + 1 + 1), (float)(right - nameX - 2), 10f, textColor, 0, 0x20);
									g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
									apdat_.resCom_.DrawSeb(g, (float)(right - 17), (float)(drawY + 10), 10, 0);
									apdat_.DrawSkillLevel(g, right - 1, (float)(drawY + 10 - 2.5f), skillData, chara.skillLevel_[skillData.id_], 4);
									g.PopMatrix();
								} else {
									// An empty slot shows the centered empty label, in gray when
									// the row is not selected and in the selection text color when
									// it is.
									if (textColor == AppData.COLOR_FONT_BLACK) {
										g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
									} else {
										g.SetColor(textColor);
									}
									g.DrawString("(空き)", (float)(drawX + (right - drawX) / 2), (float)(drawY + 1 + 1), 2);
								}
								drawY += rowHeight;
							}
						}
						// Characters of type 4 get three labeled counts left of midX and an
						// estimation column to its right.
						if (chara != null && chara.type_ == 4) {
							g.PushFont(10);
							int infoTop = drawY + 5;
							int midX = boxX + (right - boxX) / 2 - 3;
							int lineHeight = 12;
							drawY = infoTop;
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString("傭兵", (float)boxX, (float)drawY);
							g.SetColor(30, 30, 30);
							g.DrawText(chara.mercenaryCount_.ToString(), (float)(boxX + 20), (float)drawY, (float)(midX - (boxX + 20)), 4);
							drawY += lineHeight;
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString("手伝", (float)boxX, (float)drawY);
							g.SetColor(30, 30, 30);
							g.DrawText(chara.helperCount_.ToString(), (float)(boxX + 20), (float)drawY, (float)(midX - (boxX + 20)), 4);
							drawY += lineHeight;
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString("評価", (float)boxX, (float)drawY);
							int estimateRating = chara.GetEstimateRating();
							g.SetColor(30, 30, 30);
							// The rating is split into a whole part and a remainder, and the
							// remainder is padded to two digits with '0'.
							g.DrawText(estimateRating / TYPE_PAWN_SHOP + "." + MyFormBase.Format(estimateRating % TYPE_PAWN_SHOP, 2, '0'), (float)(boxX + 20), (float)drawY, (float)(midX - (boxX + 20)), 4);
							midX += 6;
							drawY = infoTop;
							// For each estimation entry, three icons are drawn with k <= i filled.
							// For example, entry 0 shows one filled icon and entry 2 shows three.
							for (int i = 0; i < chara.estimation_.Length; i++) {
								g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
								for (int k = 0; k < 3; k++) {
									apdat_.resCom_.DrawSeb(g, (float)(midX + k * 6), (float)drawY, TYPE_MEDAL_SHOP2, (k <= i) ? 1 : 0);
								}
								g.PopMatrix();
								g.SetColor(30, 30, 30);
								g.DrawText(chara.estimation_[i].ToString(), (float)(midX + 20), (float)drawY, (float)(right - (midX + 20)), 4);
								drawY += 12;
							}

							g.PopFont();
						}
					} else if (num == 1) {
						apdat_.resCom_.DrawSeb(g, (float)(drawX - 1), (float)drawY, TYPE_PUPIL_SELECT_LIST, 1);
						drawY += 9;
						int slotX = drawX + 18;
						// The equipment list is always sized for 4 rows, but the loop below walks
						// all of chara.equips_.
						int rowCount = 4;
						int rowHeight = 19;
						g.SetColor(0xf5, 0xf5, 0xf5);
						if (chara != null && chara.IsMercenary()) {
							g.SetColor(200, 200, 200);
						}
						g.FillRect((float)(drawX - 1), (float)(drawY - 2), (float)(right - drawX + 2), (float)(rowHeight * rowCount + 1));
						g.SetColor(AppData.COLOR_LINE);
						g.DrawRect2((float)(drawX - 2), (float)(drawY - 3), (float)(right - drawX + 4), (float)(rowHeight * rowCount + 3));
						g.SetColor(AppData.COLOR_RULED_LINE);
						g.DrawRect2((float)(drawX - 1), (float)(drawY - 2), (float)(right - drawX + 2), (float)(rowHeight * rowCount + 1));
						// The extra rectangle fences off the category column, which runs from the
						// list's left edge to slotX.
						g.DrawRect2((float)(drawX - 1), (float)(drawY - 2), (float)(slotX - (drawX - 1)), (float)(rowHeight * rowCount + 1));
						if (chara != null) {
							for (int l = 0; l < chara.equips_.Length; l++) {
								game.Item item = chara.equips_[l];
								if (l > 0) {
									g.SetColor(AppData.COLOR_RULED_LINE);
									g.DrawLine((float)(drawX - 1 + 1), (float)(drawY - 2), (float)(right + 1 - 1), (float)(drawY - 2), 1f);
								}
								g.PushFont(8);
								// EQUIP_TO_CATEGORY maps the slot index to an item category, whose
								// name fills the narrow left column in font 8.
								int category = data.Character.EQUIP_TO_CATEGORY[l];
								TextLayout.Draw(g, ItemData.CATEGORYNAMES[category], (float)drawX, (float)drawY, (float)(slotX - drawX - 1), (float)(rowHeight - 2), Graphics.GetColorOfRGB(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200), 0, 0x22);
								g.PopFont();
								int textColor = AppData.COLOR_FONT_BLACK;
								if ((type_ == 15 || type_ == 44) && scrollSelect_ == l && !chara.IsMercenary() && focus_ == 0) {
									g.SetColor(AppData.COLOR_SELECT_BG);
									g.FillRect((float)slotX, (float)(drawY - 1), (float)(right - slotX), (float)(rowHeight - 2));
									textColor = AppData.COLOR_SELECT_TEXT;
									cursorX = drawX - 6;
									cursorY = drawY + 8;
								}
								if (!chara.IsMercenary() && (type_ == 15 || type_ == 44)) {
									GameView.AddTouch(g, 3, slotX, drawY - 1, right - slotX, rowHeight - 2, 0x150000 | l, TouchOption.Create().Keys(new int[]
									{
								33554432
									}).ExtendValues(1441792));
								}
								int itemX = drawX + 20;
								// An item shows its icon and then its name in the space 16 pixels
								// further right. An empty slot shows the centered empty label.
								if (item != null) {
									apdat_.DrawIcon(g, itemX, drawY, item, false, true);
									itemX += 16;
									TextLayout.Draw(g, item.GetName(), (float)itemX, (float)(drawY + 1 + 1), (float)(right - itemX - 2), 10f, textColor, 0, 0x20);
								} else {
									if (textColor == AppData.COLOR_FONT_BLACK) {
										g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
									} else {
										g.SetColor(textColor);
									}
									g.DrawString("(空き)", (float)(itemX + (right - itemX) / 2), (float)(drawY + 1 + 1), 2);
								}
								drawY += rowHeight;
							}
						}
					}
					// The main statuses form a column to the right of the lower list. They use the
					// same list2_ coloring and +/- change as the sub statuses above.
					drawX = boxX + boxWidth + 10;
					drawY = listTop + 4;
					right = array[7] - 10;
					int statusRowHeight = 14;
					for (int i = 0; i < data.Character.MAIN_STATUS.Length; i++) {
						int statusId = data.Character.MAIN_STATUS[i];
						g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString(data.Character.STATUSNAME[statusId], (float)drawX, (float)(drawY + 1));

						if (chara != null) {
							int status = chara.GetStatus(statusId);
							g.SetColor(30, 30, 30);
							if (flag) {
								if (list2_[statusId] < status) {
									g.SetColor(0, 0, 255);
								} else if (status < list2_[statusId]) {
									g.SetColor(255, 0, 0);
								}
							}
							g.DrawString((long)status, (float)right, (float)(drawY + 1), 4);
							if (flag && list2_[statusId] != status) {
								int diff = status - list2_[statusId];
								g.PushFont(8);
								g.DrawString(((diff > 0) ? "+" : string.Empty) + diff, (float)(right + 1), (float)(drawY + 1 + 2));
								g.PopFont();
							}
							apdat_.DrawGauge(g, drawX + 24, drawY + 1, right - 18 - (drawX + 22), chara.GetStatus(statusId), 500, 0, TYPE_LVUP_TECHNOLOGY_CONFIRM);
						}
						drawY += statusRowHeight;
					}
					// The cursor is drawn after all rows so that it sits above the highlight
					// fills.
					if (cursorX != 0x7fffffff) {
						apdat_.resCom_.DrawSeb(g, (float)cursorX, (float)cursorY, 2);
					}

					// This pops the font pushed for tabs 0 and 1 near the start of the block.
					g.PopFont();
					if (flag) {
						// The used item flies from the footer's left end to a point 18 pixels
						// above the figure. The control point lies left of the start, so the path
						// bows outward.
						int startX = array[9] + 10 + 7;
						int startY = MyFormBase.GetBoxFooterY(array[8]) - 1 + 7;
						int endX = figureX;
						int endY = figureY - 18;
						int controlX = startX - TYPE_LOTTERY_SELECT;
						int controlY = startY + (endY - startY) / 3;
						int flyFrames = 10;
						if (frame3_ < flyFrames) {
							// For the first 10 frames of frame3_, Graph.Easing turns frame3_ into
							// the progress value that Graph.Bezier uses. The icon is centered by
							// subtracting 7 from each coordinate.
							int[] point = Graph.Bezier(startX, startY, controlX, controlY, endX, endY, Graph.Easing(0, 0x1000, flyFrames - 1, frame3_, -20), null);
							apdat_.DrawIcon(g, point[0] - 7, point[1] - 7, itemData_, false);
						}
						if (frame3_ >= flyFrames) {
							int effectFrame = frame3_ - flyFrames;
							// After the flight, one of two effects plays, chosen by whether
							// qlist1_ is empty. It plays until its frame count runs out.
							int effectId = (qlist1_.Length == 0) ? TYPE_USE_INVENTORY_SELECT : TYPE_INVENTORY_SELECT;
							if (effectFrame < apdat_.resCom_.seb[effectId].GetMaxFrame()) {
								apdat_.resCom_.DrawSeb(g, (float)endX, (float)endY, effectId, effectFrame);
							}
						}
					}
				} else if (num == 2) {
					// The skill table is a 3-column grid of 18-pixel rows, and each table group
					// gets 9 cells, that is 3 full rows.
					drawX = array[9] + 8;
					int span = 18;
					int columns = 3;
					int rowHeight = 18;
					if (chara != null) {
						int[][] skillTable = chara.GetSkillTable();
						for (int i = 0; i < skillTable.Length; i++) {
							// Each group starts at cell i * 9, so groups never share a row. For
							// example, group 1 starts at cell 9: row 3 (baseY + 54), column 0.
							int cell = i * span / 2;
							int groupMax = span / 2;
							int index = 0;
							// At most 9 skills of a group are drawn, even when the group holds
							// more.
							while (index < skillTable[i].Length && index < groupMax) {
								drawY = baseY + cell / columns * rowHeight;
								int[] evenlyDivisionArea = apdat_.GetEvenlyDivisionArea(array[9] + 5, array[7] - 5, 2, cell % columns, columns);
								int skillId = skillTable[i][index];
								data.SkillData skillData = apdat_.skillData_[skillId];
								int cellX = evenlyDivisionArea[0];
								int cellY = drawY - 2;
								int cellWidth = evenlyDivisionArea[1] - evenlyDivisionArea[0];
								int cellHeight = 0x11;
								AppData.FillGradientRect(g, cellX, cellY, cellWidth, cellHeight, 240, 240, 244, 0xe0, 0xe0, 0xe0, 0);
								g.SetColor(245, 245, 0xf8);
								g.FillRect((float)cellX, (float)cellY, (float)cellWidth, 1f);
								g.SetColor(0xe0, 0xe0, 0xe0);
								g.FillRect((float)cellX, (float)cellY, 1f, (float)cellHeight);
								g.SetColor(TYPE_BUILD_CONFIRM, TYPE_TECHNOLOGY_LVUP, 211);
								g.FillRect((float)(cellX + 1), (float)(cellY + cellHeight - 1), (float)(cellWidth - 1), 1f);
								g.FillRect((float)(cellX + cellWidth - 1), (float)cellY, 1f, (float)(cellHeight - 1));
								// The cell is outlined when the skill has a maximum level above 0
								// and is either of type 0 or currently equipped.
								if (chara.skillLevelMax_[skillId] > 0 && (skillData.GetSkillType() == 0 || chara.CheckEquipSkill(skillId))) {
									g.SetColor(TYPE_PAWN_SHOP, 255, 200);
									g.DrawRect2((float)(cellX - 1), (float)(cellY - 1), (float)(cellWidth + 2), (float)(cellHeight + 1));
								}
								int iconX = evenlyDivisionArea[0] + 3;
								int textLeft = iconX + 17;
								int textRight = evenlyDivisionArea[1] - 3;
								apdat_.resCom_.DrawSeb(g, (float)iconX, (float)(drawY - 1), TYPE_LOTTERY_SELECT, skillData.icon_);
								g.PushFont(10);
								// Three states: level 0 shows the unlearned text, a level below
								// the maximum shows the level number, and a level at the maximum
								// shows a marker instead.
								if (chara.skillLevel_[skillId] == 0) {
									g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
									g.DrawString("未習得", (float)(textLeft + (textRight - textLeft) / 2), (float)(drawY + 1), 2);
								} else if (chara.skillLevel_[skillId] < chara.skillLevelMax_[skillId]) {
									apdat_.resCom_.DrawSeb(g, (float)(textRight - 0x1a), (float)(drawY + 5), 10);
									apdat_.DrawSkillLevel(g, textRight, drawY + 1, skillData, chara.skillLevel_[skillId], 4);
								} else {
									apdat_.resCom_.DrawSebAnchor(g, (float)textRight, (float)(drawY + 4), 12, 0, 4);
								}
								g.PopFont();
								index++;
								cell++;
							}
						}
					}
				}
				// The footer row sits at the box's footer y and depends on flag or type_.
				drawY = MyFormBase.GetBoxFooterY(array[8]);
				g.SetColor(30, 30, 30);
				if (flag) {
					if (this.switch1_) {
						// The result text comes from qlist1_. An empty list means the tool had no
						// effect. Otherwise qlist1_[0][0] picks the message: -1 and -2 have their
						// own messages, and any other value uses the stat-up message.
						if (qlist1_.Length == 0) {
							g.DrawString("効果がありませんでした…", 120f, (float)drawY, 2);
						} else {
							int kind = qlist1_[0][0];
							int value = qlist1_[0][2];
							if (kind == -1) {
								g.DrawString2("気力が回復しました!!", 120f, (float)drawY, 2);
							} else if (kind == -2) {
								g.DrawString2("オーラが発生しました!!", 120f, (float)drawY, 2);
							} else {
								g.DrawString2("能力がアップしました!!", 120f, (float)drawY, 2);
							}
						}
						// Sprite 42 is advanced one frame and drawn near the window's corner. The
						// single-argument AddTouch registers a touch that is not given a rectangle
						// here.
						apdat_.resCom_.seb[42].Frame();
						apdat_.resCom_.seb[42].Draw(g, (float)(array[7] - 5), (float)(array[2] - 5), apdat_.resCom_.img);
						GameView.AddTouch(2);
					}
				} else if (type_ == 15 && arg1_ == 1) {
					string text;
					if (chara.type_ == 3) {
						text = "<0>のリーダー";
					} else if (chara.type_ == 4) {
						text = "<0>の弟子";
					} else {
						text = "<0>の傭兵";
					}
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString(MyFormBase.LT(text, apdat_.GetTeamName(null)), 120f, (float)drawY, 2);
				} else if (type_ == 16) {
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString("契約金", (float)array[9], (float)drawY);
					g.SetColor(30, 30, 30);
					// The fee turns red when CheckMoney rejects it. The command is then centered
					// between TYPE_ACQUIRE_DECORATION and the window's right edge.
					if (!apdat_.CheckMoney(fee)) {
						g.SetColor(0xff, 0, 0);
					}
					g.DrawString(MyFormBase.YEN(fee), 110f, (float)drawY, 4);
					drawX = TYPE_ACQUIRE_DECORATION;
					int[] rect = DrawCommand(g, "契約する", drawX + (array[7] - drawX) / 2, drawY, 2, true, 5, true);
					GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
				} else if (type_ == TYPE_MERCENARY_EXPIRED) {
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString("契約金", (float)array[9], (float)drawY);
					g.SetColor(30, 30, 30);
					// Renewal uses value1_ as the fee instead of the DataPack fee of type 16.
					if (!apdat_.CheckMoney((long)value1_)) {
						g.SetColor(0xff, 0, 0);
					}
					g.DrawString(MyFormBase.YEN((long)value1_), 110f, (float)drawY, 4);
					drawX = TYPE_ACQUIRE_DECORATION;
					int[] rect = DrawCommand(g, "更新する", drawX + (array[7] - drawX) / 2, drawY, 2, true, 5, true);
					GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
				} else if (type_ == 17) {
					// Cancelling a contract draws its command in red.
					int[] rect = DrawCommand(g, "解約する", TYPE_CARD_SELECT, drawY, 2, true, 10, true, Graphics.GetColorOfRGB(0xff, 0, 0));
					GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
				} else if (type_ == TYPE_PUPIL_SELECT) {
					// When the list entry equals save_.ints[TYPE_TOWN], a notice replaces the
					// command. An entry of -1 draws nothing in the footer.
					if (list1_[this.page_] == (int)apdat_.save_.ints[TYPE_TOWN]) {
						g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString("既に手元にいます", 120f, (float)drawY, 2);
					} else if (list1_[this.page_] != -1) {
						int[] rect = DrawCommand(g, "呼び戻す", TYPE_CARD_SELECT, drawY, 2, true, 10, true);
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
					}
				} else if (type_ == TYPE_PUPIL_DELETE) {
					int[] rect = DrawCommand(g, "登録を削除する", TYPE_CARD_SELECT, drawY, 2, true, 10, true, Graphics.GetColorOfRGB(0xff, 0, 0));
					GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
				} else if (type_ == TYPE_USE_TOOL_CHARA) {
					apdat_.DrawIcon(g, array[9] + 10, drawY - 1, itemData_, false);
					g.DrawString(itemData_.GetName(), (float)(array[9] + 10 + 20), (float)drawY);
					drawX = TYPE_ACQUIRE_DECORATION;
					int[] rect = DrawCommand(g, "使用する", drawX + (array[7] - drawX) / 2, drawY, 2, true, 5, true);
					GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
				} else if (type_ == TYPE_CHARA_JOB) {
					// Job change checks, in order: mercenaries cannot change job, -1 means no job
					// is available, and a level below the required one shows that level in red
					// markup. Only then is the command offered.
					int nextJobLevel = chara.GetNextJobLevel();
					g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
					if (chara.IsMercenary()) {
						g.DrawString("傭兵は転職出来ません", 120f, (float)drawY, 2);
					} else if (nextJobLevel == -1) {
						g.DrawString("転職可能な職業はありません", 120f, (float)drawY, 2);
					} else if (chara.level_ < nextJobLevel) {
						g.DrawString2("レベル <co=255,0,0>" + nextJobLevel + "</co> で転職可能", 120f, (float)drawY, 2);
					} else {
						g.SetColor(30, 30, 30);
						int[] rect = DrawCommand(g, "転職先を選ぶ", TYPE_CARD_SELECT, drawY, 2, true, 10, true);
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
					}
				} else if (num == 0 || num == 1) {
					if (type_ == 15) {
						drawX = TYPE_ACQUIRE_DECORATION;
						if (chara.IsMercenary()) {
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString2("あと <co=30,30,30>" + chara.GetSortieRemain() + "回</co>出撃可能です", 120f, (float)drawY, 2);
						} else {
							// Type 15 offers two commands in the left and right halves of the
							// window. Each is highlighted when select2_ matches and the commands
							// hold the focus (focus_ 1), and each touch id carries its index
							// (0xc0000 | i).
							for (int i = 0; i < 2; i++) {
								if (chara.IsMercenary()) {
									g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
								}
								int[] area = apdat_.GetEvenlyDivisionArea(array[9] + 10, array[7] - 10, 0, i, 2);
								int[] rect = DrawCommand(g, (i == 0) ? "スキルを成長" : "訓練する", area[2], drawY, 2, (select2_ == i && focus_ == 1), 5, select2_ == i && focus_ == 1);
								GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 0xc0000 | i, TouchOption.Create(2).ExtendValues(1441793));
							}
						}
					} else if (type_ == 44) {
						string label = "搭乗する";
						int[] rect;
						// A mercenary with no sorties left still gets the boarding command, but
						// drawn in red.
						if (chara.IsMercenary() && chara.GetSortieRemain() <= 0) {
							rect = DrawCommand(g, label, TYPE_CARD_SELECT, drawY, 2, focus_ == 1, 10, focus_ == 1, Graphics.GetColorOfRGB(0xff, 0, 0));
						} else {
							rect = DrawCommand(g, label, TYPE_CARD_SELECT, drawY, 2, focus_ == 1, 10, focus_ == 1);
						}
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 0, TouchOption.Create(2).ExtendValues(1441793));
					}
				} else if (num == 2) {
					if (chara.IsMercenary()) {
						g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
					}
					int[] rect = DrawCommand(g, "スキルを成長させる", TYPE_CARD_SELECT, drawY, 2, true, 10, true);
					GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
				}
			} else if (type_ == 18 || type_ == TYPE_RECRUIT_LIST || type_ == TYPE_PUPIL_SELECT_LIST || type_ == TYPE_PUPIL_DELETE_LIST) {
				string title = "メンバーの一覧";
				if (type_ == TYPE_RECRUIT_LIST) {
					title = "応募者の一覧";
				}
				if (type_ == TYPE_PUPIL_SELECT_LIST) {
					title = "弟子の一覧";
				}
				if (type_ == TYPE_PUPIL_DELETE_LIST) {
					title = "弟子の登録削除";
				}

				int windowHeight = TYPE_BUILD_FINISH;
				int rowCount = 6;
				// The pupil lists show 4 rows instead of 6, and the window shrinks by 19 pixels
				// per missing row. For example, (4 - 6) * 19 removes 38 pixels.
				if (type_ == TYPE_PUPIL_SELECT_LIST || type_ == TYPE_PUPIL_DELETE_LIST) {
					rowCount = 4;
					windowHeight += (rowCount - 6) * 19;
				}
				int[] window = DrawWindow(g, 222, windowHeight, title, 8, 0x18, 0x15, 4, page_, tabs_.Length);
				int left = window[9] + 10;
				int y = MyFormBase.GetBoxHeaderY(window[6]);
				// DrawCharaList draws the rows for the current tab from list1_.
				DrawCharaList(g, window, tabs_[page_], list1_, rowCount);
				y = MyFormBase.GetBoxFooterY(window[8]);
				// In the pupil list, selecting a -1 entry prompts the player to create a new
				// pupil.
				if (type_ == TYPE_PUPIL_SELECT_LIST && list1_[select_] == -1) {
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString("タッチして新弟子を作成します", 120f, (float)y, 2);
				} else if (tabs_[page_] == 1 || tabs_[page_] == 2) {
					data.Character chara;
					// The selected character comes from list1_ when it exists, and otherwise from
					// the DataPack in ary1_ at select_.
					if (list1_ != null) {
						chara = apdat_.characters_[list1_[select_]];
					} else {
						chara = ((game.DataPack)ary1_.ElementAt(select_)).GetChara();
					}
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString(chara.GetTypeName(), (float)(window[9] + 5), (float)y);
					g.SetColor(30, 30, 30);
					g.DrawString(chara.name_, (float)(window[9] + 5 + 42 + 5), (float)y);
					data.JobData jobData = chara.GetJob();
					apdat_.resCom_.DrawSeb(g, (float)(window[7] - 5 - TYPE_LOTTERY_SELECT), (float)(y - 3), TYPE_LVUP_TECHNOLOGY_LIST, jobData.icon_);
					int equipSkillMax = chara.GetEquipSkillMax();
					for (int j = 0; j < equipSkillMax; j++) {
						// Equipped skill icons are right-aligned 15 pixels apart. For example,
						// with 4 slots, slot 0 is at window[7] - 64 and slot 3 at window[7] - 19.
						int iconX = window[7] - 5 - 14 - 15 * (equipSkillMax - j - 1);
						int skillId = chara.equipSkill_[j];
						// An empty skill slot is drawn with a null SkillData at level 0.
						if (skillId == -1) {
							apdat_.DrawIcon(g, iconX, y - 1, (data.SkillData)null, 0, true);
						} else {
							apdat_.DrawIcon(g, iconX, y - 1, apdat_.skillData_[skillId], (int)chara.skillLevel_[skillId], true);
						}
					}
				} else {
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString("タッチで詳細を見ます", 120f, (float)y, 2);
				}
			} else if (type_ == 19 || type_ == 23 || type_ == 34 || type_ == TYPE_SALE_PLANE_SELECT || type_ == TYPE_BUY_PLANE_SELECT || type_ == TYPE_PAINT_PLANE || type_ == TYPE_COMPOSE_PLANE_SELECT || type_ == TYPE_LOST_PLANE) {
				string title = "飛行機の情報";
				if (type_ == 23) {
					title = "搭乗機の選択";
				}
				if (type_ == 34) {
					title = "どの機体をｶｽﾀﾏｲｽﾞしますか？";
				}
				if (type_ == TYPE_SALE_PLANE_SELECT) {
					title = "どの機体を売却しますか？";
				}
				if (type_ == TYPE_BUY_PLANE_SELECT) {
					title = "どの機体を購入しますか？";
				}
				if (type_ == TYPE_PAINT_PLANE) {
					title = "どの機体をペイントしますか？";
				}
				if (type_ == TYPE_COMPOSE_PLANE_SELECT) {
					title = "どの機体を合成しますか？";
				}
				if (type_ == TYPE_LOST_PLANE) {
					title = "機体回収の最終確認";
				}
				int tab = tabs_[scrollValue_];
				int[] window = DrawWindow(g, 230, 225, title, 8, 0x18, 0x15, 4, page_, list1_.Length);
				int drawX = window[9] + 10;
				int drawY = MyFormBase.GetBoxHeaderY(window[6]);
				// The tab scroll is offered only in mode_ 0 and when there is at least one entry.
				if (mode_ == 0 && list1_.Length > 0) {
					DrawScroll(g, window, tabs_.Length, 1, 0, -1);
				}
				game.Airplane airplane = null;
				// The buy dialog takes planes from ary1_. Elsewhere, list1_ entries below
				// TYPE_PAWN_SHOP index airplanes_, and the rest index salvageAirplanes_ at the
				// remainder.
				if (type_ == TYPE_BUY_PLANE_SELECT) {
					airplane = (game.Airplane)ary1_.ElementAt(this.page_);
				} else if (page_ < list1_.Length) {
					int planeIndex = list1_[this.page_];
					if (planeIndex < TYPE_PAWN_SHOP) {
						airplane = (game.Airplane)apdat_.airplanes_.ElementAt(planeIndex);
					} else {
						airplane = (game.Airplane)apdat_.salvageAirplanes_.ElementAt(planeIndex % TYPE_PAWN_SHOP);
					}
				}
				int[][] effects = null;
				// With no airplane, a resident character and a notice are drawn side by side,
				// centered on the window.
				if (airplane == null) {
					string message = "買い取れる機体がありません";
					int messageY = window[6] + window[11] / 2 - 6 - 8;
					int messageWidth = g.GetFont().StringWidth(message) + 20;
					apdat_.DrawResident(g, TYPE_CARD_SELECT - messageWidth / 2 + 8, messageY + 12, 1, 1, apdat_.characters_[12]);
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString(message, (float)(TYPE_CARD_SELECT - messageWidth / 2 + 20), (float)messageY);
				} else {
					int planeType = airplane.GetPlaneType();

					apdat_.resCom_.DrawSeb(g, (float)window[9], (float)(drawY - 1), TYPE_ADD_FLOOR, planeType);
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString(AirplaneData.TYPENAMES[planeType], (float)(window[9] + 18), (float)drawY);
					string name = airplane.GetName();
					// In the buy dialog, the name comes from the plane's data instead of the
					// instance.
					if (type_ == TYPE_BUY_PLANE_SELECT) {
						name = airplane.GetData().GetName();
					}
					g.SetColor(30, 30, 30);
					int nameX = window[9] + 18 + 36 + 10;
					int nameRight = window[7] - 40;
					// On tab 0 the name is tappable. While view_ reports that touch as active, the
					// name is drawn on the selection background.
					if (tab == 0 && this.view_.CheckTouch(3, 0)) {
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect((float)(nameX - 1), (float)(drawY - 1), (float)(nameRight - nameX + 2), 14f);
						g.SetColor(AppData.COLOR_SELECT_TEXT);
					}
					TextLayout.Draw(g, name, (float)nameX, (float)drawY, (float)(nameRight - nameX), 12f, g.GetColor(), 0, 2);
					if (tab == 0) {
						GameView.AddTouch(g, 3, nameX - 1, drawY - 1, nameRight - nameX + 2, 14, 0, TouchOption.Create(256).Keys(new int[]
						{
					268435456
						}).Margin(16, 16, 2, 8));
					}
					apdat_.resCom_.DrawSeb(g, (float)(window[7] - 30), (float)(drawY + 4), 10, 0);
					if (airplane != null) {
						apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, (long)airplane.level_, (float)window[7], (float)drawY, 0, 4);
					}
					drawY = window[6] + 10;
					int viewY = window[6] + 8;
					int viewHeight = 50;
					int viewX = window[9] + 8;
					int viewWidth = window[7] - TYPE_CARD_SELECT - viewX;
					bool listFocused = false;
					// The finally block sets drawAirplaneViewRenderPlane_ back to true even when
					// drawing a tab throws, so the next frame starts from the same state.
					try {
						if (tab == 0) {
							// Tab 0 narrows the plane view to leave room for a spec column on its
							// right.
							viewWidth = window[7] - TYPE_POWERUP_CHARA_PLAN - viewX;
							int rowHeight = 14;
							this.DrawAirplaneView(g, viewX, viewY, viewWidth, viewHeight, airplane, TYPE_PAWN_SHOP);
							int right = window[7] - 10;
							drawX = viewX + viewWidth + 10;
							drawY = viewY + 3;
							int gaugeX = drawX + 24;
							int gaugeWidth = window[7] - 10 - 18 - gaugeX;
							g.PushFont(10);
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString("耐久度", (float)drawX, (float)drawY);
							g.PushMatrix(Matrix.Scale(0.84f, 0.84f, 0f, 0f));
							// The durability gauge is drawn at 0.84 scale. Load capacity (speck 8)
							// is printed as a weight right-aligned at the window edge.
							apdat_.DrawDurabilityGauge(g, gaugeX + 10, drawY, window[7] - 10 - gaugeX - 10, airplane, true);
							g.PopMatrix();
							drawY += rowHeight;
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString("積載力", (float)drawX, (float)drawY);
							g.SetColor(30, 30, 30);
							g.DrawString(apdat_.GetWeight(airplane.GetSpeck(8)), (float)(window[7] - 10), (float)drawY, 4);
							drawY += rowHeight + 3;
							// The main spec gauges appear only in mode_ 0; mode 1 leaves that
							// space for the weapon rows.
							if (mode_ == 0) {
								for (int i = 0; i < AirplaneData.MAINSPECKS.Length; i++) {
									int speckId = AirplaneData.MAINSPECKS[i];
									g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);

									g.DrawString(AirplaneData.SPECKNAMES[speckId], (float)drawX, (float)drawY);
									apdat_.DrawStatusGauge(g, gaugeX, drawY + 1, gaugeWidth, airplane, speckId);
									g.SetColor(30, 30, 30);
									g.DrawString((long)airplane.GetSpeck(speckId), (float)(window[7] - 10), (float)drawY, 4);
									drawY += rowHeight;
								}
							}
							g.PushMatrix(Matrix.Scale(0.84f, 0.84f, 0f, 0f));
							for (int i = 0; i < AirplaneData.COMPATI_SPECKS.Length; i++) {
								int speckId = AirplaneData.COMPATI_SPECKS[i];
								// The compatibility specs share one row split evenly. Speck 6 gets
								// icon frame 0, and the others get frame 1.
								int[] area = apdat_.GetEvenlyDivisionArea(drawX, right, 5, i, AirplaneData.COMPATI_SPECKS.Length);
								apdat_.resCom_.DrawSeb(g, area[0], drawY - 1, TYPE_TEAM_INFO, (speckId == 6) ? 0 : 1);
								apdat_.resCom_.DrawSebAnchor(g, (float)area[1], (float)(drawY - 1), TYPE_FLOOR_BUILD, AirplaneData.GetCompatiFromValue(airplane.GetSpeck(speckId)), 4);
							}
							g.PopMatrix();
							g.PopFont();
							drawX = viewX;
							// The weapon list sits below the plane view and shows the three slots
							// of parts_[1].
							drawY = viewY + viewHeight + 5;
							right = viewX + viewWidth;
							int rowWidth = right - drawX;
							rowHeight = 20;
							if (mode_ == 1) {
								right = window[7] - 7;
								// In mode 1 the weapon rows reach the window edge; rowWidth keeps the
								// shorter width while the selected slot holds a part, which leaves
								// room for the bullet meter.
								if (airplane.parts_[1][scrollSelect_] == null) {
									rowWidth = right - drawX;
								}
							}
							g.SetColor(0xf5, 0xf5, 0xf5);
							g.FillRect((float)(drawX - 1), (float)(drawY - 2), (float)(right - drawX + 2), (float)(rowHeight * 3 + 1));
							g.SetColor(AppData.COLOR_LINE);
							g.DrawRect2((float)(drawX - 2), (float)(drawY - 3), (float)(right - drawX + 4), (float)(rowHeight * 3 + 3));
							g.SetColor(AppData.COLOR_RULED_LINE);
							g.DrawRect2((float)(drawX - 1), (float)(drawY - 2), (float)(right - drawX + 2), (float)(rowHeight * 3 + 1));
							int cursorX = 0x7fffffff;
							int cursorY = 0x7fffffff;
							// listFocused becomes true when the weapon list holds the focus or the
							// dialog is in mode 1; it is inverted later to decide the highlight of
							// the footer command.
							if (focus_ == 0 || mode_ == 1) {
								listFocused = true;
							}
							int listY = drawY;
							for (int i = 0; i < 3; i++) {
								Parts parts = airplane.parts_[1][i];
								if (i > 0) {
									g.SetColor(AppData.COLOR_RULED_LINE);
									g.DrawLine((float)(drawX - 1 + 1), (float)(drawY - 2), (float)(right + 1 - 1), (float)(drawY - 2), 1f);
								}
								int textColor = AppData.COLOR_FONT_BLACK;
								// A row is highlighted only when the plane is in state_ 0, the
								// dialog is not the buy dialog, and the list holds the focus.
								if (scrollSelect_ == i && airplane.state_ == 0 && type_ != TYPE_BUY_PLANE_SELECT && listFocused) {
									g.SetColor(AppData.COLOR_SELECT_BG);
									g.FillRect((float)drawX, (float)(drawY - 1), (float)rowWidth, (float)(rowHeight - 2));
									textColor = AppData.COLOR_SELECT_TEXT;
									cursorX = drawX - 6;
									cursorY = drawY + 8;
								}
								if (airplane.state_ == 0 && type_ != TYPE_BUY_PLANE_SELECT) {
									// In mode 1 a row holding a part gets touch margins, which
									// makes its hit area larger than the drawn row.
									if (mode_ == 0 || parts == null) {
										GameView.AddTouch(g, 3, drawX, drawY - 1, rowWidth, rowHeight - 2, 0x150000 | i, TouchOption.Create().Keys(new int[]
										{
									33554432
										}).ExtendValues(1441792));
									} else {
										GameView.AddTouch(g, 3, drawX, drawY - 1, rowWidth, rowHeight - 2, 0x150000 | i, TouchOption.Create().Keys(new int[]
										{
									33554432
										}).ExtendValues(1441792).Margin(10, 0, 10, 10));
									}
								}
								if (parts == null) {
									g.PushFont(10);
									if (textColor == AppData.COLOR_FONT_BLACK) {
										g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
									} else {
										g.SetColor(textColor);
									}
									g.DrawString("(空き)", (float)(drawX + rowWidth / 2), (float)(drawY + 3), 2);
									g.PopFont();
								} else {
									// The icon, name and an arms-bonus mark are drawn; the name
									// width stops 30 pixels before the row end.
									apdat_.DrawIconMagazine(g, drawX + 1, drawY, parts, true, true, true, airplane);
									if (airplane.IsArmsBonus(parts)) {
										apdat_.resCom_.DrawSeb(g, (float)(right - 2), (float)(drawY + 1), 0xd0, 0);
									}
									int x = drawX + 24;
									int y = drawY + 3;
									g.PushFont(10);
									g.SetColor(textColor);
									g.DrawText(parts.GetName(), (float)x, (float)y, (float)(right - x - 30), 0);
									g.PopFont();
									int speck = parts.GetSpeck(13);
									x = drawX + rowWidth - 13;
									// With special effects present, the count and shot number are
									// drawn near the top and the effect icons below them. Without
									// effects, the numbers move down 6 pixels to sit centered.
									if (parts.specialEffects_.Size() > 0) {
										g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
										apdat_.DrawNumImage(g, TYPE_LOGIN, (long)parts.GetSpeck(12), (float)x, (float)drawY, 0, 4);
										apdat_.DrawArmsShotNum(g, x, drawY, speck);
										g.PopMatrix();
										g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
										DrawSpecialEffect(g, drawX + rowWidth - 3, drawY + 9 - 2, parts, 4, parts.GetSpecialEffectSlot(), 1);
										g.PopMatrix();
									} else {
										g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
										apdat_.DrawNumImage(g, TYPE_LOGIN, (long)parts.GetSpeck(12), (float)x, (float)(drawY + 6), 0, 4);
										apdat_.DrawArmsShotNum(g, x, drawY + 6, speck);
										g.PopMatrix();
									}
									if (mode_ == 1) {
										int meterX = drawX;

										// The bullet meter starts 13 pixels right of the row's
										// width, inside the space left by the narrower row in mode
										// 1.
										meterX = drawX + rowWidth + 13;
										int meterWidth = 34;
										g.PushMatrix(Matrix.Scale(0.67f, 1f, 0f, 0f));
										apdat_.DrawBulletMeter(g, meterX, drawY + 5, parts.GetUseMax(), parts.GetSpeck(10), 1);
										g.PopMatrix();
										if (airplane.state_ == 0) {
											g.PushMatrix(Matrix.Scale(0.84f, 0.84f, 0f, 0f));
											if (parts.GetUseMax() > 0) {
												// The arrows shift by 1 pixel every 5 frames, since
												// loopCounter_ / 5 % 2 is 0 or 1. The left arrow
												// appears only above 0 uses, and the right one only
												// below GetSpeck(10).
												GameView.AddTouch(g, 0x1a, meterX - 2 - loopCounter_ / 5 % 2, drawY + 8, apdat_.resCom_.seb[0x2c], 0, 0x150000 | i, TouchOption.Create(4).Keys(new int[]
												{
											67108864
												}).Margin(-15, 0, 0, 0));
											}
											if (parts.GetUseMax() < parts.GetSpeck(10)) {
												GameView.AddTouch(g, 0x1b, meterX + meterWidth + 2 + loopCounter_ / 5 % 2, drawY + 8, apdat_.resCom_.seb[0x2c], 1, 0x150000 | i, TouchOption.Create(4).Keys(new int[]
												{
											134217728
												}));
											}
											g.PopMatrix();
										}
										g.PushFont(10);
										g.SetColor(30, 30, 30);
										// The carried weight is the unit weight times the uses.
										// For example, a speck 0 of 3 with 4 uses passes 12 to
										// GetWeight.
										g.DrawString(apdat_.GetWeight(parts.GetSpeck(0) * parts.GetUseMax()), (float)(right - 7), (float)y, 4);
										g.PopFont();
									}
								}
								drawY += rowHeight;
							}
							if (cursorX != 0x7fffffff) {
								apdat_.resCom_.DrawSeb(g, (float)cursorX, (float)cursorY, 2);
							}
							// The payload bar below the list is drawn at 0.67 scale and is given
							// the part in the selected slot.
							Parts selectedParts = airplane.parts_[1][scrollSelect_];
							g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
							apdat_.DrawPayload(g, null, drawX - 2, drawY + 2, right + 2, airplane.GetWeightParts(), airplane.GetWeightArms(), airplane.GetSpeck(8), selectedParts, selectedParts, true, 1, true);
							g.PopMatrix();
						} else if (tab == 1) {
							// Tab 1 lets the plane view fill the window width and shows the parts
							// grid over it, with the resistance grid below.
							viewWidth = window[7] - 8 - viewX;
							viewHeight = window[8] - 8 - viewY - TYPE_SKILL_SELECT;
							this.DrawAirplaneView(g, viewX, viewY, viewWidth, viewHeight, viewY + viewHeight - 10, airplane, true, window[7] - TYPE_CARD_SELECT - viewX, TYPE_PAWN_SHOP);
							drawX = window[9] + 6;
							drawY = viewY + viewHeight + 7;
							int partsCount = airplane.GetSpeck(10);
							int rowHeight = 17;
							// The grid is drawn in three passes: all backgrounds, then all lines,
							// then the icons and names, so that no background covers a
							// neighbouring line.
							for (int j = 0; j < partsCount; j++) {
								int[] area = apdat_.GetEvenlyDivisionArea(viewX + 1, viewX + viewWidth - 1, 0, j / 3, 2);
								// Slot j goes to column j / 3 and row j % 3. For example, slot 4
								// is in column 1 at viewY + 18.
								int slotY = viewY + 1 + j % 3 * rowHeight;
								g.SetColor(0, TYPE_CARD_SELECT, TYPE_PAWN_SHOP, TYPE_DECORATION_INFO);
								g.FillRect((float)area[0], (float)slotY, (float)(area[1] - area[0]), (float)rowHeight);
							}
							for (int j = 0; j < partsCount; j++) {
								int[] area = apdat_.GetEvenlyDivisionArea(viewX + 1, viewX + viewWidth - 1, 0, j / 3, 2);
								int slotY = viewY + 1 + j % 3 * rowHeight;
								float thickness = 0.8f;
								g.SetColor(0xff, 0xff, 0xff, TYPE_PAWN_SHOP);
								// Only the second column gets a left divider line; the first
								// column uses the view border.
								if (j / 3 == 1) {
									g.FillRect((float)area[0], (float)slotY, thickness, rowHeight - thickness);
								}
								g.FillRect((float)area[0], slotY + rowHeight - thickness, (float)(area[1] - area[0]), thickness);
							}
							for (int j = 0; j < partsCount; j++) {
								int[] area = apdat_.GetEvenlyDivisionArea(viewX + 1, viewX + viewWidth - 1, 0, j / 3, 2);
								int slotY = viewY + 1 + j % 3 * rowHeight;
								Parts parts = null;
								// Slots beyond parts_[0].Length stay empty even when GetSpeck(10)
								// counts them.
								if (airplane != null && j < airplane.parts_[0].Length) {
									parts = airplane.parts_[0][j];
								}
								if (parts != null) {
									apdat_.DrawIcon(g, area[0] + 1, slotY, parts, true, true, true, true, (game.Airplane)null);
									int x = area[0] + 18;
									int y = slotY + 3;
									g.PushFont(10);
									g.SetColor(0xf0, 0xff, 0xfa);
									g.DrawString(parts.GetName(), (float)x, (float)y);
									g.PopFont();
								}
							}
							drawY = viewY + viewHeight + 6;
							rowHeight = 0xf;
							g.PushFont(10);
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString("属性耐性", (float)(drawX + 5), (float)drawY);
							g.SetColor(30, 30, 30);
							g.DrawString2("<co=0,200,0>緑</co>:得意   <co=255,0,0>赤</co>:苦手", (float)(window[7] - 15), (float)drawY, 4);
							g.PopFont();
							drawY += 12;
							g.SetColor(AppData.COLOR_RULED_LINE);
							g.DrawLine((float)(window[9] + 10), (float)drawY, (float)(window[7] - 10), (float)drawY, 1f);
							drawY += 4;
							int gridY = drawY;
							// Each resistance gets a cell whose upper part shows a clipped image
							// and the spec icon, and whose lower part shows the value.
							for (int i = 0; i < AirplaneData.DEFSPECKSHOWS.Length; i++) {
								int speckId = AirplaneData.DEFSPECKSHOWS[i];
								int[] area = apdat_.GetEvenlyDivisionArea(window[9] + 10, window[7] - 10, 2, i, AirplaneData.DEFSPECKSHOWS.Length);
								int x = area[0];
								int y = gridY - 2;
								int cellWidth = area[1] - area[0];
								int cellHeight = 0x20;

								int dividerY = y + 18;

								g.SetColor(AppData.COLOR_LINE);
								g.DrawRect2((float)x, (float)y, (float)cellWidth, (float)cellHeight);
								g.SetColor(AppData.COLOR_RULED_LINE);
								g.FillRect((float)x, (float)y, 1f, (float)(cellHeight - 1));
								g.FillRect((float)x, (float)y, (float)(cellWidth - 1), 1f);
								g.FillRect((float)x, (float)(dividerY - 1), (float)cellWidth, 1f);
								g.SetClip((float)(x + 1), (float)(y + 1), (float)(cellWidth - 2), (float)(dividerY - y - 2));
								apdat_.resCom_.DrawSeb(g, (float)(x + 1), (float)(y + 1), TYPE_FIGHTER_STATUS_LIST);
								g.ClearClip();
								g.SetColor(0xe6, 0xe6, 0xe6);
								g.FillRect((float)(x + 1), (float)dividerY, (float)(cellWidth - 2), (float)(y + cellHeight - dividerY - 1));
								int icon = AirplaneData.SPECKICONS[speckId];
								if (icon != -1) {
									apdat_.resCom_.DrawSebAnchor(g, (float)(area[0] + (area[1] - area[0]) / 2), (float)gridY, TYPE_RECRUIT_LIST, icon, 2);
								}
								// A resistance is measured from TYPE_PAWN_SHOP: above it is drawn
								// green, below it red, and the absolute difference is printed.
								int resistance = airplane.GetSpeck(speckId) - TYPE_PAWN_SHOP;
								g.SetColor(30, 30, 30);
								if (resistance > 0) {
									g.SetColor(0, 0xc8, 0);
								} else if (resistance < 0) {
									g.SetColor(0xff, 0, 0);
								}
								g.DrawString((long)JMath.Abs(resistance), (float)(area[0] + (area[1] - area[0]) / 2), (float)(gridY + rowHeight + 2), 2);
							}
						} else if (tab == 2) {
							// Tab 2 lists special effects. rowCount starts at 7 and is combined
							// with effects.Length by AppData.ClampMin, and the result sizes the
							// scroll bar touch.
							int rowCount = 7;
							if (airplane != null) {
								effects = airplane.GetSpecialEffectRenderTable();
								rowCount = AppData.ClampMin(rowCount, effects.Length);
							}
							// The scroll bar touch runs down the window's right edge. Its options
							// hold the last row index, the 7 visible rows and an id.
							GameView.AddTouch(g, 0x11, window[7] - 14, window[6] + 4, 3, window[8] - window[6] - 7, 0x140000, TouchOption.Create(new int[] { rowCount - 1, 7, 0x130000 }));
							int cursorX = 0x7fffffff;
							int cursorY = 0x7fffffff;
							int rowHeight = 21;
							drawX = window[9] + 10;
							drawY = window[6] + 10;
							// effects is null only when airplane is null, which the branch above
							// has already ruled out.
							if (effects.Length == 0) {
								// The two-line hint is drawn when the plane has no effects at all.
								int messageY = window[6] + (window[11] - 28) / 2;
								g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
								g.DrawString("パーツを装着すると、", 120f, (float)messageY, 2);
								g.DrawString("効果が発生する事があります", 120f, (float)(messageY + 16), 2);
							}
							// Seven rows are drawn starting at the scroll offset, and rows past
							// the table are skipped.
							for (int j = 0; j < 7; j++) {
								// qlist1_[tab] holds the selected row in [0] and the scroll
								// offset in [1] for this tab.
								int index = qlist1_[tab][1] + j;
								if (index < rowCount) {
									if (index < effects.Length) {
										SpecialEffectData specialEffectData = null;
										int effectId = -1;
										int value = 0;
										if (index < effects.Length) {
											int[] entry = effects[index];
											effectId = entry[0];
											value = entry[1];

											specialEffectData = apdat_.specialEffectData_[effectId];
										}
										int textColor = AppData.COLOR_FONT_BLACK;
										// The selected row gets a background from 40 pixels in,
										// where the names start, and the cursor goes to its left.
										bool selected = index == qlist1_[tab][0];
										if (selected) {
											int left = drawX + 40;
											int right = window[7] - 20;
											g.SetColor(AppData.COLOR_SELECT_BG);
											g.FillRect((float)(left - 1), (float)(drawY - 1), (float)(right - left + 2), 14f);
											cursorX = drawX - 2;
											cursorY = drawY + 6;
											textColor = AppData.COLOR_SELECT_TEXT;
										}
										apdat_.DrawSpeicalEffectIcon(g, drawX, drawY - 1, effectId, 0x7fffffff, false);
										g.SetColor(textColor);
										g.DrawString((effectId == -1) ? string.Empty : apdat_.specialEffectData_[effectId].name_, (float)(drawX + 40), (float)drawY);
										// Only effects that pass Check(2) show a value column,
										// labeled and right-aligned near the window edge.
										if (specialEffectData != null && specialEffectData.Check(2)) {
											if (selected) {
												g.SetColor(textColor);
											} else {
												g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
											}

											g.DrawString("効果", (float)(window[7] - 50), (float)drawY, 4);

											// Style 36 is used unless the effect fails Check(4)
											// and the value is not negative, in which case it is
											// 35. A negative value is turned positive, and the
											// sign character for the chosen style is drawn in
											// front.
											int numStyle = 36;
											if (!specialEffectData.Check(4) && value >= 0) {
												numStyle = 35;
											}
											string sign = string.Empty;
											if (value < 0) {
												value = -value;
												if (numStyle == 36) {
													sign = ";";
												} else {
													sign = "=";
												}
											}
											apdat_.DrawNumImage(g, numStyle, sign, (long)JMath.Abs(value), string.Empty, (float)(window[7] - 20), (float)(drawY + 1), 0f, 4);
										}
										drawY += rowHeight;
									}
								}
							}
						}
					} finally {
						drawAirplaneViewRenderPlane_ = true;
					}
					// Tab 0 adds a strip above the footer with the plane's special effects and its
					// part icons.
					if (tab == 0) {
						g.SetColor(AppData.COLOR_RULED_LINE);
						g.DrawLine((float)(window[9] + 2), (float)(window[8] - 24), (float)(window[7] - 3), (float)(window[8] - 24), 1f);
						this.DrawSpecialEffect(g, window[9] + 5, window[8] - 20, airplane, 3, 2);
						if (airplane != null) {
							int partsCount = airplane.GetSpeck(10);
							int spacing = 17;
							// Part icons are right-aligned and packed tighter from 6 parts up. For
							// example, with 6 parts the spacing is 14 and the last icon is at
							// window[7] - 21.
							if (partsCount >= 6) {
								spacing = 14;
							}
							for (int i = 0; i < partsCount; i++) {
								int x = window[7] - 5 - (partsCount - 1) * spacing - 16 + i * spacing;
								apdat_.DrawIcon(g, x, window[8] - 20 - 1, airplane.parts_[0][i], true, true, true, true, (game.Airplane)null);
							}
						}
					}
					drawY = MyFormBase.GetBoxFooterY(window[8]);
					g.SetColor(0, 0, 0);
					// The inverted listFocused highlights the footer command only while the list does
					// not hold the focus.
					listFocused = !listFocused;
					if (type_ == TYPE_PAINT_PLANE) {
						// The colouring command is grayed when the plane data has colorPattern_ 0
						// or the plane is in state_ 1, but it is still drawn and registered.
						if (airplane.GetData().colorPattern_ == 0) {
							g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						}
						if (airplane.state_ == 1) {
							g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						}
						int[] rect = DrawCommand(g, "カラーリングを選ぶ", TYPE_CARD_SELECT, drawY, 2, listFocused, 10, listFocused);
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 1441793);
					} else if (type_ == 23) {
						data.Character pilot = null;
						// Each qlist2_ entry pairs a character index with a plane index. The loop
						// keeps the last entry matching this plane, and -1 in either field is
						// skipped.
						for (int j = 0; j < qlist2_.Length; j++) {
							if (qlist2_[j][0] != -1 && qlist2_[j][1] != -1 && airplane == apdat_.airplanes_.ElementAt(qlist2_[j][1])) {
								pilot = apdat_.characters_[qlist2_[j][0]];
							}
						}
						g.SetColor(0, 0, 0);
						// The board label is used when nobody or chara_ flies this plane;
						// otherwise the swap label is shown.
						int[] rect = DrawCommand(g, (pilot == chara_ || pilot == null) ? "搭乗する" : "乗機を交換する", TYPE_CARD_SELECT, drawY, 2, listFocused, 10, listFocused);
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 1441793);
					} else if (type_ == 34) {
						for (int partsCount = airplane.GetSpeck(10), i = 0; i < partsCount; i++) {
							// The part icons are drawn 17 pixels apart from the window's left
							// edge, and the next command is drawn to their right.
							int x = window[9] + i * 17;
							apdat_.DrawIcon(g, x, drawY - 2, airplane.parts_[0][i], true, true, true, true, (game.Airplane)null);
						}
						if (airplane.state_ == 1) {
							g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						}
						int[] rect = DrawCommand(g, "次へ進む", TYPE_PHOTO_BONUS, drawY, 2, listFocused, 10, listFocused);
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 1441793);
					} else if (type_ == TYPE_COMPOSE_PLANE_SELECT) {
						apdat_.resCom_.DrawSeb(g, (float)window[9], (float)(drawY + 1), TYPE_SALVAGE);
						int gaugeX = window[9] + 18;
						int gaugeRight = TYPE_ADVENTURE_PLAN;
						// The experience gauge is always drawn, but the numeric text appears only
						// when GetNextExp is not -1.
						apdat_.DrawExpGauge(g, gaugeX, drawY, gaugeRight - gaugeX, airplane.exp_, airplane.GetNextExp(), 0L);
						if (airplane.GetNextExp() != -1) {
							g.PushFont(10);
							g.SetColor(30, 30, 30);
							g.DrawString(string.Concat(new object[]
							{
						string.Empty,
						airplane.exp_,
						"/",
						airplane.GetNextExp()
							}), (float)(gaugeRight + 2), (float)(drawY + 1));
							g.PopFont();
						}
						g.SetColor(0, 0, 0);
						int[] rect = DrawCommand(g, "次へ進む", TYPE_MEDAL_SHOP2, drawY, 2, listFocused, 10, listFocused);
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 1441793);
					} else if (type_ == TYPE_BUY_PLANE_SELECT) {
						g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString("購入費", (float)(window[9] + 15), (float)drawY);
						long price = airplane.GetPrice();
						g.SetColor(30, 30, 30);
						// The price turns red when CheckMoney rejects it.
						if (!apdat_.CheckMoney(price)) {
							g.SetColor(0xff, 0, 0);
						}
						g.DrawString(MyFormBase.YEN(price), 145f, (float)drawY, 4);
						g.SetColor(0, 0, 0);
						int[] rect = DrawCommand(g, "購入する", TYPE_DIALOG_STAMINA, drawY, 2, listFocused, 5, listFocused);
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 1441793);
					} else if (type_ == TYPE_SALE_PLANE_SELECT) {
						// The sale footer shows the same resident character next to the purchase
						// price.
						apdat_.DrawResident(g, window[9] + 3, drawY + 13, 1, 1, apdat_.characters_[12]);
						g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString("買取額", (float)(window[9] + 15), (float)drawY);
						g.SetColor(30, 30, 30);
						g.DrawString(MyFormBase.YEN(airplane.GetPurchasePrice()), 145f, (float)drawY, 4);
						int[] rect = DrawCommand(g, "売却する", TYPE_DIALOG_STAMINA, drawY, 2, listFocused, 5, listFocused, Graphics.GetColorOfRGB(0xff, 0, 0));
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 1441793);
					} else if (tab == 0 || tab == 1) {
						// Tabs 0 and 1 offer actions only for a plane in state_ 0. Otherwise the
						// lost-plane dialog offers two recovery options, and the rest get a single
						// recovery command.
						if (airplane.state_ == 0) {
							if (tab == 0) {
								if (mode_ == 1) {
									g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
									// In mode 1 the footer shows a hint instead of commands.
									g.DrawString("使用回数を下げて重量を減らせます", 120f, (float)drawY, 2);
								} else {
									for (int i = 0; i < 2; i++) {
										int[] area = apdat_.GetEvenlyDivisionArea(window[9], window[7], 0, i, 2);
										string label = string.Empty;
										if (i == 0) {
											label = "機体修理";
											// The repair label switches to the cost form when
											// GetRepairCost is positive.
											if (airplane.GetRepairCost() > 0) {
												label = "で機体修理";
											}
										} else {
											label = "強化する";
										}
										int labelWidth = g.StringWidth(label);
										if (i == 0 && airplane.GetRepairCost() > 0) {
											// The width adds room for the cost icon and digits.
											// For example, a cost of 350 has 3 digits, adding 14 +
											// 24 + 2 = 40 pixels.
											labelWidth += 14 + Util.GetNumFigures(airplane.GetRepairCost()) * 8 + 2;
										}
										int labelX = area[2] - labelWidth / 2;
										// DrawCommand draws an empty button sized to the label
										// width, and the label and cost are drawn over it
										// afterwards.
										int[] evenlyDivisionArea = DrawCommand(g, string.Empty, labelX - 5, drawY, labelWidth + 10, 2, listFocused && select2_ == i, listFocused && select2_ == i);
										g.SetColor(0, 0, 0);
										if (listFocused && select2_ == i) {
											g.SetColor(AppData.COLOR_COMMAND_TEXT);
										}
										if (i == 0) {
											int repairCost = airplane.GetRepairCost();
											if (repairCost <= 0) {
												g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
											} else {
												apdat_.resCom_.DrawSeb(g, (float)labelX, (float)drawY, TYPE_CHOOSE_PARTS_SE);
												labelX += 14;
												// The cost uses style 38 when it does not exceed
												// save_.ints[15], and style 41 otherwise.
												apdat_.DrawNumImage(g, (repairCost <= (int)apdat_.save_.ints[15]) ? 38 : 41, (long)repairCost, (float)labelX, (float)drawY, 0, 0);
												labelX += Util.GetNumFigures(repairCost) * 8 + 2;
											}
										}
										g.DrawString(label, (float)labelX, (float)drawY);
										GameView.AddTouch(g, 2, evenlyDivisionArea[0], evenlyDivisionArea[1], evenlyDivisionArea[2], evenlyDivisionArea[3], 0xc0000 | i, TouchOption.Create().ExtendValues(1441793));
									}
								}
							} else {
								int splitX = window[7] - TYPE_LVUP_TECHNOLOGY_CONFIRM;
								// Tab 1 shows the payload bar left of splitX. The custom command
								// is grayed while apdat_.Check(1024L) is false.
								apdat_.DrawPayload(g, AirplaneData.SPECKNAMES[8], window[9], drawY, splitX - 5, airplane.GetWeightParts(), airplane.GetWeightArms(), airplane.GetSpeck(8), null, null, true, 1, false);
								if (!apdat_.Check(1024L)) {
									g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
								}
								int[] rect = DrawCommand(g, "機体のｶｽﾀﾑ", splitX + (window[7] - splitX) / 2, drawY, 2, listFocused, 5, listFocused);
								GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 1441793);
							}
						} else if (type_ == TYPE_LOST_PLANE) {
							for (int i = 0; i < 2; i++) {
								// The two recovery options split the window evenly, and select2_
								// picks the highlighted one.
								string label = (i == 0) ? "<pic=gold>お金で回収" : "<pic=medal>メダルで回収";
								int[] area = apdat_.GetEvenlyDivisionArea(window[9], window[7], 10, i, 2);
								g.SetColor(0, 0, 0);
								int[] rect = DrawCommand(g, label, area[2], drawY, 2, select2_ == i, 5, select2_ == i);
								GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 0xc0000 | i, TouchOption.Create().ExtendValues(1441793));
							}
						} else {
							g.SetColor(0, 0, 0);
							int[] rect = DrawCommand(g, "機体を回収する", TYPE_CARD_SELECT, drawY, 2, true, 10, true);
							GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 1441793);
						}
					} else if (tab == 2 && airplane != null && effects != null && qlist1_[tab][0] < effects.Length) {
						int[] entry = effects[qlist1_[tab][0]];
						g.SetColor(30, 30, 30);
						g.DrawString2(StringUtil.Replace(apdat_.specialEffectData_[entry[0]].explain_, JString.ValueOf(entry[1])), 120f, (float)drawY, 2);
					}
				}
			} else {
				// Every other type_ is drawn by _draw2a.
				this._draw2a(g);
			}
		}
	}
}
