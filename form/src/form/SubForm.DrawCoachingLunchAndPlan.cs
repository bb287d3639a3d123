/*
 * Draws one dialog per call, picked by type_: stat allocation for special coaching, the animated
 * coaching scene, the lunch list, a fighter's status page with enchant effects, expedition
 * preparation, and a news notice; any other type is passed to _draw5. Each branch opens a window
 * with DrawWindow and lays out against the returned array, where indices 6, 7, 8, 9, 10 and 11 act
 * as top, right, bottom, left, width and height. It then draws content and registers touch regions
 * through GameView.AddTouch, whose IDs pack a row or slot index under a flag bit. Mostly it reads
 * state set elsewhere (select_, selects_, mode_, frame_, scrollValue_, list1_, qlist1_). It also
 * writes screen positions into qlist2_ and qlist3_, marks drawn lunch items as read, and creates
 * textLay_ on first use.
 */
namespace form
{
    using data;
    using game;
    using java.lang;
    using java.util;
    using bririlin.unity.graph;
    using bririlin.unity.surface;
    using bririlin.unity.ui;
    using bririlin.unity.util;
    using main;
    using surface;

    public partial class SubForm : MyFormBase, JRunnable
    {
        /// <summary>
        /// The branches are independent: exactly one runs per call, chosen by type_. Movement and
        /// blinking come from loopCounter_ and frame_, which this method reads but never advances.
        /// </summary>
        private void _draw4b(Graphics g)
        {
            if (this.type_ == TYPE_POWERUP_CHARA_PLAN)
            {
                // The window height grows by two units for every MAIN_STATUS entry, so adding a
                // main status stretches the dialog without other layout changes.
                int[] rect = DrawWindow(g, 218, TYPE_DIALOG_MEDAL + Character.MAIN_STATUS.Length * 2, "特別指導", 8, 24, 21, 4);
                int textY = GetBoxHeaderY(rect[6]);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("鍛えたい能力へ割り振りましょう", 120f, (float) textY, 2);
                // textY switches from the header line to the first row, 8 below the content top;
                // each row is then rowHeight (21) below the previous one.
                textY = rect[6] + 8;
                int x = rect[9] + 10;
                int y = textY;
                int rowHeight = 21;
                // The divider x splits the window: gauges, icons and values sit to its left and
                // the allocation box to its right. The vertical line drawn next marks that split.
                int divider = TYPE_LOGIN_BONUS;
                g.SetColor(AppData.COLOR_LINE);
                g.DrawLine((float) divider, (float) (rect[6] + 4), (float) divider, (float) (rect[8] - 5), 1f);
                for (int index = 0; index < Character.MAIN_STATUS.Length; index++)
                {
                    int status = Character.MAIN_STATUS[index];
                    // The gauge ends 8 short of the divider, so it never touches the dividing
                    // line.
                    this.apdat_.DrawPowerupGauge(g, x, (y + 12) + 1, (divider - 8) - x, this.chara_, status);
                    this.apdat_.resCom_.DrawSeb(g, (float) x, (float) (y - 1), TYPE_RECRUIT_LIST, Character.STATUSICONS[status]);
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString(Character.STATUSNAME[status], (float) (x + 0x12), (float) y);
                    // Two numbers per row: the current status value after the name, and
                    // powerupStatus_ right-aligned so it ends 8 left of the divider.
                    this.apdat_.DrawNumImage(g, 0x23, (long) this.chara_.GetStatus(status), (float) (x + TYPE_ANALYZE), (float) (y + 1), 0, 4);
                    this.apdat_.DrawNumImage(g, TYPE_CONTACT, (long) this.chara_.powerupStatus_[status], (float) (divider - 8), (float) (y + 4), 0, 4);
                    int boxWidth = 0x1c;
                    // The box is 28 wide and ends 18 inside the window's right edge. For example,
                    // with rect[7] = 220 the box spans x 174 to 202.
                    int boxX = (rect[7] - 0x12) - boxWidth;
                    int boxY = y + 3;
                    // select_ is compared with the row index, not the status id, so the cursor
                    // counts rows of MAIN_STATUS.
                    if (this.select_ == index)
                    {
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect((float) boxX, (float) (boxY - 1), (float) boxWidth, 14f);
                    }
                    this.apdat_.resCom_.DrawSebAnchor(g, (float) (divider + 8), (float) boxY, TYPE_CHOOSE_PARTS_SE, 0);
                    // list1_ is indexed by status id while the touch ID carries the row index. The
                    // decrease arrow appears only when the row already holds points. It bobs one
                    // pixel outward every 5 ticks, from (loopCounter_ / 5) % 2.
                    if (0 < this.list1_[status])
                    {
                        GameView.AddTouch(g, 26, boxX - 2 - ((this.loopCounter_ / 5) % 2), boxY + 5, this.apdat_.resCom_.seb[0x2c], 0, 0x20000 | index);
                    }
                    // The increase arrow is offered only while the saved counter at ints[15] is
                    // positive. Both arrows share the row's touch ID and are told apart by the 0
                    // or 1 passed just before it.
                    if (0 < ((int) this.apdat_.save_.ints[15]))
                    {
                        GameView.AddTouch(g, 27, boxX + boxWidth + 2 + ((this.loopCounter_ / 5) % 2), boxY + 5, this.apdat_.resCom_.seb[0x2c], 1, 0x20000 | index);
                    }
                    this.apdat_.DrawNumImage(g, 0x26, (long) this.list1_[status], (float) (boxX + (boxWidth / 2)), (float) boxY, 0, 2);
                    y += rowHeight;
                }
                int footerY = GetBoxFooterY(rect[8]);
                this.apdat_.DrawResident(g, rect[9] + 1, footerY + 14, 2, (this.loopCounter_ / 11) % 2, this.apdat_.characters_[11]);
                this.apdat_.DrawHuman(g, rect[7] - 1, footerY + 14, 3, this.apdat_.GetBodyFrame(3, this.loopCounter_), this.chara_, 0, 0, -1);
                // The total runs over all of list1_, not only MAIN_STATUS entries. With zero
                // points the command is drawn grey and no touch is registered, so starting needs
                // at least one allocated point.
                int total = 0;
                for (int index = 0; index < this.list1_.Length; index++)
                {
                    total += this.list1_[index];
                }
                if (total == 0)
                {
                    g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                }
                else
                {
                    g.SetColor(0x1e, 0x1e, 0x1e);
                }
                // select_ == 8 highlights the command, which assumes the status rows never reach
                // index 8.
                int[] cmd_pose = DrawCommand(g, "スタート", TYPE_CARD_SELECT, footerY, 2, this.select_ == 8, 5, this.select_ == 8);
                if (total > 0)
                {
                    // 0x20008 is the row encoding 0x20000 | 8, so input handling can treat the
                    // command as row 8.
                    GameView.AddTouch(g, 2, cmd_pose[0], cmd_pose[1], cmd_pose[2], cmd_pose[3], 0x20008, TouchOption.Create(2));
                }
            }
            else if (this.type_ == TYPE_POWERUP_CHARA_EXEC)
            {
                // The coaching scene draws nothing, not even its window, unless this form is the
                // top form.
                if (!this.apdat_.IsTopForm(this))
                {
                    return;
                }
                int[] rect = DrawWindow(g, 218, TYPE_BUILD_FINISH, "特別指導", 8, 8, 8, 0);
                int left = rect[9];
                int top = rect[6];
                int width = rect[10];
                int height = TYPE_LVUP_TECHNOLOGY_CONFIRM;
                // Everything up to ClearClip is clipped to the scene strip, which has the window's
                // content width and a fixed height.
                g.SetClip((float) left, (float) top, (float) width, (float) height);
                int groundY = (top + height) + TYPE_PHOTO_BONUS;
                // list1_[0] is the scroll distance that drives every parallax layer below.
                int scroll = this.list1_[0];
                int tileWidth = this.apdat_.resRunway_.seb[0].GetBoundingRect(0)[2];
                for (int tileX = left; tileX < (left + width); tileX += tileWidth)
                {
                    // This row of tiles sits on the scene's bottom edge and ignores scroll, so it
                    // stays still while the ground moves.
                    this.apdat_.resRunway_.DrawSeb(g, (float) tileX, (float) (top + height), 0, 0);
                }
                tileWidth = this.apdat_.resRunway_.seb[3].GetBoundingRect(0)[2];
                int backOffset = TYPE_MEDAL_SHOP2;
                // Tiling starts one full tile left of the scrolled offset so the left edge has no
                // gap. For example, with tileWidth 32 and scroll 70, 70 % 32 = 6, so tiles start
                // at left - 38, then left - 6, then left + 26, and so on.
                for (int tileX = (left - (scroll % tileWidth)) - tileWidth; tileX < (left + width); tileX += tileWidth)
                {
                    this.apdat_.resRunway_.DrawSeb(g, (float) tileX, (float) groundY, 3, 0);
                }
                // Five background layers, each shifted by scroll * speed / TYPE_PAWN_SHOP. Layer 4
                // and the default use speed TYPE_PAWN_SHOP, so they move at the same rate as the
                // ground. Layers 0 to 3 sit higher by the fixed amounts below, and layers 2 and 3
                // share the same speed and height.
                for (int layer = 0; layer < 5; layer++)
                {
                    int speed = TYPE_PAWN_SHOP;
                    int layerY = groundY - backOffset;
                    if (layer == 0)
                    {
                        speed = 20;
                        layerY -= TYPE_SKILL_CHARA;
                    }
                    else if (layer == 1)
                    {
                        speed = 0x19;
                        layerY -= 40;
                    }
                    else if (layer == 2)
                    {
                        speed = 50;
                        layerY -= 20;
                    }
                    else if (layer == 3)
                    {
                        speed = 50;
                        layerY -= 20;
                    }
                    else if (layer == 4)
                    {
                        speed = TYPE_PAWN_SHOP;
                    }
                    tileWidth = this.apdat_.resRunway_.seb[4].GetBoundingRect(layer)[2];
                    // Layer 3 repeats 40 pixels wider than its image, which leaves spacing between
                    // copies.
                    if (layer == 3)
                    {
                        tileWidth += 40;
                    }
                    // Multiplying before dividing keeps the fractional speed ratio with integer
                    // math, and the modulo keeps the start within one tile of the left edge.
                    for (int tileX = (left - (((scroll * speed) / TYPE_PAWN_SHOP) % tileWidth)) - tileWidth; tileX < (left + width); tileX += tileWidth)
                    {
                        this.apdat_.resRunway_.DrawSeb(g, (float) tileX, (float) layerY, 4, layer);
                    }
                }
                // list1_[1] and list1_[2] are offsets of the character and partner from a shared
                // base x, and list1_[3] is the points value shown over the character. list2_[0..1]
                // give the character's pose and frame, and list2_[3..4] the partner's sprite and
                // frame.
                int charaX = TYPE_CARD_SELECT + this.list1_[1];
                int partnerX = TYPE_CARD_SELECT + this.list1_[2];
                int points = this.list1_[3];
                int partnerY = (top + height) - 5;
                this.apdat_.resGame_.DrawSeb(g, (float) partnerX, (float) partnerY, this.list2_[3], this.list2_[4]);
                int charaY = (top + height) - 5;
                this.apdat_.DrawHuman(g, charaX, charaY, this.list2_[0], this.list2_[1], this.chara_, 0, 0, -1);
                // The aura balloon shows only during the first 30 frames of mode 2, and only for
                // characters whose useAuraType_ is 1.
                if (((this.mode_ == 2) && (this.chara_.useAuraType_ == 1)) && (this.frame_ < 30))
                {
                    this.apdat_.DrawFukidashi(g, (float) charaX, (float) (charaY - 0x23), AppData.FUKIDASHI_AURA, this.frame_);
                }
                // -1 in list1_[5] means the partner has no balloon; otherwise it names the balloon
                // and list1_[6] gives its frame.
                if (this.list1_[5] != -1)
                {
                    this.apdat_.DrawFukidashi(g, (float) partnerX, (float) (partnerY - 40), this.list1_[5], this.list1_[6]);
                }
                if (this.mode_ == 5)
                {
                    // In result mode 5, list1_[7] picks the character's balloon (0, 1 or 2). Any
                    // other value shows no balloon but still gets the third message further down.
                    switch (this.list1_[7])
                    {
                        case 0:
                            this.apdat_.DrawFukidashi(g, (float) charaX, (float) (charaY - 0x23), AppData.FUKIDASHI_TSUKARETA, this.frame_);
                            break;

                        case 1:
                            this.apdat_.DrawFukidashi(g, (float) charaX, (float) (charaY - 0x23), AppData.FUKIDASHI_YATTA, this.frame_);
                            break;

                        case 2:
                            this.apdat_.DrawFukidashi(g, (float) charaX, (float) (charaY - 0x23), AppData.FUKIDASHI_YOKUDEKITA, this.frame_);
                            break;
                    }
                }
                // The clip is cleared before the border because the border lies one pixel outside
                // the clipped strip.
                g.ClearClip();
                g.SetColor(TYPE_REPAIR_FINISH, 0x13, 0x15);
                g.DrawRect2((float) (left - 1), (float) (top - 1), (float) (width + 2), (float) (height + 2));
                if (this.mode_ >= 1)
                {
                    int pointsY = top + 7;
                    // In mode 1 the points label drops in: for frames 0 to 9 it eases from 40
                    // below its rest position to 10 above it, then over frames 10 to 14 it settles
                    // back to rest. At frame 12 the second easing is at step 2 of 5.
                    if (this.mode_ == 1)
                    {
                        if (this.frame_ < 10)
                        {
                            pointsY = Graph.Easing(pointsY + 40, pointsY - 10, 10, this.frame_, TYPE_LVUP_TECHNOLOGY_CONFIRM);
                        }
                        else
                        {
                            pointsY = Graph.Easing(pointsY - 10, pointsY, 5, this.frame_ - 10, -80);
                        }
                    }
                    if (points > 0)
                    {
                        int shakeY = pointsY;
                        // From frame 5 of mode 2 the label jitters 2 pixels on alternate frames.
                        // It stops once list1_[4] equals list1_[3].
                        if (((this.mode_ == 2) && (this.frame_ >= 5)) && (this.list1_[4] != this.list1_[3]))
                        {
                            shakeY -= (this.frame_ % 2) * 2;
                        }
                        this.apdat_.resCom_.DrawSebAnchor(g, (float) (charaX - 2), (float) shakeY, TYPE_CHOOSE_PARTS_SE, 0, 4);
                        this.apdat_.DrawNumImage(g, 0x26, (long) points, (float) charaX, (float) shakeY, 0, 0);
                    }
                    if (this.mode_ == 3)
                    {
                        // The mode 3 effect runs at half speed and stops after its last frame
                        // instead of looping.
                        int effectFrame = this.frame_ / 2;
                        if (effectFrame < this.apdat_.resEffect_.seb[TYPE_BELL_FIELD].GetMaxFrame())
                        {
                            this.apdat_.resEffect_.DrawSeb(g, (float) charaX, (float) (pointsY + 5), TYPE_BELL_FIELD, effectFrame);
                        }
                    }
                    // Records where the points label sits, in qlist2_[8], next to the per-status
                    // positions stored below.
                    this.qlist2_[8][0] = charaX;
                    this.qlist2_[8][1] = pointsY + 5;
                }
                // The status box starts 5 below the scene, and all remaining layout measures from
                // this new top.
                rect[6] = (top + height) + 5;
                this.apdat_.DrawBox(g, rect[9], rect[6], rect[7], rect[8]);
                int statusY = rect[6] + 10;
                for (int index = 0; index < Character.MAIN_STATUS.Length; index++)
                {
                    int status = Character.MAIN_STATUS[index];
                    // Each status gets an equal horizontal slice of the box, and area[2] is used
                    // as the slice's center x.
                    int[] area = this.apdat_.GetEvenlyDivisionArea(rect[9] + 5, rect[7] - 5, 0, index, Character.MAIN_STATUS.Length);
                    int rowY = statusY;
                    this.apdat_.resCom_.DrawSebAnchor(g, (float) area[2], (float) (rowY - 1), TYPE_RECRUIT_LIST, Character.STATUSICONS[status], 2);
                    // The icon position stored here is where the flash effect below is drawn.
                    this.qlist2_[status][0] = area[2];
                    this.qlist2_[status][1] = rowY + 5;
                    rowY += 0x10;
                    int numY = rowY + 1;
                    // qlist1_[status][3] is a step counter. Step 1 lifts the number 2 pixels, step
                    // 2 lifts it 1 pixel, and other values leave it in place.
                    if (this.qlist1_[status][3] != 0)
                    {
                        if (this.qlist1_[status][3] == 1)
                        {
                            numY -= 2;
                        }
                        if (this.qlist1_[status][3] == 2)
                        {
                            numY--;
                        }
                    }
                    this.apdat_.DrawNumImage(g, 0x23, (long) this.chara_.GetStatus(status), (float) area[2], (float) numY, 0, 2);
                    // Steps 1 and 2 draw the number a second time in render mode 1 over the first
                    // pass.
                    if ((this.qlist1_[status][3] != 0) && (this.qlist1_[status][3] < 3))
                    {
                        g.SetRenderMode(1, 0xff, 0xff);
                        this.apdat_.DrawNumImage(g, 0x23, (long) this.chara_.GetStatus(status), (float) area[2], (float) numY, 0, 2);
                        g.SetRenderMode();
                    }
                    rowY += 12;
                    int gaugeWidth = 20;
                    this.apdat_.DrawPowerupGauge(g, area[2] - (gaugeWidth / 2), rowY, gaugeWidth, this.chara_, status);
                    // qlist1_[status][1] is a 1-based frame for the icon effect: 0 means no
                    // effect, and the sprite frame is the value minus 1 until the sprite runs out.
                    if (this.qlist1_[status][1] != 0)
                    {
                        int effectFrame = this.qlist1_[status][1] - 1;
                        if (effectFrame < this.apdat_.resCom_.seb[TYPE_INVENTORY_SELECT].GetMaxFrame())
                        {
                            this.apdat_.resCom_.DrawSeb(g, (float) this.qlist2_[status][0], (float) this.qlist2_[status][1], TYPE_INVENTORY_SELECT, effectFrame);
                        }
                    }
                    // Steps 1 to 4 show a marker above the message line, raised by min(step - 1,
                    // 2): 0 pixels at step 1, 1 at step 2, and 2 from step 3 on.
                    if ((this.qlist1_[status][3] != 0) && (this.qlist1_[status][3] < 5))
                    {
                        this.apdat_.resCom_.DrawSebAnchor(g, (float) area[2], (float) ((rect[8] - 20) - AppData.ClampMax(this.qlist1_[status][3] - 1, 2)), TYPE_TARGET_SELECT, 0, 2);
                    }
                }
                for (int index = 0; index < this.ary1_.Size(); index++)
                {
                    // Each entry in ary1_ is an int array whose [1] and [2] are screen x and y.
                    // All entries share one frame taken from loopCounter_.
                    int[] bullet = (int[]) this.ary1_.ElementAt(index);
                    this.apdat_.resBullet_.DrawSebAnchor(g, (float) bullet[1], (float) bullet[2], TYPE_DYMMY2, this.loopCounter_ % this.apdat_.resBullet_.seb[TYPE_DYMMY2].GetMaxFrame(), 0x22);
                }
                int messageY = rect[8] - 20;
                if (this.mode_ == 5)
                {
                    string message;
                    // The message follows the same list1_[7] value as the result balloon, and any
                    // value other than 0 or 1 gets the third text.
                    if (this.list1_[7] == 0)
                    {
                        message = "経験を積みました";
                    }
                    else if (this.list1_[7] == 1)
                    {
                        message = "能力がアップしました!!";
                    }
                    else
                    {
                        message = "能力が大幅にアップしました!!";
                    }
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString(message, 120f, (float) messageY, 2);
                    // Frame() advances this sprite's animation on every draw of mode 5, so its
                    // speed follows how often this branch is drawn.
                    this.apdat_.resCom_.seb[0x2a].Frame();
                    this.apdat_.resCom_.seb[0x2a].Draw(g, (float) (rect[7] - 5), (float) (rect[8] + 5), this.apdat_.resCom_.img);
                }
                GameView.AddTouch(2);
            }
            else if (this.type_ == TYPE_LUNCH_SELECT)
            {
                int[] rect = DrawWindow(g, 218, TYPE_METHODLOAD, "お弁当の選択", 8, 24, 21, 4);
                int x = rect[9] + 10;
                int y = GetBoxHeaderY(rect[6]);
                // Scroll covers the full list with 5 visible rows. Its 0x20000 flag matches the
                // row touch IDs below.
                this.DrawScroll(g, rect, this.list1_.Length, 5, 0, 0x20000);
                int rowHeight = 0x11;
                this.apdat_.DrawResident(g, rect[9] + 8, y + 14, 1, 1, this.apdat_.characters_[5]);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("どれを持っていきますか？", 120f, (float) y, 2);
                y = rect[6] + 8;
                // Only the 5 rows from scrollValue_ are drawn, and the loop stops early at the end
                // of the list. Indices stay absolute, so select_ and touch IDs refer to list
                // positions, not screen rows.
                for (int index = this.scrollValue_; index < (this.scrollValue_ + 5); index++)
                {
                    if (index >= this.list1_.Length)
                    {
                        break;
                    }
                    ItemData item = null;
                    // An entry of -1 is the cancel row and has no item.
                    if (this.list1_[index] != -1)
                    {
                        item = this.apdat_.itemData_[this.list1_[index]];
                    }
                    bool selected = this.select_ == index;
                    int color = selected ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(0x1e, 0x1e, 0x1e);
                    if (selected)
                    {
                        int bgX = x + 20;
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect((float) (bgX - 1), (float) (y - 1), (float) (((rect[7] - 10) - bgX) + 2), 14f);
                    }
                    // The touch rectangle matches the highlight bar: it starts at x + 19 and
                    // reaches 2 pixels past rect[7] - 10.
                    GameView.AddTouch(g, 12, x + 20 - 1, y - 1, ((rect[7] - 10) - (x + 20)) + 2, 14, 0x20000 | index);
                    if (item == null)
                    {
                        g.SetColor(color);
                        g.DrawString("キャンセルする", (float) (x + 20), (float) y, 0x11);
                    }
                    else
                    {
                        this.apdat_.DrawIcon(g, x, y - 3, item, false);
                        g.SetColor(color);
                        g.DrawString(item.name_, (float) (x + 20), (float) y, 0x11);
                        // The right column shows one thing, in this order of priority: a marker if
                        // the item is the current choice (itemData_), a not-ready label if state_
                        // is 4, the price if value3_ is 0, and otherwise the ticket icon.
                        if (item == this.itemData_)
                        {
                            if (!selected)
                            {
                                g.SetColor(0, 0, 0xff);
                            }
                            g.DrawString("選択中", (float) (rect[7] - 10), (float) y, 4);
                        }
                        else if (item.state_ == 4)
                        {
                            g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                            g.DrawString("準備中", (float) (rect[7] - 10), (float) y, 4);
                        }
                        else if (this.value3_ == 0)
                        {
                            long price = item.GetPrice();
                            // The price turns red when the player can't cover the price plus
                            // value1_.
                            if (!this.apdat_.CheckMoney(price + this.value1_))
                            {
                                g.SetColor(0xff, 0, 0);
                            }
                            g.DrawString(MyFormBase.YEN(price), (float) (rect[7] - 10), (float) y, 4);
                        }
                        else
                        {
                            ItemData ticket = this.apdat_.itemData_[5];
                            this.apdat_.DrawIcon(g, (rect[7] - 10) - 14, y - 1, ticket, false);
                        }
                        if (item.new_)
                        {
                            this.apdat_.DrawNew(g, x - 6, y - 2, 0, 0.67f);
                        }
                        // Only rows drawn on screen get read_ set, so items never scrolled into
                        // view stay unread.
                        item.read_ = true;
                    }
                    if (selected)
                    {
                        this.apdat_.resCom_.seb[2].Draw(g, (float) (x - 10), (float) (y + 6), this.apdat_.resCom_.img);
                    }
                    y += rowHeight;
                }
                // The separator sits 39 above the window bottom (0x15 + 0x12). The explanation
                // text fills the 28-pixel band below it.
                y = (rect[8] - 0x15) - 0x12;
                g.SetColor(AppData.COLOR_RULED_LINE);
                g.DrawLine((float) (rect[9] + 2), (float) y, (float) (rect[7] - 3), (float) y, 1f);
                y += 4;
                // The explanation appears only when select_ points at a real item, so nothing is
                // shown for the cancel row or an out-of-range cursor.
                if ((this.select_ < this.list1_.Length) && (this.list1_[this.select_] != -1))
                {
                    ItemData selectedItem = this.apdat_.itemData_[this.list1_[this.select_]];
                    int textHeight = 0x1c;
                    TextLayout.Draw(g, selectedItem.explain_, (float) (rect[9] + 5), (float) y, (float) ((rect[7] - rect[9]) - 10), (float) textHeight, Graphics.GetColorOfRGB(0x1e, 0x1e, 0x1e), 4, 0x22);
                }
                y = GetBoxFooterY(rect[8]);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("タッチで設定します", 120f, (float) y, 2);
            }
            else if (this.type_ == TYPE_FIGHTER_STATUS)
            {
                // The window pages through fighters_ with page_, and every part of this page
                // describes fighters_[page_].
                int[] rect = DrawWindow(g, 218, TYPE_BUILD_FINISH, "機体の状態", 8, 24, 21, 4, this.page_, this.fighters_.Length);
                int headerY = GetBoxHeaderY(rect[6]);
                Fighter fighter = this.fighters_[this.page_];
                // airplane and pilot come from the paged fighter, so the header and pilot area
                // always describe the same unit as the stats and enchants.
                Airplane airplane = fighter.airplane_;
                Character pilot = fighter.pilot_;
                this.apdat_.resCom_.DrawSeb(g, (float) rect[9], (float) (headerY - 1), TYPE_ADD_FLOOR, airplane.GetPlaneType());
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString(airplane.GetName(), (float) (rect[9] + 20), (float) headerY);
                if (fighter != null)
                {
                    // Draws one icon every 23 pixels for each part in parts_[1].
                    for (int index = 0; index < fighter.airplane_.parts_[1].Length; index++)
                    {
                        Parts parts = fighter.airplane_.parts_[1][index];
                        int iconX = TYPE_EQUIP_ITEM + (index * 23);
                        this.apdat_.DrawIconMagazine(g, iconX, headerY - 2, parts, true, true, true, null);
                    }
                }
                // Enchants scroll with 4 visible rows, using the same 0x20000 row flag as the
                // touch IDs.
                this.DrawScroll(g, rect, fighter.enchants_.Size(), 4, 0, 0x20000);
                int viewX = rect[9] + 3;
                int viewY = rect[6] + 3;
                int viewWidth = TYPE_PAWN_SHOP;
                int viewHeight = TYPE_EQUIP_SKILL;
                this.viewport_.SetViewportRect(viewX, viewY, viewWidth, viewHeight);
                int[] viewRect = this.viewport_.GetViewRect();
                float[] camera = this.viewport_.GetCamera();
                // The origin is the view's center shifted by the camera. x subtracts camera[0]; y
                // adds camera[2] and subtracts camera[1].
                int originX = (int) ((viewRect[0] + (viewRect[2] / 2)) - camera[0]);
                int originY = (int) (((viewRect[1] + (viewRect[3] / 2)) + camera[2]) - camera[1]);
                g.SetClip((float) viewX, (float) viewY, (float) viewWidth, (float) viewHeight);
                // The z-sort list is cleared first, so objects from an earlier draw are dropped.
                // The background, fighter and vapour are then added, sorted and drawn in one pass
                // inside the clip.
                this.apdat_.ClearZSortObjects();
                this.apdat_.RenderZBackGround(this.viewport_, this.apdat_.field_, this.loopCounter_);
                if (this.fighter_ != null)
                {
                    this.unit_.fighter_.Render(originX, originY);
                }
                this.apdat_.RenderVapour(this.viewport_, originX, originY);
                this.apdat_.Zsort(0);
                this.apdat_.DrawZSortObjects(g, 0, false);
                g.ClearClip();
                g.SetColor(AppData.COLOR_LINE);
                g.DrawLine((float) (viewX + viewWidth), (float) viewY, (float) (viewX + viewWidth), (float) (viewY + viewHeight), 1f);
                g.DrawLine((float) (rect[9] + 2), (float) (viewY + viewHeight), (float) (rect[7] - 3), (float) (viewY + viewHeight), 1f);
                int x = (viewX + viewWidth) + 8;
                int y = viewY + 8;
                this.apdat_.DrawHuman(g, x + 8, y + 12, 1, 2, pilot, 0, 0, -1);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString(pilot.name_, (float) (x + 20), (float) y);
                y += 0x12;
                // Only the first two StatusBox entries are shown. Status 0 at zero or below is
                // replaced by a durability gauge instead of a bar.
                for (int index = 0; index < 2; index++)
                {
                    int statusId = StatusBox.STATUSTABLE[index];
                    int value = fighter.GetStatus(statusId);
                    int[] statusSeb = StatusBox.STATUSSEB[index];
                    // The upper limit, index 1 of GetStatusLimit, is passed for both limit
                    // arguments of the bar.
                    int limit = fighter.GetStatusLimit(statusId)[1];
                    if ((statusId == 0) && (value <= 0))
                    {
                        this.apdat_.DrawDurabilityGauge(g, rect[7] - 24, y - 3, (rect[7] - 24) - (x + 3), fighter.airplane_, true, 4);
                    }
                    else
                    {
                        this.apdat_.resField_.DrawSeb(g, (float) (x + 3), (float) y, statusSeb[0]);
                        StatusBox.DrawStatusBar(g, x + 20, y + 1, value, limit, limit, statusId);
                        this.apdat_.DrawNumImage(g, statusSeb[1], (long) value, (float) (rect[7] - 24), (float) y, 0, 4);
                    }
                    y += 10;
                }
                x = rect[9] + 10;
                y = (viewY + viewHeight) + 8;
                // With no enchants, placeholder text takes the list area and the loop below draws
                // nothing.
                if (fighter.enchants_.Size() == 0)
                {
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    TextLayout.Draw(g, "強化・弱体化の情報が\nここには表示されます", (float) rect[9], (float) y, (float) rect[10], 28f, Graphics.GetColorOfRGB(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200), 4, 2);
                }
                for (int index = this.scrollValue_; index < (this.scrollValue_ + 4); index++)
                {
                    if (index >= fighter.enchants_.Size())
                    {
                        break;
                    }
                    Fighter.Enchant enchant = (Fighter.Enchant) fighter.enchants_.ElementAt(index);
                    int color = (this.select_ == index) ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK;
                    this.apdat_.DrawEnchantIcon(g, x, y - 1, enchant);
                    if (this.select_ == index)
                    {
                        int bgX = x + 20;
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect((float) (bgX - 1), (float) (y - 1), (float) (((rect[7] - 10) - bgX) + 2), 14f);
                    }
                    GameView.AddTouch(g, 12, x + 20 - 1, y - 1, ((rect[7] - 10) - (x + 20)) + 2, 14, 0x20000 | index);
                    string name = enchant.GetName();
                    // The value is added in parentheses for skill enchants whose skill has flag
                    // 0x400, and for item enchants whose item has a positive lunchPotentValue_.
                    if (enchant.skillId_ != -1)
                    {
                        SkillData skill = this.apdat_.skillData_[enchant.skillId_];
                        if (skill.Check(0x400))
                        {
                            name = name + "(" + enchant.value_ + ")";
                        }
                    }
                    else
                    {
                        ItemData item = this.apdat_.itemData_[enchant.itemId_];
                        if (item.lunchPotentValue_ > 0)
                        {
                            name = name + "(" + enchant.value_ + ")";
                        }
                    }
                    g.SetColor(color);
                    g.DrawString(name, (float) (x + 20), (float) y);
                    // A turn_ of -1 hides the countdown. Enchants from skills marked as bad also
                    // hide it.
                    if (enchant.turn_ != -1)
                    {
                        if (this.select_ != index)
                        {
                            g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                        }
                        if ((enchant.skillId_ == -1) || !this.apdat_.skillData_[enchant.skillId_].IsBadEnchant())
                        {
                            g.DrawString("残り", (float) ((rect[7] - 10) - 0x22), (float) y, 4);
                            g.DrawString("ﾀｰﾝ", (float) (rect[7] - 10), (float) y, 4);
                            g.SetColor(color);
                            // The turn count is right-aligned 23 pixels in from the right margin
                            // (0x12 + 5), between its two labels.
                            g.DrawString((long) enchant.turn_, (float) (((rect[7] - 10) - 0x12) - 5), (float) y, 4);
                        }
                    }
                    if (this.select_ == index)
                    {
                        this.apdat_.resCom_.seb[2].Draw(g, (float) (x - 10), (float) (y + 6), this.apdat_.resCom_.img);
                    }
                    y += 0x10;
                }
                int footerY = GetBoxFooterY(rect[8]);
                // Shows the selected enchant's effect as a status difference. The enchant is
                // removed, statuses are recomputed and recorded, then it is put back at the same
                // index and statuses are recomputed again. The second UpdateStatus restores the
                // fighter's real values. For example, status 3 at 40 without and 46 with gives the
                // entry {3, 40, 46}, shown as +6.
                if (this.select_ < fighter.enchants_.Size())
                {
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    Fighter.Enchant selectedEnchant = (Fighter.Enchant) fighter.enchants_.ElementAt(this.select_);
                    fighter.enchants_.RemoveElementAt(this.select_);
                    fighter.UpdateStatus(true);
                    // The fixed size of 14 requires status_.Length to stay at 14 or below.
                    int[] withoutEnchant = new int[14];
                    for (int index = 0; index < fighter.status_.Length; index++)
                    {
                        withoutEnchant[index] = fighter.GetStatus(index);
                    }
                    fighter.enchants_.InsertElementAt(selectedEnchant, this.select_);
                    fighter.UpdateStatus(true);
                    Vector changes = new Vector();
                    for (int index = 0; index < fighter.status_.Length; index++)
                    {
                        int current = fighter.GetStatus(index);
                        if (current != withoutEnchant[index])
                        {
                            changes.AddElement(new int[] { index, withoutEnchant[index], current });
                        }
                    }
                    // If the enchant changes no number, its text explanation is shown instead of
                    // differences.
                    if (changes.Size() == 0)
                    {
                        g.DrawString2(selectedEnchant.GetExplain(), 120f, (float) footerY, 2);
                    }
                    else
                    {
                        for (int index = 0; index < changes.Size(); index++)
                        {
                            int[] change = (int[]) changes.ElementAt(index);
                            int[] area = this.apdat_.GetEvenlyDivisionArea(rect[9], rect[7], 0, index, changes.Size());
                            int changeX = area[2];
                            int statusId = change[0];
                            int diff = change[2] - change[1];
                            g.SetColor(0x1e, 0x1e, 0x1e);
                            g.DrawString(Fighter.STATUS_NAMES[statusId], (float) changeX, (float) footerY, 4);
                            g.SetColor(0, 0, 0xff);
                            // Gains are blue and drops red, except status 13, whose drops stay
                            // blue. Zero never reaches this point because only changed statuses
                            // are listed. Positive values get a leading "+".
                            if ((statusId != 13) && (diff < 0))
                            {
                                g.SetColor(0xff, 0, 0);
                            }
                            g.DrawString(((diff > 0) ? "+" : string.Empty) + diff, (float) (changeX + 2), (float) footerY);
                        }
                    }
                }
            }
            else if (this.type_ == TYPE_ADVENTURE_PLAN)
            {
                int[] rect = DrawWindow(g, 232, 242, "探検準備", 4, 8, 21, 4);
                int left = rect[9] + 10;
                int y = rect[6] + 5;
                int slotHeight = TYPE_POWERUP_CHARA_PLAN;
                // There are three slots, or two in a challenge area. The loop runs over
                // qlist1_.Length but divides the width by slotCount, so qlist1_ is expected to
                // hold one entry per slot.
                int slotCount = 3;
                if (this.area_.IsChallenge())
                {
                    slotCount = 2;
                }
                // int.MaxValue means no cursor. When more than one highlighted element sets it,
                // the last one drawn wins.
                int cursorX = int.MaxValue;
                int cursorY = int.MaxValue;
                int[] faceGuide = null;
                int[] hangerGuide = null;
                for (int index = 0; index < this.qlist1_.Length; index++)
                {
                    // qlist1_[i][0] is a character index and [1] an index into airplanes_; -1
                    // leaves that part of the slot empty.
                    Character pilot = (this.qlist1_[index][0] == -1) ? null : this.apdat_.characters_[this.qlist1_[index][0]];
                    Airplane airplane = (this.qlist1_[index][1] == -1) ? null : (Airplane) this.apdat_.airplanes_.ElementAt(this.qlist1_[index][1]);
                    int[] area = this.apdat_.GetEvenlyDivisionArea(rect[9] + 5, rect[7] - 5, 2, index, slotCount);
                    int slotLeft = area[0];
                    int slotRight = area[1];
                    g.SetColor(0xff, 0xff, 240);
                    g.FillRect((float) (slotLeft - 1), (float) (y - 1), (float) ((slotRight - slotLeft) + 2), (float) (slotHeight + 2));
                    g.SetColor(AppData.COLOR_LINE);
                    g.DrawRect2((float) (slotLeft - 1), (float) (y - 1), (float) ((slotRight - slotLeft) + 2), (float) (slotHeight + 2));
                    int slotTop = y;
                    int slotBottom = y + slotHeight;
                    g.SetClip((float) (slotLeft + 1), (float) (slotTop + 1), (float) ((slotRight - slotLeft) - 2), (float) ((slotBottom - slotTop) - 2));
                    // Two wider slots use a different scale than three. The hanger takes it as
                    // scale / 100f, while the airplane takes the raw value.
                    int scale = TYPE_LVUP_TECHNOLOGY_CONFIRM;
                    if (slotCount <= 2)
                    {
                        scale = TYPE_PAWN_SHOP;
                    }
                    int groundY = slotBottom - 0x19;
                    this.DrawHanger(g, slotLeft, slotTop, slotRight - slotLeft, slotBottom - slotTop, groundY, scale / 100f, false);
                    if (airplane != null)
                    {
                        this.apdat_.DrawAirplane(g, slotLeft + ((slotRight - slotLeft) / 2) + 4, groundY, 0, 2, airplane, 0, (Character) null, 3, scale, true, 0, false);
                    }
                    // selects_ holds [index, kind]. Kind 0 is the airplane slot, 1 the pilot face,
                    // 2 an inventory or lunch icon, and 3 the depart command.
                    if ((this.selects_[0] == index) && (this.selects_[1] == 0))
                    {
                        g.SetRenderMode(1, TYPE_ADVENTURE_RESULT, TYPE_DIALOG_MONEY);
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect((float) slotLeft, (float) slotTop, (float) (slotRight - slotLeft), (float) (slotBottom - slotTop));
                        g.SetRenderMode();
                    }
                    // Touch IDs pack the same (index, kind) pair as selects_ under 0xf0000, so a
                    // tap maps directly onto the cursor.
                    int touchId = 0xf0000 | BitUtil.Join((sbyte) index, (sbyte) 0);
                    GameView.AddTouch(g, 4, slotLeft - 2, slotTop - 2, (slotRight - slotLeft) + 4, (slotBottom - slotTop) + 4, touchId, TouchOption.Create(2).Margin(5, 5, 5, 5));
                    int typeWidth = 0x10;
                    int typeHeight = 0x10;
                    int typeX = slotLeft;
                    int typeY = slotTop;
                    g.SetRenderMode(1, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                    g.SetColor(0, 0, 0);
                    g.FillRect((float) typeX, (float) typeY, (float) typeWidth, (float) typeHeight);
                    g.SetRenderMode();
                    g.SetColor(0xff, 0xff, 240);
                    g.DrawRect2((float) typeX, (float) typeY, (float) typeWidth, (float) typeHeight);
                    if (airplane != null)
                    {
                        this.apdat_.resCom_.DrawSeb(g, (float) (typeX + 1), (float) (typeY + 1), TYPE_ADD_FLOOR, airplane.GetPlaneType());
                        this.apdat_.DrawDurabilityGauge(g, typeX + typeWidth + 1, slotTop + 2, (slotRight - 2) - (typeX + typeWidth + 1), airplane, true);
                    }
                    if ((this.selects_[0] == index) && (this.selects_[1] == 0))
                    {
                        g.SetRenderMode(1, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect((float) (typeX + 1), (float) (typeY + 1), (float) (typeWidth - 2), (float) (typeHeight - 2));
                        g.SetRenderMode();
                        cursorX = typeX - 5;
                        cursorY = typeY + (typeHeight / 2);
                    }
                    int faceWidth = 0x18;
                    int faceHeight = 0x1a;
                    int faceX = slotLeft;
                    int faceY = slotBottom - faceHeight;
                    g.SetRenderMode(1, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                    g.SetColor(0, 0, 0);
                    g.FillRect((float) faceX, (float) faceY, (float) faceWidth, (float) faceHeight);
                    g.SetRenderMode();
                    g.SetColor(0xff, 0xff, 240);
                    g.DrawRect2((float) faceX, (float) faceY, (float) faceWidth, (float) faceHeight);
                    if (pilot != null)
                    {
                        // A nested clip keeps the pilot inside the face box; PopClip returns to
                        // the slot's clip.
                        g.ClipRect((float) (faceX + 1), (float) (faceY + 1), (float) (faceWidth - 2), (float) (faceHeight - 2), true);
                        this.apdat_.DrawHuman(g, faceX + (faceWidth / 2), (faceY + faceHeight) + 5, 2, this.apdat_.GetBodyFrame(2, this.loopCounter_), pilot.id_, 0, 0, -1);
                        g.PopClip();
                    }
                    if ((this.selects_[0] == index) && (this.selects_[1] == 1))
                    {
                        g.SetRenderMode(1, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                        g.SetColor(AppData.COLOR_SELECT_BG);
                        g.FillRect((float) (faceX + 1), (float) (faceY + 1), (float) (faceWidth - 2), (float) (faceHeight - 2));
                        g.SetRenderMode();
                        cursorX = faceX - 5;
                        cursorY = faceY + (faceHeight / 2);
                    }
                    g.ClearClip();
                    // Guide arrows appear only when this form is on top: on slot 1's face when
                    // touchGuide_[0x1c][0] is 1, and on slot 0's hangar when touchGuide_[0x1d][0]
                    // is 1. They are stored here and drawn after all slots so they lie on top.
                    if (((index == 1) && (this.apdat_.touchGuide_[0x1c][0] == 1)) && this.apdat_.IsTopForm(this))
                    {
                        faceGuide = new int[] { (faceX + faceWidth) - 2 - ((this.loopCounter_ / 10) % 2), faceY + (faceHeight / 2) };
                    }
                    if (((index == 0) && (this.apdat_.touchGuide_[0x1d][0] == 1)) && this.apdat_.IsTopForm(this))
                    {
                        hangerGuide = new int[] { slotLeft + ((slotRight - slotLeft) / 2), (y + 30) + ((this.loopCounter_ / 10) % 2) };
                    }
                    touchId = 0xf0000 | BitUtil.Join((sbyte) index, (sbyte) 1);
                    GameView.AddTouch(g, 4, faceX - 1, faceY - 1, faceWidth + 2, faceHeight + 2, touchId, TouchOption.Create(4).Margin(5, 15, 1, 10));
                    g.SetColor(AppData.COLOR_LINE);
                    g.FillRect((float) slotLeft, (float) slotBottom, (float) (slotRight - slotLeft), 1f);
                    for (int part = 0; part < 3; part++)
                    {
                        // Three part icons per slot; an empty slot passes null for each.
                        this.apdat_.DrawIconMagazine(g, slotLeft + 2 + (part * 20), slotBottom + 2, (airplane == null) ? null : airplane.parts_[1][part], true, true, true, null);
                    }
                    if (airplane != null)
                    {
                        // Touching the parts strip uses the airplane slot's ID (kind 0), so it
                        // acts like selecting the airplane. It is registered only when an airplane
                        // is present.
                        GameView.AddTouch(g, 3, (slotLeft + 2) - 1, (slotBottom + 2) - 1, TYPE_REINFORCE_CONFIRM, 0x13, 0xf0000 | BitUtil.Join((sbyte) index, (sbyte) 0), TouchOption.Create(0x800).Margin(0, 0, 0, 0).Keys(new int[] { 0x2000000 }));
                    }
                    // qlist3_ keeps a point above each slot's type box. The second loop hangs
                    // warning balloons there, after every slot is drawn, so balloons can overlap
                    // neighbouring slots.
                    this.qlist3_[index][0] = slotLeft + ((slotRight - slotLeft) / 2);
                    this.qlist3_[index][1] = typeY + 5;
                }
                for (int index = 0; index < this.qlist1_.Length; index++)
                {
                    Airplane airplane = (this.qlist1_[index][1] == -1) ? null : (Airplane) this.apdat_.airplanes_.ElementAt(this.qlist1_[index][1]);
                    if (airplane == null)
                    {
                        continue;
                    }
                    int balloon = -1;
                    // A weight-over warning takes priority over the low-durability warning, which
                    // shows only at durability_ 1.
                    if (airplane.IsWeightOver())
                    {
                        balloon = AppData.FUKIDASHI_WEIGHTOVER;
                    }
                    else if (airplane.durability_ == 1)
                    {
                        balloon = AppData.FUKIDASHI_WARN_DURA;
                    }
                    if (balloon != -1)
                    {
                        this.apdat_.DrawFukidashi(g, (float) this.qlist3_[index][0], (float) (this.qlist3_[index][1] - ((this.loopCounter_ / 4) % 2)), balloon, this.loopCounter_);
                    }
                }
                if (faceGuide != null)
                {
                    this.apdat_.resCom_.DrawSeb(g, (float) faceGuide[0], (float) faceGuide[1], 0xcd, 0);
                }
                if (hangerGuide != null)
                {
                    this.apdat_.resCom_.DrawSeb(g, (float) hangerGuide[0], (float) hangerGuide[1], 0xcd, 1);
                }
                y += slotHeight + 8 + 12 + 14;
                float iconScale = 2f;
                // The icon size is 14 * 2 = 28; the 0.01 keeps float rounding from truncating it
                // to 27. The pitch is 33.
                int iconSize = (int) ((14f * iconScale) + 0.01f);
                int iconPitch = iconSize + 5;
                int leftWidth = this.apdat_.resGame_.seb[TYPE_LOGIN_NEWS].GetBoundingRect(0)[2] / 2;
                int rightWidth = this.apdat_.resGame_.seb[TYPE_LOGIN_NEWS].GetBoundingRect(1)[2] / 2;
                // The width left after both label halves is split into three equal gaps: left,
                // middle and right.
                int gap = (rect[10] - (leftWidth + rightWidth)) / 3;
                int labelY = y - 8;
                int residentOffset = 50;
                for (int column = 0; column < 2; column++)
                {
                    int columnX;
                    int columnWidth;
                    if (column == 0)
                    {
                        columnWidth = leftWidth;
                        columnX = rect[9] + gap;
                    }
                    else
                    {
                        columnWidth = rightWidth;
                        columnX = (rect[7] - gap) - columnWidth;
                    }
                    g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0f, 0f));
                    this.apdat_.resGame_.DrawSebAnchor(g, (float) (columnX + (columnWidth / 2)), (float) (labelY - 5), TYPE_LOGIN_NEWS, column, 2);
                    g.PopMatrix();
                    int iconY = labelY + 15;
                    if (column == 0)
                    {
                        // Centres the row of icons, whose total width is (n - 1) * pitch + size.
                        // For example, 3 icons span 2 * 33 + 28 = 94.
                        int iconX = (columnX + (columnWidth / 2)) - ((((this.adventureInventory_.Length - 1) * iconPitch) + iconSize) / 2);
                        for (int slot = 0; slot < this.adventureInventory_.Length; slot++)
                        {
                            int itemId = this.adventureInventory_[slot][0];
                            // [slot][1] == 1 marks an item that will be bought, so its price is
                            // printed under the icon.
                            bool purchase = this.adventureInventory_[slot][1] == 1;
                            if ((this.selects_[0] == slot) && (this.selects_[1] == 2))
                            {
                                g.SetColor(AppData.COLOR_SELECT_BG);
                                g.FillRect((float) (iconX - 1), (float) (iconY - 1), (float) (iconSize + 2), (float) (iconSize + 2));
                                cursorX = iconX - 3;
                                cursorY = iconY + 6;
                            }
                            g.PushMatrix(Matrix.Scale(iconScale, iconScale, 0f, 0f));
                            this.apdat_.DrawIcon(g, iconX, iconY, (itemId == -1) ? null : this.apdat_.itemData_[itemId], true);
                            g.PopMatrix();
                            if (purchase)
                            {
                                g.PushFont(8);
                                TextLayout.Draw(g, MyFormBase.YEN(this.apdat_.itemData_[itemId].GetPrice()), (float) (iconX - 2), (float) ((iconY + iconSize) + 2), (float) (iconSize + 4), 9f, Graphics.GetColorOfRGB(0x1e, 0x1e, 0x1e), 0, 0x22);
                                g.PopFont();
                            }
                            GameView.AddTouch(g, 3, iconX - 2, iconY - 2, iconSize + 3, iconSize + 3, 0xf0000 | BitUtil.Join((sbyte) slot, (sbyte) 2), TouchOption.Create(0x880));
                            iconX += iconPitch;
                        }
                    }
                    else
                    {
                        int iconX = (columnX + (columnWidth / 2)) - (iconSize / 2);
                        // The lunch column is available only when apdat_.Check(0x20000L) passes;
                        // otherwise a not-ready label is shown.
                        if (this.apdat_.Check(0x20000L))
                        {
                            // The lunch icon uses index adventureInventory_.Length, one past the
                            // last inventory slot, and kind 2 like the inventory icons.
                            if ((this.selects_[0] == this.adventureInventory_.Length) && (this.selects_[1] == 2))
                            {
                                g.SetColor(AppData.COLOR_SELECT_BG);
                                g.FillRect((float) (iconX - 1), (float) (iconY - 1), (float) (iconSize + 2), (float) (iconSize + 2));
                                cursorX = iconX - 3;
                                cursorY = iconY + 6;
                            }
                            if (this.itemData_ != null)
                            {
                                g.PushMatrix(Matrix.Scale(iconScale, iconScale, 0f, 0f));
                                this.apdat_.DrawIcon(g, iconX, iconY, this.itemData_, true);
                                g.PopMatrix();
                                // value3_ 1 shows the ticket icon instead of a price, matching the
                                // lunch list.
                                if (this.value3_ == 1)
                                {
                                    ItemData ticket = this.apdat_.itemData_[5];
                                    this.apdat_.DrawIcon(g, ((columnX + columnWidth) - 10) - 14, labelY - 1, ticket, false);
                                }
                                else
                                {
                                    g.PushFont(8);
                                    TextLayout.Draw(g, MyFormBase.YEN(this.itemData_.GetPrice()), (float) (iconX - 2), (float) ((iconY + iconSize) + 2), (float) (iconSize + 4), 9f, Graphics.GetColorOfRGB(0x1e, 0x1e, 0x1e), 0, 0x22);
                                    g.PopFont();
                                }
                            }
                            else
                            {
                                g.PushMatrix(Matrix.Scale(iconScale, iconScale, 0f, 0f));
                                this.apdat_.DrawIcon(g, iconX, iconY, this.itemData_, true);
                                g.PopMatrix();
                                int residentX = columnX + 8;
                                int residentY = (labelY + residentOffset) - 2;
                                this.apdat_.DrawResident(g, residentX, residentY, 2, (this.loopCounter_ / 10) % 2, this.apdat_.characters_[5]);
                                bool hasNew = false;
                                // Stops as soon as any item with nonzero state_ and category_ 8 is
                                // new, and shows a balloon on the resident.
                                for (int itemIndex = 0; (itemIndex < this.apdat_.itemData_.Length) && !hasNew; itemIndex++)
                                {
                                    ItemData item = this.apdat_.itemData_[itemIndex];
                                    if ((item != null) && (item.state_ != 0) && (item.category_ == 8))
                                    {
                                        hasNew = item.new_;
                                    }
                                }
                                if (hasNew)
                                {
                                    this.apdat_.DrawFukidashi(g, (float) residentX, (float) (residentY - 30), AppData.FUKIDASHI_NEW, this.loopCounter_);
                                }
                            }
                            GameView.AddTouch(g, 3, iconX - 2, iconY - 2, iconSize + 3, iconSize + 3, 0xf0000 | BitUtil.Join((sbyte) this.adventureInventory_.Length, (sbyte) 2), TouchOption.Create(0x880));
                        }
                        else
                        {
                            g.PushFont(8);
                            g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                            g.DrawString("準備中", (float) (iconX + (iconSize / 2)), (float) ((iconY + (iconSize / 2)) + 1), 0x22);
                            g.PopFont();
                            int residentX = columnX + 8;
                            int residentY = (labelY + residentOffset) - 2;
                            this.apdat_.DrawResident(g, residentX, residentY, 2, (this.loopCounter_ / 10) % 2, this.apdat_.characters_[5]);
                        }
                    }
                }
                if (cursorX != int.MaxValue)
                {
                    this.apdat_.resCom_.DrawSeb(g, (float) cursorX, (float) cursorY, 2);
                }
                y = rect[8] - 0x13;
                // The stamina cost comes from quest_ when present, otherwise from stage_. The
                // number style changes with whether the cost fits within save_.ints[0x19].
                int stamina = (this.quest_ != null) ? this.quest_.GetStaminaCost() : this.stage_.GetStaminaCost();
                this.apdat_.resCom_.DrawSeb(g, (float) (left + 10), (float) (y + 4), TYPE_DYMMY);
                this.apdat_.DrawNumImage(g, (stamina <= ((int) this.apdat_.save_.ints[0x19])) ? TYPE_COMPOSE_EXECUTE : TYPE_CHALLENGE_AREA, (long) stamina, 85f, (float) (y + 1), 0, 4);
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("費用", 110f, (float) y);
                // The total is the depart cost, plus the lunch price when it is paid with money
                // (value3_ 0), plus the price of every inventory slot marked for purchase. For
                // example, 500 + 300 + 200 = 1000. The total turns red if it can't be paid and
                // shows "--" when it is zero or less.
                long cost = this.stage_.GetDepartCost();
                if ((this.itemData_ != null) && (this.value3_ == 0))
                {
                    cost += this.itemData_.GetPrice();
                }
                for (int slot = 0; slot < this.adventureInventory_.Length; slot++)
                {
                    if ((this.adventureInventory_[slot][0] != -1) && (this.adventureInventory_[slot][1] == 1))
                    {
                        cost += this.apdat_.itemData_[this.adventureInventory_[slot][0]].GetPrice();
                    }
                }
                g.SetColor(0x1e, 0x1e, 0x1e);
                if (!this.apdat_.CheckMoney(cost))
                {
                    g.SetColor(0xff, 0, 0);
                }
                g.DrawString((cost <= 0L) ? "--" : MyFormBase.YEN(cost), (float) (rect[7] - 20), (float) y, 4);
                y = GetBoxFooterY(rect[8]);
                g.SetColor(0x1e, 0x1e, 0x1e);
                // The command label follows stage_.IsChallenge(), while the slot count above
                // follows area_.IsChallenge().
                int[] command = DrawCommand(g, this.stage_.IsChallenge() ? "待合室へ" : "出発する", TYPE_CARD_SELECT, y, 2, (this.selects_[0] == 0) && (this.selects_[1] == 3), 10, (this.selects_[0] == 0) && (this.selects_[1] == 3));
                GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3], 0xf0000 | BitUtil.Join((sbyte) 0, (sbyte) 3), TouchOption.Create(2));
            }
            else if (this.type_ == TYPE_LOGIN_NEWS)
            {
                // The window grows from 18 to its full size over the first 5 frames, using the
                // same easing for width and height.
                int width = Graph.Easing(0x12, TYPE_TECHNOLOGY_LVUP, 5, this.frame_, TYPE_LVUP_TECHNOLOGY_CONFIRM);
                int height = Graph.Easing(0x12, TYPE_BUILD_FINISH, 5, this.frame_, TYPE_LVUP_TECHNOLOGY_CONFIRM);
                int[] rect = DrawWindow(g, width, height + 13, "おしらせ", 8, 8, 21, 4);
                if (this.mode_ == 1)
                {
                    int textWidth = rect[10] - 20;
                    int textHeight = rect[11] - 0x10;
                    // The text height is snapped to a multiple of 18 plus 12, without exceeding
                    // the space. For example, 100 gives 5 * 18 + 12 = 102, which is too tall, so
                    // it becomes 84.
                    int fitted = ((textHeight / 0x12) * 0x12) + 12;
                    if (fitted > textHeight)
                    {
                        fitted -= 0x12;
                    }
                    textHeight = fitted;
                    // textLay_ is built once, sized from the first mode-1 draw and filled with
                    // text_ at that moment. Later size or text changes need textLay_ reset to
                    // null.
                    if (this.textLay_ == null)
                    {
                        this.textLay_ = new TextLayout();
                        this.textLay_.SetSize((float) textWidth, (float) textHeight);
                        this.textLay_.SetColor(Graphics.GetColorOfRGB(0x25, 0x23, TYPE_TARGET_SELECT));
                        this.textLay_.SetLineSpace(6);
                        this.textLay_.SetAnchor(2);
                        this.textLay_.SetText(this.text_);
                        this.textLay_.Flush();
                    }
                    // Scroll range comes from the full text height against the rendered height; -1
                    // registers no per-row touch flag.
                    this.DrawScroll(g, rect, this.textLay_.GetHeight(), this.textLay_.GetRenderingHeight(), 0, -1);
                    this.textLay_.Draw(g, (float) (rect[9] + 10), (float) (rect[6] + 8), this.scrollValue_);
                }
                int footerY = GetBoxFooterY(rect[8]);
                if (this.mode_ == 1)
                {
                    g.SetColor(0x1e, 0x1e, 0x1e);
                    int[] command = DrawCommand(g, "了解", TYPE_CARD_SELECT, footerY, 2, true, 10, false);
                    GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3]);
                }
                if (this.mode_ == 1)
                {
                    this.apdat_.DrawAbfaraBanner(g);
                }
            }
            else
            {
                this._draw5(g);
            }
        }
    }
}
