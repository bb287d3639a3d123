/*
 * Draws one SubForm for the current frame, choosing its content by type_. The content can be a
 * message dialog with buttons, the auto-save notice, the main menu with its shop timer and guest
 * strip, plain submenus, the talk window with speaker portraits, animated event pages, the
 * settings screen, manual pages or the journal. Any other type except 12 is passed to _draw2.
 * Before drawing, a series of checks decides whether the form is visible at all, based on its wait
 * state, activity and the forms stacked above it in formMan_. Each branch registers its touch
 * regions through GameView.AddTouch while drawing. Several branches also advance animation
 * counters (frame_, frame2_, eventAnim_) or cache objects (talkFighter_), so each call both draws
 * and moves the form's state forward.
 */
using UnityEngine;
namespace form {
    using java.util;
    using java.lang;
    using bririlin.unity.ui;
    using bririlin.unity.form;
    using bririlin.unity.surface;
    using bririlin.common.cfg;
    using main;
    using data;
    using game;
    using game.room;
    using surface;
   
    public partial class SubForm : MyFormBase , JRunnable {

        /// <summary>
        /// Runs in three phases: it may draw the form below this one, then returns early unless
        /// this form should be visible, and finally draws the branch chosen by type_. Touch
        /// registration is interleaved with drawing, so the touch values read by the input code
        /// come from whatever this method registered.
        /// </summary>
        private void _draw(Graphics g) {
            try {
                // While waiting with waitArg_ 1, the form directly beneath this one in formMan_ is
                // drawn first so it stays visible behind. The loop body ends in break, so at most
                // one lower form is drawn, starting at this form's index minus one.
                if (wait_ > 0 && waitArg_ == 1) {
                    int __fomi = formMan_.GetFormIndex(this);
                    __fomi--;
                    while (__fomi >= 0) {
                      FormBase __form = formMan_.GetForm(__fomi);
                      SubForm __subForm = null;
                      if (__form.GetId() == 6) {
                        __subForm = (SubForm) __form;
                      }
                      if (__subForm != null) {
                        // The lower SubForm is given waitArg_ 1 for the duration of its Draw,
                        // which lets it pass the top-form check below (that check needs waitArg_
                        // 0), and untilActiveHide_ is cleared so the hide check does not stop it.
                        // Only waitArg_ is set back to 0 afterwards.
                        __subForm.waitArg_ = 1;
                        __subForm.untilActiveHide_ = false;
                      }
                      __form.Draw(g);
                      if (__subForm != null) {
                        __subForm.waitArg_ = 0;
                      }
                      
                      break;
                    }
                }
            }
            catch (System.Exception ) {
            }
            // Menu forms draw only while active, except type 2, which keeps drawing when inactive.
            if (IsMenu() && type_ != 2 && ! Active()) {
                return;
            }
            // A form that is hidden until activation, or that still has a wait pending, draws
            // nothing. Any lower form may already have been drawn above.
            if (untilActiveHide_ || wait_ > 0) {
                return;
            }
            // A form that is not on top (and is not a lobby, a lottery or forced) draws only if
            // the forms above it are acceptable. The top form must be a SubForm that is either a
            // menu or has the same type_. Every form between the top and this one must be a
            // SubForm menu. For example, with the stack [this (type 2), a menu, a type-2 non-menu
            // on top], this form draws.
            if (waitArg_ == 0 &&
                ! apdat_.IsTopForm(this) && type_ != TYPE_LOBBY && type_ != TYPE_LOTTERY && !forceDraw_) {
                
                FormBase __form = formMan_.GetTopForm();
                if (__form.GetId() != 6) {
                    return;
                }
                SubForm __subForm = (SubForm) __form ;
                if (! __subForm.IsMenu() && __subForm.type_ != type_) {      

                    return;
                }
                
                // The walk starts at the second form from the top, because the top was already
                // tested above. It stops on reaching this form. Any form that is not a SubForm
                // menu cancels drawing.
                for (int i = formMan_.GetFormsNum() - 2; i >= 0; i--) {
                  __form = formMan_.GetForm(i);
                  if (__form == this) {
                    break;
                  }
                  if (__form.GetId() != 6) {
                    return;
                  }
                  if (! ((SubForm) __form).IsMenu()) {
                    return;
                  }
                }
                
            }
            // The font is captured once and used to measure the button labels in the message
            // dialog.
            Font __font = g.GetFont();
            // While thState_ is nonzero, a connecting indicator replaces the form's content.
            // Lotteries, paint execution, the lobby and thMode_ 20 are exempt and draw normally.
            if (thState_ != 0 && type_ != TYPE_LOTTERY && type_ != TYPE_PAINT_EXEC && type_ != TYPE_LOBBY
              && thMode_ != 20 )
            {
                apdat_.DrawConnecting(g, TYPE_CARD_SELECT, TYPE_CARD_SELECT);
            }
            else if (type_ == 1 || type_ == TYPE_DIALOG_STAMINA || type_ == TYPE_DIALOG_MONEY
              || type_ == 10 || type_ == 14) {
                // The message-type dialogs share one layout: a titled window, a box and text_ laid
                // out in a fixed rectangle.
                apdat_.DrawWindow(g, 210, TYPE_PAINT_EXEC, 0, "メッセージ");
                apdat_.DrawBox(g, 26, TYPE_POWERUP_CHARA_PLAN, 213, TYPE_TOWN_INFO);
                TextLayout.Draw(g, text_, 26, 105, 187, 32,
                                Graphics.GetColorOfRGB(6, 6, 6), 
                                6, 
                                34);
                // Type 10 shows its buttons only once saveState_ reaches 2. The other message
                // types always show them.
                if (type_ != 10 || saveState_ == 2) {
                    // Finds the widest button label so that every button gets the same highlight
                    // width.
                    int __w = 0;
                    for (int i = 0; i < selectButtons_.Length; i++) {
                        int __w_ = __font.StringWidth(selectButtons_[i]);
                        if (__w < __w_) {
                            __w = __w_;
                        }
                    }
                    __w += 2;
                    // Button spacing comes from AppData.ClampMin, using the widest label plus 20.
                    int __margin = AppData.ClampMin(TYPE_SE_BOOK, __w + 20);
                    for (int i = 0; i < selectButtons_.Length; i++) {
                        // Centres the row of buttons on TYPE_CARD_SELECT. For example, with two
                        // buttons and a spacing of 60 the centres fall at TYPE_CARD_SELECT-30 and
                        // TYPE_CARD_SELECT+30.
                        int __x = TYPE_CARD_SELECT - (selectButtons_.Length - 1) * __margin / 2 + i * __margin;
                        // Only the button at index select_ gets a filled highlight. Its rectangle
                        // is widened by the FILL_MARGIN constants, and the same rectangle is
                        // reused for its touch area.
                        if (i == select_) {
                            g.SetColor(Graphics.GetColorOfRGB(255, TYPE_USE_TOOL_CHARA, TYPE_WORK_SPEEDUP));
                            g.FillRect(__x - __w / 2 - 5 - AppData.FILL_MARGIN_W, 
                                       TYPE_INVENTORY_SELECT - AppData.FILL_MARGIN_H, 
                                       __w + 10 + AppData.FILL_MARGIN_W*2, 14 + AppData.FILL_MARGIN_H*2);
                        }
                        g.SetColor(Graphics.GetColorOfRGB(37, 
                                                          35, 
                                                          TYPE_TARGET_SELECT));
                        g.DrawString(selectButtons_[i], __x, 155, 2);
                        // A lone button registers a touch of kind 2 with no rectangle. With
                        // several buttons, each gets a rectangle matching its highlight and a
                        // value that ORs its index into 131072, so the input code can tell them
                        // apart.
                        if (selectButtons_.Length == 1) {
                            GameView.AddTouch(2);
                        }
                        else {
                            GameView.AddTouch(g, 2, 
                                              __x - __w / 2 - 5 - AppData.FILL_MARGIN_W, 
                                              TYPE_INVENTORY_SELECT - AppData.FILL_MARGIN_H, 
                                              __w + 10 + AppData.FILL_MARGIN_W*2, 
                                              14 + AppData.FILL_MARGIN_H*2,
                                              131072 | i);
                        }
                    }
                }
            }
            else if (type_ == TYPE_AUTO_SAVE) {
                // Uses the same window and box as the message dialog, but shows fixed text, has no
                // buttons and registers no touch.
                apdat_.DrawWindow(g, 210, TYPE_PAINT_EXEC, 0, "メッセージ");
                apdat_.DrawBox(g, 26, TYPE_POWERUP_CHARA_PLAN, 213, TYPE_TOWN_INFO);
                TextLayout.Draw(g, "ゲームセーブ中", 26, 105, 187, 32,
                                Graphics.GetColorOfRGB(6, 6, 6), 
                                6, 
                                34);
            }
            else if (type_ == 2) {
                // The main menu highlight is shown only when mode_ is 0 and no guest touch (kind
                // 40, registered further down) is being pressed.
                DrawMenu(g, 0, mode_ == 0 && ! view_.CheckTouch(40));
                // 25 pixels per menu row plus 5 gives the y just below the menu. For example, 4
                // rows give 105, which is where the debug time strip goes.
                int __d = 25 * menus_.Length + 3 + 2;
                // In debug builds, and only while this is the top form with a save flag equal to
                // 1, a dark strip shows the time elapsed since the value stored in save_.lngs[13].
                if (Config.DEBUG && apdat_.IsTopForm(this) &&
                    (int) apdat_.save_.ints[TYPE_FLOOR_BUILD] == 1) {
                    int __x = __d;
                    int __w = TYPE_CREATE_PUPIL;
                    g.SetRenderMode(1, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                    g.SetColor(0, 0, 0);
                    g.FillRect(0, __x, __w, 14);
                    g.SetRenderMode();
                    long __diff = AppData.GetTimeMillis() - (long) apdat_.save_.lngs[13];
                    // Of the elements returned, index 4 is used as days, 3 as hours and 2 as
                    // minutes.
                    int[] __elem = AppData.GetTimeElements(__diff);
                    int __day = __elem[4];
                    int __hour = __elem[3];
                    int __minute = __elem[2];
                    string __text = __day + "日" + Format(__hour, 2) + "時" + Format(__minute, 2) + "分";
                    g.SetColor(255, 255, 255);
                    g.DrawString(__text, 0 + __w / 2, __x + 1 , 2);
                }
                // Finds the menu row whose first entry is 16. The loop does not break, so if
                // several rows match, the last one wins.
                int __shopBt_ = -1;
                for (int i = 0; i < menus_.Length; i++) {
                    if (menus_[i][0] == 16) {
                        __shopBt_ = i;
                    }
                }
                // When that row exists and the saved item slot is not -1, the item's icon, name
                // and remaining time are drawn beside the row. The remaining time is lngs[23]
                // minus the time elapsed since lngs[22]. For example, 3600 - (1600 - 1000) leaves
                // 3000.
                if (__shopBt_ != -1 && (int) apdat_.save_.ints[TYPE_ADD_FLOOR] != -1) {
                    ItemData __id = apdat_.itemData_[(int) apdat_.save_.ints[TYPE_ADD_FLOOR]];
                    int __x = TYPE_EMBLEM_SELECT;
                    // Lines the item up with its menu row, 8 pixels from the top plus 25 per row.
                    int __y = 8 + 25 * __shopBt_;
                    apdat_.resGame_.seb[2].Draw(g, __x, __y - 4, apdat_.resGame_.img);
                    apdat_.DrawIcon(g, __x + 2, __y - 2, __id, false);
                    g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
                    g.DrawString(__id.name_ + " " + AppData.GetTimeTextUnit((long) apdat_.save_.lngs[23] - (valueL1_ - (long) apdat_.save_.lngs[22])), __x + 26 + TYPE_SE_BOOK, __y, 2);
                }
                // The same touch of kind 5 with value 22 is registered by the main menu and by
                // each submenu branch below.
                GameView.AddTouch(5, 22, TouchOption.Create(2));
                // The guest strip appears only while the form is active and qlist1_ has entries.
                // It is drawn in a pushed origin of (0, 0), which is popped at the end.
                if (qlist1_.Length > 0 && Active()) {
                    g.PushOrigin(0, 0, false);
                    int __gx1 = 5;
                    int __gx2 = 2;
                    Seb __seb = apdat_.resGame_.seb[99];
                    // The strip's width scales with the share of guests present. For example, a
                    // sprite 100 wide with 3 of 6 guests gives 5 + 2 + 93 * 3 / 6 = 53.
                    int __gapW = __gx1 + __gx2 + 
                      (__seb.GetBoundingRect()[2] - __gx1 - __gx2) * qlist1_.Length / AppData.GUESTCHARAS.Length;
                    int __gH = __seb.GetBoundingRect()[3];
                    // Anchors the strip to the bottom-right corner of the game area, with its
                    // bottom 24 pixels above the bottom edge plus a small offset.
                    int __originX = view_.GetGameWidth() - __gapW + 2;
                    int __originY = view_.GetGameHeight() - 24 - __gH + 3;
                    __seb.DrawFrame(g, __originX, __originY, apdat_.resGame_.img, 0);
                    for (int i = 0; i < qlist1_.Length; i++) {
                        Character __c = apdat_.characters_[qlist1_[i][0]];
                        // Character 19 is drawn in guest mode 0 while a save flag is 1. That means
                        // a blend tint and no frame animation.
                        int __guestMode = 1;
                        if (__c.id_ == 19 && (int) apdat_.save_.ints[TYPE_PUPIL_SELECT_LIST] == 1) {
                            __guestMode = 0;
                        }
                        // Each guest gets an equal horizontal slice of the strip between the inner
                        // margins, and the sprite is centred in its slice.
                        int[] __x = apdat_.GetEvenlyDivisionArea(__originX + __gx1, 
                                                                 __originX + __gapW - __gx2,
                                                                 0, 
                                                                 i, 
                                                                 qlist1_.Length);
                        int __x_ = __x[0] + (__x[1] - __x[0]) / 2;
                        int __y_ = __originY + __gH - 3;
                        int __frame = 0;
                        if (__guestMode == 1) {
                            // The frame alternates every 11 ticks: loopCounter_ values 0 to 10
                            // give frame 0, and 11 to 21 give frame 1.
                            __frame = loopCounter_ / 11 % 2;
                        }
                        if (__guestMode == 0) {
                            g.PushBlendMode(2, 
                                            TYPE_PAWN_SHOP, TYPE_PAWN_SHOP, TYPE_PAWN_SHOP, 255);
                        }
                        apdat_.DrawResident(g, __x_, __y_, 0, __frame, __c);
                        if (__guestMode == 0) {
                            g.PopBlendMode();
                        }
                        // While this guest's touch is pressed, the sprite is drawn again under a
                        // white blend and a dots bubble replaces the guest's own bubble. The
                        // checked value matches the touch registered for the guest below.
                        if (view_.CheckTouch(40, 786432 | __c.id_)) {
                            g.PushRenderMode(1, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                            g.PushBlendMode(1, 255, 255, 255, 255);
                            apdat_.DrawResident(g, __x_, __y_, 0, __frame, __c);
                            g.PopBlendMode();
                            g.SetRenderMode();
                            apdat_.DrawFukidashi(g, __x_, __y_ - 25, main.AppData.FUKIDASHI_DOT3, 0);
                        }
                        else {
                            // Otherwise the guest's own bubble, if it has one (not -1), bobs up by
                            // one pixel every 8 ticks.
                            int __fukidashi = RoomObject.GetGuestFukidashi(__c.id_);
                            if (__fukidashi != -1) {
                                apdat_.DrawFukidashi(g, __x_, __y_ - 25 - loopCounter_ / 8 % 2, 
                                                     __fukidashi, 0);
                            }
                        }

                        // Registers the guest's slot, at full strip height, with value 786432 ORed
                        // with the character id. This is the value CheckTouch tests above.
                        GameView.AddTouch(g, 40, __x[0], __originY, __x[1] - __x[0], 
                                          __gH, 
                                          786432 | __c.id_, TouchOption.Create().Keys(new int[]{33554432}));
                    }

                    // Balances the PushOrigin that was made before the strip was drawn.
                    g.PopOrigin();
                }
            }
            else if (type_ == 6) {
                // The submenu types all draw their menu in style 1 and register the same touch as
                // the main menu.
                DrawMenu(g, 1);
                GameView.AddTouch(5, 22, TouchOption.Create(2));
            }
            else if (type_ == TYPE_COMPOSE_MENU) {
                DrawMenu(g, 1);
                GameView.AddTouch(5, 22, TouchOption.Create(2));
            }
            else if (type_ == 3) {
                DrawMenu(g, 1);
                GameView.AddTouch(5, 22, TouchOption.Create(2));
            }
            else if (type_ == 4) {
                DrawMenu(g, 1);
                GameView.AddTouch(5, 22, TouchOption.Create(2));
            }
            else if (type_ == 5) {
                DrawMenu(g, 1);
                GameView.AddTouch(5, 22, TouchOption.Create(2));
            }
            else if (type_ == 0) {
                // A speaker index of 1000 or more selects a creature at index minus 1000, so 1003
                // picks creature 3. Smaller valid indices pick a character. -1 leaves both unset.
                Character __speakerChar = null;
                CreatureData __speakerCreature = null;
                if (humanCharaIndex_ >= 1000) {
                    __speakerCreature = apdat_.creatureData_[humanCharaIndex_ - 1000];
                }
                else if (humanCharaIndex_ != -1 && 
                         humanCharaIndex_ < apdat_.characters_.Length) {
                    __speakerChar = apdat_.characters_[humanCharaIndex_];
                }
                LobbyPlayer __lobbyCoop = null;
                // For talk type 4, the first SubForm in the stack that holds a lobbyCoop_ supplies
                // the team. If none does, apdat_.challengeCoop_ is used.
                if (talkType_ == 4) {
                    for (int n = formMan_.GetFormsNum(), i = 0; i < n; i++) {
                        FormBase __form = formMan_.GetForm(i);
                        if (__form.GetId() != 6) {
                          continue;
                        }
                        SubForm __subForm = (SubForm) __form; 
                        if (__subForm.lobbyCoop_ != null) {
                          __lobbyCoop = __subForm.lobbyCoop_;
                          break;
                        }
                    }
                    if (__lobbyCoop == null) {
                        __lobbyCoop = apdat_.challengeCoop_;
                    }
                }
                
                apdat_.DrawWindow(g, 204, TYPE_BELL_STAGE, 0, "会話ウィンドウ");
                apdat_.DrawTalkBox(g, 26, TYPE_BELONGINGS, 213, TYPE_USE_TOOL);
                int __offX = 0;
                apdat_.resCom_.seb[6].Draw(g, TYPE_COMPOSE_PARTS_SELECT + __offX, 158, apdat_.resCom_.img);
                textLay_.Draw(g, 36, 90);
                // The end-of-text marker is shown only once the text layout has finished and mode_
                // is 0.
                if (textLay_.IsEnd() && mode_ == 0) {
                    apdat_.resCom_.seb[42].Draw(g, 201, 151, apdat_.resCom_.img);
                }
                // Talk type 1 shifts the name 30 pixels left. The name's x is then kept at 30 or
                // more.
                int __tx = TYPE_CREATE_FLOOR_SELECT + __offX / 2;
                string __name = string.Empty;
                // The name comes from the talk type first, then the creature, then the character.
                // It stays empty when none of these apply.
                if (talkType_ == 1) {
                    __tx -= 30;
                    __name = "お手伝い希望者";
                }
                else if (talkType_ == 4) {
                    if (__lobbyCoop != null) {
                        __name = __lobbyCoop.teamName_;
                    }
                }
                else if (talkType_ == 5) {
                    __name = apdat_.challengeContact_.teamName_[0];
                }
                else if (__speakerCreature != null ) {
                    __name = __speakerCreature.name_;
                }
                else if (__speakerChar != null ) {
                    __name = __speakerChar.name_;
                }
                if (__tx < 30) {
                    __tx = 30;
                }
                g.SetColor(Graphics.GetColorOfRGB(7, 7, 7));
                g.DrawString(__name, 
                             __tx, 
                             166, 2);
                int __palTex = 3;
                int __drawT = loopCounter_;
                // Talk types 0, 3 and 5 draw a portrait. Type 5 first overwrites fighter_ with the
                // fighter of the challenge contact's unit, so the field keeps that value
                // afterwards.
                if (talkType_ == 0 || talkType_ == 3
                  || talkType_ == 5) {
                    if (talkType_ == 5) {
                        fighter_ = apdat_.challengeContact_.unit_.fighter_;
                    }
                    if (fighter_ != null) {
                        // An escort fighter whose speaker has a talk value is drawn as a resident.
                        // Fighters in state 2 or 3 are drawn as a human. Every other fighter is
                        // drawn as an airplane, clipped to the strip from y 150 to 186.
                        if (fighter_.escort_ && __speakerChar.talk_ != -1) {
                            apdat_.DrawResident(g, TYPE_BUILD_FINISH, TYPE_ACQUIRE_SKILL_TRY,
                                                0, __drawT / 11 % 2, __speakerChar);
                        }
                        else {
                        if (fighter_.state_ == 2 || fighter_.state_ == 3) {
                            apdat_.DrawHuman(g, TYPE_BUILD_FINISH, TYPE_LOST_COMMAND_MENU + __drawT / 11 % 2, 
                                             4, 1, __speakerChar.id_, 0, 0, -1);
                        }
                        else {
                            g.ClipRect(0, 150, 240, 36, true);
                            apdat_.DrawAirplane(g, TYPE_BUILD_FINISH, TYPE_LOST_COMMAND_MENU, 
                                                17 + __drawT / 11 % 2, 5, 
                                                fighter_.airplane_, 1, fighter_.pilot_, loopCounter_ / 1 % 3, 
                                                TYPE_DUMMY1, false, 0, false);
                            // Pops the clip pushed by ClipRect, so the airplane clip does not
                            // affect later drawing.
                            g.PopClip();
                        }
                        }
                    }
                    else {
                    // Without a fighter, a speaker whose talk_ is -1 is drawn as a human with
                    // palette 3. Otherwise it is drawn as a resident sprite.
                    if (__speakerChar.talk_ == -1) {
                        apdat_.DrawHuman(g, TYPE_BUILD_FINISH, TYPE_ACQUIRE_SKILL_TRY, __palTex, __drawT / 11 % 2, 
                                         __speakerChar.id_, 0, 0, -1);
                    }
                    else {
                        apdat_.DrawResident(g, TYPE_BUILD_FINISH, TYPE_ACQUIRE_SKILL_TRY,
                                            0, __drawT / 11 % 2, __speakerChar);
                    }
                    // Talk type 3 adds character 21 as a second figure at x 206, beside the
                    // speaker.
                    if (talkType_ == 3) {
                         int __libby = 21;
                         apdat_.DrawResident(g, 206, TYPE_ACQUIRE_SKILL_TRY,
                                            0, __drawT / 11 % 2, apdat_.characters_[__libby]);
                    }
                    }
                }
                else if (talkType_ == 2) {
                    // Talk type 2 shows a creature through the fighter rendering path.
                    // talkFighter_ is created only once, the first time a creature speaker is
                    // present, and is reused on later frames.
                    int __spfigX = TYPE_BILLING_ERR;
                    int __spfigY = TYPE_SALEPLANE_LIST;
                    int __spfigW = 222 - __spfigX;
                    int __spfigH = TYPE_BUILD_FINISH - __spfigY;
                    if (talkFighter_ == null && __speakerCreature != null) {
                        talkFighter_ = new Fighter();
                        talkFighter_.Init(2, __speakerCreature, 
                                          1, TYPE_PAWN_SHOP, false, 1);
                        Fighter __fighter_ = talkFighter_;
                        int[] __rect = __fighter_.GetRenderRect();
                        __fighter_.x_ = 186;
                        __fighter_.y_ = 179;
                        __fighter_.h_ = 0;
                        // The fighter's y is raised by its render height unless GetArea() returns
                        // 1. Then it is pushed right or down so that its render rectangle does not
                        // start left of or above the figure area. For example, x 186 with rect[0]
                        // -70 and an area left of 120 becomes x 190.
                        if (__fighter_.GetArea() != 1) {
                            __fighter_.y_ -= __rect[1] + __rect[2];
                        }
                        if (__fighter_.x_ + __rect[0] < __spfigX) {
                            __fighter_.x_ = __spfigX - __rect[0];
                        }
                        if (__fighter_.y_ + __rect[1] < __spfigY) {
                            __fighter_.y_ = __spfigY - __rect[1];
                        }
                        if (__fighter_ != null && __fighter_.creature_ != null) {
                            // Creature id 30 gets an extra offset of 40 pixels left and 5 up.
                            if (__fighter_.creature_.id_ == 30) {
                                __fighter_.x_ -= 40;
                                __fighter_.y_ -= 5;
                            }
                        }
                    }
                    Fighter __fighter = talkFighter_;
                    if (__fighter != null) {
                        // The fighter is appended to the shared fighters_ list only for this
                        // render. The finally block removes the last element even if Update or
                        // Render throws.
                        apdat_.fighters_.AddElement(__fighter);
                        try {
                            __fighter.Update();
                            // Z-sort layer 0 is cleared, filled by the fighter's Render, sorted
                            // and drawn. The clip confines it to the figure area.
                            apdat_.ClearZSortObjects(0);
                            __fighter.Render(0, 0);
                            apdat_.Zsort(0);
                            g.SetClip(0, 0, __spfigX + __spfigW, __spfigY + __spfigH);
                            apdat_.DrawZSortObjects(g, 0, false);
                            g.ClearClip();
                        }
                        finally {
                            apdat_.fighters_.RemoveElementAt(apdat_.fighters_.Size() - 1);
                        }
                    }
                }
                else if (talkType_ == 1) {
                    // Counts the non-null consorts to decide how far left the group starts. More
                    // than 2 shifts it by 4, and each one past 3 shifts it by 16 more, so 5
                    // consorts start 36 pixels left.
                    int __n = 0;
                    for (int i = 0; i < apdat_.consortList_.Length; i++) {
                        if (apdat_.consortList_[i] != null) {
                            __n++;
                        }
                    }
                    int __x = __offX + TYPE_MEDAL_SHOP2;
                    if (__n > 2) {
                        __x -= 4;
                    }
                    if (__n > 3) {
                        __x -= (__n - 3) * 16;
                    }
                    int __added = 0;
                    // Consorts are drawn in reverse list order. __added advances only for drawn
                    // entries, so null slots leave no gap.
                    for (int i = 0; i < apdat_.consortList_.Length; i++) {
                        __speakerChar = 
                          apdat_.consortList_[apdat_.consortList_.Length - 1 - i];
                        if (__speakerChar == null) {
                          continue;
                        }
                        apdat_.DrawHuman(g, __x + __added * 16, TYPE_LOST_COMMAND_MENU, 
                                         3, apdat_.GetBodyFrame(3, loopCounter_), 
                                         __speakerChar, 0, 0, -1);
                        __added++;
                    }
                }
                else if (talkType_ == 4 && __lobbyCoop != null) {
                    // Lobby members are placed by their array index, so a null member leaves an
                    // empty 16-pixel slot.
                    int __x = __offX + TYPE_MEDAL_SHOP2;
                    for (int i = 0; i < __lobbyCoop.members_.Length; i++) {
                        __speakerChar = __lobbyCoop.members_[i];
                        if (__speakerChar == null) {
                          continue;
                        }
                        apdat_.DrawHuman(g, __x + i * 16, TYPE_LOST_COMMAND_MENU, 
                                         3, apdat_.GetBodyFrame(3, loopCounter_), 
                                         __speakerChar, 0, 0, -1);
                    }
                }
                GameView.AddTouch(2);
            }
            else if (type_ == 7) {
                // Event pages are drawn only while this form is on top.
                if (! apdat_.IsTopForm(this)) {
                    return;
                }
                apdat_.DrawWindow(g, 200, TYPE_PHOTO_BONUS, 0, "イベント");
                apdat_.DrawBox(g, 26, TYPE_TARGET_SELECT, 212, 199);
                int __ei = eventIds_[page_];
                int __yy = TYPE_CREATE_PC;
                int __xx = 29;
                // __x holds a vertical position: two pixels below __yy, where the event picture is
                // drawn.
                int __x = __yy + 2;
                int __pic_fr = frame2_;
                resEvents_[__ei].seb[0].DrawFrame(g, __xx, __x, resEvents_[__ei].img, __pic_fr);
                // frame2_ cycles through the picture's frames and frame_ counts draw calls. Both
                // advance on every draw, so the animation speed follows the draw rate.
                frame2_ = (frame2_ + 1) % resEvents_[__ei].seb[0].GetMaxFrame();
                frame_++;
                // The event text is revealed by a clip whose height grows 3 pixels per draw,
                // capped at TYPE_CHARA_JOB. For example, frame_ 5 shows 15 pixels.
                int __tmax = frame_ * 3;
                if (__tmax >= TYPE_CHARA_JOB) {
                  __tmax = TYPE_CHARA_JOB;
                }
                g.SetClip(28, __yy + TYPE_POWERUP_CHARA_PLAN, 182,  __tmax);
                TextLayout.Draw(g, eventTexts_[page_], 28, __yy + TYPE_POWERUP_CHARA_PLAN, 182, 44,
                                Graphics.GetColorOfRGB(37, 35, TYPE_TARGET_SELECT), 
                                4, 34);

                g.SetClip(28 + 2, __yy + 2 + 1, 178, 79);
                int __bw = TYPE_TARGET_SELECT;
                // Events 0 and 1 animate three sprites using vertical offset tables. Each sprite's
                // counter is halved to index the table, so each offset holds for two draws. A
                // negative counter uses the first entry, and a counter past the end holds the last
                // entry.
                if (__ei == 0 || __ei == 1) {
                    int[] __ya;
                    if (__ei == 0) {
                        __ya = new int[]{10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 0, 0, 0, 0, 0, 
                                         1, 2, 3, 4, 4, 3, 2, 1, 0};
                    }
                    else {
                        __ya = new int[]{0, 0, 1, 1, 2, 2, 3, 4, 4, 5, 5, 6, 6, 7, 7, 6, 
                                         5, 4, 3, 2, 1, 1, 1, 2, 3};
                    }
                    for (int i = 0; i < eventAnim_.Length; i++) {
                        int __by = __ya[0];
                        if (eventAnim_[i] >= 0) {
                            if (__ya.Length > eventAnim_[i] / 2) {
                                __by = __ya[eventAnim_[i] / 2];
                            }
                            else {
                                __by = __ya[__ya.Length - 1];
                            }
                        }
                        // Sprites are spaced __bw apart, centred on TYPE_CARD_SELECT. When
                        // apdat_.Check(4) fails, the middle sprite is skipped and the outer two
                        // move 20 pixels inward. The skipped sprite's counter does not advance.
                        int __bx = TYPE_CARD_SELECT - __bw + i * __bw;
                        if (! apdat_.Check(4)) {
                            if (i == 1) {
                                continue;
                            }
                            else if (i == 0) {
                                __bx += 20;
                            }
                            else if (i == 2) {
                                __bx -= 20;
                            }
                        }
                        resEvents_[__ei].seb[1].DrawFrame(g, __bx, __yy + TYPE_CREATE_PUPIL + __by, resEvents_[__ei].img, i);
                        eventAnim_[i]++;
                    }
                }
                
                g.ClearClip();

                // The continue marker appears once 17 draws have passed.
                if (frame_ >= 17) {
                    apdat_.resCom_.seb[42].Draw(g, 203, __yy + TYPE_DEBUG_TIMEADVANCE, apdat_.resCom_.img);
                }
                GameView.AddTouch(2);
            }
            else if (type_ == 8) {
                int[] __v = DrawWindow(g, 210, TYPE_LOGIN_BONUS, "設定", 4, 4, 
                               39, 4);
                // The window's returned values supply the content's left (__v[9]) and top
                // (__v[6]). __v[7] gives the right end of the option area, and __v[8] gives the
                // footer used below.
                int __sx = __v[9] + 10;
                int __sy = __v[6] + 10;
                int __h = 24;
                int __bx = __sx + TYPE_SE_BOOK;
                int __et = __v[7] - 15;
                int __gamen = 0;
                // Each config entry takes one row 24 pixels high. Rows 0 and 1 are numeric values
                // with a slider, and the other rows are choices among named options.
                for (; __gamen < CONFIG_NAMES.Length; __gamen++) {
                    int __w = 36;
                    if (__gamen == 0 || __gamen == 1) {
                        __w = TYPE_TARGET_SELECT;
                    }
                    else if (__gamen == 3) {
                        __w = TYPE_DYMMY2;
                    }
                    // The selected row gets a highlight. Its width depends on the row when Jp() is
                    // true and is a fixed 56 otherwise.
                    if (select_ == __gamen) {
                        g.SetColor(TYPE_PARTS_LIST, TYPE_DIALOG_MEDAL, 255);
                        if (Jp()) {
                            g.FillRect(__sx - 1, __sy - 1, __w + 2, 14);
                        }
                        else {
                            g.FillRect(__sx - 1, __sy - 1, 56, 14);
                        }
                    }
                    system.billing.MyBilling __billing = system.billing.MyBilling.GetInstance();
                    // Row 3 counts as purchased while billing item 0 reports state 0. In that case
                    // the row gets one touch of kind 3 across the option area, and the per-option
                    // touches below are skipped.
                    bool __purchased = __gamen == 3 && 
                      __billing.GetItem(0).GetState() == 0;
                    int __x1 = __sx + 30;
                    GameView.AddTouch(g, 7, -120, __sy - 6, 
                                      TYPE_CARD_SELECT + __x1, __h, 131072 | __gamen);
                    if (__purchased) {
                          GameView.AddTouch(
                              g, 3, __x1, 
                              __sy - 6, __et - __x1, __h, 
                              131072 | __gamen, 
                              TouchOption.Create().Margin(0, 0, 0, 0));
              
                    }
                    g.SetColor(30, 30, 30);
                    g.DrawString(CONFIG_NAMES[__gamen], __sx, __sy);
                    // Reads the stored setting, defaulting to 0. Reversed entries flip 0 and 1 by
                    // (v + 1) % 2, so a stored 1 is shown as 0.
                    int __gamen1 = GetTouchValue(CONFIG_VALUES[__gamen], 0);
                    if (CONFIG_VALUE_REVERSE[__gamen]) {
                        __gamen1 = (__gamen1 + 1) % 2;
                    }
                    if (__gamen == 0 || __gamen == 1) {
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 
                                                          30));
                        g.DrawString(__gamen1, __bx - 12, __sy, 4);
                        // Numeric rows register a decrement area, an increment area and a drag
                        // slider spanning from __bx + 25 to __et - 25. The slider carries the
                        // setting key, and the row is carried as an extended value.
                        GameView.AddTouch(g, 23, __x1, __sy - 6, 
                                          __bx + 20 - __x1, __h, 
                                          131072 | __gamen, 
                                          TouchOption.Create().ExtendValues(65552));
                        GameView.AddTouch(g, 22, __et - 20, 
                                          __sy - 6, 240, __h, 131072 | __gamen, 
                                          TouchOption.Create().ExtendValues(65554));
                        GameView.AddTouch(g, 21, __bx + 25, 
                                                  __sy - 6, __et - __bx - 50, __h, 
                                          CONFIG_VALUES[__gamen], 
                                          TouchOption.Drag(g.GetOriginX() + __bx + 25, 
                                                           g.GetOriginY(),  
                                                           __et - __bx - 50, 
                                                           0, 6, 
                                                           0)
                                          .Flag(4).ExtendValues(131072 | __gamen));
                    }
                    else {
                        for (int i = 0; i < CONFIG_VALUE_NAMES[__gamen].Length; i++) {
                            // Options are spread evenly between __bx and __et, and each label is
                            // centred in its share.
                            int[] __x = apdat_.GetEvenlyDivisionArea(__bx, __et, 2, i, main.AppData.ClampMin(
                                                                                  CONFIG_VALUE_NAMES[__gamen].Length, 
                                                                                  2));
                            bool __on = false;
                            // Row 3 marks option 0 when the value is -1 and option 1 for any other
                            // value. The other rows mark the option whose index equals the value.
                            if (__gamen == 3) {
                                if (i == 0 && __gamen1 == -1) {
                                    __on = true;
                                }
                                if (i == 1 && __gamen1 != -1) {
                                    __on = true;
                                }
                            }
                            else if (__gamen1 == i) {
                                __on = true;
                            }
                            if (__on ) {
                                // The highlight is TYPE_DYMMY2 wide, or 24 when the row has three
                                // options.
                                int __dw = TYPE_DYMMY2;
                                if (CONFIG_VALUE_NAMES[__gamen].Length == 3) {
                                    __dw = 24;
                                }
                                g.SetColor(TYPE_PARTS_LIST, TYPE_DIALOG_MEDAL, 255);
                                g.FillRect(__x[0] + (__x[1] - __x[0]) / 2 
                                           - (__dw + 4) / 2 - 1,
                                           __sy - 1, __dw + 4 + 2, 14);
                            }
                            g.SetColor(30, 30, 30);
                            if (__gamen == 3 && i == 0 
                                && Config.ADMOB_ENABLE) {
                                g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                            }
                            g.DrawString(CONFIG_VALUE_NAMES[__gamen][i], 
                                         __x[0] + (__x[1] - __x[0]) / 2, 
                                         __sy, 
                                         2);
                            // The value each option stores: for row 3 it is -1 or the app's
                            // current orientation, and for other rows it is the index, flipped for
                            // reversed entries.
                            int __v1;
                            if (__gamen == 3) {
                                if (i == 0) {
                                    __v1 = -1;
                                }
                                else {
                                    __v1 = app_.GetOrientation();
                                }
                            }
                            else {
                                __v1 = i;
                                if (CONFIG_VALUE_REVERSE[__gamen]) {
                                    __v1 = (__v1 + 1) % 2;
                                }
                            }
                            if (__purchased) {
                              continue;
                            }
                            // Touch areas are widened at the ends: the first option reaches left
                            // to __x1, the last extends 240 to the right, and middle options are
                            // padded by 2 on each side.
                            if (i == 0) {
                                GameView.AddTouch(g, 7, __x1, __sy - 6, 
                                                  __x[1] + 2 - __x1, 
                                                  __h, Tv(CONFIG_VALUES[__gamen], __v1), 
                                                  TouchOption.Create().ExtendValues(131072 | __gamen));
                            }
                            else if (i == CONFIG_VALUE_NAMES[__gamen].Length - 1) {
                                GameView.AddTouch(g, 7, __x[0] - 2, 
                                                  __sy - 6,  
                                                  240,   
                                                  __h, 
                                                  Tv(CONFIG_VALUES[__gamen], __v1), 
                                                  TouchOption.Create().ExtendValues(131072 | __gamen));
                            }
                            else {
                                GameView.AddTouch(g, 7, __x[0] - 2, 
                                                  __sy - 6, __x[1] - __x[0] + 4, __h, 
                                                  Tv(CONFIG_VALUES[__gamen], __v1), 
                                                  TouchOption.Create().ExtendValues(131072 | __gamen));
                            }
                        }
                        // The arrows on both sides sway outward by 0 to 3 pixels, one step every 5
                        // ticks of loopCounter_.
                        apdat_.resCom_.DrawSeb(g, __bx - 7 - loopCounter_ % 20 / 5, __sy + 4, 0, 3);
                        apdat_.resCom_.DrawSeb(g, __et + loopCounter_ % 20 / 5, __sy + 4, 0, 1);
                    }
                    __sy += __h;
                }
                // The footer help text depends on which row is selected. Row 3 shows different
                // text when both the ad and trial settings are on.
                __sy = GetBoxFooterY(__v[8]);
                if (select_ == 0 || select_ == 1) {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 
                                                      30));
                    g.DrawString("ゲーム中のボリュームを", __v[9] + 15, __sy, 17);
                    g.DrawString("設定します", __v[9] + 15, __sy + 18, 17);
                    
                }
                else if (select_ == 3) {
                    if (Config.ADMOB_ENABLE && Config.TRIAL_VERSION) {
                        g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
                        g.DrawString("横画面モードは", __v[9] + 15, __sy, 17);
                        g.DrawString("正式版でご利用頂けます!!", __v[9] + 15, __sy + 18, 17);
                    }
                    else {
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 
                                                          30));
                        g.DrawString("本体の向きに合わせて", __v[9] + 15, __sy, 17);
                        g.DrawString("画面を回転するか設定します", __v[9] + 15, __sy + 18, 
                                     17);
                    }
                }
                else if (select_ == 2) {
                    g.DrawString("端末の振動機能を", __v[9] + 5, __sy);
                    g.DrawString("使用するか設定します", __v[9] + 5, __sy + 18);
                }
            }
            else if (type_ == 9) {
                // When Jp() is false the manual window is widened by 40, and the arrows and box
                // move out by half of that on each side.
                int __ex = 0;
                if (! Jp()) {
                    __ex = 40;
                }
                apdat_.DrawWindow(g, TYPE_MEDAL_SHOP2 + __ex, TYPE_MEDAL_SHOP2, 0, "遊び方 " + (page_ + 1) 
                                  + "/" + apdat_.manualTexts_.Length);
                // The page arrows sway with frame_ and register touch values 16 and 18 for paging.
                GameView.AddTouch(g, 1, 
                                  44 - frame_ % 20 / 5 - __ex / 2, 37,
                                  apdat_.resCom_.seb[0], 
                                  3, 
                                  16);
                GameView.AddTouch(g, 1, 
                                  193 + frame_ % 20 / 5 + __ex / 2, 37,
                                  apdat_.resCom_.seb[0], 
                                  1, 
                                  18);
                if (page_ == 0) {
                    apdat_.DrawBox(g, 37 - __ex / 2, TYPE_USE_INVENTORY_SELECT, 203 + __ex / 2, 202);
                }
                else {
                    apdat_.DrawBox(g, 37 - __ex / 2, TYPE_ESCAPE_SELECT, 203 + __ex / 2, 202);
                }
                // The first page shows a picture and two commands. Each command's touch value ORs
                // its index into 131072, and the command at select_ is drawn highlighted.
                if (page_ == 0) {
                    apdat_.resCom_.DrawSebAnchor(g, 120, 55, 
                                              TYPE_LUNCH_SELECT, 0, 2);
                    int __ty = TYPE_COMPOSE_EXECUTE;
                    for (int i = 0; i < 2; i++) {
                        string __name = string.Empty;
                        if (i == 0) {
                            __name = "読み進める";
                        }
                        else if (i == 1) {
                            __name = "属性の相性表";
                        }
                        int __w = TYPE_CREATE_PUPIL;
                        g.SetColor(30, 30, 30);
                        int[] __bt = DrawCommand(g, __name, TYPE_CARD_SELECT - __w / 2, __ty, __w, 2, 
                                   i == select_, i == select_);
                        GameView.AddTouch(g, 3, __bt[0], __bt[1], __bt[2], __bt[3], 
                                          131072 | i);
                        __ty += 18;
                    }
                }
                else if (page_ == apdat_.manualTexts_.Length - 1) {
                    g.SetColor(30, 30, 30);
                    g.DrawString("このゲームについて", 120, 70, 2);
                    int __x = TYPE_ACQUIRE_SKILL;
                    int __y = TYPE_FLOOR_BUILD;
                    int __w = TYPE_ESTIMATE_BONUS;
                    int __h = 42;
                    g.SetColor(TYPE_REPAIR_FINISH, 19, 21);
                    g.DrawRect2(__x - 1, __y - 1, __w + 2, __h + 2);
                    g.SetClip(__x, __y, __w, __h);
                    DrawHanger(g,  __x, __y, __w, __h, __y + __h - 5, 1, false);
                    g.ClearClip();
                    g.DrawString("あおぞら飛行隊" + (Config.TRIAL_VERSION ? " 体験版" : string.Empty), 
                                 120, 162, 2);
                    g.DrawString("(C)サンプル工房", 120, 178, 2);
                    GameView.AddTouch(2, TouchOption.Create(2));
                }
                else if (apdat_.manualTexts_[page_].Equals("(attr)")) {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString("属性相性", 120, 70, 2);
                    int __lh = 16;
                    int __dy = 16;
                    int __y = TYPE_CONTRACT_CONTINUE;
                    int __cnt = 0;
                    for (int i = 0; i < apdat_.attributeData_.Length; i++) {
                        AttributeData __ad = apdat_.attributeData_[i];
                        if (__ad == null || !__ad.Check(1)) {
                            continue;
                        }
                        if (__cnt < 4) {
                            int __x = 40;
                            g.DrawString(__ad.name_, __x, __y);
                            __ad.icon_ = 0;
                            __x += __lh;
                            for (int j = 0; j < apdat_.attributeData_.Length; j++) {
                                AttributeData __ad2 = apdat_.attributeData_[j];
                                if (__ad2 == null || !__ad2.Check(2)) {
                                    continue;
                                }
                                __x += __lh;
                            }
                            __y += __dy;
                        }
                        __cnt++;
                    }
                    GameView.AddTouch(2, TouchOption.Create(2));
                }
                else {
                    textLay_.Draw(g, TYPE_DYMMY2 - __ex / 2, 70);
                    GameView.AddTouch(2, TouchOption.Create(2));
                }
            }
            else if (type_ == 11) {
                int __w = 33;
                int __h = TYPE_WAIRO_GIFT;
                // The journal window shows page_ out of pagesNum_.
                int[] __v= DrawWindow(g, TYPE_MEDAL_SHOP2, __h, "ｽｶｲｼﾞｬｰﾅﾙ", 8, 
                                      __w, 8, 4, page_, pagesNum_);
                int __y = GetBoxHeaderY(__v[6]);
                // With value1_ 0 the header shows the issue number, using a special label when the
                // stored number is 0. With value1_ 1 it shows character 21 and a question string
                // taken from object_.
                if (value1_ == 0) {
                    apdat_.resGame_.DrawSeb(g, 29, __y + 16, TYPE_ANALYZE);
                    string __text2 = string.Empty;
                    if ((int) apdat_.save_.ints[TYPE_PAINT_COLOR] == 0) {
                        __text2 = "創刊号";
                    }
                    else {
                        __text2 = "第 " + apdat_.save_.ints[TYPE_PAINT_COLOR] + "号";
                    }
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString(__text2, 170, __y + 2, 4);
                }
                else if (value1_ == 1) {
                    apdat_.DrawResident(g, __v[9] + 8, __y + 14, 1, 0, 
                                       apdat_.characters_[21]);
                    string __question = (string) object_;
                    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                    g.DrawString(__question, 125, __y, 2);
                }
                // The text scrolls by page_ * 108 pixels, so page 2 starts 216 pixels down.
                textLay_.Draw(g, 47 , __v[6] + 9, page_ * 18 * 6);
                GameView.AddTouch(2, TouchOption.Create(2));
            }
            else if (type_ != 12) {
                _draw2(g);
            }
        }
    }
}
