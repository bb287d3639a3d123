/*
 * Draws the SubForm pop-up screens for skill equipping, skill learning and the learning attempt,
 * job change, choosing a skill to use, choosing arms and picking a fighter. Any other type_ goes
 * to _draw3b. Each branch lays itself out from the int[] that DrawWindow returns, or from the game
 * view size for the arms panel. It reads shared form state: type_, mode_, frame_, select_,
 * scrollValue_, list1_, qlist1_, chara_ and fighter_. Every frame it registers touch regions again
 * with GameView.AddTouch, so input only works where the last drawn frame placed it. Drawing also
 * changes state: a learn-list row showing a new skill sets that skill's read_, and the attempt
 * screen sets value2_ and switch1_ once its result text has played.
 */
using java.lang;
using java.util;
using bririlin.unity.graph;
using bririlin.unity.surface;
using bririlin.unity.ui;

using main;
using data;
using game;
using surface;

namespace form
{
/*
 * サブ画面
 * 
 */

    public partial class SubForm : MyFormBase, JRunnable
    {
        /// <summary>
        /// Branches on type_. In every branch the int[] from DrawWindow is used with p[6] as the
        /// top of the content, p[7] as the right edge that right-anchored text is measured from,
        /// p[8] as the bottom, and p[9] as the left edge. The frame-driven screens expect frame_ to
        /// move forward between calls.
        /// </summary>
        private void _draw3a(Graphics g) {
            if (type_ == TYPE_EQUIP_SKILL) { // スキルの装備
                // Equip-skill window. Each entry of list1_ is a skill id, or -1 for the row that
                // unequips.
                int[] p = DrawWindow(g, 218, 209, "スキルの装備", 8, 24, 21, 4);
                // px is the left edge of the list text. py starts at the header line, which holds
                // the character's figure and name.
                int px = p[9] + 10;
                int py = GetBoxHeaderY(p[6]);
                apdat_.DrawHuman(g, p[9] + 8, py + 13, 1, 0, chara_, 0, 0, -1);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString(chara_.name_, p[9] + 20, py);

                // list1_の中に -1は「スキルを外す」の意味
                DrawScroll(g, p, list1_.Length, 6, 0, 131072);
                py = p[6] + 10;
                py = p[6] + 10;
                // Only six rows are shown, starting at scrollValue_. With 8 entries and
                // scrollValue_ 4, rows 4 to 7 are drawn and the loop stops at i == 8.
                for (int i = scrollValue_; i < scrollValue_ + 6; i++) {
                    if (i >= list1_.Length) break;

                    data.SkillData skill = null;
                    // A -1 entry leaves skill null, and the row is drawn as the unequip command.
                    if (list1_[i] != -1) skill = apdat_.skillData_[list1_[i]];
                    // Marks the skill the character has now with a wider tinted strip. The check
                    // that skill_ is not null matters because the unequip row also has a null
                    // skill, and without the check it would be marked when nothing is equipped.
                    if (skill_ != null && skill_ == skill) {
                        g.SetColor(TYPE_PAWN_SHOP, 255, 200);
                        g.FillRect(px - 1, py - 2, p[7] - 10 - px + 3, 16);
                    }
                    // The selection fill comes after the equipped strip, so a row that is both
                    // shows the selection colour on top of the strip.
                    if (select_ == i) {
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect(px - 1, py - 1, p[7] - 10 - px + 2, 14);
                    }
                    // The touch id is 131072 ORed with the row's list index, not with its place on
                    // screen. A touch on the entry at index 3 reports 131075 at any scroll
                    // position.
                    GameView.AddTouch(g, 12, px - 1, py - 1, p[7] - 10 - px + 2, 14, 131072 | i);
                    // Selected rows use the selection text colour. Other rows use a dark grey,
                    // which may be changed again further down.
                    int color = select_ == i? AppData.COLOR_SELECT_TEXT: Graphics.GetColorOfRGB(30, 30, 30);
                    g.SetColor(color);
                    if (skill == null) {
                        g.DrawString("[スキルを外す]", 120, py, Graphics.HCENTER);
                    } else {
                        apdat_.resCom_.DrawSeb(g, px, py - 1, TYPE_LOTTERY_SELECT, skill.icon_);

                        g.DrawString(skill.name_, px + 20, py);
                        // The level comes from the character's per-skill level array, indexed by
                        // the skill's id_.
                        int level = chara_.skillLevel_[skill.id_];
                        apdat_.resCom_.DrawSeb(g, px + TYPE_SWEEP_ITEM, py + 3, 10, 0);
                        apdat_.DrawSkillLevel(g, px + TYPE_SWEEP_ITEM + 21, py, skill, level, 2);
                        // The fuel cost is right-aligned against p[7]-10, with its label 18 px
                        // further left. Unselected rows draw it in the label colour.
                        if (skill.fuels_[0] > 0) {
                            if (select_ != i) g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                            g.DrawString(AirplaneData.SPECKNAMES[1], p[7] - 10 - 18, py, Graphics.RIGHT);
                            apdat_.DrawNumImage(g, 34, skill.GetFuel(level), p[7] - 10, py + 1, 0, Graphics.RIGHT);
                        }
                        // A usage count is shown only for skills whose countsMax_[0] is positive,
                        // using the count for the character's level.
                        if (skill.countsMax_[0] > 0)
                            g.DrawString(skill.GetCountMax(level)+"回", p[7] - 10, py, Graphics.RIGHT);
                    }

                    // The cursor sprite goes just left of the selected row, 6 px down so it lines
                    // up with the text.
                    if (select_ == i)
                        apdat_.resCom_.seb[2].Draw(g, px - 10, py + 6, apdat_.resCom_.img);
                    // Rows are 20 px apart, so the six visible rows take 120 px from p[6]+10.
                    py += 20;
                }
                // When list1_ is empty the loop draws nothing, so py is still p[6]+10 and the
                // message sits where the first row would be. A touch region with key 4194304 is
                // then registered.
                if (list1_.Length == 0) {
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("装備可能なスキルがありません", 120, py, Graphics.HCENTER);
                    GameView.AddTouch(2, 0, TouchOption.Create().Keys(new int[] { 4194304 }));
                }
                py = p[8] - 22;
                g.SetColor(AppData.COLOR_RULED_LINE);
                g.DrawLine(p[9] + 2, py, p[7] - 2, py, 1);
                py += 4;
                // Needs select_ to be inside list1_ and not on the unequip row. Otherwise there is
                // no description. The explanation is for the level after the current one, limited
                // through ClampMax by the character's skillLevelMax_ for that skill.
                if (select_ < list1_.Length && list1_[select_] != -1) {
                    int sid = list1_[select_];
                    int level = AppData.ClampMax(chara_.skillLevel_[sid] + 1, chara_.skillLevelMax_[sid]);
                    g.SetColor(30, 30, 30);
                    g.DrawString2(apdat_.skillData_[sid].GetExplain(level, null), 120, py, Graphics.HCENTER);
                }

                py = GetBoxFooterY(p[8]);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("タッチで装備します", 120, py, Graphics.HCENTER);
            }
            else if (type_ == TYPE_ACQUIRE_SKILL) { // スキルの習得
                // Learn-skill window. qlist1_ holds one array of skill ids per tab, and page_
                // chooses the tab whose list is shown.
                int[] p = DrawWindow(g, 222, 196, "習得するスキルを選びます", 8, 24, 21, 4);
                int px = p[9] + 10;
                int py = GetBoxHeaderY(p[6]);
                int[] qlist = qlist1_[page_];
                // Tabs are fw wide but start fw-1 apart, so neighbours share one column of border.
                // Tab 1 starts at p[9]+fw-1.
                int fw = TYPE_NEW_FIELD;
                int gap = fw - 1;
                // One tab is drawn for each qlist1_ entry. Only tabs 0 and 1 get labels; any later
                // tab has an empty label.
                for (int i = 0; i < qlist1_.Length; i++) {
                    int x1 = p[9] + i * gap;
                    int y1 = py - 2;
                    int w1 = fw;
                    int h1 = 19;

                    string kind = string.Empty;
                    if (i == 0) kind = "ｱﾋﾞﾘﾃｨ";
                    else if (i == 1) kind = "ﾉｰﾏﾙｽｷﾙ";
                    g.SetColor(TYPE_BUY_PLANE_SELECT, TYPE_PLANE_COMMAND_MENU, TYPE_ANALYZE_FINISH);
                    g.FillRect(x1, y1, w1, h1);
                    // The active tab gets a gradient fill. Inactive tabs get three nested
                    // rectangles that step inward for a bevel.
                    if (i == page_) {
                        AppData.FillGradientRect(g, x1 + 1, y1 + 1, w1 - 2, h1 - 2,
                            251, 213, TYPE_CREATE_FLOOR_SELECT, 248, 246, 223, 0);
                    } else {
                        g.SetColor(33, 38, 37);
                        g.FillRect(x1 + 1, y1 + 1, w1 - 2, h1 - 2);
                        g.SetColor(TYPE_TOWN_SHOP, TYPE_SALE_PLANE_SELECT, TYPE_IMPROVE_CONFIRM);
                        g.FillRect(x1 + 2, y1 + 2, w1 - 3, h1 - 3);
                        g.SetColor(TYPE_DYMMY2, TYPE_TARGET_SELECT, TYPE_TARGET_SELECT);
                        g.FillRect(x1 + 3, y1 + 3, w1 - 5, h1 - 4);
                    }
                    // A tab touch sends 917504 ORed with the tab index. This id is different from
                    // the row ids, so a tab touch and a row touch can be told apart.
                    GameView.AddTouch(g, 31, x1, y1, w1, h1,
                        917504 | i, TouchOption.Create(4));
                    if (i == page_) g.SetColor(0, 0, 0);
                    else g.SetColor(TYPE_AIRPLANE_BOOK, TYPE_AIRPLANE_BOOK, TYPE_AIRPLANE_BOOK);
                    g.DrawString(kind, x1 + w1/2, y1 + h1/2+1, Graphics.HVCENTER);
                    // The tab gets a New badge when at least one of its skills still has new_ set.
                    // All of the tab's skills are checked, not only the visible ones.
                    bool read = false;
                    for (int j = 0; j < qlist1_[i].Length; j++) {
                        if (apdat_.skillData_[qlist1_[i][j]].new_)
                            read = true;
                    }
                    if (read) apdat_.DrawNew(g, x1 + 2, py - 3, 0, 0.67f);
                }
                // xx is the left edge of the active tab. The bouncing arrows are placed from it.
                int xx = p[9] + page_ * gap;

                // The arrows are drawn only while this form is on top. draw_ % 20 / 5 steps
                // 0,1,2,3 every five frames, and the two arrows move out and back as mirror
                // images. At draw_ 37 the step is 3, so they sit at xx+4 and xx+fw-4.
                if (apdat_.IsTopForm(this)) {
                    apdat_.resCom_.seb[44].DrawFrame(g, xx + 4 -(draw_ % 20 / 5) + 3, py + 7, apdat_.resCom_.img, 0);
                    apdat_.resCom_.seb[44].DrawFrame(g, xx + fw - 4 + (draw_ % 20 / 5)-3, py + 7, apdat_.resCom_.img, 1);
                }
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("成功率", p[7] - 50+5, py, Graphics.RIGHT);
                // An extra marker is drawn next to the success-rate heading when
                // GetReviseSkillPointRatio() is below TYPE_PAWN_SHOP.
                if (apdat_.GetReviseSkillPointRatio() < TYPE_PAWN_SHOP) {
                    apdat_.resCom_.DrawSebAnchor(g, p[7]-25, py - 1, TYPE_CHOOSE_PARTS_SE, 0, Graphics.HCENTER);
                    apdat_.resCom_.DrawSebAnchor(g, p[7]-25, py + 8, TYPE_TARGET_SELECT, 3, Graphics.HCENTER);
                }
                DrawScroll(g, p, qlist.Length, 5, 0, 131072);

                py = p[6] + 12;
                // Five rows per page here, one fewer than the equip list, because the tabs take up
                // header space.
                for (int i = scrollValue_; i < scrollValue_ + 5; i++) {
                    if (i >= qlist.Length) break;

                    data.SkillData skill = apdat_.skillData_[qlist[i]];

                    if (select_ == i) {
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect(px - 1, py - 1, p[7] - 7 - px + 2, 14);
                    }
                    GameView.AddTouch(g, 12, px - 1, py - 1, p[7] - 10 - px + 2, 14, 131072 | i);
                    int color = select_ == i? AppData.COLOR_SELECT_TEXT: Graphics.GetColorOfRGB(30, 30, 30);
                    if (skill != null) {
                        g.SetColor(color);
                        apdat_.resCom_.DrawSeb(g, px - 1, py - 1, TYPE_LOTTERY_SELECT, skill.icon_);

                        g.DrawString(skill.name_, px + 17, py);
                        // Level 0 shows the first-time marker. A level below the maximum shows the
                        // level number. A level at the maximum shows sprite 12.
                        int level = chara_.skillLevel_[skill.id_];
                        int px2 = p[7] - TYPE_ANALYZE_CONFIRM;
                        if (level == 0) {
                            g.SetColor(color);
                            g.DrawString("初", px2 - 13, py, Graphics.RIGHT);
                        } else if (level < chara_.skillLevelMax_[skill.id_]) {
                            apdat_.resCom_.DrawSeb(g, px2 - 30, py + 3, 10, 0);
                            apdat_.DrawSkillLevel(g,px2 - 16, py,skill, chara_.skillLevel_[skill.id_],17);
                        } else {
                            apdat_.resCom_.DrawSebAnchor(g,px2 - 6, py + 2, 12, 0, Graphics.RIGHT);
                        }
                        // The success rate and cost are shown only while the skill can still level
                        // up.
                        if (chara_.skillLevel_[skill.id_] < chara_.skillLevelMax_[skill.id_]) {
                            // The rate is asked for with 0 as the second argument. The attempt
                            // screen passes value3_ from its input instead.
                            int[] ratio = chara_.GetAcquireSkillRatio(skill.id_, 0);
                            g.SetColor(color);
                            // A rate at or below zero is drawn red. A rate at or above
                            // TYPE_PAWN_SHOP is drawn blue, except on the selected row, which
                            // keeps the selection text colour.
                            if (ratio[0] <= 0) g.SetColor(255, 30, 30);
                            if (ratio[0] >= TYPE_PAWN_SHOP && select_ != i) g.SetColor(30, 30, 255);
                            g.DrawString(ratio[0]+"%", p[7] - 50, py, Graphics.RIGHT);
                            int posx = p[7] - 7;
                            apdat_.resCom_.DrawSebAnchor(g, posx - 20, py + 1, TYPE_CHOOSE_PARTS_SE, 0, Graphics.RIGHT);
                            
                            // The cost is for the next level. It is compared with save_.ints[15]
                            // to pick number style 38 (covered) or 41 (not covered). The job list
                            // uses the same comparison.
                            int ap = skill.GetAcquirePoint(chara_.skillLevel_[skill.id_] + 1);
                            apdat_.DrawNumImage(g, ap <= (int)apdat_.save_.ints[15] ?38 : 41, ap, posx, py, 0, Graphics.RIGHT);
                        }
                    }
                    // Drawing a new skill's row also sets its read_ flag. Only rows scrolled into
                    // view are marked.
                    if (skill.new_) {
                        apdat_.DrawNew(g, px - 6, py - 2, 0, 0.67f);
                        skill.read_ = true;
                    }
                    
                    if (select_ == i)
                        apdat_.resCom_.seb[2].Draw(g, px - 10, py + 6, apdat_.resCom_.img);
                    py += 20;
                }

                // The description below the list is for qlist[select_], at the next level limited
                // by the character's maximum, as in the equip screen.
                data.SkillData pskill = null;
                if (qlist[select_] != -1)
                    pskill = apdat_.skillData_[qlist[select_]];
                py = p[8] - 22;
                g.SetColor(AppData.COLOR_RULED_LINE);
                g.DrawLine(p[9] + 2, py, p[7] - 2, py, 1);
                py += 4;
                if (pskill != null) {
                    int level = AppData.ClampMax(chara_.skillLevel_[pskill.id_] + 1, chara_.skillLevelMax_[pskill.id_]);
                    g.SetColor(30, 30, 30);
                    g.DrawString2(pskill.GetExplain(level, null), 120, py, Graphics.HCENTER);
                }

                py = GetBoxFooterY(p[8]);
                // The footer asks the player to touch to learn only when the selected skill is
                // below its maximum. In every other case, including no selected skill, it shows
                // the level-limit message.
                if (pskill != null && chara_.skillLevel_[pskill.id_] < chara_.skillLevelMax_[pskill.id_]) {
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("タッチで習得します", 120, py, Graphics.HCENTER);
                } else {
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("レベルが上限に達しています", 120, py, Graphics.HCENTER);
                }
            }
            else if (type_ == TYPE_ACQUIRE_SKILL_TRY) { // 通常スキルの習得に挑戦
                // Learning-attempt window, titled with the character's name. skill_ is the skill
                // being attempted.
                int[] p = DrawWindow(g, TYPE_DIALOG_STAMINA, TYPE_BUILD_FINISH, chara_.name_, 8, 24, 21, 4);
                int px = p[9] + 10;
                int py = GetBoxHeaderY(p[6]);

                // The header is centred on TYPE_CARD_SELECT by subtracting half of the total
                // width: icon 17, name, an empty level string and an optional level block.
                string skillName = skill_.name_;
                string strLevel = string.Empty;
                int widthName = g.StringWidth(skillName);
                int widthLevel = g.StringWidth(strLevel);
                int widthLv = 0;
                int widthIcon = 17;
                // The level block is added only when the skill already has a level. Its width is
                // 16 + 8 per digit of the next level + 2. Going from level 9 to 10 gives 16 + 2*8
                // + 2 = 34.
                if (chara_.skillLevel_[skill_.id_] > 0) {
                    widthLv += 16 + Util.GetNumFigures(chara_.skillLevel_[skill_.id_] + 1) * 8 + 2;
                }
                int fx = TYPE_CARD_SELECT - (widthName + widthLevel + widthLv + widthIcon) / 2;
                apdat_.DrawIcon(g, fx, py - 1, skill_, 0, true);
                fx += widthIcon;
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString(skillName, fx, py);

                fx += widthName;
                if (widthLv > 0) {
                    apdat_.resCom_.DrawSeb(g, 2+fx, py+4, 10, 0);
                    // The header shows the level the attempt would reach, which is the current
                    // level + 1.
                    apdat_.DrawSkillLevel(g, 2+fx+1+13, py, skill_, chara_.skillLevel_[skill_.id_]+1 ,17);
                    fx += widthLv;
                }
                g.DrawString(strLevel, fx, py);

                py = p[6] + 5;
                int gx = p[9] + 8;
                int gy = p[6] + 8;
                int gw = p[7] - 8 - gx;
                int gh = TYPE_NEW_FIELD;
                // The figure stage is a hanger box TYPE_NEW_FIELD high. lineY, 5 px above its
                // bottom, is the floor line for the figure and its speech bubbles.
                DrawHanger(g, gx, gy, gw, gh, gy+gh-5, 1, true);
                int padLeft = gx + gw/2;
                int lineY = gy+gh-5;
                // In mode_ 0 the player can still change value3_. The shown rate uses that value,
                // so it follows the input.
                if (mode_ == 0) {
                    apdat_.DrawHuman(g, padLeft, lineY, 25, apdat_.GetBodyFrame(25, frame_), chara_, 0, 0, -1);
                    apdat_.DrawFukidashiWindow(g, padLeft, lineY-35, TYPE_ANALYZE_ITEM);
                    int posy = lineY-35-15;
                    int[] ratio = chara_.GetAcquireSkillRatio(skill_.id_, value3_);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("成功率", 125, posy, Graphics.RIGHT);
                    g.SetColor(30, 30, 30);
                    // Red at or below zero, blue at or above TYPE_PAWN_SHOP, dark grey in between.
                    if (ratio[0] <= 0) g.SetColor(255, 0, 0);
                    else if (ratio[0] >= TYPE_PAWN_SHOP) g.SetColor(0, 0, 255);
                    g.DrawString(ratio[0] + "%", 155, posy, Graphics.RIGHT);

                    py = p[8] - 18 - 22;
                    g.SetColor(247, 221, TYPE_GUEST);
                    g.DrawRect2(90, py - 6, 60, 23);
                    apdat_.resCom_.DrawSeb(g, 94, py - 4, TYPE_SALEPLANE_LIST, 0);
                    // The value3_ input box sits inside the outline drawn just above. inputMode_
                    // controls how DrawInputValue shows it.
                    DrawInputValue(g, TYPE_SALEPLANE_LIST, py, value3_, inputMode_, true, 3);
                    int inc = TYPE_ANALYZE_FINISH;
                    int dec = TYPE_COMPOSE_MENU;
                    // Two touch regions are placed on the sprite next to the input box: key 16 at
                    // the inc x position and key 18 at the dec x position. Each has its own
                    // margins.
                    GameView.AddTouch(g, 25, inc, py + 5, apdat_.resCom_.seb[0],
                        3, 16, TouchOption.Create().Margin(30, 15, 25, 25));
                    GameView.AddTouch(g, 25, dec, py + 5, apdat_.resCom_.seb[0],
                        1, 18, TouchOption.Create().Margin(15, 30, 25, 25));
                        
                    py += 20;
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("メダルで成功率アップ!!", 120, py, Graphics.HCENTER);
                    
                    py = GetBoxFooterY(p[8]);
                    g.SetColor(30, 30, 30);
                    // DrawCommand returns the button rectangle, and that rectangle is registered
                    // as touch id 2.
                    int[] com = DrawCommand(g, "習得に挑戦する", TYPE_CARD_SELECT,py,Graphics.HCENTER, true, 10, true);
                    GameView.AddTouch(g, 2, com[0], com[1], com[2], com[3]);
                }
                else {
                    // In any mode_ other than 0, frame_ is a timeline. Below 0 the figure holds
                    // pose 0. Below TYPE_PAWN_SHOP it plays body animation 12. Up to
                    // TYPE_CARD_SELECT it holds again. After that it plays the result pose: cid 15
                    // when value1_ is 0 (failure) and cid 26 otherwise.
                    int cid = 12;
                    int frame = 0;
                    if (frame_ < 0) {
                        frame = 0;
                    } else if (frame_ < TYPE_PAWN_SHOP) {
                        int lframe = frame_;
                        frame = apdat_.GetBodyFrame(cid, lframe);
                    } else if (frame_ < TYPE_CARD_SELECT) {
                        frame = 0;
                    } else {
                        int lframe = frame_ - TYPE_CARD_SELECT;
                        if (value1_ == 0) {
                            cid = 15;
                            frame = apdat_.GetBodyFrame(cid, lframe);
                        } else {
                            cid = 26;
                            frame = apdat_.GetBodyFrame(cid, lframe);
                        }
                    }
                    apdat_.DrawHuman(g, padLeft, lineY, cid, frame, chara_, 0, 0, -1);
                    // Two speech-bubble windows come from frame_: one from 10 up to 40, and one
                    // from TYPE_NEW_FIELD up to TYPE_POWERUP_CHARA_PLAN.
                    if (10 <= frame_ && frame_ < 40) {
                        apdat_.DrawFukidashi(g, padLeft, lineY - 35, AppData.FUKIDASHI_HUMUHUMU, frame_);
                    }
                    if (TYPE_NEW_FIELD <= frame_ && frame_ < TYPE_POWERUP_CHARA_PLAN) {
                        apdat_.DrawFukidashi(g, padLeft, lineY - 35, AppData.FUKIDASHI_DOT3, frame_);
                    }
                    // On success, the effect sprite plays at half speed from the start of the
                    // result until its frames run out. Twelve frames after the result starts, the
                    // skill icon rises by easing for 18 frames.
                    if (frame_ >= TYPE_CARD_SELECT && value1_ == 1) {
                        int frameEf = frame_ - TYPE_CARD_SELECT;
                        if (0 <= frameEf && frameEf / 2 < apdat_.resEffect_.seb[TYPE_BELL_FIELD].GetMaxFrame()) {
                            apdat_.resEffect_.DrawSeb(g, padLeft, lineY - 22, TYPE_BELL_FIELD, frameEf / 2);
                        }
                        frameEf -= 12;
                        if (0 <= frameEf && frameEf < 18) {
                            apdat_.DrawIcon(g, padLeft-7, lineY-32-Graph.Easing(0, 20, 8, frameEf, TYPE_LVUP_TECHNOLOGY_CONFIRM), skill_, 0, true);
                        }
                    }

                    py = p[8] - 18 -18;
                    // Before the result, a progress bar fills per mille. gh =
                    // frame_*1000/TYPE_LVUP_TECHNOLOGY_CONFIRM and is passed with a 1000 scale. A
                    // negative frame_ keeps it at 0.
                    if (frame_ < TYPE_CARD_SELECT) {
                        g.SetColor(30, 30, 30);
                        g.DrawString("習得中…", 120, py,Graphics.HCENTER);
                        py += 18;
                        int w = TYPE_CARD_SELECT;
                        gh = 0;
                        if (0 <= frame_) gh = frame_ * 1000 / TYPE_LVUP_TECHNOLOGY_CONFIRM;
                        apdat_.resCom_.DrawSeb(g, w - 40, py, TYPE_ESCAPE_SELECT, 0);
                        apdat_.DrawSeb(g, w - 40, py, apdat_.resCom_.seb[TYPE_ESCAPE_SELECT], apdat_.resCom_.img, 1,gh, 1000);
                    }
                    else {
                        // The result text appears through a clip that grows 2 px per frame up to
                        // 28. At frameText 5 the clip is 10 px high, and from 14 on the full text
                        // shows.
                        py -= 8;
                        int frameText = frame_ - TYPE_CARD_SELECT;
                        int posy2 = AppData.Clamp(frameText * 2, 0, 28);
                        g.ClipRect(0, py, view_.GetGameWidth(), posy2, true);
                        if (value1_ == 0) {
                            string msg = string.Empty;
                            // The learned or strengthened wording depends on whether the
                            // character's level for the skill is 0 at the moment of drawing.
                            if (chara_.skillLevel_[skill_.id_] == 0)
                                msg = "『<co=60,100,200><0></co>』の\n習得に失敗しました…";
                            else
                                msg = "『<co=60,100,200><0></co>』の\n強化に失敗しました…";
                            TextLayout.Draw(g, LT(msg, skill_.name_), p[9], py, p[10], 28,Graphics.GetColorOfRGB(255, TYPE_ESCAPE_SELECT, TYPE_ESCAPE_SELECT), 4, 34);
                        }
                        else if (value1_ == 1) {
                            string msg = string.Empty;
                            if (chara_.skillLevel_[skill_.id_] == 0)
                                msg = "『<co=60,100,200><0></co>』を\n習得しました!!";
                            else
                                msg = "『<co=60,100,200><0></co>』を\n強化しました!!";
                            TextLayout.Draw(g, LT(msg, skill_.name_), p[9], py, p[10], 28, Graphics.GetColorOfRGB(TYPE_ESCAPE_SELECT, TYPE_ESCAPE_SELECT, TYPE_ESCAPE_SELECT), 4, 34);
                        }
                        g.PopClip();
                        // After 20 result frames the screen sets value2_ and switch1_. From then
                        // on the OK button is drawn. Touch id 2 is registered in both branches.
                        if (frameText >= 20) {
                            value2_ = 1;
                            switch1_ = true;
                        }
                    }

                    py = GetBoxFooterY(p[8]);
                    if (switch1_) {
                        g.SetColor(0, 0, 0);
                        DrawCommand(g, "了解", TYPE_CARD_SELECT, py, Graphics.HCENTER, true, 10, false);
                        GameView.AddTouch(2);
                    } else {
                        GameView.AddTouch(2);
                    }
                }
            }
            else if (type_ == 50) { // 転職
                // Job-change window. Its right column is a 40 px hanger for the figure, and mw,
                // left of that column, bounds the job list.
                int[] p = DrawWindow(g, 208, 194, chara_.name_+" 転職", 8, 26, 37, 4);
                int px = p[9] + 10;
                int py = GetBoxHeaderY(p[6]);

                int w1 = 40;
                int x1 = p[7] - 10 - w1;
                int y1 = p[6] + 10;
                int h1 = p[8] - 10 - y1;

                int mx = p[9] + 10;
                int mw = x1 - 10;

                data.JobData job = chara_.GetJob();
                // mode_ 0 shows the current job with "from". Later modes show the target job
                // list1_[select_] with "to".
                if (mode_ == 0) {
                    apdat_.resCom_.DrawSeb(g, mx, py - 3, TYPE_LVUP_TECHNOLOGY_LIST, job.icon_);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString(job.name_+" から", mx + 20, py);
                } else {
                    data.JobData njob = apdat_.jobData_[list1_[select_]];
                    apdat_.resCom_.DrawSeb(g, mx, py - 3, TYPE_LVUP_TECHNOLOGY_LIST, njob.icon_);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString(njob.name_+" へ", mx + 20, py);
                }

                py = p[6] + 5;
                DrawHanger(g, x1, y1, w1, h1, y1+h1-5, 1, true);
                int cid = 3;
                int loopFrame = apdat_.GetBodyFrame(cid, loopCounter_);
                loopFrame = 0;
                // In mode_ 2, once frame_ reaches TYPE_LOTTERY_SELECT, the figure uses cid 6. It
                // alternates between the two poses given by (1 + body frame) % 2, with the
                // animation lagging 4 frames.
                if (mode_ == 2 && frame_ >= TYPE_LOTTERY_SELECT) {
                    loopFrame = frame_ - TYPE_LOTTERY_SELECT;
                    cid = 6;
                    loopFrame = (1 + apdat_.GetBodyFrame(cid, loopFrame-4)) % 2;
                }

                int posX = x1 + w1/2;
                int lineY = y1 + h1 - 5;
                apdat_.DrawHuman(g, posX, lineY, cid, loopFrame, chara_, 0, 0, -1);
                // The mode_ 2 effect starts at frame 4 and runs at half speed until its sprite's
                // frame count is used up.
                if (mode_ == 2) {
                    int effframe = frame_ - 4;
                    if (0 <= effframe && effframe / 2 < apdat_.resEffect_.seb[TYPE_BELL_FIELD].GetMaxFrame()) {
                        apdat_.resEffect_.DrawSeb(g, posX-1, lineY-13, TYPE_BELL_FIELD, effframe/2);
                    }
                } 
                // The mode_ 1 effect shows each sprite frame for 3 ticks and loops 4 times. With a
                // 5-frame sprite it plays while frame_ is below 60.
                if (mode_ == 1 && frame_ < apdat_.resGame_.seb[TYPE_ANALYZE_CONFIRM].GetMaxFrame() * 3 * 4) {
                    apdat_.resGame_.DrawSeb(g, posX, lineY, TYPE_ANALYZE_CONFIRM, frame_ / 3 % apdat_.resGame_.seb[TYPE_ANALYZE_CONFIRM].GetMaxFrame());
                }
                if (mode_ == 2 && frame_ >= TYPE_LOTTERY_SELECT) {
                    apdat_.DrawFukidashi(g, x1+w1/2, y1+h1-5-36, AppData.FUKIDASHI_YATTA, frame_);
                }

                px = mx;
                py = y1 + 5;
                if (mode_ == 0) {
                    py -= 3;
                    // Each row of the selectable job list has an icon, a name and a cost. The cost
                    // uses number style 38 when it does not exceed save_.ints[15], and 41
                    // otherwise.
                    for (int i = 0; i < list1_.Length; i++) {
                        data.JobData job2 = apdat_.jobData_[list1_[i]];
                        int cmdx = px + 20;
                        int color = select_ == i? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30);
                        if (select_ == i) {
                            g.SetColor(AppData.COLOR_SELECT_BG);
                            g.FillRect(cmdx-1, py - 1, mw - cmdx + 2, 14);
                        }
                        // Same touch-id scheme as the other lists: 131072 ORed with the job's
                        // index in list1_.
                        GameView.AddTouch(g, 11, cmdx - 1, py - 1, mw - cmdx + 2, 14, 131072 | i);
                        apdat_.resCom_.DrawSeb(g, px, py - 3, TYPE_LVUP_TECHNOLOGY_LIST, job2.icon_);

                        g.SetColor(color);
                        g.DrawString(job2.name_, px + 20, py);
                        apdat_.resCom_.DrawSebAnchor(g, mw - 26, py, TYPE_CHOOSE_PARTS_SE, 0, Graphics.RIGHT);

                        int cost = job2.cost_;
                        apdat_.DrawNumImage(g,
                            cost <= (int)apdat_.save_.ints[15]? 38 : 41, 
                                job2.cost_, mw, py, 0, Graphics.RIGHT);
                                    
                        if (select_ == i)
                            apdat_.resCom_.seb[2].Draw(g, px - 10, py + 6, apdat_.resCom_.img);

                        py += 20;
                    }

                    // The text under the list is the explanation of the highlighted job. It is
                    // wrapped to the width left of the hanger.
                    data.JobData nextjob = apdat_.jobData_[list1_[select_]];
                    py = p[8] - 22;
                    TextLayout.Draw(g, nextjob.explain_,
                        p[9], py, x1 - p[9], 12, Graphics.GetColorOfRGB(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200),
                        0, 2);
                }
                else {
                    py = p[6] + 9;
                    // In modes 1 and 2 the progress label is shown. The gauge appears only in
                    // mode_ 1 while frame_ is below TYPE_NEW_FIELD.
                    if (mode_ == 1 || mode_ == 2) {
                        g.SetColor(Graphics.GetColorOfRGB(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200));
                        g.DrawString("転職中", 
                            px+(mw-px)/2, py+20, Graphics.HCENTER);
                        int lframe = frame_;
                        if (mode_ == 1 && frame_ < TYPE_NEW_FIELD) {
                            apdat_.DrawGauge(g, px + (mw - px) / 2 - 50, py + 50, TYPE_PAWN_SHOP, frame_, 50, 1);
                        }
                    }
                    // The done text slides up into a 12 px clip: posy = base + 12 - min(frame_ -
                    // TYPE_SALVAGE, 12). When the difference is 4, the text is 8 px low. From 12
                    // on it has settled, and in mode_ 2 it is already settled.
                    if (mode_ == 2 || (mode_ == 1 && frame_ >= TYPE_REINFORCE_CONFIRM)) {
                        int posy = py + 50;
                        g.SetClip(0, posy, view_.GetGameWidth(), 12);
                        if (mode_ == 1) {
                            int adjust2 = frame_ - TYPE_SALVAGE;
                            posy = posy + 12 - AppData.ClampMax(adjust2, 12);
                        }
                        g.SetColor(0, 0, 255);
                        g.DrawString("完了!!", px + (mw - px) / 2, posy, Graphics.HCENTER);
                        g.ClearClip();
                    }
                    GameView.AddTouch(2);
                }

                px = p[9] + 3;
                py = GetBoxFooterY(p[8]);
                py = p[2] - 32 - 1;
                // The main stats are laid out three per row, 16 px apart. Column i % 3 comes from
                // GetEvenlyDivisionArea, and the row comes from i / 3.
                for (int i = 0; i < data.Character.MAIN_STATUS.Length; i++) {
                    int cstr = data.Character.MAIN_STATUS[i];
                    int posx = p[9] + 2;
                    int area1 = p[7];
                    int[] area2 = apdat_.GetEvenlyDivisionArea(posx, area1, 5, i % 3, 3);
                    int y = py + (i / 3) * 16;
                    g.SetColor(Graphics.GetColorOfRGB(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200));
                    g.DrawString(data.Character.STATUSNAME[cstr], area2[0], y);
                    // In mode_ 0 each stat shows its current value and an up or down arrow from
                    // the sign of the selected job's status_ entry. That entry is indexed by the
                    // loop position i, not by the stat id.
                    if (mode_ == 0) {
                        apdat_.DrawNumImage(g, 25, chara_.GetStatus(cstr), area2[1] - 10, y + 1, 0, Graphics.RIGHT);
                        data.JobData job3 = apdat_.jobData_[list1_[select_]];
                        int ratio = job3.status_[i];
                        if (ratio > 0)
                            apdat_.resCom_.DrawSeb(g, area2[1] - 8, y, 35, 11);
                        else if (ratio < 0)
                            apdat_.resCom_.DrawSeb(g, area2[1] - 8, y, 36, 11);
                    }
                    else if (mode_ == 2) {
                        // In mode_ 2, qlist1_ is indexed by stat id. Entry [1] holds the value
                        // after the change and entry [2] the change itself. From 13 frames in, the
                        // change blinks during two windows. An unchanged stat shows its value
                        // after frame 39. A changed stat slides its new value up into a clip after
                        // frame 44, in a sprite style chosen by the sign.
                        int addSt = qlist1_[cstr][2];
                        int lframe = frame_ - 13;
                        if (lframe >= 0) {
                            if (lframe < 10 || (20 < lframe && lframe < 40)) {
                                if (addSt < 0) {
                                    g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
                                    g.DrawString(JString.ValueOf(addSt), area2[1] - 10, y, Graphics.RIGHT);
                                }
                                else if (addSt > 0) {
                                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
                                    g.DrawString("+"+addSt, area2[1] - 10, y, Graphics.RIGHT);
                                }
                            }
                            if (addSt == 0) {
                                if (39 < lframe)
                                    apdat_.DrawNumImage(g, 25, qlist1_[cstr][1], area2[1] - 10, y+1, 0, Graphics.RIGHT);
                            }
                            else if (44 < lframe) {
                                g.ClipRect(0, y, view_.GetGameWidth(), 12, true);
                                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                                cid = 25;
                                if (addSt > 0) cid = 35;
                                else if (addSt < 0) cid = 36;
                                apdat_.DrawNumImage(g, cid, qlist1_[cstr][1], area2[1] - 10, y+1 + Graph.Easing(12, 0, 12, lframe - 44, 0), 0, Graphics.RIGHT);
                                g.PopClip();
                            }
                        }
                    }
                }
                // After TYPE_SALE_PLANE_SELECT frames in mode_ 2, a corner sprite blinks,
                // alternately shown and hidden for 12 frames each, counted from TYPE_CREATE_PC.
                if (mode_ == 2 && TYPE_SALE_PLANE_SELECT < frame_) {
                    int framesab = frame_ - TYPE_CREATE_PC;
                    if (framesab / 12 % 2 == 0) {
                        apdat_.resCom_.DrawSeb(g, p[1] - 12, p[2] - 8, 0, 2);
                    }
                }
            }
            else if (type_ == TYPE_SKILL_SELECT) { // どれを使うか
                int[] p = DrawWindow(g, 218, TYPE_BUY_BILLING_ITEM, "どれを使いますか？", 8, 24, 21, 4);
                int px = p[9] + 10;
                int py = GetBoxHeaderY(p[6]);

                // isFieldForm is true when form 0 is the field form. It decides which usability
                // check applies and which footer message is shown.
                bool isFieldForm = formMan_.GetForm(0) == apdat_.frmField_;

                apdat_.DrawHuman(g, px, py + 13, 1, 2, chara_, 0, 0, -1);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString(chara_.name_, px + 20, py);
                // 10 - 12 is -2, so the fuel-cost heading is right-aligned 2 px past p[7].
                g.DrawString("消費FP", p[7] - (10 - 12), py, Graphics.RIGHT);

                py = p[6] + 10;
                for (int i = 0; i < list1_.Length; i++) {
                    data.SkillData skill = list1_[i] == -1 ? null : apdat_.skillData_[list1_[i]];
                    int color = select_ == i ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30);

                    // Rows the fighter cannot use now, given the field/battle state and card_, are
                    // drawn in a grey. They still get a touch region.
                    if (!fighter_.CheckUsableSkill(skill, isFieldForm, card_, null)) {
                        color = Graphics.GetColorOfRGB(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                    }

                    if (select_ == i) {
                        int w = px + 20;
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect(w - 1, py - 2, p[7] - 10 - w + 2, 16);
                    }
                    GameView.AddTouch(g, 11, (px + 20) - 1, py - 2, p[7] - 10 - (px + 20) + 2, 16, 131072 | i);
                    if (skill != null) {

                        apdat_.DrawIcon(g, px,  py - 1, skill, chara_.skillLevel_[skill.id_], 
                            fighter_.CheckUsableSkill(skill, isFieldForm, card_, null)
                            );
                        g.SetColor(color);
                        g.DrawString(skill.name_, px + 20, py);
                        int slevel = chara_.skillLevel_[skill.id_];
                        if (skill.GetLevelMax() > 1) {
                            apdat_.resCom_.DrawSeb(g, px + TYPE_SWEEP_ITEM, py + 3, 10, 0);
                            apdat_.DrawSkillLevel(g, px + TYPE_NEW_PARTS, py, skill, slevel, 2);
                        }
                        // Skills that use fuel show the fighter's actual consumption. When it
                        // exceeds fighter_.status_[1], number style TYPE_TOOL_SHOP is used instead
                        // of 34.
                        if (skill.fuels_[0] > 0) {
                            int fconsume = fighter_.GetFuelConsumeSkill(skill);
                            if (fconsume <= fighter_.status_[1]) {
                                apdat_.DrawNumImage(g, 34, fconsume, p[7] - 10, py + 1, 0, Graphics.RIGHT);
                            } else {
                                apdat_.DrawNumImage(g, TYPE_TOOL_SHOP, fconsume, p[7] - 10, py + 1, 0, Graphics.RIGHT);
                            }
                        }
                        else if (skill.countsMax_[0] > 0) {
                            string strcount = "/" + skill.GetCountMax(slevel) + " 回";
                            g.SetColor(color);
                            g.DrawString(strcount, p[7] - 10, py, Graphics.RIGHT);
                            if (fighter_.unit_.skillUseNum_[skill.id_] <= 0) {
                                g.SetColor(255, 0, 0);
                            }
                            g.DrawString((long)fighter_.unit_.skillUseNum_[skill.id_], 
                                p[7] - 10 - g.GetFont().StringWidth(strcount), py, Graphics.RIGHT);
                        }

                        // The aura marker frame is 2 * auraLevel_ plus a blink bit from
                        // loopCounter_ / 2 % 2. Aura level 1 with loopCounter_ 6 gives frame 3.
                        if (card_ != null &&skill.IsUseAura() && chara_.auraLevel_ != -1) {
                            int frame = 2 * chara_.auraLevel_ + loopCounter_ / 2 % 2;
                            apdat_.resField_.DrawSeb(g, p[7] - 1, py + 13, TYPE_ESCAPE_SELECT, frame);
                        }
                    }
                    if (select_ == i)
                        apdat_.resCom_.seb[2].Draw(g, px - 10, py + 6, apdat_.resCom_.img);
                    py += 20;
                }

                py = p[8] - 22;
                data.SkillData pskill = null;
                if (list1_[select_] != -1)
                    pskill = apdat_.skillData_[list1_[select_]];
                g.SetColor(AppData.COLOR_RULED_LINE);
                g.DrawLine(p[9] + 2, py, p[7] - 2, py, 1);
                py += 4;
                if (pskill != null) {
                    int level = AppData.ClampMax(
                        chara_.skillLevel_[pskill.id_] + 1, chara_.skillLevelMax_[pskill.id_]);
                    g.SetColor(30, 30, 30);
                    g.DrawString2(pskill.GetExplain(level, null), 120, py, Graphics.HCENTER);
                }

                py = GetBoxFooterY(p[8]);
                if (pskill != null) {
                    // Footer messages in order: a skill that is not a sing skill is always active;
                    // then the field restriction; then the battle restriction; otherwise the
                    // enchant duration, the aura bonus or the prompt to touch to use.
                    if (!pskill.IsSing()) {
                        g.SetColor(TYPE_PAWN_SHOP, TYPE_PAWN_SHOP, TYPE_PAWN_SHOP);
                        g.DrawString("このスキルは常に有効です", 120, py, Graphics.HCENTER);
                    } else if (isFieldForm && !pskill.IsField()) {
                        g.SetColor(TYPE_PAWN_SHOP, TYPE_PAWN_SHOP, TYPE_PAWN_SHOP);
                        g.DrawString("フィールドでは使えません", 120, py, Graphics.HCENTER);
                    } else if (!isFieldForm && !pskill.IsBattle()) {
                        g.SetColor(TYPE_PAWN_SHOP, TYPE_PAWN_SHOP, TYPE_PAWN_SHOP);
                        g.DrawString("戦闘中は使えません", 120, py, Graphics.HCENTER);
                    } else {
                        bool extInfo = true;
                        if (pskill.IsEnchant() && pskill.enchantTurn_[0] != -1) {
                            g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                            g.DrawString("効果時間", p[9], py);

                            g.SetColor(30, 30, 30);
                            // One enchantTurn_ entry shows a fixed turn count. Several entries
                            // show the first with a trailing "〜" to mark a range.
                            if (pskill.enchantTurn_.Length == 1) {
                                g.DrawString(pskill.GetEnchantTurn(true) + "ﾀｰﾝ", p[9] + TYPE_DYMMY2 + 6, py);
                            } else {
                                g.DrawString(pskill.GetEnchantTurn(0, true)+"〜",
                                    p[9] + TYPE_DYMMY2 + 6, py);
                            }
                            extInfo = false;
                        }
                        if (extInfo) {
                            if (card_ != null && pskill.IsUseAura() && chara_.auraLevel_ != -1) {
                                g.SetColor(TYPE_PAWN_SHOP, 200, TYPE_NEW_FIELD);
                                int shot = pskill.GetAuraRevShot(chara_.auraLevel_);
                                string str = string.Empty;
                                g.SetColor(255, 255, 255);
                                // With revision type 1, the shot multiplier is written as shot /
                                // TYPE_PAWN_SHOP, then a point, then the single digit shot %
                                // TYPE_PAWN_SHOP / 10.
                                if (pskill.auraRevType_ == 1) {
                                    g.DrawStringBold("オーラを使って発射数 " + shot / TYPE_PAWN_SHOP + "."+(shot % TYPE_PAWN_SHOP / 10)+"倍!!",
                                        120, py, Graphics.GetColorOfRGB(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200), Graphics.HCENTER);
                                }
                                else if (pskill.auraRevType_ == 0) {
                                    g.DrawStringBold("オーラを使って効果アップ!!", 120, py, Graphics.GetColorOfRGB(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200), Graphics.HCENTER);
                                }
                                else if (pskill.auraRevType_ == 2) {
                                    g.DrawStringBold("オーラを使って効果時間アップ!!", 120, py, Graphics.GetColorOfRGB(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200), Graphics.HCENTER);
                                }
                            }
                            else {
                                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                                g.DrawString("タッチで使用します", 120, py, Graphics.HCENTER);
                            }
                        }
                    }
                }
            }
            else if (type_ == TYPE_ARMS_SELECT) { // アームズ選択
                int gw = view_.GetGameWidth();
                int h = TYPE_DUMMY1;
                int ghx = 0;
                // The arms panel slides up from the bottom edge by h over 4 frames using the
                // easing helper. All of its coordinates come from ghx and ghy.
                int ghy = view_.GetGameHeight() + Graph.Easing(0, -h, 4, frame_, TYPE_LVUP_TECHNOLOGY_CONFIRM);
                apdat_.resBattle_.DrawSeb(g, ghx, ghy, 5);

                int gx = ghx + 9;
                int py = ghy + 5;
                int gw1 = ghx+gw-3 - gx - TYPE_TEAM_INFO;
                int gh = ghy+h-2 - py;
                int cx = gx + gw1 - 12;
                // arms are the aircraft's parts group 1. Each qlist1_ row holds a slot index into
                // it and a usable flag.
                game.Parts[] arms = fighter_.airplane_.parts_[1];
                for (int i = 0; i < qlist1_.Length; i++) {
                    int slot = qlist1_[i][0];
                    int cy = py + 5 + i * 18;

                    // The selected row's marker switches between two glyphs every 8 loopCounter_
                    // ticks.
                    if (select_ == i) {
                        g.SetColor(0, 244, 30);
                        g.FillRect(gx - 1, cy - 1, cx - gx + 2, 14);

                        g.SetColor(TYPE_ESTIMATE_BONUS, 255, 217);
                        g.DrawString(loopCounter_ / 8 % 2 == 0? "■" : "◆" ,gx+4, cy);
                    }
                    GameView.AddTouch(g, 11, gx - 1, cy - 1, cx - gx + 2, 14, 131072 | i);
                    // A row with slot -1 or an empty slot keeps its highlight and touch region but
                    // draws no content.
                    if (slot != -1) {
                        if (arms[slot] != null) {
                            game.Parts arm = arms[slot];
                            apdat_.DrawIcon(g, gx+20, cy -2, arm, false, true, true, true, (game.Airplane)null);
                            float alpha = 1;
                            // Alpha drops to half when the arm has no uses left or its row is not
                            // flagged usable. It scales every colour used for that row.
                            if (arm.useNum_ <= 0 || qlist1_[i][1] != 1) {
                                alpha = .5f;
                            }

                            int color;
                            int color2 = 0;
                            if (select_ == i) {
                                color = Graphics.GetColorOfRGB(
                                    (int)(3f * alpha), (int)(45f * alpha), (int)(85f * alpha));
                                g.SetColor(color);
                                g.DrawString(arm.GetName(), gx+40, cy);
                            } else {
                                color = Graphics.GetColorOfRGB(
                                    (int)(55f*alpha), (int)(255f*alpha), (int)(128f*alpha));
                                color2 = Graphics.GetColorOfRGB(
                                    (int)(0f*alpha), (int)(87f*alpha), (int)(27f*alpha));
                                g.SetColor(color);
                                g.DrawString(arm.GetName(), gx+40, cy);
                            }

                            if (arm != null && fighter_.airplane_.IsArmsBonus(arm)) {
                                apdat_.resCom_.DrawSebAnchor(g, cx - 1, cy, 208, 0, Graphics.RIGHT);
                            }

                            int sx = 4;
                            int sy = 4;
                            int sw = 3;
                            int sh = 3;
                            // One pip is drawn per GetSpeck(10) unit. Up to 6 pips go in two
                            // columns and more go in three narrower columns. iy counts rows from
                            // the bottom: with 4 pips, pips 0 and 1 go in the lower row and pips 2
                            // and 3 above.
                            int speck = arm.GetSpeck(10);
                            int numx = 2;
                            if (speck > 6) {
                                numx = 3;
                                sx--;
                                sw--;
                            }
                            else {
                                sx++;
                            }

                            for (int si = 0; si < speck; si++) {
                                int ix = si % numx;
                                int iy = speck / numx - 1 - si / numx;
                                int posx = gx + gw1 - ((numx - 1) * sx + sw) + 1 + ix * sx;
                                int posy = cy + iy * sy + 1;
                                // Pips below useNum_ are the bright remaining uses. Pips up to
                                // GetUseMax() get a separate colour pair. Pips beyond that are
                                // dark.
                                if (si < arm.useNum_) {
                                    g.SetColor((int)(0f*alpha), (int)(87f*alpha), (int)(27f*alpha));
                                    g.FillRect(posx, posy, sw, sh);
                                    g.SetColor((int)(55f*alpha), (int)(255f*alpha), (int)(128f*alpha));
                                    g.FillRect(posx, posy, sw - 1, sh-1);
                                } else if(si < arm.GetUseMax()) {
                                    g.SetColor(TYPE_MERCENARY_EXPIRED, 30, TYPE_NEW_FIELD);
                                    g.FillRect(posx, posy, sw, sh);
                                    g.SetColor(255, TYPE_PLANE_COMMAND_MENU, TYPE_DIALOG_MONEY);
                                    g.FillRect(posx, posy, sw - 1, sh - 1);
                                } else {
                                    g.SetColor((int)(3f*alpha), (int)(45f*alpha), (int)(85f*alpha));
                                    g.FillRect(posx, posy, sw, sh);
                                }
                            }
                        }
                    }
                }

                int gx2 = ghx + gw - TYPE_TOWN_SHOP;
                int gw3 = ghx + gw - 9 - gx2;
                int cx2 = gx2 + 5;
                int cy2 = py+5;
                // The detail panel appears only when select_ is inside qlist1_ and points at an
                // occupied slot. It lists the attribute name, GetSpeck(12), then "x" with
                // GetSpeck(13).
                if (select_ < qlist1_.Length && qlist1_[select_][0] != -1 
                    && arms[qlist1_[select_][0]] != null) {
                    game.Parts arm = arms[qlist1_[select_][0]];
                    g.SetColor(TYPE_ESCAPE_SELECT, 255, TYPE_DECORATION_INFO);
                    g.DrawStringBold(apdat_.attributeData_[arm.GetAttribute()].name_,
                        cx2, cy2, Graphics.GetColorOfRGB(0, TYPE_MERCENARY_EXPIRED, 27));
                    g.DrawStringBold(""+arm.GetSpeck(12), 
                        gx2 + gw3, cy2, Graphics.GetColorOfRGB(0, TYPE_MERCENARY_EXPIRED, 27), Graphics.RIGHT);
                    cy2 += 18;
                    g.DrawStringBold("x "+arm.GetSpeck(13), gx2+gw3, cy2, Graphics.GetColorOfRGB(0, TYPE_MERCENARY_EXPIRED, 27), Graphics.RIGHT);
                    cy2 += 18;

                    for (int i = 0; i < ((Vector<object>)arm.specialEffects_).Size(); i++) {
                        int[] value2 = ((int[])((Vector<object>)arm.specialEffects_).ElementAt(i));
                        SpecialEffectData data = apdat_.specialEffectData_[value2[0]];
                        // Only special effects tied to neither a parts speck nor an airplane speck
                        // are listed here, one per 18 px line.
                        if (data.partsSpeck_ == -1 && data.airplaneSpeck_ == -1) {
                            string s = data.name_;
                            g.DrawTextBold(s, cx2, cy2, 40, Graphics.GetColorOfRGB(0, TYPE_MERCENARY_EXPIRED, 27), 0);
        
                            if (data.Check(2)) {
                                string str2 = null;
                                // Positive values get a "+" and negative ones keep their own sign.
                                // A value2[2] of 1 appends "%". A zero value adds no sign.
                                if (value2[1] > 0) str2 = "+" + value2[1];
                                else if(value2[1] < 0) str2 = "" + value2[1];
                                if (value2[2] == 1) str2 += "%";

                                if (str2 != null)
                                    g.DrawString(str2, gx2 + gw3, cy2, Graphics.RIGHT);
                            }
                            cy2 += 18;
                        }
                    }
                }
            }
            else if (type_ == TYPE_ESCAPE_SELECT || type_ == TYPE_SKILL_CHARA
                || type_ == TYPE_FIGHTER_STATUS_LIST) {
                // The same list layout serves three purposes. Only the title, the question line
                // and the per-row details differ by type_.
                string s = string.Empty;
                if (type_ == TYPE_ESCAPE_SELECT) s = "街へ退却";
                if (type_ == TYPE_SKILL_CHARA) s = "スキルを使う";
                if (type_ == TYPE_FIGHTER_STATUS_LIST) s = "機体の状態一覧";

                int[] p = DrawWindow(g, 218, TYPE_BUILD_FINISH, s, 8, 24, 21, 4);
                int px = p[9] + 10;
                int py = GetBoxHeaderY(p[6]);
                g.SetColor(30, TYPE_PAWN_SHOP, 200);
                if (type_ == TYPE_ESCAPE_SELECT) g.DrawString("誰を退却させますか？", 120, py, Graphics.HCENTER);
                if (type_ == TYPE_SKILL_CHARA) g.DrawString("誰がスキルを使いますか？", 120, py, Graphics.HCENTER);
                if (type_ == TYPE_FIGHTER_STATUS_LIST) g.DrawString("誰の状態を見ますか？", 120, py, Graphics.HCENTER);
                py = p[6] + 14;
                // Fighter rows are 28 px apart. A null fighter still gets a highlight and a touch
                // region, but no figure or details.
                for (int i = 0; i < fighters_.Length; i++) {
                    game.Fighter ufighter = fighters_[i];
                    int color = select_ == i ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30);
                    if (select_ == i) {
                        int w = px + 20;
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect(w - 1, py-5, p[7] - 10 - w + 2, 22);
                    }
                    GameView.AddTouch(g, 11, (px + 20) - 1, py - 5, p[7] - 10 - (px + 20) + 2, 22, 131072 | i);

                    if (ufighter != null) {
                        data.Character uchara = ufighter.pilot_;
                        apdat_.DrawHuman(g, px + 8, py + 12, 1, 2, uchara, 0, 0, -1);
                        if (type_ == TYPE_ESCAPE_SELECT) {
                            g.SetColor(color);
                            g.DrawString(uchara.name_, px+20, py);
                        } else if (type_ == TYPE_SKILL_CHARA) {
                            g.SetColor(color);
                            g.DrawString(uchara.omit_, px + 20, py);
                            int n2 = 0;
                            int max = uchara.GetEquipSkillMax();
                            // Equipped skills are read from the last slot back to the first, and
                            // empty (-1) slots are skipped. n2 counts only the icons drawn, so
                            // they pack together 15 px apart.
                            for (int j = 0; j < max; j++) {
                                int sid = uchara.equipSkill_[max - 1 - j];
                                if (sid == -1) continue;

                                data.SkillData skill = apdat_.skillData_[sid];
                                int px2 = p[7] - TYPE_EMBLEM_SELECT - 14 + (n2 - 3) * 15 + 5;
                                apdat_.DrawIcon(g, px2, py - 1, skill, (int)uchara.skillLevel_[skill.id_], ufighter.CheckUsableSkill(skill, true, null, null));
                                n2++;
                            }
                        }
                        else if (type_ == TYPE_FIGHTER_STATUS_LIST) {
                            g.SetColor(color);
                            g.DrawString(uchara.omit_, px + 20, py);
                            int max = 3;
                            // Three enchant icon slots are always drawn, with null when there is
                            // no enchant for a slot. ".." follows the last slot when the fighter
                            // has more than three.
                            for (int j = 0; j < max; j++) {
                                game.Fighter.Enchant ec = null;
                                if (j < ((Vector<object>)ufighter.enchants_).Size()) {
                                    ec = ((game.Fighter.Enchant)((Vector<object>)ufighter.enchants_).ElementAt(j));
                                }
                                int w = p[7] - TYPE_EMBLEM_SELECT - 14 + (j - (max-1)) * 15;
                                int px2 = w;
                                int py2 = py-1;
                                apdat_.DrawEnchantIcon(g, px2, py2, ec);
                                if (j == max - 1 && ((Vector<object>)ufighter.enchants_).Size() > max) {
                                    g.SetColor(color);
                                    g.DrawString("..", w + 14+1, py);
                                }
                            }
                        }

                        int ty = py - 3;
                        // Two status bars come from StatusBox.STATUSTABLE. When the first table
                        // entry is 0 and that status is at or below zero, the aircraft durability
                        // gauge is drawn instead, 2 px lower.
                        for (int j = 0; j < 2; j++) {
                            int adjust = p[7] - TYPE_LOTTERY_SELECT;
                            int statuscb = game.StatusBox.STATUSTABLE[j];
                            int status = ufighter.GetStatus(statuscb);
                            int[] statuses = game.StatusBox.STATUSSEB[j];
                            int statusMax = ufighter.GetStatusLimit(statuscb)[1];
                            int drawStatusMax = statusMax;

                            if (statuscb == 0 && status <= 0) {
                                apdat_.DrawDurabilityGauge(g, p[7] - 10, ty-1, p[7] - 10 - (adjust - 3), ufighter.airplane_, true, 4);
                                ty += 2;
                            }
                            else {
                                apdat_.resField_.DrawSeb(g, adjust + 3, ty, statuses[0]);
                                game.StatusBox.DrawStatusBar(g, adjust + 20, ty+1, status, statusMax, drawStatusMax, statuscb);
                                apdat_.DrawNumImage(g, statuses[1], status, p[7] - 10, ty, 0, Graphics.RIGHT);
                            }
                            ty += 10;
                        }
                    }

                    if (select_ == i)
                        apdat_.resCom_.seb[2].Draw(g, px - 10, py + 6, apdat_.resCom_.img);
                    py += 28;
                }

                py = GetBoxFooterY(p[8]);
                // The footer describes fighters_[select_]. Every field it uses is guarded by a
                // null check on that fighter.
                game.Fighter ufighter2 = fighters_[select_];
                bool bUnitFighter = false;
                if (ufighter2 != null && ufighter2.pilot_.type_ == 2) bUnitFighter = true;
                // The retreat screen shows the aircraft name and a durability gauge. The other two
                // screens show the weapon magazines 23 px apart, the pilot's job icon and name,
                // and the pilot's level.
                if (type_ == TYPE_ESCAPE_SELECT) {
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("搭乗機", p[9], py);
                    if (ufighter2 != null) {
                        g.SetColor(30, 30, 30);
                        g.DrawString(ufighter2.airplane_.GetName(), p[9] + 36 + 10, py);
                    }
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("耐久度", p[7] - TYPE_DYMMY2, py, Graphics.RIGHT);
                    if (ufighter2 != null) {
                        apdat_.DrawDurabilityGauge(g, p[7], py, 45, ufighter2.airplane_, true, Graphics.RIGHT);
                    }
                }
                else {
                    data.Character uchara = null;
                    if (ufighter2 != null) uchara = ufighter2.pilot_;
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString("兵器", p[9], py);
                    if (ufighter2 != null) {
                        for (int i = 0; i < ufighter2.airplane_.parts_[1].Length; i++) {
                            game.Parts arm = ufighter2.airplane_.parts_[1][i];
                            int posx2 = p[9] + 24 + 5 + i * 23;
                            apdat_.DrawIconMagazine(g, posx2, py - 2, arm, true, true, true, null);
                        }
                    }
                    if (uchara != null) apdat_.resCom_.DrawSeb(g, p[7] - TYPE_LVUP_TECHNOLOGY_CONFIRM - 20, py-3, TYPE_LVUP_TECHNOLOGY_LIST, uchara.GetJob().icon_);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    if (uchara != null) g.DrawString(uchara.GetJob().name_, p[7] - TYPE_LVUP_TECHNOLOGY_CONFIRM, py);
                    apdat_.resCom_.DrawSeb(g, p[7] - 30, py + 4, 10, 0);
                    if (uchara != null)
                        apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, uchara.level_, p[7], py, 0, Graphics.RIGHT);
                }
            }
            else {
                // Every other type_ is drawn by _draw3b.
                _draw3b(g);
            }
        }

        }
    }
