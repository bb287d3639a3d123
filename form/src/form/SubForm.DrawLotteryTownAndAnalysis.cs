/*
 * Draws one sub-form screen per call, chosen by type_: the lottery card picker, the lottery draw
 * scene, the town menu, the three item-analysis screens and the three-page team information view;
 * any other type is passed to _draw4a. Each branch lays out a window through DrawWindow and places
 * content from the returned areas array, where index 9 is used as the left edge, 6 as the top, 7
 * as the right, 8 as the bottom, 10 as the width and 11 as the height. Animation is driven by
 * mode_, frame_, frame2_ and loopCounter_, and by per-entry int arrays held in qlist1_, ary1_ and
 * ary2_. Touch regions are registered with GameView.AddTouch during drawing, usually with values
 * packed as 0x0F0000 | BitUtil.Join(column, row) or 0x020000 | index. Drawing also changes some
 * state: it advances frame2_, caches a Fighter in each ary1_ entry, steps a sprite animation and
 * clears one save flag.
 */
using System;
using java.lang;
using java.util;
using bririlin;
using bririlin.unity.ui;
using bririlin.unity.surface;
using bririlin.unity.graph;
using bririlin.unity.util;
using ui = bririlin.unity.ui;
using main;
using data;
using game;
using game.room;
using game.@field;
using surface;

namespace form
{
	public partial class SubForm : MyFormBase, JRunnable
	{
        /// <summary>
        /// Renders the current sub-form screen by testing type_ against each supported screen in
        /// turn. Only the first matching branch runs, and every unmatched type falls through to
        /// _draw4a at the end.
        /// </summary>
        private void _draw4(Graphics g)
        {
            // Lottery picker: qlist1_ holds rows of lottery indices into apdat_.lotData_, and each
            // index is drawn as one card. In mode_ 1 the cards are touchable; in mode_ 2 the
            // window and the cards animate closed.
            if (type_ == TYPE_LOTTERY_SELECT) {
                // frame2_ is advanced inside the draw call itself, so the closing animation moves
                // forward one step for each frame that is drawn while mode_ is 2.
                if (mode_ == 2) {
                    frame2_++;
                }
                // Fade factor for the closing window. It eases from 255 down toward 0 as frame2_
                // grows and is used as a pair with 255 minus itself.
                int rate = Graph.Easing(255, 0, 5, frame2_);
                // The render mode is pushed only around DrawWindow and popped straight after, so
                // the fade affects the window frame but not the cards drawn later.
                if (mode_ == 2) { g.PushRenderMode(1, rate, 255 - rate); }
                int[] areas = DrawWindow(g, 218, 205, "くじ引き", 8, 8, 21, 4);
                if (mode_ == 2) { g.PopRenderMode(); }
                int y4 = areas[9] + 10;
                int y = GetBoxHeaderY(areas[6]);
                // Card size is half the inner area minus margins. For example, an area width of
                // 202 gives (202 - 14) / 2 - 2 = 92 pixels, and the height is worked out the same
                // way from index 11.
                int w1 = (areas[10] - 14) / 2 - 2;
                int h2 = (areas[11] - 14) / 2 - 2;
                for (int y2 = 0; y2 < qlist1_.Length; y2++) {
                    for (int x4 = 0; x4 < qlist1_[y2].Length; x4++) {
                        // Column 0 sits at the left margin and every other column index sits
                        // against the right margin, so the layout holds two columns. Rows work the
                        // same way on the next line.
                        y4 = (x4 == 0) ? areas[9] + 7 : areas[7] - 7 - w1;
                        y = (y2 == 0) ? areas[6] + 7 : areas[8] - 7 - h2;
                        int w2 = w1;
                        int h4 = h2;
                        // While opening, each card grows from half size to full size as frame_
                        // advances.
                        int dw = Graph.Easing(w2 / 2, w2, 6, frame_, 80);
                        int dh = Graph.Easing(h4 / 2, h4, 6, frame_, 80);
                        // In mode_ 2 the growth is replaced by a shrink from full size to zero,
                        // driven by frame2_.
                        if (mode_ == 2) {
                            dw = Graph.Easing(w2, 0, 4, frame2_, -80);
                            dh = Graph.Easing(h4, 0, 4, frame2_, -80);
                        }
                        // Keeps a resized card centred in its slot. A 92-pixel slot holding a
                        // 46-pixel card is moved in by (92 - 46) / 2 = 23.
                        y4 += (w2 - dw) / 2;
                        y += (h4 - dh) / 2;
                        // Once a card has shrunk to nothing it is skipped entirely, which also
                        // means no touch region is registered for it.
                        if (dw <= 0 || dh <= 0) { continue; }
                        // A black rectangle at the unshifted position serves as the card's shadow.
                        // It is drawn under render mode 1 and then the mode is reset.
                        g.SetRenderMode(1,
                            TYPE_MEDAL_SHOP2, TYPE_ANALYZE_ITEM);
                        g.SetColor(0, 0, 0);
                        g.FillRect(y4, y, dw, dh);
                        g.SetRenderMode();
                        // The touch value here matches the one registered further down, so a card
                        // that is not being pressed moves up and left by 2 and shows its shadow. A
                        // pressed card stays down on top of the shadow.
                        if (!view_.CheckTouch(3,
                            0x0F0000 | BitUtil.Join(x4, y2))) {
                            y4 -= 2;
                            y -= 2;
                        }
                        // A rectangle half a pixel larger on each side is drawn first as the
                        // border, and the white card face is drawn over it.
                        g.SetColor(TYPE_ADVENTURE_RESULT, TYPE_ADVENTURE_RESULT, TYPE_ADVENTURE_RESULT);
                        g.FillRect((float)y4 - 0.5f, (float)y - 0.5f,
                            (float)dw + 1f, (float)dh + 1f);
                        g.SetColor(255, 255, 255);
                        g.FillRect(y4, y, dw, dh);
                        LotData lot = apdat_.lotData_[
                            qlist1_[y2][x4]];
                        // The inner picture area is the card inset by one pixel. With dw of 92, w3
                        // is 90 and x3 = y4 + 46 - 45 = y4 + 1.
                        int w3 = dw - 2;
                        int h3 = dh - 2;
                        int x3 = y4 + dw / 2 - (w3) / 2;
                        int y3 = y + dh / 2 - (h3) / 2;
                        if (w3 > 0 && h3 > 0) {
                            // The clip limits the background, prize art and cost labels to the
                            // card interior. It is cleared after the costs have been drawn.
                            g.SetClip(x3, y3, w3, h3);
                            var scale = 0.5f;
                            var cx = x3 + w3 / 2;
                            var cy = y3 + h3 / 3;
                            // Draws a 2w3 by 2h3 source region of imgTmp_ into the w3 by h3 card,
                            // so the background appears at half size. With w3 = h3 = 90, the
                            // source starts at (120 - 90, 120 - 60) = (30, 60).
                            g.DrawScaledImage(imgTmp_, x3, y3,
                                w3, h3,
                                (int)(120 - (w3) * 2 / (int)2), (int)(120 - (h3) * 2 / (int)3 * 1),
                                w3 * 2, h3 * 2 );
                            // A half scale is pushed around the prize art and popped after the
                            // prize branches.
                            g.PushMatrix(ui.Matrix.Scale(scale, scale, 0f, 0f));
                            // The prize baseline lies halfway between the one-third point (cy) and
                            // the bottom of the card, plus 10. Lotteries with type_ 1 are raised a
                            // further 6 pixels.
                            int ry = cy + (y3 + h3 - cy) / 2 + 10;
                            if (lot.type_ == 1) { ry -= 6; }
                            // shine bobs between 0 and 2 over each 15-frame cycle of frame_ and
                            // lifts the prize sprite above its shadow.
                            var shine = Util.Easing2(0f, 2f, 15f, frame_ % 15, 80f);

                            // The prize picture depends on lot.id_. Ids 0 and 2 use lottery
                            // sprites, ids 1 and 3 use the container drawing, and any other id
                            // draws no prize art. Each case draws its shadow under render mode 1
                            // first and then the raised sprite.
                            if (lot.id_ == 0) {
                                g.SetRenderMode(1, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                                apdat_.resLottery_.DrawSeb(g, cx, ry, 11);
                                g.SetRenderMode();
                                apdat_.resLottery_.DrawSeb(g, cx, ry - shine, 14);
                            }
                            if (lot.id_ == 2) {
                                g.SetRenderMode(1, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                                apdat_.resLottery_.DrawSeb(g, cx, ry, 12);
                                g.SetRenderMode();
                                apdat_.resLottery_.DrawSeb(g, cx, ry - shine, 1, 2);
                            }
                            if (lot.id_ == 1 || lot.id_ == 3) {
                                g.SetRenderMode(1, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                                DrawContainerShadow(g, cx, ry, null);
                                g.SetRenderMode();
                                DrawContainer(g, cx, ry - shine,
                                    (lot.id_ == 1) ? 0 : 1);
                            }
                            g.PopMatrix();
                            // Touch regions are registered only in mode_ 1, so the cards cannot be
                            // chosen while the window is opening or closing.
                            if (mode_ == 1) {
                                GameView.AddTouch(g, 3,
                                    y4, y, dw, dh,
                                    0x0F0000 | BitUtil.Join(x4, y2),
                                    TouchOption.Create(2048).Margin(0, 0, 0, 0));
                            }
                            // Despite the names, medal_y holds a horizontal position, starting at
                            // the card centre, and medal_x holds a vertical one near the top of
                            // the card.
                            int medal_y = x3 + w3 / 2;
                            int medal_x = y3 + 3;
                            // Alpha for the name banner. It pulses between 32 and
                            // TYPE_ADVENTURE_RESULT over a 40-frame cycle of frame_.
                            int medal_alpha = Util.Easing2(32, TYPE_ADVENTURE_RESULT, 40, frame_ % 40, 0);

                            g.SetColor(0x00, 0xFF, TYPE_PAWN_SHOP, medal_alpha);
                            g.FillRect(x3, medal_x - 3, w3, 16);
                            g.PushFont(10);
                            // The name width is measured after the 10-point font is pushed, so
                            // centring uses the same font that draws it. The name is then drawn
                            // one character at a time, black one pixel lower and white on top, and
                            // each character advances the pen by its own width.
                            int x5 = g.StringWidth(lot.name_);
                            medal_y -= x5 / 2;
                            for (int x6 = 0; x6 < lot.name_.Length; x6++) {
                                string s3 = lot.name_[x6].ToString();
                                g.SetColor(0, 0, 0);
                                g.DrawString(s3, medal_y, medal_x + 1);
                                g.SetColor(0xFF, 0xFF, 0xFF);
                                g.DrawString(s3, medal_y, medal_x);
                                medal_y += g.StringWidth(s3);
                            }
                            g.PopFont();
                            // The same two variables are reused for the card's bottom-right
                            // corner, where the cost labels are anchored.
                            medal_y = x3 + w3 - 4;
                            medal_x = y3 + h3 - 3;

                            // An outer 0.8 scale covers both cost labels, and an extra 0.5 scale
                            // applies only to the medal symbol. Each push is matched by a pop.
                            g.PushMatrix(ui.Matrix.Scale(0.8f, 0.8f, 0f, 0f));

                            g.PushMatrix(ui.Matrix.Scale(0.5f, 0.5f, 0f, 0f));
                            apdat_.resCom_.DrawSebAnchor(g, medal_y - 12, medal_x, TYPE_SALEPLANE_LIST, 1, TYPE_REPAIR_FINISH);
                            g.PopMatrix();
                            // The medal cost number uses image 38 when apdat_.GetMedal() covers
                            // the cost and image 41 when it does not.
                            apdat_.DrawNumImage(g, apdat_.GetMedal() >= lot.GetMedalCost() ? 38 : 41, lot.GetMedalCost(), medal_y - 10, medal_x, 0, TYPE_ADVENTURE_RESULT);
                            medal_y = x3 + 2;
                            // Point costs are shown only when above zero, and are compared against
                            // the point total kept in save_.ints[15].
                            if (lot.GetPointCost() > 0) {
                                apdat_.resCom_.DrawSebAnchor(g, medal_y, medal_x, TYPE_CHOOSE_PARTS_SE, 0, TYPE_ADVENTURE_RESULT);
                                apdat_.DrawNumImage(g, (int)apdat_.save_.ints[15] >= lot.GetPointCost() ? 38 : 41, lot.GetPointCost(), medal_y + 10, medal_x, 0, TYPE_ADVENTURE_RESULT);
                            }
                            g.PopMatrix();

                            // The clip is cleared before the free badge is drawn, so the badge is
                            // not cut off at the card edges.
                            g.ClearClip();

                            // The free badge is drawn at half scale in two layers, frames 0 and 1.
                            // The inner scale r of 1 leaves the size unchanged.
                            if (lot.free_) {
                                int fx = x3 + w3 / 2;
                                int fy = y3 + h3 / 2;
                                g.PushMatrix(ui.Matrix.Scale(0.5f, 0.5f, 0f, 0f));
                                float r = 1f;
                                g.PushMatrix(ui.Matrix.Scale(r, r, 0f, 0f));
                                apdat_.resGame_.DrawSeb(g, fx, fy, TYPE_WEAPON_SHOP, 0);
                                g.PopMatrix();
                                apdat_.resGame_.DrawSeb(g, fx, fy, TYPE_WEAPON_SHOP, 1);

                                g.PopMatrix();
                            }
                        }
                    }
                }
                // In mode_ 1 the footer shows resident character 10 next to a speech bubble asking
                // which lottery to draw.
                if (mode_ == 1) {
                    y = GetBoxFooterY(areas[8]);
                    apdat_.DrawResident(g, areas[9] + 8, y + 16, 1, 1,
                        apdat_.characters_[10]);
                    int x7 = areas[9] + 20;
                    apdat_.DrawSideFukidashi(g, x7,
                        (y - 3), areas[7] - x7);
                    g.SetColor(30, 30, 30);
                    g.DrawString("どのくじを引きますか？", x7 + 8, y);
                }
            } else if (type_ == TYPE_LOTTERY) {

                // Lottery draw scene for the chosen lot_. The background, ropes, curtain, result
                // boxes and effects are drawn first inside a clip, and the command window or
                // result overlays are drawn after it.
                var lot = lot_;

                // Entry fade: for the first 10 frames of mode_ 0, only the previous dialog is
                // drawn under a black layer that fades in, and the method returns before the scene
                // is drawn.
                if (mode_ == 0 && frame_ < 10) {
                    if (dialog_ != null) {
                        // forceDraw_ is set only for the duration of the dialog's Draw call and
                        // then set back to false.
                        dialog_.forceDraw_ = true;
                        dialog_.Draw(g);
                        dialog_.forceDraw_ = false;
                    }
                    g.SetColor(0, 0, 0, Graph.Easing(0, 255, 10, frame_));
                    g.FillRect(0, GameForm.VIEW_Y, view_.GetGameWidth(), view_.GetGameHeight() - GameForm.VIEW_Y);
                    return;
                }

                // Exit fade: from frame 10 of mode_ 99, only a black layer fading out over 5
                // frames is drawn and the scene itself is skipped.
                if (mode_ == 99 && frame_ >= 10) {
                    g.SetColor(0, 0, 0, Graph.Easing(255, 0, 5, frame_ - 10));
                    g.FillRect(0, GameForm.VIEW_Y, view_.GetGameWidth(), view_.GetGameHeight() - GameForm.VIEW_Y);
                    return;
                }

                // Command drawing depends on Active(). In mode_ 0 it is always turned off, and
                // touch registration on the view is disabled.
                bool draw_command = Active();
                if (mode_ == 0) {
                    view_.SetTouchRegistEnable(false);
                    draw_command = false;
                }
                Seb seb_back = apdat_.resLottery_.seb[0];

                int back_x = 0;
                int back_y = GameForm.VIEW_Y;
                int back_w = view_.GetGameWidth();
                int back_h = view_.GetGameHeight() - back_y;
                // The ground line is the bottom of the game area minus the height (index 3) of
                // background frame 1's bounding rectangle.
                int ground_y = view_.GetGameHeight() - seb_back.GetBoundingRect(1)[3] ;
                // This clip covers the whole play area below VIEW_Y and stays pushed until every
                // effect has been drawn.
                g.PushClip(back_x, back_y, back_w, back_h);

                int[] r;
                int y = ground_y;
                apdat_.resLottery_.DrawSeb(g, 0, y, 0, 1);
                r = seb_back.GetSprite(0, 0);
                // The sky sprite is stretched from VIEW_Y down to 3 pixels below the ground. Its
                // source height goes through ClampMax with the sprite's own height r[5].
                int back_h2 = AppData.ClampMax(y + 3 - GameForm.VIEW_Y, r[5]);
                g.DrawScaledImage(apdat_.resLottery_.img[r[1]], 0, GameForm.VIEW_Y,
                    view_.GetGameWidth(), y + 3 - GameForm.VIEW_Y, r[2], r[3], r[4], back_h2);

                // Here each qlist1_ entry is a rope parameter array, and element 0 is its x
                // offset. The last rope's offset plus one is used as the total width. For example,
                // a last offset of 60 gives 61, and the row is centred on that width.
                int header_w = qlist1_[qlist1_.Length - 1][0] + 1;
                int header_x = back_x + back_w / 2 - header_w / 2;
                int header_y = ground_y + 6;
                // The rope base sprite 15 is drawn for every rope in every mode.
                for (int i = 0; i < qlist1_.Length; i++) {
                    int[] param = qlist1_[i];
                    int header_cx = header_x + param[0];
                    apdat_.resLottery_.DrawSeb(g, header_cx, header_y, 15);
                }
                header_y -= 3;

                // Ropes are raised and animated only from mode_ 2 on. In mode_ 2 each rope fades
                // in over 5 frames of frame_.
                if (mode_ >= 2) {
                    for (int i = 0; i < qlist1_.Length; i++) {
                        int[] param = qlist1_[i];
                        int header_cx = header_x + param[0];
                        if (mode_ == 2) {
                            int r2 = Graph.Easing(0, 255, 5, frame_);
                            g.SetRenderMode(1, r2, 255 - r2);
                        }

                        // param[1] is a per-rope timer. Once it passes 5, header_spd turns
                        // positive and the rope switches to its next frame.
                        int header_spd = param[1] - 5;

                        // mark is set on ropes whose param[3] is 1, but only when the lottery's
                        // rare_ is above zero. Marked ropes draw each sprite a second time under
                        // an extra pushed render mode.
                        bool mark = (param[3] == 1 && lot.rare_ > 0);

                        // The rope sprite set comes from lot.type_ (8 or 13), and param[2] equal
                        // to 1 selects the frame group starting at 3.
                        int header_seb = (lot.type_ == 0) ? 8 : 13;
                        int header_frame = (param[2] == 1) ? 3 : 0;
                        apdat_.resLottery_.DrawSeb(g, header_cx, header_y, header_seb,
                                header_frame + ((header_spd <= 0) ? 0 : 1));
                        if (mark) {
                            g.PushRenderMode(1, TYPE_DECORATION_INFO, 255);
                            apdat_.resLottery_.DrawSeb(g, header_cx, header_y, header_seb,
                                header_frame + ((header_spd <= 0) ? 0 : 1));
                            g.PopRenderMode();
                        }

                        // header_eg_vir_y is the distance from the top of the view down to the
                        // rope end. Once pulled, the end eases to header_eg_cy - header_eg_vir_y -
                        // 5, which equals VIEW_Y - 5, just above the visible area.
                        int header_eg_cy = header_y - 16;
                        int header_eg_vir_y = header_eg_cy - GameForm.VIEW_Y;
                        if (header_spd > 0) {
                            header_eg_cy = Graph.Easing(header_eg_cy, header_eg_cy - header_eg_vir_y - 5, 3, header_spd, -80);
                        }

                        // The rope body uses frame group + 2 of the same sprite set. It is
                        // stretched from cy down by header_eg_vir_y pixels, and the source height
                        // goes through ClampMax with r[5].
                        r = apdat_.resLottery_.seb[header_seb].GetSprite(header_frame + 2, 0);

                        int cy = header_eg_cy - header_eg_vir_y;
                        int ycy = AppData.ClampMax(header_eg_vir_y, r[5]);

                        g.DrawScaledImage(apdat_.resLottery_.img[r[1]],
                            header_cx + r[6], cy,
                            r[4], header_eg_vir_y, r[2], r[3], r[4], ycy);

                        if (mark) {
                            g.PushRenderMode(1, TYPE_DECORATION_INFO, 255);
                            g.DrawScaledImage(apdat_.resLottery_.img[r[1]],
                                header_cx + r[6], cy,
                                r[4], header_eg_vir_y, r[2], r[3], r[4], ycy);
                            g.PopRenderMode();
                        }
                        // The shine effect position is moved 16 pixels lower while the rope has
                        // not yet been pulled. AddShineRopeEffect is called on every draw for each
                        // rope whose param[3] is 1.
                        int eg_y = header_eg_vir_y;
                        if (header_spd <= 0) { eg_y += 16; }
                        if (param[3] == 1) {
                            AddShineRopeEffect(header_cx, cy, eg_y, lot.type_ == 1);
                        }
                        if (mode_ == 2) {
                            g.SetRenderMode();
                        }

                        // Ropes whose index appears in list2_ also get sprite 9 drawn at their
                        // top. Util.Search gives -1 for indices not in the list.
                        if (mode_ >= 2 && Util.Search(list2_, i) != -1) {
                            int ao_x = header_cx + 1;
                            int ao_y = header_y - 19;
                            float ao_scale = 0.67f;
                            // Frame 1 is used until list1_[3] reaches 5, and frame 0 after that.
                            // Lotteries of type_ 1 shift to the pair starting at 2.
                            int ao_frame = 1;
                            if (list1_[3] >= 5) {
                                ao_frame = 0;
                            }
                            if (lot.type_ == 1) {
                                ao_frame += 2;
                            }
                            // Sprite 9 is fully opaque through mode_ 3. In mode_ 4 it fades out as
                            // list1_[3] passes 20, and above mode_ 4 it is not drawn at all.
                            int ao_alpha = 0xff;
                            if (mode_ > 4) {
                                ao_alpha = 0;
                            }
                            else if (mode_ == 4) {
                                ao_alpha = Graph.Easing(255, 0, 5, list1_[3] - 20);
                            }

                            if (ao_alpha > 0) {
                                if (ao_alpha != 255) { g.SetRenderMode(1, ao_alpha, 255 - ao_alpha); }
                                // In mode_ 2 the sprite flies in from (120, bottom + 5) to its
                                // rope, shrinking from scale 2 to 0.67 under a white blend that
                                // fades out over the same 8-frame easing.
                                if (mode_ == 2) {
                                    ao_scale = Graph.Easing(2f, ao_scale, 8f, frame_, 80f);
                                }
                                g.PushMatrix(ui.Matrix.Scale(ao_scale, ao_scale, 0f, 0f));
                                if (mode_ == 2) {
                                    ao_x = Graph.Easing(120, ao_x, 8, frame_, 80);
                                    ao_y = Graph.Easing(view_.GetGameHeight() + 5, ao_y, 8, frame_, 80);
                                    g.PushBlendMode(1, 255, 255, 255, Graph.Easing(255, 0, 8, frame_, 80));
                                }
                                apdat_.resLottery_.DrawSeb(g, ao_x, ao_y, 9, ao_frame);
                                // The matrix is popped before the blend mode, the reverse of the
                                // order they were pushed in, and the reset render mode follows.
                                g.PopMatrix();
                                if (mode_ == 2) {
                                    g.PopBlendMode();
                                }
                                if (ao_alpha != 255) { g.SetRenderMode(); }
                            }
                        }
                    }
                }

                // Resident character 10 stands at the left, and loopCounter_ / 11 alternates
                // between two body frames.
                apdat_.DrawResident(g, 12, header_y + 5, 2, (loopCounter_ / 11) % 2,
                    apdat_.characters_[10]);

                //カーテン文字
                r = seb_back.GetSprite(2, 0);
                // The curtain sprite is stretched over the whole play area after the ropes, so it
                // covers them. Its source height goes through ClampMax the same way as the sky.
                int curtain_h = AppData.ClampMax(view_.GetGameHeight() - GameForm.VIEW_Y, r[5]);
                g.DrawScaledImage(apdat_.resLottery_.img[r[1]],
                    0, GameForm.VIEW_Y,
                    view_.GetGameWidth(), view_.GetGameHeight() - GameForm.VIEW_Y,
                    r[2], r[3], r[4], curtain_h);

                // Vertical base for the result boxes and the spreading effect, 40 pixels below the
                // ground line.
                int result_center_y = ground_y + 40;
                //演出群
                if (ary2_ != null) {
                    // ary2_ holds effect arrays: [0] kind, [1] timer, [2] x, [3] y and [4] height.
                    // Height is subtracted from y. Stars (kind 1) are drawn here, before the
                    // boxes, so they appear behind them; kinds 0 and 2 are drawn after the boxes.
                    for (int i = 0; i < ary2_.Size(); i++) {
                        int[] vfx = (int[])ary2_.ElementAt(i);
                        if (vfx[0] == 1) {//拡散する星
                            int spdStar = vfx[1];
                            int xStar = vfx[2];
                            int yStar = vfx[3] - vfx[4];
                            // Stars grow in scale from 0 to 1 and in alpha from 0 to 255 over 8
                            // steps of their timer.
                            float scaleStar = Util.Easing2(0f, 1f, 8, spdStar, 40);
                            int alphaStar = Util.Easing2(0, 255, 8, spdStar, 40);
                            g.PushMatrix(ui.Matrix.Scale(scaleStar, scaleStar, 0f, 0f));
                            g.SetRenderMode(1, alphaStar, 255);
                            apdat_.resLottery_.DrawSeb(g, xStar, (yStar), 6, 0);
                            g.SetRenderMode();
                            g.PopMatrix();
                        }

                    }
                }

                //アイテムの箱表示
                if (ary1_ != null) {
                    // Each ary1_ entry is an object array holding the DataPack, its vfx state
                    // array and a cached Fighter. vfx[0] is the stage, and stage 0 is skipped.
                    // vfx[1] and vfx[2] are offsets from the result centre, vfx[3] is the lift,
                    // vfx[7] is the stage timer, and vfx[8] and vfx[9] choose sprite and frame.
                    for (int i = 0; i < ary1_.Size(); i++) {
                        var data = (object[])ary1_.ElementAt(i);
                        DataPack pack = (DataPack)data[0];
                        int[] vfx = (int[])data[1];
                        if (vfx[0] == 0) { continue; }
                        int cx = back_x + back_w / 2 + vfx[1];
                        int spd = vfx[3];
                        // Shadow alpha starts at 200 and eases to 0 as the lift vfx[3] grows, so
                        // the shadow fades while the box rises.
                        int al = Graph.Easing(200, 0, TYPE_AIRPLANE_BOOK, spd, 0);
                        // Packs of type_ 2 are drawn as containers with a plane inside. All other
                        // packs are drawn as lottery boxes with an item or parts icon.
                        if (pack.type_ == 2) {
                            int cy = result_center_y + 22 + vfx[2];
                            if (spd > 0) {
                                g.SetRenderMode(1, al, 255 - al);
                                DrawContainerShadow(g, cx, cy, pack);
                                g.SetRenderMode();
                            }
                            // tenji is passed to DrawContainerWall. It is fixed at TYPE_PAWN_SHOP
                            // in stage 3, eases toward it over 10 ticks after vfx[7] reaches 20 in
                            // stage 4, and over 30 ticks in stage 5.
                            int tenji = 0;
                            if (vfx[0] == 3) {
                                tenji = TYPE_PAWN_SHOP;
                            }
                            else if (vfx[0] == 4) {
                                tenji = Graph.Easing(0, TYPE_PAWN_SHOP, 10, vfx[7] - 20, -80);
                            }
                            else if (vfx[0] == 5) {
                                tenji = Graph.Easing(0, TYPE_PAWN_SHOP, 30, vfx[7] - 20, -80);
                            }

                            DrawContainerFloor(g, cx, cy - spd, vfx[9]);

                            // The plane inside is drawn from stage 3 on, in order floor, plane,
                            // wall, so it sits between the two layers. Stage 3 forces t to 1000 so
                            // the plane always shows.
                            if (vfx[0] >= 3) {
                                int t = vfx[7];
                                if (vfx[0] == 3) { t = 1000; }
                                Airplane plane = pack.GetPlane();
                                if (t > 0) {
                                    int px = cx;
                                    int py = cy - spd - 6 + plane.GetData().containerOffset_;
                                    float dangle = 0f;
                                    bool draw = true;
                                    // In stage 5 the plane stays hidden until vfx[7] reaches 56
                                    // (20 + 36). After that it swings in from 40 to 0 as dangle
                                    // eases.
                                    if (vfx[0] == 5) {
                                        draw = false;
                                        t = (vfx[7] - 20 - 36);
                                        if (t >= 0) {
                                            dangle = Graph.Easing(40f, 0f, 40f, t, 20f);
                                            draw = true;
                                        }
                                    }
                                    if (draw) {
                                        // The Fighter is created on first use and stored back in
                                        // data[2], so later frames reuse the same instance.
                                        Fighter f = (Fighter)data[2];
                                        if (f == null) {
                                            f = new Fighter();
                                            f.Init(2, plane, 0, null, TYPE_PAWN_SHOP, 0, TYPE_PAWN_SHOP, true, 0);
                                            data[2] = f;
                                        }
                                        f.SetPosition(px, py, dangle);
                                        // Z-sort buffer 0 is cleared, filled by the single fighter
                                        // and then drawn, so nothing left from other drawing ends
                                        // up in it.
                                        apdat_.ClearZSortObjects(0);
                                        f.Render(0, 0);
                                        apdat_.DrawZSortObjects(g, 0, false);
                                    }

                                    r = apdat_.resLottery_.seb[2].GetSprite(vfx[9], 1);
                                    int quilX = px;
                                    int quilY = cy - spd + r[7] + r[5] - 6;
                                    int rank = plane.quality_;
                                    // Quality stars are centred above the container, 10 pixels
                                    // apart. With rank 3, the offsets from quilX are -10, 0 and
                                    // +10.
                                    if (rank > 0) {
                                        g.PushMatrix(ui.Matrix.Scale(0.67f, 0.67f));
                                        g.BeginLocalCoordination(ref quilX, ref quilY);
                                        int cs = 10;
                                        apdat_.resCom_.DrawSebAnchor(g, quilX, quilY, TYPE_TOWN_INFO, 0, TYPE_SALVAGE);
                                        for (int k = 0; k < rank; k++) {
                                            int sx = quilX - (rank - 1) * cs / 2 + k * cs;
                                            apdat_.resCom_.DrawSebAnchor(g, sx, quilY - 3, TYPE_TOWN_SHOP, 0, TYPE_SALVAGE);
                                        }
                                        g.EndLocalCoordination();
                                        g.PopMatrix();
                                    }
                                }
                            }

                            DrawContainerWall(g, cx, cy - spd, vfx[9], tenji);

                            // Stage 4 plays sprite 4 from vfx[7] 20 onward, one frame every 2
                            // ticks, and stops after the sprite's last frame.
                            if (vfx[0] == 4 && vfx[7] >= 20) {
                                r = apdat_.resLottery_.seb[2].GetSprite(vfx[9], 1);
                                int t = (vfx[7] - 20) / 2;
                                if (t >= 0 && t < apdat_.resLottery_.seb[4].GetMaxFrame()) {
                                    apdat_.resLottery_.DrawSeb(g, cx, cy - spd + r[7] + r[5] / 2, 4, t);
                                }
                            }
                            // Stage 5 starts a burst at vfx[7] 23. Two layers of sprite 3 grow
                            // until t reaches 36 and shrink over the 8 ticks after it. Their
                            // vertical scale is 1.3 times the horizontal, and the first layer
                            // turns by t * 4.
                            if (vfx[0] == 5 && vfx[7] >= 23) {
                                r = apdat_.resLottery_.seb[2].GetSprite(vfx[9], 1);
                                int t = (vfx[7] - 23);
                                int px2 = cx;
                                int py2 = cy - spd + r[7] + r[5] / 2;
                                float dangle = t * 4;
                                float scale = 0;
                                float scale2 = 1.0f;
                                int scale_alpha = 0;
                                if (t < 36) {
                                    scale = Graph.Easing(0f, scale2, 16f, t, 80f);
                                    scale_alpha = Graph.Easing(0, 255, 8, t, 80);
                                }
                                else {
                                    scale = Graph.Easing(scale2, 0, 8, t - 36, -80);
                                    scale_alpha = Graph.Easing(255, 0, 8, t - 36, -80);
                                }
                                // Despite its name, alpha_dangle is the scale of the second burst
                                // layer, which grows toward 1.6 and is not rotated.
                                float alpha_dangle = 0;
                                float alpha_scale = 1.6f;
                                int alpha_alpha = 0;
                                if (t < 36) {
                                    alpha_dangle = Graph.Easing(0, alpha_scale, 30, t, 80);
                                    alpha_alpha = Graph.Easing(0, 255, 8, t, 80);
                                }
                                else {
                                    alpha_dangle = Graph.Easing(alpha_scale, 0, 8, t - 36, -80);
                                    alpha_alpha = Graph.Easing(255, 0, 8, t - 36, -80);
                                }
                                ui.Matrix mat = ui.Matrix.Scale(scale, scale * 1.3f);
                                mat.PreRotate(dangle, 0f, 0f);
                                g.PushMatrix(mat);
                                g.SetRenderMode(1, scale_alpha, 255);
                                apdat_.resLottery_.DrawSeb(g, px2, py2, 3, 0);
                                g.SetRenderMode();
                                g.PopMatrix();

                                g.PushMatrix(ui.Matrix.Scale(alpha_dangle, alpha_dangle * 1.3f));
                                g.SetRenderMode(1, alpha_alpha, 255);
                                apdat_.resLottery_.DrawSeb(g, px2, py2, 3, 1);
                                g.SetRenderMode();
                                g.PopMatrix();


                                // For packs with rare_ above zero, the rarity badge appears 10
                                // ticks after the burst peak, when vfx[7] reaches 66. It squashes
                                // from a wide 3 by 0 to 0.67 by 0.67 while a white blend fades.
                                // The first 10 ticks draw it plain, and after that DrawSebShine
                                // animates it.
                                int pa_rare = pack.GetPlaneData(true).rare_;
                                if (pa_rare > 0) {
                                    t = vfx[7] - 20 - 36 - 10;
                                    if (t >= 0) {
                                        var pa_scale_x = Graph.Easing(3f, 0.67f, 10, t, -80);
                                        var pa_scale_y = Graph.Easing(0f, 0.67f, 10, t, 80);
                                        al = Graph.Easing(255, 0, 10, t, -80);

                                        g.PushBlendMode(1, 255, 255, 255, al);

                                        float pa_y = cy - 80;
                                        g.PushMatrix(ui.Matrix.Scale(pa_scale_x, pa_scale_y, 0f, 0f));
                                        if (t < 10) {
                                            apdat_.resGame_.DrawSeb(g, px2, pa_y, 31, (pa_rare - 1));
                                        }
                                        else {
                                            apdat_.DrawSebShine(g, px2, pa_y, apdat_.resGame_.seb[31], (pa_rare - 1),
                                                (t - 8) * 1, 2);
                                        }
                                        g.PopMatrix();


                                        g.PopBlendMode();
                                    }
                                }


                            }
                        }
                        else {
                            // Non-container packs use shadow sprite 11 for type_ 10 and 12 for
                            // other types, always drawn at alpha al.
                            int cy = result_center_y + 20 + vfx[2];
                            g.SetRenderMode(1, al, 255 - al);
                            if (pack.type_ == 10) {
                                apdat_.resLottery_.DrawSeb(g, cx, cy, 11);
                            }
                            else {
                                apdat_.resLottery_.DrawSeb(g, cx, cy, 12);
                            }
                            g.SetRenderMode();

                            // yo moves the box to its opened frame once stage 2 has run past 10
                            // ticks, and for every later stage.
                            int yo = ((vfx[0] == 2 && vfx[7] > 10) || vfx[0] >= 3) ? 1 : 0;
                            apdat_.resLottery_.DrawSeb(g, cx, cy - spd,
                                vfx[8], vfx[9] + yo);
                            // From stage 2 the contents rise out of the box by up to 40 pixels,
                            // reaching full height when t is 10. Stage 3 holds t at
                            // TYPE_PAWN_SHOP.
                            if (vfx[0] >= 2) {
                                int t = vfx[7] - 10;
                                if (vfx[0] == 3) { t = TYPE_PAWN_SHOP; }
                                if (t > 0) {
                                    int icon_y = cy - spd - 19;
                                    if (pack.type_ == 10) {
                                        icon_y = cy - spd - 17;
                                    }
                                    // The clip runs from 240 pixels above icon_y down to icon_y,
                                    // so the icon shows only once it has risen above the box lid.
                                    // It is popped after the icon whether or not an icon was
                                    // drawn.
                                    g.ClipRect(0, icon_y - 240, 240, 240, true);
                                    int high = 40;
                                    int ix = cx;
                                    int iy2 = cy - spd;
                                    int off = Util.Easing2(0, high, 16, AppData.ClampMax(t, 10), 80);
                                    int size = 0;
                                    // Only item packs (type_ 10) and parts packs (type_ 0) draw an
                                    // icon, at sizes 14 and 16.
                                    if (pack.type_ == 10) {
                                        size = 14;
                                        apdat_.DrawIcon(g, ix - size / 2, iy2 - off - size / 2,
                                            pack.GetItem(), false, true);
                                    }
                                    else if (pack.type_ == 0) {
                                        size = 16;
                                        apdat_.DrawIcon(g, ix - size / 2, iy2 - off - size / 2,
                                            pack.GetParts(), false, true, true, true, (Airplane)null);
                                    }
                                    g.PopClip();
                                    // In stage 2 a sparkle sprite plays over the icon from t 12
                                    // until its frames run out.
                                    if (vfx[0] == 2 && t >= 12) {
                                        int t2 = t - 12;
                                        if (t2 < apdat_.resCom_.seb[TYPE_INVENTORY_SELECT].GetMaxFrame()) {
                                            apdat_.resCom_.DrawSeb(g, ix, iy2 - off, TYPE_INVENTORY_SELECT, t2);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }

                if (ary2_ != null) {
                    for (int i = 0; i < ary2_.Size(); i++) {
                        int[] vfx = (int[])ary2_.ElementAt(i);
                        // The spreading effect plays one frame every two timer ticks. For type_ 1
                        // lotteries it is drawn at double scale 35 pixels below the result centre;
                        // otherwise it is moved 8 pixels left at +22.
                        if (vfx[0] == 0) {//広がるエフェクト
                            int t = vfx[1] / 2;
                            if (t < apdat_.resCom_.seb[TYPE_TRAINING].GetMaxFrame()) {
                                int cx = back_x + back_w / 2;
                                int cy = 0;
                                bool type2 = lot_.type_ == 1;
                                if (type2) {
                                    cy = result_center_y + 35;
                                    var mat = new ui.Matrix();
                                    mat.SetScale(2f, 2f);
                                    g.PushMatrix(mat);
                                }
                                else {
                                    cx -= 8;
                                    cy = result_center_y + 22;
                                }

                                int x2 = cx + vfx[2];
                                int y2 = cy + vfx[3] - vfx[4];

                                apdat_.resCom_.DrawSeb(g, x2, y2, TYPE_TRAINING, t);

                                if (type2) {
                                    g.PopMatrix();
                                }
                            }
                        }
                        else if (vfx[0] == 2) {
                            // Kind 2 effects shrink from scale 1 to 0 over 5 ticks.
                            int t = vfx[1];
                            int px = vfx[2];
                            int py2 = vfx[3] - vfx[4];
                            float scale_spd = Graph.Easing(1f, 0, 5, t, -40);

                            g.PushMatrix(ui.Matrix.Scale(scale_spd, scale_spd, 0, 0));
                            apdat_.resLottery_.DrawSeb(g, px, py2, 5, 0);
                            g.PopMatrix();

                        }
                    }
                }
		
                // Pops the play-area clip pushed before the background.
                g.PopClip();

                // The command window and touch overlays are drawn only while thState_ is 0.
                // Otherwise a connecting indicator is drawn in the middle of the play area.
                if (thState_ == 0) {

                    if (mode_ == 1 && draw_command) {
                        apdat_.frmGame_.DrawMedalPoint(g);
                        apdat_.resGame_.DrawSeb(g, 0, GameForm.VIEW_Y, TYPE_TARGET_SELECT, 1);

                        // The capacity counter shows the current count plus the amount chosen in
                        // the selected row against the maximum. For type_ 1 it counts airplanes;
                        // otherwise it counts stored items. Numbers are right-aligned from x5.
                        // With a maximum of 20 and a 1-pixel gap, x5 moves left by 2 * 8 + 1 = 17
                        // before the separator.
                        if (lot.type_ == 1) {
                            int size1x = 8;
                            apdat_.resGame_.DrawSeb(g, 0, GameForm.VIEW_Y + 1, TYPE_ESCAPE_SELECT, 2);
                            int x5 = TYPE_SALVAGE;
                            int now_free = apdat_.airplanes_.Size() + qlist3_[selects_[1]][1];
                            apdat_.DrawNumImage(g, TYPE_WAIRO_GIFT, apdat_.GetAirplaneMax(), x5, GameForm.VIEW_Y + 4, 0, 4);
                            x5 -= Util.GetNumFigures(apdat_.GetAirplaneMax()) * size1x + 1;
                            apdat_.resCom_.DrawSebAnchor(g, x5, GameForm.VIEW_Y + 4, TYPE_WAIRO_GIFT, 10, 4);
                            x5 -= size1x + 1;
                            // The current-plus-draw count switches to its alternate image when it
                            // would pass the maximum. For example, 18 planes plus 3 against a
                            // maximum of 20 gives 21 and switches.
                            apdat_.DrawNumImage(g, now_free <= apdat_.GetAirplaneMax() ? TYPE_WAIRO_GIFT : TYPE_GUEST, now_free, x5, GameForm.VIEW_Y + 4, 0, 4);
                        }
                        else {
                            int size1x = 7;
                            apdat_.resGame_.DrawSeb(g, 4, GameForm.VIEW_Y + 1, TYPE_ESCAPE_SELECT, 0);
                            int x5 = TYPE_ANALYZE_FINISH;
                            apdat_.DrawNumImage(g, TYPE_KIYAKU, apdat_.GetStoreItemMax(), x5, GameForm.VIEW_Y + 5, 0, 4);
                            int now_free = apdat_.GetStoreItemNum() + qlist3_[selects_[1]][1];
                            x5 -= Util.GetNumFigures(apdat_.GetStoreItemMax()) * size1x + 1;
                            apdat_.resCom_.DrawSebAnchor(g, x5, GameForm.VIEW_Y + 5, TYPE_KIYAKU, 10, 4);
                            x5 -= size1x + 1;
                            apdat_.DrawNumImage(g, now_free <= apdat_.GetStoreItemMax() ? TYPE_KIYAKU : TYPE_ACQUIRE_SKILL_TRY, now_free, x5, GameForm.VIEW_Y + 5, 0, 4);
                        }

                        // The command window is laid out in a 240 by 240 space centred in the game
                        // area, and PopOrigin restores the origin.
                        g.PushOrigin((view_.GetGameWidth() - 240) / 2, (view_.GetGameHeight() - 240) / 2);

                        int[] areas = DrawWindow(g, 200, TYPE_PHOTO_BONUS, lot.name_,
                            4, 8, 8);
                        // A 40-pixel preview box at the top shows the prize art under a tinted
                        // blend, using the same lot.id_ cases as the picker. The explanation text
                        // is then drawn over it.
                        int y2 = 40;
                        apdat_.DrawBox(g, areas[9], areas[6], areas[7], areas[6] + y2);
                        g.PushClip(areas[9] + 3, areas[6] + 3,
                            areas[10] - 6, y2 - 6);
                        g.PushBlendMode(1, 255, 247, 209, 220);
                        int iy = areas[6] + y2 / 2 + 10;

                        //中身
                        if (lot.id_ == 0) {
                            apdat_.resLottery_.DrawSeb(g, areas[9] + areas[10] / 2, iy, 14, 0);
                        }
                        if (lot.id_ == 2) {
                            apdat_.resLottery_.DrawSeb(g, areas[9] + areas[10] / 2, iy, 1, 2);
                        }
                        if (lot.id_ == 1 || lot.id_ == 3) {
                            DrawContainer(g, areas[9] + areas[10] / 2, iy + 6,
                                (lot.id_ == 1) ? 0 : 1);
                        }

                        g.PopBlendMode();
                        g.PopClip();
                        iy = areas[6] + 8;
                        g.PushFont(10);
                        g.SetColor(30, 30, 30);
                        TextLayout.Draw(g, lot.explain_, areas[9] + 8, iy, areas[10] - 16,
                            100, g.GetColor(), 4, 0);
                        // After the preview, the area top moves below it and index 11 is
                        // recomputed as the remaining height for the cost rows.
                        areas[6] += y2 + 5;
                        areas[11] = areas[8] - areas[6];
                        iy = areas[6];
                        apdat_.DrawBox(g, areas[9], areas[6], areas[7], areas[8]);

                        if (qlist3_.Length > 1) {
                            g.SetColor(AppData.COLOR_RULED_LINE);
                            g.DrawLine(areas[9] + 3, areas[6] + areas[11] / 2,
                                areas[7] - 3, areas[6] + areas[11] / 2, 1);
                        }

                        for (int i = 0; i < qlist3_.Length; i++) {
                            // Rows are spread through the remaining height. With two rows and
                            // height H, they centre at H/4 and 3H/4, each lifted 6 pixels; a
                            // single row centres at H/2.
                            iy = areas[6] + areas[11] / 2 - (qlist3_.Length - 1) * areas[11] / 4
                                + i * areas[11] / 2 - 6;
                            // Each qlist3_ row is a currency type and a draw count. Type 0 pays in
                            // points from save_.ints[15], and any other type pays in medals. The
                            // total cost is the unit cost times the count.
                            int type = qlist3_[i][0];
                            int count = qlist3_[i][1];
                            int cost = 0;
                            int my = 0;
                            if (type == 0) {
                                cost = lot.GetPointCost() * count;
                                my = (int)apdat_.save_.ints[15];
                            }
                            else {
                                cost = lot.GetMedalCost() * count;
                                my = apdat_.GetMedal();
                            }
                            int ix = areas[9] + 10;
                            g.PushMatrix(ui.Matrix.Scale(0.8f, 0.8f, 0f, 0f));
                            if (type == 0) {
                                apdat_.resCom_.DrawSeb(g, ix, iy, TYPE_CHOOSE_PARTS_SE);
                            }
                            else {
                                apdat_.resCom_.DrawSeb(g, ix - 2, iy - 3, TYPE_SALEPLANE_LIST);
                            }
                            g.PopMatrix();
                            ix += 16;
                            apdat_.DrawNumImage(g,
                                (my >= cost) ? 38 : 41,
                                cost, ix, iy - 2, 0);
                            ix += 20;
                            g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                            if (type == 0) {
                                g.DrawString("ptで", ix, iy);
                            } else {
                                g.DrawString("枚で", ix, iy);
                            }

                            ix = areas[7] - TYPE_NEW_FIELD;
                            g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                            g.DrawString("本", ix, iy, 2);
                            ix -= 36;

                            // selects_[0] chooses the column, 0 for the count and 1 for the start
                            // button, and selects_[1] chooses the row. The count is highlighted
                            // only when its column and row are both selected.
                            if (selects_[0] == 0 && selects_[1] == i) {
                                g.SetColor(AppData.COLOR_SELECT_BG);
                                g.FillRect(ix - 12, iy - 2, 24, 14);
                            }
                            // The decrement arrow is offered only while count is above 1 and the
                            // increment arrow only while it is below GetMaxCount. Both bob one
                            // pixel with loopCounter_ / 5.
                            if (count > 1) {
                                GameView.AddTouch(g, 26, ix - 18 - ((loopCounter_ / 5) % 2), iy + 4,
                                    apdat_.resCom_.seb[44], 0, 0x0F0000 | BitUtil.Join(0, i));
                            }
                            if (count < lot.GetMaxCount()) {
                                GameView.AddTouch(g, 27, ix + 18 + ((loopCounter_ / 5) % 2), iy + 4,
                                    apdat_.resCom_.seb[44], 1, 0x0F0000 | BitUtil.Join(0, i));
                            }
                            apdat_.DrawNumImage(g, TYPE_ANALYZE_FINISH, "", count, "",
                                ix, iy, 0, 2);
                            g.SetColor(0, 0, 0);
                            int[] btn = DrawCommand(g, "ｽﾀｰﾄ", areas[7] - 10 - 5, iy, 4,
                                selects_[0] == 1 && selects_[1] == i, 5, selects_[0] == 1 && selects_[1] == i);
                            // Start buttons use the packed value Join(1, row), and the arrows use
                            // Join(0, row), so the same column and row scheme as selects_
                            // identifies each touch.
                            GameView.AddTouch(g, 3, btn[0], btn[1], btn[2], btn[3],
                                0x0F0000 | BitUtil.Join(1, i),
                                TouchOption.Create(256).Margin(5, 10, 10, 10));
                        }
                        g.PopFont();

                        g.PopOrigin();

                    }
                    else if (mode_ == 4) {//結果報告
                        if (ary1_ != null) {
                            for (int i = 0; i < ary1_.Size(); i++) {
                                object[] data = (object[])(ary1_.ElementAt(i));
                                DataPack pack = (DataPack)data[0];
                                int[] vfx = (int[])data[1];
                                if (pack.type_ == 2) { continue; }
                                if (vfx[0] == 2) {//吹っ飛ぶ箱
                                    int spt = vfx[7] - 20;
                                    int arpha = 255;
                                    if (spt < 10) {
                                        arpha = Graph.Easing(0, 255, 3, spt, 0);
                                    }
                                    else {
                                        arpha = Graph.Easing(255, 0, 3, spt - 25, 0);
                                    }
                                    if (arpha == 0) { continue; }
                                    g.SetRenderMode(1, arpha, 255 - arpha);
                                    DrawGetItemBox(g, 240 / 2, ground_y - 40, pack, true,
                                        2);

                                    g.SetRenderMode();
                                    break;
                                }
                            }
                        }
                        GameView.AddTouch(6);
                    }
                    else if (mode_ == 5 || mode_ == 6) {//おみくじを引く結果
                        // For type_ 0 lotteries, mode_ 5 opens the got-item window with frame_,
                        // and mode_ 6 plays it backwards with 5 - frame_ until that goes negative.
                        if (lot.type_ == 0) {

                            if (mode_ == 5) {
                                DrawGetItemWindow(g, back_x, back_y, back_w, back_h,
                                    frame_, ary1_, true);
                            }
                            else {
                                int fter = 5 - frame_;
                                if (0 <= fter) {
                                    DrawGetItemWindow(g, back_x, back_y, back_w, back_h,
                                        fter, ary1_, true);
                                }
                            }
                        }
                    }

                    // The pull handle (sprite 18) sits at the bottom centre and slides up in mode_
                    // 2 starting 3 frames in. It shows its pressed frame while touch 34 is held.
                    if (mode_ == 2 || mode_ == 3) {
                        bool touch_lot = view_.CheckTouch(34);
                        int b_x = 120;
                        int b_y = view_.GetGameHeight();
                        if (mode_ == 2) {
                            b_y = Graph.Easing(b_y + 80, b_y, 5, frame_ - 3, 80);
                        }
                        apdat_.resLottery_.DrawSeb(g, 120, b_y + 0, 18,
                            touch_lot ? 1 : 0);
                        // In mode_ 3 a hint sprite fades in and bobs above the handle while it is
                        // not pressed, and an 80 by 40 touch area above the handle carries its
                        // position as the argument.
                        if (mode_ == 3 && !touch_lot) {
                            int alpha = Graph.Easing(0, 255, 2, frame_, 0);
                            g.SetRenderMode(1, alpha, 255 - alpha);
                            apdat_.resLottery_.DrawSeb(g, b_x, b_y - TYPE_ANALYZE_ITEM + ((loopCounter_ / 4) % 2) * 2, 19);
                            g.SetRenderMode();
                        }
                        if (mode_ == 3) {
                            GameView.AddTouch(g, 34,
                                b_x - 40, b_y - 50 - 20,
                                80, 40, 0,
                                TouchOption.Create().Margin(0, 0, 0, 0).Arg(new int[] { b_x, b_y }));
                        }
                    }
                }
                else {
                    apdat_.DrawConnecting(g, back_x + back_w / 2, back_y + back_h / 2);
                }
    
                // Second half of the entry fade: once frame_ reaches 10 the scene is drawn, and a
                // black layer fades out over it across 5 frames.
                if (mode_ == 0 && frame_ >= 10) {
                    g.SetColor(0, 0, 0, Graph.Easing(255, 0, 5, frame_ - 10));
                    g.FillRect(0, GameForm.VIEW_Y, view_.GetGameWidth(), view_.GetGameHeight() - GameForm.VIEW_Y);
                }
                if (mode_ == 99 && frame_ < 10) {
                    g.SetColor(0, 0, 0, Graph.Easing(0, 255, 5, frame_));
                    g.FillRect(0, GameForm.VIEW_Y, view_.GetGameWidth(), view_.GetGameHeight() - GameForm.VIEW_Y);
                }
            }
            else if (type_ == TYPE_TOWN) {
                int[] areas = DrawWindow(g,
                    198, TYPE_DYMMY + list1_.Length * 4, town_.name_,
                    8, 8, 8);
                int x2 = areas[9] + 10;
                int y = GetBoxHeaderY(areas[6]);
                y = areas[6] + 40;
                int[] rt3 = apdat_.resCom_.seb[TYPE_TECHNOLOGY_LVUP].GetBoundingRect();
                int w2 = rt3[2];
                int h2 = rt3[3];
                int posx = areas[9] + areas[10] / 2 - w2 / 2;
                int posy = areas[6] + 5;
                apdat_.resCom_.DrawSeb(g, posx, posy, TYPE_TECHNOLOGY_LVUP);
                // The town map chip is drawn at double scale, clipped to the inside of the frame
                // sprite whose bounding rectangle sets w2 and h2.
                g.SetClip(posx + 3, posy + 3, w2 - 6, h2 - 6);
                ui.Matrix mat = new ui.Matrix();
                mat.SetScale(2f, 2f, 0f, 0f);
                g.PushMatrix(mat);
                apdat_.resMapChip_.DrawSeb(g,
                    posx + w2 / 2 - 20,
                    posy + h2 - 32,
                    town_.mapchip_, town_.GetRenderFrame());
                g.PopMatrix();
                g.ClearClip();

                int cy = posy + h2 - 2;
                var g_leader = apdat_.field_.myGroup_.GetLeader();
                // The party leader's pilot is drawn to the left of the frame only when both the
                // leader and its pilot exist. The town's resident stands to the right with a
                // welcome bubble.
                if (g_leader != null && g_leader.fighter_.pilot_ != null)
                {
                    apdat_.DrawHuman(g, posx - 22, cy, 2,
                        apdat_.GetBodyFrame(2, loopCounter_), g_leader.fighter_.pilot_.id_, 0, 0, -1);
                }

                apdat_.DrawResident(g, posx + w2 + 22, cy, 0, (loopCounter_ / 11) % 2,
                    apdat_.characters_[town_.chara_]);
                apdat_.DrawFukidashi(g, posx + w2 + 22, cy - 35,
                    AppData.FUKIDASHI_YOUKOSO, frame_);

                y = posy + h2 + 6;
                apdat_.DrawBox(g, areas[9], y,
                    areas[7], areas[8]);
                y += 10;
                int x3 = areas[9] + 10;
                int x4 = areas[7] - 10;
                // int.MaxValue marks that no row is selected. The cursor is drawn after the loop
                // only if some row matched select_.
                int target_x3 = int.MaxValue;
                int target_y3 = int.MaxValue;
                for (int i = 0; i < list1_.Length; i++)
                {
                    int type = list1_[i];
                    int col = (select_ == i) ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK;

                    if (select_ == i)
                    {
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect(x3 - 1, y - 1, x4 - x3 + 2, 14);
                        target_x3 = x3 - 8;
                        target_y3 = y + 6;
                    }
                    GameView.AddTouch(g, 3, x3 - 1, y - 1,
                        x4 - x3 + 2, 14, 0x020000 | (i));

                    g.SetColor(col);
                    // Type 0 shows town growth as growth divided by TYPE_PAWN_SHOP with a percent
                    // sign. Type 1 shows refuel size and cost, greys the text when the size is 0,
                    // and turns the cost red when CheckMoney fails.
                    if (type == 0)
                    {
                        g.DrawString(CAMPMENUTEXT[type], x3, y);
                        if (select_ != i) { g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200); }
                        g.DrawString("発展度", x4 - 30, y, 4);
                        int growth = town_.GetGrowth();
                        if (select_ != i) { g.SetColor(30, 30, 30); }
                        g.DrawString(((growth / TYPE_PAWN_SHOP) + "%"), x4, y, 4);
                    }
                    else if (type == 1)
                    {
                        int size = GetRefuelSize();
                        int cost = GetRefuelCost();
                        if (size == 0)
                        {
                            g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                        }
                        g.DrawString(CAMPMENUTEXT[type], x3, y);
                        g.DrawString(size + "bbl", x4 - TYPE_NEW_FIELD, y, 4);
                        if (!apdat_.CheckMoney(cost))
                        {
                            g.SetColor(255, 0, 0);
                        }
                        g.DrawString(YEN(cost), x4, y, 4);
                    }
                    else
                    {
                        g.DrawString(CAMPMENUTEXT[type], x3, y);
                    }
                    y += 22;
                }
                if (target_x3 != int.MaxValue)
                {
                    apdat_.resCom_.DrawSeb(g, target_x3, target_y3, 2);
                }
            }
            else if (type_ == TYPE_ANALYZE) {
                int[] areas = DrawWindow(g, 218, TYPE_BUILD_FINISH, "ｱｲﾃﾑの解析", 8, 8, 21, 4);
                int x4 = areas[9] + 10;
                int y = GetBoxHeaderY(areas[6]);
                y = GetBoxHeaderY(areas[6]);
                int ax = areas[9] + 7;
                int ay = areas[6] + 7;
                int w = areas[7] - 7 - ax;
                int h = TYPE_REPAIR_FINISH;
                var result_center = DrawFloorView(g, ax, ay, w, h, floor_);
                // The worker and the prompt bubble are shown only while the lab task type_ is -1.
                if (floor_.laboTask_.type_ == -1) {
                    g.SetClip(ax, ay, w, h);
                    int[] worker = floor_.GetWorkerOffset(-1);
                    int x5 = result_center[0];
                    int y2 = result_center[1] + worker[1];
                    apdat_.resHangar_.DrawSeb(g, x5, y2, 30, (loopCounter_ / 10) % 2);
                    string text = "解析ｱｲﾃﾑを選ぶのじゃ";
                    int w3 = g.GetFont().StringWidth(text) + 8 ;
                    apdat_.DrawVariableFukidashi(g, x5, y2 - 28, ax + (w - w3) / 2, ax + w - (w - w3) / 2 , text);
                    g.ClearClip();
                }

                y = ay + h + 18;
                int target_x = int.MaxValue;
                int target_y = int.MaxValue;
                int size1 = 23;
                // Slots are 23 pixels apart, centred on TYPE_PUPIL_DELETE. With three slots the
                // first is 23 to the left of that centre.
                int x2 = TYPE_PUPIL_DELETE - (list1_.Length - 1) * size1 / 2;
                int cost_total = 0;
                int num = 0;
                for (int i = 0; i < list1_.Length; i++) {
                    //枠
                    g.SetColor(AppData.COLOR_LINE);
                    g.DrawRect2(x2 - 5, y - 5, 24, 24);
                    if (select2_ == 0 && select_ == i) {
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect(x2 - 1, y - 1, 16, 16);
                        target_x = x2 - 6;
                        target_y = y + 6;
                    }
                    GameView.AddTouch(g, 3, x2 - 1, y - 1, 16, 16,
                        0x020000 | i,
                        TouchOption.Create().ExtendValues(0x0C0000));
                    // Filled slots add their cost, computed from the whole slot list, to
                    // cost_total and are counted in num.
                    if (list1_[i] != -1) {
                        Item item = apdat_.items_[list1_[i]];

                        apdat_.resCom_.DrawSeb(g, x2, y, TYPE_CREATE_FLOOR_SELECT, 1);
                        apdat_.resCom_.DrawSeb(g, x2, y, 9, item.GetIcon());
                        cost_total += item.GetAnalyzeCost(list1_);
                        ++num;
                    }
                    else {
                        apdat_.resCom_.DrawSeb(g, x2, y, TYPE_CREATE_FLOOR_SELECT, 0);
                    }
                    x2 += size1;
                }
                if (target_x != int.MaxValue) {
                    apdat_.resCom_.DrawSeb(g, target_x, target_y, 2);
                }

                //成功率
                y = areas[8] - 20;
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("成功率", areas[7] - 42, y, 4);
                // The rate line reads list1_[select_], so select_ must be a valid slot index while
                // select2_ is 0.
                if (select2_ == 0 && list1_[select_] != -1) {
                    Item item = apdat_.items_[list1_[select_]];
                    apdat_.resCom_.DrawSeb(g, areas[9]  + 10, y - 1, TYPE_CREATE_FLOOR_SELECT, 1);
                    apdat_.resCom_.DrawSeb(g, areas[9] + 10, y - 1, 9, item.GetIcon());
                    g.SetColor(30, 30, 30);
                    g.DrawString(item.GetName(), areas[9] + 10 + 20, y);
                    g.SetColor(30, 30, 30);
                    g.DrawString(item.GetAnalyzeRatio(list1_) + "%", areas[7] - 10, y, 4);
                }

                y = GetBoxFooterY(areas[8]);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("合計費用", areas[9] + 10, y);
                g.SetColor(30, 30, 30);
                // The total is drawn in red when CheckMoney fails for cost_total.
                if (!apdat_.CheckMoney(cost_total)) {
                    g.SetColor(255, 30, 30);
                }
                g.DrawString(YEN(cost_total), 130, y, 4);

                x2 = TYPE_AIRPLANE_BOOK;
                if (num > 0) {
                    g.SetColor(30, 30, 30);
                }
                else {
                    g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                }
                int[] btn = DrawCommand(g, "スタート", x2 + (areas[7] - 10 - x2) / 2, y, 2, select2_ == 1,
                    5, select2_ == 1);

                // The start button is greyed when every slot is empty, and its touch region is
                // registered only when at least one slot is filled.
                if (num > 0) {
                    GameView.AddTouch(g, 2, btn[0], btn[1], btn[2], btn[3], 0x0C0001,
                        TouchOption.Create(258));
                }
            }
            else if (type_ == TYPE_ANALYZE_ITEM) {
                // Item picker for analysis: qlist1_ is a list of pages of item indices, -1 marks a
                // blank row, and page_ selects the page shown. On this screen list1_ is indexed by
                // item id and holds owned counts.
                int[] areas = DrawWindow(g, 218, 196, "解析ｱｲﾃﾑの選択", 8, 24, 21, 4, page_,
                    qlist1_.Length);
                int x2 = areas[9] + 10;
                int y = GetBoxHeaderY(areas[6]);

                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                int[] sub_qlist1 = qlist1_[page_];

                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("解析ｱｲﾃﾑ", areas[9] + 10, y);
                // mode_ 0 shows the owned count and cost columns, and other modes show owned count
                // and success rate.
                if (mode_ == 0) {
                    g.DrawString("所有", areas[7] - TYPE_SE_BOOK, y, 4);
                    g.DrawString("費用", areas[7] - 10, y, 4);
                }
                else {
                    g.DrawString("所有", areas[7] - TYPE_SE_BOOK, y, 4);
                    g.DrawString("成功率", areas[7] - 10, y, 4);
                }
                y = areas[6] + 10;
                for (int i = 0; i < sub_qlist1.Length; i++) {
                    int col = (select_ == i) ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30);
                    if (select_ == i) {
                        int x5 = x2 + 20;
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect(x5 - 1, y - 1, areas[7] - 10 - x5 + 2, 14);
                    }
                    GameView.AddTouch(g, 11, x2 + 20 - 1, y - 1,
                        areas[7] - 10 - (x2 + 20) + 2, 14, 0x020000 | i);
                    if (sub_qlist1[i] != -1) {
                        Item item = apdat_.items_[sub_qlist1[i]];
                        apdat_.DrawIcon(g, x2, y - 3, item,
                            false, true);
                        g.SetColor(col);
                        g.DrawString(item.GetName(), x2 + 20, y, 17);
                        if (mode_ == 0) {
                            g.DrawString(item.GetNumText(list1_[item.id_]), areas[7] - TYPE_SE_BOOK, y, 4);
                            g.DrawString(YEN(item.GetAnalyzeCost()), areas[7] - 10, y, 4);
                        }
                        else {
                            g.SetColor(col);
                            g.DrawString(item.GetNumText(list1_[item.id_]), areas[7] - TYPE_SE_BOOK, y, 4);
                            g.DrawString(item.GetAnalyzeRatio() + "%", areas[7] - 10, y, 4);
                        }
                    }
                    if (select_ == i) {
                        apdat_.resCom_.seb[2].Draw(g, x2 - 10, y + 6, apdat_.resCom_.img);
                    }
                    y += 20;
                }
                Item sel_item = null;
                // sub_qlist1[select_] requires select_ to be a valid row on the current page. A
                // blank row leaves sel_item null, which hides the detail and explanation lines.
                if (sub_qlist1[select_] != -1) {
                    sel_item = apdat_.items_[sub_qlist1[select_]];
                }

                y = areas[8] - 22;
                g.SetColor(AppData.COLOR_RULED_LINE);
                g.DrawLine(x2 - 8, y, areas[7] - 2, y, 1);
                y += 4;
                if (sel_item != null) {
                    ItemData sel_itdat = sel_item.GetData();
                    ItemData analyzed_itdat = null;
                    if (sel_itdat.analyzeItem_ != -1) {
                        analyzed_itdat = apdat_.itemData_[sel_itdat.analyzeItem_];
                    }
                    int x5 = areas[9] + 10;
                    // The detail line shows potency text when the item has an analyze potency
                    // type. Otherwise it shows the result item's icon and name (with a count when
                    // more than one) once the item has been analyzed, and otherwise grey question
                    // marks.
                    if (sel_itdat.analyzePotentType_ != -1) {
                        g.SetColor(30, 30, 30);
                        g.DrawString2(sel_item.GetAnalyzePotenceText(), x5, y);
                    }
                    else if (sel_itdat.analyzed_) {
                        apdat_.resCom_.DrawSeb(g, x5, y - 1, 9, analyzed_itdat.icon_);
                        x5 += 20;
                        string name = analyzed_itdat.name_;
                        if (sel_itdat.analyzeItemNum_ > 1) {
                            if (StringEx.Length(name) > 0) { name += " "; }
                            name += analyzed_itdat.GetNumText(sel_itdat.analyzeItemNum_);
                        }
                        g.SetColor(30, 30, 30);
                        g.DrawString(name, x5, y);
                    }
                    else {
                        g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                        g.DrawString("？？？", x5, y);
                    }
                    if (mode_ == 0) {
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        g.DrawString("成功率", areas[7] - 42, y, 4);
                        g.SetColor(30, 30, 30);
                        g.DrawString(sel_item.GetAnalyzeRatio() + "%", areas[7] - 10, y, 4);
                    }
                    else {
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        g.DrawString("所有数", areas[7] - 42, y, 4);
                        g.SetColor(30, 30, 30);
                        g.DrawString(sel_item.GetNumText(list1_[sel_item.id_]), areas[7] - 10, y, 4);
                    }
                }

                x2 = areas[9] + 5;
                y = GetBoxFooterY(areas[8]);
                if (sel_item != null) {
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString2(sel_item.GetExplain(), 120, y, 2);
                }
            }
            else if (type_ == TYPE_ANALYZE_FINISH) {
                // Analysis result: the window grows 17 pixels for each result beyond four, so six
                // results add 34.
                int h2 = TYPE_MARKET_RIREKI;
                LaboTask laboTask = floor_.laboTask_;
                h2 += (laboTask.analyzeResult_.Length - 4) * 17;
                int[] areas = DrawWindow(g, 218, h2, "ｱｲﾃﾑの解析完了", 8, 8, 21, 4);
                int x2 = areas[9] + 10;
                int y = GetBoxHeaderY(areas[6]);
                int ax = areas[9] + 7;
                int ay = areas[6] + 7;
                int w = areas[7] - 7 - ax;
                int h = TYPE_SKILL_CHARA;
                var result_center = DrawFloorView(g, ax, ay, w, h, floor_, null);

                g.SetClip(ax + 1, ay + 1, w - 2, h - 2);
                int px2 = ax + w / 2 - (qlist1_.Length - 1) * 18 / 2;
                int py2 = result_center[1] - 5;
                // Each result gets an animation parameter array in qlist1_ and is placed 18 pixels
                // apart across the floor. [2] is the frame sprite, [3] is the icon stage, [4] to
                // [6] are offsets and lift, [0] and [1] drive a flashing effect, and [7] drives
                // the text reveal.
                for (int i = 0; i < qlist1_.Length; i++) {
                    int cx = px2 + i * 18;
                    int[] param = qlist1_[i];
                    ItemData itdat = apdat_.itemData_[laboTask.analyzeResult_[i][0]];
                    int dx = cx + param[4];
                    int dy = py2 + param[5];
                    int y_diff = param[6];
                    if (param[2] != -1) {
                        apdat_.resCom_.DrawSeb(g, dx - 7, dy - y_diff - 14, TYPE_CREATE_FLOOR_SELECT, param[2]);
                    }
                    if (param[3] == 0) {
                        apdat_.resCom_.DrawSeb(g, dx - 7, dy - y_diff - 14, 9, itdat.icon_);
                    }
                    // From icon stage 1, results that produced an item show that item's icon, a
                    // marker sprite and, when the count is above 1, the count.
                    if (param[3] == 1 && laboTask.analyzeResult_[i][3] != -1) {
                        apdat_.resCom_.DrawSeb(g, dx - 7, dy - y_diff - 14, 9,
                            apdat_.itemData_[laboTask.analyzeResult_[i][3]].icon_);
                        apdat_.resCom_.DrawSeb(g, dx, dy, TYPE_RECEIVED_MARKET);
                        if (laboTask.analyzeResult_[i][5] > 1) {
                            apdat_.DrawNumImage(g, 29, laboTask.analyzeResult_[i][5],
                                dx + 7, dy - y_diff, 0, TYPE_REPAIR_FINISH);
                        }

                    }
                    if (param[0] == 1) {
                        apdat_.resEffect_.DrawSeb(g, dx, dy - y_diff - 7, TYPE_DYMMY2, 1 + (param[1] / 2) % 2);
                    }
                }
                // ary1_ here holds small effect arrays. [0] is the result index, [1] the effect
                // kind, [2] the frame, and [3] to [5] the offsets and lift. Each effect is drawn
                // only until its frame passes the sprite's last frame.
                for (int i = 0; i < ary1_.Size(); i++)
                {
                    int[] param = (int[])ary1_.ElementAt(i);
                    int dx = px2 + param[0] * 18 + param[3];
                    int dy = py2 + param[4];
                    int dh = param[5];
                    if (param[1] == 0 && param[2] / 1 < apdat_.resCom_.seb[TYPE_INVENTORY_SELECT].GetMaxFrame()) {
                        apdat_.resCom_.DrawSeb(g, dx, dy - dh, TYPE_INVENTORY_SELECT, param[2] / 1);
                    }
                    if (param[1] == 1 && param[2] / 1 < apdat_.resEffect_.seb[38].GetMaxFrame()) {
                        apdat_.resEffect_.DrawSeb(g, dx, dy - dh, 38, param[2] / 1);
                    }
                }
                int ex = result_center[0] + TYPE_TRAINING;
                int ey = result_center[1];
                apdat_.resHangar_.DrawSeb(g, ex, ey, 30, (loopCounter_ / 10) % 2);
                g.ClearClip();

                int x4 = ax + 1;
                int x5 = ax + w - 1;
                y = ay + h + 8;
                for (int i = 0; i < laboTask.analyzeResult_.Length; i++) {
                    int[] param = laboTask.analyzeResult_[i];
                    int[] qp = qlist1_[i];
                    ItemData itdat = apdat_.itemData_[param[0]];
                    int y2 = y + i * 17;
                    g.SetColor(AppData.COLOR_LINE);
                    g.DrawRect2(x4 - 2, y2 - 3, x5 - x4 + 4, 18);
                    apdat_.resCom_.DrawSeb(g, x4, y2 - 1, TYPE_CREATE_FLOOR_SELECT, 1);
                    apdat_.resCom_.DrawSeb(g, x4, y2 - 1, 9, itdat.icon_);
                    g.SetColor(30, 30, 30);
                    g.DrawString(itdat.GetName(param[1]), x4 + 20, y2);
                    // Result text appears once qp[7] is positive and drops into its 16-pixel
                    // clipped row. The offset -18 + 2 * qp[7] is capped at 0, so qp[7] of 1 starts
                    // 16 pixels above and qp[7] of 9 sits in place.
                    if (qp[7] > 0) {
                        int x6 = x4 + TYPE_PAINT_EXEC;
                        g.SetClip(0, y2 - 2, 240, 16);
                        y2 += AppData.ClampMax(-18 + qp[7] * 2, 0);
                        // analyzeResult_ [2] equal to 1 means success. With [3] at -1 plain
                        // success text is shown; otherwise the obtained item's icon, marker frame
                        // [4] and count [5] are shown. Failure is shown in red.
                        if (param[2] == 1) {
                            g.SetColor(0, 0, 255);
                            if (laboTask.analyzeResult_[i][3] == -1) {
                                g.DrawString("成功!!", x6, y2);
                            }
                            else {
                                apdat_.resCom_.DrawSeb(g, x6, y2 - 1, 9,
                                    apdat_.itemData_[laboTask.analyzeResult_[i][3]].icon_);
                                apdat_.resCom_.DrawSeb(g, x6 + 14, y2, TYPE_RECEIVED_MARKET, laboTask.analyzeResult_[i][4]);
                                g.DrawString(apdat_.itemData_[itdat.analyzeItem_].GetNumText(laboTask.analyzeResult_[i][5]) + " get!!",
                                    x6 + 14 + 12 + 1, y2);
                            }
                        }
                        else {
                            g.SetColor(255, 0, 0);
                            g.DrawString("失敗…", x6, y2);
                        }
                        g.ClearClip();
                    }
                }
                // Once switch1_ is set, the completion message and the corner sprite 42 appear.
                // That sprite's Frame() is called on every draw, so it animates at the draw rate.
                if (switch1_)
                {
                    y = GetBoxFooterY(areas[8]);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("ｱｲﾃﾑの解析が完了しました", 120, y, 2);
                    apdat_.resCom_.seb[42].Frame();
                    apdat_.resCom_.DrawSeb(g, areas[1] - 5, areas[2] - 5, 42);
                }
                GameView.AddTouch(2);
            }
            else if (type_ == TYPE_TEAM_INFO) {
                // Team information across three pages chosen by page_.
                int[] areas = DrawWindow(g, 218, 196,
                    "チームの情報", 8, 24, 21, 4, page_, 3);
                int x2 = areas[9] + 10;
                int y = GetBoxHeaderY(areas[6]);



                y = GetBoxHeaderY(areas[6]);
                x2 = areas[9] + 10;
                int px;
                if (page_ == 0) {
                    //チーム名
                    {
                        // An empty team name string in save_.strs[0] shows a grey placeholder.
                        // Otherwise the name is drawn in a width clamped between 10 and
                        // TYPE_CONTRACT_CONTINUE.
                        if (apdat_.save_.strs[0].Length() == 0) {
                            g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                            g.DrawString("(チーム名未登録)", 120, y, 2);
                        }
                        else {
                            int w3 = AppData.Clamp(g.StringWidth(apdat_.GetTeamName(null)), 10, TYPE_CONTRACT_CONTINUE);
                            int px2 = areas[9] + 44 - w3 / 2;
                            g.SetColor(30, 30, 30);
                            g.DrawText(apdat_.GetTeamName(null), px2, y, w3, 0);
                        }
                    }

                    //エンブレム
                    px = areas[7] - 5;
                    g.PushMatrix(ui.Matrix.Scale(0.5f, 0.5f));
                    // Emblems are drawn from the last decoration to the first, stepping 14 pixels
                    // left, so the first decoration ends up leftmost. Decorations not yet acquired
                    // (rank 0) are drawn dimmed.
                    for (int i = apdat_.decorationData_.Length - 1; i >= 0; i--) {
                        DecorationData deco = apdat_.decorationData_[i];
                        if (deco.acquireRank_ == 0) {
                            g.SetRenderMode(1, 0, 200);
                        }
                        apdat_.DrawDecoration(g, px, areas[0] + 17, deco, deco.acquireRank_, true, loopCounter_);
                        if (deco.acquireRank_ == 0) {
                            g.SetRenderMode();
                        }
                        px -= 14;
                    }

                    g.PopMatrix();

                    //ハンガー
                    int hs = 44;
                    int hx = areas[9] + 6;
                    int hy = areas[6] + 6;
                    int hw = areas[7] - 6 - hx;
                    int hh = hs;
                    int hy2 = hy + hh - 1;
                    DrawHanger(g, hx, hy, hw, hs, hy2, 1f, true);
                    int hszm = 26;

                    //ハンガー内容
                    {
                        // The hangar lineup is pupils, then the leader, then members whose type_
                        // is 1 or 2, in that order.
                        Character t1;
                        System.Collections.Generic.List<Character> t2 = new System.Collections.Generic.List<Character>();
                        for (int i = 0; i < apdat_.pupilList_.Size(); i++)
                        {
                            t2.Add((Character)apdat_.pupilList_.ElementAt(i));
                        }
                        t2.Add(apdat_.GetLeader());
                        for (int i = 0; i < apdat_.members_.Size(); i++)
                        {
                            t1 = (Character)apdat_.members_.ElementAt(i);
                            if (!(t1.type_ == 1 || t1.type_ == 2)) { continue; }
                            t2.Add(t1);
                        }
                        for (int i = 0; i < t2.Count; i++) {
                            t1 = t2[i];
                            // Figures are 26 pixels apart. The start offset uses integer division
                            // of the count, so four figures start 52 to the left of centre.
                            apdat_.DrawHuman(g, hx + hw / 2 - (t2.Count) / 2 * hszm + i * hszm,
                                hy2, 2,
                                apdat_.GetBodyFrame(2, loopCounter_), t1, 0, 0, -1);
                        }
                    }
                    y = hy + hs + 13;
                    int dist4 = 18;
                    // One rating star is drawn for every teamRatingData_ entry except one. The
                    // first save_.ints[TYPE_TEAM_REGIST] stars shine.
                    int rttm = apdat_.teamRatingData_.Length - 1;
                    int size4 = 27;
                    int px4 = hx + hw / 2 - (rttm - 1) * size4 / 2;
                    px4 -= apdat_.resGame_.seb[6].GetBoundingRect(0)[2] / 2;
                    int py4 = y - 8;
                    for (int i = 0; i < rttm; i++) {
                        apdat_.resGame_.DrawSeb(g, px4, py4, 6, 0);
                        if (i < (int)apdat_.save_.ints[TYPE_TEAM_REGIST]) {
                            apdat_.DrawSebShine(g, px4, py4, apdat_.resGame_.seb[6], 1, frame_ - 7, 1f);
                        }
                        px4 += size4;
                    }

                    y += dist4;
                    
                    // Stats are laid out in two columns of three rows. Column 0 shows rank, quests
                    // in state 3 and stages in state 2; column 1 shows the rank gauge, acquired
                    // airplanes and parts with haveCount_ above 0. Null data entries are skipped
                    // when counting.
                    for (int i = 0; i < 2; i++) {
                        for (int j = 0; j < 3; j++) {
                            int[] rt3 = apdat_.GetEvenlyDivisionArea(
                                areas[9] + 10, areas[7] - 10, 10, i, 2);
                            py4 = y + j * dist4;
                            if (j == 0) {
                                if (i == 0) {
                                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                                    g.DrawString("ﾁｰﾑﾗﾝｸ", rt3[0], py4);
                                    apdat_.DrawNumImage(g, TYPE_MERCENARY_REQUIRE,
                                        (int)apdat_.save_.ints[24], rt3[1], y, 0, 4);
                                }
                                else {
                                    //チームランクゲージ
                                    int w3 = rt3[1] - 50 - rt3[0];
                                    apdat_.DrawRankGauge(g, rt3[0], y, w3,
                                        (int)apdat_.save_.ints[40]);
                                    int ptr2 = apdat_.GetNextRankPoint();
                                    g.SetColor(30, 30, 30);
                                    // Progress is shown as points over the next rank's points only
                                    // while GetNextRankPoint is positive; otherwise only the
                                    // points are shown.
                                    if (ptr2 > 0) {
                                        g.DrawString(apdat_.save_.ints[40] + "/" +
                                            apdat_.GetNextRankPoint(), rt3[1], y, 4);
                                    }
                                    else {
                                        g.DrawString((int)apdat_.save_.ints[40],
                                            rt3[1], y, 4);
                                    }
                                }
                            }
                            if (j == 1) {
                                if (i == 0) {
                                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                                    g.DrawString("達成依頼", rt3[0], py4);
                                    int num = 0;
                                    for (int k = 0; k < apdat_.questData_.Length; k++) {
                                        if (apdat_.questData_[k] == null) { continue; }
                                        QuestData qst = apdat_.questData_[k];
                                        if (qst.state_ == 3) {
                                            ++num;
                                        }
                                    }
                                    g.SetColor(30, 30, 30);
                                    g.DrawString(num + "種", rt3[1], py4, 4);
                                }
                                else {
                                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                                    g.DrawString("機体", rt3[0], py4);
                                    int num = 0;
                                    for (int k = 0; k < apdat_.airplaneData_.Length; k++) {
                                        if (apdat_.airplaneData_[k] == null) { continue; }
                                        AirplaneData qst = apdat_.airplaneData_[k];
                                        if (qst.isAcquire_) {
                                            ++num;
                                        }
                                    }
                                    g.SetColor(30, 30, 30);
                                    g.DrawString(num + "種", rt3[1], py4, 4);
                                }
                            }
                            if (j == 2) {
                                if (i == 0) {
                                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                                    g.DrawString("攻略ｴﾘｱ", rt3[0], py4);
                                    int num = 0;
                                    for (int k = 0; k < apdat_.stageData_.Length; k++) {
                                        if (apdat_.stageData_[k] == null) { continue; }
                                        StageData qst = apdat_.stageData_[k];
                                        if (qst.state_ == 2) {
                                            ++num;
                                        }
                                    }
                                    g.SetColor(30, 30, 30);
                                    g.DrawString(num + "種", rt3[1], py4, 4);
                                }
                                else {
                                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                                    g.DrawString("ﾊﾟｰﾂ", rt3[0], py4);
                                    int num = 0;
                                    for (int k = 0; k < apdat_.partsData_.Length; k++) {
                                        if (apdat_.partsData_[k] == null) { continue; }
                                        PartsData qst = apdat_.partsData_[k];
                                        if (qst.haveCount_ > 0) {
                                            ++num;
                                        }
                                    }
                                    g.SetColor(30, 30, 30);
                                    g.DrawString(num + "種", rt3[1], py4, 4);
                                }
                            }
                        }
                    }
                    y = GetBoxFooterY(areas[8]);
                    int count = apdat_.GetAcquireDecorations();
                    // While save_.ints[TYPE_DECORATION_INFO] is 1, the footer points to the medal
                    // page instead of giving the medal count. Visiting page 2 sets that flag back
                    // to 0.
                    if ((int)apdat_.save_.ints[TYPE_DECORATION_INFO]
                        == 1) {
                        g.SetColor(200, TYPE_PAWN_SHOP, TYPE_NEW_FIELD);
                        g.DrawString("勲章は3ページ目で見られます", 120, y, 2);
                    }
                    else {
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        if (count == 0) {
                            g.DrawString("獲得した勲章はありません", 120, y, 2);
                        }
                        else {
                            g.DrawString("合計 " + count
                                + "個の勲章を獲得", 120, y, 2);
                        }
                    }
                }
                else if (page_ == 1) {
                    // Technology page: entries fill two columns, 30 pixels per row, and the level
                    // badge appears only above level 0.
                    g.SetColor(30, 30, 30);
                    g.DrawString("テクノロジーの進行状況", 120, y, 2);
                    int size = 30;
                    y = areas[6] + 13;
                    for (int i = 0; i < apdat_.technologyData_.Length; i++) {
                        TechnologyData d = apdat_.technologyData_[i];
                        int[] rt3 = apdat_.GetEvenlyDivisionArea(
                            areas[9] + 8, areas[7] - 8, 4, i % 2, 2);
                        int py2 = y + (i / 2) * size;
                        apdat_.DrawIcon(g, rt3[0], py2 - 3, d);
                        g.PushFont(10);
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        g.DrawString(d.name_, rt3[0] + 28, py2 + 2);
                        g.PopFont();
                        if (d.level_ > 0) {
                            apdat_.resCom_.DrawSebAnchor(g, rt3[1] - 15, py2 + 4, 10, 0, 4);
                            apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, d.level_, rt3[1], py2, 0, 4);
                        }
                        int py3 = py2 + 16;
                        apdat_.DrawTechnologyBar(g, rt3[0], py3,
                            d.level_);
                    }
                    y = GetBoxFooterY(areas[8]);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("研究所で進化出来ます", 120, y, 2);
                }
                else if (page_ == 2) {
                    // Decoration page: qlist1_ rows of decoration indices, -1 for an empty cell,
                    // with selects_[0] as the column and selects_[1] as the row. The header names
                    // the selected decoration and shows one mark per rank, lit for each rank
                    // acquired.
                    if (qlist1_[selects_[1]][selects_[0]] != -1) {
                        DecorationData data = apdat_.decorationData_[
                            qlist1_[selects_[1]][selects_[0]]];
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        g.DrawString(data.GetName(data.acquireRank_),
                            areas[9] + 10, y);
                        int rn = data.GetRankMax();
                        for (int i = 0; i < rn; i++) {
                            px = areas[7] - 10 - (rn - 1 - i) * 14;
                            apdat_.resCom_.DrawSebAnchor(g, px, y - 1, TYPE_WAPPEN_DETAIL,
                                data.CheckAcquire(i + 1) ? 1 : 0,
                                4);
                        }
                    }

                    bool acq = (apdat_.GetAcquireDecorations() > 0);
                    int w3 = 216;
                    int cy = areas[11] + 17;
                    int cx = areas[9] + (areas[10] - w3) / 2;
                    int cy2 = areas[6];
                    // The case is drawn twice, once before the grid with false and once after it
                    // with true, so the grid sits between its back and front layers.
                    apdat_.DrawDecoCase(g, cx, cy2, cy, false);
                    int size = 34;
                    int size2 = 40;
                    int back_size = size + 12;
                    int target_x = int.MaxValue;
                    int target_y = int.MaxValue;
                    y = areas[6] + 18 + 9;
                    for (int i = 0; i < qlist1_.Length; i++) {
                        for (int j = 0; j < qlist1_[i].Length; j++) {
                            DecorationData data = null;
                            if (qlist1_[i][j] != -1) {
                                data = apdat_.decorationData_[qlist1_[i][j]];
                            }
                            px = 120 - size / 2 - (qlist1_[i].Length - 1) * back_size / 2 + j * back_size;
                            int py = y + i * (size2 + 12);
                            int py2 = py + size2 / 2 + 5;
                            if (selects_[0] == j && selects_[1] == i) {
                                target_x = px;
                                target_y = py;
                            }
                            GameView.AddTouch(g, 3, px - 1, py - 1,
                                size + 2, size2 + 2,
                                0x0F0000 | BitUtil.Join(j, i),
                                TouchOption.Create().Margin(5, 5, 5, 5));

                            if (data != null) {
                                //勲章
                                int rank = data.acquireRank_;
                                if (rank == 0) {
                                    g.SetRenderMode(1, 0, 200);
                                }
                                apdat_.DrawDecoration(g, px + size / 2, py2, data, rank, true,
                                    loopCounter_ - (i * 2 + j * 5));
                                if (rank == 0) {
                                    g.SetRenderMode();
                                }
                                // Remaining progress is shown only after some decoration has been
                                // earned, for decorations passing Check(2) that are not at their
                                // top rank. Id 7 shows vals[1] itself instead of the difference.
                                // Values of 1000 or more are divided by 1000 and marked with a
                                // colon, so 2500 shows as 2.
                                if (acq && data.Check(2) && !data.CheckRankMax()) {
                                    py += 5;
                                    g.SetRenderMode(1,
                                        TYPE_DECORATION_INFO,
                                        TYPE_DECORATION_INFO);
                                    apdat_.resDeco_.DrawSeb(g, px + size / 2, py, 5, 0);
                                    g.SetRenderMode();

                                    long[] vals = data.GetAcquireValue();
                                    long val = vals[1] - vals[0];
                                    if (data.id_ == 7) {
                                        val = vals[1];
                                    }
                                    string t = "";
                                    if (val >= 1000)
                                    {
                                        t = ":";
                                        val /= 1000;
                                    }
                                    apdat_.DrawNumImage(g, TYPE_ADVENTURE_PLAN, "", val, t,
                                        px + size / 2, py - 3, 0, 2);
                                }
                            }
                        }
                    }
                    apdat_.DrawDecoCase(g, cx, cy2, cy, true);
                    // The selection cursor is shown only when this form is on top and some cell
                    // matched selects_.
                    if (apdat_.IsTopForm(this) && target_x != int.MaxValue) {
                        apdat_.resDeco_.DrawSeb(g, target_x + size / 2,
                            target_y + size2 / 2, 4);
                        apdat_.resCom_.DrawSeb(g, target_x + size + 2, target_y + 22,
                            1);
                    }

                    y = GetBoxFooterY(areas[8]) - 1;
                    // The footer shows a general hint until any decoration has been earned. After
                    // that it shows the selected decoration's award conditions, or a completion
                    // line once its rank is at maximum.
                    if (!acq) {
                        g.SetColor(255, 255, 255);
                        g.DrawString("条件を満たすと勲章が貰えます", 120, y, 2);
                    }
                    else if (qlist1_[selects_[1]][selects_[0]] != -1) {
                        DecorationData data = apdat_.decorationData_[
                            qlist1_[selects_[1]][selects_[0]]];
                        if (!data.CheckRankMax()) {
                            g.SetColor(200, 255, 255);
                            g.DrawString("受賞条件", areas[9], y);
                            px = areas[9] + TYPE_DYMMY2;
                            g.SetColor(255, 255, 255);
                            g.DrawString2(data.GetAcquireTermsText(),
                                px + (areas[1] - px) / 2, y, 2);
                        }
                        else {
                            g.SetColor(255, 255, 0);
                            g.DrawString("全て獲得しました!!", 120, y, 2);
                        }
                    }
                    // Drawing this page clears the page-0 hint flag, so that hint stops appearing
                    // after the medal page has been seen.
                    if ((int)apdat_.save_.ints[TYPE_DECORATION_INFO]
                        == 1) {
                        apdat_.save_.ints[TYPE_DECORATION_INFO]
                            = 0;
                    }
                }
            }
            else {
                // Screen types not handled above are drawn by _draw4a.
                _draw4a(g);
            }

        }
	}
}
