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
        /// Draws one sub-window for the current type_ and falls through to _draw5a for any type not
        /// handled here. Each branch lays out from the rectangle array DrawWindow returns; indices
        /// 6 and 8 are used as header and footer baselines, 7 and 9 as right and left edges, 10 and
        /// 11 as inner width and height.
        /// </summary>
        private void _draw5(Graphics g)
        {
            if (type_ == TYPE_FLOOR_EDIT)
            {
                int num = TYPE_BUILD_FINISH;
                // The window shrinks by 0x1d (29) pixels for each row short of four, so a base
                // with 2 floor rows is TYPE_BUILD_FINISH - 58 tall; with more than four rows the
                // height stays fixed and a scroll bar is drawn instead.
                if (floorTable_.Length <= 4)
                {
                    num -= (4 - floorTable_.Length) * 0x1d;
                }
                int[] numArray = DrawWindow(g, 0xda, num, "基地の改造", 8, 0x18, 0x15, 4);
                int x = numArray[9] + 10;
                int boxHeaderY = GetBoxHeaderY(numArray[6]);
                Hangar hangar = apdat_.hangar_;
                boxHeaderY = GetBoxHeaderY(numArray[6]);
                if (mode_ == 0)
                {
                    apdat_.DrawResident(g, numArray[9] + 8, boxHeaderY + 0x10, 1, 1, apdat_.characters_[15]);
                    int num2 = numArray[9] + 20;
                    apdat_.DrawSideFukidashi(g, num2, boxHeaderY - 3, numArray[7] - num2);
                    g.SetColor(30, 30, 30);
                    g.DrawString("どの部屋を工事しましょう？", (float)(num2 + 8), (float)boxHeaderY);
                }
                // The scroll bar and row touches only exist in mode_ 0; the animation modes freeze
                // the list at the current scrollValue_.
                if ((floorTable_.Length > 4) && (mode_ == 0))
                {
                    DrawScroll(g, numArray, floorTable_.Length, 4, 0, 0x20000);
                }
                int num3 = TYPE_FIGHTER_STATUS;
                int num4 = 0x1b;
                int num5 = num4 + 2;
                // 0x7fffffff marks "no cursor yet"; the cursor sprite is drawn after the loop only
                // if a selected cell set real coordinates.
                int num6 = 0x7fffffff;
                int num7 = 0x7fffffff;
                // Stays null unless a cell matching floor_ is visible while mode_ is not 0; the
                // mode_ 1 to 4 animations below index it without a check, so floor_ must sit in a
                // visible row then.
                int[] numArray2 = null;
                // Scale for the room sprites drawn in the animation modes; 50 means half size.
                int percent = 50;
                boxHeaderY = numArray[6] + 6;
                int num9 = scrollValue_;
                int num10 = 0;
                // Walks at most four rows starting at scrollValue_, stopping early at the end of
                // floorTable_; num10 counts rows drawn, for the vertical offset.
                while (num9 < (scrollValue_ + 4))
                {
                    if (num9 >= floorTable_.Length)
                    {
                        break;
                    }
                    for (int i = 0; i < floorTable_[num9].Length; i++)
                    {
                        HangarFloor hangarFloor = floorTable_[num9][i];
                        // Each row is split into two equal columns, i being the column; a row
                        // holding more than two floors would lay the extra ones outside the
                        // window.
                        int[] numArray3 = apdat_.GetEvenlyDivisionArea(numArray[9] + 6, numArray[7] - 6, 2, i, 2);
                        int num13 = numArray3[0];
                        // Rows are num4 + 2 = 29 pixels apart: 27 of cell plus a 2 pixel gap.
                        int num14 = boxHeaderY + (num10 * num5);
                        int num15 = numArray3[1] - numArray3[0];
                        int height = num4;
                        bool flag = false;
                        if (((mode_ == 0) && (select_ == num9)) && (select2_ == i))
                        {
                            g.SetColor(AppData.COLOR_SELECT_BG);
                            g.FillRect((float)(num13 - 1), (float)(num14 - 1), (float)(num15 + 2), (float)(height + 2));
                            num6 = num13 - 5;
                            num7 = num14 + (height / 2);
                            flag = true;
                        }
                        if (mode_ == 0)
                        {
                            // Touch id packs the row and column into the low bits via BitUtil.Join
                            // with 0x100000 as the flag; both are cast to sbyte, so row and column
                            // must stay below 128.
                            surface.GameView.AddTouch(g, 12, num13 - 1, num14 - 1, num15 + 2, height + 2, 0x100000 | BitUtil.Join((sbyte)num9, (sbyte)i), TouchOption.Create().Margin(0, 0, 0, 0));
                        }
                        if (hangarFloor != null)
                        {
                            if ((mode_ != 0) && (floor_ == hangarFloor))
                            {
                                numArray2 = new int[] { num13, num14, num15, height };
                            }
                            int num18 = num13 + (num15 / 2);
                            int num19 = (num14 + height) + 2;
                            // Clip to the cell so the image, work info and labels cannot bleed
                            // into the next cell; ClearClip below must run before the border is
                            // drawn.
                            g.SetClip((float)num13, (float)num14, (float)num15, (float)height);
                            string msg = null;
                            // floorEditImage_ is indexed by visible row, not absolute row, so it
                            // must be rebuilt whenever scrollValue_ changes.
                            int index = num9 - scrollValue_;
                            if (floorEditImage_[index][i] != null)
                            {
                                // Source size is twice the cell constants, so the stored image is
                                // drawn at half scale.
                                g.DrawScaledImage(floorEditImage_[index][i], (float)num13, (float)num14, (float)num15, (float)height, 0, 0, num3 * 2, num4 * 2);
                            }
                            // modelId_ -1 is the empty expansion slot, labelled for adding a room;
                            // modelId_ 0 is labelled for building.
                            if (hangarFloor.modelId_ == -1)
                            {
                                msg = "増築";
                            }
                            else if (hangarFloor.state_ == 1)
                            {
                                apdat_.DrawWorkInfo(g, (num13 + (num15 / 2)) - 10, (num14 + height) - 8, hangarFloor, TYPE_SALVAGE);
                            }
                            else
                            {
                                if ((hangarFloor.modelId_ == 3) && (hangarFloor.laboTask_.type_ != -1))
                                {
                                    apdat_.DrawWorkInfo(g, num13 + (num15 / 2), (num14 + height) - 3, hangarFloor, TYPE_SALVAGE);
                                }
                                if ((hangarFloor.modelId_ == 2) && (hangarFloor.laboTask_.type_ != -1))
                                {
                                    apdat_.DrawWorkInfo(g, num13 + (num15 / 2), (num14 + height) - 3, hangarFloor, TYPE_SALVAGE);
                                }
                                if (hangarFloor.modelId_ == 0)
                                {
                                    msg = "建設";
                                }
                            }
                            if ((msg != null) && (mode_ == 0))
                            {
                                int leftTop = (num14 + (height / 2)) - 6;
                                // Translucent black or highlight band behind the label so it reads
                                // over the room image.
                                g.SetRenderMode(1, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                                if (flag)
                                {
                                    g.SetColor(AppData.COLOR_SELECT_BG);
                                }
                                else
                                {
                                    g.SetColor(0, 0, 0);
                                }
                                g.FillRect((float)(num13 + 1), (float)(leftTop - 1), (float)(num15 - 2), (float)14f);
                                g.SetRenderMode();
                                int num22 = g.GetFont().StringWidth(msg);
                                // The expansion label reserves 20 extra pixels for the resident
                                // sprite drawn to its left, keeping the pair centred.
                                if (hangarFloor.modelId_ == -1)
                                {
                                    num22 += 20;
                                }
                                int num23 = (num13 + (num15 / 2)) - (num22 / 2);
                                if (hangarFloor.modelId_ == -1)
                                {
                                    apdat_.DrawResident(g, num23 + 10, leftTop + 12, 1, 0, apdat_.characters_[15]);
                                    num23 += 20;
                                }
                                if (flag)
                                {
                                    g.SetColor(AppData.COLOR_SELECT_TEXT);
                                }
                                else
                                {
                                    g.SetColor(0xff, 0xff, 0xff);
                                }
                                g.DrawString(msg, (float)num23, (float)leftTop);
                                // A gift icon is overlaid on the expansion slot whenever the
                                // TYPE_GIFT item is in stock.
                                if ((hangarFloor.modelId_ == -1) && (apdat_.itemData_[TYPE_GIFT].GetStock() > 0L))
                                {
                                    apdat_.DrawIcon(g, num13 + 8, leftTop - 1, apdat_.itemData_[TYPE_GIFT], false);
                                }
                            }
                            g.ClearClip();
                            g.SetColor(0, 0, 0);
                            g.DrawRect2((float)num13, (float)num14, (float)num15, (float)height);
                        }
                    }
                    num9++;
                    num10++;
                }
                // mode_ 1 plays a timed sequence: a still sprite for frames 0 to 4, then an
                // animation clamped to its last frame, an effect from frame 35 advancing every
                // second frame, and a speech balloon from frame 35.
                if (mode_ == 1)
                {
                    int[] numArray4 = numArray2;
                    int num24 = (numArray4[0] + (numArray4[2] / 2)) + 0x11;
                    int num25 = (numArray4[1] + numArray4[3]) - 5;
                    if (frame_ < 5)
                    {
                        apdat_.resGame_.DrawSeb(g, (float)num24, (float)num25, TYPE_DYMMY2, 0);
                    }
                    else
                    {
                        int num26 = frame_ - 5;
                        apdat_.resGame_.DrawSeb(g, (float)num24, (float)num25, TYPE_CHARA_JOB, AppData.ClampMax(num26, apdat_.resGame_.seb[TYPE_CHARA_JOB].GetMaxFrame() - 1));
                        // The effect starts 30 frames after the animation starts (frame_ 35) and
                        // runs at half speed, so frame_ 35 to 36 show effect frame 0.
                        int num27 = num26 - 30;
                        if (0 <= num27)
                        {
                            num27 /= 2;
                            if (num27 < apdat_.resEffect_.seb[TYPE_BELL_FIELD].GetMaxFrame())
                            {
                                apdat_.resEffect_.DrawSeb(g, (float)(numArray4[0] + (numArray4[2] / 2)), (float)((numArray4[1] + numArray4[3]) - 7), TYPE_BELL_FIELD, num27);
                            }
                        }
                        if (frame_ >= 0x23)
                        {
                            apdat_.DrawFukidashi(g, (float)num24, (float)(num25 - 30), AppData.FUKIDASHI_KANRYOU, frame_ - 0x23);
                        }
                    }
                    // Registers the full-screen touch used to advance or dismiss while an
                    // animation mode runs.
                    surface.GameView.AddTouch(2);
                }
                // mode_ 4 reveals the room from the bottom up: the clip height eases from 0 to the
                // cell height minus 2 over 8 frames.
                if (mode_ == 4)
                {
                    int[] numArray5 = numArray2;
                    int num28 = numArray5[0] + (numArray5[2] / 2);
                    int num29 = numArray5[1] + numArray5[3] + 2;
                    // This first clip is replaced two lines down before anything is drawn.
                    g.SetClip((float)(numArray5[0] + 1), (float)(numArray5[1] + 1), (float)(numArray5[2] - 2), (float)(numArray5[3] - 2));
                    int bottom = numArray5[3] - 2;
                    int num31 = Graph.Easing(0, bottom, 8, frame_, TYPE_LVUP_TECHNOLOGY_CONFIRM);
                    g.SetClip((float)(numArray5[0] + 1), (float)((numArray5[1] + 1) + (bottom - num31)), (float)(numArray5[2] - 2), (float)num31);
                    Matrix matrix = new Matrix();
                    matrix.SetScale(((float)percent) / 100f, ((float)percent) / 100f, 0f, 0f);
                    g.PushMatrix(matrix);
                    apdat_.resHangar_.DrawSeb(g, (float)num28, (float)(num29 - 1), TYPE_EQUIP_SKILL, 0);
                    g.PopMatrix();
                    g.ClearClip();
                    // The balloon shows for frames 7 to 27; during its first 16 frames it bobs by
                    // one pixel every 4 frames.
                    if ((7 <= frame_) && (frame_ <= 0x1b))
                    {
                        int num32 = frame_ - 7;
                        int y = num29 - 25;
                        if (num32 < 0x10)
                        {
                            y -= (num32 / 4) % 2;
                        }
                        apdat_.DrawFukidashi(g, (float)num28, (float)y, AppData.FUKIDASHI_GANBARUZO, frame_ - 10);
                    }
                    surface.GameView.AddTouch(2);
                }
                // mode_ 2 slides the sprite in from 20 pixels right over 10 frames, holds for 5,
                // then plays an animation for 30 frames clamped to its last frame.
                if (mode_ == 2)
                {
                    int[] numArray6 = numArray2;
                    int num34 = (numArray6[0] + (numArray6[2] / 2)) + 0x11;
                    int num35 = (numArray6[1] + numArray6[3]) - 5;
                    if (frame_ < 10)
                    {
                        apdat_.resGame_.DrawSeb(g, (float)(num34 + Graph.Easing(20, 0, 10, frame_, 0)), (float)num35, TYPE_DYMMY2, (frame_ / 4) % 4);
                    }
                    else if (frame_ < 15)
                    {
                        apdat_.resGame_.DrawSeb(g, (float)num34, (float)num35, TYPE_DYMMY2, 0);
                    }
                    else
                    {
                        int num36 = frame_ - 15;
                        if (num36 < 30)
                        {
                            int num37 = AppData.ClampMax(num36, apdat_.resGame_.seb[TYPE_EQUIP_SKILL].GetMaxFrame() - 1);
                            apdat_.resGame_.DrawSeb(g, (float)num34, (float)num35, TYPE_EQUIP_SKILL, num37);
                        }
                    }
                    surface.GameView.AddTouch(2);
                }
                // mode_ 3 uses list5_ as animation state: [0] the phase, [1] the balloon frame,
                // [2] a vertical offset and [3] a sprite frame.
                if (mode_ == 3)
                {
                    int[] numArray7 = numArray2;
                    // Height of the repeated sprite, used as the step when tiling it upward to the
                    // top of the cell.
                    int num38 = apdat_.resGame_.seb[TYPE_RANKUP].GetBoundingRect(1)[3];
                    int num39 = numArray7[0] + (numArray7[2] / 2);
                    int num40 = (numArray7[1] + numArray7[3]) + list5_[2];
                    int num41 = num39;
                    int num42 = num40 - 15;
                    g.SetClip((float)(numArray7[0] + 1), (float)(numArray7[1] + 1), (float)(numArray7[2] - 2), (float)(numArray7[3] - 2));
                    // Phase 0 draws only the tiled column and one sprite; other phases also draw
                    // the first room of floorData_ at half scale beneath it.
                    if (list5_[0] == 0)
                    {
                        for (int num43 = num42; num43 >= numArray7[1]; num43 -= num38)
                        {
                            apdat_.resGame_.DrawSeb(g, (float)num41, (float)num43, TYPE_RANKUP, 1);
                        }
                        apdat_.resGame_.DrawSeb(g, (float)num41, (float)num42, TYPE_EMPLOY);
                        g.ClearClip();
                    }
                    else
                    {
                        data.FloorData floorData = apdat_.floorData_[0];
                        // Sets the same clip as before the branch; it is already in effect here.
                        g.SetClip((float)(numArray7[0] + 1), (float)(numArray7[1] + 1), (float)(numArray7[2] - 2), (float)(numArray7[3] - 2));
                        int seb_ = floorData.seb_;
                        Matrix matrix2 = new Matrix();
                        matrix2.SetScale(((float)percent) / 100f, ((float)percent) / 100f, 0f, 0f);
                        g.PushMatrix(matrix2);
                        apdat_.resHangar_.DrawSeb(g, (float)num39, (float)(num40 + 1), seb_, 0);
                        g.PopMatrix();
                        apdat_.resGame_.DrawSeb(g, (float)num41, (float)num42, TYPE_TRAINING, list5_[3]);
                        for (int num45 = num42; num45 >= numArray7[1]; num45 -= num38)
                        {
                            int[] numArray8 = apdat_.resGame_.seb[TYPE_RANKUP].GetSprite(1, 0);
                            // Only tiles whose sprite box overlaps the cell vertically are drawn;
                            // the checks use the sprite's offset [7] and height [5].
                            if ((num45 + numArray8[7]) <= (numArray7[1] + numArray7[3]))
                            {
                                if ((num45 + numArray8[7]) + numArray8[5] >= numArray7[1])
                                {
                                    apdat_.resGame_.DrawSeb(g, (float)num41, (float)num45, TYPE_RANKUP, 1);
                                }
                            }
                        }
                        apdat_.resGame_.DrawSeb(g, (float)num41, (float)num42, TYPE_RANKUP, 0);
                        g.ClearClip();
                    }
                    // The completion balloon only appears in phase 3.
                    if (list5_[0] == 3)
                    {
                        apdat_.DrawFukidashi(g, (float)(num41 + 14), (float)(num42 - 12), AppData.FUKIDASHI_KANRYOU, list5_[1]);
                    }
                    surface.GameView.AddTouch(2);
                }
                if (num6 != 0x7fffffff)
                {
                    // Drawn after all cells so the cursor stays on top of neighbouring cells.
                    apdat_.resCom_.DrawSeb(g, (float)num6, (float)num7, 2);
                }
                boxHeaderY = GetBoxFooterY(numArray[8]);
                if (mode_ == 0)
                {
                    // Assumes select_ and select2_ point at an existing, non-null floor while
                    // mode_ is 0.
                    HangarFloor floor = floorTable_[select_][select2_];
                    if (floor.modelId_ == -1)
                    {
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        g.DrawString("部屋を増やします", (float)numArray[9], (float)boxHeaderY);
                        // When gifts are in stock the footer shows the gift count instead of a
                        // cost.
                        if (apdat_.itemData_[TYPE_GIFT].GetStock() > 0L)
                        {
                            apdat_.DrawIcon(g, numArray[7] - 40, boxHeaderY - 1, apdat_.itemData_[TYPE_GIFT], false);
                            g.DrawString(apdat_.itemData_[TYPE_GIFT].GetStock() + "枚", (float)numArray[7], (float)boxHeaderY, 4);
                        }
                        else
                        {
                            long expandCost = hangar.GetExpandCost();
                            string str = YEN(expandCost);
                            int num47 = g.GetFont().StringWidth(str);
                            apdat_.resCom_.DrawSebAnchor(g, (float)((numArray[7] - num47) - 6), (float)(boxHeaderY - 1), TYPE_PAWN_SHOP, 0, 4);
                            g.SetColor(30, 30, 30);
                            // Cost is drawn red when the player cannot afford it; the check does
                            // not block the touch.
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
                // Info and removal share one layout; only the title and footer command differ.
                string str2 = string.Empty;
                if (type_ == TYPE_FLOOR_INFO)
                {
                    str2 = "部屋の情報";
                }
                if (type_ == TYPE_FLOOR_BUILD)
                {
                    str2 = "部屋の撤去";
                }
                int[] numArray9 = DrawWindow(g, 0xda, TYPE_BUILD_FINISH, str2, 8, 0x18, 0x15, 4);
                int num48 = numArray9[9] + 10;
                int num49 = GetBoxHeaderY(numArray9[6]);
                num49 = GetBoxHeaderY(numArray9[6]);
                g.SetColor(30, 30, 30);
                g.DrawString(floor_.GetName(), (float)120f, (float)num49, 2);
                num49 = numArray9[6] + 5;
                int num50 = numArray9[9] + 10;
                int num51 = numArray9[6] + 10;
                int num52 = numArray9[10] - 20;
                // Model 5 in state 0 gets a view 0x11 (17) pixels taller, and that branch skips
                // the status row further down.
                int num53 = TYPE_ARMS_SELECT;
                if ((floor_.state_ == 0) && (floor_.modelId_ == 5))
                {
                    num53 += 0x11;
                }
                DataPack characterDataPack = null;
                // A hangar room with a plane is drawn with that plane's data so the view shows the
                // aircraft.
                if (((floor_.state_ == 0) && (floor_.modelId_ == 1)) && (floor_.planes_[0] != null))
                {
                    characterDataPack = new DataPack(floor_.planes_[0]);
                }
                int[] numArray10 = null;
                if (characterDataPack != null)
                {
                    numArray10 = DrawFloorView(g, num50, num51, num52, num53, floor_, characterDataPack);
                }
                else
                {
                    numArray10 = DrawFloorView(g, num50, num51, num52, num53, floor_);
                }
                g.SetClip((float)num50, (float)num51, (float)num52, (float)num53);
                // Default worker position; models 2 and 3 replace it with an offset for their
                // current task, lifted by the offset's third value.
                int num54 = numArray10[0] + 0x2d;
                int num55 = numArray10[1] - 2;
                if (floor_.state_ != 1)
                {
                    if (floor_.modelId_ == 2)
                    {
                        int[] numArray11 = floor_.GetWorkerOffset(floor_.laboTask_.type_);
                        num54 = numArray10[0] + numArray11[0];
                        num55 = (numArray10[1] + numArray11[1]) - numArray11[2];
                        // An idle worker in info mode also gets a centred balloon asking what to
                        // do; the balloon width is the text width plus 8.
                        if (floor_.laboTask_.type_ == -1)
                        {
                            if (type_ == TYPE_FLOOR_INFO)
                            {
                                // Unlike the removal view, info mode draws the idle sprite at the
                                // view's left edge, not at the worker offset.
                                apdat_.resHangar_.DrawSeb(g, (float)numArray10[0], (float)num55, 10, (loopCounter_ / 10) % 2);
                                string msg = "何をしますか？";
                                int num56 = g.GetFont().StringWidth(msg) + 8;
                                apdat_.DrawVariableFukidashi(g, num54, num55 - 0x1c, num50 + ((num52 - num56) / 2), (num50 + num52) - ((num52 - num56) / 2), msg);
                            }
                            else
                            {
                                apdat_.resHangar_.DrawSeb(g, (float)num54, (float)num55, 10, (loopCounter_ / 10) % 2);
                            }
                        }
                        else
                        {
                            apdat_.resHangar_.DrawSeb(g, (float)num54, (float)num55, 12, (loopCounter_ / 10) % 2);
                            apdat_.DrawFukidashi(g, (float)num54, (float)(num55 - 0x20), AppData.FUKIDASHI_WORKING, 0);
                        }
                    }
                    else if (floor_.modelId_ == 3)
                    {
                        int[] numArray12 = floor_.GetWorkerOffset(floor_.laboTask_.type_);
                        num54 = numArray10[0] + numArray12[0];
                        num55 = (numArray10[1] + numArray12[1]) - numArray12[2];
                        if (floor_.laboTask_.type_ == -1)
                        {
                            if (type_ == TYPE_FLOOR_INFO)
                            {
                                apdat_.DrawResident(g, num54, num55, 0, (loopCounter_ / 10) % 2, apdat_.characters_[7]);
                                string str4 = "何をするのじゃ？";
                                int num57 = g.GetFont().StringWidth(str4) + 8;
                                apdat_.DrawVariableFukidashi(g, num54, num55 - 0x1c, num50 + ((num52 - num57) / 2), (num50 + num52) - ((num52 - num57) / 2), str4);
                            }
                            else
                            {
                                apdat_.DrawResident(g, num54, num55, 0, (loopCounter_ / 10) % 2, apdat_.characters_[7]);
                            }
                        }
                    }
                }
                g.ClearClip();
                // Status row sits 10 pixels below the view, 20 pixels tall; text is vertically
                // centred 6 pixels above its middle.
                int num58 = (num51 + num53) + 10;
                int num59 = num50;
                int num60 = num58;
                int num61 = num52;
                int height = 20;
                int num63 = (num60 + (height / 2)) - 6;
                LaboTask laboTask = floor_.laboTask_;
                // Under construction: a label column 0x24 + 10 (46) pixels wide, then the time
                // left, computed as build length minus time elapsed since the build began.
                if (floor_.state_ == 1)
                {
                    int num64 = (num50 + 0x24) + 10;
                    int num65 = num50 + ((num64 - num50) / 2);
                    int num66 = num64 + 4;
                    g.SetColor(AppData.COLOR_LINE);
                    g.DrawRect2((float)num50, (float)num60, (float)num61, (float)height);
                    g.DrawLine((float)num64, (float)num60, (float)num64, (float)((num60 + height) - 1), 1f);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("建築中", (float)num65, (float)num63, 2);
                    g.SetColor(30, 30, 30);
                    g.DrawString(AppData.GetTimeText(floor_.buildTimeLength_ - (AppData.GetTimeMillis() - floor_.buildTimeBegin_)), (float)num66, (float)num63);
                }
                else if (((laboTask != null) && (laboTask.type_ == -1)) && (type_ == TYPE_FLOOR_INFO))
                {
                    int num67 = 0x7fffffff;
                    int num68 = 0x7fffffff;
                    int num69 = 0x13;
                    int num70 = numArray9[9] + 10;
                    int num71 = numArray9[7] - 10;
                    // qlist1_ entries are pairs: [0] an index into LABOMENUTEXT, or -1 for a blank
                    // button, and [1] 0 to draw the entry greyed.
                    for (int i = 0; i < qlist1_.Length; i++)
                    {
                        int num73 = qlist1_[i][0];
                        int num74 = qlist1_[i][1];
                        int[] numArray13 = apdat_.GetEvenlyDivisionArea(num70, num71, 0, i, qlist1_.Length);
                        // Every button after the first starts one pixel left so neighbouring
                        // borders overlap, and its text centre is recomputed for the shifted box.
                        if (i != 0)
                        {
                            numArray13[0]--;
                            numArray13[2] = numArray13[0] + ((numArray13[1] - numArray13[0]) / 2);
                        }
                        int y = num63 - 4;
                        int num76 = num69 + 1;
                        g.SetColor(AppData.COLOR_LINE);
                        g.DrawRect2((float)numArray13[0], (float)y, (float)(numArray13[1] - numArray13[0]), (float)num76);
                        bool flag = select_ == i;
                        if (flag)
                        {
                            g.SetColor(AppData.COLOR_SELECT_BG);
                            g.FillRect((float)(numArray13[0] + 1), (float)(y + 1), (float)((numArray13[1] - numArray13[0]) - 2), (float)(num76 - 2));
                            num67 = numArray13[0] - 3;
                            num68 = num63 + 6;
                        }
                        // Menu touch ids are 0x20000 plus the button index.
                        surface.GameView.AddTouch(g, 3, numArray13[0] + 1, y + 1, (numArray13[1] - numArray13[0]) - 2, num76 - 2, 0x20000 | i);
                        string str5 = string.Empty;
                        if (num73 != -1)
                        {
                            str5 = LABOMENUTEXT[num73][0];
                        }
                        g.SetColor(30, 30, 30);
                        if (num74 == 0)
                        {
                            g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                        }
                        else if (flag)
                        {
                            g.SetColor(AppData.COLOR_SELECT_TEXT);
                        }
                        g.DrawString(str5, (float)numArray13[2], (float)num63, 2);
                    }
                    if (num67 != 0x7fffffff)
                    {
                        apdat_.resCom_.DrawSeb(g, (float)num67, (float)num68, 2);
                    }
                }
                else if (floor_.modelId_ != 5)
                {
                    int num77 = (num50 + 0x24) + 10;
                    int num78 = num50 + ((num77 - num50) / 2);
                    int num79 = num77 + 4;
                    g.SetColor(AppData.COLOR_LINE);
                    g.DrawRect2((float)num50, (float)num60, (float)num61, (float)height);
                    g.DrawLine((float)num77, (float)num60, (float)num77, (float)((num60 + height) - 1), 1f);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    if (floor_.modelId_ == 1)
                    {
                        g.DrawString("機体", (float)num78, (float)num63, 2);
                        g.SetColor(30, 30, 30);
                        if (floor_.planes_[0] == null)
                        {
                            g.DrawString("--------", (float)num79, (float)num63);
                        }
                        else
                        {
                            Airplane airplane = floor_.planes_[0];
                            apdat_.resCom_.DrawSeb(g, (float)num79, (float)(num63 - 1), TYPE_ADD_FLOOR, airplane.GetPlaneType());
                            g.DrawString(airplane.GetName(), (float)(num79 + 20), (float)num63);
                        }
                    }
                    if (floor_.modelId_ == 2)
                    {
                        // laboTask is non-null here for models 2 and 3; task types used are 0
                        // improvement, 1 customisation, 2 repair, 3 analysis and 4 evolution.
                        if (laboTask.type_ == -1)
                        {
                            g.DrawString("作業", (float)num78, (float)num63, 2);
                            g.SetColor(30, 30, 30);
                            g.DrawString("--------", (float)num79, (float)num63);
                        }
                        else if ((laboTask.type_ == 1) || (laboTask.type_ == 2))
                        {
                            Airplane plane = laboTask.target_.GetPlane();
                            if (laboTask.type_ == 1)
                            {
                                // DrawText limits the label to the label column width minus 2
                                // pixels.
                                g.DrawText("ｶｽﾀﾏｲｽﾞ中", (float)(num50 + 1), (float)num63, (num77 - num50) - 2, 2);
                            }
                            else if (laboTask.type_ == 2)
                            {
                                g.DrawText("修理中", (float)(num50 + 1), (float)num63, (num77 - num50) - 2, 2);
                            }
                            apdat_.resCom_.DrawSeb(g, (float)num79, (float)(num63 - 1), TYPE_ADD_FLOOR, plane.GetPlaneType());
                            g.SetColor(30, 30, 30);
                            g.DrawString(plane.GetName(), (float)(num79 + 20), (float)num63);
                        }
                        else if (laboTask.type_ == 0)
                        {
                            Parts parts = laboTask.target_.GetParts();
                            g.DrawString("改良中", (float)num78, (float)num63, 2);
                            apdat_.DrawIcon(g, num79, num63 - 2, parts, true, true, true, true, (Airplane)null);
                            g.SetColor(30, 30, 30);
                            g.DrawString(parts.GetName(), (float)(num79 + 20), (float)num63);
                        }
                    }
                    if (floor_.modelId_ == 3)
                    {
                        if (laboTask.type_ == -1)
                        {
                            g.DrawString("作業", (float)num78, (float)num63, 2);
                            g.SetColor(30, 30, 30);
                            g.DrawString("--------", (float)num79, (float)num63);
                        }
                        else if (laboTask.type_ == 3)
                        {
                            g.DrawString("解析中", (float)num78, (float)num63, 2);
                            // One icon per analysis result, 0x11 (17) pixels apart; each result's
                            // [0] indexes itemData_.
                            for (int num80 = 0; num80 < laboTask.analyzeResult_.Length; num80++)
                            {
                                int index = laboTask.analyzeResult_[num80][0];
                                apdat_.resCom_.DrawSeb(g, (float)(num79 + (num80 * 0x11)), (float)(num63 - 1), TYPE_CREATE_FLOOR_SELECT, 1);
                                apdat_.resCom_.DrawSeb(g, (float)(num79 + (num80 * 0x11)), (float)(num63 - 1), 9, apdat_.itemData_[index].icon_);
                            }
                        }
                        else if (laboTask.type_ == 4)
                        {
                            g.DrawString("進化中", (float)num78, (float)num63, 2);
                            DataPack target = laboTask.target_;
                            TechnologyData technology = target.GetTechnology();
                            apdat_.DrawIcon(g, num79, num63 - 3, technology.icon_, false);
                            g.SetColor(30, 30, 30);
                            g.DrawString(technology.name_, (float)(num79 + 25), (float)num63);
                        }
                    }
                    if (floor_.modelId_ == 4)
                    {
                        g.DrawString("持ち物", (float)num78, (float)num63, 2);
                        g.SetColor(30, 30, 30);
                        g.DrawString(string.Concat(new object[] { apdat_.GetStoreItemNum(), " / ", apdat_.GetStoreItemMax(), "個" }), (float)num79, (float)num63);
                    }
                    if ((floor_.modelId_ == 6) || (floor_.modelId_ == 7))
                    {
                        g.DrawString("果実", (float)num78, (float)num63, 2);
                        // param_[0] is the fruit stage: -1 none yet, 0 and 1 unripe, 2 ripe, 3
                        // overripe; it also picks the sprite frame, whose width shifts the text
                        // right.
                        if (floor_.param_[0] != -1)
                        {
                            int num82 = -1;
                            // Models 6 and 7 use different fruit sprite sets.
                            if (floor_.modelId_ == 6)
                            {
                                num82 = 0x2a;
                            }
                            if (floor_.modelId_ == 7)
                            {
                                num82 = 0x2d;
                            }
                            int num83 = apdat_.resHangar_.seb[num82].GetBoundingRect(floor_.param_[0])[2];
                            apdat_.resHangar_.DrawSebAnchor(g, (float)num79, (float)(num63 + 6), num82, floor_.param_[0], 0x21);
                            num79 += num83 + 5;
                        }
                        g.SetColor(30, 30, 30);
                        if (floor_.param_[0] == -1)
                        {
                            g.DrawString("--------", (float)num79, (float)num63);
                        }
                        else if (floor_.param_[0] == 0)
                        {
                            g.DrawString("未熟", (float)num79, (float)num63);
                        }
                        else if (floor_.param_[0] == 1)
                        {
                            g.DrawString("未熟", (float)num79, (float)num63);
                        }
                        else if (floor_.param_[0] == 2)
                        {
                            g.DrawString("完熟!!", (float)num79, (float)num63);
                        }
                        else if (floor_.param_[0] == 3)
                        {
                            g.DrawString("熟しすぎ", (float)num79, (float)num63);
                        }
                    }
                }
                num58 = numArray9[8] - 20;
                g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                g.DrawString2(floor_.GetData().explain_, (float)120f, (float)num58, 2);
                num49 = GetBoxFooterY(numArray9[8]);
                // Footer command depends on state: speed-up while building, speed-up or cancel
                // while a task runs, else a per-model action or hint.
                if (type_ == TYPE_FLOOR_INFO)
                {
                    if (floor_.state_ == 1)
                    {
                        g.SetColor(0, 0, 0);
                        int[] numArray14 = DrawCommand(g, "ﾒﾀﾞﾙを使ってｽﾋﾟｰﾄﾞｱｯﾌﾟ", TYPE_CARD_SELECT, num49, 2, true, 10, true);
                        surface.GameView.AddTouch(g, 2, numArray14[0], numArray14[1], numArray14[2], numArray14[3]);
                    }
                    else if (laboTask != null)
                    {
                        if (laboTask.type_ == -1)
                        {
                            // Reads qlist1_ at select_, so select_ must stay within the menu while
                            // the room is idle.
                            int num84 = qlist1_[select_][0];
                            if (num84 != -1)
                            {
                                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                                g.DrawString(LABOMENUTEXT[num84][1], (float)120f, (float)num49, 2);
                            }
                        }
                        else
                        {
                            // Two commands share the footer: j 0 speed-up and j 1 cancel, in red;
                            // touch ids are 0xc0000 plus j.
                            for (int j = 0; j < 2; j++)
                            {
                                int[] numArray15 = apdat_.GetEvenlyDivisionArea(numArray9[9], numArray9[7], 0, j, 2);
                                int[] numArray16 = null;
                                if (j == 0)
                                {
                                    g.SetColor(0, 0, 0);
                                    numArray16 = DrawCommand(g, "<pic=medal>ｽﾋﾟｰﾄﾞｱｯﾌﾟ", numArray15[2], num49, 2, select2_ == j, 5, select2_ == j);
                                }
                                else
                                {
                                    g.SetColor(0xff, 0, 0);
                                    numArray16 = DrawCommand(g, "作業を中止する", numArray15[2], num49, 2, select2_ == j, 5, select2_ == j, Graphics.GetColorOfRGB(0xff, 0, 0));
                                }
                                surface.GameView.AddTouch(g, 2, numArray16[0], numArray16[1], numArray16[2], numArray16[3], 0xc0000 | j);
                            }
                        }
                    }
                    else if (floor_.modelId_ == 1)
                    {
                        if (floor_.planes_[0] != null)
                        {
                            g.SetColor(0, 0, 0);
                            int[] numArray17 = DrawCommand(g, "機体の情報を見る", TYPE_CARD_SELECT, num49, 2, true, 10, true);
                            surface.GameView.AddTouch(g, 2, numArray17[0], numArray17[1], numArray17[2], numArray17[3]);
                        }
                        else
                        {
                            g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                            g.DrawString("この格納庫は空いてます", (float)120f, (float)num49, 2);
                        }
                    }
                    else if (floor_.modelId_ == 4)
                    {
                        g.SetColor(0, 0, 0);
                        int[] numArray18 = DrawCommand(g, "持ち物を見る", TYPE_CARD_SELECT, num49, 2, true, 10, true);
                        surface.GameView.AddTouch(g, 2, numArray18[0], numArray18[1], numArray18[2], numArray18[3]);
                    }
                    else if ((floor_.modelId_ == 6) || (floor_.modelId_ == 7))
                    {
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        if (floor_.param_[0] == -1)
                        {
                            g.DrawString("時間経過で果実ができます", (float)120f, (float)num49, 2);
                        }
                        else
                        {
                            g.DrawString("果実を選択すると収穫出来ます", (float)120f, (float)num49, 2);
                        }
                    }
                    else if (floor_.modelId_ == 0)
                    {
                        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        // Flag 0x1000000 decides whether building is available yet; the hint names
                        // the resident at characters_ index 15.
                        if (apdat_.Check(0x1000000L))
                        {
                            g.DrawString(apdat_.characters_[15].name_ + "に話し掛けて建設出来ます", 120f, (float)num49, 2);
                        }
                        else
                        {
                            g.DrawString("ゲームを進めると建設出来ます", 120f, (float)num49, 2);
                        }
                    }
                }
                else if (type_ == TYPE_FLOOR_BUILD)
                {
                    g.SetColor(0, 0, 0);
                    int[] numArray19 = DrawCommand(g, "部屋を撤去する", TYPE_CARD_SELECT, num49, 2, true, 10, true, Graphics.GetColorOfRGB(0xff, 0, 0));
                    surface.GameView.AddTouch(g, 2, numArray19[0], numArray19[1], numArray19[2], numArray19[3]);
                }
            }
            else if (type_ == TYPE_CREATE_FLOOR_SELECT)
            {
                // One room type per page; list1_ holds floorData_ indexes and page_ is the current
                // one.
                int[] numArray20 = DrawWindow(g, 0xda, TYPE_BUILD_FINISH, "どの部屋を建設しますか？", 8, 0x18, 0x15, 4, page_, list1_.Length);
                int num85 = numArray20[9] + 10;
                int num86 = GetBoxHeaderY(numArray20[6]);
                int num87;
                data.FloorData data2 = apdat_.floorData_[list1_[page_]];
                num86 = GetBoxHeaderY(numArray20[6]);
                g.SetColor(30, 30, 30);
                g.DrawString(data2.name_, (float)120f, (float)num86, 2);
                num86 = numArray20[6] + 5;
                int x = numArray20[9] + 10;
                int y = numArray20[6] + 10;
                int width = numArray20[10] - 20;
                int height = TYPE_NEW_FIELD;
                g.SetColor(0, 0, 0);
                g.DrawRect2((float)(x - 1), (float)(y - 1), (float)(width + 2), (float)(height + 2));
                int num92 = 0;
                // Only room type 5 animates in the preview, cycling 4 frames at one step per 2
                // loops.
                if (data2.id_ == 5)
                {
                    num92 = (loopCounter_ / 2) % 4;
                }
                g.SetClip((float)x, (float)y, (float)width, (float)height);
                // Backdrop drawn from the current floor's xi_ before the room sprite so the room
                // sits on it.
                apdat_.resHangar_.DrawSeb(g, (float)(x + (width / 2)), (float)(y + height), 0x25, floor_.xi_);
                apdat_.resHangar_.DrawSeb(g, (float)(x + (width / 2)), (float)(y + height), data2.seb_, num92);
                g.ClearClip();
                // Viewing a new room type marks it read as a side effect of drawing.
                if (data2.new_)
                {
                    data2.read_ = true;
                    apdat_.DrawNew(g, x + 2, y + 2, 0, 1f);
                }
                // Unique room types show how many the player holds.
                if (data2.IsUnique())
                {
                    apdat_.DrawNumImage(g, 35, "=", (long)data2.haveNum_, string.Empty, (float)((x + width) - 5), (float)(y + 2), (float)2f, 4);
                }
                num87 = (y + height) + 6;
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("工期", (float)115f, (float)num87, 4);
                long buildTimeLength = data2.GetBuildTimeLength(0);
                g.SetColor(30, 30, 30);
                g.DrawString(AppData.GetTimeText(buildTimeLength), (float)125f, (float)num87);
                num87 += 14;
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("建設費", (float)115f, (float)num87, 4);
                long num94 = data2.GetBuildCost();
                g.SetColor(30, 30, 30);
                if (!apdat_.CheckMoney(num94))
                {
                    g.SetColor(0xff, 0, 0);
                }
                g.DrawString(YEN(num94), (float)125f, (float)num87);
                num87 = numArray20[8] - 0x13;
                g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                g.DrawString2(data2.explain_, (float)120f, (float)num87, 2);
                num86 = GetBoxFooterY(numArray20[8]);
                g.SetColor(0, 0, 0);
                // A unique type with none left greys the command, though the touch is still
                // registered.
                if (data2.IsUnique() && (data2.haveNum_ <= 0))
                {
                    g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                }
                int[] numArray21 = DrawCommand(g, "次へ", TYPE_CARD_SELECT, num86, 2, true, 10, true);
                surface.GameView.AddTouch(g, 2, numArray21[0], numArray21[1], numArray21[2], numArray21[3]);
                apdat_.DrawResident(g, numArray20[9] + 15, num86 + 12, 2, (loopCounter_ / 11) % 2, apdat_.characters_[15]);
            }
            else if ((type_ == TYPE_CHOOSE_PARTS_SE) || (type_ == TYPE_CHOOSE_PARTS_ATTRIBUTE))
            {
                string str6 = string.Empty;
                int num95 = 0;
                if (type_ == TYPE_CHOOSE_PARTS_SE)
                {
                    str6 = "パーツ特性の選択";
                    num95 = qlist1_.Length;
                }
                else if (type_ == TYPE_CHOOSE_PARTS_ATTRIBUTE)
                {
                    str6 = "兵器の属性選択";
                    num95 = list1_.Length;
                }
                int num96 = TYPE_USE_INVENTORY_SELECT;
                // Each entry beyond three adds 0x13 (19) pixels; num96 is not used afterwards,
                // since the window height grows by num95 * 2 instead.
                if (num95 > 3)
                {
                    num96 += 0x13 * (num95 - 3);
                }
                int[] numArray22 = DrawWindow(g, 0xda, TYPE_PUPIL_SELECT_LIST + (num95 * 2), str6, 8, 0x18, 0x15, 4);
                int num97 = numArray22[9] + 10;
                int num98 = GetBoxHeaderY(numArray22[6]);
                num98 = GetBoxHeaderY(numArray22[6]);
                // Header: category label in a 38 pixel band, then the part icon and name; its
                // special-effect icon is shown on the right when it has one.
                data.PartsCategoryData category = parts_.GetCategory();
                int num100 = numArray22[9];
                int num101 = (num100 + 1) + 18;
                int num102 = num98;
                g.SetColor(30, TYPE_AIRPLANE_BOOK, TYPE_LVUP_TECHNOLOGY_CONFIRM);
                g.FillRect((float)((num101 - 18) - 1), (float)(num102 - 1), (float)38f, (float)14f);
                g.SetColor(0xff, 0xff, 0xff);
                g.DrawString(category.name_, (float)num101, (float)num102, 2);
                num100 += 0x2c;
                apdat_.DrawIcon(g, num100, num98 - 2, parts_, true, true, true, true, (Airplane)null);
                g.SetColor(0, 0, 0);
                g.DrawString(parts_.GetName(), (float)(num100 + 20), (float)num98);
                if ((type_ == TYPE_CHOOSE_PARTS_SE) && (((Vector<object>)parts_.specialEffects_).Size() > 0))
                {
                    int[] numArray23 = (int[])((Vector<object>)parts_.specialEffects_).FirstElement();
                    apdat_.DrawSpeicalEffectIcon(g, numArray22[7] - 0x1f, num98 - 2, numArray23[0], numArray23[1], numArray23[2] == 1);
                }
                num98 = numArray22[6] + 12;
                int lineHeight = 0x15;
                for (int i = 0; i < num95; i++)
                {
                    bool flag = select_ == i;
                    // Special-effect rows indent text to 0x23 (35) pixels to fit the larger icon;
                    // attribute rows use 20.
                    int num105 = num97 + 20;
                    if (type_ == TYPE_CHOOSE_PARTS_SE)
                    {
                        num105 = num97 + 0x23;
                    }
                    int colorOfRGB = flag ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30);
                    if (flag)
                    {
                        // num100 is updated only for the selected row, so rows before it reuse the
                        // header x for their touch box, and rows after it reuse the selected row's
                        // x.
                        num100 = num105;
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect((float)(num100 - 1), (float)(num98 - 2), (float)(((numArray22[7] - 10) - num100) + 2), (float)0x10);
                    }
                    // Row touch ids are 0x20000 plus the row index.
                    surface.GameView.AddTouch(g, 3, num100 - 1, num98 - 2, ((numArray22[7] - 10) - num100) + 2, 0x10, 0x20000 | i);
                    if (type_ == TYPE_CHOOSE_PARTS_ATTRIBUTE)
                    {
                        int num106 = list1_[i];
                        apdat_.DrawIcon(g, num97, num98 - 2, parts_.GetData(), true, num106, (Airplane)null);
                        g.SetColor(colorOfRGB);
                        g.DrawString(apdat_.attributeData_[num106].name_, (float)(num97 + 20), (float)num98);
                    }
                    else if (type_ == TYPE_CHOOSE_PARTS_SE)
                    {
                        int[] numArray24 = qlist1_[i];
                        SpecialEffectData data3 = apdat_.specialEffectData_[numArray24[0]];
                        apdat_.DrawSpeicalEffectIcon(g, num97, num98 - 2, numArray24[0], numArray24[1], numArray24[2] == 1);
                        // Value text is the number, followed by % when the effect's third field is
                        // 1, e.g. +15%.
                        string str7 = string.Empty + numArray24[1];
                        if (numArray24[2] == 1)
                        {
                            str7 = str7 + "%";
                        }
                        g.SetColor(colorOfRGB);
                        g.DrawString(data3.name_ + "+" + str7, (float)(num97 + 0x23), (float)num98);
                    }
                    if (flag)
                    {
                        apdat_.resCom_.seb[2].Draw(g, (float)(num97 - 10), (float)(num98 + 6), apdat_.resCom_.img);
                    }
                    num98 += lineHeight;
                }
                num98 = numArray22[8] - 24;
                g.SetColor(AppData.COLOR_RULED_LINE);
                g.DrawLine((float)(numArray22[9] + 2), (float)num98, (float)(numArray22[7] - 3), (float)num98, 1f);
                num98 += 6;
                g.SetColor(30, 30, 30);
                if (type_ == TYPE_CHOOSE_PARTS_SE)
                {
                    // The explanation reads the selected entry, so select_ must be in range for
                    // the active list.
                    int[] numArray25 = qlist1_[select_];
                    SpecialEffectData data4 = apdat_.specialEffectData_[numArray25[0]];
                    g.DrawString2(data4.explain_, (float)120f, (float)num98, 2);
                }
                else
                {
                    AttributeData data5 = apdat_.attributeData_[list1_[select_]];
                    g.DrawString2(data5.explain_, (float)120f, (float)num98, 2);
                }
                num98 = GetBoxFooterY(numArray22[8]);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("タッチで" + ((type_ == TYPE_CHOOSE_PARTS_ATTRIBUTE) ? "属性" : "特性") + "を確定させます", (float)120f, (float)num98, 2);
            }
            else if (type_ == TYPE_PAINT_COLOR)
            {
                int[] numArray26 = DrawWindow(g, 0xce, TYPE_DYMMY, "カラーの選択", 8, 0x18, 0x15, 4);
                int num108 = numArray26[9] + 10;
                int num109 = GetBoxHeaderY(numArray26[6]);
                num109 = GetBoxHeaderY(numArray26[6]);
                int num110;
                int vehicleType = airplane_.GetPlaneType();
                apdat_.resCom_.DrawSeb(g, (float)numArray26[9], (float)(num109 - 1), TYPE_ADD_FLOOR, vehicleType);
                g.SetColor(30, 30, 30);
                g.DrawString(airplane_.GetName() + " へ", (float)(numArray26[9] + 20), (float)num109);
                num109 = numArray26[6] + 10;
                int lineHeight = 20;
                for (int i = 0; i < qlist1_.Length; i++)
                {
                    bool flag = select_ == i;
                    int num112 = flag ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30);
                    if (flag)
                    {
                        num110 = num108 + 20;
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect((float)(num110 - 1), (float)(num109 - 2), (float)(((numArray26[7] - 10) - num110) + 2), (float)0x10);
                    }
                    surface.GameView.AddTouch(g, 3, (num108 + 20) - 1, num109 - 2, ((numArray26[7] - 10) - (num108 + 20)) + 2, 0x10, 0x20000 | i);
                    // qlist1_ rows are paint index and price; the plane's current paint is greyed
                    // and shows no price.
                    int num113 = qlist1_[i][0];
                    if (num113 == airplane_.color_)
                    {
                        num112 = Graphics.GetColorOfRGB(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                    }
                    apdat_.resGame_.DrawSeb(g, (float)num108, (float)(num109 - 1), TYPE_TOWN, num113);
                    g.SetColor(num112);
                    g.DrawString(data.AirplaneData.PAINTNAMES[num113], (float)(num108 + 20), (float)num109);
                    if (num113 != airplane_.color_)
                    {
                        int num114 = qlist1_[i][1];
                        if (!apdat_.CheckMoney((long)num114))
                        {
                            g.SetColor(0xff, 0, 0);
                        }
                        g.DrawString(YEN((long)num114), (float)(numArray26[7] - 10), (float)num109, 4);
                    }
                    if (flag)
                    {
                        apdat_.resCom_.seb[2].Draw(g, (float)(num108 - 10), (float)(num109 + 6), apdat_.resCom_.img);
                    }
                    num109 += lineHeight;
                }
                num109 = GetBoxFooterY(numArray26[8]);
                apdat_.DrawResident(g, numArray26[9] + 8, num109 + 0x10, 2, 0, apdat_.characters_[14]);
                int x = numArray26[9] + 20;
                apdat_.DrawSideFukidashi(g, x, num109 - 3, numArray26[7] - x);
                g.SetColor(30, 30, 30);
                g.DrawString("どのカラーリングにします？", (float)(x + 8), (float)num109);
            }
            else if (type_ == TYPE_PAINT_EXEC)
            {
                int[] numArray27 = DrawWindow(g, TYPE_TECHNOLOGY_LVUP, TYPE_LOBBY, "ペイント", 8, 0x18, 8, 4);
                int num116 = numArray27[9] + 10;
                int num117 = GetBoxHeaderY(numArray27[6]);
                num117 = GetBoxHeaderY(numArray27[6]);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString(airplane_.GetName(), (float)120f, (float)num117, 2);
                int x = numArray27[9] + 7;
                int y = numArray27[6] + 7;
                int width = (numArray27[10] - 14) - 1;
                int num121 = (numArray27[11] - 14) - 20;
                int num122 = (y + num121) - 20;
                DrawAirplaneView(g, x, y, width, num121, num122, airplane_, TYPE_PAWN_SHOP);
                apdat_.resGame_.DrawSeb(g, (float)(((x + (width / 2)) + 0x1d) - 7), (float)((num122 + 8) - 14), TYPE_TOWN, value1_);
                // Before and early in the apply animation a 4 frame sprite plays, starting 2 loops
                // in; after frame 10 the resident takes its place.
                if ((mode_ == 0) || ((mode_ == 1) && (frame_ < 10)))
                {
                    int num123 = (x + (width / 2)) + 20;
                    int num124 = num122 + 10;
                    apdat_.resGame_.DrawSeb(g, (float)num123, (float)num124, 50, (AppData.ClampMin(loopCounter_ - 2, 0) / 3) % 4);
                }
                else
                {
                    int num125 = (x + (width / 2)) + 20;
                    int num126 = num122 + 10;
                    apdat_.DrawResident(g, num125, num126, 0, (frame_ / 11) % 2, apdat_.characters_[14]);
                }
                if (mode_ == 1)
                {
                    // The effect runs at half speed and stops drawing once its frames run out.
                    int num127 = frame_ / 2;
                    if (num127 < apdat_.resEffect_.seb[TYPE_BELL_FIELD].GetMaxFrame())
                    {
                        apdat_.resEffect_.DrawSeb(g, (float)(x + (width / 2)), (float)(num122 - 10), TYPE_BELL_FIELD, num127);
                    }
                }
                num117 = numArray27[8] - 0x13;
                if (mode_ == 2)
                {
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("ペイントが完了しました", (float)120f, (float)num117, 2);
                }
                else if (mode_ == 0)
                {
                    int num128;
                    string text = "通信中";
                    int num129 = g.GetFont().StringWidth(text);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString(text, (float)(TYPE_CARD_SELECT - (num129 / 2)), (float)num117);
                    text = string.Empty;
                    int num130 = (loopCounter_ / 4) % 4;
                    for (num128 = 0; num128 < num130; num128++)
                    {
                        text = text + ".";
                    }
                    g.DrawString(text, (float)(TYPE_CARD_SELECT + (num129 / 2)), (float)num117);
                }
                surface.GameView.AddTouch(2);
            }
            else if (type_ == TYPE_PUPIL_MANAGER)
            {
                int num = TYPE_BUILD_FINISH;
                int[] numArray28 = DrawWindow(g, 0xda, num, "弟子の管理", 8, 8, 0x15, 4);
                int num131 = numArray28[9] + 10;
                int num132 = GetBoxHeaderY(numArray28[6]);
                num132 = GetBoxHeaderY(numArray28[6]);
                g.SetColor(30, 30, 30);
                num132 = numArray28[6] + 5;
                int num133 = numArray28[9] + 8;
                int num134 = numArray28[6] + 8;
                int num135 = numArray28[10] - 0x10;
                int num136 = 40;
                int num137 = (num134 + num136) - 5;
                g.SetColor(TYPE_REPAIR_FINISH, 0x13, 0x15);
                g.DrawRect2((float)(num133 - 1), (float)(num134 - 1), (float)(num135 + 2), (float)(num136 + 2));
                g.SetClip((float)num133, (float)num134, (float)num135, (float)num136);
                apdat_.resGame_.DrawSeb(g, (float)num133, (float)num134, TYPE_IMPROVE_FINISH);
                g.ClearClip();
                apdat_.DrawResident(g, num133 + 30, num137, 2, (loopCounter_ / 11) % 2, chara_);
                // Three pupil slots, 30 pixels apart; empty slots draw a placeholder.
                for (int i = 0; i < 3; i++)
                {
                    int x = TYPE_CARD_SELECT + (i * 30);
                    data.Character character = (i < ((Vector<object>)apdat_.pupilList_).Size()) ? ((data.Character)((Vector<object>)apdat_.pupilList_).ElementAt(i)) : null;
                    if (character == null)
                    {
                        apdat_.resGame_.DrawSeb(g, (float)x, (float)num137, TYPE_SKILL_SELECT);
                    }
                    else
                    {
                        apdat_.DrawHuman(g, x, num137, 3, apdat_.GetBodyFrame(3, loopCounter_), character.id_, 0, 0, -1);
                    }
                    // The pupil whose id matches save_.ints[TYPE_TOWN] is marked with a looping
                    // effect here and a highlighted row below.
                    if ((character != null) && (character.id_ == (int)apdat_.save_.ints[TYPE_TOWN]))
                    {
                        apdat_.resGame_.DrawSeb(g, (float)x, (float)(num137 + 5), TYPE_SKILL_CHARA, (loopCounter_ / 2) % apdat_.resGame_.seb[TYPE_SKILL_CHARA].GetMaxFrame());
                    }
                }
                int y = (num134 + num136) + 5;
                int height = 0x13;
                g.SetColor(AppData.COLOR_LINE);
                g.DrawRect2((float)(num133 - 1), (float)y, (float)(num135 + 2), (float)((height * 3) + 1));
                // Rows 0x13 (19) pixels tall; every row after the first is separated by a ruled
                // line.
                for (int j = 0; j < 3; j++)
                {
                    data.Character character2 = (j < ((Vector<object>)apdat_.pupilList_).Size()) ? ((data.Character)((Vector<object>)apdat_.pupilList_).ElementAt(j)) : null;
                    if (j != 0)
                    {
                        g.SetColor(AppData.COLOR_RULED_LINE);
                        g.DrawLine((float)(num133 + 1), (float)y, (float)((num133 + num135) - 2), (float)y, 1f);
                    }
                    bool flag = false;
                    if ((character2 != null) && (character2.id_ == (int)apdat_.save_.ints[TYPE_TOWN]))
                    {
                        flag = true;
                    }
                    int num140 = num133 + 5;
                    int num141 = y + 4;
                    if (flag)
                    {
                        g.SetColor(TYPE_PAWN_SHOP, 0xff, 200);
                        g.FillRect((float)(num133 + 1), (float)(num141 - 2), (float)(num135 - 2), (float)0x10);
                    }
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("No." + (j + 1), (float)num140, (float)num141);
                    num140 += 0x22;
                    if (character2 != null)
                    {
                        apdat_.DrawHuman(g, num140 - 1, num141 + 13, 1, 0, character2.id_, 0, 0, -1);
                        g.SetColor(30, 30, 30);
                        g.DrawString(character2.name_, (float)(num140 + 10), (float)num141);
                        apdat_.resCom_.DrawSebAnchor(g, (float)((num133 + num135) - 30), (float)(num141 + 4), 10, 0, 4);
                        if (character2 != null)
                        {
                            apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, (long)character2.level_, (float)((num133 + num135) - 5), (float)num141, 0, 4);
                        }
                    }
                    else
                    {
                        g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                        g.DrawString("----------", (float)(num140 + 10), (float)num141);
                    }
                    y += height;
                }
                int num142 = numArray28[8] - 0x16;
                int num143 = 0x7fffffff;
                int num144 = 0x7fffffff;
                // Command buttons spread evenly; qlist1_ pairs index LABOMENUTEXT and give an
                // enabled flag, 0 meaning greyed.
                for (int k = 0; k < qlist1_.Length; k++)
                {
                    int[] numArray29 = apdat_.GetEvenlyDivisionArea(numArray28[9] + 5, numArray28[7] - 5, 0, k, qlist1_.Length);
                    int num146 = num142 - 4;
                    int num147 = height + 1;
                    int num148 = TYPE_ANALYZE;
                    bool flag2 = select_ == k;
                    if (flag2)
                    {
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect((float)(numArray29[2] - (num148 / 2)), (float)(num146 + 1), (float)num148, (float)(num147 - 2));
                        num143 = (numArray29[2] - (num148 / 2)) - 6;
                        num144 = num142 + 6;
                    }
                    surface.GameView.AddTouch(g, 3, numArray29[2] - (num148 / 2), num146 + 1, num148, num147 - 2, 0x20000 | k);
                    g.SetColor(30, 30, 30);
                    if (qlist1_[k][1] == 0)
                    {
                        g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                    }
                    else if (flag2)
                    {
                        g.SetColor(AppData.COLOR_SELECT_TEXT);
                    }
                    g.DrawString(LABOMENUTEXT[qlist1_[k][0]][0], (float)numArray29[2], (float)num142, 2);
                }
                if (num143 != 0x7fffffff)
                {
                    apdat_.resCom_.DrawSeb(g, (float)num143, (float)num144, 2);
                }
                y = numArray28[8] - 0x12;
                num132 = GetBoxFooterY(numArray28[8]);
                // Footer help for the selected command; -1 leaves it blank.
                int num149 = qlist1_[select_][0];
                if (num149 != -1)
                {
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString(LABOMENUTEXT[num149][1], (float)120f, (float)num132, 2);
                }
            }
            else
            {
                _draw5a(g);
            }
        }
    }
}
