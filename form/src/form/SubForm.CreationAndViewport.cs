/*
 * Runs the leader and pupil creation screen and a few drawing helpers for the sub screen. Each
 * creation row in clist1_ is an int array: index 0 is the row id, index 1 the chosen entry or
 * status index, and index 2 the points given on this screen. UpdateCreation changes those rows
 * from input, and DrawCreation reads the same rows to draw both pages and register touch areas,
 * writing the page-0 choices into chara_ as it draws. The final step of UpdateCreation turns the
 * row indices into real ids through qlist1_ and applies the points. MakeViewport must run before
 * UpdateViewport and DrawViewport, which use the fighter_, unit_ and viewport_ it builds.
 */
using System;
using data;
using game;
using java.lang;
using java.util;
using bririlin.unity;
using bririlin.unity.surface;
using bririlin.unity.ui;


using game.@field;
using main;
using form;
using surface;
namespace form
{


/// <summary>サブ画面</summary>
public partial class SubForm : MyFormBase, java.lang.JRunnable {

    /// <summary>
    /// Handles one frame of creation input. The row under select_ on page page_ decides what the
    /// arrow and A keys do, and the finish block at the end writes the final character into chara_.
    /// </summary>
    public void UpdateCreation() {
        bool finish = false;
        // A pending dialog is consumed here. A result_ of 0 ends this frame before any input is
        // read, and any other result is dropped and input goes on.
        if (dialog_ != null) {
            if (dialog_.result_ == 0) {
                finish = true;
            }
            dialog_ = null;
        }
        if (finish) {
            return;
        }

        if (canvas_.CheckKeyRepeat(bririlin.unity.input.constant.KEY.Up)) {
            // Up and Down wrap around the rows of the page. With 6 rows, Up from 0 gives (0 - 1 +
            // 6) % 6 = 5.
            select_ = (select_ - 1 + clist1_[page_].Length) % clist1_[page_].Length;
        } else if (canvas_.CheckKeyRepeat(bririlin.unity.input.constant.KEY.Down)) {
            select_ = (select_ + 1 + clist1_[page_].Length) % clist1_[page_].Length;
        }
        int[] rec = clist1_[page_][select_];
        int id = rec[0];

        // frame2_ counts frames only while row id 5 on page 1 is selected. It drops back to 0
        // otherwise, so the pose drawn by DrawCreation for that row starts over each time the row
        // is reached.
        if (page_ == 1 && id == 5) {
            frame2_ ++;
        }	else {
            frame2_ = 0;
        }

        formMan_.DrawAllForms();
        // Row id 1 picks from qlist1_[0]. l keeps the old index so a change can be detected after
        // the keys are read.
        if (id == 1) {
            int[] selectList = qlist1_[0];
            int l = rec[1];
            if (canvas_.CheckKeyRepeat(bririlin.unity.input.constant.KEY.Left)) {
                rec[1] = (rec[1] - 1 + selectList.Length) % selectList.Length;
            } else if (canvas_.CheckKeyRepeat(bririlin.unity.input.constant.KEY.Right)) {
                rec[1] = (rec[1] + 1 + selectList.Length) % selectList.Length;
            }
            // On a change, the head list qlist1_[1] is rebuilt from Character.PC_HEADS for the new
            // gender. The row just after this one gets the head index stored for that gender in
            // list5_.
            if (l != rec[1]) {
                chara_.gender_ = rec[1];
                java.util.Vector headList = new java.util.Vector();
                for (int i = 0; i < Character.PC_HEADS[chara_.gender_].Length; i ++) {
                    ((java.util.Vector<object>)headList).AddElement(new java.lang.JInteger(Character.PC_HEADS[chara_.gender_][i]));
                }
                qlist1_[1] = main.Util.IntegerVectorToIntAry(headList);
                clist1_[page_][select_ + 1][1] = list5_[chara_.gender_];
                // The name is swapped for the new gender's default only while it still equals the
                // old gender's default, so a name the player typed is kept.
                if (java.lang.StringEx.Length(chara_.name_) > 0 && CREATEPC_DEFAULT_NAMES[l][0].Equals(chara_.name_)) {
                    chara_.name_ = CREATEPC_DEFAULT_NAMES[chara_.gender_][0];
                    chara_.omit_ = CREATEPC_DEFAULT_NAMES[chara_.gender_][1];
                }
            }
        } else if (id == 2) {
            int[] selectList = qlist1_[1];
            if (canvas_.CheckKeyRepeat(bririlin.unity.input.constant.KEY.Left)) {
                rec[1] = (rec[1] - 1 + selectList.Length) % selectList.Length;
            } else if (canvas_.CheckKeyRepeat(bririlin.unity.input.constant.KEY.Right)) {
                rec[1] = (rec[1] + 1 + selectList.Length) % selectList.Length;
            }
            // list5_ keeps the head choice per gender, so switching gender and back restores the
            // earlier face.
            list5_[chara_.gender_] = rec[1];
        } else if (id == 3) {
            int[] selectList = qlist1_[2];
            if (canvas_.CheckKeyRepeat(bririlin.unity.input.constant.KEY.Left)) {
                rec[1] = (rec[1] - 1 + selectList.Length) % selectList.Length;
            } else if (canvas_.CheckKeyRepeat(bririlin.unity.input.constant.KEY.Right)) {
                rec[1] = (rec[1] + 1 + selectList.Length) % selectList.Length;
            }
        } else if (id == 4) {
            // Row id 4 moves one point at a time between the pool value1_ and rec[2] for status
            // rec[1]. Left works only while rec[2] > 0. Right works only while the pool is above 0
            // and base plus given stays below 50. Example: base 48, rec[2] 1, pool 3: Right gives
            // 1, so rec[2] is 2 and the pool is 2. A further Right is refused because 48 + 2 is
            // not below 50.
            int point = 1;
            int r = rec[1];
            if (canvas_.CheckKeyRepeat(bririlin.unity.input.constant.KEY.Left) && rec[2] > 0) {
                point = AppData.ClampMax(point, rec[2]);
                rec[2] -= point;
                value1_ += point;
            } else if (canvas_.CheckKeyRepeat(bririlin.unity.input.constant.KEY.Right) && value1_ > 0 && chara_.status_[r] + rec[2] < 50) {
                int point2 = AppData.ClampMax(point, value1_);
                point2 = AppData.ClampMax(point2, 50 - (chara_.status_[r] + rec[2]));
                rec[2] += point2;
                value1_ -= point2;
            }

        }

        // The A key acts on the selected row by id: 0 edits the name, 6 the abbreviation, 7 resets
        // the points, and 5 moves to the next page or finishes.
        if (canvas_.CheckKeyPulse(bririlin.unity.input.constant.KEY.A)) {
            if (id == 0) {
                // The prompt depends on whether a leader or a pupil is being made. A null result
                // from Show leaves the name as it was.
                panel.MainPanel panel = new panel.MainPanel((type_ == TYPE_CREATE_PC ? "リーダーの名前(全角６文字)" : "弟子の名前(全角６文字)"), chara_.name_, 12);
                string result = panel.Show(canvas_);
                if (result != null) {
                    // A new name also rebuilds the abbreviation from its first characters. The
                    // width of the first character sets the cap: 5 if it measures 1, otherwise 4.
                    // Characters are added until the running width would pass the cap. If every
                    // character measured 2, the cap is 4 and two characters are kept.
                    if (!chara_.name_.Equals(result)) {
                        chara_.name_ = result;
                        string s = string.Empty;
                        int totalLength = 0;
                        int maxLength = 0;
                        for (int i = 0; i < java.lang.StringEx.Length(result); i ++) {
                            char c = java.lang.StringEx.CharAt(result, i);
                            int len = main.Util.GetStringLength(java.lang.JString.ValueOf(c));
                            if (i == 0) {
                                if (len == 1) {
                                    maxLength = 5;
                                } else {
                                    maxLength = 4;
                                }
                            }
                            totalLength += len;
                            if (totalLength > maxLength) {
                                break;
                            }
                            s += c;
                        }
                        chara_.omit_ = s;
                    }
                }
            } else if (id == 6) {
                // Unlike the name, a changed abbreviation is stored as typed, capped by the
                // panel's limit of 5.
                panel.MainPanel panel = new panel.MainPanel((type_ == TYPE_CREATE_PC ? "リーダーの略称(全角2.5文字)" : "弟子の略称(全角2.5文字)"), chara_.omit_, 5);
                string result = panel.Show(canvas_);
                if (result != null) {
                    chara_.omit_ = result;
                }
            } else if (id == 7) {
                ResetPcStatus();
            } else if (id == 5) {
                // On page 0 the next page opens only if the name and the abbreviation are both
                // non-blank after Trim. On page 1 finishing needs every pool point spent.
                if (page_ == 0) {
                    if (StringEx.Length(chara_.name_.Trim()) == 0) {
                        return;
                    } else if (StringEx.Length(chara_.omit_.Trim()) == 0) {
                        return;
                    }
                    page_ ++;
                    select_ = 0;
                } else {
                    //value1_が0より大きかったら(振り分けが全部終わっていなかったら、かな)無効
                    if (value1_ > 0) {
                        return;
                    }
                    finish = true;
                }
            }
        } else if (apdat_.IsPushSoftLabel((int)data.Command.RETURN)) {
            // The RETURN label does nothing on page 0. On page 1 it goes back to page 0 with the
            // cursor on index 5.
            if (page_ == 0) {
                return;
            }
            page_ --;
            select_ = 5;
        } else if (apdat_.IsPushSoftLabel((int)data.Command.RANDOM)) {
            // The RANDOM label on page 0 rerolls chara_, rebuilds the head list for its gender,
            // and copies gender, head and job back into rows 2, 3 and 4 of page 0. The head row is
            // left alone if the rolled head is not in the list.
            if (page_ == 0) {
                ResetRandomChara(chara_, false);
                java.util.Vector headList = new java.util.Vector();
                for (int i = 0; i < Character.PC_HEADS[chara_.gender_].Length; i ++) {
                    ((java.util.Vector<object>)headList).AddElement(new java.lang.JInteger(Character.PC_HEADS[chara_.gender_][i]));
                }
                qlist1_[1] = main.Util.IntegerVectorToIntAry(headList);
                clist1_[0][2][1] = chara_.gender_;
                int find = Util.Search(qlist1_[1], chara_.head_, 0, -1);
                if (find != -1) {
                    clist1_[0][3][1] = find;
                }
                clist1_[0][4][1] = Util.Search(qlist1_[2], chara_.job_, 0, -1);
            } else {
                ResetPcStatus();
            }
        }

        // Finishing clears job ranks and skill levels and sets every equipped skill slot to -1. It
        // then maps the page-0 row indices to real values through qlist1_. Rows 2, 3 and 4 of page
        // 0 are read as gender, head and job here.
        if (finish) {
            for (int i = 0; i < chara_.jobRank_.Length; i ++) {
                chara_.jobRank_[i] = 0;
            }
            for (int i = 0; i < chara_.skillLevel_.Length; i ++) {
                chara_.skillLevel_[i] = 0;
            }
            for (int i = 0; i < chara_.skillLevelMax_.Length; i ++) {
                chara_.skillLevelMax_[i] = 0;
            }
            for (int i = 0; i < chara_.equipSkill_.Length; i ++) {
                chara_.equipSkill_[i] = -1;
            }
            chara_.gender_ = qlist1_[0][clist1_[0][2][1]];
            chara_.head_ = qlist1_[1][clist1_[0][3][1]];
            chara_.job_ = qlist1_[2][clist1_[0][4][1]];

            // The points from every id-4 row on both pages are added to chara_.status_ once,
            // before ChangeJob runs with the chosen job.
            for (int i = 0; i < clist1_.Length; i ++) {
                for (int j = 0; j < clist1_[i].Length; j ++) {
                    if (clist1_[i][j][0] == 4) {
                        chara_.status_[clist1_[i][j][1]] += (short)clist1_[i][j][2];
                    }
                }
            }
            chara_.ChangeJob(chara_.job_, false);
            return;
        }
    }


    /// <summary>
    /// Draws the creation window for the current page. The layout follows page_ and select_, and
    /// touch areas use tags of 0x20000 joined with a row index.
    /// </summary>
    public void DrawCreation(bririlin.unity.ui.Graphics g) {
        int bw = 218;
        int bh = TYPE_PHOTO_BONUS;
        // Page 1 is 40 narrower and 80 taller (36 + 44) than the base size, and page 0 is 32
        // taller.
        if (page_ == 1) {
            bw -= 40;
            bh += 36;
        }
        if (page_ == 0) {
            bh += 32;
        } else if (page_ == 1) {
            bh += 44;
        }
        string title = "リーダーの作成";
        if (type_ == TYPE_CREATE_PUPIL) {
            title = "弟子の作成";
        }
        // Of the array DrawWindow returns, this method uses index 9 as the left x, 7 as the right
        // x, 6 as the top and 8 as the bottom.
        int[] wnd = DrawWindow(g, bw, bh, title, 8, 24, 21, 4);

        int bx = wnd[9] + 10;
        int by = GetBoxHeaderY(wnd[6]);
        int[] rec = clist1_[page_][select_];
        int id = rec[0];

        int gender = 0;
        int head = 0;
        int job = 0;
        // Every row on both pages is scanned for the gender, head and job choices. If an id
        // appears more than once, the last match wins.
        for (int i = 0; i < clist1_.Length; i ++) {
            for (int j = 0; j < clist1_[i].Length; j ++) {
                if (clist1_[i][j][0] == 1) {
                    gender = clist1_[i][j][1];
                }
                if (clist1_[i][j][0] == 2) {
                    head = clist1_[i][j][1];
                }
                if (clist1_[i][j][0] == 3) {
                    job = clist1_[i][j][1];
                }
            }
        }

        JobData jobData = apdat_.jobData_[qlist1_[2][job]];


        g.SetColor(TYPE_NEW_FIELD, 100, 200);
        string guideMsg = "↑↓で移動 ";
        // The hint line follows the selected row id. For job (id 3) and status (id 4) rows the
        // explanation text is drawn in its place.
        if (id == 0 || id == 6) {
            guideMsg += "決定ｷｰで変更";
        } else if (id == 1 || id == 2 || id == 3) {
            guideMsg += "左右ｷｰで変更";
        } else if (id == 5) {
            if (page_ == 0) {
                guideMsg += "決定ｷｰで次へ";
            } else if (arg1_ == 0) {
                guideMsg += "決定ｷｰでｽﾀｰﾄ";
            } else {
                guideMsg += "決定ｷｰで完了";
            }
        } else if (id == 4) {
            guideMsg += "左右ｷｰで増減";
        } else if (id == 7) {
            guideMsg = "↑↓←→で移動 決定ｷｰでﾘｾｯﾄ";
        }
        if (id == 3) {
            g.DrawString2(jobData.explain_, 120, by, 2);
        } else if (id == 4) {
            g.DrawString2(Character.STATUSEXPLAIN[rec[1]], 120, by, 2);
        } else {
            g.DrawString(guideMsg, 120, by, 2);
        }


        // x is used as the running vertical position of each row and moves down by h.
        int h = 24;
        by = wnd[6] + 13;
        int x = by;
        int bx2 = wnd[9] + 70;
        int bw2 = wnd[7] - 10;
        int bx3 = bx2 + 24 + 5;

        x = by;

        // Page 0 writes the current gender, head and job into chara_ on every draw, so the preview
        // figure shows the choices at once. The finish step in UpdateCreation sets them again from
        // the rows.
        if (page_ == 0) {
            chara_.job_ = jobData.id_;
            chara_.gender_ = gender;
            chara_.head_ = qlist1_[1][head];

            int bx4 = wnd[9] + 36;
            int by2 = x + TYPE_DYMMY2 + 16;
            apdat_.DrawHuman(g, bx4, by2, 3, apdat_.GetBodyFrame(3, loopCounter_), chara_);
            // Five rows are drawn here: name, abbreviation, gender, face and job. Their touch tags
            // use the drawn position i.
            for (int i = 0; i < 5; i ++) {
                if (i == 0) {
                    g.SetColor(TYPE_NEW_FIELD, 100, 200);
                    g.DrawString("名前", bx2, x);
                    string s = chara_.name_;
                    g.SetColor(0, 0, 0);
                    if (StringEx.Length(s) == 0) {
                        s = "(未設定)";
                        g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                    }
                    int[] rect = DrawSelect(g, s, bx3, x, bw2 - bx3, 2, id == 0, id == 0);
                    GameView.AddTouch(g, 3, rect[0], rect[1], rect[2], rect[3], 0x20000 | i, TouchOption.Create(256));
                }
                if (i == 1) {
                    g.SetColor(TYPE_NEW_FIELD, 100, 200);
                    g.DrawString("略称", bx2, x);
                    string s = chara_.omit_;
                    g.SetColor(0, 0, 0);
                    if (StringEx.Length(s) == 0) {
                        s = "(未設定)";
                        g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
                    }
                    int[] rect = DrawSelect(g, s, bx3, x, bw2 - bx3, 2, id == 6, id == 6);
                    GameView.AddTouch(g, 3, rect[0], rect[1], rect[2], rect[3], 0x20000 | i, TouchOption.Create(256));
                }
                if (i == 2) {
                    g.SetColor(TYPE_NEW_FIELD, 100, 200);
                    g.DrawString("性別", bx2, x);
                    g.SetColor(0, 0, 0);
                    int[] rect = DrawSelect(g, Character.GENDERNAMES[gender], bx3, x, bw2 - bx3, 2);
                    // The arrow touch areas shift by one pixel every 5 frames, because
                    // (loopCounter_ / 5) % 2 alternates between 0 and 1.
                    GameView.AddTouch(g, 26, bx3 + 10 - ((loopCounter_ / 5) % 2), x + 5, apdat_.resCom_.seb[44], 0, 0x20000 | i, TouchOption.Create(4));
                    GameView.AddTouch(g, 27, bw2 - 10 + ((loopCounter_ / 5) % 2), x + 5, apdat_.resCom_.seb[44], 1, 0x20000 | i, TouchOption.Create(4));
                }
                if (i == 3) {
                    g.SetColor(TYPE_NEW_FIELD, 100, 200);
                    g.DrawString("顔", bx2 + 6, x);
                    g.SetColor(0, 0, 0);
                    // The face is shown as a 1-based number of its index in the head list.
                    int[] rect = DrawSelect(g, JString.ValueOf(head + 1), bx3, x, bw2 - bx3, 2);
                    GameView.AddTouch(g, 26, bx3 + 10 - ((loopCounter_ / 5) % 2), x + 5, apdat_.resCom_.seb[44], 0, 0x20000 | i, TouchOption.Create(4));
                    GameView.AddTouch(g, 27, bw2 - 10 + ((loopCounter_ / 5) % 2), x + 5, apdat_.resCom_.seb[44], 1, 0x20000 | i, TouchOption.Create(4));
                } else if (i == 4) {
                    g.SetColor(TYPE_NEW_FIELD, 100, 200);
                    g.DrawString("職業", bx2, x);
                    g.SetColor(30, 30, 30);
                    // The job icon and its name are centred together. The 20 added to the text
                    // width leaves room for the icon drawn before the name.
                    int width = g.GetFont().StringWidth(jobData.name_) + 20;
                    apdat_.resCom_.DrawSeb(g, (float) (bx3 + (bw2 - bx3) / 2 - width / 2), x - 3, TYPE_LVUP_TECHNOLOGY_LIST, jobData.icon_);
                    g.DrawString(jobData.name_, (float) (bx3 + (bw2 - bx3) / 2 - width / 2 + 20), (float) x);
                    GameView.AddTouch(g, 26, bx3 + 10 - ((loopCounter_ / 5) % 2), x + 5, apdat_.resCom_.seb[44], 0, 0x20000 | i, TouchOption.Create(4));
                    GameView.AddTouch(g, 27, bw2 - 10 + ((loopCounter_ / 5) % 2), x + 5, apdat_.resCom_.seb[44], 1, 0x20000 | i, TouchOption.Create(4));
                }
                x += h;
            }
        } else {
            // Page 1 shows the remaining points, a random button tagged 0x20000, and one row for
            // each of 8 statuses.
            bx2 = wnd[9] + 20;
            bw2 = wnd[7] - 20;
            bx3 = bw2 - 50;
            g.SetColor(TYPE_NEW_FIELD, 100, 200);
            g.DrawString("残り", bx2, x);
            g.SetColor(30, 30, 30);
            g.DrawString(value1_, bx2 + 24 + 20, x, 4);
            g.SetColor(TYPE_NEW_FIELD, 100, 200);
            g.DrawString("P", bx2 + 24 + 20 + 2, x);

            int width = 34;
            g.SetColor(0, 0, 0);
            int[] rect = DrawSelect(g, "ﾗﾝﾀﾞﾑ", bx3 + (bw2 - bx3) / 2 - width / 2, x, width, 2, id == 7, id == 7);
            GameView.AddTouch(g, 3, rect[0], rect[1], rect[2], rect[3], 0x20000, TouchOption.Create(256));
            x += h + 2;
            for (int status = 0; status < 8; status ++) {
                int iconId = status;
                apdat_.resCom_.DrawSeb(g, bx2, x - 1, TYPE_RECRUIT_LIST, Character.STATUSICONS[iconId]);
                g.SetColor(TYPE_NEW_FIELD, 100, 200);
                g.DrawString(Character.STATUSNAME[iconId], bx2 + 20, x);
                g.SetColor(30, 30, 30);
                int point = 0;
                // The points given to this status are found across all rows, so the shown value is
                // base plus points.
                for (int i = 0; i < clist1_.Length; i ++) {
                    for (int j = 0; j < clist1_[i].Length; j ++) {
                        if (clist1_[i][j][0] == 4 && clist1_[i][j][1] == iconId) {
                            point = clist1_[i][j][2];
                        }
                    }
                }
                g.DrawString(chara_.status_[iconId] + point, bx3 + (bw2 - bx3) / 2, x, 2);

                int select = -1;
                int[] condition = null;
                // select is the row index of this status on the current page. It becomes the touch
                // tag, so tapping an arrow aims at the same row the keys would change.
                for (int i = 0; i < clist1_[page_].Length; i++) {
                    if (clist1_[page_][i][0] == 4 && clist1_[page_][i][1] == iconId) {
                        condition = clist1_[page_][i];
                        select = i;
                        break;
                    }
                }
                // The arrows appear under the same tests UpdateCreation uses: left only while
                // points are given, right only while the pool has points and the total is below
                // 50.
                if (condition[2] > 0) {
                    GameView.AddTouch(g, 26, bx3 + 10 - ((loopCounter_ / 5) % 2), x + 5, apdat_.resCom_.seb[44], 0, 0x20000 | select, TouchOption.Create(4));
                }
                if (value1_ > 0 && chara_.status_[iconId] + point < 50) {
                    GameView.AddTouch(g, 27, bw2 - 10 + ((loopCounter_ / 5) % 2), x + 5, apdat_.resCom_.seb[44], 1, 0x20000 | select, TouchOption.Create(4));
                }
                x += h;
            }
        }

        by = GetBoxFooterY(wnd[8]);
        g.SetColor(0, 0, 0);
        if (page_ == 0) {
            // The footer command's touch tag is the last row index of the page, so the last row
            // stands for the command.
            int[] rect = DrawCommand(g, "次へ", TYPE_CARD_SELECT, by, 2, id == 5, 10, id == 5);
            GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 0x20000 | (clist1_[page_].Length - 1), TouchOption.Create(2));

        } else {
            int[] rect = null;
            // The "start game" label is shown only when a leader is made with arg1_ at 0. Every
            // other case says "creation done".
            if (type_ == TYPE_CREATE_PC && arg1_ == 0) {
                rect = DrawCommand(g, "ゲームを開始する", TYPE_CARD_SELECT, by, 2, id == 5, 10, id == 5);
            } else {
                rect = DrawCommand(g, "作成完了", TYPE_CARD_SELECT, by, 2, id == 5, 10, id == 5);
            }
            GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 0x20000 | (clist1_[page_].Length - 1), TouchOption.Create(2));


            //現状のキャラと位置を表示
            int bodyIndex = 2;
            int bodyFrame = 0;
            // With the command row selected, body pose 5 is drawn from frame2_, with its frame
            // parity flipped by (1 + frame) % 2. Otherwise pose 2 follows the loop counter.
            if (id == 5) {
                bodyIndex = 5;
                bodyFrame = (1 + apdat_.GetBodyFrame(bodyIndex, frame2_)) % 2;
            } else {
                bodyFrame = apdat_.GetBodyFrame(bodyIndex, loopCounter_);
            }
            apdat_.DrawHuman(g, wnd[9] + 6, by + 14, bodyIndex, bodyFrame, chara_);
        }
    }

    /// <summary>
    /// Runs a staged sub screen of type TYPE_METHODLOAD on the UI thread. Stage 0 builds and inits
    /// it. Stage 1 calls Update, Resume and CheckMainWindow, each in its own try so one exception
    /// does not skip the rest. Stage 2 clears untilActiveHide_ and waitArg_, draws once into a new
    /// Graphics, and drops the static reference.
    /// </summary>
    public static void MethodLoad(int prg) {
        if (prg == 0) {
            methodLoad_ = new SubForm(TYPE_METHODLOAD);
            IApplication.GetCurrentApp().RunOnUiThread(() => { try {
                methodLoad_.Init();
            } catch (System.Exception) {
            } return;}, true);
        }
        if (prg == 1) {
            IApplication.GetCurrentApp().RunOnUiThread(() => { try {
                methodLoad_.Update();
            } catch (System.Exception) {
            } try {
                methodLoad_.Resume();
            } catch (System.Exception) {
            } try {
                methodLoad_.CheckMainWindow();
            } catch (System.Exception) {
            }            return;}, true);
        }
        if (prg == 2) {
            IApplication.GetCurrentApp().RunOnUiThread(() => { methodLoad_.untilActiveHide_ = false; methodLoad_.waitArg_ = -1; Graphics g = new Graphics(); try {
                methodLoad_.Draw(g);
            } catch (System.Exception) {
            } return;}, true);
            methodLoad_ = null;
        }
    }
    /// <summary>
    /// 装備の情報を表示する
    /// </summary>
    /// <param name="g"></param>
    /// <param name="wnd"></param>
    /// <param name="item"></param>
    /// <param name="chara"></param>
    /// <param name="equipIndex"></param>
    public void DrawEquipInfo(bririlin.unity.ui.Graphics g, int[] wnd, ItemData item, Character chara = null, int equipIndex = -1) {
        // An ItemData is turned into its game.Item through the first entry of apdat_.itemTable_
        // for its id, and null stays null.
        DrawEquipInfo(g, wnd, item == null ? null : apdat_.itemTable_[item.id_][0], chara, equipIndex);
    }

    /// <summary>
    /// Draws an equipment strip along the bottom 21 pixels of the window: ruled lines, the category
    /// label, then one column per status bonus plus one for the potent text.
    /// </summary>
    public void DrawEquipInfo(bririlin.unity.ui.Graphics g, int[] wnd, game.Item item, Character chara = null, int equipIndex = -1) {
        ItemData data = null;
        if (item != null) {
            data = item.GetData();
        }

        int bh = wnd[8] - 21;
        g.SetColor(AppData.COLOR_RULED_LINE);
        g.DrawLine(wnd[9] + 2, bh, wnd[7] - 3, bh);
        g.DrawLine(wnd[9] + 10 + 24 + 6, bh, wnd[9] + 10 + 24 + 6, wnd[8] - 3);
        bh += 4;

        if (data != null) {
            // When item data exists, its equip id replaces the equipIndex argument. If the index
            // is -1, or there is no item, only the ruled lines are drawn.
            equipIndex = data.GetEquipId();
        }
        if (equipIndex == -1) {
            return;
        }
        int category = Character.EQUIP_TO_CATEGORY[equipIndex];

        if (item == null) {
            return;
        }
        string catename = ItemData.CATEGORYNAMES[category];
        int bx = wnd[9] + 10;
        g.SetColor(TYPE_NEW_FIELD, 100, 200);
        TextLayout.Draw(g, catename, bx - 5, bh, 34, 12, Graphics.GetColorOfRGB(TYPE_NEW_FIELD, 100, 200), 0, 34);

        bx += 44;
        if (item != null) {
            // One column is used per status bonus plus one for the potent text. A single bonus
            // with no text still uses 2 columns, so it keeps half the width: size 1 gives col 2.
            int size = data.equipStatus_.Length;
            if (data.equipPotentText_.Length > 0) {
                size ++;
            }
            int col = size;
            if (col <= 1 && data.equipPotentText_.Length == 0) {
                col = 2;
            }
            for (int j = 0; j < size; j ++) {
                int[] rect2 = apdat_.GetEvenlyDivisionArea(bx, wnd[7] - 15, 0, j, col);
                if (j < data.equipStatus_.Length) {
                    int st = data.equipStatus_[j][0];

                    g.SetColor(TYPE_NEW_FIELD, 100, 200);
                    g.DrawString(Character.STATUSNAME[st],  rect2[0], bh);
                    int point = data.equipStatus_[j][2];
                    // Negative values are red. When a character is given, the EquipTest result
                    // against chara.equips_[arg1_] sets the colour instead: 1 is blue, -1 is red,
                    // anything else is dark.
                    if (point < 0) {
                        g.SetColor(200, 0, 0);
                    } else {
                        g.SetColor(30, 30, 30);
                    }
                    // パイロットを所定の位置に装備した場合に限り、判定する
                    if (chara != null) {
                        int tr = ItemData.EquipTest(chara.equips_[arg1_], item, st, data.equipStatus_[j][1] == 1);
                        if (tr == 1) {
                            g.SetColor(0, 0, 200);
                        } else if (tr == -1) {
                            g.SetColor(200, 0, 0);
                        } else {
                            g.SetColor(30, 30, 30);
                        }
                    }
                    // Positive values get a "+" sign, and a nonzero equipStatus_[j][1] adds "%".
                    g.DrawString((point > 0 ? "+" : string.Empty) + point + (data.equipStatus_[j][1] == 0 ? string.Empty : "%"), rect2[0] + g.StringWidth(Character.STATUSNAME[st]) + 1,  bh);
                } else {
                    // When the item has only the potent text, its single column is stretched to
                    // the right edge.
                    if (j == 0) {
                        rect2[1] = wnd[7] - 15;
                    }
                    TextLayout.Draw(g, data.equipPotentText_, rect2[0], bh, rect2[1] - rect2[0], 12, Graphics.GetColorOfRGB(30, 30, 30), 0, 33);
                }
            }
        }
    }
    /// <summary>
    /// Builds a minimap grid with a one-cell border, so stage cell (i, j) lands at [i + 1][j + 1].
    /// Each cell starts at -1 and gets a code from the chip type, whether it has ground, and
    /// whether it has been seen. The sizes go through ClampMin with 7 rows and 30 columns.
    /// </summary>
    private int[][] MakeMiniMap(StageData stage) {
        int px = -1;
        int py = -1;
        bool found = true;
        int sizeY = AppData.ClampMin(stage.mapchips_.Length + 2, 7);
        int sizeX = AppData.ClampMin(stage.mapchips_[0].Length + 1, 30);

        int[][] minimap = java.util.JTool.MakeArray<int[][]>(new int[] {sizeY, sizeX});
        Util.ArrayInit(minimap, -1);

        for (int i = 0; i < stage.mapchips_.Length; i ++) {
            for (int j = 0; j < stage.mapchips_[i].Length; j ++) {
                int[] pd = stage.mapchips_[i][j];
                int type = pd[2];
                int cx = j + 1;
                int cy = i + 1;
                // found stays true only if every chip with ground (pd[1] != -1) has been seen.
                if (pd[1] != -1 && stage.visibleMapChips_[i][j] == 0) {
                    found = false;
                }

                // px and py end up at the last chip of type 1 or 2 found in scan order.
                if (type == 2 || type == 1) {
                    px = j + 1;
                    py = i + 1;
                }
                // A type 3 chip gets its code from the first neighbour with ground, checked in the
                // order right 201, left 203, below 202, above 200.
                if (type == 3) {
                    if (j + 1 < stage.mapchips_[i].Length && stage.mapchips_[i][j + 1][1] != -1) {
                        minimap[cy][cx] = 201;
                    } else if (0 <= j - 1 && stage.mapchips_[i][j - 1][1] != -1) {
                        minimap[cy][cx] = 203;
                    } else if (i + 1 < stage.mapchips_.Length && stage.mapchips_[i + 1][j][1] != -1) {
                        minimap[cy][cx] = 202;
                    } else if (0 <= i - 1 && stage.mapchips_[i - 1][j][1] != -1) {
                        minimap[cy][cx] = 200;
                    }
                } else {
                    if (pd[1] != -1) {
                        // 地面がある場合だけ見えるように
                        minimap[cy][cx] = 100;
                    }
                    // For seen chips, the type and the linked map event's type_ and state_ replace
                    // the plain ground code 100.
                    if (stage.visibleMapChips_[i][j] > 0) {
                        if (type == 2 || type == 1) {
                            minimap[cy][cx] = 204;
                        } else if (type == 7) {
                            minimap[cy][cx] = 205;
                        } else if (type >= 100) {
                            MapEventData event_ = apdat_.mapEventData_[type - 100];
                            if (event_.type_ == 1 && event_.state_ != 2) {
                                minimap[cy][cx] = 206;
                            } else if (event_.type_ == 4) {
                                if (event_.state_ != 2) {
                                    minimap[cy][cx] = 400;
                                } else {
                                    minimap[cy][cx] = 401;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Code 304 is placed on the type 1 or 2 chip only when the whole map has been seen and
        // achieveRatio_ is below 10000.
        if (found && stage.achieveRatio_ < 10000) {
            minimap[py][px] = 304;
        }

        // Seen drop items and the rescue point of an active type 4 quest on this stage are drawn
        // last, so they cover the chip codes under them.
        for (int i = 0; i < stage.fieldDropItems_.Size(); i ++) {
            DataPack pack = (DataPack) stage.fieldDropItems_.ElementAt(i);
            int px2 = pack.opt_[1];
            int py2 = pack.opt_[2];
            if (stage.visibleMapChips_[py2][px2] > 0) {
                minimap[py2 + 1][px2 + 1] = 206;
            }
        }
        for (int i = 0; i < apdat_.questList_.Size(); i ++) {
            Quest quest = (Quest) apdat_.questList_.ElementAt(i);
            if (quest == null) {
                continue;
            }
            if (quest.state_ == 1 && quest.questType_ == 4 && quest.GetStage() == stage) {
                if (quest.rescueX_ != -1 && stage.visibleMapChips_[quest.rescueY_][quest.rescueX_] > 0) {
                    minimap[quest.rescueY_ + 1][quest.rescueX_ + 1] = 207;
                }
            }
        }

        return minimap;
    }
    /// <summary>
    /// Builds a preview fighter from the unit's airplane and pilot at height 3000, wraps it in its
    /// own FieldUnit, and sets a viewport that follows it. Vapour is cleared before
    /// MakeInitialVapour so no trails are left from an earlier preview.
    /// </summary>
    private void MakeViewport(FieldUnit unit) {
        fighter_ = new game.Fighter();
        fighter_.Init(4, unit.fighter_.airplane_, 1, unit.fighter_.pilot_, 0, 100, 100, false, 0);
        fighter_.SetShapeParts();
        fighter_.SetPosition(0, 0, 3000);

        unit_ = new FieldUnit();
        unit_.Init(unit.type_, fighter_);

        fighter_.speed_ = fighter_.ReviseMoveSpeed(16, fighter_.GetBattleMoveSpeedRevise());
        // Whether the fighter leaves vapour comes from check 4 on its airplane data.
        fighter_.SetVapour(fighter_.airplane_.GetData().Check(4));

        if (viewport_ == null) {
            // An existing viewport is reused and only its Init is run again.
            viewport_ = new Viewport();
        }
        viewport_.Init(new FieldUnit[] {unit_}, 0, 0, 100, 100, true, 0, 0, 3010, 0, false);
        viewport_.SetCameraFollow(fighter_, 0, 0, 10, 1);

        apdat_.ClearVapour(viewport_);
        fighter_.MakeInitialVapour();
    }
    /// <summary>
    /// Each call moves the preview by one frame. The fighter and vapour updates sit between
    /// BeginUpdate and EndUpdate on the viewport.
    /// </summary>
    private void UpdateViewport() {
        viewport_.BeginUpdate();
        fighter_.UpdateUpDown();
        fighter_.Update();
        if (fighter_.IsVapour()) {
            fighter_.AddVapour();
        }
        apdat_.UpdateVapour();
        apdat_.field_.BlinkStarlitSky();
        viewport_.EndUpdate();
    }
    /// <summary>
    /// Draws the preview into the given box. The camera is placed at the view centre, with camera
    /// height added on the y axis. Drawing is clipped to the box, and drawFigter set to false skips
    /// both the fighter and its vapour.
    /// </summary>
    private void DrawViewport(bririlin.unity.ui.Graphics g, int bx, int by, int bw, int bh, bool drawFigter = true) {
        viewport_.SetViewportRect(bx, by, bw, bh);
        int[] view = viewport_.GetViewRect();
        float[] cam = viewport_.GetCamera();
        int camX = (int) (view[0] + view[2] / 2 - cam[0]);
        int camY = (int) (view[1] + view[3] / 2 + cam[2] - cam[1]);

        // The clip keeps the background and objects inside the box and is cleared once the
        // z-sorted objects are drawn.
        g.SetClip(bx, by, bw, bh);

        apdat_.ClearZSortObjects();
        apdat_.RenderZBackGround(viewport_, apdat_.field_, loopCounter_);
        if (fighter_ != null && drawFigter) {
            unit_.fighter_.Render(camX, camY);
        }
        if (drawFigter) {
            apdat_.RenderVapour(viewport_, camX, camY);
        }
        apdat_.Zsort(0);
        apdat_.DrawZSortObjects(g, 0, false);

        g.ClearClip();
    }
}


}
