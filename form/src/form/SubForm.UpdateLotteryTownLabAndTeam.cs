/*
 * Runs one frame of a multi-purpose pop-up form, picking its behaviour from type_: adventure
 * results, salvage and quest-prize notices, lottery selection and drawing, town menu, item
 * analysis, team and emblem editing, technology level-up, belongings, mercenary requests and login
 * rewards. Each branch reads input from canvas_, moves its own mode_/frame_ state machine and
 * returns the result of Push or Pop when it opens a child form or closes itself; other types fall
 * through to _update3. A child form is often kept in dialog_ and its result_ is read and cleared
 * on the first frame after it closes, so that frame acts on the choice before new input is read.
 * While thread work is pending for an online type, _updateOnline handles the frame instead.
 */
using System;
using java.lang;
using java.util;
using System.Threading;
using bririlin.unity.form;
using bririlin.unity;

using u3d = UnityEngine;
using data;
using main;
using game;
using game.field;
using bririlin.common;
using game.room;
using bririlin.unity.util;
using bririlin.common.cfg;

namespace form
{
    public partial class SubForm : MyFormBase, JRunnable
    {

        /// <summary>
        /// Its return value goes straight back to the caller: branches that open or close a form
        /// return the result of Push or Pop, and the rest end with true at the bottom.
        /// </summary>
        private bool _update2()
        {
            // Shared loop counters: several branches reuse i, j and k for unrelated loops, so none
            // of them carries a value from one branch into another.
            int i;
            int j;
            int k;

            // When thread work is running (thState_ nonzero) and type_ is listed in
            // ONLINE_THREAD_TYPES, all input handling below is skipped, so the user cannot act on
            // a form while its network step is pending.
            if (thState_ != 0 && System.Array.IndexOf(ONLINE_THREAD_TYPES, type_) != -1) return _updateOnline();

            // Adventure result: mode_ 0 is a short intro, mode_ 1 counts up the rows of qlist2_
            // one at a time with select_ as the current row, and after the last row A commits
            // everything to the save.
            if (type_ == TYPE_ADVENTURE_RESULT)
            {
                // frame_ counts the intro frames in mode_ 0 and is reset to 0 on leaving it; in
                // mode_ 1 it keeps counting but only the per-row counter f[5] drives the
                // animation.
                frame_++;
                if (mode_ == 0)
                {
                    // The intro ends after 10 frames or on A, whichever comes first.
                    if (frame_ >= 10 || canvas_.CheckKeyPulse(CTRL.A))
                    {
                        mode_++;
                        frame_ = 0;
                    }
                    // Redraws all forms every intro frame.
                    formMan_.DrawAllForms();
                }
                else if (mode_ == 1)
                {
                    // A negative select_ counts nothing this frame.
                    if (select_ < 0)
                    {
                    }
                    else if (select_ < qlist2_.Length)
                    {
                        // Row layout as used here: f[0] value shown, f[1] amount still to add,
                        // f[3] step per frame, f[5] row frame counter, f[6] bonus countdown (0
                        // when idle). At commit, row 0 gives the turn record, row 1 star points,
                        // row 2 the achieve ratio and row 3 money; rows 2 and 3 can also award
                        // prizes.
                        int ct = select_;
                        int[] f = qlist2_[ct];
                        f[5]++;
                        // A nonzero f[6] means this row has earned a prize; it counts from 1 to 10
                        // so the number can finish showing before the prize dialog opens, and the
                        // row does not advance meanwhile.
                        if (f[6] > 0)
                        {
                            f[6]++;
                            if (f[6] == 10)
                            {
                                // f[6] goes back to 0 before the push, so when this form resumes
                                // the row can reach its end test and select_ can move past it.
                                f[6] = 0;
                                SubForm dialog = new SubForm(TYPE_ADV_SPECIAL_BONUS);
                                dialog.stage_ = stage_;
                                // The prize dialog's arg1_ tells which prize to show: 0 for row
                                // 3's first-clear prize, 1 for row 2's bonus.
                                if (ct == 3)
                                {
                                    //初回クリア報酬
                                    stage_.acquireFirstPrize_ = true;//この場で取得した扱いにして二重通知が発生しないように
                                    dialog.arg1_ = 0;//初回クリア報酬
                                }
                                else if (ct == 2)
                                {
                                    //全滅ボーナス
                                    stage_.acquireAchievePrize_ = true;
                                    dialog.arg1_ = 1;//全滅ボーナス

                                }
                                return Push(dialog);
                            }
                        }
                        else
                        {
                            // One A press does two things: it skips the 20-frame wait and, below,
                            // adds all the remaining amount at once.
                            bool skip = canvas_.CheckKeyPulse(CTRL.A);
                            if (skip && f[5] < 20)
                            {
                                f[5] = 20;
                            }

                            // Counting starts only once the row counter reaches 20 and while some
                            // amount is left.
                            if (f[5] >= 20 && f[1] != 0)
                            {
                                // Adds at most f[3] per frame: with f[1]=250 and f[3]=100 the
                                // frames add 100, 100, then 50, leaving f[1] at 0; a skip adds all
                                // 250 at once.
                                int t1 = AppData.ClampMax(f[3], f[1]);
                                if (skip)
                                {
                                    t1 = f[1];
                                }
                                f[1] -= t1;
                                f[0] += t1;
                                // Row 1 holds star points, which are spent on rank ups as they
                                // arrive.
                                if (ct == 1)
                                {
                                    // At the top rank, no next rank exists (-1), so the points
                                    // shown are dropped to 0.
                                    if (apdat_.GetNextRankPoint() == -1)
                                    {
                                        f[0] = 0;//ランキングは限界
                                    }
                                    // Ranks are read before and after the loop so that several
                                    // rank ups in one frame still produce a single dialog.
                                    int beforeStarRank = (int)(apdat_.save_.ints[EnumISave.STAR_RANK.num_]);
                                    // Each pass pays the next rank's cost out of f[0] and ranks
                                    // up, and it stops when no next rank exists or f[0] is short.
                                    // Example: f[0]=130 with costs 50 then 100 gives one rank up
                                    // and leaves f[0]=80.
                                    while (true)
                                    {
                                        int next = apdat_.GetNextRankPoint();
                                        if (next == -1 || f[0] < next)
                                        {
                                            break;
                                        }
                                        f[0] -= next;
                                        apdat_.RankUp();
                                    }
                                    int afterStarRank = (int)(apdat_.save_.ints[EnumISave.STAR_RANK.num_]);
                                    // The rank-up dialog gets the old and new ranks; this row
                                    // picks up its counting again the next time this form updates.
                                    if (beforeStarRank != afterStarRank)
                                    {
                                        SubForm subDialog = new SubForm(TYPE_RANKUP);
                                        subDialog.value1_ = beforeStarRank;
                                        subDialog.value2_ = afterStarRank;
                                        return Push(subDialog);
                                    }
                                }
                                // Row 2 is capped at 10000. Reaching the cap ends its count, and
                                // if the bonus prize exists (not -1) and has not been taken, the
                                // f[6] countdown starts.
                                if (ct == 2 && f[0] >= 10000)
                                {
                                    f[0] = 10000;
                                    f[1] = 0;
                                    //ボーナス
                                    if (!stage_.acquireAchievePrize_ && stage_.achievePrizeItem_ != -1)
                                    {
                                        f[6] = 1;
                                    }
                                }
                                // Row 3 starts the countdown when its count has finished, the
                                // first-clear prize exists and it has not been taken.
                                if (ct == 3 && f[1] == 0 && !stage_.acquireFirstPrize_ && stage_.firstPrizeItem_ != -1)
                                {
                                    //初回クリアボーナスを取得済みでなければ、獲得できるアイテムに空きがなくても取得扱いする
                                    f[6] = 1;
                                }
                            }

                            // A row is done after at least 10 frames, with nothing left to add and
                            // no prize pending. select_ then moves on, and past the last row the
                            // commit branch below takes over.
                            if (f[5] >= 10 && f[1] == 0 && f[6] == 0)
                            {
                                select_++;
                            }
                        }
                    }
                    else
                    {
                        // All rows are counted: switch1_ is raised and the next A writes the
                        // results.
                        switch1_ = true;
                        if (canvas_.CheckKeyPulse(CTRL.A))
                        {
                            // The counted values are written back: row 2 becomes the achieve ratio
                            // and row 1's leftover points become ADVENTURE_STAR. At the top rank
                            // (no next rank) the leftover is stored as 0.
                            stage_.achieveRatio_ = qlist2_[2][0];
                            apdat_.save_.ints[EnumISave.ADVENTURE_STAR.num_] = qlist2_[1][0];
                            if (apdat_.GetNextRankPoint() == -1)
                            {
                                apdat_.save_.ints[EnumISave.ADVENTURE_STAR.num_] = 0;
                            }
                            // A clear (arg1_ 0) marks the stage cleared (state 2).
                            if (arg1_ == 0)
                            {
                                stage_.ChangeState(2);
                            }
                            // Fewer turns is better, and -1 means no record yet; only a clear (arg1_ 0) sets it.
                            if (arg1_ == 0 && (stage_.highscoreTurn_ == -1 || qlist2_[0][0] < stage_.highscoreTurn_))
                            {
                                //最高スコア更新
                                stage_.highscoreTurn_ = qlist2_[0][0];
                            }

                            // Row 3's counted value is added as money.
                            apdat_.AddMoney(qlist2_[3][0]);

                            // A growth dialog is pushed only for a town in state 1 whose growth is
                            // below 10000, and this Push comes before this form's own Pop.
                            TownData tn = stage_.GetTown();//成長した街（が１つあれば）を保存
                            if ((object)tn != null && tn.state_ == 1 && tn.growth_ < 10000)
                            {
                                SubForm dialog = new SubForm(TYPE_TOWN_GROWTH);
                                dialog.town_ = tn;
                                dialog.area_ = area_;
                                dialog.stage_ = stage_;
                                Push(dialog);
                            }
                            return Pop();
                        }
                    }
                }
            }

            else if (type_ == TYPE_SALVAGE)
            {
                // With Config.DEBUG_CMD set and that key state held, frame_ jumps straight to 17
                // and the wait is skipped.
                if (Config.DEBUG_CMD && canvas_.CheckKeyState(TYPE_ADVENTURE_RESULT))
                {
                    frame_ = 17;
                }
                // Input is taken only from frame 17 on, and from then on the seb[42] animation of
                // resCom_ moves forward one frame per update.
                if (frame_ >= 17)
                {
                    apdat_.resCom_.seb[42].Frame();
                    if (canvas_.CheckKeyPulse(CTRL.A) || (Config.DEBUG_CMD && canvas_.CheckKeyState(TYPE_ADVENTURE_RESULT)))
                    {
                        // Each A moves to the next ary1_ entry. After the last one, the
                        // salvage-finish event runs only if it has not run before, with the first
                        // airplane's name, and then the form closes.
                        select_++;
                        if (select_ >= ary1_.Size())
                        {
                            if (!apdat_.CheckAlreadyEvent(EnumTag.VFID_SALVAGE_FINISH.num_))
                            {
                                apdat_.ExecEvent(EnumTag.VFID_SALVAGE_FINISH.num_, ((Airplane)ary1_.FirstElement()).GetName());
                            }
                            return Pop();
                        }
                    }
                }
            }

            else if (type_ == TYPE_LOTTERY_SELECT)
            {
                // A closed child form's result is not used here; the reference is only dropped.
                if ((object)dialog_ != null)
                {
                    dialog_ = null;
                }
                // valueL1_ 0 marks the first frame: the start time is recorded and nothing is
                // caught up.
                if (valueL1_ == 0)
                {
                    valueL1_ = JSystem.CurrentTimeMillis();
                }
                else
                {
                    // Frames are caught up from wall time in 50 ms steps. The step count minus one
                    // is added here because the normal increment below adds the last one, and
                    // valueL1_ moves by whole steps so leftover time carries over. Example: 130 ms
                    // gives m50=2, valueL1_ += 100, frame_ += 1, then +1 below, and 30 ms carries.
                    long spent = JSystem.CurrentTimeMillis() - valueL1_;
                    long m50 = spent / 50;//最大１回分の処理が50msかかると想定
                    if (m50 > 0)
                    {
                        valueL1_ += m50 * 50;
                        frame_ += (int)(m50 - 1);
                    }
                }

                frame_++;
                // After 6 frames, mode_ 1 marks the intro as done.
                if (frame_ >= 6)
                {
                    mode_ = 1;
                }

                // Cursor moves wrap around. selects_[0] is the column, counted against row 0's
                // length for every row, and selects_[1] is the row. Adding the length before %
                // keeps the result non-negative: column 0 minus 1 in a row of 4 gives 3.
                if (canvas_.CheckKeyRepeat(CTRL.LEFT))
                {
                    selects_[0] = (selects_[0] - 1 + qlist1_[0].Length) % qlist1_[0].Length;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
                {
                    selects_[0] = (selects_[0] + 1 + qlist1_[0].Length) % qlist1_[0].Length;
                }
                if (canvas_.CheckKeyRepeat(CTRL.UP))
                {
                    selects_[1] = (selects_[1] - 1 + qlist1_.Length) % qlist1_.Length;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
                {
                    selects_[1] = (selects_[1] + 1 + qlist1_.Length) % qlist1_.Length;
                }
                if (canvas_.CheckKeyPulse(CTRL.A))
                {
                    // The grid holds indexes into apdat_.lotData_.
                    int lot = qlist1_[selects_[1]][selects_[0]];
                    LotData ld = apdat_.lotData_[lot];
                    // A paid lottery is refused only when medals fall short and points cannot
                    // cover it either, because it has no point cost (-1) or POINT is too low; the
                    // message shows the medal cost.
                    if (!ld.free_)
                    {
                        //（専用）ポイント所持に足りない場合は所持金扱いで判定
                        if (apdat_.GetMedal() < ld.GetMedalCost())
                        {
                            if (ld.GetPointCost() == -1 || (int)apdat_.save_.ints[EnumISave.POINT.num_] < ld.GetPointCost())
                            {
                                return Push(MakeMedalDialogInfo("青空ﾒﾀﾞﾙが足りません", ld.GetMedalCost(), -1));
                            }
                        }
                    }
                    // A parts lottery needs at least one hangar slot.
                    if (ld.type_ == TYPE_PARTS)
                    {
                        if (apdat_.GetAirplaneMax() <= 0)
                        {
                            return Push("格納庫が１つもありません");
                        }
                    }
                    // The lottery form gets this form as its dialog_, so it can pop this selection
                    // form once its own intro ends. mode_ 2 is set here on the selection form.
                    SubForm dialog = new SubForm(TYPE_LOTTERY);
                    dialog.lot_ = ld;
                    dialog.dialog_ = this;
                    Push(dialog);
                    mode_ = 2;
                    return true;
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    if (arg1_ == 0)
                    {
                        apdat_.ExecEvent(EnumTag.VFID_HELP_LOTTERY.num_);
                    }
                    apdat_.resLottery_.Dispose();
                    return Pop();
                }
            }

            else if (type_ == TYPE_LOTTERY)
            {
                LotData data = lot_;
                // mode_ 0 is a 15-frame intro. It ends by popping the selection form, then enters
                // mode_ 1, and a free lottery sets its count to 1 and is decided right away.
                if (mode_ == 0)
                {
                    frame_++;
                    formMan_.DrawAllForms();
                    int prodover = 15;
                    if (frame_ >= prodover)
                    {
                        formMan_.Pop(dialog_);
                        dialog_ = null;
                        frame_ = 0;
                        mode_ = 1;
                        if (data.free_)
                        {
                            qlist3_[selects_[1]][1] = 1;
                            lotteryDecide();
                        }
                    }
                    return true;
                }
                else if (mode_ == 99)
                {
                    frame_++;
                    int qmax = 15;
                    if (frame_ >= qmax)
                    {
                        return Pop();
                    }
                    return true;
                }
                // Only reached in modes other than 0 and 99.
                apdat_.PlayBgm(EnumBgm.LOBBY);
                bool finish = false;
                if (mode_ == 1)
                {
                    // If a child form has come back with result_ 0, the purchase goes ahead this
                    // frame without the checks below; any other result just returns to input
                    // handling.
                    bool dialog_ok = false;
                    if ((object)dialog_ != null)
                    {
                        if (dialog_.result_ == 0)
                        {
                            dialog_ok = true;
                        }
                        dialog_ = null;
                    }
                    if (!dialog_ok)
                    {
                        // The count for the selected row is kept in qlist3_[row][1] and stays
                        // between 1 and data.GetMaxCount().
                        if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
                        {
                            qlist3_[selects_[1]][1] = AppData.ClampMax(qlist3_[selects_[1]][1] + 1, data.GetMaxCount());
                        }
                        else if (canvas_.CheckKeyRepeat(CTRL.LEFT))
                        {
                            qlist3_[selects_[1]][1] = AppData.ClampMin(qlist3_[selects_[1]][1] - 1, 1);
                        }

                        // A acts only when selects_[0] is 1. qlist3_[row][0] chooses the currency:
                        // 0 means points, anything else medals. The cost is unit cost times count,
                        // e.g. 300 × 3 = 900.
                        if (canvas_.CheckKeyPulse(CTRL.A) && selects_[0] == 1)
                        {
                            if (qlist3_[selects_[1]][0] == 0)
                            {
                                //ポイントで購入
                                int cost = data.GetPointCost() * qlist3_[selects_[1]][1];
                                if ((int)apdat_.save_.ints[EnumISave.POINT.num_] < cost)
                                {
                                    return Push("ﾏｲﾙﾎﾟｲﾝﾄが足りません");
                                }
                            }
                            else
                            {
                                //青空メダルで購入
                                int cost = data.GetMedalCost() * qlist3_[selects_[1]][1];
                                if (apdat_.GetMedal() < cost)
                                {
                                    return Push(MakeMedalDialogInfo("青空ﾒﾀﾞﾙが足りません", cost, -1));
                                }
                            }
                            // A parts lottery warns when the new planes would exceed the hangar
                            // limit. The warning offers two buttons, and result 0 lets the
                            // purchase through by the dialog_ path above.
                            if (data.type_ == TYPE_PARTS)
                            {
                                if (apdat_.airplanes_.Size() + qlist3_[selects_[1]][1] > apdat_.GetAirplaneMax())
                                {
                                    return Push("格納庫に空きがありません\n機体の売却が必要です", "続行\t戻る");
                                }
                            }
                            dialog_ok = true;
                        }
                        else if (apdat_.IsPushSoftLabel(3))
                        {
                            // Soft label 3 leaves by the mode_ 99 exit and runs the lottery help
                            // event.
                            mode_ = 99;
                            frame_ = 0;
                            apdat_.frmGame_.ResetOffscreen();
                            apdat_.ExecEvent(EnumTag.VFID_HELP_LOTTERY.num_);
                        }
                    }
                    if (dialog_ok)
                    {
                        //決定！
                        lotteryDecide();
                    }
                }
                else if (mode_ == 2)
                {
                    // mode_ 2 lasts 8 frames before mode_ 3. Soft label 3 goes back to count
                    // selection, or leaves through mode_ 99 for a free lottery, which has no count
                    // to pick.
                    frame_++;
                    int finishover = 8;
                    if (frame_ >= finishover)
                    {
                        mode_ = 3;
                        frame_ = 0;
                    }
                    else if (apdat_.IsPushSoftLabel(3))
                    {
                        mode_ = 1;
                        frame_ = 0;
                        if (data.free_)
                        {
                            mode_ = 99;
                            frame_ = 0;
                            apdat_.frmGame_.ResetOffscreen();
                            apdat_.ExecEvent(EnumTag.VFID_HELP_LOTTERY.num_);
                        }
                    }

                }
                else if (mode_ == 3)
                {
                    // mode_ 3 waits for A to start the draw with lotteryRun. Until then, each
                    // frame refills list2_ with random indexes below qlist1_.Length, and a slot is
                    // drawn again (i--) whenever Util.Search reports k already in list2_.
                    frame_++;
                    if (canvas_.CheckKeyPulse(CTRL.A))
                    {
                        apdat_.PlaySe(TYPE_EQUIP_SKILL);
                        lotteryRun();
                    }
                    else if (apdat_.IsPushSoftLabel(3))
                    {
                        mode_ = 1;
                        frame_ = 0;
                        if (data.free_)
                        {
                            mode_ = 99;
                            frame_ = 0;
                            apdat_.frmGame_.ResetOffscreen();
                            apdat_.ExecEvent(EnumTag.VFID_HELP_LOTTERY.num_);
                        }
                    }
                    else
                    {
                        for (i = 0; i < list2_.Length; i++)
                        {
                            k = main.Util.Random(qlist1_.Length);
                            if (Util.Search(list2_, k, 0, -1) != -1)
                            {
                                i--;
                                continue;
                            }
                            list2_[i] = k;
                        }
                    }

                }
                else if (mode_ == 4)
                {
                    // mode_ 4 moves the prize animation forward one step per frame, or five while
                    // A is held. After each step it checks whether every prize in the batch is
                    // done.
                    int slot = 1;
                    if (canvas_.CheckKeyState(CTRL.A))
                    {
                        slot = 5;
                    }
                    for (int pi = 0; pi < slot; pi++)
                    {
                        frame_++;
                        list1_[3]++;
                        // ary1_ is the current batch of object[]{DataPack, int[] h}. When it is
                        // empty, the next batch is taken from the front of ary3_.
                        if (ary1_.Size() == 0 && ary3_.Size() > 0)
                        {
                            ary1_ = (Vector)ary3_.FirstElement();
                            ary3_.RemoveElementAt(0);
                        }
                        bool all_acquired = true;
                        for (i = 0; i < ary1_.Size(); i++)
                        {
                            object[] g = (object[])ary1_.ElementAt(i);
                            DataPack dp = (DataPack)g[0];
                            int[] h = (int[])g[1];
                            // h[7] is a phase timer. h[0] is the phase: 0 waiting, 1 falling and
                            // bouncing, 2, 4 or 5 showing, 3 done.
                            h[7]++;
                            if (h[0] == 0)
                            {
                                // After 2 frames a prize starts falling. Prizes are spaced 45
                                // apart around the centre: with 3 prizes, h[1] is -45, 0 and 45.
                                if (h[7] >= 2)
                                {
                                    int xp = 45;
                                    h[0] = 1;
                                    h[7] = 0;
                                    h[1] = -(ary1_.Size() - 1) * xp / 2 + i * xp;
                                    h[2] = 0;
                                    // The start height is 200 (300 for a parts lottery), plus
                                    // however much the game height exceeds 240.
                                    h[3] = 200 + (view_.GetGameHeight() - 240);
                                    h[6] = 0;
                                    if (dp.type_ == EnumPType.ITEM)
                                    {
                                        h[8] = 14;//アイテム袋
                                    }
                                    else if (dp.type_ == EnumPType.PARTS)
                                    {
                                        h[8] = 1;//パーツ袋
                                    }
                                    else
                                    {
                                        h[8] = 2;//機体袋
                                    }
                                    // h[9] counts tape strips: twice the plane's container_ for a
                                    // parts lottery, plus 1 for a plane or 2 for anything else
                                    // when optL_[0] is at least 1. optL_[0] == 2 also sets h[10].
                                    h[9] = 0;//tapeをはるために数える
                                    if (data.type_ == TYPE_PARTS)
                                    {
                                        h[3] = 300 + (view_.GetGameHeight() - 240);
                                        h[9] = dp.GetPlaneData(true).container_ * 2;
                                    }
                                    if (dp.optL_[0] >= 1)
                                    {
                                        if (dp.type_ == EnumPType.PLANE)
                                        {
                                            h[9] += 1;
                                        }
                                        else
                                        {
                                            h[9] += 2;
                                        }
                                        //テープの色変え特殊効果
                                        if (dp.optL_[0] == 2)
                                        {
                                            h[10] = 1;
                                        }
                                    }
                                }
                            }
                            else if (h[0] == 1)
                            {
                                //はためき（逆ぴょこぴょこ）、落下中
                                h[6]--;
                                // h[6] is the vertical speed and drops by 1 each frame; h[3] is
                                // the height.
                                h[3] += h[6];
                                if (h[3] <= 0)
                                {
                                    // On reaching the ground the prize bounces back with a sixth
                                    // of its speed, using integer division: -30 becomes 5. The
                                    // height is rescaled by ub, the int quotient h[3]/h[6]; for
                                    // example h[3]=-40 and h[6]=-20 give ub 2, new speed 3 and
                                    // height 6.
                                    float ub = h[3] / h[6];
                                    h[6] = 0 - h[6] / 6;
                                    h[3] = (int)(h[6] * ub);
                                    // Once the speed is at most 1 the prize stays down. In a parts
                                    // lottery it goes to phase 4 if the plane was acquired before
                                    // and 5 if not. Otherwise it goes to phase 2 with h[7] set to
                                    // -35×i, so each later prize starts 35 frames after the one
                                    // before it.
                                    if (Math.Abs(h[6]) <= 1)
                                    {
                                        h[6] = 0;

                                        if (data.type_ == TYPE_PARTS)
                                        {
                                            if (dp.GetPlaneData(true).isAcquire_)
                                            {
                                                h[0] = 4;
                                            }
                                            else
                                            {
                                                h[0] = 5;
                                            }
                                            h[7] = 0;
                                        }
                                        else
                                        {
                                            int val = 0 - i * 35;
                                            h[0] = 2;
                                            h[7] = val;
                                        }
                                    }
                                    else
                                    {
                                        // Every bounce that is not the last adds a spread of
                                        // particles to ary2_. For a parts lottery they span the
                                        // width of the tape sprite's frame; otherwise x runs from
                                        // -13 to 13 in steps of 26, giving just -13 and 13, with
                                        // side speeds -300 and 300.
                                        if (data.type_ == TYPE_PARTS)
                                        {
                                            int[] sprite = apdat_.resLottery_.seb[2].GetSprite(h[9], 1);
                                            int xmax = (sprite[4]) / 2;//1frameの横幅
                                            for (int x = -xmax; x <= xmax; x += 26)
                                            {
                                                int xto = Math.Abs(x) * 300 / Math.Abs(xmax);
                                                if (x < 0)
                                                {
                                                    xto *= -1;
                                                }
                                                ary2_.AddElement(new int[] {0, 0, h[1] + x, h[2], 0, xto, 0, 0});
                                            }
                                            apdat_.PlaySe(EnumSe.PARTS_DECIDE);
                                        }
                                        else
                                        {
                                            int xmax = 13;
                                            for (int x = -xmax; x <= xmax; x += 26)
                                            {
                                                int xto = Math.Abs(x) * 300 / Math.Abs(xmax);
                                                if (x < 0)
                                                {
                                                    xto *= -1;
                                                }
                                                ary2_.AddElement(new int[] {0, 0, h[1] + x, h[2], 0, xto, 0, 0});
                                            }
                                            apdat_.PlaySe(EnumSe.SHERIFF);
                                        }
                                    }
                                }
                            }
                            else if (h[0] == 2)
                            {
                                //取得中（拡大縮小）
                                int over = 50;
                                // Phase 2 plays a sound when its timer reaches 20 and is done at
                                // 50. The negative start value set when the prize lands delays
                                // both for later prizes.
                                if (h[7] == 20)
                                {
                                    apdat_.PlaySe(EnumSe.MENU_SELECT);
                                }
                                if (h[7] >= over)
                                {
                                    h[0] = 3;
                                    h[7] = 0;
                                }
                            }
                            else if (h[0] == 4)
                            {
                                //試作機取得中（拡大縮小）
                                int over = TYPE_ESCAPE_SELECT;
                                // Phases 4 and 5 are done once h[7] reaches TYPE_ESCAPE_SELECT and
                                // TYPE_PAWN_SHOP respectively.
                                if (h[7] >= over)
                                {
                                    h[0] = 3;
                                    h[7] = 0;
                                }
                            }
                            else if (h[0] == 5)
                            {
                                //取得エラー中（拡大縮小）
                                int over = TYPE_PAWN_SHOP;
                                if (h[7] >= over)
                                {
                                    h[0] = 3;
                                    h[7] = 0;
                                }
                            }
                            else if (h[0] == 3)
                            {
                                //取得完了
                            }
                            // A single prize not yet in phase 3 keeps the batch running.
                            if (h[0] != 3)
                            {
                                all_acquired = false;
                            }
                        }
                        // Each qlist1_ row whose [1] counter has started (is above 0) counts up
                        // one per step.
                        for (j = 0; j < qlist1_.Length; j++)
                        {
                            if (qlist1_[j][1] > 0)
                            {
                                qlist1_[j][1]++;
                            }
                        }
                        // When the whole batch is done, a parts lottery grants the prizes at once;
                        // other types go to mode_ 5 first. The break ends any remaining steps of
                        // the held-A loop.
                        if (all_acquired)
                        {
                            if (lot_.type_ == TYPE_PARTS)
                            {
                                finish = true;
                            }
                            else
                            {
                                mode_++;
                                frame_ = 0;
                            }
                            break;
                        }
                    }
                }
                else if (mode_ == 5)
                {
                    frame_++;
                    if (frame_ == 1)
                    {
                        // The jingle is started once, on the first frame of mode_ 5.
                        apdat_.PlayJingle(EnumBgm.SUCCESS, EnumBgm.LOBBY);
                    }
                    // A takes the prizes once their window has opened.
                    switch1_ = frame_ > GET_ITEM_WINDOW_FRAMES;
                    if (switch1_ && canvas_.CheckKeyPulse(CTRL.A))
                    {
                        finish = true;
                    }

                }
                else if (mode_ == 6)
                {
                    // mode_ 6 is a pause of 15 frames (10 for a parts lottery), after which the
                    // batch is cleared and count selection comes back.
                    frame_++;
                    int over = 15;
                    if (data.type_ == TYPE_PARTS)
                    {
                        over = 10;
                    }

                    if (frame_ >= over)
                    {
                        mode_ = 1;
                        frame_ = 0;
                        ary1_.RemoveAllElements();
                    }
                }
                // Particles are walked backwards, so RemoveElementAt does not shift entries still
                // to be visited.
                if (ary2_ != null)
                {
                    for (k = ary2_.Size() - 1; k >= 0; k--)
                    {
                        int[] s = (int[])ary2_.ElementAt(k);
                        if (s[0] == 0)
                        {
                            // Kind-0 particles move by their velocity divided by TYPE_PAWN_SHOP,
                            // and their velocity shrinks by the factor 99/TYPE_PAWN_SHOP each
                            // frame. Every particle is removed after 10 frames.
                            s[2] += s[5] / TYPE_PAWN_SHOP;
                            s[3] += s[6] / TYPE_PAWN_SHOP;
                            s[4] += s[7] / TYPE_PAWN_SHOP;
                            s[5] = s[5] * 99 / TYPE_PAWN_SHOP;
                            s[6] = s[6] * 99 / TYPE_PAWN_SHOP;
                            s[7] = s[7];
                            if (++s[1] >= 10)
                            {
                                ary2_.RemoveElementAt(k);
                            }
                        }
                        else if (s[0] == 1)
                        {
                            if (++s[1] >= 10)
                            {
                                ary2_.RemoveElementAt(k);
                            }
                        }
                        else if (s[0] == 2)
                        {
                            //はためき
                            if (++s[1] >= 10)
                            {
                                ary2_.RemoveElementAt(k);
                            }
                        }
                    }
                }
                // Grants each prize in the batch by its kind. Items and parts go into stock and
                // lose their new_ mark; each granted DataPack is removed from lotteryGiftBuffer_.
                if (finish)
                {
                    for (int i2 = 0; i2 < ary1_.Size(); i2++)
                    {
                        object[] q = (object[])ary1_.ElementAt(i2);
                        DataPack dp = (DataPack)q[0];
                        if (dp.type_ == EnumPType.ITEM)
                        {
                            dp.GetItem().AddStock(1);
                            dp.GetItem().GetData().new_ = false;
                        }
                        else if (dp.type_ == EnumPType.PARTS)
                        {
                            apdat_.AddStockParts(dp.GetParts(), true);
                            dp.GetParts().GetData().new_ = false;
                        }
                        else if (dp.type_ == EnumPType.PLANE)
                        {
                            // A plane is marked acquired and always passed to AddAirplane, but
                            // Regist is called only when the hangar has room at this point. Each
                            // plane also pushes a form of type 22 with the gacha sheet argument.
                            var ap = dp.GetPlane();
                            ap.GetData().SetAcquire();
                            //手配待機中に格納庫枠の拡張がある可能性があるので、実際に獲得までしていいのは格納庫に空きがある時のみ
                            if (apdat_.airplanes_.Size() < apdat_.GetAirplaneMax())
                            {
                                ap.Regist();
                            }
                            apdat_.AddAirplane(ap);

                            SubForm subDialog = new SubForm(22);
                            subDialog.airplane_ = ap;
                            subDialog.arg1_ = EnumSubForm.SHEET_ADD_FOR_GACHA.num_;
                            Push(subDialog);
                        }
                        apdat_.lotteryGiftBuffer_.Remove(dp);
                    }

                    // With no batches left, the game is saved once and mode_ 6 follows. Otherwise
                    // the batch is cleared and mode_ 4 pulls the next one from ary3_ on its next
                    // step.
                    if (ary3_.Size() == 0)
                    {
                        apdat_.AutoSave();
                        mode_ = 6;
                        frame_ = 0;
                        if (data.type_ == TYPE_PARTS)
                        {
                            ary1_.RemoveAllElements();
                        }
                    }
                    else
                    {
                        ary1_.RemoveAllElements();
                        mode_ = 4;
                        frame_ = 0;
                    }
                }
            }

            else if (type_ == TYPE_TOWN)
            {
                // A returning child form is handled here. The shop needs nothing. Any other form
                // with result 0 is a yes to refuelling: the cost is worked out again now, paid,
                // and every unit on the field is filled up.
                if ((object)dialog_ != null)
                {
                    if (dialog_.type_ == TYPE_TOWN_SHOP)
                    {
                        //帰還する必要はない
                    }
                    else
                    {
                        if (dialog_.result_ == 0)
                        {
                            //燃料補充
                            int cost = GetRefuelCost();
                            apdat_.SubMoney(cost);
                            FieldUnit[] fus = apdat_.field_.myGroup_.units_;
                            for (i = 0; i < fus.Length; i++)
                            {
                                FieldUnit fu = fus[i];
                                if (fu == null || !fu.IsExistField())
                                {
                                    continue;
                                }
                                Fighter f = fu.fighter_;
                                int s = f.GetStatus(EnumFightStatus.ENERGY);
                                int m = f.GetStatusLimit(EnumFightStatus.ENERGY)[EnumEnergyExtension.FUEL];
                                // Each unit on the field is filled to its FUEL limit: a limit of
                                // 100 with 65 left adds 35. Full units get no status effect.
                                int gap = m - s;
                                if (gap > 0)
                                {
                                    f.AddStatus(EnumFightStatus.ENERGY, gap);
                                    StatusBox sb = fu.GetStatusBox();
                                    sb.Effect(EnumFightStatus.ENERGY);
                                }
                            }
                        }
                    }
                    dialog_ = null;
                }
                frame_++;
                if (canvas_.CheckKeyRepeat(CTRL.UP))
                {
                    // The command cursor wraps around through list1_.
                    select_ = (select_ - 1 + list1_.Length) % list1_.Length;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
                {
                    select_ = (select_ + 1 + list1_.Length) % list1_.Length;
                }
                bool link = false;
                if (canvas_.CheckKeyPulse(CTRL.A))
                {
                    // list1_ maps each cursor row to a town command.
                    int sel = list1_[select_];
                    if (sel == EnumTownCommand.INN)
                    {
                        SubForm subDialog = new SubForm(TYPE_TOWN_SHOP);
                        subDialog.area_ = area_;
                        subDialog.stage_ = stage_;
                        subDialog.town_ = town_;
                        dialog_ = subDialog;
                        return Push(dialog_);
                    }
                    else if (sel == EnumTownCommand.REFUEL)
                    {
                        //補充
                        if (GetRefuelSize() == 0)
                        {
                            return Push("補給の必要はありません");
                        }
                        int cost = GetRefuelCost();
                        if (!apdat_.CheckMoney(cost))
                        {
                            return Push("お金が足りません");
                        }
                        return Push(LT("燃料を満タンにします\n費用:<0>", YEN(cost)), BUTTONSTR_HAI_IIE);
                    }
                    else if (sel == EnumTownCommand.LEAVE)
                    {
                        link = true;
                    }
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    link = true;
                }
                // Leaving, whether by the command or by soft label 3, stores the town's chara_ as
                // TOWN_AHEAD_ID and runs the town-select event before closing.
                if (link)
                {
                    apdat_.save_.ints[EnumISave.TOWN_AHEAD_ID.num_] = town_.chara_;
                    apdat_.ExecEvent(EnumTag.VFID_ADVENTURE_TOWN_SELECT.num_);
                    return Pop();
                }
            }
            else if (type_ == TYPE_ANALYZE)
            {
                // A returning item picker writes its choice into the current slot unless it was
                // cancelled (-1). A returning confirm form that has a result closes this form and
                // passes that result up.
                if ((object)dialog_ != null)
                {
                    if (dialog_.type_ == TYPE_ANALYZE_ITEM)
                    {
                        if (dialog_.result_ != -1)
                        {
                            list1_[select_] = dialog_.result_;
                        }
                    }
                    else if (dialog_.type_ == TYPE_ANALYZE_CONFIRM)
                    {
                        if (dialog_.result_ != -1)
                        {
                            //はい
                            return Pop(dialog_.result_);
                        }
                    }
                    dialog_ = null;
                }
                // select_ picks the slot and wraps through list1_. select2_ picks one of two rows:
                // 0 chooses an item, 1 runs the analysis.
                if (canvas_.CheckKeyRepeat(CTRL.LEFT))
                {
                    select_ = (select_ - 1 + list1_.Length) % list1_.Length;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
                {
                    select_ = (select_ + 1 + list1_.Length) % list1_.Length;
                }
                int maxcol = 2;
                if (canvas_.CheckKeyRepeat(CTRL.UP))
                {
                    select2_ = (select2_ - 1 + maxcol) % maxcol;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
                {
                    select2_ = (select2_ + 1 + maxcol) % maxcol;
                }
                if (canvas_.CheckKeyPulse(CTRL.A))
                {
                    if (select2_ == 0)
                    {
                        dialog_ = new SubForm(TYPE_ANALYZE_ITEM);
                        dialog_.list2_ = list1_;
                        dialog_.value1_ = select_;
                        return Push(dialog_);
                    }
                    else if (select2_ == 1)
                    {
                        // The cost adds GetAnalyzeCost over every filled slot (-1 is empty),
                        // passing the whole list1_ each time. With every slot empty, nothing
                        // happens.
                        int cost = 0;
                        int count = 0;
                        for (i = 0; i < list1_.Length; i++)
                        {
                            if (list1_[i] != -1)
                            {
                                cost += apdat_.items_[list1_[i]].GetAnalyzeCost(list1_);
                                count++;
                            }
                        }
                        if (count > 0)
                        {
                            if (!apdat_.CheckMoney(cost))
                            {
                                return Push("お金が足りません");
                            }
                            dialog_ = new SubForm(TYPE_ANALYZE_CONFIRM);
                            dialog_.value1_ = cost;
                            dialog_.list1_ = list1_;
                            dialog_.floor_ = floor_;
                            return Push(dialog_);
                        }
                    }
                }
                else
                {
                    if (apdat_.IsPushSoftLabel(3))
                    {
                        return Pop();
                    }
                    else if (apdat_.IsPushSoftLabel(15))
                    {
                        // Soft label 15 empties the current slot.
                        list1_[select_] = -1;
                    }
                }
            }
            else if (type_ == TYPE_ANALYZE_ITEM)
            {
                if (canvas_.CheckKeyRepeat(CTRL.LEFT))
                {
                    // page_ wraps through the item pages and select_ through the current page.
                    // select_ is not reset when the page changes.
                    page_ = (page_ - 1 + qlist1_.Length) % qlist1_.Length;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
                {
                    page_ = (page_ + 1 + qlist1_.Length) % qlist1_.Length;
                }
                int[] qs = qlist1_[page_];
                if (canvas_.CheckKeyRepeat(CTRL.UP))
                {
                    select_ = (select_ - 1 + qs.Length) % qs.Length;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
                {
                    select_ = (select_ + 1 + qs.Length) % qs.Length;
                }
                if (canvas_.CheckKeyPulse(CTRL.A))
                {
                    // A closes the picker with the item index; soft label 3 closes it with no
                    // value.
                    int value = qs[select_];
                    return Pop(value);
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    return Pop();
                }
                else if (apdat_.IsPushSoftLabel(19))
                {//降順・昇順選択
                    // Soft label 19 switches mode_ between 0 and 1.
                    mode_ = (mode_ + 1) % 2;
                }
            }
            else if (type_ == TYPE_ANALYZE_FINISH)
            {
                // Each qlist1_ row is one slot: [0] phase, [1] frames in the phase, [7] a counter
                // that starts once a result shows, [8] a ready flag set once [7] passes 10.
                frame_++;
                LaboTask task = floor_.laboTask_;
                for (j = 0; j < qlist1_.Length; j++)
                {
                    int[] qt = qlist1_[j];
                    if (qt[7] != 0)
                    {
                        qt[7]++;
                        if (qt[7] > 10)
                        {
                            qt[8] = 1;
                        }
                    }
                    // Phase 0 waits 5 + 15×j frames, so slot 0 waits 5, slot 1 waits 20 and slot 2
                    // waits 35, and the results come out one after another.
                    qt[1]++;
                    if (qt[0] == 0)
                    {
                        //待ち
                        if (qt[1] >= 5 + j * 15)
                        {
                            qt[0] = 1;
                            qt[1] = 0;
                        }
                        continue;
                    }
                    else if (qt[0] == 1)
                    {
                        //抽選開始
                        if (qt[1] >= 10)
                        {
                            // analyzeResult_[j][2]==1 means success. A success with item id -1
                            // goes to phase 4 and is shown as unknown. That phase starts the
                            // delay count, so its row sets [8] like a failed slot.
                            if (task.analyzeResult_[j][2] == 1)
                            {
                                qt[0] = 2;
                                qt[1] = 0;
                                // ary1_ entries are effects: {slot, 0 for success or 1 for
                                // failure, frame counter, …}.
                                ary1_.AddElement(new int[] {j, 0, 0, 0, 0, 7});
                                apdat_.PlaySe(EnumSe.MENU_SELECT);
                                if (task.analyzeResult_[j][3] == -1)
                                {
                                    qt[0] = 4;//不明扱い
                                }
                            }
                            else
                            {
                                qt[0] = 3;
                                qt[1] = 0;
                                ary1_.AddElement(new int[] {j, 1, 0, 0, 0, 7});
                                apdat_.PlaySe(EnumSe.OPENED);
                                qt[2] = -1;
                                qt[3] = -1;
                            }
                        }
                        continue;
                    }
                    else if (qt[0] == 2)
                    {
                        //成功！
                        if (qt[1] >= 2)
                        {
                            if (qt[7] == 0)
                            {
                                qt[7] = 1;
                            }
                            // From the second frame of phase 2 on, qt[6] is recomputed each frame
                            // with Util.Easing2 from the frames elapsed. The slot becomes ready
                            // after 20 frames, or sooner through the [7] counter.
                            int offelapsed = qt[1] - 2;
                            qt[2] = -1;
                            qt[3] = 1;
                            qt[6] = Util.Easing2(0, 30, 12, offelapsed + 1, TYPE_LVUP_TECHNOLOGY_CONFIRM);
                        }
                        if (qt[1] >= 20)
                        {
                            //次へいけるように
                            qt[8] = 1;
                        }
                        continue;
                    }
                    else if (qt[0] == 3)
                    {
                        //失敗
                        if (qt[7] == 0)
                        {
                            qt[7] = 1;
                        }
                    }
                    else if (qt[0] == 4)
                    {
                        //成功
                        if (qt[7] == 0)
                        {
                            qt[7] = 1;
                        }
                        qt[2] = -1;
                        qt[3] = -1;
                    }
                }
                // An effect is removed once its frame counter reaches the max frame of its sprite:
                // resCom_ seb[TYPE_INVENTORY_SELECT] for a success, resEffect_ seb[38] for a
                // failure. Walking backwards keeps the removals safe for the loop.
                for (k = ary1_.Size() - 1; k >= 0; k--)
                {
                    int[] r = (int[])ary1_.ElementAt(k);
                    r[2]++;
                    if (r[1] == 0 && r[2] / 1 >= apdat_.resCom_.seb[TYPE_INVENTORY_SELECT].GetMaxFrame())
                    {
                        ary1_.RemoveElementAt(k);
                    }
                    if (r[1] == 1 && r[2] / 1 >= apdat_.resEffect_.seb[38].GetMaxFrame())
                    {
                        ary1_.RemoveElementAt(k);
                    }
                }
                // switch1_ turns true once every slot is ready and then stays true; it lets A
                // close the screen.
                if (!switch1_)
                {
                    switch1_ = true;
                    for (i = 0; i < qlist1_.Length; i++)
                    {
                        if (qlist1_[i][8] == 0)
                        {
                            switch1_ = false;
                        }
                    }
                }
                if (switch1_ && canvas_.CheckKeyPulse(CTRL.A))
                {
                    // On A, each success with a known item (not -1) creates an Item with quality
                    // [4] and adds [5] to its stock. Every success, including an unknown one,
                    // marks its source item [0] as analyzed. The lab task is then stopped and the
                    // form closes.
                    for (j = 0; j < task.analyzeResult_.Length; j++)
                    {
                        if (task.analyzeResult_[j][2] == 1 && task.analyzeResult_[j][3] != -1)
                        {
                            Item item = new Item(apdat_.itemData_[task.analyzeResult_[j][3]]);
                            item.SetQuality(task.analyzeResult_[j][4]);
                            item.AddStock(task.analyzeResult_[j][5]);
                        }
                        if (task.analyzeResult_[j][2] == 1)
                        {
                            ItemData id = apdat_.itemData_[task.analyzeResult_[j][0]];
                            id.analyzed_ = true;
                        }
                    }
                    floor_.laboTask_.Stop();
                    return Pop();
                }
            }
            else if (type_ == TYPE_TEAM_INFO)
            {
                if ((object)dialog_ != null)
                {
                    // After the decoration info form closes, the decoration it last showed is
                    // looked up in the qlist1_ grid and the cursor is moved to its cell. The
                    // !found test stops the outer loop after the inner break.
                    DecorationData dd = apdat_.decorationData_[(int)dialog_.list1_[dialog_.page_]];
                    bool found = false;
                    for (j = 0; j < qlist1_.Length && !found; j++)
                    {
                        for (k = 0; k < qlist1_[j].Length; k++)
                        {
                            if (dd.id_ == qlist1_[j][k])
                            {
                                //呼び出し元の枠へカーソルを合わせる
                                selects_[0] = k;
                                selects_[1] = j;
                                found = true;
                                break;
                            }
                        }
                    }
                    dialog_ = null;
                }
                frame_++;
                // There are three tabs and page_ wraps between them. Only tab 2 responds to A,
                // opening the info form for a cell that is not empty (-1).
                int maxtab = 3;
                if (canvas_.CheckKeyRepeat(CTRL.LEFT))
                {
                    page_ = (page_ - 1 + maxtab) % maxtab;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
                {
                    page_ = (page_ + 1 + maxtab) % maxtab;
                }
                if (page_ == 2)
                {
                    if (canvas_.CheckKeyPulse(CTRL.A))
                    {
                        if (qlist1_[selects_[1]][selects_[0]] != -1)
                        {
                            dialog_ = new SubForm(TYPE_DECORATION_INFO);
                            dialog_.decoration_ = apdat_.decorationData_[qlist1_[selects_[1]][selects_[0]]];
                            return Push(dialog_);
                        }
                    }
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_LVUP_TECHNOLOGY_LIST)
            {
                // If the level-up confirm form comes back with a result, this list closes and
                // passes it up.
                if ((object)dialog_ != null)
                {
                    if (dialog_.type_ == TYPE_LVUP_TECHNOLOGY_CONFIRM)
                    {
                        if (dialog_.result_ != -1)
                        {
                            //はい
                            return Pop(dialog_.result_);
                        }
                    }
                    dialog_ = null;
                }
                if (canvas_.CheckKeyRepeat(CTRL.LEFT))
                {
                    // page_ wraps through the technology pages and select_ through the current
                    // one; -1 cells are empty.
                    page_ = (page_ - 1 + qlist1_.Length) % qlist1_.Length;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
                {
                    page_ = (page_ + 1 + qlist1_.Length) % qlist1_.Length;
                }
                int[] mi = qlist1_[page_];
                if (canvas_.CheckKeyRepeat(CTRL.UP))
                {
                    select_ = (select_ - 1 + mi.Length) % mi.Length;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
                {
                    select_ = (select_ + 1 + mi.Length) % mi.Length;
                }
                if (canvas_.CheckKeyPulse(CTRL.A))
                {
                    int value = mi[select_];
                    if (value != -1)
                    {
                        TechnologyData data = apdat_.technologyData_[value];
                        // Only a technology below its last level can level up. levelups_[level_]
                        // holds {item id, count needed}, and the stock of that item must reach the
                        // count.
                        if (data.level_ < data.levelups_.Length)
                        {
                            int itemid = data.levelups_[data.level_][0];
                            int num = data.levelups_[data.level_][1];
                            if (apdat_.itemData_[itemid].GetStock() < num)
                            {
                                return Push("進化に必要なアイテムが\n不足しています");
                            }
                            // The confirm form gets floor_ and the TechnologyData in object_.
                            dialog_ = new SubForm(TYPE_LVUP_TECHNOLOGY_CONFIRM);
                            dialog_.floor_ = floor_;
                            dialog_.object_ = data;
                            return Push(dialog_);
                        }
                    }
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    return Pop();
                }

            }
            else if (type_ == TYPE_BELONGINGS || type_ == TYPE_SWEEP_ITEM)
            {
                // Changing page resets the cursor and scroll. page_ wraps through the ary1_
                // entries, so at least one page is expected.
                int bk = page_;
                if (canvas_.CheckKeyRepeat(CTRL.LEFT))
                {
                    page_ = (page_ - 1 + ary1_.Size()) % ary1_.Size();
                }
                if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
                {
                    page_ = (page_ + 1 + ary1_.Size()) % ary1_.Size();
                }
                if (bk != page_)
                {
                    select_ = 0;
                    scrollValue_ = 0;
                }

                // Each page is an object[] whose [1] is the Vector of rows that ScrollControl
                // scrolls, 6 rows at a time.
                object[] nj = (object[])ary1_.ElementAt(page_);
                Vector mv = (Vector)nj[1];

                const int r = 6;//最終行でないときの表示行数
                ScrollControl(mv.Size(), r);

                if (canvas_.CheckKeyPulse(CTRL.A))
                {

                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    // A does nothing here; only soft label 3 closes the form.
                    return Pop();
                }
            }

            else if (type_ == TYPE_MERCENARY_REQUIRE)
            {
                if ((object)dialog_ != null)
                {
                    // A yes (result 0) to the posting prompt starts thread work 4 and returns at
                    // once; any other answer only clears dialog_.
                    if (dialog_.result_ == 0)
                    {
                        //はい
                        ThreadStart(4);
                        dialog_ = null;
                        return true;
                    }
                    dialog_ = null;
                }
                // rf remembers whether this frame started in mode_ 0, so all forms are redrawn
                // only when the mode changes.
                bool rf = (mode_ == 0);
                if (mode_ == 0)
                {
                    // There are three rows. The last row (index 2) posts the request for
                    // GetMercenaryRequireCost after a money check; the other two open mode_ 1 with
                    // select2_ starting on their current value.
                    int count = 3;
                    if (canvas_.CheckKeyRepeat(CTRL.UP))
                    {
                        select_ = ((select_ - 1) + count) % count;
                    }
                    else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
                    {
                        select_ = ((select_ + 1) + count) % count;
                    }
                    if (canvas_.CheckKeyPulse(CTRL.A))
                    {
                        if (select_ == count - 1)
                        {
                            int cost = GetMercenaryRequireCost();
                            if (!apdat_.CheckMoney(cost))
                            {
                                return Push("お金が足りません");
                            }
                            return Push("費用を支払い、\n求人を貼りだします", BUTTONSTR_HAI_IIE);
                        }
                        else
                        {
                            mode_ = 1;
                            select2_ = list1_[select_];
                        }
                    }
                    else if (apdat_.IsPushSoftLabel(3))
                    {
                        return Pop();
                    }
                }
                else if (mode_ == 1)
                {
                    // mode_ 1 picks a value from MERCENARYREQUIRETABLES for the current row. A
                    // stores it in list1_ and Soft label 3 keeps the old one, and both return to
                    // mode_ 0.
                    string[] ss = MERCENARYREQUIRETABLES[select_];
                    if (canvas_.CheckKeyRepeat(CTRL.UP))
                    {
                        select2_ = ((select2_ - 1) + ss.Length) % ss.Length;
                    }
                    else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
                    {
                        select2_ = ((select2_ + 1) + ss.Length) % ss.Length;
                    }
                    if (canvas_.CheckKeyPulse(CTRL.A))
                    {
                        list1_[select_] = select2_;
                        mode_ = 0;
                    }
                    else if (apdat_.IsPushSoftLabel(3))
                    {
                        mode_ = 0;
                    }
                }
                if (rf != (mode_ == 0))
                {
                    formMan_.DrawAllForms();
                }
            }
            else if (type_ == TYPE_TEAM_REGIST)
            {
                // A returning emblem picker gives -1 for cancel (slot unchanged), -99 for clear
                // (slot set to -1) or an image value; value1_ tells which slot. Any other form
                // with result 0 is a yes to the final prompt and starts thread work 3.
                if ((object)dialog_ != null)
                {
                    if (dialog_.type_ == TYPE_EMBLEM_SELECT)
                    {
                        if (dialog_.result_ != -1)
                        {
                            int result = dialog_.result_;
                            if (result == -99)
                            {
                                result = -1;
                            }
                            list1_[dialog_.value1_] = result;
                        }
                    }
                    else if (dialog_.result_ == 0)
                    {
                        //はい
                        dialog_ = null;
                        ThreadStart(3);
                        return true;
                    }
                    dialog_ = null;
                }
                // The cursor wraps over list1_.Length + 2 rows. The checks below use row 0 for the
                // name, rows 1 and 2 for emblems and row 3 to submit, which matches when list1_
                // has two entries.
                int slot = list1_.Length + 2;
                if (canvas_.CheckKeyRepeat(CTRL.UP))
                {
                    select_ = ((select_ - 1) + slot) % slot;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
                {
                    select_ = ((select_ + 1) + slot) % slot;
                }
                if (canvas_.CheckKeyPulse(CTRL.A))
                {
                    if (select_ == 0)
                    {
                        // The soft labels are blanked while the text panel is open, and the
                        // finally block puts them back even if Show throws. A null answer keeps
                        // the old name.
                        SetSoftLabel("", "");
                        canvas_.UpdateSoftLabel();
                        try
                        {
                            panel.MainPanel p = new panel.MainPanel("チームの名前(全角５文字)", text_, 10);
                            string answer = p.Show(canvas_);
                            if (answer != null)
                            {
                                text_ = answer;
                            }
                        }
                        finally
                        {
                            SetSoftlabel();
                        }
                        formMan_.DrawAllForms();
                    }
                    else if (select_ == 1 || select_ == 2)
                    {
                        // The picker gets its slot in value1_ and a Util.ArrayCopy of list1_, so
                        // it can find the current image for that slot.
                        dialog_ = new SubForm(TYPE_EMBLEM_SELECT);
                        dialog_.airplane_ = airplane_;
                        dialog_.value1_ = select_ - 1;
                        dialog_.list1_ = Util.ArrayCopy(list1_);
                        return Push(dialog_);
                    }
                    else if (select_ == 3)
                    {
                        // An empty name is refused before the public-posting prompt.
                        if (StringEx.Length(text_) == 0)
                        {
                            return Push("名前を入力してください");
                        }
                        else
                        {
                            return Push("この内容で宜しいですか？\n※他の人へ公開されます", BUTTONSTR_HAI_IIE);
                        }
                    }
                }
                else if (apdat_.IsPushSoftLabel(15))
                {
                    // Soft label 15 clears only when the cursor is on an emblem row (0 ≤ j2 <
                    // list1_.Length).
                    int j2 = select_ - 1;
                    if (0 <= j2 && j2 < list1_.Length)
                    {
                        list1_[j2] = -1;
                    }
                }
                else if (apdat_.IsPushSoftLabel(Command.RETURN))
                {
                    // RETURN closes the form with -1.
                    return Pop(-1);
                }
            }
            else if (type_ == TYPE_EMBLEM_SELECT)
            {
                // There are two levels. mode_ 0 browses emblems in qlist1_, and mode_ 1 browses
                // that emblem's images in qlist2_. Left and right wrap through the current row's
                // own length.
                int[][] tt = (mode_ == 0 ? qlist1_ : qlist2_);
                if (canvas_.CheckKeyRepeat(CTRL.UP))
                {
                    selects_[1] = (selects_[1] - 1 + tt.Length) % tt.Length;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
                {
                    selects_[1] = (selects_[1] + 1 + tt.Length) % tt.Length;
                }
                if (canvas_.CheckKeyRepeat(CTRL.LEFT))
                {
                    selects_[0] = (selects_[0] - 1 + tt[selects_[1]].Length) % tt[selects_[1]].Length;
                }
                else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
                {
                    selects_[0] = (selects_[0] + 1 + tt[selects_[1]].Length) % tt[selects_[1]].Length;
                }
                if (canvas_.CheckKeyPulse(CTRL.A))
                {
                    if (mode_ == 0)
                    {
                        int result = qlist1_[selects_[1]][selects_[0]];
                        // An empty cell (-1) closes with -99, which the caller reads as "clear
                        // slot".
                        if (result == -1)
                        {
                            return Pop(-99);
                        }
                        int kb = list1_[value1_];
                        // The emblem-level cursor is saved in object_ so that Soft label 3 in
                        // mode_ 1 can restore it.
                        object_ = selects_;
                        selects_ = new int[2];
                        embelm_ = apdat_.emblemData_[result];
                        // The image grid has 6 rows and 2 columns filled with -1. Image i goes to
                        // row i%6, column i/6, so image 7 lands in row 1, column 1. The cursor
                        // starts on the image the slot already holds (kb).
                        qlist2_ = JTool.MakeArray<int[][]>(6, 2);
                        Util.ArrayInit(qlist2_, -1);
                        for (i = 0; i < embelm_.images_.Length; i++)
                        {
                            int x = i / 6;
                            int y = i % 6;
                            qlist2_[y][x] = embelm_.images_[i];
                            if (embelm_.images_[i] == kb)
                            {
                                selects_[0] = x;
                                selects_[1] = y;
                            }
                        }
                        mode_ = 1;//キャンセルキーによってリセット可能な制御備品
                    }
                    else if (mode_ == 1)
                    {
                        // Picking an image returns it, and an empty cell returns -99.
                        int result = qlist2_[selects_[1]][selects_[0]];
                        if (result == -1)
                        {
                            return Pop(-99);
                        }
                        return Pop(result);
                    }
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    if (mode_ == 0)
                    {
                        return Pop();
                    }
                    else
                    {
                        mode_ = 0;
                        selects_ = (int[])object_;
                    }
                }
                else if (apdat_.IsPushSoftLabel(15))
                {
                    // Soft label 15 closes with -99 to clear the slot.
                    return Pop(-99);
                }
            }
            else if (type_ == TYPE_LOGIN)
            {
                // With more than 3 rewards the list scrolls, and scrollValue_ stays within 0 to
                // Size-3. Five rewards give 0 to 2.
                if (ary1_.Size() > 3)
                {
                    if (canvas_.CheckKeyRepeat(CTRL.UP))
                    {
                        scrollValue_ = AppData.ClampMin(scrollValue_ - 1, 0);
                    }
                    else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
                    {
                        scrollValue_ = AppData.ClampMax(scrollValue_ + 1, ary1_.Size() - 3);
                    }
                }
                if (canvas_.CheckKeyPulse(CTRL.A))
                {
                    // Clears the pending login reward state first, then grants each reward by its
                    // item kind and saves once at the end. The counts reported are kept for the next report's "+n".
                    apdat_.save_.ints[TYPE_ARMS_SELECT] = (SecureInt)apdat_.pupilLoginInfo_[0];
                    apdat_.save_.ints[TYPE_TARGET_SELECT] = (SecureInt)apdat_.pupilLoginInfo_[1];
                    Util.ArrayInit(apdat_.pupilLoginInfo_, 0);
                    apdat_.pupilLoginItems_.RemoveAllElements();
                    apdat_.PlaySe(EnumSe.MENU_SELECT);
                    // Each DataPack's opt_[0] is the amount. Medal rewards also add that amount to
                    // the save int at TYPE_BELL_STAGE, and AddMedal is called with 2 as its second
                    // argument.
                    for (i = 0; i < ary1_.Size(); i++)
                    {
                        DataPack dp = (DataPack)ary1_.ElementAt(i);
                        ItemData id = dp.GetItemData(true);
                        if (id.id_ == EnumItem.MONEY)
                        {
                            apdat_.AddMoney(dp.opt_[0]);
                        }
                        else if (id.id_ == EnumItem.POINT)
                        {
                            apdat_.AddPoint(dp.opt_[0]);
                        }
                        else if (id.id_ == EnumItem.MEDAL)
                        {
                            apdat_.AddMedal((int)dp.opt_[0], 2);
                            apdat_.save_.ints[TYPE_BELL_STAGE] += dp.opt_[0];
                        }
                        else
                        {
                            id.AddStock(dp.opt_[0]);
                        }
                    }
                    apdat_.AutoSave();
                    return Pop();
                }
            }
            else if (type_ == 43)
            {
                // Same start gate as the salvage screen: wait until frame 17, or jump to it with
                // DEBUG_CMD.
                if (Config.DEBUG_CMD && canvas_.CheckKeyState(TYPE_ADVENTURE_RESULT))
                {
                    frame_ = 17;
                }
                if (frame_ >= 17)
                {
                    apdat_.resCom_.seb[42].Frame();
                    if (canvas_.CheckKeyPulse(CTRL.A) || (Config.DEBUG_CMD && canvas_.CheckKeyState(TYPE_ADVENTURE_RESULT)))
                    {
                        // A prize is granted only when the quest has no prize text and a non-empty
                        // prize list. The first entry reads as {kind, packed id, count}; kind 0 is
                        // unpacked, an item is stocked with its own quality and that count, and
                        // parts are stocked as they are. The form closes either way.
                        if (StringEx.Length(quest_.data_.prizeText_) == 0 && quest_.GetPrizeList().Length > 0)
                        {
                            //失敗時の報酬
                            int[] pd = quest_.GetPrizeList()[0];
                            if (pd[0] == 0)
                            {
                                DataPack dp = apdat_.UnpackElements(pd[1]);
                                if (dp.type_ == EnumPType.ITEM)
                                {
                                    Item item = dp.GetItem();
                                    apdat_.AddStockItem(item.GetItemId(), item.GetQuality(), pd[2]);
                                }
                                else if (dp.type_ == EnumPType.PARTS)
                                {
                                    Parts parts = dp.GetParts();
                                    apdat_.AddStockParts(parts);
                                }
                            }
                        }
                        return Pop();
                    }
                }
            }
            else
            {
                // Every type not handled above is left to _update3.
                return _update3();
            }
            // Branches that neither push nor pop end here and keep this form active.
            return true;
        }

    }
}
