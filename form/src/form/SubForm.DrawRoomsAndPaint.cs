/*
 * Draws one sub-form window, picked by type_. The windows are: a scrolling two-column grid of
 * hangar floors to build on or expand, a detail panel for one floor (info or removal), a paged
 * catalogue of floor types, a list of part special effects or attributes, a paint colour list, a
 * paint animation, and a pupil panel; any other type_ goes to _draw5a. Each branch calls
 * DrawWindow for a layout array, draws through apdat_ helpers, and passes rectangles to
 * surface.GameView.AddTouch with ids that carry the row or index in their low bits. The shared
 * fields mode_, frame_, loopCounter_, select_, select2_ and list5_ drive which overlay or
 * animation frame appears. Apart from drawing, it marks a catalogue entry as read.
 */
namespace form
{
    using game;
    using game.room;
    using java.lang;
    using java.util;
    using bririlin;
    using bririlin.unity.graph;
    using bririlin.unity.ui;
    using bririlin.unity.util;
    using bririlin.unity.surface;
    using main;
    using data;

    public partial class SubForm : MyFormBase, JRunnable
    {
        /// <summary>
        /// The DrawWindow results are read by position: [9] is used as the left edge, [7] as the
        /// right edge, [6] as the content top, [8] as the bottom, [10] as the inner width and [11]
        /// as the inner height. The sentinel 0x7fffffff in the cursor variables means no selected
        /// row was drawn, so no cursor sprite follows.
        /// </summary>
        private void _draw5(Graphics g)
        {
            if (type_ == TYPE_FLOOR_EDIT)
            {
                // Shrinks the window by 29 pixels (0x1d, one row pitch) for each row under four.
                // For example, two rows give TYPE_BUILD_FINISH - 58. Exactly four rows subtract
                // nothing, and more than four keep the full height and get a scroll bar instead.
                int num = TYPE_BUILD_FINISH;
                if (floorTable_.Length <= 4)
                {
                    num -= (4 - floorTable_.Length) * 0x1d;
                }
                // The returned array gives the edges that the prompt, the grid and the footer are
                // laid out against.
                int[] numArray = DrawWindow(g, 0xda, num, "基地の改造", 8, 0x18, 0x15, 4);
                int x = numArray[9] + 10;
                int boxHeaderY = GetBoxHeaderY(numArray[6]);
                Hangar hangar = apdat_.hangar_;
                boxHeaderY = GetBoxHeaderY(numArray[6]);
                // In the selection mode, resident character 15 sits at the left edge. A side
                // balloon runs from 20 pixels in to the right edge, so its width is numArray[7] -
                // balloonX.
                if (mode_ == 0)
                {
                    apdat_.DrawResident(g, numArray[9] + 8, boxHeaderY + 0x10, 1, 1, apdat_.characters_[15]);
                    int balloonX = numArray[9] + 20;
                    apdat_.DrawSideFukidashi(g, balloonX, boxHeaderY - 3, numArray[7] - balloonX);
                    g.SetColor(30, 30, 30);
                    g.DrawString("どの部屋を工事しましょう？", (float)(balloonX + 8), (float)boxHeaderY);
                }
                // The scroll bar appears only in the selection mode, and only when the rows do not
                // fit into the four visible ones.
                if ((floorTable_.Length > 4) && (mode_ == 0))
                {
                    DrawScroll(g, numArray, floorTable_.Length, 4, 0, 0x20000);
                }
                // The cell source image is read at twice baseWidth by twice baseHeight and scaled
                // down into each cell. percent (50) is the scale used for the room sprites in
                // modes 3 and 4.
                int baseWidth = TYPE_FIGHTER_STATUS;
                int baseHeight = 0x1b;
                int rowHeight = baseHeight + 2;
                int cursorX = 0x7fffffff;
                int cursorY = 0x7fffffff;
                // floorCell stays null unless a visible cell holds the same object as floor_ while
                // mode_ is not 0. The animation modes below read its x, y, width and height from
                // it.
                int[] floorCell = null;
                int percent = 50;
                boxHeaderY = numArray[6] + 6;
                int row = scrollValue_;
                int drawnRows = 0;
                // Walks at most four rows starting at scrollValue_, stopping early at the end of
                // floorTable_; drawnRows counts rows drawn, for the vertical offset.
                while (row < (scrollValue_ + 4))
                {
                    if (row >= floorTable_.Length)
                    {
                        break;
                    }
                    // The number of columns comes from each row's own length, but every cell is
                    // placed as column i of two equal parts of the inner width.
                    for (int i = 0; i < floorTable_[row].Length; i++)
                    {
                        HangarFloor hangarFloor = floorTable_[row][i];
                        // area[0] and area[1] are used as the left and right edges of column i.
                        // The last argument, 2, is the column count.
                        int[] area = apdat_.GetEvenlyDivisionArea(numArray[9] + 6, numArray[7] - 6, 2, i, 2);
                        int cellX = area[0];
                        // Rows are baseHeight + 2 = 29 pixels apart: 27 of cell plus a 2 pixel gap.
                        int cellY = boxHeaderY + (drawnRows * rowHeight);
                        int cellWidth = area[1] - area[0];
                        int height = baseHeight;
                        bool flag = false;
                        // select_ is an absolute row index into floorTable_, not one relative to
                        // scrollValue_. So the highlight and cursor appear only while the selected
                        // row lies inside the visible four.
                        if (((mode_ == 0) && (select_ == row)) && (select2_ == i))
                        {
                            g.SetColor(AppData.COLOR_SELECT_BG);
                            g.FillRect((float)(cellX - 1), (float)(cellY - 1), (float)(cellWidth + 2), (float)(height + 2));
                            cursorX = cellX - 5;
                            cursorY = cellY + (height / 2);
                            flag = true;
                        }
                        if (mode_ == 0)
                        {
                            // Every visible cell, including null ones, gets a touch box 1 pixel
                            // larger on each side. The id is 0x100000 combined with the row and
                            // column packed by BitUtil.Join, each cast to sbyte.
                            surface.GameView.AddTouch(g, 12, cellX - 1, cellY - 1, cellWidth + 2, height + 2, 0x100000 | BitUtil.Join((sbyte)row, (sbyte)i), TouchOption.Create().Margin(0, 0, 0, 0));
                        }
                        // Null cells still get the highlight and the touch box, but no image,
                        // label or outline.
                        if (hangarFloor != null)
                        {
                            // The comparison is by reference, so only the exact floor object held
                            // in floor_ supplies the animation rectangle.
                            if ((mode_ != 0) && (floor_ == hangarFloor))
                            {
                                floorCell = new int[] { cellX, cellY, cellWidth, height };
                            }
                            int centerX = cellX + (cellWidth / 2);
                            int bottomY = (cellY + height) + 2;
                            g.SetClip((float)cellX, (float)cellY, (float)cellWidth, (float)height);
                            string msg = null;
                            // floorEditImage_ is indexed relative to the scroll position, so it
                            // holds images for the visible rows only. For example, with
                            // scrollValue_ 3, table row 5 uses image row 2.
                            int index = row - scrollValue_;
                            if (floorEditImage_[index][i] != null)
                            {
                                g.DrawScaledImage(floorEditImage_[index][i], (float)cellX, (float)cellY, (float)cellWidth, (float)height, 0, 0, baseWidth * 2, baseHeight * 2);
                            }
                            // Chooses the cell overlay by model id and state. Model id -1 gets a
                            // text label. State 1 gets work info near the bottom centre, shifted
                            // 10 pixels left. Models 2 and 3 with a laboTask type other than -1
                            // get work info at the bottom centre. Model id 0 gets a different
                            // label. Other cells get only their image.
                            if (hangarFloor.modelId_ == -1)
                            {
                                msg = "増築";
                            }
                            else if (hangarFloor.state_ == 1)
                            {
                                apdat_.DrawWorkInfo(g, (cellX + (cellWidth / 2)) - 10, (cellY + height) - 8, hangarFloor, TYPE_SALVAGE);
                            }
                            else
                            {
                                if ((hangarFloor.modelId_ == 3) && (hangarFloor.laboTask_.type_ != -1))
                                {
                                    apdat_.DrawWorkInfo(g, cellX + (cellWidth / 2), (cellY + height) - 3, hangarFloor, TYPE_SALVAGE);
                                }
                                if ((hangarFloor.modelId_ == 2) && (hangarFloor.laboTask_.type_ != -1))
                                {
                                    apdat_.DrawWorkInfo(g, cellX + (cellWidth / 2), (cellY + height) - 3, hangarFloor, TYPE_SALVAGE);
                                }
                                if (hangarFloor.modelId_ == 0)
                                {
                                    msg = "建設";
                                }
                            }
                            // The label sits on a band 14 pixels tall, inset 1 pixel from the cell
                            // sides, centred near the middle of the cell. The band uses the
                            // selection background colour when the cell is selected and black
                            // otherwise, drawn under a temporary render mode that is reset right
                            // after.
                            if ((msg != null) && (mode_ == 0))
                            {
                                int leftTop = (cellY + (height / 2)) - 6;
                                g.SetRenderMode(1, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                                if (flag)
                                {
                                    g.SetColor(AppData.COLOR_SELECT_BG);
                                }
                                else
                                {
                                    g.SetColor(0, 0, 0);
                                }
                                g.FillRect((float)(cellX + 1), (float)(leftTop - 1), (float)(cellWidth - 2), (float)14f);
                                g.SetRenderMode();
                                int textWidth = g.GetFont().StringWidth(msg);
                                // For model id -1, the label is widened by 20 pixels so that the
                                // resident sprite fits before the text. For example, a 24-pixel
                                // label becomes 44 wide: the sprite is drawn at textX + 10, and
                                // the text starts at textX + 20, so the pair stays centred.
                                if (hangarFloor.modelId_ == -1)
                                {
                                    textWidth += 20;
                                }
                                int textX = (cellX + (cellWidth / 2)) - (textWidth / 2);
                                if (hangarFloor.modelId_ == -1)
                                {
                                    apdat_.DrawResident(g, textX + 10, leftTop + 12, 1, 0, apdat_.characters_[15]);
                                    textX += 20;
                                }
                                if (flag)
                                {
                                    g.SetColor(AppData.COLOR_SELECT_TEXT);
                                }
                                else
                                {
                                    g.SetColor(0xff, 0xff, 0xff);
                                }
                                g.DrawString(msg, (float)textX, (float)leftTop);
                                // When at least one item of the TYPE_GIFT kind is in stock, its
                                // icon is drawn at the left of the expansion label band.
                                if ((hangarFloor.modelId_ == -1) && (apdat_.itemData_[TYPE_GIFT].GetStock() > 0L))
                                {
                                    apdat_.DrawIcon(g, cellX + 8, leftTop - 1, apdat_.itemData_[TYPE_GIFT], false);
                                }
                            }
                            // The clip is cleared before the outline, so the border is not cut off
                            // by the cell clip.
                            g.ClearClip();
                            g.SetColor(0, 0, 0);
                            g.DrawRect2((float)cellX, (float)cellY, (float)cellWidth, (float)height);
                        }
                    }
                    row++;
                    drawnRows++;
                }
                // Mode 1 animation, anchored 17 pixels right of the cell centre and 5 pixels above
                // its bottom. It reads floorCell, which needs floor_ to be in a visible row.
                if (mode_ == 1)
                {
                    int[] cell = floorCell;
                    int spriteX = (cell[0] + (cell[2] / 2)) + 0x11;
                    int spriteY = (cell[1] + cell[3]) - 5;
                    // Frames 0 to 4 show frame 0 of the idle sprite. From frame 5, animFrame =
                    // frame_ - 5 plays TYPE_CHARA_JOB, held on its last frame once it runs out.
                    if (frame_ < 5)
                    {
                        apdat_.resGame_.DrawSeb(g, (float)spriteX, (float)spriteY, TYPE_DYMMY2, 0);
                    }
                    else
                    {
                        int animFrame = frame_ - 5;
                        apdat_.resGame_.DrawSeb(g, (float)spriteX, (float)spriteY, TYPE_CHARA_JOB, AppData.ClampMax(animFrame, apdat_.resGame_.seb[TYPE_CHARA_JOB].GetMaxFrame() - 1));
                        // The effect starts 30 frames into the job animation and advances every
                        // second frame. For example, frame_ 41 gives animFrame 36 and effect frame
                        // 3. It is no longer drawn once past its frame count.
                        int effectFrame = animFrame - 30;
                        if (0 <= effectFrame)
                        {
                            effectFrame /= 2;
                            if (effectFrame < apdat_.resEffect_.seb[TYPE_BELL_FIELD].GetMaxFrame())
                            {
                                apdat_.resEffect_.DrawSeb(g, (float)(cell[0] + (cell[2] / 2)), (float)((cell[1] + cell[3]) - 7), TYPE_BELL_FIELD, effectFrame);
                            }
                        }
                        // From frame 35, the same frame at which the effect begins, the finish
                        // balloon is drawn, with frame_ - 35 as its own frame counter.
                        if (frame_ >= 0x23)
                        {
                            apdat_.DrawFukidashi(g, (float)spriteX, (float)(spriteY - 30), AppData.FUKIDASHI_KANRYOU, frame_ - 0x23);
                        }
                    }
                    // Each animation mode ends with AddTouch(2), a call with no rectangle.
                    surface.GameView.AddTouch(2);
                }
                // Mode 4 reveals the room sprite from the bottom up. The clip is inset 1 pixel
                // inside the cell, and its height eases from 0 to the inner height over 8 frames.
                if (mode_ == 4)
                {
                    int[] cell = floorCell;
                    int centerX = cell[0] + (cell[2] / 2);
                    int bottomY = cell[1] + cell[3] + 2;
                    g.SetClip((float)(cell[0] + 1), (float)(cell[1] + 1), (float)(cell[2] - 2), (float)(cell[3] - 2));
                    int bottom = cell[3] - 2;
                    // The clip top is moved down by the part not yet revealed. For example, with
                    // cell height 27, bottom is 25; when clipHeight is 10, the clip starts 15
                    // pixels below the inner top and covers only the lowest 10 rows.
                    int clipHeight = Graph.Easing(0, bottom, 8, frame_, TYPE_LVUP_TECHNOLOGY_CONFIRM);
                    g.SetClip((float)(cell[0] + 1), (float)((cell[1] + 1) + (bottom - clipHeight)), (float)(cell[2] - 2), (float)clipHeight);
                    Matrix matrix = new Matrix();
                    matrix.SetScale(((float)percent) / 100f, ((float)percent) / 100f, 0f, 0f);
                    g.PushMatrix(matrix);
                    apdat_.resHangar_.DrawSeb(g, (float)centerX, (float)(bottomY - 1), TYPE_EQUIP_SKILL, 0);
                    g.PopMatrix();
                    g.ClearClip();
                    // The balloon is shown from frame 7 to 27. For its first 16 frames it bobs by
                    // one pixel: (balloonFrame / 4) % 2 gives 0 for frames 0 to 3, 1 for frames 4
                    // to 7, and so on. Its own frame is frame_ - 10, which is negative during
                    // frames 7 to 9.
                    if ((7 <= frame_) && (frame_ <= 0x1b))
                    {
                        int balloonFrame = frame_ - 7;
                        int y = bottomY - 25;
                        if (balloonFrame < 0x10)
                        {
                            y -= (balloonFrame / 4) % 2;
                        }
                        apdat_.DrawFukidashi(g, (float)centerX, (float)y, AppData.FUKIDASHI_GANBARUZO, frame_ - 10);
                    }
                    surface.GameView.AddTouch(2);
                }
                // Mode 2 has three phases. During frames 0 to 9 the sprite eases in from 20 pixels
                // to the right, cycling four walk frames every 4 ticks. Frames 10 to 14 hold it
                // still. Frames 15 to 44 play TYPE_EQUIP_SKILL, clamped to its last frame; after
                // that nothing is drawn for it.
                if (mode_ == 2)
                {
                    int[] cell = floorCell;
                    int spriteX = (cell[0] + (cell[2] / 2)) + 0x11;
                    int spriteY = (cell[1] + cell[3]) - 5;
                    if (frame_ < 10)
                    {
                        apdat_.resGame_.DrawSeb(g, (float)(spriteX + Graph.Easing(20, 0, 10, frame_, 0)), (float)spriteY, TYPE_DYMMY2, (frame_ / 4) % 4);
                    }
                    else if (frame_ < 15)
                    {
                        apdat_.resGame_.DrawSeb(g, (float)spriteX, (float)spriteY, TYPE_DYMMY2, 0);
                    }
                    else
                    {
                        int animFrame = frame_ - 15;
                        if (animFrame < 30)
                        {
                            int spriteFrame = AppData.ClampMax(animFrame, apdat_.resGame_.seb[TYPE_EQUIP_SKILL].GetMaxFrame() - 1);
                            apdat_.resGame_.DrawSeb(g, (float)spriteX, (float)spriteY, TYPE_EQUIP_SKILL, spriteFrame);
                        }
                    }
                    surface.GameView.AddTouch(2);
                }
                // Mode 3 is driven entirely by list5_. [0] is the phase, [1] the finish balloon
                // frame, [2] a vertical offset added to the cell bottom, and [3] the TYPE_TRAINING
                // frame.
                if (mode_ == 3)
                {
                    int[] cell = floorCell;
                    // tileHeight is entry [3] of the bounding rect of frame 1 of TYPE_RANKUP. It
                    // is the step for stacking copies of that frame upward, so the loops below end
                    // only if it is positive.
                    int tileHeight = apdat_.resGame_.seb[TYPE_RANKUP].GetBoundingRect(1)[3];
                    int centerX = cell[0] + (cell[2] / 2);
                    // Example: cell top 100, height 27 and list5_[2] = 0 give bottomY 127 and
                    // spriteY 112. With tileHeight 10, tiles are drawn at 112 and 102, and the
                    // loop stops at 92, above the top.
                    int bottomY = (cell[1] + cell[3]) + list5_[2];
                    int spriteX = centerX;
                    int spriteY = bottomY - 15;
                    g.SetClip((float)(cell[0] + 1), (float)(cell[1] + 1), (float)(cell[2] - 2), (float)(cell[3] - 2));
                    // Phase 0 stacks the tiles from spriteY up past the cell top, then draws
                    // TYPE_EMPLOY over the bottom tile. Any other phase draws the scaled sprite of
                    // floor data 0 and the TYPE_TRAINING frame instead.
                    if (list5_[0] == 0)
                    {
                        for (int tileY = spriteY; tileY >= cell[1]; tileY -= tileHeight)
                        {
                            apdat_.resGame_.DrawSeb(g, (float)spriteX, (float)tileY, TYPE_RANKUP, 1);
                        }
                        apdat_.resGame_.DrawSeb(g, (float)spriteX, (float)spriteY, TYPE_EMPLOY);
                        g.ClearClip();
                    }
                    else
                    {
                        data.FloorData floorData = apdat_.floorData_[0];
                        g.SetClip((float)(cell[0] + 1), (float)(cell[1] + 1), (float)(cell[2] - 2), (float)(cell[3] - 2));
                        int seb_ = floorData.seb_;
                        Matrix matrix = new Matrix();
                        matrix.SetScale(((float)percent) / 100f, ((float)percent) / 100f, 0f, 0f);
                        g.PushMatrix(matrix);
                        apdat_.resHangar_.DrawSeb(g, (float)centerX, (float)(bottomY + 1), seb_, 0);
                        g.PopMatrix();
                        apdat_.resGame_.DrawSeb(g, (float)spriteX, (float)spriteY, TYPE_TRAINING, list5_[3]);
                        // In the later phases each tile is culled against the cell. It is drawn
                        // only when its vertical extent (sprite[7] as offset, sprite[5] as height)
                        // starts at or above the cell bottom and ends at or below the cell top.
                        // Frame 0 of TYPE_RANKUP is drawn last, on top.
                        for (int tileY = spriteY; tileY >= cell[1]; tileY -= tileHeight)
                        {
                            int[] sprite = apdat_.resGame_.seb[TYPE_RANKUP].GetSprite(1, 0);
                            if ((tileY + sprite[7]) <= (cell[1] + cell[3]))
                            {
                                if ((tileY + sprite[7]) + sprite[5] >= cell[1])
                                {
                                    apdat_.resGame_.DrawSeb(g, (float)spriteX, (float)tileY, TYPE_RANKUP, 1);
                                }
                            }
                        }
                        apdat_.resGame_.DrawSeb(g, (float)spriteX, (float)spriteY, TYPE_RANKUP, 0);
                        g.ClearClip();
                    }
                    // Phase 3 adds the finish balloon, 14 pixels right of and 12 pixels above the
                    // sprite anchor.
                    if (list5_[0] == 3)
                    {
                        apdat_.DrawFukidashi(g, (float)(spriteX + 14), (float)(spriteY - 12), AppData.FUKIDASHI_KANRYOU, list5_[1]);
                    }
                    surface.GameView.AddTouch(2);
                }
                // The cursor is drawn after every cell and every animation, so it stays on top. It
                // is drawn only if the selected cell was among the visible rows.
                if (cursorX != 0x7fffffff)
                {
                    apdat_.resCom_.DrawSeb(g, (float)cursorX, (float)cursorY, 2);
                }
                boxHeaderY = GetBoxFooterY(numArray[8]);
                // The footer hint depends on the selected floor. select_ and select2_ must index
                // an existing, non-null cell, since the floor is read without checks.
                if (mode_ == 0)
                {
                    HangarFloor floor = floorTable_[select_][select2_];
                    if (floor.modelId_ == -1)
                    {
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        g.DrawString("部屋を増やします", (float)numArray[9], (float)boxHeaderY);
                        if (apdat_.itemData_[TYPE_GIFT].GetStock() > 0L)
                        {
                            apdat_.DrawIcon(g, numArray[7] - 40, boxHeaderY - 1, apdat_.itemData_[TYPE_GIFT], false);
                            g.DrawString(apdat_.itemData_[TYPE_GIFT].GetStock() + "枚", (float)numArray[7], (float)boxHeaderY, 4);
                        }
                        else
                        {
                            // Without a TYPE_GIFT item, the expansion cost comes from the hangar.
                            // The currency icon is placed costWidth + 6 pixels left of the right
                            // edge, where the price text is anchored, and the price turns red when
                            // apdat_.CheckMoney rejects the amount.
                            long expandCost = hangar.GetExpandCost();
                            string str = YEN(expandCost);
                            int costWidth = g.GetFont().StringWidth(str);
                            apdat_.resCom_.DrawSebAnchor(g, (float)((numArray[7] - costWidth) - 6), (float)(boxHeaderY - 1), TYPE_PAWN_SHOP, 0, 4);
                            g.SetColor(30, 30, 30);
                            if (!apdat_.CheckMoney(expandCost))
                            {
                                g.SetColor(0xff, 0, 0);
                            }
                            g.DrawString(YEN(expandCost), (float)numArray[7], (float)boxHeaderY, 4);
                        }
                    }
                    else if (floor.modelId_ == 0)
                    {
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        g.DrawString("タッチで作成出来ます", (float)120f, (float)boxHeaderY, 2);
                    }
                    else
                    {
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        g.DrawString("タッチで詳細を見ます", (float)120f, (float)boxHeaderY, 2);
                    }
                }
            }
            else if ((type_ == TYPE_FLOOR_INFO) || (type_ == TYPE_FLOOR_BUILD))
            {
                // The info and removal windows share one layout and differ only in the title and
                // the footer command. title stays empty for no other type, because the enclosing
                // condition admits only these two.
                string title = string.Empty;
                if (type_ == TYPE_FLOOR_INFO)
                {
                    title = "部屋の情報";
                }
                if (type_ == TYPE_FLOOR_BUILD)
                {
                    title = "部屋の撤去";
                }
                int[] rect = DrawWindow(g, 0xda, TYPE_BUILD_FINISH, title, 8, 0x18, 0x15, 4);
                int contentX = rect[9] + 10;
                int boxHeaderY = GetBoxHeaderY(rect[6]);
                boxHeaderY = GetBoxHeaderY(rect[6]);
                g.SetColor(30, 30, 30);
                g.DrawString(floor_.GetName(), (float)120f, (float)boxHeaderY, 2);
                boxHeaderY = rect[6] + 5;
                int viewX = rect[9] + 10;
                int viewY = rect[6] + 10;
                int viewWidth = rect[10] - 20;
                // The preview is TYPE_ARMS_SELECT pixels tall, plus 17 for an idle (state 0) floor
                // of model 5.
                int viewHeight = TYPE_ARMS_SELECT;
                if ((floor_.state_ == 0) && (floor_.modelId_ == 5))
                {
                    viewHeight += 0x11;
                }
                // An idle model-1 floor with a plane in slot 0 gets the plane wrapped in a
                // DataPack and passed to the DrawFloorView overload. viewPos, returned by either
                // overload, is the anchor for the worker sprites below.
                DataPack characterDataPack = null;
                if (((floor_.state_ == 0) && (floor_.modelId_ == 1)) && (floor_.planes_[0] != null))
                {
                    characterDataPack = new DataPack(floor_.planes_[0]);
                }
                int[] viewPos = null;
                if (characterDataPack != null)
                {
                    viewPos = DrawFloorView(g, viewX, viewY, viewWidth, viewHeight, floor_, characterDataPack);
                }
                else
                {
                    viewPos = DrawFloorView(g, viewX, viewY, viewWidth, viewHeight, floor_);
                }
                // The preview clip keeps the worker sprites and balloons inside the view until
                // ClearClip after the model branches.
                g.SetClip((float)viewX, (float)viewY, (float)viewWidth, (float)viewHeight);
                int workerX = viewPos[0] + 0x2d;
                int workerY = viewPos[1] - 2;
                if (floor_.state_ != 1)
                {
                    // Worker sprites are drawn only for models 2 and 3 when the floor is not being
                    // built. Their position is the view anchor plus an offset picked by the
                    // current task type.
                    if (floor_.modelId_ == 2)
                    {
                        // x = viewPos[0] + offset[0] and y = viewPos[1] + offset[1] - offset[2].
                        // For example, an offset of {10, 5, 3} moves the worker 10 pixels right
                        // and 2 pixels down.
                        int[] offset = floor_.GetWorkerOffset(floor_.laboTask_.type_);
                        workerX = viewPos[0] + offset[0];
                        workerY = (viewPos[1] + offset[1]) - offset[2];
                        // An idle model-2 floor in the info window draws sprite 10 at the view
                        // anchor's x, toggling frames every 10 loop ticks, plus a question
                        // balloon. The removal window draws the sprite at the worker position
                        // without a balloon. A busy floor draws sprite 12 with the working balloon
                        // above it.
                        if (floor_.laboTask_.type_ == -1)
                        {
                            if (type_ == TYPE_FLOOR_INFO)
                            {
                                apdat_.resHangar_.DrawSeb(g, (float)viewPos[0], (float)workerY, 10, (loopCounter_ / 10) % 2);
                                string msg = "何をしますか？";
                                // The balloon spans a width centred within the preview. For
                                // example, a 200-pixel view and an 80-pixel balloon leave 60
                                // pixels on each side, from viewX + 60 to viewX + 140, while the
                                // tail points at the worker 28 pixels above its feet.
                                int balloonWidth = g.GetFont().StringWidth(msg) + 8;
                                apdat_.DrawVariableFukidashi(g, workerX, workerY - 0x1c, viewX + ((viewWidth - balloonWidth) / 2), (viewX + viewWidth) - ((viewWidth - balloonWidth) / 2), msg);
                            }
                            else
                            {
                                apdat_.resHangar_.DrawSeb(g, (float)workerX, (float)workerY, 10, (loopCounter_ / 10) % 2);
                            }
                        }
                        else
                        {
                            apdat_.resHangar_.DrawSeb(g, (float)workerX, (float)workerY, 12, (loopCounter_ / 10) % 2);
                            apdat_.DrawFukidashi(g, (float)workerX, (float)(workerY - 0x20), AppData.FUKIDASHI_WORKING, 0);
                        }
                    }
                    else if (floor_.modelId_ == 3)
                    {
                        int[] offset = floor_.GetWorkerOffset(floor_.laboTask_.type_);
                        workerX = viewPos[0] + offset[0];
                        workerY = (viewPos[1] + offset[1]) - offset[2];
                        if (floor_.laboTask_.type_ == -1)
                        {
                            if (type_ == TYPE_FLOOR_INFO)
                            {
                                apdat_.DrawResident(g, workerX, workerY, 0, (loopCounter_ / 10) % 2, apdat_.characters_[7]);
                                string msg = "何をするのじゃ？";
                                int balloonWidth = g.GetFont().StringWidth(msg) + 8;
                                apdat_.DrawVariableFukidashi(g, workerX, workerY - 0x1c, viewX + ((viewWidth - balloonWidth) / 2), (viewX + viewWidth) - ((viewWidth - balloonWidth) / 2), msg);
                            }
                            else
                            {
                                apdat_.DrawResident(g, workerX, workerY, 0, (loopCounter_ / 10) % 2, apdat_.characters_[7]);
                            }
                        }
                    }
                }
                g.ClearClip();
                // The info row starts 10 pixels below the preview and is 20 pixels tall. textY =
                // rowY + 10 - 6 = rowY + 4 centres the text line in it.
                int lineY = (viewY + viewHeight) + 10;
                int rowX = viewX;
                int rowY = lineY;
                int rowWidth = viewWidth;
                int height = 20;
                int textY = (rowY + (height / 2)) - 6;
                LaboTask laboTask = floor_.laboTask_;
                // A floor under construction shows a two-cell row, with the divider 46 pixels from
                // the left edge and the label centred in the first cell.
                if (floor_.state_ == 1)
                {
                    int dividerX = (viewX + 0x24) + 10;
                    int labelX = viewX + ((dividerX - viewX) / 2);
                    int valueX = dividerX + 4;
                    g.SetColor(AppData.COLOR_LINE);
                    g.DrawRect2((float)viewX, (float)rowY, (float)rowWidth, (float)height);
                    g.DrawLine((float)dividerX, (float)rowY, (float)dividerX, (float)((rowY + height) - 1), 1f);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("建築中", (float)labelX, (float)textY, 2);
                    g.SetColor(30, 30, 30);
                    // The remaining time is buildTimeLength_ - (now - buildTimeBegin_), in the
                    // units of AppData.GetTimeMillis. For example, a length of 600000 after 150000
                    // elapsed passes 450000 to GetTimeText; an overdue build passes a negative
                    // value.
                    g.DrawString(AppData.GetTimeText(floor_.buildTimeLength_ - (AppData.GetTimeMillis() - floor_.buildTimeBegin_)), (float)valueX, (float)textY);
                }
                else if (((laboTask != null) && (laboTask.type_ == -1)) && (type_ == TYPE_FLOOR_INFO))
                {
                    int cursorX = 0x7fffffff;
                    int cursorY = 0x7fffffff;
                    int baseHeight = 0x13;
                    int left = rect[9] + 10;
                    int right = rect[7] - 10;
                    // Each button is one of qlist1_.Length equal parts between the inner margins.
                    // Its touch id is 0x20000 | i, and select_ indexes the highlighted button.
                    for (int i = 0; i < qlist1_.Length; i++)
                    {
                        int menuIndex = qlist1_[i][0];
                        int enabled = qlist1_[i][1];
                        int[] button = apdat_.GetEvenlyDivisionArea(left, right, 0, i, qlist1_.Length);
                        // Every button after the first starts one pixel further left, so its
                        // border overlaps its neighbour's. Its text centre button[2] is recomputed
                        // from the shifted edges.
                        if (i != 0)
                        {
                            button[0]--;
                            button[2] = button[0] + ((button[1] - button[0]) / 2);
                        }
                        int y = textY - 4;
                        int buttonHeight = baseHeight + 1;
                        g.SetColor(AppData.COLOR_LINE);
                        g.DrawRect2((float)button[0], (float)y, (float)(button[1] - button[0]), (float)buttonHeight);
                        bool flag = select_ == i;
                        if (flag)
                        {
                            g.SetColor(AppData.COLOR_SELECT_BG);
                            g.FillRect((float)(button[0] + 1), (float)(y + 1), (float)((button[1] - button[0]) - 2), (float)(buttonHeight - 2));
                            cursorX = button[0] - 3;
                            cursorY = textY + 6;
                        }
                        surface.GameView.AddTouch(g, 3, button[0] + 1, y + 1, (button[1] - button[0]) - 2, buttonHeight - 2, 0x20000 | i);
                        string label = string.Empty;
                        if (menuIndex != -1)
                        {
                            label = LABOMENUTEXT[menuIndex][0];
                        }
                        g.SetColor(30, 30, 30);
                        // A disabled entry stays grey even when selected; otherwise the selected
                        // entry uses the selection text colour.
                        if (enabled == 0)
                        {
                            g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                        }
                        else if (flag)
                        {
                            g.SetColor(AppData.COLOR_SELECT_TEXT);
                        }
                        g.DrawString(label, (float)button[2], (float)textY, 2);
                    }
                    if (cursorX != 0x7fffffff)
                    {
                        apdat_.resCom_.DrawSeb(g, (float)cursorX, (float)cursorY, 2);
                    }
                }
                else if (floor_.modelId_ != 5)
                {
                    int dividerX = (viewX + 0x24) + 10;
                    int labelX = viewX + ((dividerX - viewX) / 2);
                    int valueX = dividerX + 4;
                    g.SetColor(AppData.COLOR_LINE);
                    g.DrawRect2((float)viewX, (float)rowY, (float)rowWidth, (float)height);
                    g.DrawLine((float)dividerX, (float)rowY, (float)dividerX, (float)((rowY + height) - 1), 1f);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    if (floor_.modelId_ == 1)
                    {
                        g.DrawString("機体", (float)labelX, (float)textY, 2);
                        g.SetColor(30, 30, 30);
                        if (floor_.planes_[0] == null)
                        {
                            g.DrawString("--------", (float)valueX, (float)textY);
                        }
                        else
                        {
                            Airplane airplane = floor_.planes_[0];
                            apdat_.resCom_.DrawSeb(g, (float)valueX, (float)(textY - 1), TYPE_ADD_FLOOR, airplane.GetPlaneType());
                            g.DrawString(airplane.GetName(), (float)(valueX + 20), (float)textY);
                        }
                    }
                    // For model 2 the row follows laboTask.type_. -1 shows a dashed placeholder. 1
                    // and 2 show a status label fitted to the label cell, then the target plane's
                    // type icon and name. 0 shows the target part's icon and name. laboTask must
                    // be non-null for model 2.
                    if (floor_.modelId_ == 2)
                    {
                        if (laboTask.type_ == -1)
                        {
                            g.DrawString("作業", (float)labelX, (float)textY, 2);
                            g.SetColor(30, 30, 30);
                            g.DrawString("--------", (float)valueX, (float)textY);
                        }
                        else if ((laboTask.type_ == 1) || (laboTask.type_ == 2))
                        {
                            // Types 1 and 2 both read the target as a plane and differ only in the
                            // status label.
                            Airplane plane = laboTask.target_.GetPlane();
                            if (laboTask.type_ == 1)
                            {
                                g.DrawText("ｶｽﾀﾏｲｽﾞ中", (float)(viewX + 1), (float)textY, (dividerX - viewX) - 2, 2);
                            }
                            else if (laboTask.type_ == 2)
                            {
                                g.DrawText("修理中", (float)(viewX + 1), (float)textY, (dividerX - viewX) - 2, 2);
                            }
                            apdat_.resCom_.DrawSeb(g, (float)valueX, (float)(textY - 1), TYPE_ADD_FLOOR, plane.GetPlaneType());
                            g.SetColor(30, 30, 30);
                            g.DrawString(plane.GetName(), (float)(valueX + 20), (float)textY);
                        }
                        else if (laboTask.type_ == 0)
                        {
                            Parts parts = laboTask.target_.GetParts();
                            g.DrawString("改良中", (float)labelX, (float)textY, 2);
                            apdat_.DrawIcon(g, valueX, textY - 2, parts, true, true, true, true, (Airplane)null);
                            g.SetColor(30, 30, 30);
                            g.DrawString(parts.GetName(), (float)(valueX + 20), (float)textY);
                        }
                    }
                    // For model 3, type 3 shows one icon per analysis result, 17 pixels apart,
                    // each on a background frame, with the icon taken from itemData_ at the
                    // result's first entry. Type 4 shows the target technology's icon and name.
                    if (floor_.modelId_ == 3)
                    {
                        if (laboTask.type_ == -1)
                        {
                            g.DrawString("作業", (float)labelX, (float)textY, 2);
                            g.SetColor(30, 30, 30);
                            g.DrawString("--------", (float)valueX, (float)textY);
                        }
                        else if (laboTask.type_ == 3)
                        {
                            g.DrawString("解析中", (float)labelX, (float)textY, 2);
                            for (int i = 0; i < laboTask.analyzeResult_.Length; i++)
                            {
                                int index = laboTask.analyzeResult_[i][0];
                                apdat_.resCom_.DrawSeb(g, (float)(valueX + (i * 0x11)), (float)(textY - 1), TYPE_CREATE_FLOOR_SELECT, 1);
                                apdat_.resCom_.DrawSeb(g, (float)(valueX + (i * 0x11)), (float)(textY - 1), 9, apdat_.itemData_[index].icon_);
                            }
                        }
                        else if (laboTask.type_ == 4)
                        {
                            g.DrawString("進化中", (float)labelX, (float)textY, 2);
                            DataPack target = laboTask.target_;
                            TechnologyData technology = target.GetTechnology();
                            apdat_.DrawIcon(g, valueX, textY - 3, technology.icon_, false);
                            g.SetColor(30, 30, 30);
                            g.DrawString(technology.name_, (float)(valueX + 25), (float)textY);
                        }
                    }
                    if (floor_.modelId_ == 4)
                    {
                        g.DrawString("持ち物", (float)labelX, (float)textY, 2);
                        g.SetColor(30, 30, 30);
                        g.DrawString(string.Concat(new object[] { apdat_.GetStoreItemNum(), " / ", apdat_.GetStoreItemMax(), "個" }), (float)valueX, (float)textY);
                    }
                    // Models 6 and 7 show the growth stage in param_[0], from -1 to 3. The same
                    // value picks both the sprite frame and the text, and stages 0 and 1 share one
                    // text.
                    if ((floor_.modelId_ == 6) || (floor_.modelId_ == 7))
                    {
                        g.DrawString("果実", (float)labelX, (float)textY, 2);
                        if (floor_.param_[0] != -1)
                        {
                            int sebId = -1;
                            if (floor_.modelId_ == 6)
                            {
                                sebId = 0x2a;
                            }
                            if (floor_.modelId_ == 7)
                            {
                                sebId = 0x2d;
                            }
                            // The fruit sprite set is 0x2a for model 6 and 0x2d for model 7. The
                            // value text is pushed right by the sprite's bounding width plus 5, so
                            // it follows the icon.
                            int fruitWidth = apdat_.resHangar_.seb[sebId].GetBoundingRect(floor_.param_[0])[2];
                            apdat_.resHangar_.DrawSebAnchor(g, (float)valueX, (float)(textY + 6), sebId, floor_.param_[0], 0x21);
                            valueX += fruitWidth + 5;
                        }
                        g.SetColor(30, 30, 30);
                        if (floor_.param_[0] == -1)
                        {
                            g.DrawString("--------", (float)valueX, (float)textY);
                        }
                        else if (floor_.param_[0] == 0)
                        {
                            g.DrawString("未熟", (float)valueX, (float)textY);
                        }
                        else if (floor_.param_[0] == 1)
                        {
                            g.DrawString("未熟", (float)valueX, (float)textY);
                        }
                        else if (floor_.param_[0] == 2)
                        {
                            g.DrawString("完熟!!", (float)valueX, (float)textY);
                        }
                        else if (floor_.param_[0] == 3)
                        {
                            g.DrawString("熟しすぎ", (float)valueX, (float)textY);
                        }
                    }
                }
                // The floor's explanation is drawn 20 pixels above the window bottom, using the
                // floor data returned by GetData.
                lineY = rect[8] - 20;
                g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                g.DrawString2(floor_.GetData().explain_, (float)120f, (float)lineY, 2);
                boxHeaderY = GetBoxFooterY(rect[8]);
                // In the info window the footer is checked in order. A floor under construction
                // gets a speed-up command. Any floor with a non-null laboTask then takes the task
                // branch whatever its model. Only after that are models 1, 4, 6/7 and 0 checked.
                if (type_ == TYPE_FLOOR_INFO)
                {
                    if (floor_.state_ == 1)
                    {
                        g.SetColor(0, 0, 0);
                        int[] command = DrawCommand(g, "ﾒﾀﾞﾙを使ってｽﾋﾟｰﾄﾞｱｯﾌﾟ", TYPE_CARD_SELECT, boxHeaderY, 2, true, 10, true);
                        surface.GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3]);
                    }
                    else if (laboTask != null)
                    {
                        // An idle task shows the second LABOMENUTEXT column for the selected menu
                        // button, so select_ must index qlist1_. A busy task shows two commands
                        // instead.
                        if (laboTask.type_ == -1)
                        {
                            int menuIndex = qlist1_[select_][0];
                            if (menuIndex != -1)
                            {
                                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                                g.DrawString(LABOMENUTEXT[menuIndex][1], (float)120f, (float)boxHeaderY, 2);
                            }
                        }
                        else
                        {
                            // The footer is split into two halves. select2_ chooses which command
                            // is highlighted, and the touch ids are 0xc0000 | j; the second
                            // command is drawn in red.
                            for (int j = 0; j < 2; j++)
                            {
                                int[] area = apdat_.GetEvenlyDivisionArea(rect[9], rect[7], 0, j, 2);
                                int[] command = null;
                                if (j == 0)
                                {
                                    g.SetColor(0, 0, 0);
                                    command = DrawCommand(g, "<pic=medal>ｽﾋﾟｰﾄﾞｱｯﾌﾟ", area[2], boxHeaderY, 2, select2_ == j, 5, select2_ == j);
                                }
                                else
                                {
                                    g.SetColor(0xff, 0, 0);
                                    command = DrawCommand(g, "作業を中止する", area[2], boxHeaderY, 2, select2_ == j, 5, select2_ == j, Graphics.GetColorOfRGB(0xff, 0, 0));
                                }
                                surface.GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3], 0xc0000 | j);
                            }
                        }
                    }
                    else if (floor_.modelId_ == 1)
                    {
                        if (floor_.planes_[0] != null)
                        {
                            g.SetColor(0, 0, 0);
                            int[] command = DrawCommand(g, "機体の情報を見る", TYPE_CARD_SELECT, boxHeaderY, 2, true, 10, true);
                            surface.GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3]);
                        }
                        else
                        {
                            g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                            g.DrawString("この格納庫は空いてます", (float)120f, (float)boxHeaderY, 2);
                        }
                    }
                    else if (floor_.modelId_ == 4)
                    {
                        g.SetColor(0, 0, 0);
                        int[] command = DrawCommand(g, "持ち物を見る", TYPE_CARD_SELECT, boxHeaderY, 2, true, 10, true);
                        surface.GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3]);
                    }
                    else if ((floor_.modelId_ == 6) || (floor_.modelId_ == 7))
                    {
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        if (floor_.param_[0] == -1)
                        {
                            g.DrawString("時間経過で果実ができます", (float)120f, (float)boxHeaderY, 2);
                        }
                        else
                        {
                            g.DrawString("果実を選択すると収穫出来ます", (float)120f, (float)boxHeaderY, 2);
                        }
                    }
                    else if (floor_.modelId_ == 0)
                    {
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        // Model 0 shows one of two hints depending on the 0x1000000 flag checked
                        // by apdat_.Check. The first hint contains the name of resident character
                        // 15.
                        if (apdat_.Check(0x1000000L))
                        {
                            g.DrawString(apdat_.characters_[15].name_ + "に話し掛けて建設出来ます", 120f, (float)boxHeaderY, 2);
                        }
                        else
                        {
                            g.DrawString("ゲームを進めると建設出来ます", 120f, (float)boxHeaderY, 2);
                        }
                    }
                }
                else if (type_ == TYPE_FLOOR_BUILD)
                {
                    // The removal window always shows one red command in the footer, whatever the
                    // floor's state or model.
                    g.SetColor(0, 0, 0);
                    int[] command = DrawCommand(g, "部屋を撤去する", TYPE_CARD_SELECT, boxHeaderY, 2, true, 10, true, Graphics.GetColorOfRGB(0xff, 0, 0));
                    surface.GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3]);
                }
            }
            else if (type_ == TYPE_CREATE_FLOOR_SELECT)
            {
                // DrawWindow also gets page_ and list1_.Length for the paged layout. list1_ holds
                // indexes into apdat_.floorData_, and page_ selects the entry shown.
                int[] rect = DrawWindow(g, 0xda, TYPE_BUILD_FINISH, "どの部屋を建設しますか？", 8, 0x18, 0x15, 4, page_, list1_.Length);
                int contentX = rect[9] + 10;
                int boxHeaderY = GetBoxHeaderY(rect[6]);
                int textY;
                data.FloorData floorData = apdat_.floorData_[list1_[page_]];
                boxHeaderY = GetBoxHeaderY(rect[6]);
                g.SetColor(30, 30, 30);
                g.DrawString(floorData.name_, (float)120f, (float)boxHeaderY, 2);
                boxHeaderY = rect[6] + 5;
                int x = rect[9] + 10;
                int y = rect[6] + 10;
                int width = rect[10] - 20;
                int height = TYPE_NEW_FIELD;
                g.SetColor(0, 0, 0);
                g.DrawRect2((float)(x - 1), (float)(y - 1), (float)(width + 2), (float)(height + 2));
                // Floor data id 5 animates its preview, cycling four frames every 2 loop ticks;
                // other floor types show frame 0. The backdrop sprite 0x25 uses floor_.xi_ as its
                // frame and is drawn first, under the floor sprite.
                int frame = 0;
                if (floorData.id_ == 5)
                {
                    frame = (loopCounter_ / 2) % 4;
                }
                g.SetClip((float)x, (float)y, (float)width, (float)height);
                apdat_.resHangar_.DrawSeb(g, (float)(x + (width / 2)), (float)(y + height), 0x25, floor_.xi_);
                apdat_.resHangar_.DrawSeb(g, (float)(x + (width / 2)), (float)(y + height), floorData.seb_, frame);
                g.ClearClip();
                // Drawing a new entry also sets its read_ flag, so the entry is marked read as
                // soon as it is displayed.
                if (floorData.new_)
                {
                    floorData.read_ = true;
                    apdat_.DrawNew(g, x + 2, y + 2, 0, 1f);
                }
                // Unique floor types show haveNum_ near the top-right corner of the preview.
                if (floorData.IsUnique())
                {
                    apdat_.DrawNumImage(g, 35, "=", (long)floorData.haveNum_, string.Empty, (float)((x + width) - 5), (float)(y + 2), (float)2f, 4);
                }
                textY = (y + height) + 6;
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("工期", (float)115f, (float)textY, 4);
                // The build time comes from GetBuildTimeLength(0), and the cost turns red when
                // apdat_.CheckMoney rejects it. Both labels are anchored just left of x 115, with
                // their values starting at x 125.
                long buildTimeLength = floorData.GetBuildTimeLength(0);
                g.SetColor(30, 30, 30);
                g.DrawString(AppData.GetTimeText(buildTimeLength), (float)125f, (float)textY);
                textY += 14;
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("建設費", (float)115f, (float)textY, 4);
                long buildCost = floorData.GetBuildCost();
                g.SetColor(30, 30, 30);
                if (!apdat_.CheckMoney(buildCost))
                {
                    g.SetColor(0xff, 0, 0);
                }
                g.DrawString(YEN(buildCost), (float)125f, (float)textY);
                textY = rect[8] - 0x13;
                g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                g.DrawString2(floorData.explain_, (float)120f, (float)textY, 2);
                boxHeaderY = GetBoxFooterY(rect[8]);
                g.SetColor(0, 0, 0);
                // A unique type with haveNum_ of 0 or less only greys the button text. The command
                // and its touch box are still passed on as usual.
                if (floorData.IsUnique() && (floorData.haveNum_ <= 0))
                {
                    g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                }
                int[] command = DrawCommand(g, "次へ", TYPE_CARD_SELECT, boxHeaderY, 2, true, 10, true);
                surface.GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3]);
                apdat_.DrawResident(g, rect[9] + 15, boxHeaderY + 12, 2, (loopCounter_ / 11) % 2, apdat_.characters_[15]);
            }
            else if ((type_ == TYPE_CHOOSE_PARTS_SE) || (type_ == TYPE_CHOOSE_PARTS_ATTRIBUTE))
            {
                // The effect list counts qlist1_ entries and the attribute list counts list1_
                // entries. The window grows by 2 pixels per entry.
                string title = string.Empty;
                int count = 0;
                if (type_ == TYPE_CHOOSE_PARTS_SE)
                {
                    title = "パーツ特性の選択";
                    count = qlist1_.Length;
                }
                else if (type_ == TYPE_CHOOSE_PARTS_ATTRIBUTE)
                {
                    title = "兵器の属性選択";
                    count = list1_.Length;
                }
                int windowHeight = TYPE_USE_INVENTORY_SELECT;
                // Each entry beyond three adds 0x13 (19) pixels; windowHeight is not used afterwards,
                // since the window height grows by count * 2 instead.
                if (count > 3)
                {
                    windowHeight += 0x13 * (count - 3);
                }
                int[] rect = DrawWindow(g, 0xda, TYPE_PUPIL_SELECT_LIST + (count * 2), title, 8, 0x18, 0x15, 4);
                int rowX = rect[9] + 10;
                int y = GetBoxHeaderY(rect[6]);
                y = GetBoxHeaderY(rect[6]);
                // The header shows the part's category name on a filled band 38 by 14, then the
                // part's icon and name 44 pixels in. For the effect list, it also shows the first
                // special effect icon near the right edge when the part has any.
                data.PartsCategoryData category = parts_.GetCategory();
                int x = rect[9];
                int labelX = (x + 1) + 18;
                int labelY = y;
                g.SetColor(30, TYPE_AIRPLANE_BOOK, TYPE_LVUP_TECHNOLOGY_CONFIRM);
                g.FillRect((float)((labelX - 18) - 1), (float)(labelY - 1), (float)38f, (float)14f);
                g.SetColor(0xff, 0xff, 0xff);
                g.DrawString(category.name_, (float)labelX, (float)labelY, 2);
                x += 0x2c;
                apdat_.DrawIcon(g, x, y - 2, parts_, true, true, true, true, (Airplane)null);
                g.SetColor(0, 0, 0);
                g.DrawString(parts_.GetName(), (float)(x + 20), (float)y);
                if ((type_ == TYPE_CHOOSE_PARTS_SE) && (((Vector<object>)parts_.specialEffects_).Size() > 0))
                {
                    int[] effect = (int[])((Vector<object>)parts_.specialEffects_).FirstElement();
                    apdat_.DrawSpeicalEffectIcon(g, rect[7] - 0x1f, y - 2, effect[0], effect[1], effect[2] == 1);
                }
                y = rect[6] + 12;
                int lineHeight = 0x15;
                // Rows are 21 pixels apart, starting 12 pixels below the content top. The
                // highlight width runs from x to 10 pixels inside the right edge.
                for (int i = 0; i < count; i++)
                {
                    bool flag = select_ == i;
                    int indentX = rowX + 20;
                    if (type_ == TYPE_CHOOSE_PARTS_SE)
                    {
                        indentX = rowX + 0x23;
                    }
                    // Only the selected row uses the selection text colour; all other rows use
                    // dark grey.
                    int colorOfRGB = flag ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30);
                    if (flag)
                    {
                        // x is updated only for the selected row, so rows before it reuse the
                        // header x for their touch box, and rows after it reuse the selected row's
                        // x.
                        x = indentX;
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect((float)(x - 1), (float)(y - 2), (float)(((rect[7] - 10) - x) + 2), (float)0x10);
                    }
                    // Touch ids are 0x20000 | i. Because of how x is updated, the touch box width
                    // changes with the row's position relative to the selection.
                    surface.GameView.AddTouch(g, 3, x - 1, y - 2, ((rect[7] - 10) - x) + 2, 0x10, 0x20000 | i);
                    if (type_ == TYPE_CHOOSE_PARTS_ATTRIBUTE)
                    {
                        int attribute = list1_[i];
                        apdat_.DrawIcon(g, rowX, y - 2, parts_.GetData(), true, attribute, (Airplane)null);
                        g.SetColor(colorOfRGB);
                        g.DrawString(apdat_.attributeData_[attribute].name_, (float)(rowX + 20), (float)y);
                    }
                    else if (type_ == TYPE_CHOOSE_PARTS_SE)
                    {
                        // Each effect entry holds [0] the special effect id, [1] the value and [2]
                        // a flag that adds a percent sign when it is 1. For example, {id, 15, 1}
                        // is drawn as the effect name followed by +15%.
                        int[] effect = qlist1_[i];
                        SpecialEffectData effectData = apdat_.specialEffectData_[effect[0]];
                        apdat_.DrawSpeicalEffectIcon(g, rowX, y - 2, effect[0], effect[1], effect[2] == 1);
                        string valueText = string.Empty + effect[1];
                        if (effect[2] == 1)
                        {
                            valueText = valueText + "%";
                        }
                        g.SetColor(colorOfRGB);
                        g.DrawString(effectData.name_ + "+" + valueText, (float)(rowX + 0x23), (float)y);
                    }
                    if (flag)
                    {
                        apdat_.resCom_.seb[2].Draw(g, (float)(rowX - 10), (float)(y + 6), apdat_.resCom_.img);
                    }
                    y += lineHeight;
                }
                // A ruled line is drawn 24 pixels above the bottom, followed by the explanation of
                // the selected effect or attribute. select_ must index the list in use.
                y = rect[8] - 24;
                g.SetColor(AppData.COLOR_RULED_LINE);
                g.DrawLine((float)(rect[9] + 2), (float)y, (float)(rect[7] - 3), (float)y, 1f);
                y += 6;
                g.SetColor(30, 30, 30);
                if (type_ == TYPE_CHOOSE_PARTS_SE)
                {
                    int[] effect = qlist1_[select_];
                    SpecialEffectData effectData = apdat_.specialEffectData_[effect[0]];
                    g.DrawString2(effectData.explain_, (float)120f, (float)y, 2);
                }
                else
                {
                    AttributeData attributeData = apdat_.attributeData_[list1_[select_]];
                    g.DrawString2(attributeData.explain_, (float)120f, (float)y, 2);
                }
                y = GetBoxFooterY(rect[8]);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("タッチで" + ((type_ == TYPE_CHOOSE_PARTS_ATTRIBUTE) ? "属性" : "特性") + "を確定させます", (float)120f, (float)y, 2);
            }
            else if (type_ == TYPE_PAINT_COLOR)
            {
                // qlist1_ entries hold [0] a paint id, used both as a sprite frame and as an index
                // into AirplaneData.PAINTNAMES, and [1] its price.
                int[] rect = DrawWindow(g, 0xce, TYPE_DYMMY, "カラーの選択", 8, 0x18, 0x15, 4);
                int rowX = rect[9] + 10;
                int y = GetBoxHeaderY(rect[6]);
                y = GetBoxHeaderY(rect[6]);
                int boxX;
                int vehicleType = airplane_.GetPlaneType();
                apdat_.resCom_.DrawSeb(g, (float)rect[9], (float)(y - 1), TYPE_ADD_FLOOR, vehicleType);
                g.SetColor(30, 30, 30);
                g.DrawString(airplane_.GetName() + " へ", (float)(rect[9] + 20), (float)y);
                y = rect[6] + 10;
                int lineHeight = 20;
                // Unlike the parts list, each row's touch box always starts 20 pixels in, so every
                // row gets the same width. Rows are 20 pixels apart.
                for (int i = 0; i < qlist1_.Length; i++)
                {
                    bool flag = select_ == i;
                    int color = flag ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30);
                    if (flag)
                    {
                        boxX = rowX + 20;
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect((float)(boxX - 1), (float)(y - 2), (float)(((rect[7] - 10) - boxX) + 2), (float)0x10);
                    }
                    surface.GameView.AddTouch(g, 3, (rowX + 20) - 1, y - 2, ((rect[7] - 10) - (rowX + 20)) + 2, 0x10, 0x20000 | i);
                    int paint = qlist1_[i][0];
                    // The plane's current colour is drawn grey and shows no price. Other colours
                    // show a right-aligned price that turns red when apdat_.CheckMoney rejects it.
                    if (paint == airplane_.color_)
                    {
                        color = Graphics.GetColorOfRGB(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                    }
                    apdat_.resGame_.DrawSeb(g, (float)rowX, (float)(y - 1), TYPE_TOWN, paint);
                    g.SetColor(color);
                    g.DrawString(data.AirplaneData.PAINTNAMES[paint], (float)(rowX + 20), (float)y);
                    if (paint != airplane_.color_)
                    {
                        int price = qlist1_[i][1];
                        if (!apdat_.CheckMoney((long)price))
                        {
                            g.SetColor(0xff, 0, 0);
                        }
                        g.DrawString(YEN((long)price), (float)(rect[7] - 10), (float)y, 4);
                    }
                    if (flag)
                    {
                        apdat_.resCom_.seb[2].Draw(g, (float)(rowX - 10), (float)(y + 6), apdat_.resCom_.img);
                    }
                    y += lineHeight;
                }
                y = GetBoxFooterY(rect[8]);
                apdat_.DrawResident(g, rect[9] + 8, y + 0x10, 2, 0, apdat_.characters_[14]);
                int x = rect[9] + 20;
                apdat_.DrawSideFukidashi(g, x, y - 3, rect[7] - x);
                g.SetColor(30, 30, 30);
                g.DrawString("どのカラーリングにします？", (float)(x + 8), (float)y);
            }
            else if (type_ == TYPE_PAINT_EXEC)
            {
                // The paint window shows the plane view, with the chosen paint swatch (value1_)
                // beside it, and the painter in front.
                int[] rect = DrawWindow(g, TYPE_TECHNOLOGY_LVUP, TYPE_LOBBY, "ペイント", 8, 0x18, 8, 4);
                int contentX = rect[9] + 10;
                int boxHeaderY = GetBoxHeaderY(rect[6]);
                boxHeaderY = GetBoxHeaderY(rect[6]);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString(airplane_.GetName(), (float)120f, (float)boxHeaderY, 2);
                int x = rect[9] + 7;
                int y = rect[6] + 7;
                int width = (rect[10] - 14) - 1;
                int viewHeight = (rect[11] - 14) - 20;
                int baseY = (y + viewHeight) - 20;
                DrawAirplaneView(g, x, y, width, viewHeight, baseY, airplane_, TYPE_PAWN_SHOP);
                apdat_.resGame_.DrawSeb(g, (float)(((x + (width / 2)) + 0x1d) - 7), (float)((baseY + 8) - 14), TYPE_TOWN, value1_);
                // In mode 0, and during the first 10 frames of mode 1, sprite 50 cycles four
                // frames every 3 loop ticks after a 2-tick hold. After that, resident character 14
                // is drawn in its place, toggling every 11 frames.
                if ((mode_ == 0) || ((mode_ == 1) && (frame_ < 10)))
                {
                    int spriteX = (x + (width / 2)) + 20;
                    int spriteY = baseY + 10;
                    apdat_.resGame_.DrawSeb(g, (float)spriteX, (float)spriteY, 50, (AppData.ClampMin(loopCounter_ - 2, 0) / 3) % 4);
                }
                else
                {
                    int residentX = (x + (width / 2)) + 20;
                    int residentY = baseY + 10;
                    apdat_.DrawResident(g, residentX, residentY, 0, (frame_ / 11) % 2, apdat_.characters_[14]);
                }
                if (mode_ == 1)
                {
                    // Mode 1 plays the effect at half speed over the plane and stops drawing it
                    // after its last frame.
                    int effectFrame = frame_ / 2;
                    if (effectFrame < apdat_.resEffect_.seb[TYPE_BELL_FIELD].GetMaxFrame())
                    {
                        apdat_.resEffect_.DrawSeb(g, (float)(x + (width / 2)), (float)(baseY - 10), TYPE_BELL_FIELD, effectFrame);
                    }
                }
                boxHeaderY = rect[8] - 0x13;
                if (mode_ == 2)
                {
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("ペイントが完了しました", (float)120f, (float)boxHeaderY, 2);
                }
                else if (mode_ == 0)
                {
                    int i;
                    // Mode 0 shows a text centred on TYPE_CARD_SELECT, followed by 0 to 3 dots
                    // that change every 4 loop ticks. For example, loopCounter_ 13 gives 13 / 4 =
                    // 3 and 3 % 4 = 3 dots. Mode 2 shows the finish text instead.
                    string text = "通信中";
                    int textWidth = g.GetFont().StringWidth(text);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString(text, (float)(TYPE_CARD_SELECT - (textWidth / 2)), (float)boxHeaderY);
                    text = string.Empty;
                    int dotCount = (loopCounter_ / 4) % 4;
                    for (i = 0; i < dotCount; i++)
                    {
                        text = text + ".";
                    }
                    g.DrawString(text, (float)(TYPE_CARD_SELECT + (textWidth / 2)), (float)boxHeaderY);
                }
                surface.GameView.AddTouch(2);
            }
            else if (type_ == TYPE_PUPIL_MANAGER)
            {
                int num = TYPE_BUILD_FINISH;
                int[] rect = DrawWindow(g, 0xda, num, "弟子の管理", 8, 8, 0x15, 4);
                int contentX = rect[9] + 10;
                int boxHeaderY = GetBoxHeaderY(rect[6]);
                boxHeaderY = GetBoxHeaderY(rect[6]);
                g.SetColor(30, 30, 30);
                boxHeaderY = rect[6] + 5;
                int viewX = rect[9] + 8;
                int viewY = rect[6] + 8;
                int viewWidth = rect[10] - 0x10;
                int viewHeight = 40;
                // The view is 40 pixels tall, and the figures stand 5 pixels above its bottom
                // edge. The resident in chara_ is drawn at the left of the view.
                int baseY = (viewY + viewHeight) - 5;
                g.SetColor(TYPE_REPAIR_FINISH, 0x13, 0x15);
                g.DrawRect2((float)(viewX - 1), (float)(viewY - 1), (float)(viewWidth + 2), (float)(viewHeight + 2));
                g.SetClip((float)viewX, (float)viewY, (float)viewWidth, (float)viewHeight);
                apdat_.resGame_.DrawSeb(g, (float)viewX, (float)viewY, TYPE_IMPROVE_FINISH);
                g.ClearClip();
                apdat_.DrawResident(g, viewX + 30, baseY, 2, (loopCounter_ / 11) % 2, chara_);
                // Three pupil slots are drawn 30 pixels apart from x TYPE_CARD_SELECT. Empty
                // slots, past the end of pupilList_, get a placeholder sprite. The pupil whose id
                // equals save_.ints[TYPE_TOWN] gets an animated marker under its feet.
                for (int i = 0; i < 3; i++)
                {
                    int x = TYPE_CARD_SELECT + (i * 30);
                    data.Character character = (i < ((Vector<object>)apdat_.pupilList_).Size()) ? ((data.Character)((Vector<object>)apdat_.pupilList_).ElementAt(i)) : null;
                    if (character == null)
                    {
                        apdat_.resGame_.DrawSeb(g, (float)x, (float)baseY, TYPE_SKILL_SELECT);
                    }
                    else
                    {
                        apdat_.DrawHuman(g, x, baseY, 3, apdat_.GetBodyFrame(3, loopCounter_), character.id_, 0, 0, -1);
                    }
                    if ((character != null) && (character.id_ == (int)apdat_.save_.ints[TYPE_TOWN]))
                    {
                        apdat_.resGame_.DrawSeb(g, (float)x, (float)(baseY + 5), TYPE_SKILL_CHARA, (loopCounter_ / 2) % apdat_.resGame_.seb[TYPE_SKILL_CHARA].GetMaxFrame());
                    }
                }
                int y = (viewY + viewHeight) + 5;
                int height = 0x13;
                g.SetColor(AppData.COLOR_LINE);
                g.DrawRect2((float)(viewX - 1), (float)y, (float)(viewWidth + 2), (float)((height * 3) + 1));
                // The table below has three rows of 19 pixels, with ruled lines between them. The
                // row of the pupil matching save_.ints[TYPE_TOWN] gets a filled background. Empty
                // rows show a grey dashed name.
                for (int j = 0; j < 3; j++)
                {
                    data.Character character = (j < ((Vector<object>)apdat_.pupilList_).Size()) ? ((data.Character)((Vector<object>)apdat_.pupilList_).ElementAt(j)) : null;
                    if (j != 0)
                    {
                        g.SetColor(AppData.COLOR_RULED_LINE);
                        g.DrawLine((float)(viewX + 1), (float)y, (float)((viewX + viewWidth) - 2), (float)y, 1f);
                    }
                    bool flag = false;
                    if ((character != null) && (character.id_ == (int)apdat_.save_.ints[TYPE_TOWN]))
                    {
                        flag = true;
                    }
                    int textX = viewX + 5;
                    int textY = y + 4;
                    if (flag)
                    {
                        g.SetColor(TYPE_PAWN_SHOP, 0xff, 200);
                        g.FillRect((float)(viewX + 1), (float)(textY - 2), (float)(viewWidth - 2), (float)0x10);
                    }
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("No." + (j + 1), (float)textX, (float)textY);
                    textX += 0x22;
                    if (character != null)
                    {
                        apdat_.DrawHuman(g, textX - 1, textY + 13, 1, 0, character.id_, 0, 0, -1);
                        g.SetColor(30, 30, 30);
                        g.DrawString(character.name_, (float)(textX + 10), (float)textY);
                        apdat_.resCom_.DrawSebAnchor(g, (float)((viewX + viewWidth) - 30), (float)(textY + 4), 10, 0, 4);
                        if (character != null)
                        {
                            // The level is drawn as a number image, right-aligned 5 pixels inside
                            // the table edge, after a small sprite placed 30 pixels from that
                            // edge.
                            apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, (long)character.level_, (float)((viewX + viewWidth) - 5), (float)textY, 0, 4);
                        }
                    }
                    else
                    {
                        g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                        g.DrawString("----------", (float)(textX + 10), (float)textY);
                    }
                    y += height;
                }
                int buttonY = rect[8] - 0x16;
                int cursorX = 0x7fffffff;
                int cursorY = 0x7fffffff;
                // The command buttons are boxes TYPE_ANALYZE pixels wide, centred in equal parts
                // of the width. They use touch ids 0x20000 | k and the same cursor sentinel as the
                // grids above.
                for (int k = 0; k < qlist1_.Length; k++)
                {
                    int[] area = apdat_.GetEvenlyDivisionArea(rect[9] + 5, rect[7] - 5, 0, k, qlist1_.Length);
                    int boxY = buttonY - 4;
                    int boxHeight = height + 1;
                    int boxWidth = TYPE_ANALYZE;
                    bool selected = select_ == k;
                    if (selected)
                    {
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect((float)(area[2] - (boxWidth / 2)), (float)(boxY + 1), (float)boxWidth, (float)(boxHeight - 2));
                        cursorX = (area[2] - (boxWidth / 2)) - 6;
                        cursorY = buttonY + 6;
                    }
                    surface.GameView.AddTouch(g, 3, area[2] - (boxWidth / 2), boxY + 1, boxWidth, boxHeight - 2, 0x20000 | k);
                    g.SetColor(30, 30, 30);
                    // A qlist1_ entry with 0 in [1] is drawn grey even when selected, matching the
                    // labo menu rule.
                    if (qlist1_[k][1] == 0)
                    {
                        g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                    }
                    else if (selected)
                    {
                        g.SetColor(AppData.COLOR_SELECT_TEXT);
                    }
                    g.DrawString(LABOMENUTEXT[qlist1_[k][0]][0], (float)area[2], (float)buttonY, 2);
                }
                if (cursorX != 0x7fffffff)
                {
                    apdat_.resCom_.DrawSeb(g, (float)cursorX, (float)cursorY, 2);
                }
                y = rect[8] - 0x12;
                boxHeaderY = GetBoxFooterY(rect[8]);
                // The footer shows the second LABOMENUTEXT column of the selected button, and
                // nothing when its entry is -1.
                int menuIndex = qlist1_[select_][0];
                if (menuIndex != -1)
                {
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString(LABOMENUTEXT[menuIndex][1], (float)120f, (float)boxHeaderY, 2);
                }
            }
            else
            {
                // Every type_ not handled above is drawn by _draw5a.
                _draw5a(g);
            }
        }
    }
}
