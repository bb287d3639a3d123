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
		/// Draws one detail dialog chosen by type_: character detail dialogs, member and applicant
		/// lists, or airplane detail dialogs; any other type is passed on to _draw2a.
		/// </summary>
		private void _draw2(Graphics g) {
			Font font = g.GetFont();
			if (type_ == 15 || type_ == 44 || type_ == TYPE_CHARA_JOB || type_ == 16 || type_ == 17 || type_ == TYPE_MERCENARY_EXPIRED || type_ == TYPE_PUPIL_SELECT || type_ == TYPE_PUPIL_DELETE || type_ == TYPE_USE_TOOL_CHARA) {
				// A non-zero thState_ skips the whole character dialog for this frame.
				if (this.thState_ != 0) {
					return;
				}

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
				// flag marks the tool-use dialog once mode_ leaves 0; it then compares stats
				// against list2_ and plays the use animation.
				bool flag = type_ == TYPE_USE_TOOL_CHARA && mode_ != 0;

				int flag2 = 4;
				if (flag) {
					// Flag bit 8 is added to the window style only while the tool-use result is
					// being shown.
					flag2 |= 8;
				}

				int[] array = this.DrawWindow(g, 222, 216, @string, 8, 0x18, 0x15, flag2, this.page_, list1_.Length);
				if (!flag) {
					// The tab scroller is hidden while a tool is being used, so the tab cannot
					// change mid-animation.
					this.DrawScroll(g, array, tabs_.Length, 1, 0, -1);
				}
				int num = tabs_[scrollValue_];
				// During tool use only tabs 0 and 1 have a stats area to animate, so any other tab
				// is drawn as tab 0.
				if (flag && num != 0 && num != 1) {
					num = 0;
				}
				data.Character chara = null;
				data.JobData jobData = null;
				int num2 = 0;
				// Contract offers (type 16) hold a DataPack per page and take the fee from its
				// opt_[0]; the other types index characters_ through list1_, where -1 means an
				// empty slot and leaves chara null.
				if (type_ == 16) {
					game.DataPack dataPack = (game.DataPack)ary1_.ElementAt(this.page_);
					chara = dataPack.GetChara();
					num2 = dataPack.opt_[0];
				} else if (list1_[this.page_] != -1) {
					chara = apdat_.characters_[list1_[this.page_]];
				}
				if (chara != null) {
					jobData = chara.GetJob();
				}
				int num3 = array[9] + 10;
				int num4 = MyFormBase.GetBoxHeaderY(array[6]);
				num4 = MyFormBase.GetBoxHeaderY(array[6]);
				if (num == 0) {
					if (jobData != null) {
						apdat_.resCom_.DrawSeb(g, (float)array[9], (float)(num4 - 3), TYPE_LVUP_TECHNOLOGY_LIST, jobData.icon_);
						g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString(jobData.name_, (float)(array[9] + 20), (float)num4);
					}
					g.SetColor(30, 30, 30);
					// chara may be null for an empty slot, so every field read in this header is
					// guarded.
					g.DrawString((chara != null) ? chara.name_ : "--------", 122f, (float)num4, 2);
					apdat_.resCom_.DrawSebAnchor(g, (float)(array[7] - 30), (float)(num4 + 4), 10, 0, 4);
					if (chara != null) {
						apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, (long)chara.level_, (float)(array[7] - 5), (float)num4, 0, 4);
					}
				} else if (num == 1) {
					if (chara != null) {
						apdat_.DrawHuman(g, array[9] + 10, num4 + 14, 1, 2, chara, 0, 0, -1);
					}
					g.SetColor(30, 30, 30);
					g.DrawString(((chara != null) ? chara.name_ : string.Empty) + " 装備", 104f, (float)num4, 2);
				} else {
					if (chara != null) {
						apdat_.DrawHuman(g, array[9] + 10, num4 + 14, 1, 2, chara, 0, 0, -1);
					}
					g.SetColor(30, 30, 30);
					g.DrawString(((chara != null) ? chara.name_ : string.Empty) + " 習得ｽｷﾙ", 104f, (float)num4, 2);
				}
				num4 = array[6] + 10;
				int num5 = num3;
				int num6 = num4;
				if (num == 0 || num == 1) {
					// int.MaxValue marks that no selection cursor was placed; the cursor is drawn
					// after the lists only if a row replaced it.
					int num7 = 0x7fffffff;
					int num8 = 0x7fffffff;
					g.PushFont(10);
					int num9 = array[9] + 10;
					int num10 = TYPE_NEW_FIELD;
					int num11 = array[6] + 10;
					int num12 = 38;
					// Pupil dialogs draw a plain backdrop for anyone who is not the character id
					// stored in save_.ints[TYPE_TOWN]; that character gets the hangar backdrop
					// instead.
					if ((type_ == TYPE_PUPIL_SELECT || type_ == TYPE_PUPIL_DELETE) && (chara == null || chara.id_ != (int)apdat_.save_.ints[TYPE_TOWN])) {
						g.SetColor(TYPE_REPAIR_FINISH, 19, 21);
						g.DrawRect2((float)(num9 - 1), (float)(num11 - 1), (float)(num10 + 2), (float)(num12 + 2));
						g.SetClip((float)num9, (float)num11, (float)num10, (float)num12);
						// The backdrop is shifted 15 pixels left per page, so each page shows a
						// different part of it.
						apdat_.resGame_.DrawSeb(g, (float)(num9 - 40 - this.page_ * 15), (float)num11, TYPE_IMPROVE_FINISH);
						g.ClearClip();
					} else {
						DrawHanger(g, num9, num11, num10, num12, num11 + num12 - 7, 1f, true);
					}
					int num13 = num9 + num10 / 2 - 18;
					int num14 = num11 + num12 - 1;
					if (chara != null) {
						// Badge frame: 2 for a mercenary, 0 for type 3, 1 for type 4; any other
						// type gets no badge.
						int num15 = -1;
						if (chara.IsMercenary()) {
							num15 = 2;
						} else if (chara.type_ == 3) {
							num15 = 0;
						} else if (chara.type_ == 4) {
							num15 = 1;
						}
						if (num15 != -1) {
							// The badge is drawn at half scale, so its coordinates are given in
							// unscaled space.
							g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0f, 0f));
							apdat_.resGame_.DrawSebAnchor(g, (float)(num9 + num10 - 1 - 17), (float)num11, 0xf, num15, 2);
							g.PopMatrix();
						}
						int num16 = 2;
						int num17 = loopCounter_;
						// After the item has flown in (frame3_ >= 15), the figure switches to pose
						// 5 and restarts its frame count from 0.
						if (flag && mode_ == 1 && frame3_ >= 15) {
							num16 = 5;
							num17 = frame3_ - 15;
						}
						// The clip keeps the character sprite inside the portrait box.
						g.SetClip((float)num9, (float)num11, (float)num10, (float)num12);
						apdat_.DrawHuman(g, num13, num14, num16, apdat_.GetBodyFrame(num16, num17), chara, 0, 0, -1);
						g.ClearClip();
						if (!chara.IsMercenary()) {
							int num18 = num9 + 29;
							int num19 = num9 + num10 - 1 - num18;
							// The energy gauge width is eased between 2 and the available width
							// according to max energy over a 0..99 range, so a larger pool gives a
							// longer bar.
							num19 = Graph.Easing(2, num19, 99, chara.GetEnergyMax(), 50);
							apdat_.DrawNumImage(g, TYPE_PUPIL_MANAGER, MyFormBase.Format(chara.energy_, 2) + ":" + MyFormBase.Format(chara.GetEnergyMax(), 2), (float)num18, (float)(num11 + num12 - 14), 0f, 0);
							apdat_.DrawEnergyGauge(g, num18, num11 + num12 - 1, num19, chara.energy_, chara.GetEnergyMax(), 0, TYPE_ADVENTURE_RESULT);
						}
						if (apdat_.CheckFriend(chara.belongTeamId_)) {
							// The friend marker fades over a 20-frame cycle that follows
							// loopCounter_.
							int x = Util.Easing2(TYPE_DECORATION_INFO, 0, 0x14, loopCounter_ % 0x14, 0);
							g.PushBlendMode(1, 0xff, 0xff, 0xff, x);
							apdat_.resCom_.DrawSebAnchor(g, (float)(num9 + num10 - 1), (float)(num11 + num12 - 27), 99, 0, 4);
							g.PopBlendMode();
						}
						// frame2_ only advances while a job change is pending; the balloon shows
						// for the first 40 frames and then disappears.
						if (chara.CheckJobChange() && type_ == 15) {
							if (frame2_ < 40) {
								apdat_.DrawFukidashi(g, (float)num13, (float)(num14 - 28), AppData.FUKIDASHI_JOBCHANGE, frame2_);
							}
							frame2_++;
						}

						if (chara.IsMercenary()) {
							apdat_.DrawNumImage(g, 0x22, (long)chara.GetSortieRemain(), (float)(num9 - 2), (float)(num11 - 2), 0, 0);
						}
					}
					num5 = num9 + num10 + 8;
					num6 = num11;
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString("所属ﾁｰﾑ", (float)num5, (float)num6);
					if (chara != null) {
						string belongTeamName = chara.GetBelongTeamName();
						// The team name colour depends on type_ 1 or 2 and otherwise on state_ 2;
						// other cases keep the colour set before them.
						if (chara.type_ == 1) {
							g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						} else if (chara.type_ == 2) {
							g.SetColor(30, 30, 30);
						} else if (chara.state_ == 2) {
							g.SetColor(0, 0, 255);
						}
						int num20 = num5 + 30 + 8;
						TextLayout.Draw(g, belongTeamName, (float)num20, (float)num6, (float)(array[7] - 5 - num20), 10f, g.GetColor(), 0, 0x20);
					}
					for (int i = 0; i < data.Character.SUB_STATUS.Length; i++) {
						int num21 = data.Character.SUB_STATUS[i];
						num6 += 14;
						g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString(data.Character.STATUSNAME[num21], (float)num5, (float)num6);
						if (chara != null) {
							g.SetColor(30, 30, 30);

							int status = chara.GetStatus(num21);
							if (flag) {
								// While a tool is used, a stat higher than its value in list2_ is
								// drawn blue and a lower one red; the signed difference is printed
								// beside it.
								if (list2_[num21] < status) {
									g.SetColor(0, 0, 255);
								} else if (status < list2_[num21]) {
									g.SetColor(255, 0, 0);
								}
							}
							g.DrawString((long)status, (float)(array[7] - 10), (float)num6, 4);
							if (flag && list2_[num21] != status) {
								int num23 = status - list2_[num21];
								g.PushFont(8);
								g.DrawString(((num23 > 0) ? "+" : string.Empty) + num23, (float)(array[7] - 10 + 1), (float)(num6 + 2));
								g.PopFont();
							}
							int num24 = num5 + 30 + 8;
							// Status gauges are scaled against a fixed maximum of 500.
							apdat_.DrawGauge(g, num24, num6, array[7] - 10 - 18 - num24, chara.GetStatus(num21), 500, 1, TYPE_LVUP_TECHNOLOGY_CONFIRM);
						}
					}
					g.SetColor(AppData.COLOR_RULED_LINE);
					// The ruled line divides the portrait and status block from the lists below
					// it.
					g.FillRect((float)(array[9] + 10 - 1), (float)(num11 + num12 + 5), (float)(array[7] - array[9] - 20 + 2), 1f);
					num10 = TYPE_PAWN_SHOP;
					int num25 = num11 + num12 + 12;
					num5 = num9;
					num6 = num25;
					int num26 = num9 + num10;
					if (num == 0) {
						apdat_.resCom_.DrawSeb(g, (float)(num5 - 1), (float)num6, TYPE_PUPIL_SELECT_LIST, 0);
						num6 += 9;
						// With no character the box still reserves 4 rows so the layout keeps its
						// height.
						int num27 = 4;
						if (chara != null) {
							num27 = chara.GetEquipSkillMax();
						}
						int num28 = 0x13;
						g.SetColor(0xf5, 0xf5, 0xf5);
						if (chara != null && chara.IsMercenary()) {
							g.SetColor(200, 200, 200);
						}
						g.FillRect((float)(num5 - 1), (float)(num6 - 2), (float)(num26 - num5 + 2), (float)(num28 * num27 + 1));
						g.SetColor(AppData.COLOR_LINE);
						g.DrawRect2((float)(num5 - 2), (float)(num6 - 3), (float)(num26 - num5 + 4), (float)(num28 * num27 + 3));
						g.SetColor(AppData.COLOR_RULED_LINE);
						g.DrawRect2((float)(num5 - 1), (float)(num6 - 2), (float)(num26 - num5 + 2), (float)(num28 * num27 + 1));
						if (chara != null) {
							int equipSkillMax = chara.GetEquipSkillMax();
							for (int j = 0; j < equipSkillMax; j++) {
								// An equipSkill_ value of -1 is an empty slot and is drawn as
								// "(空き)".
								int num29 = chara.equipSkill_[j];
								if (j > 0) {
									g.SetColor(AppData.COLOR_RULED_LINE);
									g.DrawLine((float)(num5 - 1 + 1), (float)(num6 - 2), (float)(num26 + 1 - 1), (float)(num6 - 2), 1f);
								}
								int num30 = AppData.COLOR_FONT_BLACK;
								// Only types 15 and 44 allow a selectable, touchable row, and only
								// for non-mercenaries; focus_ 0 means the list holds the focus.
								if ((type_ == 15 || type_ == 44) && scrollSelect_ == j && !chara.IsMercenary() && focus_ == 0) {
									g.SetColor(AppData.COLOR_SELECT_BG);
									g.FillRect((float)num5, (float)(num6 - 1), (float)(num26 - num5), (float)(num28 - 2));
									num30 = AppData.COLOR_SELECT_TEXT;
									num7 = num5 - 6;
									num8 = num6 + 8;
								}
								if (!chara.IsMercenary() && (type_ == 15 || type_ == 44)) {
									// The touch id carries the row index in its low bits (0x150000
									// | j).
									GameView.AddTouch(g, 3, num5, num6 - 1, num26 - num5, num28 - 2, 0x150000 | j, TouchOption.Create().Keys(new int[]
									{
								33554432
									}).ExtendValues(1441792));
								}
								if (num29 != -1) {
									data.SkillData skillData = apdat_.skillData_[num29];
									apdat_.resCom_.DrawSeb(g, (float)(num5 + 1), (float)((num6 + 1) - 1), TYPE_LOTTERY_SELECT, skillData.icon_);
									apdat_.DrawIcon(g, num5 + 1, num6, skillData, -1, true);
									int num31 = num5 + 18;
									TextLayout.Draw(g, skillData.name_, (float)num31, (float)(num6 + 1 + 1), (float)(num26 - num31 - 2), 10f, num30, 0, 0x20);
									// The level badge is drawn at 0.67 scale, so the positions
									// given are in unscaled space.
									g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
									apdat_.resCom_.DrawSeb(g, (float)(num26 - 17), (float)(num6 + 10), 10, 0);
									apdat_.DrawSkillLevel(g, num26 - 1, (float)(num6 + 10 - 2.5f), skillData, chara.skillLevel_[skillData.id_], 4);
									g.PopMatrix();
								} else {
									if (num30 == AppData.COLOR_FONT_BLACK) {
										g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
									} else {
										g.SetColor(num30);
									}
									g.DrawString("(空き)", (float)(num5 + (num26 - num5) / 2), (float)(num6 + 1 + 1), 2);
								}
								num6 += num28;
							}
						}
						// Type 4 characters also show counts and a rating; the rating is stored
						// times TYPE_PAWN_SHOP and printed as whole.fraction with two digits.
						if (chara != null && chara.type_ == 4) {
							g.PushFont(10);
							int num32 = num6 + 5;
							int num33 = num9 + (num26 - num9) / 2 - 3;
							int num34 = 12;
							num6 = num32;
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString("傭兵", (float)num9, (float)num6);
							g.SetColor(30, 30, 30);
							g.DrawText(chara.mercenaryCount_.ToString(), (float)(num9 + 20), (float)num6, (float)(num33 - (num9 + 20)), 4);
							num6 += num34;
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString("手伝", (float)num9, (float)num6);
							g.SetColor(30, 30, 30);
							g.DrawText(chara.helperCount_.ToString(), (float)(num9 + 20), (float)num6, (float)(num33 - (num9 + 20)), 4);
							num6 += num34;
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString("評価", (float)num9, (float)num6);
							int estimateRating = chara.GetEstimateRating();
							g.SetColor(30, 30, 30);
							g.DrawText(estimateRating / TYPE_PAWN_SHOP + "." + MyFormBase.Format(estimateRating % TYPE_PAWN_SHOP, 2, '0'), (float)(num9 + 20), (float)num6, (float)(num33 - (num9 + 20)), 4);
							num33 += 6;
							num6 = num32;
							for (int i = 0; i < chara.estimation_.Length; i++) {
								g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
								// Row i lights i+1 of its three stars, so the rows read as one to
								// three stars.
								for (int k = 0; k < 3; k++) {
									apdat_.resCom_.DrawSeb(g, (float)(num33 + k * 6), (float)num6, TYPE_MEDAL_SHOP2, (k <= i) ? 1 : 0);
								}
								g.PopMatrix();
								g.SetColor(30, 30, 30);
								g.DrawText(chara.estimation_[i].ToString(), (float)(num33 + 20), (float)num6, (float)(num26 - (num33 + 20)), 4);
								num6 += 12;
							}

							g.PopFont();
						}
					} else if (num == 1) {
						apdat_.resCom_.DrawSeb(g, (float)(num5 - 1), (float)num6, TYPE_PUPIL_SELECT_LIST, 1);
						num6 += 9;
						int num35 = num5 + 18;
						int num36 = 4;
						int num37 = 19;
						g.SetColor(0xf5, 0xf5, 0xf5);
						if (chara != null && chara.IsMercenary()) {
							g.SetColor(200, 200, 200);
						}
						g.FillRect((float)(num5 - 1), (float)(num6 - 2), (float)(num26 - num5 + 2), (float)(num37 * num36 + 1));
						g.SetColor(AppData.COLOR_LINE);
						g.DrawRect2((float)(num5 - 2), (float)(num6 - 3), (float)(num26 - num5 + 4), (float)(num37 * num36 + 3));
						g.SetColor(AppData.COLOR_RULED_LINE);
						g.DrawRect2((float)(num5 - 1), (float)(num6 - 2), (float)(num26 - num5 + 2), (float)(num37 * num36 + 1));
						g.DrawRect2((float)(num5 - 1), (float)(num6 - 2), (float)(num35 - (num5 - 1)), (float)(num37 * num36 + 1));
						if (chara != null) {
							for (int l = 0; l < chara.equips_.Length; l++) {
								game.Item item = chara.equips_[l];
								if (l > 0) {
									g.SetColor(AppData.COLOR_RULED_LINE);
									g.DrawLine((float)(num5 - 1 + 1), (float)(num6 - 2), (float)(num26 + 1 - 1), (float)(num6 - 2), 1f);
								}
								g.PushFont(8);
								// EQUIP_TO_CATEGORY maps each equip slot to the item category
								// label shown beside it.
								int num38 = data.Character.EQUIP_TO_CATEGORY[l];
								TextLayout.Draw(g, ItemData.CATEGORYNAMES[num38], (float)num5, (float)num6, (float)(num35 - num5 - 1), (float)(num37 - 2), Graphics.GetColorOfRGB(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200), 0, 0x22);
								g.PopFont();
								int num39 = AppData.COLOR_FONT_BLACK;
								if ((type_ == 15 || type_ == 44) && scrollSelect_ == l && !chara.IsMercenary() && focus_ == 0) {
									g.SetColor(AppData.COLOR_SELECT_BG);
									g.FillRect((float)num35, (float)(num6 - 1), (float)(num26 - num35), (float)(num37 - 2));
									num39 = AppData.COLOR_SELECT_TEXT;
									num7 = num5 - 6;
									num8 = num6 + 8;
								}
								if (!chara.IsMercenary() && (type_ == 15 || type_ == 44)) {
									GameView.AddTouch(g, 3, num35, num6 - 1, num26 - num35, num37 - 2, 0x150000 | l, TouchOption.Create().Keys(new int[]
									{
								33554432
									}).ExtendValues(1441792));
								}
								int num40 = num5 + 20;
								if (item != null) {
									apdat_.DrawIcon(g, num40, num6, item, false, true);
									num40 += 16;
									TextLayout.Draw(g, item.GetName(), (float)num40, (float)(num6 + 1 + 1), (float)(num26 - num40 - 2), 10f, num39, 0, 0x20);
								} else {
									if (num39 == AppData.COLOR_FONT_BLACK) {
										g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
									} else {
										g.SetColor(num39);
									}
									g.DrawString("(空き)", (float)(num40 + (num26 - num40) / 2), (float)(num6 + 1 + 1), 2);
								}
								num6 += num37;
							}
						}
					}
					// The main stats column sits to the right of the list box and spans down to
					// the window edge.
					num5 = num9 + num10 + 10;
					num6 = num25 + 4;
					num26 = array[7] - 10;
					int num41 = 14;
					for (int i = 0; i < data.Character.MAIN_STATUS.Length; i++) {
						int num42 = data.Character.MAIN_STATUS[i];
						g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString(data.Character.STATUSNAME[num42], (float)num5, (float)(num6 + 1));

						if (chara != null) {
							int status = chara.GetStatus(num42);
							g.SetColor(30, 30, 30);
							if (flag) {
								if (list2_[num42] < status) {
									g.SetColor(0, 0, 255);
								} else if (status < list2_[num42]) {
									g.SetColor(255, 0, 0);
								}
							}
							g.DrawString((long)status, (float)num26, (float)(num6 + 1), 4);
							if (flag && list2_[num42] != status) {
								int num44 = status - list2_[num42];
								g.PushFont(8);
								g.DrawString(((num44 > 0) ? "+" : string.Empty) + num44, (float)(num26 + 1), (float)(num6 + 1 + 2));
								g.PopFont();
							}
							apdat_.DrawGauge(g, num5 + 24, num6 + 1, num26 - 18 - (num5 + 22), chara.GetStatus(num42), 500, 0, TYPE_LVUP_TECHNOLOGY_CONFIRM);
						}
						num6 += num41;
					}
					// The row cursor is drawn last, so it stays on top of the row highlight.
					if (num7 != 0x7fffffff) {
						apdat_.resCom_.DrawSeb(g, (float)num7, (float)num8, 2);
					}

					// This pops the font size 10 pushed before the portrait.
					g.PopFont();
					if (flag) {
						int num45 = array[9] + 10 + 7;
						int num46 = MyFormBase.GetBoxFooterY(array[8]) - 1 + 7;
						int num47 = num13;
						int num48 = num14 - 18;
						// The item flies along a Bezier curve from the footer icon to above the
						// character, bowing out to the left; the animation takes 10 frames.
						int num49 = num45 - TYPE_LOTTERY_SELECT;
						int num50 = num46 + (num48 - num46) / 3;
						int num51 = 10;
						if (frame3_ < num51) {
							int[] array2 = Graph.Bezier(num45, num46, num49, num50, num47, num48, Graph.Easing(0, 0x1000, num51 - 1, frame3_, -20), null);
							apdat_.DrawIcon(g, array2[0] - 7, array2[1] - 7, itemData_, false);
						}
						if (frame3_ >= num51) {
							int num52 = frame3_ - num51;
							// After landing, one of two effect animations plays; which one depends
							// on whether qlist1_ holds any results. It stops after its last frame.
							int num53 = (qlist1_.Length == 0) ? TYPE_USE_INVENTORY_SELECT : TYPE_INVENTORY_SELECT;
							if (num52 < apdat_.resCom_.seb[num53].GetMaxFrame()) {
								apdat_.resCom_.DrawSeb(g, (float)num47, (float)num48, num53, num52);
							}
						}
					}
				} else if (num == 2) {
					num5 = array[9] + 8;
					int num54 = 18;
					int num55 = 3;
					int num56 = 18;
					if (chara != null) {
						int[][] skillTable = chara.GetSkillTable();
						for (int i = 0; i < skillTable.Length; i++) {
							// Skills are laid out in 3 columns of 18-pixel rows; each skill-table
							// group starts at i*9 cells, so each group holds up to 9 entries.
							int num57 = i * num54 / 2;
							int num58 = num54 / 2;
							int num59 = 0;
							while (num59 < skillTable[i].Length && num59 < num58) {
								num6 = num4 + num57 / num55 * num56;
								int[] evenlyDivisionArea = apdat_.GetEvenlyDivisionArea(array[9] + 5, array[7] - 5, 2, num57 % num55, num55);
								int num60 = skillTable[i][num59];
								data.SkillData skillData2 = apdat_.skillData_[num60];
								int num61 = evenlyDivisionArea[0];
								int num62 = num6 - 2;
								int num63 = evenlyDivisionArea[1] - evenlyDivisionArea[0];
								int num64 = 0x11;
								AppData.FillGradientRect(g, num61, num62, num63, num64, 240, 240, 244, 0xe0, 0xe0, 0xe0, 0);
								g.SetColor(245, 245, 0xf8);
								g.FillRect((float)num61, (float)num62, (float)num63, 1f);
								g.SetColor(0xe0, 0xe0, 0xe0);
								g.FillRect((float)num61, (float)num62, 1f, (float)num64);
								g.SetColor(TYPE_BUILD_CONFIRM, TYPE_TECHNOLOGY_LVUP, 211);
								g.FillRect((float)(num61 + 1), (float)(num62 + num64 - 1), (float)(num63 - 1), 1f);
								g.FillRect((float)(num61 + num63 - 1), (float)num62, 1f, (float)(num64 - 1));
								// The highlight outline marks learned skills of type 0, or skills
								// that are currently equipped.
								if (chara.skillLevelMax_[num60] > 0 && (skillData2.GetSkillType() == 0 || chara.CheckEquipSkill(num60))) {
									g.SetColor(TYPE_PAWN_SHOP, 255, 200);
									g.DrawRect2((float)(num61 - 1), (float)(num62 - 1), (float)(num63 + 2), (float)(num64 + 1));
								}
								int num65 = evenlyDivisionArea[0] + 3;
								int num66 = num65 + 17;
								int num67 = evenlyDivisionArea[1] - 3;
								apdat_.resCom_.DrawSeb(g, (float)num65, (float)(num6 - 1), TYPE_LOTTERY_SELECT, skillData2.icon_);
								g.PushFont(10);
								// Level 0 is drawn as not learned; a level below the maximum shows
								// the number; the maximum level shows a badge instead.
								if (chara.skillLevel_[num60] == 0) {
									g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
									g.DrawString("未習得", (float)(num66 + (num67 - num66) / 2), (float)(num6 + 1), 2);
								} else if (chara.skillLevel_[num60] < chara.skillLevelMax_[num60]) {
									apdat_.resCom_.DrawSeb(g, (float)(num67 - 0x1a), (float)(num6 + 5), 10);
									apdat_.DrawSkillLevel(g, num67, num6 + 1, skillData2, chara.skillLevel_[num60], 4);
								} else {
									apdat_.resCom_.DrawSebAnchor(g, (float)num67, (float)(num6 + 4), 12, 0, 4);
								}
								g.PopFont();
								num59++;
								num57++;
							}
						}
					}
				}
				num6 = MyFormBase.GetBoxFooterY(array[8]);
				g.SetColor(30, 30, 30);
				if (flag) {
					// switch1_ marks that the tool result is ready. qlist1_[0][0] of -1 or -2
					// picks the energy or aura message; any other value is a stat gain.
					if (this.switch1_) {
						if (qlist1_.Length == 0) {
							g.DrawString("効果がありませんでした…", 120f, (float)num6, 2);
						} else {
							int num68 = qlist1_[0][0];
							int num69 = qlist1_[0][2];
							if (num68 == -1) {
								g.DrawString2("気力が回復しました!!", 120f, (float)num6, 2);
							} else if (num68 == -2) {
								g.DrawString2("オーラが発生しました!!", 120f, (float)num6, 2);
							} else {
								g.DrawString2("能力がアップしました!!", 120f, (float)num6, 2);
							}
						}
						apdat_.resCom_.seb[42].Frame();
						apdat_.resCom_.seb[42].Draw(g, (float)(array[7] - 5), (float)(array[2] - 5), apdat_.resCom_.img);
						// A full-screen touch lets any tap close the result.
						GameView.AddTouch(2);
					}
				} else if (type_ == 15 && arg1_ == 1) {
					string text;
					// arg1_ 1 shows which team the character belongs to instead of the action
					// buttons.
					if (chara.type_ == 3) {
						text = "<0>のリーダー";
					} else if (chara.type_ == 4) {
						text = "<0>の弟子";
					} else {
						text = "<0>の傭兵";
					}
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString(MyFormBase.LT(text, apdat_.GetTeamName(null)), 120f, (float)num6, 2);
				} else if (type_ == 16) {
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString("契約金", (float)array[9], (float)num6);
					g.SetColor(30, 30, 30);
					// The fee is drawn red when the player cannot afford it; the command itself
					// stays enabled.
					if (!apdat_.CheckMoney(num2)) {
						g.SetColor(0xff, 0, 0);
					}
					g.DrawString(MyFormBase.YEN(num2), 110f, (float)num6, 4);
					num5 = TYPE_ACQUIRE_DECORATION;
					int[] array3 = DrawCommand(g, "契約する", num5 + (array[7] - num5) / 2, num6, 2, true, 5, true);
					GameView.AddTouch(g, 2, array3[0], array3[1], array3[2], array3[3]);
				} else if (type_ == TYPE_MERCENARY_EXPIRED) {
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString("契約金", (float)array[9], (float)num6);
					g.SetColor(30, 30, 30);
					if (!apdat_.CheckMoney((long)value1_)) {
						g.SetColor(0xff, 0, 0);
					}
					g.DrawString(MyFormBase.YEN((long)value1_), 110f, (float)num6, 4);
					num5 = TYPE_ACQUIRE_DECORATION;
					int[] array4 = DrawCommand(g, "更新する", num5 + (array[7] - num5) / 2, num6, 2, true, 5, true);
					GameView.AddTouch(g, 2, array4[0], array4[1], array4[2], array4[3]);
				} else if (type_ == 17) {
					int[] array5 = DrawCommand(g, "解約する", TYPE_CARD_SELECT, num6, 2, true, 10, true, Graphics.GetColorOfRGB(0xff, 0, 0));
					GameView.AddTouch(g, 2, array5[0], array5[1], array5[2], array5[3]);
				} else if (type_ == TYPE_PUPIL_SELECT) {
					// A pupil whose id matches the one in save_.ints[TYPE_TOWN] is already
					// present, so no recall button is drawn.
					if (list1_[this.page_] == (int)apdat_.save_.ints[TYPE_TOWN]) {
						g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString("既に手元にいます", 120f, (float)num6, 2);
					} else if (list1_[this.page_] != -1) {
						int[] array6 = DrawCommand(g, "呼び戻す", TYPE_CARD_SELECT, num6, 2, true, 10, true);
						GameView.AddTouch(g, 2, array6[0], array6[1], array6[2], array6[3]);
					}
				} else if (type_ == TYPE_PUPIL_DELETE) {
					int[] array7 = DrawCommand(g, "登録を削除する", TYPE_CARD_SELECT, num6, 2, true, 10, true, Graphics.GetColorOfRGB(0xff, 0, 0));
					GameView.AddTouch(g, 2, array7[0], array7[1], array7[2], array7[3]);
				} else if (type_ == TYPE_USE_TOOL_CHARA) {
					apdat_.DrawIcon(g, array[9] + 10, num6 - 1, itemData_, false);
					g.DrawString(itemData_.GetName(), (float)(array[9] + 10 + 20), (float)num6);
					num5 = TYPE_ACQUIRE_DECORATION;
					int[] array8 = DrawCommand(g, "使用する", num5 + (array[7] - num5) / 2, num6, 2, true, 5, true);
					GameView.AddTouch(g, 2, array8[0], array8[1], array8[2], array8[3]);
				} else if (type_ == TYPE_CHARA_JOB) {
					int nextJobLevel = chara.GetNextJobLevel();
					g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
					if (chara.IsMercenary()) {
						g.DrawString("傭兵は転職出来ません", 120f, (float)num6, 2);
					} else if (nextJobLevel == -1) {
						g.DrawString("転職可能な職業はありません", 120f, (float)num6, 2);
					} else if (chara.level_ < nextJobLevel) {
						g.DrawString2("レベル <co=255,0,0>" + nextJobLevel + "</co> で転職可能", 120f, (float)num6, 2);
					} else {
						g.SetColor(30, 30, 30);
						int[] array9 = DrawCommand(g, "転職先を選ぶ", TYPE_CARD_SELECT, num6, 2, true, 10, true);
						GameView.AddTouch(g, 2, array9[0], array9[1], array9[2], array9[3]);
					}
				} else if (num == 0 || num == 1) {
					if (type_ == 15) {
						num5 = TYPE_ACQUIRE_DECORATION;
						if (chara.IsMercenary()) {
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString2("あと <co=30,30,30>" + chara.GetSortieRemain() + "回</co>出撃可能です", 120f, (float)num6, 2);
						} else {
							for (int i = 0; i < 2; i++) {
								if (chara.IsMercenary()) {
									g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
								}
								int[] evenlyDivisionArea2 = apdat_.GetEvenlyDivisionArea(array[9] + 10, array[7] - 10, 0, i, 2);
								// Each of the two buttons is highlighted only when select2_ points
								// to it and focus_ 1 places the focus on the button row.
								int[] array10 = DrawCommand(g, (i == 0) ? "スキルを成長" : "訓練する", evenlyDivisionArea2[2], num6, 2, (select2_ == i && focus_ == 1), 5, select2_ == i && focus_ == 1);
								GameView.AddTouch(g, 2, array10[0], array10[1], array10[2], array10[3], 0xc0000 | i, TouchOption.Create(2).ExtendValues(1441793));
							}
						}
					} else if (type_ == 44) {
						string text2 = "搭乗する";
						int[] array11;
						// Boarding stays available for a mercenary with no sorties left, but the
						// button is drawn red.
						if (chara.IsMercenary() && chara.GetSortieRemain() <= 0) {
							array11 = DrawCommand(g, text2, TYPE_CARD_SELECT, num6, 2, focus_ == 1, 10, focus_ == 1, Graphics.GetColorOfRGB(0xff, 0, 0));
						} else {
							array11 = DrawCommand(g, text2, TYPE_CARD_SELECT, num6, 2, focus_ == 1, 10, focus_ == 1);
						}
						GameView.AddTouch(g, 2, array11[0], array11[1], array11[2], array11[3], 0, TouchOption.Create(2).ExtendValues(1441793));
					}
				} else if (num == 2) {
					if (chara.IsMercenary()) {
						g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
					}
					int[] array12 = DrawCommand(g, "スキルを成長させる", TYPE_CARD_SELECT, num6, 2, true, 10, true);
					GameView.AddTouch(g, 2, array12[0], array12[1], array12[2], array12[3]);
				}
			} else if (type_ == 18 || type_ == TYPE_RECRUIT_LIST || type_ == TYPE_PUPIL_SELECT_LIST || type_ == TYPE_PUPIL_DELETE_LIST) {
				string string2 = "メンバーの一覧";
				if (type_ == TYPE_RECRUIT_LIST) {
					string2 = "応募者の一覧";
				}
				if (type_ == TYPE_PUPIL_SELECT_LIST) {
					string2 = "弟子の一覧";
				}
				if (type_ == TYPE_PUPIL_DELETE_LIST) {
					string2 = "弟子の登録削除";
				}

				int num70 = TYPE_BUILD_FINISH;
				int num71 = 6;
				// Pupil lists show 4 rows instead of 6; the window height shrinks by 19 pixels for
				// each row removed.
				if (type_ == TYPE_PUPIL_SELECT_LIST || type_ == TYPE_PUPIL_DELETE_LIST) {
					num71 = 4;
					num70 += (num71 - 6) * 19;
				}
				int[] array13 = DrawWindow(g, 222, num70, string2, 8, 0x18, 0x15, 4, page_, tabs_.Length);
				int num72 = array13[9] + 10;
				int num73 = MyFormBase.GetBoxHeaderY(array13[6]);
				DrawCharaList(g, array13, tabs_[page_], list1_, num71);
				num73 = MyFormBase.GetBoxFooterY(array13[8]);
				// A -1 entry in the pupil list is the "create new pupil" slot.
				if (type_ == TYPE_PUPIL_SELECT_LIST && list1_[select_] == -1) {
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString("タッチして新弟子を作成します", 120f, (float)num73, 2);
				} else if (tabs_[page_] == 1 || tabs_[page_] == 2) {
					data.Character chara2;
					// The selected character comes from list1_ when it is set, and otherwise from
					// the DataPack in ary1_.
					if (list1_ != null) {
						chara2 = apdat_.characters_[list1_[select_]];
					} else {
						chara2 = ((game.DataPack)ary1_.ElementAt(select_)).GetChara();
					}
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString(chara2.GetTypeName(), (float)(array13[9] + 5), (float)num73);
					g.SetColor(30, 30, 30);
					g.DrawString(chara2.name_, (float)(array13[9] + 5 + 42 + 5), (float)num73);
					data.JobData jobData2 = chara2.GetJob();
					apdat_.resCom_.DrawSeb(g, (float)(array13[7] - 5 - TYPE_LOTTERY_SELECT), (float)(num73 - 3), TYPE_LVUP_TECHNOLOGY_LIST, jobData2.icon_);
					int equipSkillMax2 = chara2.GetEquipSkillMax();
					for (int j = 0; j < equipSkillMax2; j++) {
						// Skill icons are right-aligned 15 pixels apart, so the last slot sits at
						// the right edge.
						int num74 = array13[7] - 5 - 14 - 15 * (equipSkillMax2 - j - 1);
						int num75 = chara2.equipSkill_[j];
						if (num75 == -1) {
							apdat_.DrawIcon(g, num74, num73 - 1, (data.SkillData)null, 0, true);
						} else {
							apdat_.DrawIcon(g, num74, num73 - 1, apdat_.skillData_[num75], (int)chara2.skillLevel_[num75], true);
						}
					}
				} else {
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString("タッチで詳細を見ます", 120f, (float)num73, 2);
				}
			} else if (type_ == 19 || type_ == 23 || type_ == 34 || type_ == TYPE_SALE_PLANE_SELECT || type_ == TYPE_BUY_PLANE_SELECT || type_ == TYPE_PAINT_PLANE || type_ == TYPE_COMPOSE_PLANE_SELECT || type_ == TYPE_LOST_PLANE) {
				string string3 = "飛行機の情報";
				if (type_ == 23) {
					string3 = "搭乗機の選択";
				}
				if (type_ == 34) {
					string3 = "どの機体をｶｽﾀﾏｲｽﾞしますか？";
				}
				if (type_ == TYPE_SALE_PLANE_SELECT) {
					string3 = "どの機体を売却しますか？";
				}
				if (type_ == TYPE_BUY_PLANE_SELECT) {
					string3 = "どの機体を購入しますか？";
				}
				if (type_ == TYPE_PAINT_PLANE) {
					string3 = "どの機体をペイントしますか？";
				}
				if (type_ == TYPE_COMPOSE_PLANE_SELECT) {
					string3 = "どの機体を合成しますか？";
				}
				if (type_ == TYPE_LOST_PLANE) {
					string3 = "機体回収の最終確認";
				}
				int num76 = tabs_[scrollValue_];
				int[] array14 = DrawWindow(g, 230, 225, string3, 8, 0x18, 0x15, 4, page_, list1_.Length);
				int num77 = array14[9] + 10;
				int num78 = MyFormBase.GetBoxHeaderY(array14[6]);
				if (mode_ == 0 && list1_.Length > 0) {
					DrawScroll(g, array14, tabs_.Length, 1, 0, -1);
				}
				game.Airplane airplane = null;
				if (type_ == TYPE_BUY_PLANE_SELECT) {
					// Buy lists read the plane from ary1_. Elsewhere, indices of TYPE_PAWN_SHOP or
					// more refer to salvageAirplanes_, taken modulo that value.
					airplane = (game.Airplane)ary1_.ElementAt(this.page_);
				} else if (page_ < list1_.Length) {
					int num79 = list1_[this.page_];
					if (num79 < TYPE_PAWN_SHOP) {
						airplane = (game.Airplane)apdat_.airplanes_.ElementAt(num79);
					} else {
						airplane = (game.Airplane)apdat_.salvageAirplanes_.ElementAt(num79 % TYPE_PAWN_SHOP);
					}
				}
				int[][] array15 = null;
				// With no plane, a clerk figure and an empty-list message are drawn instead of the
				// details.
				if (airplane == null) {
					string text3 = "買い取れる機体がありません";
					int num80 = array14[6] + array14[11] / 2 - 6 - 8;
					int num81 = g.GetFont().StringWidth(text3) + 20;
					apdat_.DrawResident(g, TYPE_CARD_SELECT - num81 / 2 + 8, num80 + 12, 1, 1, apdat_.characters_[12]);
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString(text3, (float)(TYPE_CARD_SELECT - num81 / 2 + 20), (float)num80);
				} else {
					int num82 = airplane.GetPlaneType();

					apdat_.resCom_.DrawSeb(g, (float)array14[9], (float)(num78 - 1), TYPE_ADD_FLOOR, num82);
					g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
					g.DrawString(AirplaneData.TYPENAMES[num82], (float)(array14[9] + 18), (float)num78);
					string text4 = airplane.GetName();
					if (type_ == TYPE_BUY_PLANE_SELECT) {
						text4 = airplane.GetData().GetName();
					}
					g.SetColor(30, 30, 30);
					int num83 = array14[9] + 18 + 36 + 10;
					int num84 = array14[7] - 40;
					// The name field lights while touched on the spec tab and is a tap target only
					// there.
					if (num76 == 0 && this.view_.CheckTouch(3, 0)) {
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect((float)(num83 - 1), (float)(num78 - 1), (float)(num84 - num83 + 2), 14f);
						g.SetColor(AppData.COLOR_SELECT_TEXT);
					}
					TextLayout.Draw(g, text4, (float)num83, (float)num78, (float)(num84 - num83), 12f, g.GetColor(), 0, 2);
					if (num76 == 0) {
						GameView.AddTouch(g, 3, num83 - 1, num78 - 1, num84 - num83 + 2, 14, 0, TouchOption.Create(256).Keys(new int[]
						{
					268435456
						}).Margin(16, 16, 2, 8));
					}
					apdat_.resCom_.DrawSeb(g, (float)(array14[7] - 30), (float)(num78 + 4), 10, 0);
					if (airplane != null) {
						apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, (long)airplane.level_, (float)array14[7], (float)num78, 0, 4);
					}
					num78 = array14[6] + 10;
					int num85 = array14[6] + 8;
					int num86 = 50;
					int num87 = array14[9] + 8;
					int num88 = array14[7] - TYPE_CARD_SELECT - num87;
					bool flag2 = false;
					// The finally block always sets drawAirplaneViewRenderPlane_ back to true,
					// even if drawing throws partway through.
					try {
						if (num76 == 0) {
							num88 = array14[7] - TYPE_POWERUP_CHARA_PLAN - num87;
							int num89 = 14;
							this.DrawAirplaneView(g, num87, num85, num88, num86, airplane, TYPE_PAWN_SHOP);
							int num90 = array14[7] - 10;
							num77 = num87 + num88 + 10;
							num78 = num85 + 3;
							int num91 = num77 + 24;
							int num92 = array14[7] - 10 - 18 - num91;
							g.PushFont(10);
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString("耐久度", (float)num77, (float)num78);
							g.PushMatrix(Matrix.Scale(0.84f, 0.84f, 0f, 0f));
							apdat_.DrawDurabilityGauge(g, num91 + 10, num78, array14[7] - 10 - num91 - 10, airplane, true);
							g.PopMatrix();
							num78 += num89;
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString("積載力", (float)num77, (float)num78);
							g.SetColor(30, 30, 30);
							g.DrawString(apdat_.GetWeight(airplane.GetSpeck(8)), (float)(array14[7] - 10), (float)num78, 4);
							num78 += num89 + 3;
							if (mode_ == 0) {
								for (int i = 0; i < AirplaneData.MAINSPECKS.Length; i++) {
									int num93 = AirplaneData.MAINSPECKS[i];
									g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);

									g.DrawString(AirplaneData.SPECKNAMES[num93], (float)num77, (float)num78);
									apdat_.DrawStatusGauge(g, num91, num78 + 1, num92, airplane, num93);
									g.SetColor(30, 30, 30);
									g.DrawString((long)airplane.GetSpeck(num93), (float)(array14[7] - 10), (float)num78, 4);
									num78 += num89;
								}
							}
							g.PushMatrix(Matrix.Scale(0.84f, 0.84f, 0f, 0f));
							// The compatibility icons use frame 0 for spec 6 and frame 1 for the
							// others; each value is converted into a grade.
							for (int i = 0; i < AirplaneData.COMPATI_SPECKS.Length; i++) {
								int num94 = AirplaneData.COMPATI_SPECKS[i];
								int[] evenlyDivisionArea3 = apdat_.GetEvenlyDivisionArea(num77, num90, 5, i, AirplaneData.COMPATI_SPECKS.Length);
								apdat_.resCom_.DrawSeb(g, evenlyDivisionArea3[0], num78 - 1, TYPE_TEAM_INFO, (num94 == 6) ? 0 : 1);
								apdat_.resCom_.DrawSebAnchor(g, (float)evenlyDivisionArea3[1], (float)(num78 - 1), TYPE_FLOOR_BUILD, AirplaneData.GetCompatiFromValue(airplane.GetSpeck(num94)), 4);
							}
							g.PopMatrix();
							g.PopFont();
							num77 = num87;
							num78 = num85 + num86 + 5;
							num90 = num87 + num88;
							int num95 = num90 - num77;
							num89 = 20;
							if (mode_ == 1) {
								num90 = array14[7] - 7;
								// In mode 1 the weapon rows reach the window edge; num95 keeps the
								// shorter width while the selected slot holds a part, which leaves
								// room for the bullet meter.
								if (airplane.parts_[1][scrollSelect_] == null) {
									num95 = num90 - num77;
								}
							}
							g.SetColor(0xf5, 0xf5, 0xf5);
							g.FillRect((float)(num77 - 1), (float)(num78 - 2), (float)(num90 - num77 + 2), (float)(num89 * 3 + 1));
							g.SetColor(AppData.COLOR_LINE);
							g.DrawRect2((float)(num77 - 2), (float)(num78 - 3), (float)(num90 - num77 + 4), (float)(num89 * 3 + 3));
							g.SetColor(AppData.COLOR_RULED_LINE);
							g.DrawRect2((float)(num77 - 1), (float)(num78 - 2), (float)(num90 - num77 + 2), (float)(num89 * 3 + 1));
							int num96 = 0x7fffffff;
							int num97 = 0x7fffffff;
							// flag2 becomes true when the weapon list holds the focus or the
							// dialog is in mode 1; it is inverted later to decide the highlight of
							// the footer command.
							if (focus_ == 0 || mode_ == 1) {
								flag2 = true;
							}
							int num98 = num78;
							for (int i = 0; i < 3; i++) {
								Parts parts = airplane.parts_[1][i];
								if (i > 0) {
									g.SetColor(AppData.COLOR_RULED_LINE);
									g.DrawLine((float)(num77 - 1 + 1), (float)(num78 - 2), (float)(num90 + 1 - 1), (float)(num78 - 2), 1f);
								}
								int num99 = AppData.COLOR_FONT_BLACK;
								// Rows are selectable only for a plane in state 0 that is not on
								// the buy screen.
								if (scrollSelect_ == i && airplane.state_ == 0 && type_ != TYPE_BUY_PLANE_SELECT && flag2) {
									g.SetColor(AppData.COLOR_SELECT_BG);
									g.FillRect((float)num77, (float)(num78 - 1), (float)num95, (float)(num89 - 2));
									num99 = AppData.COLOR_SELECT_TEXT;
									num96 = num77 - 6;
									num97 = num78 + 8;
								}
								if (airplane.state_ == 0 && type_ != TYPE_BUY_PLANE_SELECT) {
									// The extra margin widens the tap area of an occupied row in
									// mode 1 so it reaches the +/- arrows.
									if (mode_ == 0 || parts == null) {
										GameView.AddTouch(g, 3, num77, num78 - 1, num95, num89 - 2, 0x150000 | i, TouchOption.Create().Keys(new int[]
										{
									33554432
										}).ExtendValues(1441792));
									} else {
										GameView.AddTouch(g, 3, num77, num78 - 1, num95, num89 - 2, 0x150000 | i, TouchOption.Create().Keys(new int[]
										{
									33554432
										}).ExtendValues(1441792).Margin(10, 0, 10, 10));
									}
								}
								if (parts == null) {
									g.PushFont(10);
									if (num99 == AppData.COLOR_FONT_BLACK) {
										g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
									} else {
										g.SetColor(num99);
									}
									g.DrawString("(空き)", (float)(num77 + num95 / 2), (float)(num78 + 3), 2);
									g.PopFont();
								} else {
									apdat_.DrawIconMagazine(g, num77 + 1, num78, parts, true, true, true, airplane);
									if (airplane.IsArmsBonus(parts)) {
										apdat_.resCom_.DrawSeb(g, (float)(num90 - 2), (float)(num78 + 1), 0xd0, 0);
									}
									int x = num77 + 24;
									int y = num78 + 3;
									g.PushFont(10);
									g.SetColor(num99);
									g.DrawText(parts.GetName(), (float)x, (float)y, (float)(num90 - x - 30), 0);
									g.PopFont();
									int speck = parts.GetSpeck(13);
									x = num77 + num95 - 13;
									if (parts.specialEffects_.Size() > 0) {
										g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
										apdat_.DrawNumImage(g, TYPE_LOGIN, (long)parts.GetSpeck(12), (float)x, (float)num78, 0, 4);
										apdat_.DrawArmsShotNum(g, x, num78, speck);
										g.PopMatrix();
										g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
										DrawSpecialEffect(g, num77 + num95 - 3, num78 + 9 - 2, parts, 4, parts.GetSpecialEffectSlot(), 1);
										g.PopMatrix();
									} else {
										g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
										apdat_.DrawNumImage(g, TYPE_LOGIN, (long)parts.GetSpeck(12), (float)x, (float)(num78 + 6), 0, 4);
										apdat_.DrawArmsShotNum(g, x, num78 + 6, speck);
										g.PopMatrix();
									}
									if (mode_ == 1) {
										int num100 = num77;

										num100 = num77 + num95 + 13;
										int num101 = 34;
										g.PushMatrix(Matrix.Scale(0.67f, 1f, 0f, 0f));
										apdat_.DrawBulletMeter(g, num100, num78 + 5, parts.GetUseMax(), parts.GetSpeck(10), 1);
										g.PopMatrix();
										if (airplane.state_ == 0) {
											g.PushMatrix(Matrix.Scale(0.84f, 0.84f, 0f, 0f));
											if (parts.GetUseMax() > 0) {
												// The decrease arrow appears only while the use
												// count is above 0; the increase arrow appears only
												// below GetSpeck(10). Both bob with loopCounter_.
												GameView.AddTouch(g, 0x1a, num100 - 2 - loopCounter_ / 5 % 2, num78 + 8, apdat_.resCom_.seb[0x2c], 0, 0x150000 | i, TouchOption.Create(4).Keys(new int[]
												{
											67108864
												}).Margin(-15, 0, 0, 0));
											}
											if (parts.GetUseMax() < parts.GetSpeck(10)) {
												GameView.AddTouch(g, 0x1b, num100 + num101 + 2 + loopCounter_ / 5 % 2, num78 + 8, apdat_.resCom_.seb[0x2c], 1, 0x150000 | i, TouchOption.Create(4).Keys(new int[]
												{
											134217728
												}));
											}
											g.PopMatrix();
										}
										g.PushFont(10);
										g.SetColor(30, 30, 30);
										// The weight shown is the per-use weight times the current
										// use count.
										g.DrawString(apdat_.GetWeight(parts.GetSpeck(0) * parts.GetUseMax()), (float)(num90 - 7), (float)y, 4);
										g.PopFont();
									}
								}
								num78 += num89;
							}
							if (num96 != 0x7fffffff) {
								apdat_.resCom_.DrawSeb(g, (float)num96, (float)num97, 2);
							}
							Parts parts2 = airplane.parts_[1][scrollSelect_];
							g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
							apdat_.DrawPayload(g, null, num77 - 2, num78 + 2, num90 + 2, airplane.GetWeightParts(), airplane.GetWeightArms(), airplane.GetSpeck(8), parts2, parts2, true, 1, true);
							g.PopMatrix();
						} else if (num76 == 1) {
							num88 = array14[7] - 8 - num87;
							num86 = array14[8] - 8 - num85 - TYPE_SKILL_SELECT;
							this.DrawAirplaneView(g, num87, num85, num88, num86, num85 + num86 - 10, airplane, true, array14[7] - TYPE_CARD_SELECT - num87, TYPE_PAWN_SHOP);
							num77 = array14[9] + 6;
							num78 = num85 + num86 + 7;
							int speck2 = airplane.GetSpeck(10);
							int num99 = 17;
							// Parts slots are laid out in two columns of three rows (j/3 selects
							// the column, j%3 the row); a background pass and a divider pass run
							// before the icons.
							for (int j = 0; j < speck2; j++) {
								int[] evenlyDivisionArea4 = apdat_.GetEvenlyDivisionArea(num87 + 1, num87 + num88 - 1, 0, j / 3, 2);
								int num102 = num85 + 1 + j % 3 * num99;
								g.SetColor(0, TYPE_CARD_SELECT, TYPE_PAWN_SHOP, TYPE_DECORATION_INFO);
								g.FillRect((float)evenlyDivisionArea4[0], (float)num102, (float)(evenlyDivisionArea4[1] - evenlyDivisionArea4[0]), (float)num99);
							}
							for (int j = 0; j < speck2; j++) {
								int[] evenlyDivisionArea5 = apdat_.GetEvenlyDivisionArea(num87 + 1, num87 + num88 - 1, 0, j / 3, 2);
								int num103 = num85 + 1 + j % 3 * num99;
								float num104 = 0.8f;
								g.SetColor(0xff, 0xff, 0xff, TYPE_PAWN_SHOP);
								if (j / 3 == 1) {
									g.FillRect((float)evenlyDivisionArea5[0], (float)num103, num104, num99 - num104);
								}
								g.FillRect((float)evenlyDivisionArea5[0], num103 + num99 - num104, (float)(evenlyDivisionArea5[1] - evenlyDivisionArea5[0]), num104);
							}
							for (int j = 0; j < speck2; j++) {
								int[] evenlyDivisionArea6 = apdat_.GetEvenlyDivisionArea(num87 + 1, num87 + num88 - 1, 0, j / 3, 2);
								int num105 = num85 + 1 + j % 3 * num99;
								Parts parts3 = null;
								if (airplane != null && j < airplane.parts_[0].Length) {
									parts3 = airplane.parts_[0][j];
								}
								if (parts3 != null) {
									apdat_.DrawIcon(g, evenlyDivisionArea6[0] + 1, num105, parts3, true, true, true, true, (game.Airplane)null);
									int x2 = evenlyDivisionArea6[0] + 18;
									int y2 = num105 + 3;
									g.PushFont(10);
									g.SetColor(0xf0, 0xff, 0xfa);
									g.DrawString(parts3.GetName(), (float)x2, (float)y2);
									g.PopFont();
								}
							}
							num78 = num85 + num86 + 6;
							num99 = 0xf;
							g.PushFont(10);
							g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
							g.DrawString("属性耐性", (float)(num77 + 5), (float)num78);
							g.SetColor(30, 30, 30);
							g.DrawString2("<co=0,200,0>緑</co>:得意   <co=255,0,0>赤</co>:苦手", (float)(array14[7] - 15), (float)num78, 4);
							g.PopFont();
							num78 += 12;
							g.SetColor(AppData.COLOR_RULED_LINE);
							g.DrawLine((float)(array14[9] + 10), (float)num78, (float)(array14[7] - 10), (float)num78, 1f);
							num78 += 4;
							int num106 = num78;
							for (int i = 0; i < AirplaneData.DEFSPECKSHOWS.Length; i++) {
								int num107 = AirplaneData.DEFSPECKSHOWS[i];
								int[] evenlyDivisionArea7 = apdat_.GetEvenlyDivisionArea(array14[9] + 10, array14[7] - 10, 2, i, AirplaneData.DEFSPECKSHOWS.Length);
								int x3 = evenlyDivisionArea7[0];
								int y3 = num106 - 2;
								int num108 = evenlyDivisionArea7[1] - evenlyDivisionArea7[0];
								int num109 = 0x20;

								int num110 = y3 + 18;

								g.SetColor(AppData.COLOR_LINE);
								g.DrawRect2((float)x3, (float)y3, (float)num108, (float)num109);
								g.SetColor(AppData.COLOR_RULED_LINE);
								g.FillRect((float)x3, (float)y3, 1f, (float)(num109 - 1));
								g.FillRect((float)x3, (float)y3, (float)(num108 - 1), 1f);
								g.FillRect((float)x3, (float)(num110 - 1), (float)num108, 1f);
								g.SetClip((float)(x3 + 1), (float)(y3 + 1), (float)(num108 - 2), (float)(num110 - y3 - 2));
								apdat_.resCom_.DrawSeb(g, (float)(x3 + 1), (float)(y3 + 1), TYPE_FIGHTER_STATUS_LIST);
								g.ClearClip();
								g.SetColor(0xe6, 0xe6, 0xe6);
								g.FillRect((float)(x3 + 1), (float)num110, (float)(num108 - 2), (float)(y3 + num109 - num110 - 1));
								int num111 = AirplaneData.SPECKICONS[num107];
								if (num111 != -1) {
									apdat_.resCom_.DrawSebAnchor(g, (float)(evenlyDivisionArea7[0] + (evenlyDivisionArea7[1] - evenlyDivisionArea7[0]) / 2), (float)num106, TYPE_RECRUIT_LIST, num111, 2);
								}
								// Resistance is centred on TYPE_PAWN_SHOP: a value above it is
								// green, below it red, and the distance from it is shown.
								int num112 = airplane.GetSpeck(num107) - TYPE_PAWN_SHOP;
								g.SetColor(30, 30, 30);
								if (num112 > 0) {
									g.SetColor(0, 0xc8, 0);
								} else if (num112 < 0) {
									g.SetColor(0xff, 0, 0);
								}
								g.DrawString((long)JMath.Abs(num112), (float)(evenlyDivisionArea7[0] + (evenlyDivisionArea7[1] - evenlyDivisionArea7[0]) / 2), (float)(num106 + num99 + 2), 2);
							}
						} else if (num76 == 2) {
							int num113 = 7;
							if (airplane != null) {
								array15 = airplane.GetSpecialEffectRenderTable();
								// The list always reserves at least 7 rows so the scrollbar keeps
								// its range when there are few effects.
								num113 = AppData.ClampMin(num113, array15.Length);
							}
							GameView.AddTouch(g, 0x11, array14[7] - 14, array14[6] + 4, 3, array14[8] - array14[6] - 7, 0x140000, TouchOption.Create(new int[] { num113 - 1, 7, 0x130000 }));
							int num114 = 0x7fffffff;
							int num115 = 0x7fffffff;
							int num116 = 21;
							num77 = array14[9] + 10;
							num78 = array14[6] + 10;
							// array15 is null only when airplane is null, which the branch above
							// has already ruled out.
							if (array15.Length == 0) {
								int num117 = array14[6] + (array14[11] - 28) / 2;
								g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
								g.DrawString("パーツを装着すると、", 120f, (float)num117, 2);
								g.DrawString("効果が発生する事があります", 120f, (float)(num117 + 16), 2);
							}
							for (int j = 0; j < 7; j++) {
								// qlist1_[num76] holds the selected row in [0] and the scroll
								// offset in [1] for this tab.
								int num118 = qlist1_[num76][1] + j;
								if (num118 < num113) {
									if (num118 < array15.Length) {
										SpecialEffectData specialEffectData = null;
										int num119 = -1;
										int num120 = 0;
										if (num118 < array15.Length) {
											int[] array16 = array15[num118];
											num119 = array16[0];
											num120 = array16[1];

											specialEffectData = apdat_.specialEffectData_[num119];
										}
										int num99 = AppData.COLOR_FONT_BLACK;
										bool flag3 = num118 == qlist1_[num76][0];
										if (flag3) {
											int num121 = num77 + 40;
											int num122 = array14[7] - 20;
											g.SetColor(AppData.COLOR_SELECT_BG);
											g.FillRect((float)(num121 - 1), (float)(num78 - 1), (float)(num122 - num121 + 2), 14f);
											num114 = num77 - 2;
											num115 = num78 + 6;
											num99 = AppData.COLOR_SELECT_TEXT;
										}
										apdat_.DrawSpeicalEffectIcon(g, num77, num78 - 1, num119, 0x7fffffff, false);
										g.SetColor(num99);
										g.DrawString((num119 == -1) ? string.Empty : apdat_.specialEffectData_[num119].name_, (float)(num77 + 40), (float)num78);
										if (specialEffectData != null && specialEffectData.Check(2)) {
											if (flag3) {
												g.SetColor(num99);
											} else {
												g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
											}

											g.DrawString("効果", (float)(array14[7] - 50), (float)num78, 4);

											int num123 = 36;
											// Number style 36 is used unless the effect lacks flag
											// 4 and has a non-negative value; a negative value is
											// shown as its absolute value behind a prefix sign.
											if (!specialEffectData.Check(4) && num120 >= 0) {
												num123 = 35;
											}
											string text5 = string.Empty;
											if (num120 < 0) {
												num120 = -num120;
												if (num123 == 36) {
													text5 = ";";
												} else {
													text5 = "=";
												}
											}
											apdat_.DrawNumImage(g, num123, text5, (long)JMath.Abs(num120), string.Empty, (float)(array14[7] - 20), (float)(num78 + 1), 0f, 4);
										}
										num78 += num116;
									}
								}
							}
						}
					} finally {
						drawAirplaneViewRenderPlane_ = true;
					}
					if (num76 == 0) {
						g.SetColor(AppData.COLOR_RULED_LINE);
						g.DrawLine((float)(array14[9] + 2), (float)(array14[8] - 24), (float)(array14[7] - 3), (float)(array14[8] - 24), 1f);
						this.DrawSpecialEffect(g, array14[9] + 5, array14[8] - 20, airplane, 3, 2);
						if (airplane != null) {
							int speck3 = airplane.GetSpeck(10);
							int num99 = 17;
							// With 6 or more parts the icons are packed 14 pixels apart instead of
							// 17 so they still fit.
							if (speck3 >= 6) {
								num99 = 14;
							}
							for (int i = 0; i < speck3; i++) {
								int x4 = array14[7] - 5 - (speck3 - 1) * num99 - 16 + i * num99;
								apdat_.DrawIcon(g, x4, array14[8] - 20 - 1, airplane.parts_[0][i], true, true, true, true, (game.Airplane)null);
							}
						}
					}
					num78 = MyFormBase.GetBoxFooterY(array14[8]);
					g.SetColor(0, 0, 0);
					// The inverted flag2 highlights the footer command only while the list does
					// not hold the focus.
					flag2 = !flag2;
					if (type_ == TYPE_PAINT_PLANE) {
						if (airplane.GetData().colorPattern_ == 0) {
							g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						}
						if (airplane.state_ == 1) {
							g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						}
						int[] array17 = DrawCommand(g, "カラーリングを選ぶ", TYPE_CARD_SELECT, num78, 2, flag2, 10, flag2);
						GameView.AddTouch(g, 2, array17[0], array17[1], array17[2], array17[3], 1441793);
					} else if (type_ == 23) {
						data.Character chara3 = null;
						for (int j = 0; j < qlist2_.Length; j++) {
							// A plane that already has a pilot other than chara_ turns the command
							// into a swap.
							if (qlist2_[j][0] != -1 && qlist2_[j][1] != -1 && airplane == apdat_.airplanes_.ElementAt(qlist2_[j][1])) {
								chara3 = apdat_.characters_[qlist2_[j][0]];
							}
						}
						g.SetColor(0, 0, 0);
						int[] array18 = DrawCommand(g, (chara3 == chara_ || chara3 == null) ? "搭乗する" : "乗機を交換する", TYPE_CARD_SELECT, num78, 2, flag2, 10, flag2);
						GameView.AddTouch(g, 2, array18[0], array18[1], array18[2], array18[3], 1441793);
					} else if (type_ == 34) {
						for (int speck3 = airplane.GetSpeck(10), i = 0; i < speck3; i++) {
							int x5 = array14[9] + i * 17;
							apdat_.DrawIcon(g, x5, num78 - 2, airplane.parts_[0][i], true, true, true, true, (game.Airplane)null);
						}
						if (airplane.state_ == 1) {
							g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						}
						int[] array19 = DrawCommand(g, "次へ進む", TYPE_PHOTO_BONUS, num78, 2, flag2, 10, flag2);
						GameView.AddTouch(g, 2, array19[0], array19[1], array19[2], array19[3], 1441793);
					} else if (type_ == TYPE_COMPOSE_PLANE_SELECT) {
						apdat_.resCom_.DrawSeb(g, (float)array14[9], (float)(num78 + 1), TYPE_SALVAGE);
						int num124 = array14[9] + 18;
						int num125 = TYPE_ADVENTURE_PLAN;
						apdat_.DrawExpGauge(g, num124, num78, num125 - num124, airplane.exp_, airplane.GetNextExp(), 0L);
						if (airplane.GetNextExp() != -1) {
							g.PushFont(10);
							g.SetColor(30, 30, 30);
							g.DrawString(string.Concat(new object[]
							{
						string.Empty,
						airplane.exp_,
						"/",
						airplane.GetNextExp()
							}), (float)(num125 + 2), (float)(num78 + 1));
							g.PopFont();
						}
						g.SetColor(0, 0, 0);
						int[] array20 = DrawCommand(g, "次へ進む", TYPE_MEDAL_SHOP2, num78, 2, flag2, 10, flag2);
						GameView.AddTouch(g, 2, array20[0], array20[1], array20[2], array20[3], 1441793);
					} else if (type_ == TYPE_BUY_PLANE_SELECT) {
						g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString("購入費", (float)(array14[9] + 15), (float)num78);
						long price = airplane.GetPrice();
						g.SetColor(30, 30, 30);
						if (!apdat_.CheckMoney(price)) {
							g.SetColor(0xff, 0, 0);
						}
						g.DrawString(MyFormBase.YEN(price), 145f, (float)num78, 4);
						g.SetColor(0, 0, 0);
						int[] array21 = DrawCommand(g, "購入する", TYPE_DIALOG_STAMINA, num78, 2, flag2, 5, flag2);
						GameView.AddTouch(g, 2, array21[0], array21[1], array21[2], array21[3], 1441793);
					} else if (type_ == TYPE_SALE_PLANE_SELECT) {
						apdat_.DrawResident(g, array14[9] + 3, num78 + 13, 1, 1, apdat_.characters_[12]);
						g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
						g.DrawString("買取額", (float)(array14[9] + 15), (float)num78);
						g.SetColor(30, 30, 30);
						g.DrawString(MyFormBase.YEN(airplane.GetPurchasePrice()), 145f, (float)num78, 4);
						int[] array22 = DrawCommand(g, "売却する", TYPE_DIALOG_STAMINA, num78, 2, flag2, 5, flag2, Graphics.GetColorOfRGB(0xff, 0, 0));
						GameView.AddTouch(g, 2, array22[0], array22[1], array22[2], array22[3], 1441793);
					} else if (num76 == 0 || num76 == 1) {
						if (airplane.state_ == 0) {
							if (num76 == 0) {
								if (mode_ == 1) {
									g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
									g.DrawString("使用回数を下げて重量を減らせます", 120f, (float)num78, 2);
								} else {
									for (int i = 0; i < 2; i++) {
										int[] evenlyDivisionArea8 = apdat_.GetEvenlyDivisionArea(array14[9], array14[7], 0, i, 2);
										string text6 = string.Empty;
										if (i == 0) {
											text6 = "機体修理";
											if (airplane.GetRepairCost() > 0) {
												text6 = "で機体修理";
											}
										} else {
											text6 = "強化する";
										}
										int num126 = g.StringWidth(text6);
										if (i == 0 && airplane.GetRepairCost() > 0) {
											// The button is widened to fit the coin icon (14) plus
											// 8 pixels per digit of the repair cost.
											num126 += 14 + Util.GetNumFigures(airplane.GetRepairCost()) * 8 + 2;
										}
										int num127 = evenlyDivisionArea8[2] - num126 / 2;
										int[] evenlyDivisionArea = DrawCommand(g, string.Empty, num127 - 5, num78, num126 + 10, 2, flag2 && select2_ == i, flag2 && select2_ == i);
										g.SetColor(0, 0, 0);
										if (flag2 && select2_ == i) {
											g.SetColor(AppData.COLOR_COMMAND_TEXT);
										}
										if (i == 0) {
											int repairCost = airplane.GetRepairCost();
											if (repairCost <= 0) {
												g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
											} else {
												apdat_.resCom_.DrawSeb(g, (float)num127, (float)num78, TYPE_CHOOSE_PARTS_SE);
												num127 += 14;
												// The cost is drawn in style 38 when the money in
												// save_.ints[15] covers it, and in style 41
												// otherwise.
												apdat_.DrawNumImage(g, (repairCost <= (int)apdat_.save_.ints[15]) ? 38 : 41, (long)repairCost, (float)num127, (float)num78, 0, 0);
												num127 += Util.GetNumFigures(repairCost) * 8 + 2;
											}
										}
										g.DrawString(text6, (float)num127, (float)num78);
										GameView.AddTouch(g, 2, evenlyDivisionArea[0], evenlyDivisionArea[1], evenlyDivisionArea[2], evenlyDivisionArea[3], 0xc0000 | i, TouchOption.Create().ExtendValues(1441793));
									}
								}
							} else {
								int num128 = array14[7] - TYPE_LVUP_TECHNOLOGY_CONFIRM;
								apdat_.DrawPayload(g, AirplaneData.SPECKNAMES[8], array14[9], num78, num128 - 5, airplane.GetWeightParts(), airplane.GetWeightArms(), airplane.GetSpeck(8), null, null, true, 1, false);
								// Without flag 1024 set, the customise command is drawn greyed
								// out.
								if (!apdat_.Check(1024L)) {
									g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
								}
								int[] array23 = DrawCommand(g, "機体のｶｽﾀﾑ", num128 + (array14[7] - num128) / 2, num78, 2, flag2, 5, flag2);
								GameView.AddTouch(g, 2, array23[0], array23[1], array23[2], array23[3], 1441793);
							}
						} else if (type_ == TYPE_LOST_PLANE) {
							for (int i = 0; i < 2; i++) {
								string text7 = (i == 0) ? "<pic=gold>お金で回収" : "<pic=medal>メダルで回収";
								int[] evenlyDivisionArea9 = apdat_.GetEvenlyDivisionArea(array14[9], array14[7], 10, i, 2);
								g.SetColor(0, 0, 0);
								int[] array24 = DrawCommand(g, text7, evenlyDivisionArea9[2], num78, 2, select2_ == i, 5, select2_ == i);
								GameView.AddTouch(g, 2, array24[0], array24[1], array24[2], array24[3], 0xc0000 | i, TouchOption.Create().ExtendValues(1441793));
							}
						} else {
							g.SetColor(0, 0, 0);
							int[] array25 = DrawCommand(g, "機体を回収する", TYPE_CARD_SELECT, num78, 2, true, 10, true);
							GameView.AddTouch(g, 2, array25[0], array25[1], array25[2], array25[3], 1441793);
						}
					} else if (num76 == 2 && airplane != null && array15 != null && qlist1_[num76][0] < array15.Length) {
						int[] array26 = array15[qlist1_[num76][0]];
						g.SetColor(30, 30, 30);
						g.DrawString2(StringUtil.Replace(apdat_.specialEffectData_[array26[0]].explain_, JString.ValueOf(array26[1])), 120f, (float)num78, 2);
					}
				}
			} else {
				this._draw2a(g);
			}
		}
	}
}
