using System;

using bririlin;
using bririlin.unity;
using bririlin.unity.ui;
using bririlin.unity.surface;
using bririlin.unity.form;
using bririlin.unity.graph;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.util;
using java.util;
using main;
using game;

namespace form {
    public partial class SubForm : MyFormBase, java.lang.JRunnable {
    /// <summary>
    /// The whole body is one if/else-if chain on type_, so exactly one screen is drawn per call,
    /// and a type_ matching no branch draws nothing. Several branches return early, which skips
    /// everything after them in that branch, including touch registration.
    /// </summary>
    private void Draw6(Graphics g) {
		// event
        if (type_ == 22 ||
            type_ == TYPE_EMPLOY ||
            type_ == TYPE_RANKUP ||
            type_ == TYPE_NEW_FIELD ||
            type_ == TYPE_SALVAGE ||
            type_ == TYPE_CONTRACT_CONTINUE ||
            type_ == TYPE_NEW_FLOOR ||
            type_ == TYPE_ADD_FLOOR ||
            type_ == TYPE_NEW_LUNCH ||
            type_ == TYPE_NEW_TRAINING ||
            type_ == TYPE_GIFT ||
            type_ == TYPE_WAIRO_GIFT ||
            type_ == TYPE_PHOTO_BONUS ||
            type_ == TYPE_BELL_EXEC ||
            type_ == TYPE_NEW_AIRPLANE ||
            type_ == TYPE_NEW_PARTS ||
            type_ == TYPE_GUEST) {
            // Returning before frame_ is incremented freezes this screen's reveal and animation
            // timers while another form covers it. It also registers no touch, so a covered
            // announcement cannot be dismissed.
            if (!apdat_.IsTopForm(this)) return;

			// Every type in the condition above sets its own title in the chain below, so the
			// empty string only survives if a new type is added to the condition without a title.
			var a = string.Empty;
			if (type_ == 22) a = "新しい飛行機";
			if (type_ == TYPE_EMPLOY) {
				// A character whose type_ is 4 joins as an apprentice. arg1_ == 1 picks the "new"
				// wording, and any other value picks the plain wording. The message text further
				// down uses the same split: arg1_ == 1 takes on a new apprentice, otherwise one is
				// called back.
				if (chara_.type_ == 4) {
					if (arg1_ == 1) a = "新しい弟子が加入";
					else a = "弟子が加入";
				} else {
					a = "新しい仲間が加入";
				}
			}
			if (type_ == TYPE_RANKUP) a = "ランクアップ!!";
			if (type_ == TYPE_NEW_FIELD) a = "新しい探検先";
			if (type_ == TYPE_SALVAGE) a = "サルベージ完了";
			if (type_ == TYPE_CONTRACT_CONTINUE) a = "傭兵契約の更新";
			if (type_ == TYPE_NEW_FLOOR) a = "新しい部屋";
			if (type_ == TYPE_ADD_FLOOR) a = "部屋の取得";
			if (type_ == TYPE_NEW_LUNCH) a = "新しいお弁当";
			if (type_ == TYPE_NEW_TRAINING) a = "新しい訓練";
			if (type_ == TYPE_GIFT) a = "贈り物";
			if (type_ == TYPE_BELL_EXEC) a = "ベルの使用";
			if (type_ == TYPE_NEW_AIRPLANE) a = "新しい飛行機が発売";
			if (type_ == TYPE_NEW_PARTS) a = "新しいパーツが発売";
			if (type_ == TYPE_PHOTO_BONUS) a = "偵察報酬";
			if (type_ == TYPE_WAIRO_GIFT) a = "ワイロ商会";
			if (type_ == TYPE_GUEST) a = "旅人が訪れた";
			
			// The TYPE_ constants passed here, and in much of this method, serve as plain integers
			// for sizes and positions. Their numeric values are part of the layout, so renumbering
			// a constant moves or resizes these windows and boxes.
			apdat_.DrawWindow(g, 200, TYPE_PHOTO_BONUS, 0, a);
            apdat_.DrawBox(g, 25, TYPE_TARGET_SELECT, 212, 199);

			// page_ picks an entry of eventIds_, and that id indexes resEvents_, the resource set
			// holding the panel background and the side decorations drawn for this event.
			var page = eventIds_[page_];
			int baseY = TYPE_CREATE_PC;

			// The two floor types skip the standard panel background because their branch draws
			// hangar art under its own, larger clip.
			if (type_ != TYPE_NEW_FLOOR && type_ != TYPE_ADD_FLOOR) resEvents_[page].seb[0].DrawFrame(g, 29f, (float)(baseY + 2), resEvents_[page].img, 0);

			// x, clipY, w and h describe the picture panel. They clip all picture drawing until
			// the clip is cleared after the type-specific branches, and the gift branch reuses
			// them for its viewport.
			int x = 30;
			int clipY = baseY + 2 + 1;
			int w = TYPE_GUEST;
			int h = TYPE_TEAM_INFO;
			g.SetClip((float)x, (float)clipY, (float)w, (float)h);
			// frame_ counts draws of this screen and times both the text reveal and the advance
			// icon.
			frame_++;
			// add is the visible height of the message area: 3 pixels per frame, capped at
			// TYPE_CHARA_JOB. For example, at frame_ 5 only the top 15 pixels of text show, and
			// once the cap is reached the whole text box is open.
			int add = frame_ * 3;
			if (add >= TYPE_CHARA_JOB) add = TYPE_CHARA_JOB;
		
			int y = baseY + 42;

			// Type 22 shows an acquired airplane: the plane, its rarity stars above it at half
			// scale (star - 1 picks the sprite frame), its quality marks and an optional NEW
			// badge.
			if (type_ == 22) {
				y += 24;
				int x1 = 120;
				int y1 = y + 2;
				int star = airplane_.GetData().rare_;
				apdat_.DrawAirplane(g, x1, y1, 0, 2, airplane_, 0, (data.Character)null, 3, TYPE_PAWN_SHOP, true, 0, false);
				if (star > 0) {
					g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0f, 0f));
					apdat_.resGame_.DrawSeb(g, 120f, (float)(baseY + 5 + 12), 31, star - 1);
					g.PopMatrix();
				}
				var q = airplane_.quality_;
				// The quality marks are centred on x = 120 with a 10-pixel pitch: x2 = 120 - (q -
				// 1) * 10 / 2 + i * 10. With q = 3 they land at 110, 120 and 130. With q = 2,
				// integer division gives 115 and 125.
				if (q > 0) apdat_.resCom_.DrawSebAnchor(g, 120f, (float)(y1 - 2), TYPE_TOWN_INFO, 0, 2);
				for (var i = 0; i < q; i++) {
					int d = 10;
					int x2 = 120 - (q - 1) * d / 2 + i * d;
					apdat_.resCom_.DrawSebAnchor(g, (float)x2, (float)y1, TYPE_TOWN_SHOP, 0, 2);
				}
				// The clip is cleared before the NEW badge so the badge is not cut off by the
				// picture panel's edge. Nothing after it in this branch is clipped.
				if (arg1_ == 1 && airplane_.GetData().new_) {
					g.ClearClip();
					apdat_.DrawNew(g, 120, y1 + 10, 2, 0.67f);
				}
			} else if (type_ == TYPE_NEW_AIRPLANE) {
				y += 24;
				int x2 = 120;
				int y2 = y + 2;
				apdat_.DrawAirplane(g, x2, y2, 0, 2, airplane_, 0, (data.Character)null, 3, TYPE_PAWN_SHOP, true, 0, false);
				int x3 = TYPE_DIALOG_STAMINA;
				int y3 = y + 12;
				// loopCounter_ / 11 % 2 alternates two resident frames, switching every 11 ticks.
				apdat_.DrawResident(g, x3, y3, 0, loopCounter_ / 11 % 2, apdat_.characters_[12]);
			} else if (type_ == TYPE_GIFT || type_ == TYPE_PHOTO_BONUS || type_ == TYPE_WAIRO_GIFT) {
				// arg1_ == 1 puts a viewport scene behind the gift, sized to the same rectangle as
				// the picture clip.
				if (arg1_ == 1) {
					DrawViewport(g, x, clipY, w, h, false);
				}
				y = baseY + 42;
				resEvents_[page].DrawSeb(g, 120f, (float)y, 1);
				y += 24;
				// chara_ is null when the gift has no giver. Then only the item is drawn, and the
				// message below drops the giver's name.
				if (chara_ != null) {
					var x1 = TYPE_RATING_UP;
					// A giver with talk_ set is drawn as a resident sprite cycling through every
					// frame of resResident_ seb 0. Otherwise the giver is drawn as a human body
					// using pose 3.
					if (chara_.talk_ != - 1) {
						apdat_.DrawResident(g, x1, y + 1, 0, loopCounter_ / 10 % apdat_.resResident_.seb[0].GetMaxFrame(), chara_);
					} else {
						apdat_.DrawHuman(g, x1, y + 1, 3, apdat_.GetBodyFrame(3, loopCounter_), chara_, 0, 0, -1);
					}
					if (type_ == TYPE_WAIRO_GIFT) apdat_.DrawFukidashi(g, (float)x1, (float)(y - 30), AppData.FUKIDASHI_FUFUFU, 0);
					else apdat_.DrawFukidashi(g, (float)x1, (float)(y - 30), AppData.FUKIDASHI_DOUZO, 0);
				}
				// data_.type_ 10 marks an item and 0 marks a part, the same codes the DataPack
				// checks use elsewhere in this method. Any other type gets no icon here.
				if (data_.type_ == 10) {
					apdat_.DrawItemIcon(g, TYPE_FLOOR_BUILD, y - 15, data_.GetItem().GetData());
				} else if (data_.type_ == 0) {
					apdat_.DrawIcon(g, TYPE_FLOOR_INFO, y - 16, data_.GetParts(), true, true, true, true, (game.Airplane)null);
				}
				// A quantity is overlaid only when opt_[0] is above 1, so single gifts show no
				// number. Items of category 5 are excluded from the overlay.
				if (data_.opt_ != null && 0 < data_.opt_.Length && data_.opt_[0] > 1) {
					bool f = true;
					if (data_.type_ == 10 && data_.GetItemData(true).category_ == 5) f = false;
					if (f) {
						apdat_.DrawNumImage(g, 35, "=", (long)data_.opt_[0], string.Empty, 110f, (float)(y - 15 - 3), 0f, TYPE_SALVAGE);
					}
				}
			} else if (type_ == TYPE_GUEST) {
				y = baseY + 42;
				resEvents_[page].DrawSeb(g, 120f, (float)y, 1);
				y += 24;
				if (chara_ != null) {
					int x1 = 120;
					bool f = true;
					// Some guest ids get an extra sprite. Ids 11, 14 and 10 keep the resident
					// drawing on top of it. Ids 4, 15 and 19 set f to false, so their sprite
					// replaces the resident drawing.
					if (chara_.id_ == 11) {
						apdat_.resGame_.DrawSeb(g, (float)(x1 - 8), (float)(y - 2), 44, 0);
					} else if (chara_.id_ == 14) {
						apdat_.resPub_.DrawSeb(g, (float)(x1 - 9), (float)(y - 6), 7, 0);
					} else if (chara_.id_ == 10) {
						apdat_.resPub_.DrawSeb(g, (float)(x1 - 1), (float)(y - 5), 31, loopCounter_ / 25 % 2);
					} else if (chara_.id_ == 4) {
						apdat_.resPub_.DrawSeb(g, (float)x1, (float)(y - 4), 33, loopCounter_ / 10 % 2);
						f = false;
					} else if (chara_.id_ == 15) {
						apdat_.resPub_.DrawSeb(g, (float)x1, (float)(y - 4), 32, loopCounter_ / 10 % 2);
						f = false;
					} else if (chara_.id_ == 19) {
						apdat_.resPub_.DrawSeb(g, (float)x1, (float)y, 34, loopCounter_ / 10 % 2);
						f = false;
					}
					if (f) apdat_.DrawResident(g, x1, y, 0, loopCounter_ / 10 % apdat_.resResident_.seb[0].GetMaxFrame(), chara_);
				}
			} else if (type_ == TYPE_EMPLOY) {
				// Recruit and contract renewal both draw the character in body pose 6 with a
				// speech bubble 30 pixels above, and differ only in the bubble used.
				y += 30;
				apdat_.DrawHuman(g, 120, y + 2, 6, apdat_.GetBodyFrame(6, loopCounter_), chara_, 0, 0, -1);
				apdat_.DrawFukidashi(g, 120f, (float)(y - 30), AppData.FUKIDASHI_YOROSIKU, loopCounter_);
			} else if (type_ == TYPE_CONTRACT_CONTINUE) {
				y += 30;
				apdat_.DrawHuman(g, 120, y + 2, 6, apdat_.GetBodyFrame(6, loopCounter_), chara_, 0, 0, -1);
				apdat_.DrawFukidashi(g, 120f, (float)(y - 30), AppData.FUKIDASHI_YATTA, loopCounter_);
			} else if (type_ == TYPE_RANKUP) {
				y += 30;
				int x1 = 120;
				// The rank-up scene puts resident 0 at x = 40, then spreads the party out from the
				// leader at x1, alternating sides: i = 0 goes 25 left, i = 1 goes 25 right, i = 2
				// goes 50 left, i = 3 goes 50 right, and so on.
				apdat_.DrawResident(g, 40, y + 2 - 12, 2, loopCounter_ / 11 % 2, apdat_.characters_[0]);
				for (int i = 0; i < list1_.Length; i++) {
					int x2 = x1;
					if (i % 2 == 0) {
						x2 -= 25 * (i / 2 + 1);
					} else {
						x2 += 25 * (i / 2 + 1);
					}
					apdat_.DrawHuman(g, x2, y + 2 - 2, 5, apdat_.GetBodyFrame(5, loopCounter_), list1_[i], 0, 0, -1);
				}
				var leader = apdat_.GetLeader();
				// The leader is drawn after the members so it overlaps them, and the speech bubble
				// belongs to the leader.
				apdat_.DrawHuman(g, x1, y + 2, 5, apdat_.GetBodyFrame(5, loopCounter_), leader, 0, 0, -1);
				apdat_.DrawFukidashi(g, (float)x1, (float)(y - 32), AppData.FUKIDASHI_YATTA, loopCounter_);
			} else if (type_ == TYPE_NEW_FIELD || type_ == TYPE_BELL_EXEC) {
				// New-field and bell screens draw a scrolling strip of map chips. dx starts at x1
				// - 120 = -90, and dy at the panel top.
				int x1 = 30;
				int y1 = baseY + 2 + 1;
				int w1 = TYPE_GUEST;
				int h1 = TYPE_TEAM_INFO;
				int dx = x1 - 120;
				int dy = y1;
				// Areas with baseLandform_ 8 shift the strip up by TYPE_PAINT_COLOR pixels.
				if (area_ != null && area_.baseLandform_ == 8) dy -= TYPE_PAINT_COLOR;
				// The strip scrolls 5 pixels per frame. k = cnt / 30 is the whole-cell column
				// offset and cnt % 30 the sub-cell shift. At frame_ 7, cnt is 35, so k is 1 and dx
				// moves a further 5 pixels left. The bell screen fixes cnt at 0, so its map stays
				// still.
				int cnt = frame_ * 5;
				if (type_ == TYPE_BELL_EXEC) {
					cnt = 0;
				}
				int f = cnt;
				int k = f / 30;
				dx -= f % 30;
				for (int i = 0; i < clist1_.Length; i++) {
					var a3 = game.field.Field.GetCellPosition(0, i);
					a3[1] += dy;
					// Rows whose centre lies more than 16 pixels above the panel are skipped. The
					// first row more than 16 pixels below it ends the loop, so no later row is
					// drawn.
					if (a3[1] + 16 < y1) continue;
					if (a3[1] - 16 > y1 + h1) break;
					// Each row draws 20 columns. The chip index (k + j) % row length wraps, so a
					// short row repeats its chips as the strip scrolls. The column loop skips
					// chips left of the panel and stops at the first one past its right edge.
					for (int j = 0; j < 20; j++) {
						var chip = clist1_[i][(k + j) % clist1_[i].Length];
						a3 = game.field.Field.GetCellPosition(j, i);
						a3[0] += dx;
						a3[1] += dy;
						if (a3[0] + 30 < x1) continue;
						if (a3[0] + -8 > x1 + w1) break;
						// A chip whose first value is -1 is an empty cell and draws nothing.
						if (chip[0] != - 1) {
							apdat_.resMapChip_.DrawSeb(g, (float)a3[0], (float)a3[1], 1, chip[0]);
						}
					}
				}
				// The unit token is placed and rendered into the z-sort list, which is cleared
				// first and drawn straight after. The token slides in from 140 pixels left over 30
				// frames and hovers near height 20, bobbing with a sine of frame_.
				if (unit_ != null) {
					apdat_.ClearZSortObjects();
					var token = unit_.token_;
					token.scale_ = FieldForm.GetUnitScale(token);
					token.x_ = x1 + w1 / 2 + Graph.Easing(- 140, 0, 30, frame_, 50);
					token.y_ = y1 + h1 / 2 + 20;
					token.h_ = 20 + main.Util.Around(FastMath.Sin((float)(frame_ * 10)) * 1f);
					token.shadowAltitude_ = 0;
					token.alpha_ = 255;
					token.SetDirection(0);
					token.Render(0, 0);
					apdat_.DrawZSortObjects(g, 0, false);
				}
				if (type_ == TYPE_NEW_FIELD) {
					// For new fields, a full-screen black overlay fades from 255 to 0 over the
					// first 5 frames of frame2_. In mode_ 1 it runs the other way, fading to
					// black. Nothing is drawn once the alpha reaches 0.
					int a5 = Graph.Easing(255, 0, 5, frame2_, 0);
					if (mode_ == 1) {
						a5 = Graph.Easing(0, 255, 5, frame2_, 0);
					}
					if (a5 != 0) {
						g.SetRenderMode(1, a5, 255 - a5);
						g.SetColor(0,0,0);
						g.FillRect(0f, 0f, (float)view_.GetGameWidth(), (float)view_.GetGameHeight());
						g.SetRenderMode();
					}
				}
				if (type_ == TYPE_BELL_EXEC) {
					// The bell scene: resident 19 stands at the bottom of the panel. The bell
					// sprite fades in over 10 frames while rising from 20 pixels below its rest
					// point to 10 above it.
					data.Character chara = apdat_.characters_[19];
					apdat_.DrawResident(g, x1 + w1 / 2, y1 + h1 - 5, 2, loopCounter_ / 11 % 2, chara);
					int cnt2 = frame_;
					int a4 = Graph.Easing(0, 255, 10, cnt2, 0);
					int x2 = x1 + w1 / 2;
					int y2 = y1 + h1 / 2 - 10;
					y2 = Graph.Easing(y2 + 20, y2 - 10, 10, cnt2, TYPE_LVUP_TECHNOLOGY_CONFIRM);
					int start2 = 24;
					int no = 1;
					// Between frames 21 and 31 the bell frame steps 1 to 4, each for 3 frames:
					// frame 21 shows 1, 23 shows 2, 26 shows 3 and 29 shows 4. Outside that window
					// frame 1 is held.
					if (cnt2 > 20 && cnt2 < 32) {
						no = 1 + (cnt2 - 20) / 3 % 4;
					}
					if (a4 > 0) {
						g.SetRenderMode(1, a4, 255 - a4);
						apdat_.resGame_.DrawSeb(g, (float)x2, (float)y2, TYPE_DUMMY1, no);
						g.SetRenderMode();
					}
					// From frame 24 a ring effect grows from 10% to 200% scale over 10 frames. Its
					// alpha starts falling 7 frames later and reaches 0 after 3 more, so it is
					// gone after about frame 34.
					if (cnt2 >= start2) {
						int scale = Graph.Easing(10, 200, 10, cnt2 - start2, TYPE_LVUP_TECHNOLOGY_CONFIRM);
						a4 = Graph.Easing(255, 0, 3, cnt2 - start2 - 7, 0);
						if (a4 > 0) {
							var mat = new Matrix();
							mat.SetScale(scale / 100f, scale / 100f, 0f, 0f);
							g.PushMatrix(mat);
							g.SetRenderMode(1, a4, 255 - a4);
							apdat_.resEffect_.DrawSeb(g, (float)(x1 + w1 / 2), (float)(y1 + h1 / 2), TYPE_BELL_STAGE);
							g.SetRenderMode();
							g.PopMatrix();
						}
					}
				}
			} else if (type_ == TYPE_SALVAGE) {
				y += 24;
				// The salvaged plane is the select_ entry of ary1_. fighter_ is rebuilt only when
				// it is null or holds a different plane, so the same Fighter is reused across
				// frames while the selection stays the same.
				var salvagePlane = (game.Airplane)ary1_.ElementAt(select_);
				if (fighter_ == null || fighter_.airplane_ != salvagePlane) {
					fighter_ = new game.Fighter();
					fighter_.Init(2, salvagePlane, 0, (data.Character)null, TYPE_PAWN_SHOP, 0, TYPE_PAWN_SHOP, true, 1);
				}
				int x1 = 120;
				int y1 = y + 2;
				
				// frame2_ advances on every draw of the salvage screen, independently of frame_.
				frame2_ = frame2_ + 1;
				// Z-sort layer 0 is cleared, then filled with the fighter's render and the extra
				// pieces inserted below. It is sorted and drawn at the end of this branch, so the
				// extra pieces layer correctly in front of and behind the plane.
				apdat_.ClearZSortObjects(0);
				fighter_.SetPosition(x1, y1, 0f);
				fighter_.Render(0, 0);
				int[] a3 = fighter_.GetCoordOffset();
				var seb2 = salvagePlane.GetRenderData().GetSeb();
				int[][] sprites2 = seb2.GetSprites(fighter_.GetShapePattern().frame_);
				int no = 0;
				// Sprites of the current shape frame are scanned in order, counting those whose
				// second value lies between 10 and 20. Only the second such sprite anchors the
				// extra pieces. If there are fewer than two, no pieces are inserted.
				for (int j = 0; j < sprites2.Length; j++) {
					int[] sprite2 = sprites2[j];
					if (10 <= sprite2[1] && sprite2[1] <= 20) {
						no = no + 1;
						if (no == 2) {
							int x4 = 30;
							int y2 = y1 + a3[1] + sprite2[7] + sprite2[5];
							int y2f = y2 - 3;
							int x5 = x4 + 16;
							int x6 = x1 + a3[0] - sprite2[6] - sprite2[4] * TYPE_ANALYZE_ITEM / TYPE_PAWN_SHOP;
							int q = 3;
							// Each piece comes in two copies: one with depth z, based on y2, and
							// one with the fighter's back depth z2, lifted q = 3 pixels. This lets
							// the pieces appear both in front of and behind the plane.
							int z = (y2 - 1000) * 200;
							int z2 = fighter_.GetBackDepth();
							apdat_.InsertGameObject(0, 3, 0, z - 200, 14, 0, x4, y2);
							apdat_.InsertGameObject(0, 3, 0, y2 * 200, 14, 1, x4, y2);
							apdat_.InsertGameObject(0, 3, 0, z, 23, 0, x5, y2f);
							apdat_.InsertGameObject(0, 3, 0, z2, 23, 1, x5, y2f - q);
							apdat_.InsertGameObject(0, 3, 0, z, 23, 4, x6 - 3, y2f);
							apdat_.InsertGameObject(0, 3, 0, z2, 23, 5, x6 - 3, y2f - q);
							x5 += 3;
							x6 -= 3;
							// The span from x5 to x6 is tiled with 10-pixel pieces. When the
							// remaining span d is under 10, that tile is pulled left by 10 - d so
							// it ends at x6 instead of overhanging. For example, a 25-pixel span
							// gets tiles at +0, +10 and +15.
							for (int x5b = x5; x5b < x6; ) {
								int d = AppData.ClampMax(10, x6 - x5b);
								if (d <= 0) break;
								int x5c = x5b;
								if (d < 10) x5c -= 10 - d;
								apdat_.InsertGameObject(0, 3, 0, z, 23, 2, x5c, y2f);
								apdat_.InsertGameObject(0, 3, 0, z2 - TYPE_PAWN_SHOP, 23, 3, x5c, y2f - q);
								x5b = x5b + d;
							}
						}
					}
				}
				apdat_.Zsort(0);
				apdat_.DrawZSortObjects(g, 0, false);
			} else if (type_ == TYPE_NEW_FLOOR || type_ == TYPE_ADD_FLOOR) {
				// Floor screens widen the clip by one pixel on each side so the hangar art can
				// spill slightly past the panel. Flag 16 on the floor data adds a background
				// sprite. The room sprite cycles one frame every 10 ticks through its own seb's
				// frame count.
				y += 31;
				g.SetClip((float)(x - 1), (float)(clipY - 2), (float)(w + 2), (float)(w + 5));
				if (floorData_.Check(16)) apdat_.resHangar_.DrawSeb(g, 24f, (float)(y - TYPE_LOTTERY), 1, 0);
				int no = loopCounter_ / 10 % apdat_.resHangar_.seb[floorData_.seb_].GetMaxFrame();
				apdat_.resHangar_.DrawSeb(g, 119f, (float)y, floorData_.seb_, no);
				g.ClearClip();
				// The side decorations animate with loopCounter_ modulo each sprite's frame count.
				// Floor screens draw them here, after clearing the clip. Types 22, recruit and
				// salvage draw them after the shared clip clear further down.
				resEvents_[page].DrawSeb(g, 60f, (float)(baseY + TYPE_ANALYZE_CONFIRM), 2, loopCounter_ % resEvents_[page].seb[2].GetMaxFrame());
				resEvents_[page].DrawSeb(g, 180f, (float)(baseY + TYPE_ANALYZE_CONFIRM), 3, loopCounter_ % resEvents_[page].seb[3].GetMaxFrame());
			} else if (type_ == TYPE_NEW_LUNCH) {
				resEvents_[page].DrawSeb(g, 120f, (float)(baseY + 42), 1);
				// New lunch and new parts both show the product icon beside a shop resident with
				// the same bubble. New parts use resident 13 for arms parts and 25 for the rest.
				int x1 = TYPE_CHOOSE_PARTS_SE;
				int y1 = baseY + TYPE_DUMMY1;
				apdat_.resCom_.DrawSebAnchor(g, (float)x1, (float)(y1 - 14), 9, itemData_.icon_, 2);
				apdat_.DrawResident(g, TYPE_DECORATION_INFO, y1, 0, loopCounter_ / 11 % 2, apdat_.characters_[5]);
				apdat_.DrawFukidashi(g, 128f, (float)(y1 - 34), AppData.FUKIDASHI_YOROSIKU, loopCounter_);
			} else if (type_ == TYPE_NEW_PARTS) {
				var parts = data_.GetPartsData();
				resEvents_[page].DrawSeb(g, 120f, (float)(baseY + 42), 1);
				int x1 = TYPE_CHOOSE_PARTS_SE;
				int y1 = baseY + TYPE_DUMMY1;
				apdat_.DrawIcon(g, x1 - 8, y1 - 16, parts, true, (game.Airplane)null);
				if (parts.IsArms()) apdat_.DrawResident(g, TYPE_DECORATION_INFO, y1, 0, loopCounter_ / 11 % 2, apdat_.characters_[13]);
				else apdat_.DrawResident(g, TYPE_DECORATION_INFO, y1, 0, loopCounter_ / 11 % 2, apdat_.characters_[25]);
				apdat_.DrawFukidashi(g, 128f, (float)(y1 - 34), AppData.FUKIDASHI_YOROSIKU, loopCounter_);
			} else if (type_ == TYPE_NEW_TRAINING) {
				resEvents_[page].DrawSeb(g, 120f, (float)(baseY + 42), 1);
				int x1 = 120;
				int y1 = baseY + TYPE_DUMMY1;
				// The leader acts out the training: animation 0, 1 and 2 use bodies 7, 12 and 13.
				// b, from BODY_PARAMS, is the number of frames per animation step. Animation 2
				// only alternates its frames 1 and 2. For example, with b = 5, frame_ 0 to 4 shows
				// frame 1 and 5 to 9 shows frame 2.
				int body = 7;
				int frame = 0;
				int ani = training_.animation_;
				if (ani == 0) body = 7;
				if (ani == 1) body = 12;
				if (ani == 2) body = 13;
				int b = AppData.BODY_PARAMS[body][0];
				if (ani == 2) {
					int maxFrame = 2;
					frame = 1 + frame_ / b % maxFrame;
				} else {
					int maxFrame = apdat_.resBody_.seb[body].GetMaxFrame();
					frame = frame_ / b % maxFrame;
				}
				apdat_.DrawHuman(g, x1, y1, body, frame, apdat_.GetLeader(), 0, 0, -1);
				apdat_.DrawFukidashi(g, (float)x1, (float)(y1 - 34), AppData.FUKIDASHI_GANBARUZO, loopCounter_);
			}
			g.ClearClip();

			if (type_ == 22 || type_ == TYPE_EMPLOY || type_ == TYPE_SALVAGE) {
				resEvents_[page].DrawSeb(g, 60f, (float)(baseY + TYPE_LVUP_TECHNOLOGY_CONFIRM), 2, loopCounter_ % resEvents_[page].seb[2].GetMaxFrame());
				resEvents_[page].DrawSeb(g, 180f, (float)(baseY + TYPE_LVUP_TECHNOLOGY_CONFIRM), 3, loopCounter_ % resEvents_[page].seb[3].GetMaxFrame());
			}
			// The message box is clipped to add pixels high, which produces the downward reveal.
			g.SetClip(28f, (float)(baseY + TYPE_POWERUP_CHARA_PLAN), 182f, (float)add);
			if (type_ == TYPE_RANKUP) {
				// Rank-up mode 0 shows old rank value1_, three arrow sprites and new rank value2_.
				// Mode 1 reports stamina recovery instead, with an extra line when the new rank's
				// stamina maximum is higher than the old one's.
				if (mode_ == 0) {
					var msg = "ﾁｰﾑのﾗﾝｸが上がりました!!";
					TextLayout.Draw(g, msg, 28f, (float)(baseY + TYPE_POWERUP_CHARA_PLAN), 182f, 44f, Graphics.GetColorOfRGB(37, 35, TYPE_TARGET_SELECT), 4, 2);
					y = baseY + TYPE_POWERUP_CHARA_PLAN + 24;
					apdat_.resGame_.DrawSeb(g, 60f, (float)y, 10);
					apdat_.DrawNumImage(g, TYPE_MERCENARY_REQUIRE, (long)value1_, 110f, (float)(y - 1), 0, 4);
					for (int i = 0; i < 3; i++) {
						apdat_.resCom_.DrawSeb(g, (float)(120 + i * 8), (float)(y + 2), 44, 1);
					}
					apdat_.DrawNumImage(g, TYPE_MERCENARY_REQUIRE, (long)value2_, 152f, (float)(y - 1), 0, 0);
				} else {
					int d = apdat_.GetStaminaMax(value2_) - apdat_.GetStaminaMax(value1_);
					string msg = null;
					if (d > 0) {
						msg = "<co=60,100,200>ｽﾀﾐﾅ</co>も回復し、\nさらに限界値もアップ!!";
					} else {
						msg = "<co=60,100,200>ｽﾀﾐﾅ</co>も回復しました!!";
					}
					TextLayout.Draw(g, msg, 28f, (float)(baseY + TYPE_POWERUP_CHARA_PLAN), 182f, 44f, Graphics.GetColorOfRGB(37, 35, TYPE_TARGET_SELECT), 4, 34);
				}
			} else {
				// Each remaining type builds msg, with the highlighted name wrapped in a <co=...>
				// color tag that TextLayout renders. msg stays null, and no text is drawn, for a
				// new field outside mode 0 and for the bell screen before its result appears.
				int y2 = baseY + TYPE_POWERUP_CHARA_PLAN;
				int h2 = 44;
				string msg = null;
				if (type_ == 22) {
					msg = "新しい" + data.AirplaneData.TYPENAMES[airplane_.GetPlaneType()] + "\n<co=3c64c8>" + airplane_.GetName() + "</co>を\n手に入れました!!";
				} else if (type_ == TYPE_EMPLOY) {
					if (chara_.type_ == 4) {
						if (arg1_ == 1) {
							msg = "新しい" + apdat_.jobData_[chara_.job_].name_ + "\n<co=3c64c8>" + chara_.name_ + "</co>さんを\n弟子に取りました!!";
						} else {
							msg = "<co=3c64c8>" + chara_.name_ + "</co>さんを\n呼び戻しました!!";
						}
					} else {
						msg = "新しい" + apdat_.jobData_[chara_.job_].name_ + "\n<co=3c64c8>" + chara_.name_ + "</co>さんが\n仲間になりました!!";
					}
				} else if (type_ == TYPE_CONTRACT_CONTINUE) {
					msg = "契約金 " + YEN((long)value1_) + "で、\n<co=3c64c8>" + chara_.name_ + "</co>さんと\n契約を更新しました!!\n";
				} else if (type_ == TYPE_NEW_FIELD) {
					if (mode_ == 0) {
						msg = "新しい探検先\n<co=3c64c8>" + area_.name_ + "</co>へ\n行けるようになりました!!";
					}
				} else if (type_ == TYPE_SALVAGE) {
					var plane = (game.Airplane)ary1_.ElementAt(select_);
					// The salvage text names the area where the plane fell (fallField_ indexes
					// areaData_) and the plane, again using the select_ entry of ary1_.
					msg = apdat_.areaData_[plane.fallField_].name_ + "から\n<co=3c64c8>" + plane.GetName() + "</co>を\nサルベージしました!!";
				} else if (type_ == TYPE_NEW_FLOOR) {
					msg = "新しい部屋\n<co=3c64c8>" + floorData_.name_ + "</co>が\n建築可能になりました!!";
				} else if (type_ == TYPE_ADD_FLOOR) {
					msg = "部屋\n<co=3c64c8>" + floorData_.name_ + "</co>を\n手に入れました!!";
				} else if (type_ == TYPE_NEW_LUNCH) {
					msg = "新しいお弁当\n<co=3c64c8>" + itemData_.name_ + "</co>が\n発売されました!!";
				} else if (type_ == TYPE_NEW_TRAINING) {
					msg = "新しい訓練\n<co=3c64c8>" + training_.name_ + "</co>が\n実行可能になりました!!";
				} else if (type_ == TYPE_NEW_AIRPLANE) {
					msg = "新しい飛行機\n<co=3c64c8>" + data_.GetPlaneData().GetName() + "</co>が\n発売されました!!";
				} else if (type_ == TYPE_NEW_PARTS) {
					msg = "新しいパーツ\n<co=3c64c8>" + data_.GetPartsData().name_ + "</co>が\n発売されました!!";
				} else if (type_ == TYPE_NEW_TRAINING) {
					msg = "新しい訓練\n<co=3c64c8>" + training_.name_ + "</co>が\n実行可能になりました!!";
				} else if (type_ == TYPE_GUEST) {
					msg = "旅人\n<co=3c64c8>" + chara_.name_ + "</co>さんが\n街に訪れました!!";
				} else if (type_ == TYPE_GIFT || type_ == TYPE_PHOTO_BONUS || type_ == TYPE_WAIRO_GIFT) {
					// s1 holds the highlighted gift name followed by its count. When the gift has
					// no name, the count alone is highlighted. Item counts use the item's own
					// GetNumText wording, other gifts a plain count. As with the icon overlay,
					// counts of 1 are not shown.
					string s1 = string.Empty;
					if (data_.GetName().Length > 0) {
						s1 = "<co=3c64c8>" + data_.GetName() + "</co>を";
					}
					if (data_.opt_ != null && 0 < data_.opt_.Length && data_.opt_[0] > 1) {
						string s2 = string.Empty;
						if (data_.type_ == 10) {
							s2 = data_.GetItem().GetData().GetNumText(data_.opt_[0]);
						} else {
							s2 = data_.opt_[0] + "個";
						}
						if (s1.Length == 0) {
							s1 = "<co=3c64c8>" + s2 + "</co>を";
						} else {
							s1 = s1 + s2;
						}
					}
					// Scouting rewards and the medal exchange use fixed wording. Only plain gifts
					// name the giver, and only when chara_ is set.
					if (type_ == TYPE_PHOTO_BONUS) {
						msg = "偵察報酬\n" + s1 + "\n貰いました!!";
					} else if (type_ == TYPE_WAIRO_GIFT) {
						msg = "青空メダルと\n" + s1 + "\n交換しました!!";
					} else if (chara_ == null) {
						msg = s1 + "\n貰いました!!";
					} else {
						msg = chara_.name_ + "さんから\n" + s1 + "\n貰いました!!";
					}
				} else if (type_ == TYPE_BELL_EXEC) {
					// The bell result replaces plain text with one row per qlist1_ entry, drawn
					// with the clip cleared so the rows are not cut by the reveal.
					// GetEvenlyDivisionArea returns a cell's left edge, right edge and centre in
					// r[0..2], as its uses here show. The edges are pulled in 5 pixels to fit the
					// icon and the value.
					y = y2 + 6;
					g.ClearClip();
					for (int i = 0; i < qlist1_.Length; i++) {
						int[] r = apdat_.GetEvenlyDivisionArea(TYPE_TRAINING, TYPE_MEDAL_SHOP2, 35, i, qlist1_.Length);
						if (i == 0) r[1] -= 5;
						else r[0] -= 5;
						if (i == 0) {
							apdat_.resCom_.DrawSeb(g, (float)r[0], (float)(y + 4), 10, 0);
						} else {
							apdat_.resCom_.DrawSeb(g, (float)(r[0] + 8), (float)(y + 11), TYPE_BUILD_FINISH, 1);
						}
						// The row timeline starts at frame_ 42. "+diff" blinks, showing during
						// counts 0 to 9 and 21 to 39. With no change, the value appears from count
						// 40. With a change, the new value slides up into a 12-pixel clipped band
						// over 12 counts from count 45.
						int cnt2 = frame_ - 42;
						if (cnt2 >= 0) {
							int diff = qlist1_[i][2];
							if (cnt2 < 10 || (20 < cnt2 && cnt2 < 40)) {
								g.SetColor(0, 0, 255);
								g.DrawString("+" + diff, (float)r[1], (float)y, 4);
							}
							if (diff == 0) {
								if (39 < cnt2) {
									g.SetColor(30, 30, 30);
									if (i == 0) {
										apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, (long)qlist1_[i][1], (float)r[1], (float)y, 0, 4);
									} else {
										g.DrawString(qlist1_[i][1] + "個", (float)r[1], (float)y, 4);
									}
								}
							} else {
								if (44 < cnt2) {
									g.ClipRect(0f, (float)y, 240f, 12f, true);
									int b = y + Graph.Easing(12, 0, 12, cnt2 - 44, 0);
									g.SetColor(0, 0, 255);
									if (i == 0) {
										apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, (long)qlist1_[i][1], (float)r[1], (float)b, 0, 4);
									} else {
										g.DrawString(qlist1_[i][1] + "個", (float)r[1], (float)b, 4);
									}
									g.PopClip();
								}
							}
						}
					}
					// From frame_ TYPE_WEAPON_SHOP the closing line appears and switch1_ is set.
					// switch1_ is what shows the advance icon for this screen.
					if (frame_ >= TYPE_WEAPON_SHOP) {
						msg = "敵のレベルが上がった!!";
						switch1_ = true;
					}
					// The text area is moved down 32 pixels and shortened by the same amount so
					// the closing line sits below the rows.
					y2 = y2 + 32;
					h2 -= 32;
				}
				
				if (msg != null) {
					TextLayout.Draw(g, msg, 28f, (float)y2, 182f, (float)h2, Graphics.GetColorOfRGB(37, 35, TYPE_TARGET_SELECT), 4, 2);
				}
			}
			g.ClearClip();
			// Bell and new-field screens show the advance icon only when switch1_ is set. All
			// other announcements show it once frame_ reaches 17.
			if (type_ == TYPE_BELL_EXEC || type_ == TYPE_NEW_FIELD) {
				if (switch1_) {
					apdat_.resCom_.seb[42].Draw(g, 203f, (float)(baseY + TYPE_SALEPLANE_LIST), apdat_.resCom_.img);
				}
			} else if (frame_ >= 17) {
				apdat_.resCom_.seb[42].Draw(g, 203f, (float)(baseY + TYPE_SALEPLANE_LIST), apdat_.resCom_.img);
			}
			surface.GameView.AddTouch(2);
		} else if (type_ == TYPE_DEBUG_TIMEADVANCE) {
			// In mode_ 0 the window's first two arguments ease from 198 and TYPE_PAINT_EXEC to
			// their final values over 3 frames, so the window opens. Other modes draw it at full
			// size at once.
			int y1 = TYPE_USE_TOOL;
			int h1 = TYPE_CREATURE_LIST;
			if (mode_ == 0) {
				y1 = Graph.Easing(198, y1, 3, frame_, TYPE_LVUP_TECHNOLOGY_CONFIRM);
				h1 = Graph.Easing(TYPE_PAINT_EXEC, h1, 3, frame_, TYPE_LVUP_TECHNOLOGY_CONFIRM);
			}
			// As the uses below show, rect[9] and rect[7] are read as the content's left and right
			// edges, rect[6] and rect[8] as its top and bottom, and rect[10] and rect[11] as its
			// width and height.
			int[] rect = DrawWindow(g, y1, h1, "デバッグ用 時間調整", 8, 8, 21, 4);
			int x = rect[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect[6]);
			if (mode_ == 1) {
				y = rect[6] + 20;
				g.SetColor(60, 100, 200);
				g.DrawString("経過時間", 120f, (float)y, 2);
				y = y + 24 + 8;
				// The total shown is the saved elapsed time (list1_[4] days, list1_[3] hours) plus
				// value1_ extra hours, with hours carried into days. Day 2, hour 20, plus 10 gives
				// 30 hours, shown as day 3 and 6 hours.
				int elapsedDay = list1_[4];
				int elapsedHour = list1_[3] + value1_;
				elapsedDay += elapsedHour / 24;
				elapsedHour = elapsedHour % 24;

				g.SetColor(30, 30, 30);
				g.DrawString2(Format(elapsedDay, 3) + "日 <co=160,160,160>と</co> " + Format(elapsedHour, 2) + "時間", 120f, (float)y, 2);

				y = y + 24 + 8;
				string s = "+" + value1_;
				// The value box is at least 24 pixels wide plus 4 of padding. The arrows sit 20
				// pixels outside it and bob one pixel every 5 ticks. The decrease arrow is drawn
				// and touchable only while value1_ is above 0.
				int w = AppData.ClampMin(g.GetFont().StringWidth(s), 24) + 4;
				DrawSelect(g, s, 120 - w / 2, y, w, 2, false, false);
				if (value1_ > 0) {
					surface.GameView.AddTouch(g, 25, 120 - w / 2 - 20 - loopCounter_ / 5 % 2, y + 5, apdat_.resCom_.seb[44], 0, 16, TouchOption.Create(4));
				}
				surface.GameView.AddTouch(g, 25, 120 + w / 2 + 20 + loopCounter_ / 5 % 2, y + 5, apdat_.resCom_.seb[44], 1, 18, TouchOption.Create(4));

				y = MyFormBase.GetBoxFooterY(rect[8]);

				g.SetColor(60, 100, 200);
				int[] a2 = DrawCommand(g, "開始する", 120, y, 2, true, 10, true);
				surface.GameView.AddTouch(g, 2, a2[0], a2[1], a2[2], a2[3]);
			}
		} else if (type_ == TYPE_MINSTREL) {
			// Play evaluation: chara_ performs on a stage sprite centred in the window. Its frames
			// are 2 and 3, stepped by loopCounter_ in modes 0 and 1 and by frame_ in mode 2.
			int[] rect2 = DrawWindow(g, 226, 194, "プレイ評価", 8, 6, 21, 0);
			int x = rect2[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect2[6]);

			y = rect2[6] + 20;
			var sprite2 = apdat_.resCom_.seb[TYPE_TECHNOLOGY_LVUP].GetBoundingRect();
			int w = sprite2[2];
			int h = sprite2[3];
			int x2 = rect2[9] + rect2[10] / 2 - w / 2;
			int y2 = rect2[6] + 5;
			apdat_.resCom_.DrawSeb(g, (float)x2, (float)y2, TYPE_TECHNOLOGY_LVUP);
			int x3 = x2 + w / 2;
			int y3 = y2 + h - 8;
			apdat_.resPub_.DrawSeb(g, (float)x3, (float)y3, 2, 1);

			if (mode_ == 0 || mode_ == 1) {
				apdat_.DrawResident(g, x3, y3 - 5, 8, 2 + loopCounter_ / 10 % 2, chara_);
			} else {
				apdat_.DrawResident(g, x3, y3 - 5, 8, 2 + frame_ / 5 % 2, chara_);
			}
			g.ClearClip();
			if (mode_ == 2) {
				// Mode 2 shows the score valueL2_ in a speech bubble at least 40 pixels wide. The
				// bubble bobs during the first 16 frames. The text is drawn twice, one pixel
				// apart, for a shadow. value4_ == 1 adds a marker beside the bubble.
				string s = Comma(valueL2_);
				int w1 = AppData.ClampMin(g.GetFont().StringWidth(s) + 4, 40);
				int y5 = y3 - 40;
				if (frame_ < 16) y5 -= frame_ / 4 % 2;
				apdat_.DrawFukidashiWindow2(g, x3 - w1 / 2, y5, w1, true, x3);
				g.SetColor(208, 214, TYPE_METHODLOAD);
				g.DrawString(s, (float)x3, (float)(y5 - 15 + 1), 2);
				g.SetColor(TYPE_ESCAPE_SELECT, TYPE_ANALYZE_ITEM, 255);
				g.DrawString(s, (float)x3, (float)(y5 - 15), 2);
				if (value4_ == 1) {
					apdat_.resCom_.DrawSebAnchor(g, (float)(x3 + w1 / 2 + 2), (float)(y5 - 15 - 7), 7, 0, 4);
				}
			}
			if (mode_ == 2) {
				int cnt2 = frame_;
				// The burst effect plays once: frame_ is used directly as the sprite frame and
				// stops being drawn after the last one.
				if (cnt2 < apdat_.resCom_.seb[TYPE_INVENTORY_SELECT].GetMaxFrame()) {
					apdat_.resCom_.DrawSeb(g, (float)x3, (float)(y3 - 5 - 7), TYPE_INVENTORY_SELECT, cnt2);
				}
			}
			// In modes 0 and 1, resident 0 and the leader watch idly. In mode 2 they switch to a
			// reaction sprite and body pose 6, timed from frame_.
			if (mode_ == 0 || mode_ == 1) {
				apdat_.DrawResident(g, 50, y2 + h, 2, apdat_.GetResidentBodyFrame(2, loopCounter_), apdat_.characters_[0]);
				apdat_.DrawHuman(g, TYPE_DIALOG_STAMINA, y2 + h, 3, apdat_.GetBodyFrame(3, loopCounter_), apdat_.GetLeader(), 0, 0, -1);
			} else {
				apdat_.resGame_.DrawSeb(g, 50f, (float)(y2 + h), TYPE_LOTTERY_SELECT, frame_ / 3 % 2);
				apdat_.DrawHuman(g, TYPE_DIALOG_STAMINA, y2 + h, 6, apdat_.GetBodyFrame(6, frame_ + 10), apdat_.GetLeader(), 0, 0, -1);
			}
			// qlist1_ is created once and kept. Here it is reused as the column spec for
			// DrawTable: row 0 holds column widths and row 1 a color and two -1 entries.
			if (qlist1_ == null) {
				qlist1_ = JTool.MakeArray<int[][]>(new int[] { 2, 3 });
			}
			int x4 = rect2[9];
			int x5 = rect2[7] + 3;
			y = y2 + h + 9;
			AppData.DrawInfoBar(g, x4 - 4, y - 4, (x5 - x4) + 5, TYPE_ANALYZE_FINISH, AppData.INFO_BAR_COLOR_ORANGE4);
			// The first column is 34 wide, the last TYPE_ANALYZE_CONFIRM wide, and the middle gets
			// the rest of the bar width. For a bar 200 wide with a last column of 50, the middle
			// column is 200 - 84 = 116.
			qlist1_[0][0]= 34;
			qlist1_[0][2] = TYPE_ANALYZE_CONFIRM;
			qlist1_[0][1] = (x5 - x4) - (qlist1_[0][0] + qlist1_[0][2]);
			qlist1_[1][0] = Graphics.GetColorOfRGB(120, TYPE_LVUP_TECHNOLOGY_CONFIRM, 40);
			qlist1_[1][1] = -1;
			qlist1_[1][2] = -1;
			int tableW = 4;
			int tableH = 3;
			DrawTable(g, x4, y, tableW, tableH, qlist1_[0], qlist1_[1]);

			int y6 = y + 3;
			// Each qlistL1_ row shows a label, a value and its points. A null text template means
			// the value is money and goes through YEN; otherwise LT fills it in. Points appear
			// only in modes above 0.
			for (int i = 0; i < qlistL1_.Length; i++) {
				int x6 = x4;
				g.SetColor(255, 255, 255);
				g.DrawString(AppData.PLAYPOINTTEXTS[i][0], (float)(x6 + qlist1_[0][0] / 2), (float)y6, 2);
					
				x6 += qlist1_[0][0];
				string s = AppData.PLAYPOINTTEXTS[i][1];
				if (s == null) {
					s = YEN(qlistL1_[i][0]);
				} else {
					s = LT(s, "" + qlistL1_[i][0]);
				}
				int x7 = x6 + qlist1_[0][1] - 5;
				// In mode 0 the values stay hidden for the first 5 frames. After that they are
				// offset by an easing from -1 to 0 over a single frame.
				if (mode_ == 0) {
					if (frame_ < 5) {
						s = string.Empty;
					} else {
						x7 = x7 + Graph.Easing(-1, 0, 1, frame_ - 5, TYPE_LVUP_TECHNOLOGY_CONFIRM);
					}
				}
				g.SetColor(255, 255, 255);
				g.DrawString(s, (float)x7, (float)y6, 4);

				x6 += qlist1_[0][1];
				if (mode_ > 0) {
					g.DrawString(Comma(qlistL1_[i][1]) + "pt", (float)(x6 + qlist1_[0][2] - 5), (float)y6, 4);
				}

				y6 = y6 + 17;
			}

			y = MyFormBase.GetBoxFooterY(rect2[8]);
			// With switch1_ set, two ranking buttons are drawn and each registers its index in its
			// touch value. Otherwise only the plain dismiss touch is registered.
			if (switch1_) {
				string[] ss = new string[] { "自分の順位", "ランキング" };
				for (int i = 0; i < 2; i++) {
					string s = ss[i];
					int[] r = apdat_.GetEvenlyDivisionArea(rect2[9] + 10, rect2[7] - 10, 0, i, 2);
					int w3 = TYPE_ANALYZE;
					g.SetColor(0, 0, 0);
					int[] ri = DrawCommand(g, s, r[2] - w3 / 2, y, w3, 2, i == select_, i == select_);
					surface.GameView.AddTouch(g, 2, ri[0], ri[1], ri[2], ri[3], 131072 | i);
				}
			} else {
				surface.GameView.AddTouch(2);
			}
		} else if (type_ == TYPE_LOGIN_BONUS || type_ == TYPE_ESTIMATE_BONUS) {
			// The bonus panel grows from the centre at (120, 120): value3_ is a percentage of the
			// full size. Its height holds one 19-pixel row per ary2_ entry. At value3_ 50 the
			// panel is half size. The review bonus panel is 17 pixels shorter because it has a
			// single header line.
			int H = 19;
			int W = TYPE_WAPPEN_DETAIL;
			int h = TYPE_LVUP_TECHNOLOGY_LIST + (ary2_.Size() - 1) * H;
			if (type_ == TYPE_ESTIMATE_BONUS) {
				h = h - 17;
			}
			int w = W * value3_ / 100;
			int h1 = h * value3_ / 100;
			int x = 120 - w / 2;
			int y = 120 - h1 / 2;
			// Mode 0 draws only a white rectangle with alpha value2_ as the panel opens. Modes 1
			// and 2 draw the framed panel, and value2_ above 0 adds a white flash over it at the
			// end.
			if (mode_ == 0) {
				g.SetColor(255, 255, 255, value2_);
				g.FillRect((float)x, (float)y, (float)w, (float)h1);
			} else if (mode_ == 1 || mode_ == 2) {
				g.SetColor(TYPE_WAIRO_GIFT, TYPE_AUTO_SAVE, TYPE_TEAM_INFO);
				g.DrawRect2((float)x, (float)y, (float)w, (float)h1);
				g.SetColor(255, 255, 255);
				g.DrawRect2((float)(x + 1), (float)(y + 1), (float)(w - 2), (float)(h1 - 2));
				g.SetColor(255, 233, 204);
				g.DrawRect2((float)(x + 2), (float)(y + 2), (float)(w - 4), (float)(h1 - 4));
				AppData.FillRect(g, x + 3, y + 3, w - 6, h1 - 6, LOGIN_BONUS_BG_START_COLOR, LOGIN_BONUS_BG_END_COLOR, 2);
				if (type_ == TYPE_LOGIN_BONUS) {
					int y2 = y + 7;
					// The value stored at save_.ints[TYPE_PAWN_SHOP] is the number printed in the
					// consecutive-launch line. When it is 1 or less that line is skipped and the
					// single heading moves down 8 pixels.
					if ((int)apdat_.save_.ints[TYPE_PAWN_SHOP] <= 1) {
						y2 = y2 + 8;
					}
					g.SetColor(30, 30, 30);
					g.DrawString(MyFormBase.LT("日付が変わりました"), (float)(x + w / 2), (float)y2, 2);
					if ((int)apdat_.save_.ints[TYPE_PAWN_SHOP] > 1) {
						g.DrawString(MyFormBase.LT("<0>日連続起動!", "" + apdat_.save_.ints[TYPE_PAWN_SHOP]), (float)(x + w / 2), (float)(y2 + 17), 2);
					}
				} else if (type_ == TYPE_ESTIMATE_BONUS) {
					g.SetColor(30, 30, 30);
					g.DrawString(MyFormBase.LT("評価を送信完了!"), (float)(x + w / 2), (float)(y + 7), 2);
				}
				// d shifts everything below the header up 17 pixels for the review bonus, which
				// has one header line fewer.
				int d = 0;
				if (type_ == TYPE_ESTIMATE_BONUS) {
					d = -17;
				}
				g.SetColor(255, 227, TYPE_BELL_EXEC);
				g.FillRect((float)(x + w / 2 - TYPE_ANALYZE_ITEM), (float)(y + 39 + d), 151f, (float)(18 + (ary2_.Size() - 1) * H));
				int y3 = y + 42 + d;
				for (int i = 0; i < ary2_.Size(); i++) {
					game.DataPack pack = (game.DataPack)ary2_.ElementAt(i);
					if (type_ == TYPE_LOGIN_BONUS) {
						int M = 17;
						// Each reward row centres an icon-plus-number pair in a width of 17 + 8
						// per digit + 5. For the login bonus the digit count comes from value1_.
						// With 3 digits, w1 is 46: the icon sits 23 left of centre and the number
						// ends 23 right of it.
						int w1 = M + main.Util.GetNumFigures(value1_) * 8 + 5;
						data.ItemData itemData = pack.GetItemData();
						if (itemData.id_ == 10) {
							apdat_.resCom_.DrawSeb(g, (float)(x + w / 2 - w1 / 2), (float)y3, TYPE_CHOOSE_PARTS_SE);
						} else if (itemData.id_ == 20) {
							apdat_.resCom_.DrawSeb(g, (float)(x + w / 2 - w1 / 2 - 3), (float)(y3 - 4), TYPE_SALEPLANE_LIST);
						}
						apdat_.DrawNumImage(g, 38, (long)pack.opt_[0], (float)(x + w / 2 + w1 / 2), (float)y3, 0, 4);
					} else if (type_ == TYPE_ESTIMATE_BONUS) {
						int M = 17;
						int w1 = M + main.Util.GetNumFigures(pack.opt_[0]) * 8 + 5;
						data.ItemData itemData = pack.GetItemData();
						// Category 5 rewards are shown as money. Their width comes from the
						// formatted YEN string in opt_[1], but the amount drawn is opt_[0].
						if (itemData.category_ == 5) {
							w1 = M + g.GetFont().StringWidth(YEN((long)pack.opt_[1])) + 5;
						}
						g.SetColor(30, 30, 30);
						if (itemData.category_ == 5) {
							apdat_.DrawIcon(g, x + w / 2 - w1 / 2, y3 - 1, itemData, false);
							g.DrawString(YEN((long)pack.opt_[0]), (float)(x + w / 2 + w1 / 2), (float)y3, 4);
						} else {
							apdat_.DrawIcon(g, x + w / 2 - w1 / 2, y3, itemData, false);
							apdat_.DrawNumImage(g, 38, (long)pack.opt_[0], (float)(x + w / 2 + w1 / 2), (float)y3, 0, 4);
						}
					}
					y3 += H;
				}
				// d grows by the height of the extra rows so the footer sprite and the button
				// follow the list's length.
				d += (ary2_.Size() - 1) * H;
				apdat_.resGame_.DrawSeb(g, (float)(x + TYPE_PUPIL_DELETE_LIST), (float)(y + 44 + d), 33);

				if (mode_ == 2) {
					g.SetColor(30, 30, 30);
					DrawCommand(g, "ﾎﾞｰﾅｽをうけとる", x + w / 2, y + TYPE_IMPROVE_CONFIRM + d, 2, true, 10, true);
				}
				// Each ary1_ entry is {x, y, frame}, drawn relative to the panel's top-left and
				// shifted by d.
				if (ary1_ != null) {
					for (int i = 0; i < ary1_.Size(); i++) {
						int[] b = (int[])ary1_.ElementAt(i);
						apdat_.resCom_.DrawSeb(g, (float)(x + b[0]), (float)(y + b[1] + d), TYPE_INVENTORY_SELECT, b[2]);
					}
				}

				if (value2_ > 0) {
					g.SetColor(255, 255, 255, value2_);
					g.FillRect((float)x, (float)y, (float)w, (float)h1);
				}
			}
			surface.GameView.AddTouch(2);
		} else if (type_ == TYPE_CHARA_COMMAND_MENU) {
			DrawMenu(g, 0);
		} else if (type_ == TYPE_LOST_COMMAND_MENU) {
			DrawMenu(g, 0);
		} else if (type_ == TYPE_PLANE_SORT_MENU) {
			DrawMenu(g, 2);
		} else if (type_ == TYPE_SE_BOOK) {
			// Special-effect book: list1_ holds ids into specialEffectData_, and 6 rows are shown
			// from scrollValue_. Every row drawn sets read_, so merely scrolling past an entry
			// marks it as read.
			int[] rect3 = DrawWindow(g, 218, TYPE_LOST_COMMAND_MENU, "特性図鑑", 8, 24, 21, 4);
			int x = rect3[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect3[6]);
			g.SetColor(60, 100, 200);
			g.DrawString("ゲーム中に発見した特性の一覧", 120f, (float)y, 2);
			DrawScroll(g, rect3, list1_.Length, 6, 0, 131072);
			int h = 18;
			x = rect3[9] + 10;
			y = rect3[6] + 10;
			for (int i = scrollValue_; i < scrollValue_ + 6; i++) {
				if (i >= list1_.Length) break;
				var se = apdat_.specialEffectData_[list1_[i]];
				int col = AppData.COLOR_FONT_BLACK;
				bool 選択中 = select_ == i;
				if (選択中) {
					int x2 = x + 40;
					int w = rect3[7] - 20;
					g.SetColor(AppData.COLOR_SELECT_BG);
					g.FillRect((float)(x2 - 1), (float)(y - 1), (float)(w - x2 + 2), 14f);
					col = AppData.COLOR_SELECT_TEXT;
				}
				surface.GameView.AddTouch(g, 12, x - 1, y - 1, rect3[7] - 10 - x + 2, 14, 131072 | i);
				apdat_.DrawSpeicalEffectIcon(g, x, y - 1, se.id_, int.MaxValue, false);
				g.SetColor(col);
				g.DrawString(se.name_, (float)(x + 40), (float)y);
				se.read_ = true;
				if (se.new_) {
					apdat_.DrawNew(g, x - 6, y - 2, 0, 0.67f);
				}
				y += h;
			}
			// The explanation is shown only when select_ indexes a real entry, which also guards
			// an empty list.
			if (select_ < list1_.Length && list1_.Length > 0) {
				var se2 = apdat_.specialEffectData_[list1_[select_]];
				y = MyFormBase.GetBoxFooterY(rect3[8]);
				g.SetColor(30, 30, 30);
				g.DrawString2(se2.explain_, 120f, (float)y, 2);
			}
		} else if (type_ == TYPE_ATTRIBUTE_CHART) {
			// Attribute chart: the header row draws list2_ in reverse from the right edge, one
			// column every 18 pixels, so list2_'s last entry is the leftmost icon. Each list1_ row
			// is 17 pixels high.
			int[] rect4 = DrawWindow(g, 226, 204, "属性相性", 8, 24, 21, 4);
			int W2 = 17;
			int W3 = 18;
			int x = rect4[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect4[6]);
			var a = apdat_.attributeData_[list1_[select_]];
			for (int i = 0; i < list2_.Length; i++) {
				var a4 = apdat_.attributeData_[list2_[list2_.Length - 1 - i]];
				int num = rect4[7] - 5 - i * W3;
				apdat_.resCom_.DrawSebAnchor(g, (float)(num - W3 / 2), (float)(y - 1), 17, a4.id_, 2);
			}
			int cursorX = int.MaxValue;
			int cursorY = int.MaxValue;
			y = rect4[6] + 6;
			for (int j = 0; j < list1_.Length; j++) {
				var data2 = apdat_.attributeData_[list1_[j]];
				int rowY = y + j * W2;
				bool 選択中 = select_ == j;
				if (選択中) {
					int bgX = x + 18;
					int bgRight = rect4[7] - 5;
					g.SetColor(AppData.COLOR_SELECT_BG);
					g.FillRect((float)(bgX - 1), (float)(rowY - 1), (float)(bgRight - bgX + 2), 14f);
					cursorX = x - 10;
					cursorY = rowY + 6;
				}
				surface.GameView.AddTouch(g, 11, x - 1, rowY - 1, rect4[7] - 10 - x + 2, 14, 131072 | j);
				// Each row's icon is drawn from a fixed partsData_ entry tinted by the row's
				// attribute. Attribute id 7 uses a different entry.
				int n = 710;
				if (data2.id_ == 7) n = 960;
				apdat_.DrawIcon(g, x - 5, rowY - 2, apdat_.partsData_[n], true, data2.id_, (game.Airplane)null);
				// Each cell shows the row attribute's affinity against the column attribute, using
				// the same reversed column order as the header, with the affinity value as the
				// sprite frame.
				for (int k = 0; k < list2_.Length; k++) {
					int colX = rect4[7] - 5 - k * W3;
					var data3 = apdat_.attributeData_[list2_[list2_.Length - 1 - k]];
					int affinity = data2.affinities_[data3.id_];
					apdat_.resCom_.DrawSebAnchor(g, (float)(colX - W3 / 2), (float)(rowY - 1), TYPE_FLOOR_BUILD, affinity, 2);
				}
			}
			// Vertical rules go on the left edge of each column and horizontal rules between rows
			// (from row 1), drawn after the cells so they lie on top. The selection cursor is
			// drawn last.
			for (int i = 0; i < list2_.Length; i++) {
				int lineX = rect4[7] - 5 - i * W3;
				g.SetColor(AppData.COLOR_RULED_LINE);
				g.DrawLine((float)(lineX - W3), (float)(rect4[6] + 3), (float)(lineX - W3), (float)(rect4[8] - 4), 1f);
			}
			for (int j = 1; j < list1_.Length; j++) {
				int lineY = y + j * W2;
				g.SetColor(AppData.COLOR_RULED_LINE);
				g.DrawLine((float)(rect4[9] + 3), (float)(lineY - 3), (float)(rect4[7] - 4), (float)(lineY - 3), 1f);
			}
			if (cursorX != int.MaxValue) {
				apdat_.resCom_.DrawSeb(g, (float)cursorX, (float)cursorY, 2);
			}
			y = MyFormBase.GetBoxFooterY(rect4[8]);
			g.SetColor(60, 100, 200);
			g.DrawString2(a.name_, (float)rect4[9], (float)y);
			int x4 = rect4[9] + 24;
			TextLayout.Draw(g, a.explain_, (float)x4, (float)y, (float)(rect4[7] - x4), 12f, Graphics.GetColorOfRGB(30, 30, 30), 0, 0);
		} else if (type_ == TYPE_TOWN_INFO) {
			// Town info: page_ picks the town from list1_, and the window shows page_ out of the
			// list length.
			int[] rect5 = DrawWindow(g, 218, TYPE_BILLING_ERR, "村情報", 8, 34, 21, 4, page_, list1_.Length);
			int x = rect5[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect5[6]);
			var t = apdat_.townData_[list1_[page_]];
			int[] point = DrawFieldBarImage(g, rect5[9] + 2, y - 8, rect5[10] - 5, t.GetField(), false);
			apdat_.DrawResident(g, rect5[9] + 18, point[1] + 14, 1, 1, apdat_.characters_[t.chara_]);
			g.SetColor(AppData.COLOR_SELECT_TEXT);
			g.DrawStringBold(t.name_, (float)(rect5[9] + 30), (float)point[1], AppData.COLOR_SELECT_BG);
			g.SetColor(AppData.COLOR_SELECT_TEXT);
			g.DrawStringBold("発展度", 145f, (float)point[1], AppData.COLOR_SELECT_BG);
			// Growth is stored in hundredths of a percent. 7550 shows as "75%". Values of 10000
			// and above are drawn in yellow with a different outline.
			int growth = t.GetGrowth();
			if (growth >= 10000) {
				g.SetColor(255, 255, 0);
				g.DrawStringBold(growth / 100 + "%", (float)(rect5[7] - 10), (float)point[1], Graphics.GetColorOfRGB(0, TYPE_BELL_FIELD, 255), 4);
			} else {
				g.SetColor(255, 255, 255);
				g.DrawStringBold(growth / 100 + "%", (float)(rect5[7] - 10), (float)point[1], Graphics.GetColorOfRGB(30, 30, 30), 4);
			}
			// aryList_[page_] lists the town's goods, 5 rows at a time. Pack types 1 and 10 are
			// items. Types 0 and 4 are parts: type 4 has only part data and no instance, so it
			// shows no price.
			java.util.Vector v = aryList_[page_];
			DrawScroll(g, rect5, v.Size(), 5, 0, -1);
			int h = 18;
			y = rect5[6] + 8;
			for (int i = scrollValue_; (i < (scrollValue_ + 5)); i++) {
				if (i >= v.Size()) {
					break;
				}
				game.DataPack pack = (game.DataPack)v.ElementAt(i);

				bool isNew = false;
				bool f = false;
				long price = 0L;
				if (pack.type_ == 1 || pack.type_ == 10) {
					data.ItemData itemData = pack.GetItemData(true);
					itemData.read_ = true;
					isNew = itemData.new_;
					apdat_.DrawIcon(g, x, y - 3, itemData, false);
					f = itemData.IsUnique();
					price = itemData.GetPrice();
				} else if (pack.type_ == 0 || pack.type_ == 4) {
					game.Parts parts = null;
					if (pack.type_ == 0) {
						parts = pack.GetParts();
					}
					data.PartsData partsData = null;
					if (parts != null) {
						partsData = parts.GetData();
					} else {
						partsData = pack.GetPartsData();
					}
					partsData.read_ = true;
					isNew = partsData.new_;
					if (parts != null) {
						apdat_.DrawIcon(g, x, y - 2, parts, false, true, true, true, (game.Airplane)null);
					} else {
						apdat_.DrawIcon(g, x, y - 2, partsData, false, (game.Airplane)null);
					}
					if (parts != null) {
						price = parts.GetPrice();
					}
				}
				g.SetColor(30, 30, 30);
				string name = pack.GetName();
				g.DrawString(name, (float)(x + 20), (float)y, 17);
				if (price > 0L) {
					g.DrawString(YEN(price), (float)(rect5[7] - 10), (float)y, 4);
					if (pack.type_ == 1 || pack.type_ == 10) {
						int a6 = (pack.GetItemData(true)).GetRank();
						if (a6 != -1) {
							apdat_.resCom_.DrawSeb(g, (float)(x + 20 + 60 + 10), (float)y, TYPE_ARMS_SELECT, a6);
						}
					}
				}

				// A stock count is shown only for unique items with a positive opt_[0].
				if ((pack.opt_ [0] > 0) && f) {
					apdat_.DrawNumImage(g, 35, (long)pack.opt_[0], (float)(rect5[7] - 60), (float)(y + 1), 0, 4);
				}
				if (isNew) {
					apdat_.DrawNew(g, x - 6, y - 2, 0, 0.67f);
				}
				y += h;
			}

			y = MyFormBase.GetBoxFooterY(rect5[8]);
			g.SetColor(0, 0, 0);
			int[] a7 = DrawCommand(g, "この村を目指す", 120, y, 2, true, 10, true);
			surface.GameView.AddTouch(g, 2, a7[0], a7[1], a7[2], a7[3], 0, TouchOption.Create(2));
		} else if (type_ == TYPE_AIRPLANE_BOOK) {
			// Airplane book: the view and stat drawing are wrapped in try/finally so
			// drawAirplaneViewRenderPlane_ is set back to true even if drawing throws.
			int[] rect6 = DrawWindow(g, 230, 225, "機体図鑑", 8, 24, 21, 4, page_, list1_.Length);
			int x = rect6[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect6[6]);
			var a = airplane_;
			int planeType = a.GetPlaneType();
			apdat_.resCom_.DrawSeb(g, (float)rect6[9], (float)(y - 1), TYPE_ADD_FLOOR, planeType);
			g.SetColor(60, 100, 200);
			g.DrawString(data.AirplaneData.TYPENAMES[planeType], (float)(rect6[9] + 18), (float)y);
			g.SetColor(30, 30, 30);
			g.DrawString(a.GetData().GetName(), 145f, (float)y, 2);
			int viewY = rect6[6] + 6;
			int h = TYPE_LOTTERY_SELECT;
			int x4 = rect6[9] + 6;
			int w = rect6[7] - 6 - x4;
			try {
				DrawAirplaneView(g, x4, viewY, w, h, viewY + h - 12, a, TYPE_PAWN_SHOP);
				y = viewY + h + 9;
				int num = y;
				int h2 = 25;
				g.SetColor(AppData.COLOR_RULED_LINE);
				g.DrawLine((float)(rect6[9] + 2), (float)(viewY + h + 3), (float)(rect6[7] - 3), (float)(viewY + h + 3), 1f);
				// Stats are laid out in 3 columns of 2: column i / 2, row i % 2, 25 pixels apart.
				// This order places stats 0 and 1 in the first column, 2 and 3 in the second, and
				// 5 above 4 in the third.
				int[] rank13 = new int[] {
					0, 1, 2, 3, 5, 4
				};
				for (int i = 0; i < rank13.Length; i++) {
					int stat = rank13[i];
					int[] r = apdat_.GetEvenlyDivisionArea(rect6[9] + 10, rect6[7] - 10, 10, i / 2, 3);
					num = y + i % 2 * h2;
					g.SetColor(30, 30, 30);
					apdat_.DrawNumImage(g, 35, (long)a.GetSpeck(stat), (float)r[1], (float)(num + 1), 0, 4);
					apdat_.DrawStatusGauge(g, r[0], num + 12, r[1] - r[0], a, stat);
					// Stats 0 and 1 are labelled with icons from SPECKICONS. The others use text
					// from SPECKNAMES.
					if (stat == 0 || stat == 1) {
						apdat_.resCom_.DrawSeb(g, (float)r[0], (float)num, TYPE_RECRUIT_LIST, data.AirplaneData.SPECKICONS[stat]);
					} else {
						g.SetColor(60, 100, 200);
						g.DrawString(data.AirplaneData.SPECKNAMES[stat], (float)r[0], (float)num);
					}
				}
			} finally {
				drawAirplaneViewRenderPlane_ = true;
			}
			y = MyFormBase.GetBoxFooterY(rect6[8]);
			g.SetColor(60, 100, 200);
			g.DrawString(airplane_.GetExplain(), 120f, (float)y, 2);
		} else if (type_ == TYPE_EQUIP_ITEM) {
			int[] rect7 = DrawWindow(g, 218, 206, "パイロットの装備", 8, 24, 21, 4);
			int x1 = rect7[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect7[6]);
			// arg1_ is the equipment slot. EQUIP_TO_CATEGORY turns it into the item category,
			// which picks the main-status column header and the wording when nothing can be
			// equipped.
			int categoryId = data.Character.EQUIP_TO_CATEGORY[arg1_];
			apdat_.DrawHuman(g, rect7[9] + 8, y + 13, 1, 0, chara_, 0, 0, -1);
			g.SetColor(60, 100, 200);
			g.DrawString(chara_.name_, (float)(rect7[9] + 20), (float)y);
			g.DrawString("所持", (float)rect7[7], (float)y, 4);
			int statusType = data.ItemData.GetEquipMainStatus(categoryId);
			if (statusType != -1) {
				g.DrawString(data.Character.STATUSNAME[statusType], (float)(rect7[7] - 50), (float)y, 4);
			}
			DrawScroll(g, rect7, ary1_.Size(), 6, 0, 131072);
			
			y = rect7[6] + 10;
			for (int i = scrollValue_; i < scrollValue_ + 6; i++) {
				if (i >= ary1_.Size()) break;
				game.DataPack pack = (game.DataPack)ary1_.ElementAt(i);
				game.Item equipItem2 = null;
				if (pack != null) equipItem2 = pack.GetItem();
				// The currently equipped item_ gets a green band. Its stock is shown one higher
				// because the equipped copy is not counted in GetStock.
				if (item_ != null && item_ == equipItem2) {
					g.SetColor(100, 255, 200);
					g.FillRect((float)(x1 - 1), (float)(y - 2), (float)(rect7[7] - 10 - x1 + 3), 16f);
				}
				if (select_ == i) {
					g.SetColor(AppData.COLOR_SELECT_BG);
					g.FillRect((float)(x1 - 1), (float)(y - 1), (float)(rect7[7] - 10 - x1 + 2), 14f);
				}
				surface.GameView.AddTouch(g, 12, x1 - 1, y - 1, rect7[7] - 10 - x1 + 2, 14, 131072 | i);
				int col = (select_ == i ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30));
				g.SetColor(col);
				// A null DataPack or item is the "remove equipment" row.
				if (equipItem2 == null) {
					g.DrawString("[装備を外す]", 120f, (float)y, 2);
				} else {
					long stock = equipItem2.GetStock();
					if (equipItem2.Equals(item_)) {
						stock += 1;
					}
					apdat_.DrawIcon(g, x1, y - 1, equipItem2, false, true);
					g.DrawString(equipItem2.GetName(), (float)(x1 + 20), (float)y);
					g.DrawString(stock + "個", (float)(rect7[7] - 10), (float)y, 4);
					if (statusType != -1) {
						g.DrawString((long)equipItem2.GetData().equipMainValue_, (float)(rect7[7] - 50), (float)y, 4);
					}
				}
				if (select_ == i) {
					apdat_.resCom_.seb[2].Draw(g, (float)(x1 - 10), (float)(y + 6), apdat_.resCom_.img);
				}
				y += 20;
			}

			// With nothing to equip, the message replaces the list and a touch with a key option
			// is registered, so the screen can still be left.
			if (ary1_.Size() == 0) {
				g.SetColor(60, 100, 200);
				string typeName = data.ItemData.CATEGORYNAMES[categoryId];
				if (categoryId == 17 || categoryId == 18) {
					typeName += "装備";
				}
				g.DrawString("装備可能な" + typeName + "がありません", 120f, (float)y, 2);
				surface.GameView.AddTouch(2, 0, TouchOption.Create().Keys(new int[] { 4194304 }));
			}
			
			y = rect7[8] - 22;
			g.SetColor(AppData.COLOR_RULED_LINE);
			g.DrawLine((float)(rect7[9] + 2), (float)y, (float)(rect7[7] - 2), (float)y, 1f);
			y = y + 4;
			game.Item equipItem = null;
			// equipItem is the selected row's item, or null for the remove row. DrawEquipInfo
			// receives it either way. The footer explains the item or, when nothing is selected
			// but something is equipped, says it will be removed.
			if (select_ < ary1_.Size() && ary1_.ElementAt(select_) != null) {
				var pack = (game.DataPack)ary1_.ElementAt(select_);
				equipItem = pack.GetItem();
			}
			DrawEquipInfo(g, rect7, equipItem, chara_, arg1_);
			if (equipItem != null) {
				g.SetColor(30, 30, 30);
			}

			y = MyFormBase.GetBoxFooterY(rect7[8]);
			g.SetColor(60, 100, 200);
			if (equipItem != null) {
				TextLayout.Draw(g, equipItem.GetExplain(), (float)(rect7[3] + 5), (float)y, (float)(rect7[4] - 10), 12f, g.GetColor(), 0, 34);
			} else if (item_ != null) {
				g.DrawString(item_.GetName() + "を外します", 120f, (float)y, 2);
			}
		} else if (type_ == TYPE_INVENTORY_SELECT) {
			// Inventory picker: list1_ holds item ids, with -1 as the "remove" row. The header
			// counts only real ids as kinds.
			int[] rect8 = DrawWindow(g, 218, TYPE_DIALOG_STAMINA, "積み込む道具を選ぶ", 8, 24, 21, 4);
			int x1 = rect8[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect8[6]);

			int no = 0;
			for (var i = 0; i < list1_.Length; i++) {
				if (list1_[i] != - 1) no++;
			}
			g.SetColor(60, 100, 200);
			g.DrawString(no + "種類", (float)(rect8[9] + 10), (float)y);
			g.DrawString("所持", (float)(rect8[7] - 10), (float)y, 4);
			DrawScroll(g, rect8, list1_.Length, 6, 0, 131072);

			// object_ is read as an int array: obj[0] is the id of the item already loaded. When
			// obj[1] is 0 that item's stock is shown one higher.
			int[] obj = (int[])object_;
			y = rect8[6] + 10;
			for (var i = scrollValue_; i < scrollValue_ + 6; i++) {
				if (i >= list1_.Length) break;
				data.ItemData itemData = null;
				if (list1_[i] != - 1) {
					itemData = apdat_.itemData_[list1_[i]];
				}
				if (itemData != null && obj[0] == itemData.id_) {
					g.SetColor(100, 255, 200);
					g.FillRect((float)(x1 - 1), (float)(y - 2), (float)(rect8[7] - 10 - x1 + 3), 16f);
				}
				if (select_ == i) {
					g.SetColor(AppData.COLOR_SELECT_BG);
					g.FillRect((float)(x1 - 1), (float)(y - 1), (float)(rect8[7] - 10 - x1 + 2), 14f);
				}
				surface.GameView.AddTouch(g, 12, x1 - 1, y - 1, rect8[7] - 10 - x1 + 2, 14, 131072 | i);
				int col = (select_ == i ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30));
				g.SetColor(col);
				if (itemData == null) {
					g.DrawString("[外す]", 120f, (float)y, 2);
				} else {
					long stock = itemData.GetStock();
					if (itemData.id_ == obj[0] && obj[1] == 0) {
						stock += 1;
					}
					apdat_.DrawIcon(g, x1, y - 1, itemData, false);
					g.DrawString(itemData.GetName(), (float)(x1 + 20), (float)y);
					// Out-of-stock items show their price next to shop resident 26, and their
					// count is greyed.
					if (stock == 0L) {
						string price = YEN(itemData.GetPrice());
						apdat_.DrawResident(g, rect8[7] - 40 - g.StringWidth(price) - 12, y + 12, 1, 2, apdat_.characters_[26]);
						g.DrawString(price, (float)(rect8[7] - 40), (float)y, 4);
					}
					if (stock == 0L) {
						g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
					}
					g.DrawString(stock + "個", (float)(rect8[7] - 10), (float)y, 4);
				}
				if (select_ == i) {
					apdat_.resCom_.seb[2].Draw(g, (float)(x1 - 10), (float)(y + 6), apdat_.resCom_.img);
				}
				y += 20;
			}
			if (list1_.Length == 0) {
				g.SetColor(60, 100, 200);
				g.DrawString("携帯出来る道具がありません", 120f, (float)y, 2);
				surface.GameView.AddTouch(2, 0, TouchOption.Create().Keys(new int[] { 4194304 }));
			}
			
			y = MyFormBase.GetBoxFooterY(rect8[8]);
			g.SetColor(60, 100, 200);
			// The explanation needs a non-empty list and a real id at select_. The remove row has
			// none.
			if (list1_.Length > 0 && list1_[select_] != - 1) {
				g.DrawString2(apdat_.itemData_[list1_[select_]].explain_, 120f, (float)y, 2);
			}
		} else if (type_ == TYPE_USE_INVENTORY_SELECT) {
			// Tool-use picker over apdat_.advInventory_. field is true when the base form is the
			// field form. Items whose skill cannot be used in the current context are greyed, and
			// the footer says why.
			var rect9 = DrawWindow(g, 218, TYPE_WAIRO_GIFT, "どれを使いますか？", 8, 24, 21, 4);
			int x = rect9[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect9[6]);
			bool field = formMan_.GetForm(0) == apdat_.frmField_;

			g.SetColor(60, 100, 200);
			g.DrawString("効果時間", (float)(rect9[7] - 50), (float)y, 4);
			g.DrawString("範囲", (float)(rect9[7] - 10), (float)y, 4);
			y = rect9[6] + 10;
			for (var i = 0; i < apdat_.advInventory_.Length; i++) {
				data.ItemData itemData = apdat_.advInventory_[i];
				data.SkillData skill = null;
				if (itemData != null) skill = apdat_.skillData_[itemData.toolSkilId_];
				if (select_ == i) {
					g.SetColor(AppData.COLOR_SELECT_BG);
					g.FillRect((float)(x - 1), (float)(y - 2), (float)(rect9[7] - 10 - x + 2), 16f);
				}
				TouchOption filter = null;
				surface.GameView.AddTouch(g, 11, x - 1, y - 1, rect9[7] - 10 - x + 2, 14, 131072 | i, filter);
				apdat_.DrawIcon(g, x, y - 1, itemData, true);
				int col = (select_ == i ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30));
				if (itemData != null) {
					bool f2 = true;
					// An item is usable in the field only if its skill passes IsField, and in
					// battle only if it passes IsBattle. skill is only read when itemData is not
					// null.
					if ((field && !skill.IsField()) || (!field && !skill.IsBattle())) {
						f2 = false;
					}
					int x2 = x + 20;
					g.SetColor(col);
					if (!f2) {
						g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
					}
					g.DrawString(itemData.GetName(), (float)x2, (float)y);
					if (select_ == i) {
						g.SetColor(col);
					} else {
						g.SetColor(60, 100, 200);
					}
					g.SetColor(col);
					g.DrawString(data.PartsData.SCOPENAMES[skill.scope_], (float)(rect9[7] - 10), (float)y, 4);
					if (skill.enchantTurn_[0] > 0) {
						g.DrawString(skill.enchantTurn_[0] + "ﾀｰﾝ", (float)(rect9[7] - 50), (float)y, 4);
					}
				}
				if (select_ == i) {
					apdat_.resCom_.seb[2].Draw(g, (float)(x - 10), (float)(y + 6), apdat_.resCom_.img);
				}
				y += 20;
			}

			y = rect9[8] - 22;
			g.SetColor(AppData.COLOR_RULED_LINE);
			g.DrawLine((float)(rect9[9] + 2), (float)y, (float)(rect9[7] - 2), (float)y, 1f);
			y = y + 4;
			// advInventory_[select_] is read directly, so select_ must stay within the inventory
			// length.
			if (apdat_.advInventory_[select_] != null) {
				g.SetColor(30, 30, 30);
				g.DrawString2(apdat_.advInventory_[select_].explain_, 120f, (float)y, 2);
			}

			y = MyFormBase.GetBoxFooterY(rect9[8]);
			if (apdat_.advInventory_[select_] != null) {
				data.SkillData skill = apdat_.advInventory_[select_].GetSkill();
				// Skills that fail IsSing are reported as always active before the field and
				// battle checks are reached.
				if (!skill.IsSing()) {
					g.SetColor(100, 100, 100);
					g.DrawString("このスキルは常に有効です", 120f, (float)y, 2);
				} else if (field && !skill.IsField()) {
					g.SetColor(100, 100, 100);
					g.DrawString("フィールドでは使えません", 120f, (float)y, 2);
				} else if (!field && !skill.IsBattle()) {
					g.SetColor(100, 100, 100);
					g.DrawString("戦闘中は使えません", 120f, (float)y, 2);
				} else {
					g.SetColor(60, 100, 200);
					g.DrawString("タッチして使用します", 120f, (float)y, 2);
				}
			}
		} else if (type_ == TYPE_USE_TOOL_SELECT) {
			// Tool selection shows 5 fixed rows from scrollValue_. Rows past the end of qlist1_
			// still get a highlight and a touch region, starting at x1 instead of the icon offset.
			int[] rect10 = DrawWindow(g, 218, TYPE_METHODLOAD, "使用するｱｲﾃﾑを選びましょう", 8, 24, 21, 4);
			int x1 = rect10[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect10[6]);

			DrawScroll(g, rect10, qlist1_.Length, 5, 0, 131072);
			y = MyFormBase.GetBoxHeaderY(rect10[6]);
			g.SetColor(60, 100, 200);
			g.DrawString("時間", (float)(rect10[7] - 50), (float)y, 4);
			g.DrawString("所有", (float)(rect10[7] - 10), (float)y, 4);
			int x2 = rect10[7] - 10;
			y = rect10[6] + 10;
			for (var i = 0; i < 5; i++) {
				int no = scrollValue_ + i;
				int x3 = ((no < qlist1_.Length) ? (x1 + 20) : x1);
				if (select_ == no) {
					g.SetColor(AppData.COLOR_SELECT_BG);
					g.FillRect((float)(x3 - 1), (float)(y - 1), (float)(x2 - x3 + 2), 14f);
				}
				surface.GameView.AddTouch(g, 12, x3 - 1, y - 1, x2 - x3 + 2, 14, 131072 | no);
                if (no < qlist1_.Length) {
					// Each qlist1_ entry is {item id, remaining, total}. When remaining is not -1
					// the item is in use, and the gauge shows total - remaining of total.
					// Otherwise the item's use time is shown instead.
					var itemData = apdat_.itemData_[qlist1_[no][0]];
                    apdat_.DrawIcon(g, x1, y - 1, itemData, false);
                    int stock = (int)itemData.GetStock();
                    if (stock == 0) {
                        g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                    } else if (select_ == no) {
                        g.SetColor(AppData.COLOR_SELECT_TEXT);
                    } else {
                        g.SetColor(AppData.COLOR_FONT_BLACK);
                    }
                    g.DrawString(itemData.GetName(), (float)(x1 + 20), (float)y, 17);
                    g.DrawString(itemData.GetNumText(stock), (float)(rect10[7] - 10), (float)y, 4);
                    if (qlist1_[no][1] != -1) {
                        apdat_.DrawGauge(g, rect10[7] - 50 - 36, y, 36, qlist1_[no][2] - qlist1_[no][1], qlist1_[no][2], 0);
                    } else {
						long time = itemData.GetUseItemTime(0);
						if (time > 0L) {
							string s = AppData.GetTimeTextUnit(time);
							g.DrawString(s, (float)(rect10[7] - 50), (float)y, 4);
						}
                    }
				}
				if (select_ == no) {
					apdat_.resCom_.seb[2].Draw(g, (float)(x1 - 10), (float)(y + 6), apdat_.resCom_.img);
				}
				y += 20;
			}
			
			y = rect10[8] - 21;
			g.SetColor(AppData.COLOR_RULED_LINE);
			g.DrawLine((float)(rect10[9] + 2), (float)y, (float)(rect10[7] - 3), (float)y, 1f);
			y = y + 4;
			if (select_ < qlist1_.Length) {
				var itemData = apdat_.itemData_[qlist1_[select_][0]];
				TextLayout.Draw(g, itemData.explain_, (float)(rect10[9] + 10), (float)y, (float)(rect10[7] - rect10[9] - 20), 12f, Graphics.GetColorOfRGB(30, 30, 30), 4, 34);
			}

			y = MyFormBase.GetBoxFooterY(rect10[8]);
			g.SetColor(60, 100, 200);
			// The remaining time is kept in seconds and multiplied by 1000 for GetTimeText. 90
			// remaining becomes 90000.
			if (select_ < qlist1_.Length && qlist1_[select_][1] != -1) {
				apdat_.DrawResident(g, rect10[9] + 8, y + 16, 1, 1, apdat_.characters_[0]);
				int a = rect10[9] + 20;
				apdat_.DrawSideFukidashi(g, a, y - 3, rect10[7] - a);
				g.SetColor(30, 30, 30);
				g.DrawString2("あと <co=60,100,200>" + AppData.GetTimeText((long)qlist1_[select_][1] * 1000) + "</co>掛かります", (float)(a + 8), (float)y);
			} else {
				g.DrawString("タッチで使用します", 120f, (float)y, 2);
			}
		} else if (type_ == TYPE_USE_TOOL) {
			// f is true when using the item takes time. The window is 195 high only while choosing
			// such an item (mode 0), which leaves room for the medal input. Otherwise it is 155.
			// In mode 1 with arg1_ 0 it shrinks from 195 to 155 over 5 frames.
			bool f = itemData_.GetUseItemTime(0) > 0L;
			int a = 195;
			if (!f || mode_ != 0) {
				a = a - 40;
				if (mode_ == 1 && f && arg1_ == 0) {
					a = Graph.Easing(195, a, 5, frame_, 0);
				}
			}
			int[] rect11 = DrawWindow(g, TYPE_TECHNOLOGY_LVUP, a, "アイテムの使用", 8, 24, 21, 4);
			int x = rect11[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect11[6]);

			y = MyFormBase.GetBoxHeaderY(rect11[6]);
			g.SetColor(60, 100, 200);
			g.DrawString(itemData_.GetName(), 120f, (float)y, 2);
			y = rect11[6] + TYPE_EQUIP_SKILL;
			
			var rm5 = resEvents_[5];
			rm5.DrawSebAnchor(g, 120f, (float)y, 0, 0, 34);
			y = y + 24;
			
			int human = 99;
			int hy = y;
			int itemx = 120;
			int itemy = y;
			// toolUseEffect_[1] picks a pair of sprite frames: itemDir shows the item closed and
			// itemDir + 1 opened.
			int itemDir = itemData_.toolUseEffect_[1] * 2;
			if (mode_ == 0) {
				apdat_.DrawResident(g, human, hy, 2, loopCounter_ / 10 % apdat_.resResident_.seb[2].GetMaxFrame(), apdat_.characters_[0]);

				if (f) {
					string s = string.Empty;
					// value1_ medals shorten the use time. If it drops to 0 the bubble says it is
					// immediate, drawn in blue.
					long time = itemData_.GetUseItemTime(value1_);
					if (time == 0L) {
						s = "すぐ出来ます";
					} else {
						s = "完了まで " + AppData.GetTimeText(time, false) + " 必要";
					}
					int w1 = g.GetFont().StringWidth(s);
					int[] r1 = apdat_.DrawFukidashiWindow(g, 120f, (float)(hy - 40), w1, true, (float)rect11[9], rect11[10], (float)human);
					g.SetColor(30, 30, 30);
					if (time == 0L) {
						g.SetColor(0, 0, 255);
					}
					g.DrawString(s, (float)(r1[0] + r1[2] / 2), (float)r1[1], 2);
				}
				rm5.DrawSeb(g, (float)itemx, (float)itemy, 3, itemDir);
			} else if (mode_ == 1) {
				// Mode 1 timeline. Frames 0 to 7 show the item and pose 2. Frames 8 to 27
				// alternate poses 3 and 2 in 4-frame steps, overlaying pose 4 on pose 3. From
				// frame 28 the item opens, the reward rises 30 pixels over 6 frames, and the
				// result window follows 13 frames later.
				int cnt2 = frame_;
				if (0 <= cnt2 && cnt2 < 8) {
					rm5.DrawSeb(g, (float)itemx, (float)itemy, 3, itemDir);
					rm5.DrawSeb(g, (float)human, (float)hy, 1, 2);
				}
				cnt2 -= 8;
				if (0 <= cnt2 && cnt2 < 20) {
					rm5.DrawSeb(g, (float)itemx, (float)itemy, 3, itemDir);
					int wa = 2;
					if (cnt2 < 4) wa = 3;
					else if (cnt2 < 8) wa = 2;
					else if (cnt2 < 12) wa = 3;
					if (wa == 3) rm5.DrawSeb(g, (float)human, (float)hy, 1, 4);
					rm5.DrawSeb(g, (float)human, (float)hy, 1, wa);
				}
				cnt2 -= 20;
				if (0 <= cnt2) {
					rm5.DrawSeb(g, (float)itemx, (float)itemy, 3, itemDir + 1);
					if (cnt2 < 4) rm5.DrawSeb(g, (float)human, (float)hy, 1, 4);
					if (cnt2 < 13) rm5.DrawSeb(g, (float)human, (float)hy, 1, 3);
					else rm5.DrawSeb(g, (float)human, (float)hy, 1, (cnt2 - 13) / 10 % 2);
					// The reward and the sparkle are anchored on the opened item's sprite: x2 is
					// its horizontal centre and y2 its bottom edge.
					var spr = rm5.seb[3].GetSprite(itemDir + 1, 0);
					int x2 = itemx + spr[6] + spr[4] / 2;
					int y2 = itemy + spr[7] + spr[5];
					if (cnt2 >= 0) {
						int no = cnt2;
						if (no < rm5.seb[2].GetMaxFrame()) {
							rm5.DrawSeb(g, (float)x2, (float)(y2 - 20), 2, no);
						}
					}
					int ry = Graph.Easing(0, 30, 6, cnt2, TYPE_LVUP_TECHNOLOGY_CONFIRM);
					if (data_.type_ == 10) {
						apdat_.DrawIcon(g, x2 - 7, y2 - 14 - ry, data_.GetItem().GetData(), false);
					} else if (data_.type_ == 0) {
						apdat_.DrawIcon(g, x2 - 8, y2 - 16 - ry, data_.GetParts(), true, true, true, true, (game.Airplane)null);
					}
					if (cnt2 > 13) {
						DrawGetItemWindow(g, rect11[9], rect11[6] - TYPE_ANALYZE_ITEM, rect11[10], rect11[11], cnt2 - 13, ary1_, false);
					}
				}
			}
			// The medal input and its two arrow touches exist only while choosing an item that
			// takes time.
			if (f && mode_ == 0) {
				y = rect11[8] - TYPE_DYMMY2;
				g.SetColor(60, 100, 200);
				g.DrawString("使う青空ﾒﾀﾞﾙ", 120f, (float)y, 2);

				int number = value1_;
				y = y + 20;
				apdat_.resCom_.DrawSeb(g, 90f, (float)(y - 4), TYPE_SALEPLANE_LIST, 0);
				DrawInputValue(g, TYPE_SALEPLANE_LIST, y, number, inputMode_, true, 3);

				int h2 = 30;
				int h3 = 25;
				surface.GameView.AddTouch(g, 25, TYPE_ANALYZE_FINISH, y + 5, apdat_.resCom_.seb[0], 3, 16, TouchOption.Create().Margin(h2, 15, h3, h3));
				surface.GameView.AddTouch(g, 25, TYPE_COMPOSE_MENU, y + 5, apdat_.resCom_.seb[0], 1, 18, TouchOption.Create().Margin(15, h2, h3, h3));
			}

			y = MyFormBase.GetBoxFooterY(rect11[8]);
			if (mode_ == 0) {
				g.SetColor(30, 30, 30);
				// The command reads "start" for timed items and "use" for instant ones, and is
				// only offered in mode 0.
				int[] a2 = DrawCommand(g, f ? "開始する" : "使う", 120, y, 2, true, 10, true);
				surface.GameView.AddTouch(g, 2, a2[0], a2[1], a2[2], a2[3], 0, TouchOption.Create().Margin(31, 31, 9, 18));
			}
		} else if (type_ == TYPE_COMPOSE_MATERIAL) {
			// Material composition: the header shows the target (airplane_ if set, else parts_)
			// and its material slots, ary1_. A summary box follows, then the candidate list ary2_.
			// ary3_ queues icons flying between list and slots.
			int[] rect12 = DrawWindow(g, 230, 219, "合成素材を選びましょう", 8, 24, 27, 0);
			int x1 = rect12[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect12[6]);

			var v = ary2_;
			if (airplane_ != null) {
				apdat_.DrawIcon(g, rect12[9], y - 2, airplane_, true, false, false, 16, 16);
				int x2 = rect12[9] + 20;
				int w = rect12[7] - 10 - 16 * ary1_.Size();
				TextLayout.Draw(g, airplane_.GetName(), (float)x2, (float)y, (float)w, 12f, Graphics.GetColorOfRGB(60, 100, 200), 0, 32);
			} else {
				apdat_.DrawIcon(g, rect12[9], y - 2, parts_, true, true, false, false, (game.Airplane)null);
				int x2 = rect12[9] + 20;
				int w = rect12[7] - 10 - 16 * ary1_.Size();
				TextLayout.Draw(g, parts_.GetName(), (float)x2, (float)y, (float)w, 12f, Graphics.GetColorOfRGB(60, 100, 200), 0, 32);
			}

			int[][] slotCenters = new int[ary1_.Size()][];
			int x = rect12[7];
			// Slots are drawn right to left, and each slot's centre is stored in slotCenters for the
			// fly animations below.
			for (int i = 0; i < ary1_.Size(); i++) {
				// Slots are laid out leftwards from the right edge, starting with the last one, so
				// slot 0 ends up leftmost.
				int num = ary1_.Size() - 1 - i;
				var item = (game.DataPack)ary1_.ElementAt(num);
				bool present = true;
				if (item != null) {
					// A slot with a pending or in-flight animation of kind 1 or TYPE_PAWN_SHOP is
					// drawn empty, so its icon only appears once the flying icon has arrived.
					for (int j = 0; j < ary3_.Size(); j++) {
						int[] anim = (int[])ary3_.ElementAt(j);
						if (anim[0] == 1 || anim[0] == TYPE_PAWN_SHOP) {
							if (anim[1] == num) {
								present = false;
							}
						}
					}
				}
				if (item == null || !present) {
					// Empty and item slots take 14 pixels and parts and plane slots 16, plus 1
					// pixel of gap after each.
					x -= 14;
					apdat_.resCom_.DrawSeb(g, (float)x, (float)(y - 1), TYPE_CREATE_FLOOR_SELECT, 0);
				} else if (item.type_ == 2) {
					x -= 16;
					apdat_.resCom_.DrawSeb(g, (float)x, (float)(y - 3), TYPE_CREATE_FLOOR_SELECT, 3);
					apdat_.DrawIcon(g, x, y - 3, item.GetPlane(), true, true, true, 16, 16);
				} else if (item.type_ == 0) {
					x -= 16;
					apdat_.resCom_.DrawSeb(g, (float)x, (float)(y - 3), TYPE_CREATE_FLOOR_SELECT, 3);
					apdat_.DrawIcon(g, x, y - 3, item.GetParts(), true, true, true, true, (game.Airplane)null);
				} else if (item.type_ == 10) {
					x -= 14;
					apdat_.resCom_.DrawSeb(g, (float)x, (float)(y - 1), TYPE_CREATE_FLOOR_SELECT, 1);
					apdat_.DrawIcon(g, x, y - 1, item.GetItem(), false, true);
				}
				slotCenters[num] = new int[] { x + 7, y + 6 };
				x--;
			}
			apdat_.DrawBox(g, rect12[9], rect12[6], rect12[7], rect12[6] + 24);
			y = rect12[6] + 6;
			int x3 = 0;
			int x4 = 0;
			// x3 totals the experience of all chosen materials and x4 their cost for the target.
			// GetLevelUpInfo(x3) then gives the levels gained in levelUp[0].
			for (int i = 0; i < ary1_.Size(); i++) {
				var item2 = (game.DataPack)ary1_.ElementAt(i);
				x3 += apdat_.GetComposeExp(item2);
				if (airplane_ != null) {
					x4 += airplane_.GetComposeCost(item2);
				} else {
					x4 += parts_.GetComposeCost(item2);
				}
			}
			int[] levelUp = null;
			if (airplane_ != null) {
				levelUp = airplane_.GetLevelUpInfo(x3);
			} else {
				levelUp = parts_.GetLevelUpInfo(x3);
			}
			g.PushFont(10);
			int level = (airplane_ != null ? airplane_.level_ : parts_.level_);
			for (int i = 0; i < 3; i++) {
				int left = rect12[9] + 10;
				int right = rect12[7] - 10;
				if (i == 0 || i == 1) {
					int[] r = apdat_.GetEvenlyDivisionArea(left, TYPE_ACQUIRE_DECORATION, 10, i, 2);
					left = r[0];
					right = r[1];
				} else {
					left = TYPE_LOGIN_BONUS;
				}
				if (i == 0) {
					apdat_.resCom_.DrawSeb(g, (float)left, (float)y, 196, 0);
					apdat_.DrawNumImage(g, 197, (long)level, (float)(right - 20 - 2), (float)y, 0, 4);
					// When a level-up is coming, an arrow bobs after the current level and the new
					// level pulses with a white blend, from 0 to 200 over each 14-tick cycle.
					if (levelUp[0] > 0) {
						apdat_.resCom_.DrawSeb(g, (float)(right - 20 + loopCounter_ / 5 % 2), (float)(y + 5), 0, 5);
						int a = main.Util.Easing2(0, 200, 14, loopCounter_ % 14, 0);
						g.PushBlendMode(1, 255, 255, 255, a);
						apdat_.DrawNumImage(g, 197, (long)(level + levelUp[0]), (float)(right - 13), (float)y, 0, 0);
						g.PopBlendMode();
					}
				} else if (i == 1) {
					apdat_.resCom_.DrawSeb(g, (float)left, (float)(y + 1), TYPE_SALVAGE);
					g.SetColor(30, 30, 30);
					g.DrawString((long)x3, (float)right, (float)(y + 1), 4);
				} else if (i == 2) {
					g.SetColor(60, 100, 200);
					g.DrawString("費用", (float)left, (float)(y + 1));
					g.SetColor(30, 30, 30);
					// The cost turns red when CheckMoney reports that x4 cannot be paid.
					if (!apdat_.CheckMoney(x4)) {
						g.SetColor(255, 0, 0);
					}
					g.DrawString(MyFormBase.YEN((long)x4), (float)right, (float)(y + 1), 4);
				}
			}
			g.PopFont();

			// rect12[6] is moved below the summary box. DrawScroll and the list below use this
			// shifted top.
			rect12[6] = rect12[6] + 27;
			apdat_.DrawBox(g, rect12[9], rect12[6], rect12[7], rect12[8]);
			DrawScroll(g, rect12, v.Size(), 5, 0, 131072);
			int rowHeight = 23;
			int listTop = rect12[6] + 9;
			y = listTop;
			for (int i = scrollValue_; i < scrollValue_ + 5; i++) {
				if (i >= v.Size()) {
					break;
				}
				var item3 = (game.DataPack)v.ElementAt(i);
				bool flag = select_ == i;
				int rowRight = rect12[7] - TYPE_LOTTERY_SELECT;
				int col = (flag ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30));
				if (flag) {
					x = x1 + 20;
					g.SetColor(AppData.COLOR_SELECT_BG);
					g.FillRect((float)(x - 1), (float)(y - 1), (float)(rowRight - x + 2), 14f);
				}
				// opt_[0] is the count already chosen and opt_[1] the count available. Fully used
				// rows are greyed, and mode 0 shows what is left, opt_[1] - opt_[0].
				if (item3.opt_[0] >= item3.opt_[1]) {
					col = Graphics.GetColorOfRGB(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
				}
				surface.GameView.AddTouch(g, 12, x1 + 20 - 1, y - 1, rowRight - (x1 + 20) + 2, 14, 131072 | i, TouchOption.Create().ExtendValues(1441792));
                bool isNew = false;
                if (item3.type_ == 10) {
					game.Item item5 = item3.GetItem();
					apdat_.DrawIcon(g, x1, y - 1, item5, false, true);
					g.SetColor(col);
					g.DrawString(item5.GetName(), (float)(x1 + 20), (float)y, 17);
					if (mode_ == 0) {
						g.SetColor(col);
						g.DrawString(item5.GetNumText(item3.opt_[1] - item3.opt_[0]), (float)(rect12[7] - TYPE_LOTTERY_SELECT), (float)y, 4);
					}
					item5.GetData().read_ = true;
					isNew = item5.GetData().new_;
				} else if (item3.type_ == 0) {
					game.Parts parts = item3.GetParts();
					apdat_.DrawIcon(g, x1, y - 2, parts, false, true, true, true, (game.Airplane)null);
					g.SetColor(col);
					g.DrawString(item3.GetName(), (float)(x1 + 20), (float)y, 17);
					g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0f, 0f));
					x = x1 + 20;
					int speck = parts.GetSpeck(11);
					// A part's reinforcement slots (GetSpeck(11) of them) are drawn at half scale,
					// 7 pixels apart. Empty slots pass a null item.
					for (int z = 0; z < speck; z++) {
						game.Item item6 = null;
						if (parts.reinforceSlot_[z] != null) {
							item6 = apdat_.GetItem(parts.reinforceSlot_[z].itemId_, parts.reinforceSlot_[z].quality_);
						}
						apdat_.DrawIcon(g, x, y + 13, item6, false, true);
						x = x + 7;
					}
					g.PopMatrix();
					parts.GetData().read_ = true;
					isNew = parts.GetData().new_;
				} else if (item3.type_ == 2) {
					game.Airplane plane = item3.GetPlane();
					apdat_.DrawIcon(g, x1, y - 2, plane, true, true, true, 16, 16);
					g.SetColor(col);
					g.DrawString(plane.GetName(), (float)(x1 + 20), (float)y, 17);
					g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0f, 0f));
					x = x1 + 20;
					// A plane shows its first 3 parts_[1] entries, then GetSpeck(10) parts_[0]
					// entries, at half scale, 8 pixels apart.
					for (int z = 0; z < 3; z++) {
						apdat_.DrawIcon(g, x, y + 13, plane.parts_[1][z], true, true, false, false, (game.Airplane)null);
						x = x + 8;
					}
					x++;
					int speck2 = plane.GetSpeck(10);
					for (int z = 0; z < speck2; z++) {
						apdat_.DrawIcon(g, x, y + 13, plane.parts_[0][z], true, true, false, false, (game.Airplane)null);
						x = x + 8;
					}
					g.PopMatrix();
					plane.GetData().read_ = true;
					isNew = plane.GetData().new_;
				}
				if (mode_ == 1) {
					g.SetColor(30, 30, 255);
					if (flag) {
						g.SetColor(col);
					}
					g.DrawString((long)apdat_.GetComposeExp(item3), (float)(rect12[7] - TYPE_LOTTERY_SELECT), (float)(y + 1), 4);
				}
				if (item3.opt_[0] > 0) {
					apdat_.DrawNumImage(g, TYPE_KIYAKU, (long)item3.opt_[0], (float)(rect12[7] - 6), (float)(y + 1), 0, 0);
				}
				// The add touch exists only while more can be taken, and the remove touch only
				// once at least one is taken.
				if (item3.opt_[0] < item3.opt_[1]) {
					surface.GameView.AddTouch(g, 32, rect12[7] - 40 - 30, y - 6, 30, 24, 131072 | i, TouchOption.Create().Keys(new int[] { 262144 }).ExtendValues(1441792));
				}
				if (item3.opt_[0] > 0) {
					surface.GameView.AddTouch(g, 33, rect12[7] - 40, y - 6, 30, 24, 131072 | i, TouchOption.Create().Keys(new int[] { 65536 }).ExtendValues(1441792));
				}
				if (isNew) {
					apdat_.DrawNew(g, x1 - 6, y - 2, 0, 0.67f);
				}
				if (item3.type_ == 0 && item3.GetParts().IsWorking()) {
					apdat_.resGame_.DrawSeb(g, (float)(rect12[7] - 15), (float)(y - 2), TYPE_ESCAPE_SELECT, 5);
				}
				if (flag && focus_ == 0) {
					apdat_.resCom_.seb[2].Draw(g, (float)(x1 - 10), (float)(y + 6), apdat_.resCom_.img);
				}
				y = y + rowHeight;
			}

			if (v.Size() == 0) {
				int y5 = rect12[6] + rect12[11] / 2 - 6 - 8;
				g.SetColor(60, 100, 200);
				g.DrawString("合成可能な素材がありません", 120f, (float)y5, 2);
			}
				
			// Each ary3_ entry is {kind, slot, row, frame, duration, fromX, fromY, toX, toY}.
			// Kinds TYPE_PAWN_SHOP (add) and -100 (remove) are requests. They are turned into
			// flights of kind 1 (row to slot) or -1 (slot to row), appended at the end and reached
			// later in this same loop.
			for (int i = 0; i < ary3_.Size(); i++) {
				int[] anim = (int[])ary3_.ElementAt(i);
				if (anim[0] == TYPE_PAWN_SHOP || anim[0] == -100) {
					int rowX = 0;
					// A flight starts at the row's add or remove button. A request with anim[3] ==
					// 1 starts from the icon column instead. The row position uses the current
					// scroll, so a row scrolled out of view still yields a start point off the
					// list.
					int rowY = listTop + (anim[2] - scrollValue_) * rowHeight + 6;
					int slotX = slotCenters[anim[1]][0];
					int slotY = slotCenters[anim[1]][1];
					switch (anim[0]) {
					case TYPE_PAWN_SHOP:
						rowX = rect12[7] - 40 - 30 + 15;
						break;
					case -100:
						rowX = rect12[7] - 40 + 15;
						break;
					}
					if (anim[3] == 1) {
						rowX = rect12[9] + 10 + 7;
					}
					int dx = slotX - rowX;
					int dy = slotY - rowY;
					// The duration is 4 frames plus one per 120 pixels of distance. A move of dx
					// 90, dy 120 is 150 pixels long and takes 4 + 1 = 5 frames.
					int duration = 4 + (int)(FastMath.Sqrt((float)(dx * dx + dy * dy)) / 120f);
					switch (anim[0]) {
					case TYPE_PAWN_SHOP:
						ary3_.Add(new int[] { 1, anim[1], anim[2], 0, duration, rowX, rowY, slotX, slotY });
						break;
					case -100:
						ary3_.Add(new int[] { -1, anim[1], anim[2], 0, duration, slotX, slotY, rowX, rowY });
						break;
					}
					// The request is removed and i stepped back so the loop does not skip the
					// entry that moves into its place.
					ary3_.RemoveElementAt(i);
					i--;
				} else if (anim[0] == 1 || anim[0] == -1) {
					// The path is a quadratic Bezier whose control point is the midpoint pushed
					// along the normal by 10 × duration pixels, so longer flights arc wider. t
					// runs from 0 to 4096 over the duration. Frame anim[3] is read here but not
					// advanced.
					float[] normal = BririlinMath.GetNormalVector2D((float)anim[5], (float)anim[6], (float)anim[7], (float)anim[8]);
					Vector3D v1 = new Vector3D(normal[0], normal[1], 0f);
					v1.Normalize();
					int ctrlX = anim[5] + (anim[7] - anim[5]) / 2 + (int)(v1.GetX() * 10f * anim[4]);
					int ctrlY = anim[6] + (anim[8] - anim[6]) / 2 + (int)(v1.GetY() * 10f * anim[4]);
					int[] point = null;
					if (anim[0] == -1) {
						point = Graph.Bezier(anim[5], anim[6], ctrlX, ctrlY, anim[7], anim[8], Graph.Easing(0, 4096, anim[4], anim[3], TYPE_LVUP_TECHNOLOGY_CONFIRM), null);
					} else {
						point = Graph.Bezier(anim[5], anim[6], ctrlX, ctrlY, anim[7], anim[8], Graph.Easing(0, 4096, anim[4], anim[3], -80), null);
					}
					// Add flights scale up from 0.5 to 1.1 while the blend amount falls from 255
					// to 0. Remove flights reverse both.
					int a = Graph.Easing(255, 0, anim[4], anim[3], -80);
					float d = Graph.Easing(0.5f, 1.1f, (float)anim[4], (float)anim[3], 80f);
					if (anim[0] == -1) {
						a = Graph.Easing(0, 255, anim[4], anim[3], TYPE_LVUP_TECHNOLOGY_CONFIRM);
						d = Graph.Easing(1.1f, 0.5f, (float)anim[4], (float)anim[3], -80f);
					}
					g.PushBlendMode(1, 255, 255, 255, a);
					g.PushMatrix(Matrix.Scale(d, d, 0f, 0f));
					game.DataPack data2 = (game.DataPack)v.ElementAt(anim[2]);
					DrawIcon(g, data2, point[0], point[1], 34, false, false);
					g.PopMatrix();
					g.PopBlendMode();
				}
			}

			y = MyFormBase.GetBoxFooterY(rect12[8]);
			g.SetColor(0, 0, 0);
			// The start command is greyed, and has no touch, while the total cost is 0, which is
			// the case when no material is chosen.
			if (x4 == 0) {
				g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
			}
			var r2 = DrawCommand(g, "合成を開始する", 120, y + 3, 2, focus_ == 1, 10, focus_ == 1);
			if (x4 > 0) {
				surface.GameView.AddTouch(g, 2, r2[0], r2[0 + 1], r2[2], r2[3], 1441793, TouchOption.Create(258).Keys(new int[] { 33554432 }));
			}
		} else if (type_ == TYPE_COMPOSE_EXECUTE) {
			// Composition run: the window is 42 pixels shorter for parts, which have fewer stats.
			// The hangar view is drawn, then objMan_'s objects are z-sorted and drawn by their
			// type codes 0 to 4.
			var h = 216;
			if (parts_ != null) h = h - 42;
			int[] r3 = DrawWindow(g, 218, h, "合成実行", 8, 8, 21, 4);
			int x1 = r3[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(r3[6]);

			int hx1 = r3[9] + 5;
			int hy1 = r3[6] + 5;
			int hw = r3[10] - 10 - 1;
			int h1 = TYPE_POWERUP_CHARA_PLAN;
			int hy2 = hy1 + h1 - 15;
			if (mode_ == 0) {
				hy2 = hy2 + Graph.Easing(-10, 0, 10, frame_, 0);
			}
			DrawHanger(g, hx1, hy1, hw, h1, hy2, 1f, true);
			objMan_.ZSort();
			foreach (MyObject obj in objMan_.list_) {
				if (obj.kill) continue;
				if (obj.seb != null) {
					if (obj.seb != null && obj.frame >= 0 && obj.count >= 0) {
						obj.seb.DrawFrame(g, (float)(int)obj.x, (float)((int)obj.y - (int)obj.h + hy2), obj.seb.GetManager().img, obj.frame);
					}
				} else if (obj.type == 0) {
					var pack = obj.data;
					int d = 0;
					bool f2 = false;
					// A type 0 object in state 1 shakes during its first counts: its height offset
					// is 1, 2, 2, 1 for counts 0 to 3. For counts under 10 it is drawn under a
					// white blend fading from 255.
					if (obj.state == 1 && obj.count < 10) {
						if (obj.count == 0 || obj.count == 3) d = 1;
						if (obj.count == 1 || obj.count == 2) d = 2;
						int a = Graph.Easing(255, 0, 5, obj.count, -80);
						g.PushBlendMode(1, 255, 255, 255, a);
						f2 = true;
					}
					if (pack.type_ == 2) {
						apdat_.DrawAirplane(g, (int)obj.x, (int)obj.y + hy2, (int)obj.h + d, 2, pack.GetPlane(), 0, (data.Character)null, 3, TYPE_PAWN_SHOP, true, 0, false);
					} else {
						g.PushMatrix(Matrix.Scale(2f, 2f, 0f, 0f));
						apdat_.resHangar_.DrawSeb(g, (float)((int)obj.x - 16), (float)((int)obj.y + hy2 - 32 - (int)obj.h + d), 34);
						apdat_.DrawIcon(g, (int)obj.x - 16, (int)obj.y + hy2 - 32 - (int)obj.h + d, pack.GetParts(), true, true, false, false, (game.Airplane)null);
						g.PopMatrix();
					}
					if (f2) {
						g.PopBlendMode();
					}
				} else if (obj.type == 1) {
					var pack = obj.data;
					int x2 = 120;
					int y2 = hy2 - 16;
					float sc = 1f;
					float lx = 0f;
					int a = 0;
					// Type 1 objects are material icons on a circle of radius lx around the top of
					// the hangar, at angle obj.angle. State 1 eases the radius from 30 to 50 and
					// fades in. State 2 pulls the icon to the centre while shrinking it to 0.3,
					// and hides it after 5 counts.
					if (obj.state == 1) {
						lx = Graph.Easing(30, 50, 4, obj.count, TYPE_LVUP_TECHNOLOGY_CONFIRM);
						a = Graph.Easing(0, 255, 4, obj.count, TYPE_LVUP_TECHNOLOGY_CONFIRM);
					} else if (obj.state == 2) {
						lx = Graph.Easing(50, 0, 5, obj.count - 2, -80);
						// Adding 1000 makes the state 2 value select blend mode: m = a / 1000
						// picks the mode and a % 1000 the amount. For example, 1128 gives m = 1
						// and amount 128.
						a = 1000 + Graph.Easing(0, 255, 5, obj.count, TYPE_LVUP_TECHNOLOGY_CONFIRM);
						sc = Graph.Easing(sc, 0.3f, 5f, (float)(obj.count - 2), -80f);
						if (obj.count - 2 > 5) {
							a = 0;
						}
					}
					if (a > 0) {
						x2 = (int)(x2 + FastMath.Sin(obj.angle) * lx);
						y2 = (int)(y2 - FastMath.Cos(obj.angle) * lx);
						int m = a / 1000;
						a = a % 1000;
						if (m == 0) {
							g.PushRenderMode(1, a, 255 - a);
						} else if (m == 1) {
							g.PushBlendMode(1, 255, 255, 255, a);
						}
						var mat = Matrix.Scale(sc * 0.67f, sc * 0.67f, 0f, 0f);
						g.PushMatrix(mat);
						apdat_.resGame_.DrawSeb(g, (float)x2, (float)y2, TYPE_EMBLEM_SELECT);
						g.PopMatrix();
						g.PushMatrix(Matrix.Scale(sc, sc, 0f, 0f));
						if (pack.type_ == 10) {
							g.PushMatrix(Matrix.Translate(-7f, -7f));
						} else {
							g.PushMatrix(Matrix.Translate(-8f, -8f));
						}
						if (pack.type_ == 2) {
							apdat_.DrawIcon(g, x2, y2, pack.GetPlane(), true, false, true, 16, 16);
						} else if (pack.type_ == 0) {
							apdat_.DrawIcon(g, x2, y2, pack.GetParts(), true, true, true, true, (game.Airplane)null);
						} else if (pack.type_ == 10) {
							apdat_.DrawIcon(g, x2, y2, pack.GetItem(), false, true);
						}
						g.PopMatrix();
						g.PopMatrix();
						// The backdrop sprite is drawn a second time under a fixed render mode,
						// over the icon.
						g.SetRenderMode(1, TYPE_ADVENTURE_RESULT, TYPE_DIALOG_MONEY);
						g.PushMatrix(mat);
						apdat_.resGame_.DrawSeb(g, (float)x2, (float)y2, TYPE_EMBLEM_SELECT);
						g.PopMatrix();
						g.SetRenderMode();
						if (m == 0) {
							g.PopRenderMode();
						} else if (m == 1) {
							g.PopBlendMode();
						}
					}
				} else if (obj.type == 2) {
					int m = 2;
					// Type 2 shows the experience total list1_[0] centred, sliding up 5 frames.
					// When value1_ is 1, an extra sprite appears from count 4: it shrinks from 2
					// to 0.95 scale (forced to 1 at count 6) while fading, then pulses on a
					// 20-count cycle.
					int w = apdat_.resCom_.seb[TYPE_SALVAGE].GetBoundingRect()[2] + m + apdat_.resCom_.seb[TYPE_PUPIL_DELETE].GetBoundingRect()[2] * main.Util.GetNumFigures(list1_[0]);
					int x2 = 120 - w / 2;
					int y2 = Graph.Easing(hy2 - 30, hy2 - TYPE_LOTTERY_SELECT, 5, obj.count, TYPE_LVUP_TECHNOLOGY_CONFIRM);
					apdat_.resCom_.DrawSeb(g, (float)x2, (float)(y2 + 1), TYPE_SALVAGE, 0);
					x2 += apdat_.resCom_.seb[TYPE_SALVAGE].GetBoundingRect()[2] + m;
					apdat_.DrawNumImage(g, TYPE_PUPIL_DELETE, (long)list1_[0], (float)x2, (float)y2, 0, 0);
					if (value1_ == 1) {
						int no2 = obj.count - 4;
						if (no2 >= 0) {
							int a = Graph.Easing(255, 0, 5, no2, -80);
							if (no2 >= 5) {
								a = main.Util.Easing2(0, TYPE_DECORATION_INFO, 20, (no2 - 5) % 20, 0);
							}
							g.PushBlendMode(1, 255, 255, 255, a);
							float h2 = Graph.Easing(2f, 0.95f, 5f, (float)no2, 80f);
							if (no2 == 6) {
								h2 = 1f;
							}
							g.PushMatrix(Matrix.Scale(h2, h2, 0f, 0f));
							apdat_.resGame_.DrawSebAnchor(g, 120f, (float)(hy2 - TYPE_CREATE_PC), TYPE_CREATE_PUPIL, 0, 2);
							g.PopMatrix();
							g.PopBlendMode();
						}
					}
				} else if (obj.type == 3) {
					// Type 3 draws the target's level and its experience gauge toward the next
					// level, along the bottom of the hangar view.
					int level = airplane_ != null ? airplane_.level_ : parts_.level_;
					int exp = airplane_ != null ? airplane_.exp_ : parts_.exp_;
					int nextExp = airplane_ != null ? airplane_.GetNextExp() : parts_.GetNextExp();
					apdat_.resCom_.DrawSebAnchor(g, (float)(hx1 + 1), (float)(hy1 + h1 - 1), 10, 0, TYPE_ADVENTURE_RESULT);
					apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, (long)level, (float)(hx1 + 18), (float)(hy1 + h1 - 1), 0, TYPE_SE_BOOK);
					int x2 = hx1 + 60;
					apdat_.resCom_.DrawSebAnchor(g, (float)(x2 - 1), (float)(hy1 + h1 - 1), TYPE_SALVAGE, 0, TYPE_REPAIR_FINISH);
					apdat_.DrawExpGauge(g, x2, hy1 + h1 - 1 - 9, hx1 + hw - 1 - x2, exp, nextExp, 0L);
				} else if (obj.type == 4) {
					// Type 4 floats up one pixel per count and fades out from count 15.
					int a = Graph.Easing(255, 0, 5, obj.count - 15, 0);
					g.SetRenderMode(1, a, 255 - a);
					g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
					apdat_.resCom_.DrawSeb(g, 120f, (float)(hy2 - 16 - obj.count), 11);
					g.PopMatrix();
					g.SetRenderMode();
				}
			}
			
			// A black mask over the hangar fades from 255 to 0 during the first 10 frames of mode
			// 0.
			if (mode_ == 0) {
				int a = Graph.Easing(255, 0, 10, frame_, 0);
				g.SetColor(0, 0, 0, a);
				g.FillRect((float)hx1, (float)hy1, (float)hw, (float)h1);
			}

			y = hy1 + h1 + 10;
			if (airplane_ != null) {
				// Airplane stats are shown 2 per row, 21 pixels apart. qlist1_[stat] holds the
				// gain in [1] and its animation count in [2]. A non-zero gain shows as "+n"
				// sliding 5 pixels into place over 3 counts.
				for (int i = 0; i < data.AirplaneData.MAINSPECKS.Length; i++) {
					int stat = data.AirplaneData.MAINSPECKS[i];
					int[] r = apdat_.GetEvenlyDivisionArea(r3[9] + 10, r3[7] - 10, 10, i % 2, 2);
					int rowY = y + i / 2 * 21;
					g.SetColor(30, 30, 30);
					apdat_.DrawNumImage(g, 35, (long)airplane_.GetSpeck(stat), (float)(r[1] - 30), (float)(rowY + 1), 0, 4);
					if (qlist1_[stat][1] != 0) {
						g.SetColor(0, 0, 255);
						g.DrawString("+" + qlist1_[stat][1], (float)(r[1] - 30 + 2 + Graph.Easing(-5, 0, 3, qlist1_[stat][2], TYPE_LVUP_TECHNOLOGY_CONFIRM)), (float)rowY);
					}
					if (stat == 0 || stat == 1) {
						apdat_.resCom_.DrawSeb(g, (float)r[0], (float)rowY, TYPE_RECRUIT_LIST, data.AirplaneData.SPECKICONS[stat]);
					} else {
						g.SetColor(60, 100, 200);
						g.DrawString(data.AirplaneData.SPECKNAMES[stat], (float)r[0], (float)rowY);
					}
				}
			} else {
				var category = parts_.GetCategory();
				int[] specks3 = category.specks_;
				for (int i = 0; i < specks3.Length; i++) {
					int stat = specks3[i];
					int[] r = apdat_.GetEvenlyDivisionArea(r3[9] + 10, r3[7] - 10, 10, i % 2, 2);
					int z = y;
					g.SetColor(30, 30, 30);
					apdat_.DrawNumImage(g, 35, (long)parts_.GetSpeck(stat), (float)(r[1] - 30), (float)(z + 1), 0, 4);
					if (qlist1_[stat][1] != 0) {
						g.SetColor(0, 0, 255);
						g.DrawString("+" + qlist1_[stat][1], (float)(r[1] - 30 + 2 + Graph.Easing(-5, 0, 3, qlist1_[stat][2], TYPE_LVUP_TECHNOLOGY_CONFIRM)), (float)z);
					}
					g.SetColor(60, 100, 200);
					g.DrawString(data.PartsData.SPECKNAMES[stat], (float)r[0], (float)z);
				}
			}

			y = MyFormBase.GetBoxFooterY(r3[8]);
			// Mode 5 slides text_ up 2 pixels per frame from 14 below into a 12-pixel clipped
			// band. From frame 8 it shows the advance icon, registers the dismiss touch and sets
			// switch1_.
			if (mode_ == 5) {
				g.PushClip(0f, (float)y, 240f, 12f);
				g.SetColor(30, 30, 30);
				g.DrawString2(text_, 120f, (float)(y + AppData.ClampMin(14 - frame_ * 2, 0)), 2);
				g.PopClip();
				if (frame_ >= 8) {
					apdat_.resCom_.seb[42].Frame();
					apdat_.resCom_.seb[42].Draw(g, (float)(r3[7] - 5), (float)(r3[2] - 5), apdat_.resCom_.img);
					surface.GameView.AddTouch(2);
					switch1_ = true;
				}
			}
		} else if (type_ == TYPE_LOBBY) {
			// The cursor is only drawn when the form is active, and touch registration is turned
			// off while a connection is in progress (thState_ not 0) or during mode 0.
			// Registration is turned back on near the end of this branch, but both early returns
			// below skip that.
			var v = Active();
			if (thState_ != 0 || mode_ == 0) {
				view_.SetTouchRegistEnable(false);
				v = false;
			}
			var q = apdat_.resLobby_.seb[0].GetSprite(0, 0);
			int y = GameForm.VIEW_Y;
			int h2 = view_.GetGameHeight();
			// Mode 0 starts with 10 frames that only fade to black over 5 frames. From frame 10
			// the lobby is drawn, and the black overlay near the end fades out again.
			if (mode_ == 0 && frame_ < 10) {
				g.SetColor(0, 0, 0, Graph.Easing(0, 255, 5, frame_, 0));
				g.FillRect(0f, (float)GameForm.VIEW_Y, (float)view_.GetGameWidth(), (float)(view_.GetGameHeight() - GameForm.VIEW_Y));
				return;
			}
			// From frame 10 of mode 2 the lobby is no longer drawn. The form below is drawn in its
			// place if its id is 6, which is treated as a SubForm, using forceDraw_. Then black
			// fades out over it.
			if (mode_ == 2 && frame_ >= 10) {
				int no = formMan_.GetFormIndex(this);
				view_.SetTouchRegistEnable(false);
				var formBase = formMan_.GetForm(no - 1);
				if (formBase.GetId() == 6) {
					view_.SetTouchRegistEnable(false);
					var f2 = (SubForm)formBase;
					f2.forceDraw_ = true;
					f2.Draw(g);
					f2.forceDraw_ = false;
				}
				g.SetColor(0, 0, 0, Graph.Easing(255, 0, 5, frame_ - 10, 0));
				g.FillRect(0f, (float)GameForm.VIEW_Y, (float)view_.GetGameWidth(), (float)(view_.GetGameHeight() - GameForm.VIEW_Y));
				return;
			}

			// The background is stretched to the full game width. Its source height is clamped to
			// the visible height h2.
			g.DrawScaledImage(apdat_.resLobby_.img[q[1]], 0f, (float)y, (float)view_.GetGameWidth(), (float)h2, q[2], q[3], q[4], AppData.ClampMax(h2, q[5]));
			// y moves down by half the gap between the game height and the viewport height, which
			// centres the content vertically.
			y += (view_.GetGameHeight() - app_.GetViewport()[1]) / 2;

			// A zero at save_.ints[TYPE_CARD_REPAINT] shows the list of teams asking for help. Any
			// other value shows the cooperation screen.
			if ((int)apdat_.save_.ints[TYPE_CARD_REPAINT] == 0) {
				var sprite1 = apdat_.resLobby_.seb[8].GetBoundingRect();
				int w = sprite1[2];
				int h = sprite1[3];
				int x2 = 120 - w / 2;
				int y2 = y + 28;
				int select = 0;
				apdat_.resLobby_.DrawSeb(g, (float)x2, (float)y2, 8);
				int y3 = y2 + 3;
				apdat_.resLobby_.DrawSeb(g, 120f, (float)y3, 7);
				g.SetColor(60, 100, 200);
				if (lobbyList_.Length <= 0) {
					g.DrawString("助けを求めているﾁｰﾑはありません", 120f, (float)(y3 - 24), 2);
				} else {
					g.DrawString(lobbyList_.Length + "ﾁｰﾑがあなたの協力を求めています", 120f, (float)(y3 - 24), 2);
				}
				int c = 26;
				select = x2 + 3;
				y3 = y2 + 3;
				
				var spriteB = apdat_.resLobby_.seb[10].GetBoundingRect();
				int bw = spriteB[2];
				int bh = spriteB[3];

				int selectX = int.MaxValue;
				int selectY = int.MaxValue;
				// Up to 7 teams are drawn from scrollValue_, 26 pixels apart. The selection is
				// shown only in mode 1 with focus_ 0.
				for (int i = scrollValue_; i < scrollValue_ + 7; i++) {
					if (i >= lobbyList_.Length) break;
					var player = lobbyList_[i];
					bool 選択中 = mode_ == 1 && focus_ == 0 && select_ == i;
					if (選択中) {
						selectX = select;
						selectY = y3;
					}
					
					DrawLobbyPlayer(g, select, y3, player, 選択中);

					surface.GameView.AddTouch(g, 12, select, y3, bw, bh, 131072 | i, TouchOption.Create(16).ExtendValues(1441792));

					y3 = y3 + c;
				}
				if (apdat_.IsTopForm(this) && selectX != int.MaxValue && v) {
					apdat_.resCom_.seb[2].Draw(g, (float)(selectX - 4), (float)(selectY + 7), apdat_.resCom_.img);
				}

				y3 = h2 - 35;
				// The two bottom buttons split the 240-pixel width evenly. Each encodes its index
				// in its touch value.
				for (int i = 0; i < 2; i++) {
					int[] r = apdat_.GetEvenlyDivisionArea(0, 240, 0, i, 2);
					var sp = apdat_.resLobby_.seb[3].GetBoundingRect();
					int x4 = r[2] - sp[2] / 2;
					apdat_.resLobby_.DrawSeb(g, x4, y3, 3, (i == 0) ? 1 : 2);
					string 操作 = i == 0 ? "他ﾁｰﾑへ協力要請" : "自ﾁｰﾑのみで出発";
					if (i == 0) {
						apdat_.resLobby_.DrawSebAnchor(g, (float)(x4 + 6), (float)(y3 + 12 + 5), 2, loopCounter_  / 10 % 2, 32);
					} else {
						apdat_.DrawHuman(g, x4 + 6 + 11, y3 + 12 + 12, 1, 2, apdat_.GetLeader(), 0, 0, -1);
					}
					g.PushFont(10);
					g.SetColor(0,0,0);
					g.DrawString(操作, (float)(r[2] + 10), (float)(y3 + 12), 2);
					g.PopFont();
					surface.GameView.AddTouch(g, 2, x4, y3, sp[2], sp[3], 786432 | i, TouchOption.Create().ExtendValues(1441793));
				}
				if (thState_ == 1) {
					apdat_.DrawConnecting(g, x2 + w / 2, y2 + h / 2);
				}
			} else {
				y = GameForm.VIEW_Y;
                apdat_.resLobby_.DrawSeb(g, 0f, (float)y, 12);
                int ty = y + apdat_.resLobby_.seb[12].GetBoundingRect()[3];

				// While waiting for a partner in mode 1, the banner fades in over 5 frames. The
				// label width is measured before the 0 to 3 cycling dots are added, so the text
				// does not shift as they change.
				if (mode_ == 1 && lobbyCoop_ == null) {
					int a = Graph.Easing(0, 255, 5, frame_, 0);
					g.SetRenderMode(1, a, 255 - a);
                    y = y + 2;
                    apdat_.resLobby_.DrawSebAnchor(g, 120f, (float)y, 6, 0, 2);
					string s = "協力を要請中";
					int w = g.StringWidth(s) + 9;
					for (int i = 0; i < loopCounter_ / 4 % 4; i++) {
						s += ".";
					}
					g.SetColor(TYPE_ANALYZE_CONFIRM, TYPE_AUTO_SAVE, TYPE_DIALOG_MEDAL);
					g.DrawStringBold(s, (float)(TYPE_BELL_EXEC - w / 2), (float)(y + 16), Graphics.GetColorOfRGB(247, 255, 255));
					apdat_.resLobby_.DrawSeb(g, 14f, (float)(y + 12), 2, loopCounter_ / 10 % 2);
					apdat_.resLobby_.DrawSeb(g, 60f, (float)(y + 9), 5, loopCounter_ / 2 % apdat_.resLobby_.seb[5].GetMaxFrame());
					apdat_.resLobby_.DrawSeb(g, 210f, (float)(y + 9), 5, loopCounter_ / 2 % apdat_.resLobby_.seb[5].GetMaxFrame());
					g.SetRenderMode();
				}
				y = GameForm.VIEW_Y + TYPE_MARKET_NOTES - 10;
                // Up to two members of battleTeam_ stand 20 pixels apart. Null members are
                // skipped. The first asks for help, or greets once a partner (lobbyCoop_) has
                // joined.
                for (int i = 0; i < 2; i++) {
					var player = apdat_.battleTeam_[i];
					if (player == null) continue;
                    int center_x = TYPE_LVUP_TECHNOLOGY_CONFIRM - i * 20;
                    apdat_.DrawHuman(g, center_x, y, 2, apdat_.GetBodyFrame(2, loopCounter_), player, 0, 0, -1);
                    if (i == 0) {
						if (lobbyCoop_ == null) {
							apdat_.DrawFukidashi(g, (float)center_x, (float)(y - 30), AppData.FUKIDASHI_HELP, loopCounter_);
						} else {
							apdat_.DrawFukidashi(g, (float)center_x, (float)(y - 30), AppData.FUKIDASHI_YOUKOSO, loopCounter_);
						}
					}
				}
                if (lobbyCoop_ != null && mode_ == 1) {
                    for (int i = 0; i < lobbyCoop_.members_.Length; i++) {
                        var chara = lobbyCoop_.members_[i];
                        if (chara == null) continue;
                        int x = TYPE_COMPOSE_MENU + i * 20;
                        // Partner members appear with lobbyCoopFrame_: a white blend fades over
                        // the first 5 counts, bodies show from count 2, a greeting bubble after
                        // count 10 on the first member, and an arrival effect plays once through
                        // its frames.
                        if (lobbyCoopFrame_ < 5) {
                            g.PushBlendMode(1, 255, 255, 255, Graph.Easing(255, 0, 3, lobbyCoopFrame_ - 2, -80));
                        }
                        if (lobbyCoopFrame_ >= 2) {
                            apdat_.DrawHuman(g, x, y, 3, apdat_.GetBodyFrame(3, loopCounter_), chara, 0, 0, -1);
                        }
                        if (lobbyCoopFrame_ < 5) {
                            g.PopBlendMode();
                        }
                        if (i == 0 && lobbyCoopFrame_ > 10) {
                            apdat_.DrawFukidashi(g, (float)x, (float)(y - 30), AppData.FUKIDASHI_YOROSIKU, loopCounter_);
                        }
                        if (lobbyCoopFrame_ < apdat_.resCom_.seb[TYPE_INVENTORY_SELECT].GetMaxFrame()) {
                            apdat_.resCom_.DrawSeb(g, (float)x, (float)(y - 13), TYPE_INVENTORY_SELECT, lobbyCoopFrame_);
                        }
                    }
                    // From lobbyCoopFrame_ 10 a banner names the partner team.
                    if (lobbyCoopFrame_ >= 10) {
                        int msg_y = ty - 12;
                        g.SetColor(0,0,0,TYPE_DECORATION_INFO);
                        g.FillRect(1f, (float)(msg_y - 1), 238f, 12f);
                        g.PushFont(10);
                        g.SetColor(255, 255, 255);
                        TextLayout.Draw(g, "<co=0,255,255>" + lobbyCoop_.teamName_ + "</co>と共同作戦を取ります!!", 5f, (float)msg_y, 230f, 10f, g.GetColor(), 0, 34);
                        g.PopFont();
                    }
				}

				y = GameForm.VIEW_Y + TYPE_LOST_PLANE + (view_.GetGameHeight() - app_.GetViewport()[1]) / 2;
				int m = 120 - apdat_.resLobby_.seb[4].GetBoundingRect()[2] / 2;
                apdat_.resLobby_.DrawSeb(g, (float)m, (float)y, 4);
                if (lobbyCoop_ != null) {
                    DrawLobbyPlayer(g, m + 3, y + 3, lobbyCoop_, false);
                }

				y = h2 - 35;
				for (int i = 0; i < 2; i++) {
					int[] r = apdat_.GetEvenlyDivisionArea(0, 240, 0, i, 2);
					var sp = apdat_.resLobby_.seb[3].GetBoundingRect();
					int x4 = r[2] - sp[2] / 2;
					// The depart button uses sprite index 0 while there is no partner, and index-0
					// buttons get no touch, so departing is only possible after someone joins.
					// Cancel always uses index 3.
					int index = (i == 0) ? 1 : 3;
					if (i == 0 && lobbyCoop_ == null) {
						index = 0;
					}
					apdat_.resLobby_.DrawSeb(g, (float)x4, (float)y, 3, index);
					string 操作 = i == 0 ? "出発" : "中止";
					if (i == 0) {
						apdat_.resLobby_.DrawSebAnchor(g, x4 + 30, y + 11 + 6, 1, (index == 0) ? 0 : 1, 32);
					} else {
						apdat_.resLobby_.DrawSebAnchor(g, (float)(x4 + 34), (float)(y + 11 + 6), 11, 2, 32);
					}
					g.SetColor(0,0,0);
					g.DrawString(操作, (float)(r[2] + 10), (float)(y + 11), 2);
					if (index != 0) {
						surface.GameView.AddTouch(g, 2, x4, y, sp[2], sp[3], 786432 | i, TouchOption.Create().ExtendValues(1441793));
					}
				}
				if (thState_ == 1 && thMode_ != 19) {
					apdat_.DrawConnecting(g, 120, GameForm.VIEW_Y + TYPE_MEDAL_SHOP);
				}
			}
			view_.SetTouchRegistEnable(true);
			if (mode_ == 0 && frame_ >= 10) {
				g.SetColor(0, 0, 0, Graph.Easing(255, 0, 5, frame_ - 10, 0));
				g.FillRect(0f, (float)GameForm.VIEW_Y, (float)view_.GetGameWidth(), (float)(view_.GetGameHeight() - GameForm.VIEW_Y));
			}
			if (mode_ == 2 && frame_ < 10) {
				g.SetColor(0, 0, 0, Graph.Easing(0, 255, 5, frame_, 0));
				g.FillRect(0f, (float)GameForm.VIEW_Y, (float)view_.GetGameWidth(), (float)(view_.GetGameHeight() - GameForm.VIEW_Y));
			}
		} else if (type_ == TYPE_CONTACT) {
			// Contact screen: object_ is the other team. A frame is built from corner sprites and
			// repeated edge pieces around the portrait viewport, and a roster box sits to its
			// right.
			var team = (game.field.OtherTeam)object_;
			int w = 198;
			int h = 196;
			int[] rect = DrawWindow(g, w, h, "他のチームと接触しました", 8, 8, 8, 0);
			int x = rect[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect[6]);
			y = rect[6] + 40;

			int p1x = rect[9];
			int p1y = rect[6];
			int p1w = rect[7] - TYPE_PAWN_SHOP - p1x;
			int p1h = TYPE_POWERUP_CHARA_PLAN;

			int gx1 = p1x + p1w + 3;
			int typ1 = rect[7] - gx1;

			apdat_.resCom_.DrawSeb(g, (float)p1x, (float)p1y, TYPE_TECHNOLOGY_LVUP, 1);
			apdat_.resCom_.DrawSeb(g, (float)(p1x + p1w - 3), (float)p1y, TYPE_TECHNOLOGY_LVUP, 2);
			apdat_.resCom_.DrawSeb(g, (float)p1x, (float)(p1y + p1h - 3), TYPE_TECHNOLOGY_LVUP, 3);
			apdat_.resCom_.DrawSeb(g, (float)(p1x + p1w - 3), (float)(p1y + p1h - 3), TYPE_TECHNOLOGY_LVUP, 4);
			
			apdat_.DrawSebRepeat(g, apdat_.resCom_, p1x, p1y + 3, TYPE_TECHNOLOGY_LVUP, 5, 3, p1h - 6);
			apdat_.DrawSebRepeat(g, apdat_.resCom_, p1x + p1w - 3, p1y + 3, TYPE_TECHNOLOGY_LVUP, 6, 3, p1h - 6);
			apdat_.DrawSebRepeat(g, apdat_.resCom_, p1x + 3, p1y, TYPE_TECHNOLOGY_LVUP, 7, p1w - 6, 3);
			apdat_.DrawSebRepeat(g, apdat_.resCom_, p1x + 3, p1y + p1h - 3, TYPE_TECHNOLOGY_LVUP, 8, p1w - 6, 3);

			apdat_.DrawBox(g, gx1, p1y, gx1 + typ1, p1y + p1h);

			int y2 = p1y + 8;
			// Before members 0 and 2 the roster prints teamName_[0] and teamName_[1] when present,
			// each taking 13 pixels. Empty member slots show dashes.
			for (int i = 0; i < team.members_.Length; i++) {
				var c = team.members_[i];
				g.PushFont(10);
				if (i == 0 || i == 2) {
					string s = null;
					if (i == 0 && 0 < team.teamName_.Length) {
						s = team.teamName_[0];
					}
					if (i == 2 && 1 < team.teamName_.Length) {
						s = team.teamName_[1];
					}
					g.SetColor(60, 100, 200);
					if (s != null) {
						g.DrawString(s, (float)(gx1 + typ1 / 2), (float)(y2 + 1), 2);
					}
					y2 += 13;
				}
				int x2 = gx1 + 10 + 8;
				int x3 = rect[7] - 5 - 26 - x2;
				g.PopFont();
				g.PushFont(8);
				if (c != null) {
					g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
					apdat_.DrawHuman(g, gx1 + 10, y2 + 10, 1, 2, c, 0, 0, -1);
					apdat_.resCom_.DrawSebAnchor(g, (float)(x2 + x3), (float)(y2 + 2 + 2), 10, 0);
					apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, (long)c.level_, (float)(rect[7] - 8), (float)(y2 + 1), 0, 4);
					g.PopMatrix();

					TextLayout.Draw(g, c.name_, (float)x2, (float)(y2 + 2), (float)x3, 8f, Graphics.GetColorOfRGB(30, 30, 30), 0, 32);
				} else {
					g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
					g.DrawString("--------", (float)x2, (float)(y2 + 1));
				}
				g.PopFont();

				y2 += 12;
			}

			// The viewport is shrunk 3 pixels on each side so it sits inside the frame.
			p1x += 3;
			p1y += 3;
			p1w -= 6;
			p1h -= 6;
			DrawViewport(g, p1x, p1y, p1w, p1h, true);
			int[] pos = fighter_.GetHeadPosition();
			apdat_.DrawFukidashi(g, (float)(p1x + p1w / 2) , (float)(p1y + p1h / 2 - 15), AppData.FUKIDASHI_HELLO, loopCounter_);

			y = p1y + p1h + 6;

			apdat_.DrawBox(g, rect[9], y, rect[7], rect[8]);
		
			y = y + 10;
			int x5 = rect[9] + 10;
			int x6 = rect[7] - 10;
			int num = int.MaxValue;
			int cursorY = int.MaxValue;
			// list1_ holds indexes into CAMPMENUTEXT. The selected row gets a highlight and a
			// cursor drawn after the loop.
			for (int i = 0; i < list1_.Length; i++) {
				int index = list1_[i];
				int col = (select_ == i ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK);
				if (select_ == i) {
					g.SetColor(AppData.COLOR_SELECT_BG);
					g.FillRect((float)(x5 - 1), (float)(y - 1), (float)(x6 - x5 + 2), 14f);
					num = x5 - 8;
					cursorY = y + 6;
				}
				surface.GameView.AddTouch(g, 3, x5 - 1, y - 1, x6 - x5 + 2, 14, 131072 | i);
				g.SetColor(col);
				g.DrawString(CAMPMENUTEXT[index], (float)x5, (float)y);
				y = y + 20;
			}
			if (num != int.MaxValue) {
				apdat_.resCom_.DrawSeb(g, (float)num, (float)cursorY, 2);
			}
		} else if (type_ == TYPE_CREATURE_LIST) {
			// Nothing is drawn while ary1_ is set.
			if (ary1_ != null) return;
			// モンスター図鑑 索引
			int[] rect = DrawWindow(g, 218, TYPE_DIALOG_STAMINA, "モンスター図鑑 索引", 8, 24, 21, 4, page_, list1_.Length);
			int x = rect[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect[6]);
			// list1_[page_] is the attribute for this page, used as the header icon frame.
			// qlist1_[page_] holds the creature ids on this page.
			int all = list1_[page_];
			int[] takara = qlist1_[page_];
			DrawScroll(g, rect, takara.Length, 6, 0, 131072);
			y = MyFormBase.GetBoxHeaderY(rect[6]);
			x = rect[9] + 10;
			g.SetColor(60, 100, 200);
			apdat_.resCom_.DrawSeb(g, (float)x, (float)(y - 1), 17, all);
			g.DrawString("偵察度", (float)(x + 20), (float)y);
			g.DrawString2("合計 <co=30,30,30>" + MyFormBase.Comma((int)apdat_.save_.ints[TYPE_NEW_TRAINING]) + "</co> pt", (float)(rect[7] - 10 + 6), (float)y, 4);

			y = rect[6] + 9;
			for (int i = scrollValue_; i < scrollValue_ + 6; i++) {
				if (i >= takara.Length) break;
				var cre = apdat_.creatureData_[takara[i]];
				surface.GameView.AddTouch(g, 12, x - 1, y - 1, rect[7] - 10 - x + 2, 14, 131072 | i);
				if (select_ == i) {
					int x2 = x + 20;
					g.SetColor(AppData.COLOR_SELECT_BG);
					g.FillRect((float)(x2 - 1), (float)(y - 1), (float)(rect[7] - 10 - x2 + 1), 14f);
				}
				int col = (select_ == i ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK);
				g.SetColor(col);
				apdat_.resCom_.DrawSeb(g, (float)x, (float)(y - 1), 17, cre.attribute_);
				g.DrawString(cre.name_, (float)(x + 20), (float)y);
				apdat_.DrawPhotoGauge(g, rect[7] - 10, y + 2, TYPE_DUMMY1, cre.photoPoint_, cre.GetPhotoPointMax(), 4);
				if (cre.photoNew_) {
					apdat_.DrawNew(g, x - 6, y - 2, 0, 0.67f);
				}
				// Drawing a row sets photoRead_, so its NEW badge clears once the row has been
				// shown.
				cre.photoRead_ = true;
				if (apdat_.IsTopForm(this) && select_ == i) {
					apdat_.resCom_.seb[2].Draw(g, (float)(rect[9] - 2), (float)(y + 6), apdat_.resCom_.img);
				}
				y += 20;
			}
			y = MyFormBase.GetBoxFooterY(rect[8]);
			if (takara.Length > 0) {
				apdat_.DrawResident(g, rect[9] + 8, y + 16, 1, 1, apdat_.characters_[21]);
				int ab = rect[9] + 20;
				apdat_.DrawSideFukidashi(g, ab, y - 3, rect[7] - ab);
				string s = string.Empty;
				// Until the flag checked through apdat_.Check is set, the hint asks the player to
				// take photos. After that it names the smallest bonus threshold above the saved
				// total: thresholds 100, 300 and 600 with 350 points give 600. With none left, it
				// says everything has been obtained.
				if (takara.Length == 0 || !apdat_.Check(8796093022208L)) {
					s = "偵察カメラで撮影しましょう!!";
				} else {
					int w2 = int.MaxValue;
					for (int i = 0; i < apdat_.photoBonusData_.Length; i++) {
						if (apdat_.photoBonusData_[i].points_ <= (int)apdat_.save_.ints[TYPE_NEW_TRAINING]) continue; // 獲得済み
						if (apdat_.photoBonusData_[i].points_ < w2) w2 = apdat_.photoBonusData_[i].points_;
					}
					if (w2 == int.MaxValue) {
						s = "全ての報酬を獲得しました!!";
					} else {
						s = "偵察度 <co=60,100,200>" + MyFormBase.Comma(w2) + "</co> ptで特別報酬!!";
					}
				}
				g.SetColor(30, 30, 30);
				g.DrawString2(s, (float)(ab + 8), (float)y);
			}
		} else if (type_ == TYPE_CREATURE_BOOK) {
			// アルバム
			int[] rect = DrawWindow(g, 218, TYPE_BUILD_FINISH, "アルバム", 8, 24, 21, 4, page_, list1_.Length);
			int x = rect[9] + 10;
			int y = MyFormBase.GetBoxHeaderY(rect[6]);
			var cre = apdat_.creatureData_[list1_[page_]];
			y = MyFormBase.GetBoxHeaderY(rect[6]);
			x = rect[9] + 10;
			g.SetColor(60, 100, 200);
			g.DrawString("偵察度でﾀﾞﾒｰｼﾞ･ﾄﾞﾛｯﾌﾟ率ｱｯﾌﾟ!!", 120f, (float)y, 2);
			y = rect[6] + 9;
			int[] r = apdat_.DrawPhotoFrame(g, x, y, null, TYPE_CONTRACT_CONTINUE, TYPE_PAINT_COLOR);
			int px = x + r[0];
			int py = y + r[1];
			if (imgTmp_ != null) {
				// frame_ + 1 makes the photo partly visible on the first frame rather than fully
				// transparent.
				int a = Graph.Easing(0, 255, 4, frame_ + 1, - 80);
				g.SetRenderMode(1, a, 0);
				g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0f, 0f));
				g.DrawImage(imgTmp_, (float)px, (float)py);
				g.PopMatrix();
				g.SetRenderMode();
			}
			g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
			apdat_.resCom_.DrawSeb(g, (float)(px + 7), (float)(py + TYPE_ANALYZE_CONFIRM - 8), 199, cre.photoBestRank_);
			g.PopMatrix();
			int py2 = py + TYPE_ANALYZE_CONFIRM + 4;
			g.PushFont(8);
			g.SetColor(30, 30, 30);
			g.DrawString(apdat_.stageData_[cre.photoBestStage_].GetArea().name_ + "にて", (float)px, (float)py2);
			py2 = py2 + 11;
			g.SetColor(60, 100, 200);
			g.DrawString(apdat_.characters_[cre.photoBestChara_].name_, (float)(px + TYPE_ANALYZE_FINISH), (float)py2, 4);
			g.PopFont();
			
			y = rect[6] + 11;
			x = x + TYPE_CONTRACT_CONTINUE + 10;
			int w2 = rect[7] - 10;
			g.PushFont(10);
			for (int i = 0; i < 4; i++) {
				string s = string.Empty;
				if (i == 0) s = "名前";
				if (i == 1) s = "ﾀﾒｰｼﾞﾎﾞｰﾅｽ";
				if (i == 2) s = "ｱｲﾃﾑﾄﾞﾛｯﾌﾟ";
				if (i == 3) s = "偵察度";

				g.SetColor(60, 100, 200);
				g.DrawString(s, (float)x, (float)y);
				g.SetColor(30, 30, 30);
				if (i == 0) {
					g.DrawString(cre.name_, (float)w2, (float)y, 4);
				} else if (i == 1) {
					// The damage bonus grows linearly to 10% with photo points; no points shows "--".
					int d = Graph.Easing(0, 10, cre.GetPhotoPointMax(), cre.photoPoint_, 0);
					if (cre.photoPoint_ == 0) {
						g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						g.DrawString("--", (float)w2, (float)y, 4);
					} else {
						g.DrawString("+" + d + "%", (float)w2, (float)y, 4);
					}
				} else if (i == 2) {
					// The drop bonus eases linearly to 5% at full photo points, with "--" at zero.
					// The drop list always shows 3 rows: rows past the list are dashes, found
					// drops are named, and unfound drops show question marks. The negative ids -3
					// and -9 have fixed names.
					int d = Graph.Easing(0, 5, cre.GetPhotoPointMax(), cre.photoPoint_, 0);
					if (cre.photoPoint_ == 0) {
						g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						g.DrawString("--", (float)w2, (float)y, 4);
					} else {
						g.DrawString("+" + d + "%", (float)w2, (float)y, 4);
					}
					for (int j = 0; j < 3; j++) {
						y += 12;
						if (j >= cre.dropItemList_.Length) {
							g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
							g.DrawString("--------", (float)w2, (float)y, 4);
						} else if (cre.findDropItems_[j]) {
							g.SetColor(30, 30, 30);
							int itemNo = cre.dropItemList_[j];
							if (itemNo >= 0) {
								game.Item item = apdat_.items_[itemNo];
								g.DrawString(item.GetName(), (float)w2, (float)y, 4);
							} else if (itemNo == -3) {
								g.DrawString("強化の卵", (float)w2, (float)y, 4);
							} else if (itemNo == -9) {
								g.DrawString("能力ｱｯﾌﾟの種", (float)w2, (float)y, 4);
							}
						} else {
							g.SetColor(30, 30, 30);
							g.DrawString("？？？？", (float)w2, (float)y, 4);
						}
					}
				} else if (i == 3) {
					apdat_.DrawPhotoGauge(g, rect[7] - 10, y + 1, 43, cre.photoPoint_, cre.GetPhotoPointMax(), 4);
					y += 12;
					g.SetColor(30, 30, 30);
					g.DrawString(cre.photoPoint_ + " / " + cre.GetPhotoPointMax(), (float)w2, (float)y, 4);
				}
				y += 16;
			}
			g.PopFont();
			y = MyFormBase.GetBoxFooterY(rect[8]);
			g.DrawString2(cre.explain_, 120f, (float)y, 2);
		} else if (type_ == TYPE_MARKET_NOTES) {
			int page = 3;
			// The title carries a "page/total" counter from page_ and marketNotes_. textLay_ holds
			// the text for the page.
			DrawWindow(g, TYPE_MEDAL_SHOP2, TYPE_MEDAL_SHOP2, system.BririlinText.LT("購入の注意点") + " " + (page_ + 1) + "/" + marketNotes_.Length, 7, 25, 9, page);
			apdat_.DrawBox(g, 37, TYPE_ESCAPE_SELECT, 203, 202);
			textLay_.Draw(g, 48f, 70f);
		} else if (type_ == TYPE_BILLING_ERR) {
			int w = TYPE_DIALOG_STAMINA;
			int h = TYPE_MEDAL_SHOP2;
			apdat_.DrawWindow(g, w, h, 0, system.BririlinText.LT("メッセージ"));
			apdat_.DrawBox(g, 34, TYPE_TARGET_SELECT, 206, TYPE_LOST_PLANE);
			textLay_.Draw(g, 40f, 68f);
			DrawCommand(g, system.BririlinText.LT("了解"), 120, TYPE_DIALOG_MEDAL, 2, true, true);
			surface.GameView.AddTouch(5);
		} else if (type_ == TYPE_BUY_BILLING_ITEM) {
			// Purchase dialog: a terms button and a buy button, each touch carrying its own
			// rectangle as Arg. Medal products split their name on "|" and print the third piece
			// after the amount.
			var rect = DrawWindow(g, 222, TYPE_DIALOG_MONEY, system.BririlinText.LT("アイテムの購入"), 9, 21, 25, 4);
			g.SetColor(TYPE_ESCAPE_SELECT, TYPE_ESCAPE_SELECT, TYPE_ESCAPE_SELECT);
			var y2 = rect[0] + 5;
			var d = DrawCommand(g, system.BririlinText.LT("利用規約を読む(必読)"), 120, y2, 2, select_ == 0, 10, select_ == 0);
			surface.GameView.AddTouch(g, 3, d[0], d[1], d[2], d[3], 131072, TouchOption.Create(256).Arg(new int[] { d[0], d[1], d[2], d[3] }).Margin(20, 20, 20, 20));
			y2 = rect[6] + 4 + 8;
			int x5 = 23;
			int x6 = 193;
			int h3 = TYPE_TARGET_SELECT;
			if (!MyFormBase.Jp()) {
				x5 = 21;
				x6 = 197;
				h3 = TYPE_TARGET_SELECT;
			}
			g.SetColor(Graphics.GetColorOfRGB(19, TYPE_TOWN_SHOP, TYPE_ACQUIRE_DECORATION));
			g.DrawRect((float)x5, (float)y2, (float)(x6 - 1), (float)(h3 - 1));
			DrawGradation(g, x5 + 1, y2 + 1, 0, 0, x6 - 2, h3 - 2, 12, TYPE_RECEIVED_INSTALLBONUS, 255, TYPE_LOGIN_BONUS, 228, 255);
			g.SetClip(0f, 0f, (float)view_.GetGameWidth(), (float)(y2 + 1 + h3 - 2));
			var leader = apdat_.GetLeader();
			if (leader != null) {
				apdat_.DrawChara(g, rect[9] + TYPE_REPAIR_FINISH, rect[6] + TYPE_ADVENTURE_RESULT + 10, 2, apdat_.GetBodyFrame(2, 0), leader, 0, 0, -1);
			}
			apdat_.resBilling_.DrawSeb(g, (float)(rect[9] + TYPE_TEAM_REGIST), (float)(rect[6] + TYPE_ADVENTURE_RESULT + 10), 3);
			apdat_.resBilling_.DrawSeb(g, (float)(rect[3] + TYPE_DECORATION_INFO), (float)(rect[6] + TYPE_ADVENTURE_RESULT + 9), 0, 1);
			g.ClearClip();
			x5 = rect[9] + 35;
			FillRect2(g, x5, TYPE_MERCENARY_EXPIRED, TYPE_BELL_STAGE, 21, Graphics.GetColorOfRGB(TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST), Graphics.GetColorOfRGB(236, 241, 249));
			var he = billingItem_.GetProvisionType();
			if (he.Equals("medal")) {
				apdat_.resBilling_.DrawSeb(g, (float)(x5 + 4), (float)(y2 + 6 + 9), 2, 0);
				string[] msgList2 = StringUtil.Split(billingItem_.GetName(), "|");
				apdat_.DrawNumImage(g, 35, (long)billingItem_.GetProvisionValue(), (float)(x5 + 4 + 18 + 3), (float)(y2 + 3 + 6 + 9 + 1), 0, 1);
				g.SetColor(TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST);
				g.DrawString(LF("10,,+2"), msgList2[2], (float)(x5 + 4 + 18 + 9 * java.lang.StringEx.Length(java.lang.JString.ValueOf(billingItem_.GetProvisionValue())) + (Jp() ? 3 : 5)), (float)(y2 + 3 + 6 + 9), 1);
			} else {
				g.SetColor(TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST);
				g.DrawString(LF("10,+70,+3"), billingItem_.GetName(), (float)(x5 + 4), (float)(y2 + 3 + 6 + 9), 1);
			}
			g.SetColor(248, 248, 251);
			if (java.lang.StringEx.Length(billingItem_.GetPrice()) > 0) {
				g.DrawStringBold(billingItem_.GetPrice(), (float)(rect[9] + TYPE_COMPOSE_PARTS_SELECT), (float)(y2 + 3 + 6 + 9), Graphics.GetColorOfRGB(29, TYPE_TOWN_SHOP, TYPE_USE_TOOL_SELECT), 4);
			}
			var y3 = rect[6] + TYPE_RANKUP + 8;
			int x7 = 23;
			int h4 = TYPE_EQUIP_SKILL;
			FillRect3(g, x7, y3, x6, h4, Graphics.GetColorOfRGB(7, TYPE_EMPLOY, TYPE_PARTS_LIST), Graphics.GetColorOfRGB(206, 217, TYPE_DYMMY), Graphics.GetColorOfRGB(TYPE_MEDAL_SHOP, TYPE_LOGIN_BONUS, TYPE_RECEIVED_MARKET));
			var s2 = system.BririlinText.LT("規約に同意してﾏｰｹｯﾄへ移動");
			g.SetColor(255, 251, 240);
			y3 += 8;
			g.DrawString(LF("10,,+1"), s2, 120f, (float)(y3 + 14), 2);
			g.SetColor(TYPE_ESCAPE_SELECT, TYPE_ESCAPE_SELECT, TYPE_ESCAPE_SELECT);

			y3 = MyFormBase.GetBoxFooterY(rect[8]);
			// When skipUpdateBillingSales_ is set, the buy button's label leaves out the terms
			// agreement.
			var d2 = skipUpdateBillingSales_ ? system.BririlinText.LT("買いに行く") : system.BririlinText.LT("規約に同意して買いに行く");
			d = DrawCommand(g, d2, 120, y3 + 2, 2, select_ == 1, 10, select_ == 1);
			surface.GameView.AddTouch(g, 3, d[0], d[1], d[2], d[3], 131073, TouchOption.Create(256).Arg(new int[] { d[0], d[1], d[2], d[3] }).Margin(20, 20, 20, 20));
		} else if (type_ == TYPE_RECEIVED_MARKET || type_ == TYPE_RECEIVED_INSTALLBONUS) {
			// Delivery report: the leader cheers from frame 20 (frame 0 is used before then), or a
			// fallback sprite is shown when there is no leader. An effect plays from frame 4 to
			// 19, one frame per 4, and a sound is started from the draw pass when frame_ is
			// exactly 4.
			var t1 = system.BririlinText.LT("報告");
			int page = 4;
			var rect = DrawWindow(g, 214, TYPE_NEW_FLOOR, t1, 6, 4, 7, page);
			apdat_.resBilling_.DrawSeb(g, (float)(rect[9] + 4), (float)(rect[6] + 6), 5, 0);
			int w2 = 20;
			int x5 = rect[9] + TYPE_EQUIP_SKILL;
			int y4 = rect[6] + TYPE_LOTTERY_SELECT;
			int frame4 = 0;
			if (frame_ >= w2) {
				frame4 = frame_;
			}
			var gc = apdat_.GetLeader();
			if (gc != null) {
				apdat_.DrawChara(g, x5, y4, 5, apdat_.GetBodyFrame(5, frame4), gc, 0, 0, -1);
			} else {
				int max = apdat_.resBilling_.seb[6].GetMaxFrame();
				apdat_.resBilling_.seb[6].DrawFrame(g, (float)x5, (float)y4, apdat_.resBilling_.img, frame4 % max);
			}

			x5 = rect[9] + 14 + 10;
			int y5 = rect[6] + 15;
			apdat_.resBilling_.DrawSeb(g, (float)(x5), (float)(y5), 2);
			apdat_.resBilling_.DrawSeb(g, (float)(x5 + 20), (float)(y5 + 3), 8);
			if (frame_ >= 4 && frame_ < 20) {
				int cnt2 = (frame_ - 4) / 4;
				apdat_.resBilling_.DrawSeb(g, (float)(x5 + 8), (float)(y5 + 8), 9, cnt2);
				if (frame_ == 4) apdat_.PlaySe(6);
			}

			int y6 = 0;
			y4 = rect[6] + 41 - 25;
			g.SetColor(0, TYPE_DECORATION_INFO, 255);
			if (frame_ < 10) {
				// The product line slides in from 80 pixels left over 10 frames inside a 100 by 16
				// clip. A market name with a "|" gets the provision value inserted between the two
				// pieces.
				y6 = Graph.Easing(-80, 0, 10, frame_, -80);
			}
			g.SetClip(117f, (float)y4, 100f, 16f);
			if (type_ == TYPE_RECEIVED_MARKET) {
				var msg = StringUtil.Split(SecureString.ToString(applyTask_.name_), "|");
				if (msg.Length == 1) {
					g.DrawString(msg[0], (float)(TYPE_CONTACT + y6), (float)y4, 2);
				} else {
					g.DrawString(system.BririlinText.LT(msg[0]) + applyTask_.provisionValueI_ + system.BririlinText.LT(msg[1]), (float)(TYPE_CONTACT + y6), (float)y4, 2);
				}
			} else {
				g.DrawString(system.BririlinText.LT("青空ﾒﾀﾞﾙ") + value1_ + system.BririlinText.LT("枚"), (float)(TYPE_CONTACT + y6), (float)y4, 2);
			}
			g.ClearClip();
			// From frame 25 the delivery text is revealed one pixel per frame, never past the
			// screen bottom. The advance icon appears at frame 50.
			if (frame_ >= 25) {
				y4 = rect[6] + 41;
				int clipH = frame_ - 25;
				if (clipH > view_.GetGameHeight() - y4) {
					clipH = view_.GetGameHeight() - y4;
				}
				g.SetClip(0f, (float)y4, (float)view_.GetGameWidth(), (float)clipH);
				var ie = system.BririlinText.LT("アイテムが無事に\n届きました");
				TextLayout.Draw(g, ie, (float)(rect[9] + TYPE_FLOOR_INFO - 4), (float)y4, 100f, 30f, Graphics.GetColorOfRGB(TYPE_ESCAPE_SELECT, TYPE_ESCAPE_SELECT, TYPE_ESCAPE_SELECT), 4, 1);
				g.ClearClip();
			}
			if (frame_ >= 50) {
				apdat_.resCom_.seb[42].Draw(g, (float)(rect[1] - 17), (float)(rect[2] - 14), apdat_.resCom_.img);
			}
			surface.GameView.AddTouch(2);
		} else if (type_ == TYPE_KIYAKU) {
			// The terms panel slides up 10 pixels and fades in over 10 frames. Its two buttons,
			// "check" and "agree and start", register separate touch values. The render mode is
			// reset at the end so the fade does not leak into later drawing.
			int hy5 = (view_.GetGameHeight() - TYPE_PLANE_SORT_MENU) / 2 - 35 + Graph.Easing(10, 0, 10, frame_, 0);
			int a = Graph.Easing(10, 255, 10, frame_, TYPE_LVUP_TECHNOLOGY_CONFIRM);
			g.SetRenderMode(1, a, 255 - a);
			int[] r2 = FillCaption4(g, (view_.GetGameWidth() - 228) / 2, hy5, 228, TYPE_PLANE_SORT_MENU, Graphics.GetColorOfRGB(TYPE_BELL_EXEC, TYPE_BELL_EXEC, 209), Graphics.GetColorOfRGB(TYPE_BELL_EXEC, TYPE_BELL_EXEC, 209), Graphics.GetColorOfRGB(TYPE_DYMMY, TYPE_DYMMY, 252), Graphics.GetColorOfRGB(TYPE_DYMMY, TYPE_DYMMY, 252));
			g.SetColor(255, 255, 255);
			g.DrawString("ゲームの前に…", (float)(r2[0] + r2[2] / 2), (float)(r2[1] + 15), 2);
			g.DrawString("利用規約を読んで同意してね。", (float)(r2[0] + r2[2] / 2), (float)(r2[1] + 35), 2);
			int[] r3 = FillCaption(g, r2[0] + (r2[2] - TYPE_ESTIMATE_BONUS) / 2, r2[1] + TYPE_TRAINING, TYPE_ESTIMATE_BONUS, 22, Graphics.GetColorOfRGB(TYPE_TARGET_SELECT, TYPE_TARGET_SELECT, 212));
			AppData.FillGradientRect(g, r3[0] + 1, r3[1] + 1, r3[2] - 2, r3[3] - 2, Graphics.GetColorOfRGB(199, 199, 248), Graphics.GetColorOfRGB(TYPE_CHARA_COMMAND_MENU, TYPE_CHARA_COMMAND_MENU, 241), 0);
			TextLayout.Draw(g, "確認する", (float)r3[0], (float)r3[1], (float)r3[2], (float)r3[3], Graphics.GetColorOfRGB(255, 255, 255), 0, 34);
			surface.GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 131172, TouchOption.Create(2048).Margin(0, 0, 0, 0));
			r3 = FillCaption(g, r2[0] + r2[2] / 2 - TYPE_SKILL_CHARA, r2[1] + TYPE_TRAINING + 31, TYPE_SWEEP_ITEM, 42, Graphics.GetColorOfRGB(TYPE_CONSORT_RESULT, TYPE_CONSORT_RESULT, TYPE_CONSORT_RESULT));
			AppData.FillGradientRect(g, r3[0] + 1, r3[1] + 1, r3[2] - 2, r3[3] - 2, Graphics.GetColorOfRGB(TYPE_KIYAKU, 206, 255), Graphics.GetColorOfRGB(TYPE_FIGHTER_STATUS_LIST, TYPE_DYMMY, 255), 0);
			g.SetColor(255, 255, 255);
			g.DrawStringBold("同意してスタート", (float)(r3[0] + r3[2] / 2), (float)(r3[1] + r3[3] / 2), Graphics.GetColorOfRGB(1, 43, TYPE_PUPIL_DELETE), 34);
			surface.GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 131173, TouchOption.Create(2048).Margin(0, 0, 0, 0));
			g.SetRenderMode(0, 255, 0);
		} else if (type_ == TYPE_MARKET_RIREKI) {
			// Two pages: page 0 lists medal purchases from ary1_ with the date, and page 1 lists
			// the coin log newest first by reading from the end. Entries where the count fell are
			// drawn in red.
			var v2 = page_ == 0 ? "メダルの購入履歴" : "メダルの増減状況";
			int[] r4 = DrawWindow(g, 218, 197, system.BririlinText.LT(v2), 9, 24, 21, 4, page_, 2);
			int x5 = r4[9] + 10;
			int y7 = MyFormBase.GetBoxHeaderY(r4[6]);
			g.SetColor(60, 100, 200);
			var log = system.coin.MyCoin.GetInstance().GetLog();
			int count = 0;
			if (page_ == 0) {
				g.SetColor(60, 100, 200);
				g.DrawString("合計", (float)(r4[9] + 10), (float)y7);
				g.SetColor(30, 30, 30);
				g.DrawString(value1_ + "/" + value2_ + "枚", (float)(r4[9] + 40), (float)y7);
				g.SetColor(60, 100, 200);
				g.DrawString(system.BririlinText.LT("購入日"), (float)(r4[7] - 10), (float)y7, 4);
				count = ary1_.Size();
			} else {
				g.SetColor(60, 100, 200);
				g.DrawString("直近のﾒﾀﾞﾙの取得・使用履歴", 120f, (float)y7, 2);
				count = log.Count;
			}
			DrawScroll(g, r4, count, 7, 0, 131072);
			var billing = system.billing.MyBilling.GetInstance();
			var coin = system.coin.MyCoin.GetInstance();
			y7 = r4[6] + 9;
			for (int i = scrollValue_; i < scrollValue_ + 7; i++) {
				if (i >= count) break;
				if (select_ == i) {
					g.SetColor(AppData.COLOR_SELECT_BG);
					g.FillRect((float)(x5 - 1), (float)(y7 - 1), (float)(r4[7] - 10 - x5 + 2), 14f);
				}
				surface.GameView.AddTouch(g, 12, x5 - 1, y7 - 1, r4[7] - 10 - x5 + 2, 14, 131072 | i);
				if (page_ == 0) {
					var coinSet = (system.coin.ui.CoinSet)ary1_.ElementAt(i);
					var item = billing.GetItem((int)coinSet.ItemId);
					// Purchases that have expired or have no medals left are greyed, unless they
					// are selected.
					int col = !coinSet.Expiration && (int)coinSet.Num > 0 ? Graphics.GetColorOfRGB(30, 30, 30) : Graphics.GetColorOfRGB(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
					col = (select_ == i ? AppData.COLOR_SELECT_TEXT : col);
					g.SetColor(col);
					g.PushMatrix(Matrix.Scale(0.8f, 0.8f, 0f, 0f));
					apdat_.resCom_.DrawSeb(g, (float)(r4[3] + 20), (float)(y7 - 1), TYPE_SALEPLANE_LIST);
					g.PopMatrix();
					var msgList2 = StringUtil.Split(item.GetName(), "|");
					int x7 = r4[3] + 20 + 18;
					g.DrawString(LF(",+40,"), msgList2[0] + " " + item.GetProvisionValue() + msgList2[1], (float)x7, (float)y7, 1);
					var date = apdat_.GetCalendar((long)coinSet.PurchaseTime, false);
					g.DrawString(date[0] + "/" + MyFormBase.Format(date[1], 2, '0') + "/" + MyFormBase.Format(date[2], 2, '0'), (float)(r4[7] - 10), (float)y7, 4);
				} else {
					var record = log[log.Count - 1 - i];
					int col = Graphics.GetColorOfRGB(30, 30, 30);
					col = (select_ == i ? AppData.COLOR_SELECT_TEXT : col);
					if ((int)record.Before > (int)record.After) {
						col = Graphics.GetColorOfRGB(255, 0, 0);
					}
					g.SetColor(col);
					var date = apdat_.GetCalendar((long)record.Time, false);
					g.DrawString(MyFormBase.Format(date[4], 2) + ":" + MyFormBase.Format(date[5], 2, '0'), (float)x5, (float)y7);
					g.DrawString(system.coin.MyCoin.LOGTYPENAMES[(int)record.Type], (float)(x5 + 40), (float)y7);
					int x8 = r4[7] - TYPE_LVUP_TECHNOLOGY_CONFIRM;
					g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0f, 0f));
					apdat_.resCom_.DrawSeb(g, (float)x8, (float)y7, TYPE_SALEPLANE_LIST, 1);
					g.PopMatrix();
					g.DrawString(record.Before + "⇒" + record.After, (float)(x8 + 14), (float)y7);
				}
				if (select_ == i) {
					apdat_.resCom_.seb[2].Draw(g, (float)(x5 - 10), (float)(y7 + 6), apdat_.resCom_.img);
				}
				y7 += 18;
			}
			// The footer shows the selected purchase's state and remaining days, or, on page 1,
			// the paid and free coin totals.
			y7 = MyFormBase.GetBoxFooterY(r4[8]);
			if (page_ == 0) {
				if (ary1_.Size() == 0) {
					g.SetColor(60, 100, 200);
					g.DrawString("メダルの購入履歴はありません", 120f, (float)y7, 2);
				} else {
					var coinSet = (system.coin.ui.CoinSet)ary1_.ElementAt(select_);
					if (coinSet.Expiration) {
						g.SetColor(30, 30, 30);
						g.DrawString("期限切れ", (float)x5, (float)y7);
					} else if ((int)coinSet.Num > 0) {
						g.SetColor(30, 30, 30);
						g.DrawString(MyFormBase.LT("残り <0>枚", (int)coinSet.Num), (float)x5, (float)y7);
					} else {
						g.SetColor(30, 30, 30);
						g.DrawString(MyFormBase.LT("使用済み"), (float)x5, (float)y7);
					}
					if ((long)coinSet.RemainDays > 0L) {
						g.SetColor(30, 30, 30);
						g.DrawString(MyFormBase.LT("有効期間 <0>日", coinSet.RemainDays.ToString()), (float)(r4[7] - 10), (float)y7, 4);
					}
				}
			} else {
				int payCoin = coin.GetPayCoin();
				g.SetColor(60, 100, 200);
				g.DrawString("有料", (float)(r4[9] + 15), (float)y7);
				g.SetColor(30, 30, 30);
				g.DrawString(payCoin + " 枚", (float)(120 - 15), (float)y7, 4);
				int freeCoin = coin.GetFreeCoin();
				g.SetColor(60, 100, 200);
				g.DrawString("無料", (float)(120 + 15), (float)y7);
				g.SetColor(30, 30, 30);
				g.DrawString(freeCoin + " 枚", (float)(r4[7] - 15), (float)y7, 4);
			}
		} else if (type_ == TYPE_WAPPEN_DETAIL) {
			// Emblem detail: lists the three perks of the emblem matching billingItem_, a leader
			// with an aura effect, and the bonus plane with its name on a band. Emblem id 0 places
			// the plane lower and moves its bubble and label.
			var rect = DrawWindow(g, 218, 234, system.BririlinText.LT(billingItem_.GetName() + "の特典"), 8, 8, 21, 4);
			var w2 = data.WappenData.GetWappen(billingItem_);
			bool f2 = w2.HasGet();
			apdat_.DrawSebShine(g, rect[3] + 30, rect[0] - 18, apdat_.resCom_.seb[206], w2.image_, loopCounter_, 1f);
			g.PushFont(10);
			int x = rect[9] + 10;
			int y = rect[6] + 8;
			int h = 40;
			int l = 14;
			g.SetColor(202, 12, 30);
			g.FillRect((float)x, (float)y, (float)h, (float)l);
			g.SetColor(255, 255, 255);
			g.DrawString("特典1", (float)(x + h / 2), (float)(y + l / 2), 34);
			y = y + l + 5;
			g.SetColor(30, 30, 30);
			g.DrawString("レア飛行機を<co=0,112,192>1機</co>ﾌﾟﾚｾﾞﾝﾄ", (float)x, (float)y);
			y += 20;
			g.SetColor(202, 12, 30);
			g.FillRect((float)x, (float)y, (float)h, (float)l);
			g.SetColor(255, 255, 255);
			g.DrawString("特典2", (float)(x + h / 2), (float)(y + l / 2), 34);
			y = y + l + 5;
			g.SetColor(30, 30, 30);
			g.DrawString(MyFormBase.LT("連日起動で<co=0,112,192><0>枚</co>ﾒﾀﾞﾙｹﾞｯﾄ!", w2.medal_), (float)x, (float)y);
			y += 20;
			g.SetColor(202, 12, 30);
			g.FillRect((float)x, (float)y, (float)h, (float)l);
			g.SetColor(255, 255, 255);
			g.DrawString("特典3", (float)(x + h / 2), (float)(y + l / 2), 34);
			y = y + l + 5;
			g.SetColor(30, 30, 30);
			g.DrawString(MyFormBase.LT("合成の効果が<co=0,112,192><0>%</co>UP", w2.compose_), (float)x, (float)y);
			y = y + 14;
			g.SetColor(30, 30, 30);
			g.DrawString(MyFormBase.LT("獲得経験値が<co=0,112,192><0>%</co>UP", w2.exp_), (float)x, (float)y);
			y += 20;
			int x2 = x + 10;
			int y3 = y + 25;
			apdat_.DrawChara(g, x2, y3, 2, apdat_.GetBodyFrame(2, loopCounter_), apdat_.GetLeader(), 0, 0, -1);
			apdat_.resCom_.DrawSeb(g, (float)x2, (float)y3, 207, loopCounter_ / 2 % apdat_.resCom_.seb[207].GetMaxFrame());
			int r2 = rect[9] + 45;
			TextLayout.Draw(g, "さらにﾘｰﾀﾞｰと弟子に闘気が立ち\n探検時にﾗﾝﾀﾞﾑでオーラが発生!", (float)r2, (float)y, (float)(rect[7] - 5 - r2), 120f, Graphics.GetColorOfRGB(30, 30, 30), 4, 0);
			
			x = rect[7] - 43;
			y = rect[6] + TYPE_MEDAL_SHOP;
			int y4 = y - TYPE_CONTRACT_CONTINUE;
			int y5 = y + 3;
			if (w2.id_ == 0) {
				x = rect[7] - 43;
				y = rect[6] + TYPE_MERCENARY_REQUIRE;
				y4 = y - 50;
				y5 = y + 10;
			}
			var plane = apdat_.airplaneData_[w2.airplane_];
			apdat_.DrawAirplane(g, x, y, 2, 2, plane, 0, 0, (data.Character)null, loopCounter_ / 2 % 3, TYPE_PAWN_SHOP, false, 0, false);
			apdat_.DrawFukidashi(g, (float)x, (float)y4, AppData.FUKIDASHI_WAPPEN_DETAIL, loopCounter_);
			int hw = g.StringWidth(plane.name_) + 5;
			g.SetColor(255, 213, TYPE_EQUIP_ITEM);
			g.FillRect((float)(x - hw / 2), (float)(y5 - 1), (float)hw, 12f);
			g.SetColor(30, 30, 30);
			g.DrawString(plane.name_, (float)x, (float)y5, 2);
			
			y = rect[8] - 16;

			g.SetColor(60, 100, 200);
			if (f2) {
				g.DrawString("お買い上げありがとうございます", 130f, (float)y, 2);
			} else {
				g.DrawString("特典は他のﾜｯﾍﾟﾝと重複可能です", 130f, (float)y, 2);
			}
			// The flag checked through apdat_.Check picks resident 9 or 31 for the footer.
			if (apdat_.Check(4398046511104L)) {
				apdat_.DrawResident(g, rect[9] + 15, y + 13, 1, 1, apdat_.characters_[9]);
			} else {
				apdat_.DrawResident(g, rect[9] + 15, y + 13, 1, 1, apdat_.characters_[31]);
			}
			g.PopFont();

			y = MyFormBase.GetBoxFooterY(rect[8]);
			// Only unowned emblems get the "next" command. Owned ones show a notice and the plain
			// dismiss touch.
			if (!f2) {
				g.SetColor(0,0,0);
				var ri = DrawCommand(g, "次へ >>", 120, y, 2, true, 10, true);
				surface.GameView.AddTouch(g, 2, ri[0], ri[0 + 1], ri[2], ri[3], 0);
			} else {
				g.SetColor(60, 100, 200);
				g.DrawString("このワッペンは所有済みです", 120f, (float)y, 2);
				surface.GameView.AddTouch(2);
			}
		} else if (type_ == TYPE_BUILD_CONFIRM) {
			// Build confirmation: the floor preview, whose sprite animates only for floor id 5,
			// with a bubble giving the build time for value3_ medals (blue when immediate), then
			// the medal input with arrows.
			int[] r = DrawWindow(g, 198, TYPE_WAIRO_GIFT, "建築確認", 8, 8, 21, 4);

			data.FloorData data2;
			data2 = floorData_;
			int viewX = r[9] + 3;
			int viewY = r[6] + 3;
			int viewW = r[10] - 7;
			int viewH = TYPE_LOTTERY_SELECT;
			
			g.SetColor(0, 0, 0);
			g.DrawRect2((float)(viewX - 1), (float)(viewY - 1), (float)(viewW + 2), (float)(viewH + 2));
			var cnt2 = 0;
			if (data2.id_ == 5) {
				cnt2 = loopCounter_ / 2 % 4;
			}
			g.SetClip((float)viewX, (float)viewY, (float)viewW, (float)viewH);
			apdat_.resHangar_.DrawSeb(g, (float)(viewX + viewW / 2), (float)(viewY + viewH), 37, floor_.xi_);
			apdat_.resHangar_.DrawSeb(g, (float)(viewX + viewW / 2), (float)(viewY + viewH), data2.seb_, cnt2);
			int a5 = viewX + viewW / 2;
			int a6 = viewY + viewH - 1;
			apdat_.DrawResident(g, a5, a6, 0, loopCounter_ / 10 % 2, apdat_.characters_[15]);
			
			string s = string.Empty;
			long f = data2.GetBuildTimeLength(value3_);
			if (f == 0L) {
				s = "すぐ出来ます";
			} else {
				s = "完成まで " + AppData.GetTimeText(f, false) + " 必要";
			}
			int w2 = g.GetFont().StringWidth(s);
			var r2 = apdat_.DrawFukidashiWindow(g, (float)a5, (float)(a6 - 40), w2, true, (float)(viewX + 5), viewW - 10);
			g.SetColor(30, 30, 30);
			if (f == 0L) {
				g.SetColor(0, 0, 255);
			}
			g.DrawString(s, (float)(r2[0] + r2[2] / 2), (float)r2[1], 2);
			g.ClearClip();

			int hy1 = viewY + viewH + 10;
			g.SetColor(60, 100, 200);
			g.DrawString("ﾒﾀﾞﾙを使ってｽﾋﾟｰﾄﾞｱｯﾌﾟ!!", 120f, (float)hy1, 2);

			int a = value3_;
			hy1 += 20;
			apdat_.resCom_.DrawSeb(g, 90f, (float)(hy1 - 4), TYPE_SALEPLANE_LIST, 0);
			DrawInputValue(g, TYPE_SALEPLANE_LIST, hy1, a, inputMode_, true, 3);
			
			int x8 = TYPE_ANALYZE_FINISH;
			int x9 = TYPE_COMPOSE_MENU;
			surface.GameView.AddTouch(g, 25, x8, hy1 + 5, apdat_.resCom_.seb[0], 3, 16, TouchOption.Create().Margin(30, 15, 25, 25));
			surface.GameView.AddTouch(g, 25, x9, hy1 + 5, apdat_.resCom_.seb[0], 1, 18, TouchOption.Create().Margin(15, 30, 25, 25));

			hy1 = MyFormBase.GetBoxFooterY(r[8]);
			g.SetColor(0,0,0);
			// The start command is greyed for a unique floor with haveNum_ at 0 or below, but its
			// touch is registered either way.
			if (data2.IsUnique() && data2.haveNum_ <= 0) {
				g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
			}
			int[] r5 = DrawCommand(g, "建設スタート", 120, hy1, 2, true, 10, true);
			surface.GameView.AddTouch(g, 2, r5[0], r5[0 + 1], r5[2], r5[3]);
		} else if (type_ == TYPE_BUILD_FINISH) {
			// Build finish reuses the announcement layout, with frame_ advancing the text reveal.
			// ary1_'s first element is the finished hangar floor, which supplies the art and the
			// name.
			if (!apdat_.IsTopForm(this)) return;

			string msg = "建築完了";
			apdat_.DrawWindow(g, 200, TYPE_INVENTORY_SELECT, 0, msg);
			apdat_.DrawBox(g, 25, TYPE_IMPROVE_FINISH, 212, TYPE_DIALOG_MONEY);

			var page = eventIds_[page_];
			int y = TYPE_ADVENTURE_RESULT;

			if (type_ != TYPE_NEW_FLOOR && type_ != TYPE_ADD_FLOOR) resEvents_[page].seb[0].DrawFrame(g, 29f, (float)(y + 2), resEvents_[page].img, 0);

			int x = 30;
			int y2 = y + 2 + 1;
			int w = TYPE_GUEST;
			int h = TYPE_TEAM_INFO;
			g.SetClip((float)x, (float)y2, (float)w, (float)h);
			frame_++;
			int add = frame_ * 3;
			if (add >= TYPE_CHARA_JOB) add = TYPE_CHARA_JOB;
		
			int y3 = y + 42 + 31;

			g.SetClip((float)(x - 1), (float)(y2 - 2), (float)(w + 2), (float)(h + 5));
			var ri = (game.room.HangarFloor)ary1_.FirstElement();
			var fd = ri.GetData();
			if (fd.Check(16)) apdat_.resHangar_.DrawSeb(g, 24f, (float)(y3 - TYPE_LOTTERY), 1, 0);
			int no = loopCounter_ / 10 % apdat_.resHangar_.seb[fd.seb_].GetMaxFrame();
			apdat_.resHangar_.DrawSeb(g, 119f, (float)y3, fd.seb_, no);
			g.ClearClip();
			resEvents_[page].DrawSeb(g, 60f, (float)(y + TYPE_ANALYZE_CONFIRM), 2, loopCounter_ % resEvents_[page].seb[2].GetMaxFrame());
			resEvents_[page].DrawSeb(g, 180f, (float)(y + TYPE_ANALYZE_CONFIRM), 3, loopCounter_ % resEvents_[page].seb[3].GetMaxFrame());

			g.ClearClip();

			g.SetClip(28f, (float)(y + TYPE_POWERUP_CHARA_PLAN), 182f, (float)add);
			y2 = y + TYPE_POWERUP_CHARA_PLAN;
			int h2 = 44;
			string a = "<co=3c64c8>" + ri.GetName() + "</co>が\n完成しました!!";
			if (a != null) {
				TextLayout.Draw(g, a, 28f, (float)y2, 182f, (float)h2, Graphics.GetColorOfRGB(37, 35, TYPE_TARGET_SELECT), 4, 2);
			}
			g.ClearClip();
			if (frame_ >= 17) {
				apdat_.resCom_.seb[42].Draw(g, 203f, (float)(y + TYPE_SALEPLANE_LIST - 16), apdat_.resCom_.img);
			}
			surface.GameView.AddTouch(2);
		} else if (type_ == TYPE_WORK_SPEEDUP) {
			// 作業のスピードアップ
			int[] r = DrawWindow(g, 198, TYPE_WAIRO_GIFT, "作業のスピードアップ", 8, 8, 21, 4);

			int viewX = r[9] + 3;
			int viewY = r[6] + 3;
			int viewW = r[10] - 7;
			int viewH = TYPE_LOTTERY_SELECT;
			
			g.SetColor(0, 0, 0);
			g.DrawRect2((float)(viewX - 1), (float)(viewY - 1), (float)(viewW + 2), (float)(viewH + 2));
			g.SetClip((float)viewX, (float)viewY, (float)viewW, (float)viewH);
			int fukiX = 0;
			int fukiY = 0;
			long v1 = valueL1_;
			if (floor_.state_ == 1) {
				apdat_.resHangar_.DrawSeb(g, (float)(viewX + viewW / 2), (float)(viewY + viewH), 37, floor_.xi_);
				apdat_.resHangar_.DrawSeb(g, (float)(viewX + viewW / 2), (float)(viewY + viewH), TYPE_EQUIP_SKILL, 0);
				fukiX = viewX + viewW / 2;
				fukiY = viewY + 19;
			} else {
				game.DataPack pack = null;
				if (floor_.state_ == 0 && floor_.modelId_ == 1 && floor_.planes_[0] != null) {
					pack = new game.DataPack(floor_.planes_[0]);
				}
				int[] ia = null;
				if (pack != null) {
					ia = DrawFloorView(g, viewX, viewY, viewW, viewH, floor_, pack);
				} else {
					ia = DrawFloorView(g, viewX, viewY, viewW, viewH, floor_);
				}
				int a7 = ia[0] + 45;
				int b = ia[1] - 2;
				if (floor_.modelId_ == 2) {
					int[] c = floor_.GetWorkerOffset(floor_.laboTask_.type_);
					a7 = ia[0] + c[0];
					b = ia[1] + c[1] - c[2];
					apdat_.resHangar_.DrawSeb(g, (float)a7, (float)b, 12, loopCounter_ / 10 % 2);
					fukiX = a7;
					fukiY = b - 32;
				} else if (floor_.modelId_ == 3) {
					fukiX = viewX + viewW / 2;
					fukiY = viewY + 19;
				}
				g.ClearClip();
			}
			g.ClearClip();
			string s = string.Empty;
			// Each medal takes one hour (3,600,000 ms) off valueL1_, and the result is passed
			// through ClampMin with 0. Five hours left with 2 medals gives 10,800,000 ms, shown as
			// three hours.
			long f = AppData.ClampMin(v1 - value3_ * 3600000L, 0L);
			if (f == 0L) {
				s = "すぐ出来ます";
			} else {
				s = "あと " + AppData.GetTimeText(f, false);
			}
			int w2 = g.GetFont().StringWidth(s);
			var r2 = apdat_.DrawFukidashiWindow(g, (float)fukiX, (float)fukiY, w2, true, (float)(viewX + 5), viewW - 10);
			g.SetColor(30, 30, 30);
			if (f == 0L) {
				g.SetColor(0, 0, 255);
			}
			g.DrawString(s, (float)(r2[0] + r2[2] / 2), (float)r2[1], 2);
			
			int y = viewY + viewH + 10;
			g.SetColor(60, 100, 200);
			g.DrawString("メダルを何枚追加しますか？", 120f, (float)y, 2);

			int sp = value3_;
			y = y + 20;
			apdat_.resCom_.DrawSeb(g, 90f, (float)(y - 4), TYPE_SALEPLANE_LIST, 0);
			DrawInputValue(g, TYPE_SALEPLANE_LIST, y, sp, inputMode_, true, 3);
			
			int x8 = TYPE_ANALYZE_FINISH;
			int x9 = TYPE_COMPOSE_MENU;
			surface.GameView.AddTouch(g, 25, x8, y + 5, apdat_.resCom_.seb[0], 3, 16, TouchOption.Create().Margin(30, 15, 25, 25));
			surface.GameView.AddTouch(g, 25, x9, y + 5, apdat_.resCom_.seb[0], 1, 18, TouchOption.Create().Margin(15, 30, 25, 25));

			y = MyFormBase.GetBoxFooterY(r[8]);
			g.SetColor(0,0,0);
			if (value3_ <= 0) {
				g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
			}
			int[] r5 = DrawCommand(g, "実行する", 120, y, 2, true, 10, true);
			// The execute touch is registered only when at least one medal is entered. Otherwise
			// the command is greyed.
			if (value3_ > 0) {
				surface.GameView.AddTouch(g, 2, r5[0], r5[0 + 1], r5[2], r5[3], 1507328, TouchOption.Create().Margin(31, 31, 9, 18));
			} 
		} else if (type_ == TYPE_TECHNOLOGY_LVUP) {
			// Technology level-up: the picture is copied from offscreen_. The text reveal starts
			// 20 frames later than on other announcements (cnt = frame_ - 20). The previous level
			// is only drawn when it is above 0.
			if (!apdat_.IsTopForm(this)) return;

			string msg = "テクノロジーの進化完了";
			apdat_.DrawWindow(g, 200, TYPE_PHOTO_BONUS, 0, msg);
			apdat_.DrawBox(g, 25, TYPE_RANKUP, 212, 199);

			int y = TYPE_IMPROVE_CONFIRM;

			int x = 30;
			int y2 = y + 2 + 1;
			int w = TYPE_GUEST;
			int h = TYPE_ANALYZE_ITEM;
			g.SetColor(TYPE_REPAIR_FINISH, 19, 21);
			g.FillRect((float)(x - 1), (float)(y2 - 1), (float)(w + 2), (float)(h + 2));

			g.DrawImage(offscreen_.Image, (float)x, (float)y2, 0, 0, w, h);

			y += TYPE_EMBLEM_SELECT;
			int cnt = frame_ - 20;
			int add = cnt * 3;
			if (add >= TYPE_CHARA_JOB) add = TYPE_CHARA_JOB;
			g.SetClip(28f, (float)y, 182f, (float)add);
			int y3 = y;
			int h2 = 44;
			string text = "<co=3c64c8>" + technology_.name_ + "</co>のﾃｸﾉﾛｼﾞｰが\n進化しました!!";
			if (text != null) {
				TextLayout.Draw(g, text, 28f, (float)y3, 182f, (float)h2, Graphics.GetColorOfRGB(37, 35, TYPE_TARGET_SELECT), 4, 2);
			}
			int y4 = y + 36;
			apdat_.resCom_.DrawSeb(g, 60f, (float)(y4 - 3), 10, 1);
			if (technology_.level_ - 1 > 0) {
				apdat_.DrawNumImage(g, TYPE_MERCENARY_REQUIRE, (long)(technology_.level_ - 1), 110f, (float)(y4 - 1), 0, 4);
			}
			for (int i = 0; i < 3; i++) {
				apdat_.resCom_.DrawSeb(g, (float)(120 + i * 8), (float)(y4 + 2), 44, 1);
			}
			apdat_.DrawNumImage(g, TYPE_MERCENARY_REQUIRE, (long)technology_.level_, 152f, (float)(y4 - 1), 0, 0);
			g.ClearClip();
			
			if (switch1_) {
				apdat_.resCom_.seb[42].Draw(g, 203f, (float)(y + TYPE_ESCAPE_SELECT), apdat_.resCom_.img);
			}
			surface.GameView.AddTouch(2);
		} else if (type_ == TYPE_DIALOG_MEDAL) {
			// Medal dialog: a "get medals" bar at the top, text_ centred, and the selectButtons_
			// labels in a row.
			bririlin.unity.ui.Font font = g.GetFont();
			int[] r = DrawWindow(g, 206, TYPE_ACQUIRE_DECORATION, "メッセージ", 8, 30, 25, 4);
			int y = MyFormBase.GetBoxHeaderY(r[6]) - 3;

			string s = "青空ﾒﾀﾞﾙをｹﾞｯﾄする";
			int w = g.StringWidth(s) + 40;
			g.SetColor(100, 200, 255);
			g.FillRect((float)(120 - w / 2 - 1), (float)(y - 3), (float)(w + 2), 18f);
			g.SetColor(30, 30, 30);
			g.DrawString(s, 120f, (float)y, 2);
			apdat_.resCom_.DrawSeb(g, (float)(120 - w / 2), (float)(y - 4), TYPE_SALEPLANE_LIST, 0);
			apdat_.DrawResident(g, 120 + w / 2 - 8, y + 14, 1, 2, apdat_.characters_[31]);
			surface.GameView.AddTouch(g, 2, 120 - w / 2 - 1, y - 3, w + 2, 18, 0, TouchOption.Create().Keys(new int[] { 33554432 }));

			int tw = TYPE_WORK_SPEEDUP;
			int th = 50;
			TextLayout.Draw(g, text_, (float)(r[9] + r[10] / 2 - tw / 2), (float)(r[6] + r[11] / 2 - th / 2), (float)tw, (float)th, Graphics.GetColorOfRGB(6,6,6), 6, 34);

			y = MyFormBase.GetBoxFooterY(r[8]) + 1;
			// All buttons share one width, the widest label plus 2, and are spaced w4 apart around
			// x = 120: x = 120 - (n - 1) × w4 / 2 + i × w4. Two buttons at w4 = 80 sit at 80 and
			// 160.
			int w2 = 0;
			for (int i = 0; i < selectButtons_.Length; i++) {
				int w3 = font.StringWidth(selectButtons_[i]);
				if (w2 < w3) w2 = w3;
			}
			w2 = w2 + 2;
			int w4 = AppData.ClampMin(TYPE_ANALYZE_ITEM, w2 + 20);
			for (int i = 0; i < selectButtons_.Length; i++) {
				int x = 120 - (selectButtons_.Length - 1) * w4 / 2 + i * w4;
				if (i == select_) {
					g.SetColor(255, TYPE_USE_TOOL_CHARA, TYPE_WORK_SPEEDUP);
					g.FillRect((float)(x - w2 / 2 - 5 - AppData.FILL_MARGIN_W), (float)(y - 1 - AppData.FILL_MARGIN_H), (float)(w2 + 10 + AppData.FILL_MARGIN_W * 2), (float)(14 + AppData.FILL_MARGIN_H * 2));
				}
				bool f = true;
				// With two or more buttons, the first is greyed and untouchable while value1_
				// exceeds the player's medals. A wide-margin touch is used when medals are short
				// or when there is only one button.
				if (selectButtons_.Length >= 2 && i == 0 && value1_ > apdat_.GetMedal()) {
					f = false;
				}
				if (f) {
					g.SetColor(37, 35, TYPE_TARGET_SELECT);
				} else {
					g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
				}
				g.DrawString(selectButtons_[i], (float)x, (float)y, 2);
				if (f) {
					TouchOption opt = null;
					if (value1_ > apdat_.GetMedal() || selectButtons_.Length == 1) {
						opt = TouchOption.Create(2).Margin(240, 240, 240, 240);
					}
					surface.GameView.AddTouch(g, 2, x - w2 / 2 - 5 - AppData.FILL_MARGIN_W, y - 1 - AppData.FILL_MARGIN_H, w2 + 10 + AppData.FILL_MARGIN_W * 2, 14 + AppData.FILL_MARGIN_H * 2, 131072 | i, opt);
				}
			}
			// When medals are short, a red bar under the window states how many are needed.
			if (value1_ > apdat_.GetMedal() && selectButtons_.Length >= 2) {
				int w5 = 206;
				int x5 = 120 - w5 / 2;
				int y2 = r[2] - 3;
				int y3 = y2 + 3;

				DrawCommentBar(g, x5, y2, w5);
				
				g.SetColor(255, 0, 0);
				g.DrawString("必要枚数が不足しています", (float)(x5 + 8 + 10), (float)y3);
				apdat_.resCom_.DrawSeb(g, (float)(x5 + 8 + 3), (float)(y3 + 13), TYPE_LOGIN_BONUS);
				apdat_.DrawNumImage(g, 41, (long)value1_, (float)(x5 + w5 - 8), (float)y3, 0, 4);
			}
			
			// The medal count is drawn only when the base form's id is 3 or 4.
			g.SetOrigin(0, 0);
			var parent = formMan_.GetForm(0);
			if (parent.GetId() == 3 || parent.GetId() == 4) {
				apdat_.DrawMedalPoint(g, TYPE_TARGET_SELECT, true, false);
			}
		} else if (type_ == TYPE_METHODLOAD) {
			DrawWindow(g, 120, 120, "test", 10, 10, 10, 4);
		}
	}
    }
}
