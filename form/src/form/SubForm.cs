/*
 * Prepares one SubForm screen, chosen by type_, before it is shown. Init fills that screen's
 * working fields (menus, id lists such as list1_ and qlist1_, tab vectors, counters) from the
 * shared apdat_ data and from fields the caller set beforehand, such as chara_, airplane_, parts_,
 * floor_, list1_ and arg1_. Many branches also start events or change shared game data in place. A
 * first if-chain covers most types, and a second chain covers market, billing, speed-up and
 * medal-dialog screens; both chains are tested for every type. Most paths end in SetSoftlabel and
 * return true, while a few return early or return base.Pop.
 */
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.graph;
using bririlin.unity.graphics;
using bririlin.unity.io;
using bririlin.unity.ui;
using main;
using system.friend;

namespace form {

    public partial class SubForm : MyFormBase, JRunnable
    {
        /// <summary>
        /// Sets up the state for the screen chosen by type_ and always returns true, except for a
        /// few screens that return the result of base.Pop() instead of opening.
        /// </summary>
        public override bool Init()
        {
            // Base initialization runs before any field of this class is reset, so every per-type
            // branch below starts from state the base class has already prepared.
            base.Init();
            // jingle_ starts at -1 for every screen. Only the presentation branches (new airplane,
            // employ, rank-up, salvage, new floor and similar) set it to 4 further down.
            jingle_ = -1;
            // frame_ is reset to 0 here. The lottery-select and technology-level-up branches later
            // overwrite it with 6 and -5, so their starting frame differs from every other screen.
            frame_ = 0;

            // The worker-thread handle and its state are cleared on every Init. Only the
            // billing-item branch at the end starts a thread again, through ThreadStart.
            th_ = null;
            thState_ = 0;
            // Auto-save is reserved only when flag 5 in this screen type's config row is 1 and the
            // bottom form has id 2.
            if (configData_[type_][5] == 1 && formMan_.GetForm(0).GetId() == 2)
            {
                apdat_.frmGame_.ReserveAutoSave = true;
            }

            if (type_ == 2)
            {
                // The menu is cleared before it is rebuilt, so reopening this screen never leaves
                // duplicate entries.
                menus_ = null;
                // The second AddMenu argument is the entry state. This screen passes 1 for every
                // entry it adds, so flags decide only whether an entry appears, not how it is
                // shown. Depending on the two Check calls, the menu ends up with 5, 6 or 7
                // entries.
                AddMenu(11, 1);
                AddMenu(14, 1);
                if (apdat_.Check(17592186044416L))
                    AddMenu(39, 1);
                AddMenu(10, 1);
                if (apdat_.Check(2199023260736L))
                    AddMenu(16, 1);
                AddMenu(17, 1);
                AddMenu(0, 1);
                // A tool slot saved in TYPE_ADD_FLOOR goes back to -1 once that item's stock is
                // gone. Otherwise later screens would point at an item the player no longer has.
                if ((int)apdat_.save_.ints[TYPE_ADD_FLOOR] != -1 &&
                    apdat_.itemData_[(int)apdat_.save_.ints[TYPE_ADD_FLOOR]].GetStock() <= 0)
                    apdat_.save_.ints[TYPE_ADD_FLOOR] = (bririlin.unity.util.SecureInt)(-1);

                // value1_ is zeroed, and valueL1_ records when this screen opened, in the
                // milliseconds returned by AppData.GetTimeMillis.
                value1_ = 0;
                valueL1_ = AppData.GetTimeMillis();

                // This builds an inverse table from the value in GUESTCHARAS column 2 to the row
                // index. It assumes column 2 holds each index from 0 to Length-1 exactly once. A
                // duplicate leaves a slot at 0, and a value out of range throws.
                int[] uids = new int[AppData.GUESTCHARAS.Length];
                // Example: if column 2 holds 2, 0 and 1 in rows 0, 1 and 2, the loop writes
                // uids[2] = 0, uids[0] = 1 and uids[1] = 2, so uids becomes {1, 2, 0}.
                for (int n = 0; n < AppData.GUESTCHARAS.Length; n++)
                    uids[AppData.GUESTCHARAS[n][2]] = n;

                System.Collections.Generic.List<int[]> chList = new System.Collections.Generic.List<int[]>();
                // Walking uids in index order visits the guests in ascending order of their
                // column-2 value. The bit test and the character lookup both use the row index
                // held in uid, so qlist1_ comes out ordered by column 2, not by row.
                for (int n = 0; n < uids.Length; n++)
                {
                    int uid = uids[n];
                    // Each bit of the TYPE_NEW_PARTS save value marks one guest whose bit number
                    // is uid. Only flagged guests are listed.
                    if (bririlin.unity.util.BitUtil.Check((int)apdat_.save_.ints[TYPE_NEW_PARTS], 1 << uid))
                    {
                        data.Character chara = apdat_.characters_[AppData.GUESTCHARAS[uid][0]];
                        // Each entry of the guest list is a one-element array that holds only the
                        // character id.
                        chList.Add(new int[] { chara.id_ });
                    }
                }
                // qlist1_ becomes the list of flagged guests, and it may be empty when no bit is
                // set. The offscreen buffer is reset only after the list is complete.
                qlist1_ = chList.ToArray();
                apdat_.frmGame_.ResetOffscreen();
            }
            else if (type_ == 4)
            {
                AddMenu(1, 1);
                AddMenu(2, 1);
                AddMenu(3, 1);
                // Menus 1, 2 and 3 are always enabled. Menu 18 gets state 1 when a friend is
                // registered and 0 otherwise. Menu 35 is added only when Config.PTW is true.
                AddMenu(18, (MyFriend.GetInstance().CheckRegistFriend()) ? 1 : 0);
                if (Config.PTW)//プレイポイント
                    AddMenu(35, 1);
            }
            else if (type_ == 3)
            {
                // Each of the 6 rows holds {menu index, enabled}, and every row starts enabled.
                // UpdateLaboMenu may then clear the enabled value, and the AddMenu calls below
                // read it.
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { 6, 2 });
                for (int n = 0; n < qlist1_.Length; n++)
                {
                    qlist1_[n][0] = n;
                    qlist1_[n][1] = 1;
                }
                UpdateLaboMenu();
                // Each flag is true when the hangar reports at least one idle floor of kind 2 or
                // kind 3. These floor kinds match the ones the confirm screens further down fetch
                // with GetIdleFloor.
                bool heavyIdle = (apdat_.hangar_.GetIdleFloors(2) > 0);
                bool researchIdle = (apdat_.hangar_.GetIdleFloors(3) > 0);
                bool kiyaku_ok = apdat_.Check(2199023255552L);
                // This total is the sum of the stock of every tool cafe item. Menu 38 uses it only
                // to test whether anything at all is in stock.
                int totalTypeOfShopTools = 0;
                for (int n = 0; n < apdat_.toolCafes_.Length; n++)
                {
                    data.ItemData toolData = apdat_.toolCafes_[n];//道具カフェ系アイテム
                    totalTypeOfShopTools += (int)toolData.GetStock();
                }

                // Menu 38 appears only after the flag is set. It is shown disabled (-1) when the
                // tool cafe items have no stock in total.
                if (kiyaku_ok)
                    AddMenu(38, totalTypeOfShopTools > 0 ? 1 : -1);
                if (apdat_.Check(64L))
                    AddMenu(12, 1);
                // The nested condition gives three states. With no idle floor of kind 2 the state
                // is 0. With an idle floor but row 1 cleared by UpdateLaboMenu it is -1. Otherwise
                // it is 1. Menus 22 and 23 follow the same rule, using the kind-3 floors and rows
                // 2 and 3.
                if (apdat_.Check(1024L))
                    AddMenu(15, !heavyIdle ? 0 : qlist1_[1][1] == 0 ? -1 : 1);
                if (apdat_.Check(4096L))
                {
                    AddMenu(22, !researchIdle ? 0 : qlist1_[2][1] == 0 ? -1 : 1);
                    AddMenu(23, !researchIdle ? 0 : qlist1_[3][1] == 0 ? -1 : 1);
                }
            }
            else if (type_ == 6)
            {
                AddMenu(19, 1);
                AddMenu(20, 1);
                AddMenu(24, 1);
                AddMenu(36, 1);
                // The gift menu 42 appears only while the save value at index TYPE_GIFT is
                // positive. The other six entries of this screen are always enabled.
                if ((int)apdat_.save_.ints[TYPE_GIFT] > 0)
                    AddMenu(42, 1);
                AddMenu(4, 1);
                AddMenu(5, 1);
                AddMenu(7, 1);
            }
            else if (type_ == TYPE_COMPOSE_MENU)
            {
                // The search starts from the loose parts inventory, so when it already holds
                // parts, the plane loops below stop at once.
                bool has_parts = (apdat_.parts_.Size() > 0);
                // The search stops at the first part found, in inventory or fitted to any plane.
                // Menu 41 needs only to know whether a part exists somewhere.
                for (int n = 0; n < apdat_.airplanes_.Size() && !has_parts; n++)
                {
                    game.Airplane airplane = (game.Airplane)apdat_.airplanes_.ElementAt(n);
                    for (int i = 0; i < airplane.parts_.Length && !has_parts; i++)
                        for (int j = 0; j < airplane.parts_[i].Length && !has_parts; j++)
                            if (airplane.parts_[i][j] != null)
                                has_parts = true;
                }
                // Menu 40 gets state 1 when at least one plane is owned and 0 otherwise. Menu 41
                // uses the part search above in the same way.
                AddMenu(40, (apdat_.airplanes_.Size() > 0) ? 1 : 0);
                AddMenu(41, (has_parts) ? 1 : 0);
            }
            else if (type_ == 5)
            {
                // This screen always shows the same five menu entries in this order, each with
                // state 1.
                AddMenu(6, 1);
                AddMenu(8, 1);
                AddMenu(37, 1);
                AddMenu(9, 1);
                AddMenu(25, 1);
            }
            else if (type_ == 0)
            {
                // Index 3 is a placeholder that resolves to 0 or 5 depending on flag 4. When the
                // result is 0, it may be narrowed again below.
                if (humanCharaIndex_ == 3)
                {
                    if (apdat_.Check(4L))
                        humanCharaIndex_ = 0;
                    else
                        humanCharaIndex_ = 5;
                }
                // After the placeholder step, an index of 0 can change again. Any other index,
                // including 5, passes through unchanged.
                if (humanCharaIndex_ == 0)
                {
                    bririlin.unity.form.FormBase topForm = formMan_.GetForm(0);
                    // Inside forms 3 and 4, the pick depends on whether the battle team contains
                    // character id 1.
                    if (topForm.GetId() == 3 || topForm.GetId() == 4)
                    {
                        // Example: if humanCharaIndex_ starts at 3 with flag 4 set, it becomes 0.
                        // Then, inside form 3 or 4, a team holding character id 1 turns it into 1,
                        // and any other team turns it into 2.
                        bool hasRioko = false;
                        for (int n = 0; n < apdat_.battleTeam_.Length; n++)
                            if (apdat_.battleTeam_[n] != null && apdat_.battleTeam_[n].id_ == 1)
                                hasRioko = true;
                        if (hasRioko)
                            humanCharaIndex_ = 1;
                        else
                            humanCharaIndex_ = 2;
                    }
                }
                // A fighter already set by the caller is kept. The index is checked against the
                // characters_ array first.
                if (humanCharaIndex_ != -1 && humanCharaIndex_ < apdat_.characters_.Length && fighter_ == null)
                    fighter_ = apdat_.GetFieldFighter(apdat_.characters_[humanCharaIndex_]);
            }
            else if (type_ == 9)
            {
                textLay_ = new TextLayout();
                // The manual page uses a 146 by 124 text area with 6 pixels of line spacing and a
                // dark grey color. Flush is called after SetText so the layout is computed from
                // the new text.
                textLay_.SetSize(146f, 124f);
                textLay_.SetLineSpace(6);
                textLay_.SetColor(Graphics.GetColorOfRGB(0x1e, 0x1e, 0x1e));
                // page_ indexes manualTexts_ directly, so the caller must leave page_ inside that
                // array's range.
                textLay_.SetText(apdat_.manualTexts_[page_]);
                textLay_.Flush();
            }
            else if (type_ == 8)
            {
                // The stored save value 8 becomes the starting value that this screen shows and
                // edits.
                value1_ = (int)(apdat_.save_.ints[8]);
            }
            else if (type_ == 10)
            {
                // The save dialog is built with a fixed title and an empty body.
                InitDialog("ゲームセーブ中", string.Empty);
            }
            else if (type_ == TYPE_AUTO_SAVE || type_ == 11)
            {
            }
            else if (type_ == 7)
            {
                // resEvents_ gets seven empty slots before SetEvent(0) loads event 0. This branch
                // does not assign eventIds_, so SetEvent uses whatever that field already holds.
                resEvents_ = new ResourceManager[7];
                SetEvent(0);
            }
            else if (type_ == TYPE_TEAM_INFO)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.decorationData_.Length; n++)
                {
                    data.DecorationData ddata = apdat_.decorationData_[n];
                    if (ddata == null)
                    {
                        continue;
                    }
                    // A decoration is listed when it is in state 1 or has been acquired at any
                    // rank. Null entries are skipped, so list1_ holds indexes of existing
                    // decorations only.
                    if (ddata.state_ == 1 || ddata.acquireRank_ > 0)
                    {
                        vec.AddElement(new JInteger(n));
                    }
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
                // This bubble sort orders the decorations by sort_ in ascending order. Swaps
                // happen only on strict greater-than, so equal keys keep their order.
                for (int n = 0; n < list1_.Length - 1; n++)
                {
                    for (int i = list1_.Length - 1; i > n; i--)
                    {
                        if (apdat_.decorationData_[list1_[i - 1]].sort_ > apdat_.decorationData_[list1_[i]].sort_)
                        {
                            Util.ArrayChange(list1_, i - 1, i);
                        }
                    }
                }
                // The grid has 2 rows of 4. More than 8 listed decorations would index past row 1
                // and throw.
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { 2, 4 });
                Util.ArrayInit(qlist1_, -1);
                for (int n = 0; n < list1_.Length; n++)
                {
                    // list1_ was built from real decoration indexes just above, so this -1 test
                    // only guards the grid fill.
                    if (list1_[n] == -1)
                    {
                        continue;
                    }
                    data.DecorationData ddata = apdat_.decorationData_[list1_[n]];
                    // The flat index n becomes a row and column. For example, n = 5 maps to row 1,
                    // column 1.
                    qlist1_[n / qlist1_[0].Length][n % qlist1_[0].Length] = ddata.id_;
                }
                // selects_ is a two-element grid cursor, starting at the first cell.
                selects_ = new int[2];
            }
            else if (type_ == 15 || type_ == 44 || type_ == TYPE_CHARA_JOB ||
                type_ == 16 || type_ == 17 || type_ == TYPE_MERCENARY_EXPIRED ||
                type_ == TYPE_PUPIL_SELECT || type_ == TYPE_PUPIL_DELETE || type_ == TYPE_USE_TOOL_CHARA)
            {
                if (type_ == 16)
                {
                    // For type 16 the list holds positions 0 to size-1 in the ary1_ vector the
                    // caller supplied, not character ids.
                    list1_ = new int[ary1_.Size()];
                    for (int n = 0; n < list1_.Length; n++)
                        list1_[n] = n;
                }
                if (type_ == TYPE_MERCENARY_EXPIRED)
                {
                    list1_ = new int[] { chara_.id_ };
                    // The fee is halved for friend teams, multiplied by the number of contract
                    // renewals plus one, then rounded down to a multiple of 50. For example, a
                    // cost of 1230 with a friend and contractContinue_ of 1 gives 615 * 2 = 1230,
                    // which rounds to 1200.
                    value1_ = chara_.GetMercenaryCost();
                    if (apdat_.CheckFriend(chara_.belongTeamId_))
                        value1_ /= 2;
                    value1_ *= chara_.contractContinue_ + 1;
                    value1_ = value1_ / 50 * 50;
                }
                if (type_ == 17)
                {
                    // Type 17 lists the ids of the current mercenaries, in the order
                    // GetMercenaries returns them.
                    data.Character[] mercs = apdat_.GetMercenaries();
                    list1_ = new int[mercs.Length];
                    for (int n = 0; n < mercs.Length; n++)
                        list1_[n] = mercs[n].id_;
                }
                if (type_ == TYPE_PUPIL_SELECT || type_ == TYPE_PUPIL_DELETE)
                {
                    // The pupil screens list pupil ids in the same order as apdat_.pupilList_.
                    list1_ = new int[apdat_.pupilList_.Size()];
                    for (int n = 0; n < list1_.Length; n++)
                    {
                        data.Character chara = (data.Character)apdat_.pupilList_.ElementAt(n);
                        list1_[n] = chara.id_;
                    }
                }

                // Types that have not filled list1_ yet fall back to every member id. A list1_
                // passed in by the caller is kept as it is.
                if (list1_ == null)
                {
                    java.util.Vector vec = new java.util.Vector();
                    if (type_ == TYPE_CHARA_JOB)
                    {//キャラクター転職
                        for (int n = 0; n < apdat_.members_.Size(); n++)
                        {
                            data.Character member = (data.Character)apdat_.members_.ElementAt(n);
                            vec.AddElement(new JInteger(member.id_));
                        }
                    }
                    else
                    {
                        for (int n = 0; n < apdat_.members_.Size(); n++)
                        {
                            data.Character member = (data.Character)apdat_.members_.ElementAt(n);
                            vec.AddElement(new JInteger(member.id_));
                        }
                    }
                    list1_ = Util.IntegerVectorToIntAry(vec);
                }
                // The page opens on the passed-in character when it is in the list. Otherwise
                // page_ is left unchanged.
                if (chara_ != null)
                {
                    for (int n = 0; n < list1_.Length; n++)
                    {
                        if (chara_.id_ == list1_[n])
                        {
                            page_ = n;
                            break;
                        }
                    }
                }
                // Types 15 and 44 start with the second cursor at 1.
                if (type_ == 15 || type_ == 44)
                {
                    select2_ = 1;
                }
                // Tutorial 529 fires once, naming the first equippable item with stock.
                if (!apdat_.CheckAlreadyEvent(529))
                {
                    // The tutorial check runs only on the equipment screens 15 and 44. It searches
                    // itemData_ from index 0 and passes the name of the first equippable item with
                    // stock to the event.
                    if (type_ == 15 || type_ == 44)
                    {
                        for (int n = 0; n < apdat_.itemData_.Length; n++)
                        {
                            data.ItemData idata = apdat_.itemData_[n];
                            if (idata != null && idata.IsEquip() && idata.GetStock() > 0)
                            {
                                apdat_.ExecEvent(529, idata.GetName());
                                break;
                            }
                        }
                    }
                }
                // Every screen in this group gets the same three tabs, and any tabs_ value from
                // the caller is replaced.
                tabs_ = new int[] { 0, 1, 2 };
            }
            else if (type_ == 18 || type_ == TYPE_PUPIL_SELECT_LIST || type_ == TYPE_PUPIL_DELETE_LIST)
            {
                if (type_ == 18)
                {
                    // Type 18 keeps a list1_ from the caller and falls back to every member id.
                    // Its tabs are replaced only when none were given.
                    if (list1_ == null)
                    {
                        list1_ = new int[apdat_.members_.Size()];
                        for (int n = 0; n < apdat_.members_.Size(); n++)
                        {
                            data.Character member = (data.Character)apdat_.members_.ElementAt(n);
                            list1_[n] = member.id_;
                        }
                    }
                    if (tabs_ == null)
                        tabs_ = new int[] { 0, 1, 2 };
                }
                else
                {
                    // The pupil list screens always rebuild list1_ from pupilList_, so a list from
                    // the caller is not kept here. Only the select list gets the empty slot.
                    java.util.Vector vec = new java.util.Vector();
                    for (int n = 0; n < apdat_.pupilList_.Size(); n++)
                    {
                        data.Character member = (data.Character)apdat_.pupilList_.ElementAt(n);
                        vec.AddElement(new JInteger(member.id_));
                    }
                    // When the pupil list has fewer than 3 entries, a -1 placeholder is appended
                    // as the empty slot for adding a new pupil.
                    if (type_ == TYPE_PUPIL_SELECT_LIST && apdat_.pupilList_.Size() < 3)//見習いリストの時、空きの1をくっつける
                        vec.AddElement(new JInteger(-1));
                    list1_ = Util.IntegerVectorToIntAry(vec);
                    if (tabs_ == null)
                        tabs_ = new int[] { 0, 1, 2 };

                }
            }
            else if (type_ == TYPE_RECRUIT_LIST)
            {
                // ary1_ is rebuilt from scratch on every open, so entries from an earlier visit
                // are dropped.
                ary1_ = new java.util.Vector();
                for (int i = 0; i < apdat_.recruitEntry_.Length; i++)
                {
                    // These defaults are replaced only if the matching reads succeed. An entry
                    // that fails ends in the catch block and is never added.
                    long teamId = -1;
                    string teamName = null;
                    int number = -1;
                    int belongCharaId = -1;
                    data.Character chara = null;
                    java.io.ByteArrayInputStream inputStream = null;
                    // Each recruit entry is a serialized record made of team id, team name,
                    // number, owner character id, then the uploaded character. Entries that fail
                    // to parse are skipped without notice.
                    try
                    {
                        inputStream = new java.io.ByteArrayInputStream(apdat_.recruitEntry_[i]);
                        teamId = bririlin.unity.util.StreamUtil.ReadLong(inputStream);
                        teamName = bririlin.unity.util.StreamUtil.ReadString(inputStream);
                        number = bririlin.unity.util.StreamUtil.ReadInt(inputStream);
                        belongCharaId = bririlin.unity.util.StreamUtil.ReadInt(inputStream);
                        // Mercenaries already hired from this friend entry are left out.
                        if (apdat_.CheckMercenaryFriend(teamId, number, belongCharaId))
                            continue;
                        // The character starts with id -1 and gets its data from the rest of the
                        // same stream. The four values read before it become the character's
                        // owning team, number and owner fields.
                        chara = new data.Character(-1);
                        chara.DeserializeUpload(inputStream);
                        chara.belongTeam_ = teamName;
                        chara.belongTeamId_ = teamId;
                        chara.belongNumber_ = number;
                        chara.belongCharaId_ = belongCharaId;
                    }
                    catch (System.Exception)
                    {
                        continue;
                    }
                    finally
                    {
                        // The stream is closed on every path, including the continue statements
                        // inside try and catch.
                        if (inputStream != null)
                            inputStream.Close();
                        inputStream = null;
                    }
                    // This line runs only when the try block finished without continue, so chara
                    // is always a fully read character here.
                    ary1_.AddElement(new game.DataPack(chara));
                }
                // NPC padding aims at 8 entries in total but never adds fewer than 3. For example,
                // with 7 player entries, 3 NPCs are still added.
                int ryouhei = AppData.ClampMin(8 - ary1_.Size(), 3);
                if (ryouhei > 0)
                {
                    // The padding count is only a request. The loop adds as many NPCs as
                    // GetRecruitNpcList actually returns.
                    java.util.Vector charas = GetRecruitNpcList(ryouhei);
                    for (int n = 0; n < charas.Size(); n++)
                    {
                        data.Character chara = (data.Character)charas.ElementAt(n);
                        ary1_.AddElement(new game.DataPack(chara));
                    }
                }
                for (int n = 0; n < ary1_.Size(); n++)
                {
                    game.DataPack pack = (game.DataPack)ary1_.ElementAt(n);
                    data.Character chara = pack.GetChara();
                    // Example: a friend recruit costing 1230 becomes 615 and then 600 after
                    // rounding. The result is then raised to the TYPE_PAWN_SHOP value if it is
                    // below that.
                    int cost = chara.GetMercenaryCost();
                    if (apdat_.CheckFriend(chara.belongTeamId_))
                    {
                        // Friend recruits cost half, rounded down to a multiple of 50. The
                        // TYPE_PAWN_SHOP value below is applied as the minimum price.
                        cost = (cost / 2) / 50 * 50;
                    }
                    cost = AppData.ClampMin(cost, TYPE_PAWN_SHOP);
                    // The final price is stored as the pack option, where later steps read it
                    // back.
                    pack.SetOption(cost);
                }
                // The event receives the number of listed entries, player and NPC together, as a
                // string.
                apdat_.ExecEvent(TYPE_CREATURE_BOOK, JString.ValueOf(ary1_.Size()));

                // The flag is cleared after the list is built, so each fetch is shown only once.
                apdat_.recruitRun_ = false;
                if (tabs_ == null)
                    tabs_ = new int[] { 3, 0, 1, 2 };
            }
            else if (type_ == 19 || type_ == 23 || type_ == 34 || type_ == TYPE_SALE_PLANE_SELECT ||
                type_ == TYPE_BUY_PLANE_SELECT || type_ == TYPE_PAINT_PLANE ||
                type_ == TYPE_COMPOSE_PLANE_SELECT || type_ == TYPE_LOST_PLANE)
            {
                if (type_ == TYPE_BUY_PLANE_SELECT)
                {
                    // For the buy screen list1_ holds positions in the caller's ary1_, not plane
                    // indices.
                    list1_ = new int[ary1_.Size()];
                    for (int n = 0; n < list1_.Length; n++)
                        list1_[n] = n;
                }
                else if (type_ == TYPE_LOST_PLANE)
                {
                    list1_ = new int[ary1_.Size()];
                    for (int n = 0; n < ary1_.Size(); n++)
                    {
                        game.Airplane airplane = (game.Airplane)ary1_.ElementAt(n);
                        // Salvaged planes are encoded as the TYPE_PAWN_SHOP value plus their
                        // salvage index. Owned planes use their plain index. Lookups elsewhere
                        // decode using < and %.
                        list1_[n] = TYPE_PAWN_SHOP + apdat_.salvageAirplanes_.IndexOf(airplane);
                    }
                }
                else
                {
                    if (list1_ == null)
                    {
                        // Type 23 lists the owned planes and preselects chara_'s plane when no
                        // plane was given. This path needs chara_ to be set.
                        if (type_ == 23)
                        {
                            java.util.Vector vec = new java.util.Vector();
                            for (int n = 0; n < apdat_.airplanes_.Size(); n++)
                            {
                                vec.AddElement(new JInteger(n));
                            }
                            list1_ = Util.IntegerVectorToIntAry(vec);
                            if (airplane_ == null)
                            {
                                airplane_ = chara_.plane_;
                            }
                        }
                        else if (type_ == TYPE_COMPOSE_PLANE_SELECT || type_ == TYPE_SALE_PLANE_SELECT ||
                            type_ == 34 || type_ == TYPE_PAINT_PLANE)
                        {
                            // These four types list owned planes only, by their index in
                            // apdat_.airplanes_.
                            java.util.Vector vec = new java.util.Vector();
                            for (int n = 0; n < apdat_.airplanes_.Size(); n++)
                            {
                                vec.AddElement(new JInteger(n));
                            }
                            list1_ = Util.IntegerVectorToIntAry(vec);
                        }
                        else
                        {
                            // The remaining type here is 19. It lists salvaged planes first, then
                            // owned ones. Example: with 2 salvaged and 3 owned planes, list1_
                            // becomes {P+0, P+1, 0, 1, 2}, where P is the TYPE_PAWN_SHOP value.
                            java.util.Vector vec = new java.util.Vector();
                            for (int n = 0; n < apdat_.salvageAirplanes_.Size(); n++)
                            {
                                vec.AddElement(new JInteger(TYPE_PAWN_SHOP + n));
                            }
                            for (int n = 0; n < apdat_.airplanes_.Size(); n++)
                            {
                                vec.AddElement(new JInteger(n));
                            }
                            list1_ = Util.IntegerVectorToIntAry(vec);
                        }
                    }

                    // The preselected plane is found by comparing references. The code decodes
                    // salvage indices with the TYPE_PAWN_SHOP offset.
                    if (airplane_ != null)
                    {
                        for (int n = 0; n < list1_.Length; n++)
                        {
                            // Entries of -1 stand for a "none" choice, so they are skipped before
                            // any index is decoded.
                            if (list1_[n] == -1)
                            {
                                continue;
                            }
                            game.Airplane temp_airplane_ = null;
                            if (list1_[n] < TYPE_PAWN_SHOP)
                            {
                                temp_airplane_ = (game.Airplane)apdat_.airplanes_.ElementAt(list1_[n]);
                            }
                            else
                            {
                                temp_airplane_ = (game.Airplane)apdat_.salvageAirplanes_.ElementAt(list1_[n] % TYPE_PAWN_SHOP);
                            }
                            if (temp_airplane_ == airplane_)
                            {
                                page_ = n;
                                break;
                            }
                        }
                    }
                }
                if (tabs_ == null)
                    tabs_ = new int[] { 0, 1, 2 };

                // Every plane screen gets a fresh 3 by 3 qlist1_ grid with all cells 0.
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { 3, 3 });
                // Type 19 starts with the second cursor at 1. Every other plane screen moves
                // focus_ to 1 instead.
                if (type_ == 19)
                {
                    select2_ = 1;
                }
                else
                {
                    focus_ = 1;
                }
                // The terms event for type 34 runs once, then never again after it has been seen.
                if (type_ == 34 && !apdat_.CheckAlreadyEvent(TYPE_KIYAKU))
                {
                    apdat_.ExecEvent(TYPE_KIYAKU);
                }
                // The sale screen starts the medal dialog event unless arg1_ is 9 or 1.
                if (type_ == TYPE_SALE_PLANE_SELECT && arg1_ != 9 && arg1_ != 1)
                {
                    apdat_.ExecEvent(TYPE_DIALOG_MEDAL);
                }
                // Event 540 runs on every open of the lost-plane screen, with no seen check.
                if (type_ == TYPE_LOST_PLANE)
                {
                    apdat_.ExecEvent(540);
                }
            }
            else if (type_ == 21 || type_ == TYPE_TOWN_SHOP || type_ == TYPE_PLANE_SHOP ||
                type_ == TYPE_WEAPON_SHOP || type_ == 99 || type_ == TYPE_PAWN_SHOP || type_ == TYPE_TOOL_SHOP)
            {
                // Each shop sets its keeper character and its row of event ids. Column 0 is the
                // first-visit event and column 1 the repeat event, and both are read at the end of
                // this branch.
                if (type_ == 21)
                {
                    chara_ = apdat_.characters_[4];
                    list5_ = SHOPEVENTTABLE[4];
                }
                if (type_ == TYPE_TOWN_SHOP)
                {
                    chara_ = apdat_.characters_[town_.chara_];
                    list5_ = SHOPEVENTTABLE[5];
                }
                if (type_ == TYPE_PLANE_SHOP)
                {
                    chara_ = apdat_.characters_[12];
                    list5_ = SHOPEVENTTABLE[0];
                }
                if (type_ == TYPE_WEAPON_SHOP)
                {
                    chara_ = apdat_.characters_[13];
                    list5_ = SHOPEVENTTABLE[1];
                }
                if (type_ == 99)
                {
                    chara_ = apdat_.characters_[25];
                    list5_ = SHOPEVENTTABLE[2];
                }
                if (type_ == TYPE_PAWN_SHOP)
                {
                    // The pawn shop changes the shared SHOPEVENTTABLE row 3 in place. It does not
                    // copy the row, so the edited event ids stay for the owner who opened it last.
                    // Note that chara_ must already be set by the caller for this type.
                    list5_ = SHOPEVENTTABLE[3];
                    if (chara_.id_ == 13)
                    {
                        // Only keepers 13, 25 and 26 change the row. Any other keeper keeps
                        // whatever values the previous pawn-shop visit left there.
                        list5_[1] = 261;
                        list5_[3] = 262;
                    }
                    else if (chara_.id_ == 25)
                    {
                        list5_[1] = 263;
                        list5_[3] = 264;
                    }
                    else if (chara_.id_ == 26)
                    {
                        list5_[1] = 512;
                        list5_[3] = 513;
                    }
                }
                if (type_ == TYPE_TOOL_SHOP)
                {
                    chara_ = apdat_.characters_[26];
                    list5_ = SHOPEVENTTABLE[8];
                }
                java.util.Vector goods = new java.util.Vector();
                // The general shop copies the shared shopGoods_ list. Item packs (type 10) are
                // added by reference, and all other packs are copied.
                if (type_ == 21)
                {
                    for (int n = 0; n < apdat_.shopGoods_.Size(); n++)
                    {
                        game.DataPack pack = (game.DataPack)apdat_.shopGoods_.ElementAt(n);
                        if (pack.type_ == 10)
                        {
                            goods.AddElement(pack);
                        }
                        else
                        {
                            // Non-item goods are wrapped in a new pack with option 1, so the
                            // shared shopGoods_ entries are not modified.
                            goods.AddElement(new game.DataPack(pack).SetOption(1));
                        }
                    }
                }
                else if (type_ == TYPE_TOWN_SHOP)
                {
                    goods = new java.util.Vector();
                    for (int i = 0; i < town_.items_.Length; i++)
                    {
                        int[] arr = town_.items_[i];
                        // max is read before the sales check, and it is used only to compute the
                        // remaining count.
                        int max = town_.GetItemMax(i);
                        if (town_.salesNum_[i] <= 0)
                        {
                            continue;
                        }
                        // A town item is shown when it is unlimited (arr[1] == 1) or when fewer
                        // than arr[5] have been bought. The remaining count is clamped to 0.
                        if (arr[1] == 1 || town_.buyItemNum_[i] < arr[5])
                        {
                            game.DataPack pack = apdat_.UnpackElements(arr[0]);
                            int remain = AppData.ClampMin(max - town_.buyItemNum_[i], 0);
                            // The option holds {remaining, row index in town_.items_}. The row
                            // index lets a purchase be matched back to its town row. Example: max
                            // 5 with 3 bought gives remain 2, and with 7 bought it gives 0.
                            pack.SetOption(new int[] { remain, i });
                            goods.AddElement(pack);
                        }
                    }
                    // This is a stable pass that moves sold-out entries (remain <= 0) after the
                    // entries still in stock, keeping their relative order otherwise.
                    for (int i = 0; i < goods.Size() - 1; i++)
                    {
                        for (int j = goods.Size() - 1; j > i; j--)
                        {
                            game.DataPack pack1 = (game.DataPack)goods.ElementAt(j - 1);
                            game.DataPack pack2 = (game.DataPack)goods.ElementAt(j);
                            if (pack1.opt_[0] <= 0 && pack2.opt_[0] > 0)
                            {
                                Util.ArrayChange(goods, j - 1, j);
                            }
                        }
                    }
                }
                else if (type_ == TYPE_PLANE_SHOP)
                {
                    // The plane shop makes a new Airplane for each data entry marked for sale, and
                    // gives each pack option -1.
                    for (int n = 0; n < apdat_.airplaneData_.Length; n++)
                    {
                        data.AirplaneData adata = apdat_.airplaneData_[n];
                        if (adata != null && adata.shopSale_)
                        {
                            game.Airplane airplane = new game.Airplane(adata);
                            goods.AddElement(new game.DataPack(airplane).SetOption(-1));
                        }
                    }
                    // An empty pack is placed at index 0 as the shop's leading slot. The grouping
                    // below counts it as an empty entry.
                    goods.InsertElementAt(new game.DataPack(), 0);
                }
                else if (type_ == TYPE_WEAPON_SHOP)
                {
                    for (int n = 0; n < apdat_.partsData_.Length; n++)
                    {
                        data.PartsData pdata = apdat_.partsData_[n];
                        // Weapon and part shops share the same filter, and only IsArms splits
                        // them: the weapon shop keeps arms, type 99 keeps everything else.
                        if (pdata != null && pdata.isEnable_ && pdata.shopSale_ && pdata.CheckAcquirePossible() && pdata.IsArms())
                        {
                            goods.AddElement(new game.DataPack(pdata).SetOption(-1));
                        }
                    }
                    goods.InsertElementAt(new game.DataPack(), 0);
                }
                else if (type_ == 99)
                {
                    for (int n = 0; n < apdat_.partsData_.Length; n++)
                    {
                        data.PartsData pdata = apdat_.partsData_[n];
                        if (pdata != null && pdata.isEnable_ && pdata.shopSale_ && pdata.CheckAcquirePossible() && !pdata.IsArms())
                        {
                            goods.AddElement(new game.DataPack(pdata).SetOption(-1));
                        }
                    }
                    goods.InsertElementAt(new game.DataPack(), 0);
                }
                else if (type_ == TYPE_TOOL_SHOP)
                {
                    // The tool shop lists tools that are marked for sale.
                    for (int n = 0; n < apdat_.itemData_.Length; n++)
                    {
                        data.ItemData idata = apdat_.itemData_[n];
                        if (idata != null && idata.shopSale_ && idata.IsTool())
                        {
                            goods.AddElement(new game.DataPack(idata).SetOption(-1));
                        }
                    }
                    goods.InsertElementAt(new game.DataPack(), 0);
                    // The flag value set here is the one the adventure-plan and inventory-select
                    // screens check before they allow out-of-stock shop tools. Those buy-later
                    // choices become available only after this shop has been opened.
                    apdat_.On(1099511627776L);
                }
                else if (type_ == TYPE_PAWN_SHOP)
                {
                    // The pawn shop offers items the player can sell that have stock, with their
                    // stock as the option. Every loose part is offered with option 1.
                    for (int n = 0; n < apdat_.items_.Length; n++)
                    {
                        game.Item item = apdat_.items_[n];
                        if (item != null && item.IsPurchase() && item.GetStock() > 0)
                        {
                            goods.AddElement(new game.DataPack(item).SetOption((int)item.GetStock()));
                        }
                    }
                    for (int n = 0; n < apdat_.parts_.Size(); n++)
                    {
                        game.Parts parts = (game.Parts)apdat_.parts_.ElementAt(n);
                        goods.AddElement(new game.DataPack(parts).SetOption(1));
                    }
                }
                // Every shop except the town shop is sorted by DataSort. The town list keeps its
                // order, so its in-stock-first pass stays in effect.
                if (type_ != TYPE_TOWN_SHOP)
                {
                    DataSort(goods);
                }
                // Tab 0 is always the full goods list with id -1. Category tabs are appended after
                // it, so aryList_[n] always pairs with tab id list1_[n].
                java.util.Vector tabLists = new java.util.Vector();
                java.util.Vector tabIds = new java.util.Vector();
                tabIds.AddElement(new JInteger(-1));
                tabLists.AddElement(goods);
                if (type_ != TYPE_TOWN_SHOP)
                {
                    // Tab ids are built as kind*1000 + category, with kind 0 for items, 1 for
                    // parts and 2 for planes. For example, a parts tab of category 7 gets id 1007.
                    for (int kind = 0; kind < 3; kind++)
                    {
                        // Each kind is tried against categories 0 to 29. Items match pack types 10
                        // and 1, parts match types 0 and 4, and planes match types 2 and 5 against
                        // their plane type.
                        for (int categoryMax = 30, category = 0; category < categoryMax; category++)
                        {
                            java.util.Vector v = new java.util.Vector();
                            bool hasEmpty = false;
                            for (int n = 0; n < goods.Size(); n++)
                            {
                                game.DataPack pack = (game.DataPack)goods.ElementAt(n);
                                if (pack.type_ == -1)
                                {
                                    hasEmpty = true;
                                    v.AddElement(pack);
                                }
                                else if (kind == 0)
                                {
                                    if (pack.type_ == 10 && pack.GetItemData(true).category_ == category)
                                        v.AddElement(pack);
                                    if (pack.type_ == 1 && pack.GetItemData(true).category_ == category)
                                        v.AddElement(pack);
                                }
                                else if (kind == 1)
                                {
                                    if (pack.type_ == 0 && pack.GetPartsData(true).category_ == category)
                                        v.AddElement(pack);
                                    if (pack.type_ == 4 && pack.GetPartsData(true).category_ == category)
                                        v.AddElement(pack);
                                }
                                else if (kind == 2)
                                {
                                    if (pack.type_ == 2 && pack.GetPlaneData(true).type_ == category)
                                        v.AddElement(pack);
                                    if (pack.type_ == 5 && pack.GetPlaneData(true).type_ == category)
                                        v.AddElement(pack);
                                }
                            }
                            // Every tab holds the empty leading pack, so a tab is kept only when
                            // it has at least one real entry.
                            int minCount = 1;
                            // Example: a plane-shop tab holding the empty pack and 2 planes has
                            // size 3 and is kept. One holding only the empty pack has size 1 and
                            // is dropped. The pawn shop has no empty pack, so one match is enough
                            // there.
                            if (hasEmpty)
                                minCount = 2;
                            if (v.Size() >= minCount)
                            {
                                tabIds.AddElement(new JInteger(kind * 1000 + category));
                                tabLists.AddElement(v);
                            }
                        }
                    }
                }
                // When exactly one category tab exists it duplicates the "all" tab, so it is
                // removed.
                if (tabIds.Size() == 2)
                {
                    tabIds.RemoveElementAt(1);
                    tabLists.RemoveElementAt(1);
                }
                aryList_ = new java.util.Vector[tabLists.Size()];
                list1_ = Util.IntegerVectorToIntAry(tabIds);
                for (int n = 0; n < aryList_.Length; n++)
                {
                    aryList_[n] = (java.util.Vector)tabLists.ElementAt(n);
                }
                if (type_ == TYPE_TOWN_SHOP)
                {
                    // Opening the town shop clears that town's arrival notice.
                    town_.arrivalNoticeMsg_ = false;
                }
                // The shop's first-visit event plays once. After that, the repeat event
                // (list5_[1]) plays on every visit, if it is set.
                if (list5_[0] != -1 && !apdat_.CheckAlreadyEvent(list5_[0]))
                {
                    apdat_.ExecEvent(list5_[0]);
                }
                else if (list5_[1] != -1)
                {
                    apdat_.ExecEvent(list5_[1]);
                }
            }
            else if (type_ == TYPE_MEDAL_SHOP || type_ == TYPE_MEDAL_SHOP2)
            {
                if (type_ == TYPE_MEDAL_SHOP2)
                {
                    // This changes a shared display constant. The code never resets it when the
                    // other medal shop opens.
                    SHOW_MEDALSHOP_H = 4;
                    // The second medal shop uses keeper 31 and event row 7, and the first uses
                    // keeper 9 and row 6.
                    chara_ = apdat_.characters_[31];
                    list5_ = SHOPEVENTTABLE[7];
                }
                else
                {
                    chara_ = apdat_.characters_[9];
                    list5_ = SHOPEVENTTABLE[6];
                }
                // The billing code is told which keeper is open by setting its static SHOP_OWNER
                // to this keeper's id.
                system.billing.MyBilling.SHOP_OWNER = chara_.id_;
                System.Collections.Generic.List<game.DataPack[]> groups = new System.Collections.Generic.List<game.DataPack[]>();
                // Medal items are split into groups 0 to 5. Each group becomes one aryList_ entry,
                // even when it is empty.
                for (int group = 0; group <= 5; group++)
                {
                    System.Collections.Generic.List<game.DataPack> packs = new System.Collections.Generic.List<game.DataPack>();
                    foreach (data.ItemData shopItem in apdat_.itemDataTable_[9])
                    {
                        if (shopItem.medalshopGroup_ == group && shopItem.IsExhibitMedalshop())
                        {
                            game.DataPack pack = new game.DataPack(shopItem);
                            int remain = -1;
                            // A remaining value of -1 marks an item with no purchase limit.
                            // Otherwise it is the limit minus the number bought, for example 3 - 1
                            // = 2.
                            if (shopItem.medalshopMax_ != -1)
                            {
                                remain = shopItem.medalshopMax_ - shopItem.buyNum_;
                            }
                            pack.SetOption(remain);
                            // When an hour (3,600,000 ms) or more has passed since the last
                            // purchase, the medal cost and the run of consecutive buys reset,
                            // unless the price rise is permanent.
                            if (AppData.GetTimeMillis() - shopItem.lastBuyTime_ >= 3600000L && !shopItem.medalshopRaisePermanence_)
                            {
                                // The reset writes to the shared item data, not to the new pack,
                                // so it stays in effect after the screen closes.
                                shopItem.medalCost_ = shopItem.medalshopBaseCost_;
                                shopItem.buyContinues_ = 0;
                            }
                            packs.Add(pack);
                        }
                    }
                    for (int n = 0; n < packs.Count - 1; n++)
                    {
                        for (int i = packs.Count - 1; i > n; i--)
                        {
                            int sort1 = packs[i - 1].GetItemData().sort_;
                            int sort2 = packs[i].GetItemData().sort_;
                            // Outside group 0, items flagged new get 1000 subtracted from their
                            // sort key, so they sort to the front.
                            if (group != 0)
                            {
                                if (packs[i - 1].GetItemData().new_)
                                    sort1 -= 1000;
                                if (packs[i].GetItemData().new_)
                                    sort2 -= 1000;
                            }
                            // Example in group 2: a new item with sort 5 gets key -995 and moves
                            // ahead of an older item with sort 3. In group 0 both keep their plain
                            // keys.
                            if (sort1 > sort2)
                            {
                                Util.ArrayChange((System.Collections.IList)packs, i - 1, i);
                            }
                        }
                    }
                    groups.Add(packs.ToArray());
                }
                aryList_ = new java.util.Vector[groups.Count];
                for (int n = 0; n < groups.Count; n++)
                {
                    aryList_[n] = new java.util.Vector();
                    for (int i = 0; i < groups[n].Length; i++)
                    {
                        aryList_[n].Add(groups[n][i]);
                    }
                }
                bool hasSpecialCreature = false;
                // The special-creature test runs only when form 0 is the battle form (id 4). It
                // checks every unit of battle group 1 for a creature with flag 256.
                if (formMan_.GetForm(0).GetId() == 4)
                {
                    BattleForm battle = (BattleForm)formMan_.GetForm(0);
                    for (int n = 0; n < battle.groups_[1].unitList_.Size(); n++)
                    {
                        game.field.FieldUnit unit = (game.field.FieldUnit)battle.groups_[1].unitList_.ElementAt(n);
                        if (unit.fighter_.creature_ != null && unit.fighter_.creature_.Check(256))
                        {
                            hasSpecialCreature = true;
                        }
                    }
                }
                // Priority runs first-visit event, then the special-creature event during battle,
                // then the repeat event only when arg1_ == 0.
                if (list5_[0] != -1 && !apdat_.CheckAlreadyEvent(list5_[0]))
                {
                    apdat_.ExecEvent(list5_[0]);
                }
                else if (hasSpecialCreature)
                {
                    apdat_.ExecEvent(549);
                }
                else if (list5_[1] != -1 && arg1_ == 0)
                {
                    apdat_.ExecEvent(list5_[1]);
                }
            }
            else if (type_ == 22 || type_ == TYPE_NEW_AIRPLANE)
            {
                resEvents_ = new ResourceManager[7];
                // Event 3 is loaded for this presentation. The new-airplane type also builds a
                // fresh plane from data_'s plane data for display.
                eventIds_ = new int[] { 3 };
                SetEvent(0);
                if (type_ == TYPE_NEW_AIRPLANE)
                {
                    airplane_ = new game.Airplane();
                    airplane_.Init(data_.GetPlaneData());
                }

                jingle_ = 4;
            }
            else if (type_ == TYPE_REPAIR_FINISH)
            {
                resEvents_ = new ResourceManager[7];
                eventIds_ = new int[] { 3 };
                SetEvent(0);
                // value1_ starts from the repaired plane's current durability.
                value1_ = airplane_.durability_;
            }
            else if (type_ == 24 || type_ == 25)
            {
                // Each row holds {parts fitted, maximum allowed} for one part category, read from
                // airplane_.
                equipPartsCategories_ = JTool.MakeArray<int[][]>(new int[] { apdat_.partsCategoryData_.Length, 2 });
                for (int n = 0; n < equipPartsCategories_.Length; n++)
                {
                    equipPartsCategories_[n][0] = airplane_.GetPartsNum(n);
                    equipPartsCategories_[n][1] = airplane_.GetPartsMax(n);
                }
                // The part being replaced is not counted against its own category, so it can still
                // be swapped.
                if (parts_ != null)
                    equipPartsCategories_[parts_.GetCategoryId()][0]--;
                java.util.Vector vec = new java.util.Vector();
                // The selected part is placed first in the candidate list, so the cursor can be
                // put on it later.
                if (parts_ != null)//選択部品を入れておく カーソル位置用
                    vec.AddElement(parts_);
                // remain and used are the plane's totals for specs 8 and 9. The use limit of each
                // candidate part is derived from them.
                int remain = airplane_.GetSpeck(8);
                int used = airplane_.GetSpeck(9, true);
                if (parts_ != null)
                {
                    // The selected part's spec values are removed from the plane's remaining and
                    // used totals before use limits are computed.
                    remain -= parts_.GetSpeck(1);
                    used -= parts_.GetSpeck(0) * parts_.GetUseMax();
                }
                for (int n = 0; n < apdat_.parts_.Size(); n++)
                {
                    game.Parts parts = (game.Parts)apdat_.parts_.ElementAt(n);
                    // Type 24 lists non-weapon parts and type 25 lists weapon parts from the loose
                    // inventory.
                    if (type_ == 24 && parts.IsArms())
                        continue;
                    if (type_ == 25 && !parts.IsArms())
                        continue;
                    vec.AddElement(parts);
                }
                for (int n = 0; n < vec.Size(); n++)
                {
                    game.Parts parts = (game.Parts)vec.ElementAt(n);
                    // The part being replaced keeps its own use limit, and only the other
                    // candidates get a new one.
                    if (parts == parts_)
                        continue;
                    // The use limit is free capacity divided by the per-use spec, with a minimum
                    // of 1. The spec (GetSpeck(0)) must not be 0, or the division throws.
                    int useMax = AppData.ClampMin((remain - used) / parts.GetSpeck(0), 1);
                    // Example: remain 100, used 40 and a per-use spec of 20 give 3. With remain 10
                    // the result is -30 / 20 = -1, which is raised to 1.
                    parts.SetUseMax(useMax);
                }
                java.util.Vector rows = new java.util.Vector();
                for (int n = 0; n < vec.Size(); n++)
                {
                    rows.AddElement(new object[] { vec.ElementAt(n) });
                }
                // GetPartsTable gets the one-element rows and whether a replacement is being made.
                // The code then reads each result row as {category id, vector of packs}.
                ary1_ = GetPartsTable(rows, !(parts_ == null));
                tabs_ = new int[] { 0, 1, 2 };
                // Tab, page and cursor start at 0. They move only when a part is being replaced.
                tab_ = 0;
                page_ = 0;
                if (parts_ != null)
                {
                    // For non-weapon parts the page moves to the row of the replaced part's
                    // category. For weapons it stays on row 0.
                    if (type_ == 24)
                    {
                        int categoryId = parts_.GetCategoryId();
                        for (int n = 0; n < ary1_.Size(); n++)
                        {
                            object[] row = (object[])ary1_.ElementAt(n);
                            if (((JInteger)row[0]).IntValue() == categoryId)
                            {
                                page_ = n;
                                break;
                            }
                        }
                    }
                    // This assumes row page_ exists. A parts table with no rows would throw here.
                    java.util.Vector packs = (java.util.Vector)((object[])ary1_.ElementAt(page_))[1];
                    for (int n = 0; n < packs.Size(); n++)
                    {
                        game.DataPack pack = (game.DataPack)packs.ElementAt(n);
                        if (pack != null && pack.GetParts() == parts_)
                        {
                            select_ = n;
                            // The scroll position is recalculated after the cursor moves onto the
                            // replaced part.
                            ScrollUpdatePartstable();
                            break;
                        }
                    }
                }
            }
            else if (type_ == 26 || type_ == TYPE_BELL_FIELD)
            {
                int[][] research_hosts = new int[2][];
                // Pass 0 collects areas of type 0 and pass 1 collects type 1, skipping null areas
                // and areas in state 0. The bell field keeps only type 0, so its second list stays
                // empty.
                for (int n = 0; n < 2; n++)//2つのカテゴリをまわす
                {
                    java.util.Vector vec = new java.util.Vector();

                    for (int i = 0; i < apdat_.areaData_.Length; i++)
                    {
                        data.AreaData adata = apdat_.areaData_[i];
                        if (adata == null || adata.state_ == 0)
                        {
                            continue;
                        }
                        if (type_ == TYPE_BELL_FIELD && adata.type_ != 0)
                        {
                            continue;
                        }
                        if (adata.type_ == n)
                        {
                            vec.AddElement(new JInteger(adata.id_));
                        }
                    }
                    int[] ids = Util.IntegerVectorToIntAry(vec);
                    for (int i = 0; i < ids.Length - 1; i++)
                    {
                        for (int j = ids.Length - 1; j > i; j--)
                        {
                            // Areas are sorted by number_. The type-1 list is then output before
                            // type 0, because the loop below runs in reverse.
                            if (apdat_.areaData_[ids[j - 1]].number_ > apdat_.areaData_[ids[j]].number_)
                            {
                                Util.ArrayChange(ids, j - 1, j);
                            }
                        }
                    }
                    research_hosts[n] = ids;
                }
                java.util.Vector tmp = new java.util.Vector();
                for (int n = research_hosts.Length - 1; n >= 0; n--)
                {
                    for (int i = 0; i < research_hosts[n].Length; i++)
                    {
                        tmp.AddElement(new JInteger(research_hosts[n][i]));
                    }
                }
                // The result is a single row that holds every area id.
                qlist1_ = new int[1][];
                qlist1_[0] = Util.IntegerVectorToIntAry(tmp);
                if (type_ == TYPE_BELL_FIELD)
                {
                    // The bell field plays event 327 on the first visit and 328 on every later
                    // one.
                    if (!apdat_.CheckAlreadyEvent(327))
                    {
                        apdat_.ExecEvent(327);
                    }
                    else
                    {
                        apdat_.ExecEvent(328);
                    }
                }
            }
            else if (type_ == 27 || type_ == TYPE_BELL_STAGE || type_ == TYPE_CHALLENGE_AREA)
            {
                java.util.Vector vec = new java.util.Vector();
                System.Collections.Generic.List<int> stages = new System.Collections.Generic.List<int>();

                if (type_ == TYPE_CHALLENGE_AREA)
                {
                    // The selected challenge card number is read from save value TYPE_CARD_SELECT.
                    int card_select = (int)(apdat_.save_.ints[TYPE_CARD_SELECT]);
                    // This checks the current challenge stage and the one before it. When the
                    // stage index is past the end, the stage is generated. When the current stage
                    // is new, mode 1 and the jingle start the new-stage presentation.
                    for (int i = card_select - 1; i <= card_select; i++)
                    {
                        if (i < 0)
                        {
                            continue;
                        }
                        if (i >= area_.stages_.Length)
                        {
                            apdat_.challengeArea_.MakeChallengeStage(i);
                            if (i == card_select)
                            {
                                // When a new stage is generated for the current card, qlist1_ is
                                // cleared and mode_ 1 is set, so the screen opens in its new-stage
                                // state.
                                qlist1_ = null;
                                mode_ = 1;
                                apdat_.PlayJingle(50, 5);
                            }
                        }
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        // Only the last two stages of the challenge area are shown. Stages with
                        // state 3 are skipped.
                        int id = area_.stages_.Length - 2 + i;
                        if (id < 0)
                        {
                            continue;
                        }
                        data.StageData stage = apdat_.stageData_[area_.stages_[id]];
                        if (stage.state_ != 3)
                        {
                            vec.AddElement(new JInteger(stage.id_));
                            stages.Add(id);
                        }
                    }
                }
                else
                {
                    // The normal stage list shows every stage of the area whose state is not 0, in
                    // area order.
                    for (int i = 0; i < area_.stages_.Length; i++)
                    {
                        data.StageData stage = apdat_.stageData_[area_.stages_[i]];
                        if (stage.state_ == 0)
                        {
                            continue;
                        }
                        vec.AddElement(new JInteger(stage.id_));
                        stages.Add(i);
                    }
                }
                // list1_ holds stage ids, and list2_ holds the matching positions in area_.stages_
                // for the same entries.
                list1_ = Util.IntegerVectorToIntAry(vec);
                list2_ = stages.ToArray();

                // Every listed stage updates its map before its mini map is built, so the mini
                // maps reflect the current map.
                for (int i = 0; i < list1_.Length; i++)
                {
                    apdat_.stageData_[list1_[i]].UpdateMap();
                }
                clist1_ = new int[list1_.Length][][];
                for (int i = 0; i < list1_.Length; i++)
                {
                    data.StageData stageData = apdat_.stageData_[list1_[i]];
                    clist1_[i] = MakeMiniMap(stageData);
                }
                // When arg1_ is 0, the page opens on the newest stage. On the bell screen it then
                // moves back one page when that stage's state is not 2.
                if (arg1_ == 0)
                {
                    page_ = list1_.Length - 1;
                }
                if (type_ == TYPE_BELL_STAGE && page_ > 0 && apdat_.stageData_[list1_[page_]].state_ != 2)
                    page_--;
                if (type_ == 27 || type_ == TYPE_CHALLENGE_AREA)
                {
                    // Returning to the same area restores the page on the stage stored in save
                    // value TYPE_ACQUIRE_DECORATION. This runs only when save value TYPE_RATING_UP
                    // holds this area's id.
                    if ((int)apdat_.save_.ints[TYPE_RATING_UP] == area_.id_)
                    {
                        for (int i = 0; i < list1_.Length; i++)
                        {
                            if (list1_[i] == (int)apdat_.save_.ints[TYPE_ACQUIRE_DECORATION])
                            {
                                page_ = i;
                                break;
                            }
                        }
                    }
                }
                // In a challenge repaint, the page moves to the current challenge stage instead.
                if (type_ == TYPE_CHALLENGE_AREA && (int)apdat_.save_.ints[TYPE_CARD_REPAINT] == 1)
                {
                    for (int i = 0; i < list1_.Length; i++)
                    {
                        if (list1_[i] == apdat_.challengeStage_)
                        {
                            page_ = i;
                            break;
                        }
                    }
                }
                if (type_ == TYPE_CHALLENGE_AREA)
                {
                    clist2_ = new int[list1_.Length][][];
                    list3_ = new int[list1_.Length];
                    for (int i = 0; i < list1_.Length; i++)
                    {
                        data.StageData stageData = apdat_.stageData_[list1_[i]];
                        System.Collections.Generic.List<int[]> points = new System.Collections.Generic.List<int[]>();
                        // The outer loop runs over columns, so points are collected column by
                        // column, top to bottom inside each column.
                        for (int x = 0; x < stageData.mapchips_[0].Length; x++)
                        {
                            for (int y = 0; y < stageData.mapchips_.Length; y++)
                            {
                                int[] chip = stageData.mapchips_[y][x];
                                data.MapEventData edata = null;
                                // Chip values at or above the TYPE_PAWN_SHOP value refer to map
                                // events at chip - offset. Chip 3 is recorded as the start point,
                                // with id -1.
                                if (chip[2] >= TYPE_PAWN_SHOP)
                                {
                                    edata = apdat_.mapEventData_[chip[2] - TYPE_PAWN_SHOP];
                                }
                                if (chip[2] == 3)
                                {
                                    points.Add(new int[] { -1, x, y });
                                }
                                else if (edata != null && edata.type_ == 4 && edata.state_ == 2)
                                {
                                    points.Add(new int[] { edata.id_, x, y });
                                }
                            }
                        }
                        clist2_[i] = points.ToArray();
                        // The point selection defaults to the last point on each stage.
                        list3_[i] = clist2_[i].Length - 1;
                    }
                    // In a repaint, the point cursor on the current page moves to the point whose
                    // id equals challengeStart_.
                    if ((int)apdat_.save_.ints[TYPE_CARD_REPAINT] == 1)
                    {
                        for (int i = 0; i < clist2_[page_].Length; i++)
                        {
                            if (clist2_[page_][i][0] == apdat_.challengeStart_)
                            {
                                list3_[page_] = i;
                                break;
                            }
                        }
                    }
                    else if ((int)apdat_.save_.ints[TYPE_RATING_UP] == area_.id_)
                    {
                        for (int i = 0; i < list1_.Length; i++)
                        {
                            if (list1_[i] == (int)apdat_.save_.ints[TYPE_ACQUIRE_DECORATION])
                            {
                                int lastPoint2 = -1;
                                // The last point whose id matches save value TYPE_BELL_FIELD wins,
                                // because the loop does not stop at the first match.
                                for (int j = 0; j < clist2_[i].Length; j++)
                                {
                                    if (clist2_[i][j][0] == (int)apdat_.save_.ints[TYPE_BELL_FIELD])
                                    {
                                        lastPoint2 = j;
                                    }
                                }
                                if (lastPoint2 != -1)
                                {
                                    list3_[i] = lastPoint2;
                                }
                                break;
                            }
                        }
                    }

                }
                // The stage screens draw through an offscreen buffer that is given the dynamic,
                // static and layout callbacks.
                offscreen_ = Offscreen.CreateOffscreen(DynamicRender, StaticRender, GetLayoutMethod, 0);
            }
            else if (type_ == 28 || type_ == 29 || type_ == TYPE_SALEPLANE_LIST)
            {
                if (list1_ == null)
                {
                    java.util.Vector vec = new java.util.Vector();
                    if (type_ == 28)
                    {
                        // Type 28 lists salvaged planes first, as the TYPE_PAWN_SHOP value plus
                        // their index, then all owned planes. Types 29 and the sale list show
                        // owned planes only.
                        for (int n = 0; n < apdat_.salvageAirplanes_.Size(); n++)
                        {
                            vec.AddElement(new JInteger(TYPE_PAWN_SHOP + n));
                        }
                    }
                    for (int n = 0; n < apdat_.airplanes_.Size(); n++)
                    {
                        vec.AddElement(new JInteger(n));
                    }
                    if (type_ == 29 && airplane_ != null)
                    {
                        // The leading -1 entry is the "none" choice, offered only when a plane is
                        // already selected.
                        vec.InsertElementAt(new JInteger(-1), 0);
                    }
                    list1_ = Util.IntegerVectorToIntAry(vec);
                }
                if (airplane_ != null)
                {
                    for (int n = 0; n < list1_.Length; n++)
                    {
                        int id = list1_[n];
                        if (id == -1)
                        {
                            continue;
                        }
                        if (id < TYPE_PAWN_SHOP && apdat_.airplanes_.ElementAt(id) == airplane_ ||
                            id >= TYPE_PAWN_SHOP && apdat_.salvageAirplanes_.ElementAt(id % TYPE_PAWN_SHOP) == airplane_)
                        {
                            select_ = n;
                            // After the cursor lands on the given plane, the scroll is updated for
                            // the list length with 6 as the second argument.
                            ScrollUpdate(list1_.Length, 6);
                            break;
                        }
                    }
                }
                if (type_ == TYPE_SALEPLANE_LIST)
                {
                    // The sale list adds tab 6 in front of the usual tab order and starts the
                    // medal dialog event.
                    tabs_ = new int[] { 6, 0, 1, 3, 4, 2, 5 };
                    apdat_.ExecEvent(TYPE_DIALOG_MEDAL);
                }
                else
                    tabs_ = new int[] { 0, 1, 3, 4, 2, 5 };
            }
            else if (type_ == 30)
            {
                // MakeQuestList fills aryList_, and aryList_[0] is read below to choose the
                // opening page.
                MakeQuestList();
                if (!apdat_.CheckAlreadyEvent(TYPE_ADV_SPECIAL_BONUS))
                {
                    apdat_.ExecEvent(TYPE_ADV_SPECIAL_BONUS);
                }
                else if (!apdat_.CheckAlreadyEvent(TYPE_NEW_TRAINING))
                {
                    // The training event runs only after the bonus event has been seen, and only
                    // when at least one quest has state 1. Its parameter is that count.
                    int count = 0;
                    for (int n = 0; n < apdat_.questList_.Size(); n++)
                    {
                        game.Quest quest = (game.Quest)apdat_.questList_.ElementAt(n);
                        if (quest != null && quest.state_ == 1)
                            count++;
                    }
                    if (count > 0)
                        apdat_.ExecEvent(TYPE_NEW_TRAINING, JString.ValueOf(count));
                }
                // The screen opens on page 1, but switches to page 0 when any quest on page 0 can
                // be cleared.
                page_ = 1;
                for (int n = 0; n < aryList_[0].Size(); n++)
                {
                    game.Quest quest = (game.Quest)aryList_[0].ElementAt(n);
                    if (quest.CheckClear())
                    {
                        page_ = 0;
                        break;
                    }
                }
            }
            else if (type_ == 31)
            {
            }
            else if (type_ == 35)
            {
                if (!apdat_.CheckAlreadyEvent(479))
                {
                    // The first visit runs event 479 with the plane name. Later visits run the
                    // TYPE_GIFT event with the same name.
                    apdat_.ExecEvent(479, airplane_.GetName());
                }
                else
                {
                    apdat_.ExecEvent(TYPE_GIFT, airplane_.GetName());
                }
                // imgTmp_ covers the whole game area in ARGB format and receives the plane view
                // drawn on the next update.
                imgTmp_ = Image.CreateImage(view_.GetGameWidth(), view_.GetGameHeight(), Image.Format.kARGB8888, Image.Filter.kAll);
                // The plane preview is drawn on the update loop, not inline, so imgTmp_ is filled
                // after Init returns.
                IApplication.GetCurrentApp().RunOnUpdate(
                    delegate
                    {
                        Offscreen.Render(imgTmp_, (g2, o) =>
                        {
                            DrawAirplaneView(g2, 0, 0, imgTmp_.GetWidth(), imgTmp_.GetHeight(),
                                imgTmp_.GetHeight() - 25, airplane_, TYPE_PAWN_SHOP);
                            return true;
                        });
                    }
                );
                // value1_ starts at 1 for this screen.
                value1_ = 1;
            }
            else if (type_ == 36)
            {
            }
            else if (type_ == 37 || type_ == TYPE_COMPOSE_PARTS_SELECT)
            {
                // Each candidate row is {part, owning plane}. Loose parts have a null owner, and
                // fitted parts carry their plane. Only reinforceable parts are collected.
                ary1_ = new java.util.Vector();
                java.util.Vector ary = new java.util.Vector();
                for (int n = 0; n < apdat_.parts_.Size(); n++)
                {
                    game.Parts parts = (game.Parts)apdat_.parts_.ElementAt(n);
                    if (parts.IsReinforce())
                        ary.AddElement(new object[] { parts, null });
                }
                for (int n = 0; n < apdat_.airplanes_.Size(); n++)
                {
                    game.Airplane airplane = (game.Airplane)apdat_.airplanes_.ElementAt(n);
                    for (int i = 0; i < airplane.parts_.Length; i++)
                        for (int j = 0; j < airplane.parts_[i].Length; j++)
                        {
                            game.Parts parts = airplane.parts_[i][j];
                            if (parts == null || !parts.IsReinforce())
                                continue;
                            ary.AddElement(new object[] { parts, airplane });
                        }
                }
                ary1_ = GetPartsTable(ary, false);
                // Type 37 shows its tabs in the order 2, 1, 0, and the compose selection uses 0,
                // 1, 2.
                if (type_ == 37)
                    tabs_ = new int[] { 2, 1, 0 };
                else
                    tabs_ = new int[] { 0, 1, 2 };

                tab_ = 0;
                if (ary1_.Size() > 0)
                {
                    object[] parts = (object[])ary1_.FirstElement();
                    java.util.Vector vec = (java.util.Vector)parts[1];
                    // When the first row has more than one entry and its first entry belongs to a
                    // plane, the cursor starts at entry 1.
                    if (vec.Size() > 1)
                    {
                        game.DataPack pack = (game.DataPack)vec.FirstElement();
                        game.Airplane airplane = pack.GetPlane();
                        if (airplane != null)
                        {
                            select_ = 1;
                        }
                    }
                }

                // Type 37 plays the TYPE_MEDAL_SHOP2 event once, on its first open.
                if (type_ == 37 && !apdat_.CheckAlreadyEvent(TYPE_MEDAL_SHOP2))
                {
                    apdat_.ExecEvent(TYPE_MEDAL_SHOP2);
                }
            }
            else if (type_ == 38)
            {
                // This is ceiling division into rows of 5, with at least 1 row. For example, 11
                // ids give 3 rows, and the unused cells hold -1.
                int rowNum = AppData.ClampMin((list1_.Length + 5 - 1) / 5, 1);
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { rowNum, 5 });
                Util.ArrayInit(qlist1_, -1);
                for (int n = 0; n < list1_.Length; n++)
                {
                    qlist1_[n / 5][n % 5] = list1_[n];
                    // Example: if item_ is found at n = 7, the cursor opens on page 1, column 2.
                    if (item_ != null && list1_[n] == item_.id_)
                    {//カーソル位置
                        page_ = n / 5;
                        select_ = n % 5;
                    }
                }
            }
            else if (type_ == 39)
            {
                // value1_ is save value 15 and value2_ is the current medal count. Both are shown
                // on the reinforce screen.
                value1_ = (int)apdat_.save_.ints[15];
                value2_ = apdat_.GetMedal();
                int slotNum = parts_.GetSpeck(11);
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { slotNum, 3 });
                for (int n = 0; n < qlist1_.Length; n++)
                {
                    int[] arr = qlist1_[n];
                    // Each slot row is {item index, filled, spare}. Filled is 1 when the slot's
                    // current item matches an inventory index, and 0 when GetItemIndex returns -1.
                    arr[0] = apdat_.GetItemIndex(parts_.reinforceSlot_[n].itemId_,
                        parts_.reinforceSlot_[n].quality_);
                    arr[1] = 0;
                    if (arr[0] != -1)
                        arr[1] = 1;
                }
                // list1_ holds the stock of every inventory index, with 0 for empty entries, so
                // the screen can track stock while slots are edited.
                list1_ = new int[apdat_.items_.Length];
                for (int n = 0; n < apdat_.items_.Length; n++)
                {
                    list1_[n] = apdat_.items_[n] == null ? 0 : (int)apdat_.items_[n].GetStock();
                }
                ary1_ = new java.util.Vector();
                ary2_ = new java.util.Vector();
                // The first reinforce of a part with more than one slot runs event 316 with
                // "name\tslots". Any other open runs the TYPE_DECORATION_LIST event with the part
                // name.
                if (!apdat_.CheckAlreadyEvent(316) && slotNum > 1)
                {
                    apdat_.ExecEvent(316, parts_.GetName() + "\t" + slotNum);

                }
                else
                {
                    apdat_.ExecEvent(TYPE_DECORATION_LIST, parts_.GetName());
                }
            }
            else if (type_ == 40)
            {
                // This event runs once, with the item name, on the first open only.
                if (!apdat_.CheckAlreadyEvent(TYPE_DECORATION_INFO))
                {
                    apdat_.ExecEvent(TYPE_DECORATION_INFO, item_.GetName());
                }
            }
            else if (type_ == 41)
            {
                // The reinforce result screen works on the labo task of floor_ and on the part
                // that task targets.
                game.room.LaboTask task = floor_.laboTask_;
                parts_ = task.target_.GetParts();
                game.Parts.ReinforceSlot[] slots = parts_.reinforceSlot_;
                int max_count = parts_.GetSpeck(11);
                java.util.Vector rm_items = new java.util.Vector();
                java.util.Vector add_items = new java.util.Vector();
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { max_count, 10 });
                for (int n = 0; n < max_count; n++)
                {
                    // Column 0 is the queued material item, 1 is the current slot item, and 2
                    // marks slots that change. A slot changes when its material is to be removed,
                    // or when an existing item is being replaced.
                    qlist1_[n][0] = task.materialSlot_[n][0];
                    qlist1_[n][1] = apdat_.GetItemIndex(slots[n].itemId_,
                        slots[n].quality_);
                    qlist1_[n][2] = 0;
                    // A material entry whose second value is -1 marks that slot for removal.
                    if (task.materialSlot_[n][1] == -1)
                    {
                        rm_items.AddElement(new JInteger(n));
                        qlist1_[n][2] = 1;
                    }
                    if (slots[n].itemId_ != -1)
                    {
                        if (task.materialSlot_[n][0] == -1 || task.materialSlot_[n][1] == -1)
                        {
                            add_items.AddElement(new JInteger(n));
                            qlist1_[n][2] = 1;
                        }
                    }
                }
                // The slots are set to the queued materials before the specs are read. The copies
                // in qlist1_ keep the previous items.
                for (int n = 0; n < qlist1_.Length; n++)
                {
                    if (qlist1_[n][0] == -1)
                    {
                        slots[n].itemId_ = -1;
                        slots[n].quality_ = 0;
                    }
                    else
                    {
                        game.Item item = apdat_.items_[qlist1_[n][0]];
                        slots[n].itemId_ = item.GetItemId();
                        slots[n].quality_ = item.GetQuality();
                    }
                }

                // The slot data now holds the queued materials, so the spec table built next shows
                // the part after reinforcement.
                parts_.UpdateRainforseSlots();
                // Each of the 18 spec rows starts with the same value in columns 0, 1 and 2.
                qlist2_ = JTool.MakeArray<int[][]>(new int[] { 18, 10 });//パーツ特性
                for (int n = 0; n < qlist2_.Length; n++)
                    qlist2_[n][2] = qlist2_[n][1] = qlist2_[n][0] = parts_.GetSpeck(n);
                aryList_ = new java.util.Vector[max_count];
                for (int n = 0; n < aryList_.Length; n++)
                {
                    game.Parts.ReinforceSlot slot = slots[n];
                    aryList_[n] = new java.util.Vector();
                    // Each slot vector holds three elements: the reinforce table (element 0,
                    // replaced with a copy just below), a null element and a ten-value array.
                    aryList_[n].AddElement(new int[0][]);
                    aryList_[n].AddElement(null);
                    aryList_[n].AddElement(new int[10]);
                    int[][] arr = parts_.GetReinforce(slot.type_,
                        slot.itemId_ == -1 ? null : apdat_.itemData_[slot.itemId_], slot.quality_, slot.bonus_);
                    aryList_[n].SetElementAt(Util.ArrayCopy(arr), 0);
                }
                ary1_ = new java.util.Vector();
                list1_ = new int[10];
                task_ = new java.util.Vector();
                if (rm_items.Size() > 0)
                {
                    // The task steps are: remove every cleared slot in one step, then add each
                    // changed slot, then finish with {2, 0}. The ids in this order are read by
                    // code that consumes task_.
                    task_.AddElement(new int[] { 0, 0, ((JInteger)rm_items.LastElement()).IntValue() });
                    int[] items = new int[2 + rm_items.Size()];
                    items[0] = TYPE_PAWN_SHOP;
                    items[1] = 0;
                    for (int n = 0; n < rm_items.Size(); n++)
                        items[2 + n] = ((JInteger)rm_items.ElementAt(n)).IntValue();
                    task_.AddElement(items);
                    task_.AddElement(new int[] { 1, 0 });
                }
                if (add_items.Size() > 0)
                {
                    for (int n = 0; n < add_items.Size(); n++)
                    {
                        int slotIndex = ((JInteger)add_items.ElementAt(n)).IntValue();
                        task_.AddElement(new int[] { 0, 0, slotIndex });
                        task_.AddElement(new int[] { TYPE_FLOOR_EDIT, 0, slotIndex });
                        task_.AddElement(new int[] { 1, 0 });
                    }
                }
                task_.AddElement(new int[] { 2, 0 });
            }
            else if (type_ == 45)
            {
                // The consort list given to this screen is copied to apdat_ before the event runs.
                apdat_.consortList_ = consortList_;
                if (!apdat_.CheckAlreadyEvent(237))
                {
                    // The first visit runs event 237 with the area name, and later visits run 236.
                    apdat_.ExecEvent(237, area_.name_);
                }
                else
                {
                    apdat_.ExecEvent(236, area_.name_);
                }
            }
            else if (type_ == TYPE_EQUIP_SKILL)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.sortedSkillData_.Length; n++)
                {
                    data.SkillData sdata = apdat_.sortedSkillData_[n];
                    // A skill is offered when the character has learned it (level above 0) and its
                    // type is 1.
                    if (sdata != null && chara_.skillLevel_[sdata.id_] > 0 && sdata.GetSkillType() == 1)
                    {
                        // Skills already equipped are hidden, except the one in the slot being
                        // edited, so it can stay selected.
                        if (chara_.CheckEquipSkill(sdata.id_) && skill_ != sdata)
                            continue;
                        vec.AddElement(new JInteger(sdata.id_));
                    }
                }
                if (skill_ != null)
                {
                    // A leading -1 is the empty choice for clearing the slot. It is offered only
                    // when the slot already holds a skill.
                    vec.InsertElementAt(new JInteger(-1), 0);
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
                int[] sorts = new int[list1_.Length];
                for (int n = 0; n < list1_.Length; n++)
                {
                    data.SkillData sdata =
                        (list1_[n] == -1) ? null : apdat_.skillData_[list1_[n]];
                    // The empty choice gets sort key -10000, so the sort keeps it ahead of every
                    // real skill.
                    sorts[n] = (sdata == null) ? -10000 : sdata.sort_;
                }
                for (int n = 0; n < sorts.Length - 1; n++)
                {
                    for (int i = sorts.Length - 1; i > n; i--)
                    {
                        // Ids and keys are swapped together, so sorts[n] always stays paired with
                        // list1_[n].
                        if (sorts[i - 1] > sorts[i])
                        {
                            Util.ArrayChange(list1_, i - 1, i);
                            Util.ArrayChange(sorts, i - 1, i);
                        }
                    }
                }
                if (skill_ != null)
                {
                    for (int n = 0; n < list1_.Length; n++)
                    {
                        if (list1_[n] == skill_.id_)
                        {
                            select_ = n;
                            ScrollUpdate(list1_.Length, 6);
                            break;
                        }
                    }
                }
            }
            else if (type_ == TYPE_ACQUIRE_SKILL)
            {
                int[][] arr1 = chara_.GetSkillTable();
                java.util.Vector[] vecs = new java.util.Vector[2];
                for (int n = 0; n < vecs.Length; n++)
                    vecs[n] = new java.util.Vector();
                for (int n = 0; n < arr1.Length; n++)
                {
                    for (int i = 0; i < arr1[n].Length; i++)
                    {
                        data.SkillData sdata = apdat_.skillData_[arr1[n][i]];
                        // Skills are split by GetSkillType, which is used as the vector index.
                        // Only types 0 and 1 fit the two vectors.
                        vecs[sdata.GetSkillType()].AddElement(new JInteger(sdata.id_));
                    }
                }
                qlist1_ = new int[vecs.Length][];
                for (int n = 0; n < vecs.Length; n++)
                {
                    qlist1_[n] = Util.IntegerVectorToIntAry(vecs[n]);
                }
                // Event 536 runs once, and only after flag 4 is set.
                if (apdat_.Check(4L) && !apdat_.CheckAlreadyEvent(536))
                {
                    apdat_.ExecEvent(536);
                }
            }
            else if (type_ == TYPE_ACQUIRE_SKILL_TRY)
            {
                // The numeric input starts at digit 0 with input mode on. value3_ is the bound
                // from the save value, and list5_ holds ten working values.
                inputFig_ = 0;
                inputMode_ = true;
                // ClampMax(0, x) is applied here to ints[15] and to GetMedal() below.
                value3_ = AppData.ClampMax(0, (int)apdat_.save_.ints[15]);

                list5_ = new int[10];
            }
            else if (type_ == 50)
            {
                // The job-change screen lists the job ids returned by the character's GetNextJobs.
                list1_ = chara_.GetNextJobs();
            }
            else if (type_ == TYPE_SKILL_SELECT)
            {
                chara_ = fighter_.pilot_;
                int max = chara_.GetEquipSkillMax();
                list1_ = new int[max];
                Util.ArrayInit(list1_, -1);

                int count = 0;
                // Equipped skills are packed to the front. Example: max 3 with equipSkill {5, -1,
                // 7} gives list1_ {5, 7, -1}.
                for (int n = 0; n < max; n++)
                {
                    if (chara_.equipSkill_[n] == -1)
                        continue;
                    list1_[count] = chara_.equipSkill_[n];
                    count++;
                }
            }
            else if (type_ == TYPE_SKILL_CHARA)
            {
                // The array is padded to 4 slots. It assumes fighters_ has at most 4 entries.
                game.Fighter[] arr =
                    new game.Fighter[4];
                for (int n = 0; n < fighters_.Length; n++)
                    arr[n] = fighters_[n];
                fighters_ = arr;
            }
            else if (type_ == TYPE_ARMS_SELECT)
            {
                chara_ = fighter_.pilot_;
                game.Parts[] pls = fighter_.airplane_.parts_[1];
                java.util.Vector vec = new java.util.Vector();

                // With no skill, or a skill with no weapon categories, every weapon slot is
                // offered with state 1, including empty slots.
                if (skill_ == null || skill_.armsCategories_.Length == 0)
                {
                    for (int n = 0; n < pls.Length; n++)
                    {
                        vec.AddElement(new int[] {n, 1
                        });
                    }
                }
                else
                {
                    for (int n = 0; n < pls.Length; n++)
                    {
                        game.Parts parts = pls[n];
                        int enable = -1;
                        // With a category list, a slot is enabled (1) only when it holds a part
                        // whose category is in the skill's list. Other slots are -1.
                        if (parts != null && Util.Search(skill_.armsCategories_,
                            parts.GetCategoryId(), 0, -1) != -1)
                        {
                            enable = 1;
                        }
                        vec.AddElement(new int[] {n, enable
                        });
                    }
                }

                if (vec.Size() > 0)
                {
                    // A non-empty weapon list is padded to 3 rows with disabled placeholders ({-1,
                    // 0}).
                    while (vec.Size() < 3)
                    {
                        vec.AddElement(new int[] {-1, 0
                        });
                    }
                }

                for (int n = 0; n < vec.Size(); n++)
                {
                    int[] arr = (int[])vec.ElementAt(n);
                    // Placeholders, disabled slots and empty slots keep their state. Only enabled
                    // weapons are checked against the target area.
                    if (arr[0] == -1 || arr[1] != 1)
                        continue;
                    game.Parts parts = pls[arr[0]];
                    if (parts == null)
                        continue;
                    game.field.FieldGroup group =
                        fighter_.unit_.group_.target_;
                    data.PartsData pdata = parts.GetData();
                    // Weapons that cannot hit the target group's area (area 2 is air) are marked
                    // 0. When the skill forbids that area, they are marked -2 instead.
                    if (group.area_ == 2 && !pdata.IsAttackToAir())
                        arr[1] = 0;
                    if (group.area_ != 2 && !pdata.IsAttackToGround())
                        arr[1] = 0;
                    // The skill test runs last, so -2 overrides a 0 set just above for the same
                    // weapon.
                    if (skill_ != null && skill_.targetArea_[group.area_] == 0)
                        arr[1] = -2;
                }

                qlist1_ = new int[vec.Size()][];
                for (int n = 0; n < qlist1_.Length; n++)
                    qlist1_[n] = (int[])vec.ElementAt(n);
                // selects_ is the target-grid cursor, and select_ starts on the first row.
                selects_ = new int[2];
                select_ = 0;
                // The cursor goes first to the last weapon used, provided it still has uses and is
                // enabled.
                if (fighter_.lastArms_ != null && fighter_.lastArms_.useNum_ > 0)
                {
                    for (int n = 0; n < qlist1_.Length; n++)
                    {
                        if (qlist1_[n][0] != -1 &&
                            qlist1_[n][1] == 1 &&
                            fighter_.airplane_.parts_[1][qlist1_[n][0]] == fighter_.lastArms_)
                        {
                            select_ = n;
                            break;
                        }
                    }
                }
                // Starting from the cursor, this finds the next enabled row. It assumes qlist1_ is
                // not empty, because select_ is indexed right after.
                for (int n = 0; n < qlist1_.Length - 1; n++)
                {
                    // The offset starts at 0, so the current row is tested first. Example: with 3
                    // rows and select_ 2, rows 2 and 0 are tried in that order.
                    int id = (select_ + n) % qlist1_.Length;
                    if (qlist1_[id][0] != -1 && qlist1_[id][1] == 1)
                    {
                        select_ = id;
                        break;
                    }
                }
                int select_1_id = qlist1_[select_][0];
                if (select_1_id != -1)
                {
                    parts_ = fighter_.airplane_.parts_[1][select_1_id];
                }
                // If the chosen row is a placeholder, parts_ keeps the value the caller set.
                if (parts_ != null)
                {
                    if (qlist1_[select_][1] == 1)
                    {
                        // A target map is built only for an enabled weapon. The first cell holding
                        // units sets selects_ to {column i, row n}.
                        battleTargets_ = apdat_.MakeTargetMap(fighter_.unit_, skill_, parts_,
                            -1, itemData_);
                        bool has = false;
                        for (int n = 0; n < battleTargets_.Length && !has; n++)
                        {
                            for (int i = 0; i < battleTargets_[n].Length && !has; i++)
                            {
                                if (battleTargets_[n][i].units_.Size() > 0)
                                {
                                    selects_[0] = i;
                                    selects_[1] = n;
                                    has = true;
                                }
                            }
                        }
                    }
                    else
                    {//使用不可能な武器はターゲット表示しない
                        battleTargets_ = null;
                    }
                }
            }
            else if (type_ == TYPE_TARGET_SELECT)
            {
                // The command box is shared across screens. Its mode is saved in value1_ before
                // mode 5 is set and the new target table is loaded.
                game.CommandBox box = game.CommandBox.GetInstance();
                game.field.BattleTarget[][] targets = apdat_.MakeTargetMap(
                    fighter_.unit_, skill_, parts_, cactNo_, itemData_);
                // The command box mode is saved in value1_ so that closing this screen can restore
                // it.
                value1_ = box.mode_;
                box.SetMode(5);
                box.SetTargetTable(targets);
            }
            else if (type_ == TYPE_CARD_SELECT)
            {
                game.CommandBox box = game.CommandBox.GetInstance();
                // The command box mode is saved in value1_, and the skill user, skill, card and
                // item are set before SetMode(6).
                value1_ = box.mode_;
                box.skillUnit_ = fighter_.unit_;
                box.skill_ = skill_;
                box.skillCard_ = card_;
                box.item_ = itemData_;
                box.SetMode(6);
            }
            else if (type_ == TYPE_ESCAPE_SELECT)
            {
                game.Fighter[] arr =
                    new game.Fighter[4];
                // The escape screen pads its fighters the same way as the skill-chara screen, so
                // it also needs at most 4 fighters.
                for (int n = 0; n < fighters_.Length; n++)
                    arr[n] = fighters_[n];
                fighters_ = arr;
            }
            else if (type_ == TYPE_CREATE_PC || type_ == TYPE_CREATE_PUPIL)
            {
                if (type_ == TYPE_CREATE_PC)
                {
                    // The new character's id is the next free index after the existing characters.
                    chara_ = new data.Character(apdat_.characters_.Length);
                    // A player character gets type 3 and a pupil gets type 4. Type 3 is the type
                    // the rank-up screen leaves out and the new-field screen treats as master.
                    chara_.type_ = 3;
                }
                else
                {
                    chara_ = new data.Character(apdat_.characters_.Length);
                    chara_.type_ = 4;
                }

                chara_.NewGame();
                // The gender is 0 or 1 at random. It indexes the default names, the head tables
                // and the other-gender slot of list5_.
                chara_.gender_ = Util.Random(2);

                ResetRandomChara(chara_, false);
                // Names are cleared after ResetRandomChara. A player character then gets the
                // default full and short name for its gender, while a pupil keeps empty names.
                chara_.name_ = string.Empty;
                chara_.omit_ = string.Empty;
                if (type_ == TYPE_CREATE_PC)
                {
                    chara_.name_ = CREATEPC_DEFAULT_NAMES[
                        chara_.gender_][0];
                    chara_.omit_ = CREATEPC_DEFAULT_NAMES[
                        chara_.gender_][1];
                }
                // The new character is moved to state 1 before its choice lists are built.
                chara_.ChangeState(1);

                // The three choice lists are genders {0, 1}, the head ids for the current gender,
                // and the jobs whose grade is 1 or lower.
                qlist1_ = new int[3][];
                java.util.Vector vec = new java.util.Vector();
                vec.AddElement(new JInteger(0));
                vec.AddElement(new JInteger(1));
                qlist1_[0] = Util.IntegerVectorToIntAry(vec);
                qlist1_[1] = data.Character.PC_HEADS[chara_.gender_];
                vec = new java.util.Vector();
                for (int n = 0; n < apdat_.jobData_.Length; n++)
                {
                    data.JobData jdata = apdat_.jobData_[n];
                    if (jdata != null && jdata.grade_ <= 1)
                        vec.AddElement(new JInteger(n));
                }
                qlist1_[2] = Util.IntegerVectorToIntAry(vec);

                clist1_ = new int[2][][];
                clist1_[0] = new int[6][];
                clist1_[0][0] = new int[1];
                clist1_[0][1] = new int[] { 0x6 };
                clist1_[0][2] = new int[] { 0x1, 0 };
                clist1_[0][3] = new int[] { 0x2, 0 };
                clist1_[0][4] = new int[] { 0x3, 0 };
                clist1_[0][5] = new int[] { 0x5 };

                clist1_[1] = new int[8][];
                clist1_[1][0] = new int[] {0x7};
                clist1_[1][1] = new int[] {0x4, 0, 0};
                clist1_[1][2] = new int[] {0x4, 0x1, 0};
                clist1_[1][3] = new int[] {0x4, 0x2, 0};
                clist1_[1][4] = new int[] {0x4, 0x3, 0};
                clist1_[1][5] = new int[] {0x4, 0x4, 0};
                clist1_[1][6] = new int[] {0x4, 0x5, 0};
                clist1_[1][7] = new int[] {0x5};
                // The last entries of each clist1_ row are the current picks: gender, head index
                // and job index.
                clist1_[0][2][1] = chara_.gender_;
                // The head is a random entry of the head table for the character's gender.
                chara_.head_ = data.Character.PC_HEADS[chara_.gender_][
                    Util.Random(
                        data.Character.PC_HEADS[chara_.gender_].Length
                    )
                ];
                int select1 = Util.Search(qlist1_[1], chara_.head_,
                    0, -1);
                // If the head is not found, the head column keeps its initial 0.
                if (select1 != -1)
                {
                    clist1_[0][3][1] = select1;
                }
                // The job column stores the position of the character's job in the job list, or -1
                // when that job is not listed.
                clist1_[0][4][1] = Util.Search(qlist1_[2], chara_.job_,
                    0, -1);
                list5_ = new int[2];
                list5_[chara_.gender_] = select1;
                // A random head is also kept for the other gender, so switching gender shows a
                // valid head.
                list5_[(chara_.gender_ + 1) % 2] = Util.Random(data.Character.PC_HEADS[(
                    chara_.gender_ + 1) % 2].Length);
                // ResetPcStatus runs after gender, head and job are chosen.
                ResetPcStatus();
                if (type_ == TYPE_CREATE_PUPIL)
                {
                    // Only the pupil creation runs event 301.
                    apdat_.ExecEvent(301);
                }
            }
            else if (type_ == TYPE_EMPLOY || type_ == TYPE_CONTRACT_CONTINUE)
            {
                resEvents_ = new ResourceManager[7];
                // Employment and contract renewal use event 2 and jingle 4.
                eventIds_ = new int[] { 2 };
                SetEvent(0);
                jingle_ = 4;
            }
            else if (type_ == TYPE_POWERUP_CHARA_EXEC)
            {
                list1_ = new int[10];
                ary1_ = new java.util.Vector();
                list1_[0] = 0;
                // The slots hold the start value and the TYPE_PAWN_SHOP value, then that value
                // plus the TYPE_NEW_FIELD value.
                list1_[1] = TYPE_PAWN_SHOP;
                list1_[2] = list1_[1] + TYPE_NEW_FIELD;
                list1_[3] = 0;
                list1_[4] = 0;
                list1_[5] = -1;
                list1_[6] = 0;
                list1_[7] = 0;
                list1_[8] = 0;
                // list1_[3] is the sum of column 0 over every row of the qlist1_ the caller
                // supplied.
                for (int n = 0; n < qlist1_.Length; n++)
                    list1_[3] += qlist1_[n][0];
                list2_ = new int[6];
                list2_[0] = 7;
                list2_[1] = 1;
                list2_[3] = 43;
                qlist2_ = JTool.MakeArray<int[][]>(new int[] { 9, 2 });
                value1_ = chara_.auraLevel_;
                // The aura level is set to -1 for the presentation. The old value is kept in
                // value1_.
                chara_.auraLevel_ = -1;
            }
            else if (type_ == TYPE_RANKUP)
            {
                resEvents_ = new ResourceManager[7];
                eventIds_ = new int[] { 3 };
                SetEvent(0);
                jingle_ = 4;
                java.util.Vector vec = new java.util.Vector();
                // Every member except type-3 characters is listed for rank-up, in member order.
                for (int n = 0; n < apdat_.members_.Size(); n++)
                {
                    data.Character temp_chara = (data.Character)apdat_.members_.ElementAt(n);
                    if (temp_chara.type_ != 3)
                    {
                        vec.AddElement(new JInteger(temp_chara.id_));
                    }
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
            }
            else if (type_ == TYPE_TRAINING)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.trainingData_.Length; n++)
                {
                    data.TrainingData tdata = apdat_.trainingData_[n];
                    // A training is listed when its state is 1. This loop reads state_ from every
                    // entry without a null check.
                    if (tdata.state_ == 1)
                    {
                        vec.AddElement(new JInteger(n));
                    }
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
                valueL1_ = AppData.GetTimeMillis();

                apdat_.EndEvent(TYPE_USE_INVENTORY_SELECT);
                // This ends event TYPE_USE_INVENTORY_SELECT and sets its count to 1, so its
                // tutorial does not repeat.
                apdat_.eventNum_[TYPE_USE_INVENTORY_SELECT] = 1;
            }
            else if (type_ == TYPE_NEW_FIELD)
            {
                resEvents_ = new ResourceManager[7];
                eventIds_ = new int[] { 2 };
                SetEvent(0);
                // clist1_ holds the map of the area's first stage.
                clist1_ = apdat_.stageData_[area_.stages_[0]].GetMap();
                airplane_ = null;
                data.Character master = null;
                for (int n = 0; n < apdat_.members_.Size(); n++)
                {
                    data.Character chara = (data.Character)apdat_.members_.ElementAt(n);
                    // The last member of type 3 becomes master. That member's plane is used, with
                    // the first owned plane as fallback.
                    if (chara.type_ == 3)
                    {
                        master = chara;
                        airplane_ = chara.plane_;
                    }
                }
                if (airplane_ == null && apdat_.airplanes_.Size() > 0)
                {
                    airplane_ = (game.Airplane)apdat_.airplanes_.ElementAt(0);
                }
                // A fighter and a field unit are built only when a plane was found. Otherwise
                // fighter_ and unit_ keep their earlier values.
                if (airplane_ != null)
                {
                    fighter_ = new game.Fighter();
                    fighter_.Init(2, airplane_, 1, master, 0, TYPE_PAWN_SHOP, TYPE_PAWN_SHOP, false, 0);
                    fighter_.SetShapeParts();
                    unit_ = new game.field.FieldUnit();
                    unit_.Init(0, fighter_);
                }
                // frame2_ starts at -2 for this screen.
                frame2_ = -2;
            }
            else if (type_ == TYPE_IMPROVE_CONFIRM || type_ == TYPE_REINFORCE_CONFIRM || type_ == TYPE_ANALYZE_CONFIRM
                || type_ == TYPE_LVUP_TECHNOLOGY_CONFIRM)
            {
                // With no floor passed in, the first idle floor of the matching kind is used (2
                // for improve and reinforce, 3 for analysis and technology).
                if (floor_ == null)
                {
                    if (type_ == TYPE_IMPROVE_CONFIRM || type_ == TYPE_REINFORCE_CONFIRM)
                        floor_ = apdat_.hangar_.GetIdleFloor(2);
                    else
                        floor_ = apdat_.hangar_.GetIdleFloor(3);
                }
                inputFig_ = 0;
                inputMode_ = true;
                // value3_ is the bound for the numeric input, taken from the medal count.
                value3_ = AppData.ClampMax(0, apdat_.GetMedal());
                game.room.LaboTask task = floor_.laboTask_;

                if (type_ == TYPE_IMPROVE_CONFIRM)
                {
                    // ary1_ holds the new row-0 layout the caller chose, where index n is slot n.
                    // A part absent from the plane's row 0 is new and gets a fitting task for its
                    // slot.
                    task.Init(1, new game.DataPack(airplane_));
                    for (int n = 0; n < ary1_.Size(); n++)
                    {
                        game.Parts newParts = (game.Parts)ary1_.ElementAt(n);
                        if (newParts == null)
                            continue;
                        bool isNew = true;
                        for (int j = 0; j < airplane_.parts_[0].Length; j++)
                        {
                            if (airplane_.parts_[0][j] == newParts)
                            {
                                isNew = false;
                                break;
                            }
                        }
                        if (isNew)
                        {
                            // Work time for a new part is measured by fitting it into slot n for a
                            // moment, then putting the old part back.
                            game.Parts wkParts = airplane_.parts_[0][n];
                            airplane_.parts_[0][n] = newParts;
                            task.AddWorkTask(n, -1, game.room.LaboTask.GetWorkTime(airplane_, newParts, false));
                            airplane_.parts_[0][n] = wkParts;
                        }
                    }
                    bool[] wkbool = new bool[airplane_.parts_[0].Length];
                    for (int n = 0; n < airplane_.parts_[0].Length; n++)
                    {
                        game.Parts parts = airplane_.parts_[0][n];
                        if (parts == null)
                        {
                            continue;
                        }

                        // A part that moved within the plane is recorded as a swap. wkbool ensures
                        // each pair is recorded once.
                        int exchangeTip = ary1_.IndexOf(parts);
                        if (exchangeTip != -1)
                        {
                            // Example: a part in slot 0 that the new layout puts at index 2
                            // records a swap (2, 0) with work time 0. Its partner in slot 2 is
                            // then skipped.
                            if (wkbool[exchangeTip])
                            {
                                continue;
                            }
                            wkbool[exchangeTip] = true;
                            if (wkbool[n])
                            {
                                continue;
                            }
                            task.AddWorkTask(exchangeTip, n, 0);
                        }
                    }
                    // Fitted parts that are not part of the new layout are queued for removal,
                    // with removal work time.
                    for (int n = 0; n < airplane_.parts_[0].Length; n++)
                    {
                        game.Parts parts = airplane_.parts_[0][n];
                        if (parts == null)
                        {
                            continue;
                        }
                        int exchangeTip = ary1_.IndexOf(parts);
                        if (exchangeTip == -1)
                        {
                            task.AddWorkTask(new game.DataPack(parts), n,
                                game.room.LaboTask.GetWorkTime(airplane_, parts, true));
                        }
                    }
                }
                else if (type_ == TYPE_REINFORCE_CONFIRM)
                {
                    game.Parts.ReinforceSlot[] outslot = parts_.reinforceSlot_;
                    // Reinforcement starts a task of kind 0 on parts_.
                    task.Init(0, new game.DataPack(parts_));
                    java.util.Vector items = new java.util.Vector();
                    for (int n = 0; n < qlist2_.Length; n++)
                    {
                        // Each qlist2_ row is {slot, inventory index, count}. A positive count
                        // marks an insertion, and the inserted item is remembered so removals can
                        // be matched against it.
                        int slotId = qlist2_[n][0], itemId = qlist2_[n][1], num = qlist2_[n][2];
                        task.AddWorkTask(slotId, -1,
                            game.room.LaboTask.GetWorkTime(parts_, apdat_.items_[itemId], false, (num > 0)), num);
                        if (num > 0)
                        {
                            items.AddElement(apdat_.items_[itemId]);
                        }
                    }
                    for (int n = 0; n < qlist1_.Length; n++)
                    {
                        int[] arr = qlist1_[n];
                        // Rows that are empty or marked 1 in column 1 keep their item. Any other
                        // row with an item gets a removal task for its slot.
                        if (arr[0] == -1 || arr[1] == 1)
                            continue;
                        game.Item item = apdat_.items_[arr[0]];
                        game.DataPack pack = new game.DataPack(item);
                        bool flg = false;
                        for (int i = 0; i < items.Size(); i++)
                        {
                            game.Item tmp = (game.Item)items.ElementAt(i);
                            if (tmp.GetItemId() == item.GetItemId() && tmp.GetQuality() == item.GetQuality())
                            {
                                flg = true;
                                break;
                            }
                        }
                        // An item that is also being inserted is marked option 1 on its removal
                        // pack.
                        if (flg)
                        {
                            pack.SetOption(1);
                        }
                        task.AddWorkTask(pack, n, game.room.LaboTask.GetWorkTime(parts_, item, true, false));
                    }
                }
                else if (type_ == TYPE_ANALYZE_CONFIRM)
                {
                    task.Init(3, new game.DataPack());
                    // Each filled analysis slot adds one analyze task with that item's work time,
                    // and -1 slots are skipped.
                    for (int n = 0; n < list1_.Length; n++)
                    {
                        if (list1_[n] == -1)
                            continue;
                        game.Item item = apdat_.items_[list1_[n]];
                        task.AddWorkTaskAnalyze(new game.DataPack(item), game.room.LaboTask.GetWorkTimeAnalyze(item));
                    }
                }
                else if (type_ == TYPE_LVUP_TECHNOLOGY_CONFIRM)
                {
                    // object_ must hold the TechnologyData to level up, and that technology's work
                    // time is queued.
                    data.TechnologyData tdata = (data.TechnologyData)object_;
                    task.Init(4, new game.DataPack(tdata));
                    task.AddWorkTaskTechnology(game.room.LaboTask.GetWorkTimeTechnology(tdata));
                }
            }
            else if (type_ == TYPE_IMPROVE_FINISH)
            {
                game.room.LaboTask task = floor_.laboTask_;
                airplane_ = task.target_.GetPlane();
                // pls is the plane's own part row, so the edits below change the plane itself, not
                // a copy.
                game.Parts[] pls = airplane_.parts_[0];
                game.Parts[][] append = JTool.MakeArray<game.Parts[][]>(new int[] { 2, airplane_.GetSpeck(10) });
                object_ = append;
                // append[1] holds the part layout before the change, and append[0] holds the
                // layout after it.
                JSystem.Arraycopy(pls, 0, append[1], 0, append[1].Length);
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { 22, 5 });
                // Column 2 holds each of the 22 spec values before the change. Columns 0 and 1 get
                // the values after the change, once the row is rebuilt.
                for (int n = 0; n < qlist1_.Length; n++)
                    qlist1_[n][2] = airplane_.GetSpeck(n);
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < task.insertData_.Size(); n++)
                {
                    game.DataPack pack = (game.DataPack)task.insertData_.ElementAt(n);
                    for (int i = 0; i < pls.Length; i++)
                    {
                        // For each inserted part, the first fitted part with the same model id is
                        // taken out, and its slot index is queued for reuse.
                        if (pls[i] != null && pls[i].modelId_ == pack.GetParts().modelId_)
                        {
                            vec.AddElement(new JInteger(i));
                            pls[i] = null;
                            break;
                        }
                    }
                }
                for (int n = 0; n < task.removeData_.Size(); n++)
                {
                    game.DataPack pack = (game.DataPack)task.removeData_.ElementAt(n);
                    game.Parts parts = pack.GetParts();
                    int selec = 0;
                    if (vec.Size() > 0)
                    {
                        selec = ((JInteger)vec.FirstElement()).IntValue();
                        vec.RemoveElementAt(0);
                    }
                    else
                    {//空きポートに入れる
                        for (int i = 0; i < pls.Length; i++)
                        {
                            if (pls[i] == null)
                            {
                                selec = i;
                                break;
                            }
                        }
                    }
                    // Removed parts go back into the slots freed first. After that, they fill the
                    // first empty slot, falling back to slot 0.
                    pls[selec] = parts;
                }
                JSystem.Arraycopy(pls, 0, append[0], 0, append[0].Length);
                // The specs are read after pls has changed, so columns 0 and 1 show the plane with
                // its new parts.
                for (int n = 0; n < qlist1_.Length; n++)
                    qlist1_[n][0] = qlist1_[n][1] = airplane_.GetSpeck(n);
                ary1_ = new java.util.Vector();
            }
            else if (type_ == TYPE_ADVENTURE_RESULT)
            {
                // Area, stage and quest are taken from the field that just ended.
                area_ = apdat_.field_.data_;
                stage_ = apdat_.field_.stage_;
                quest_ = apdat_.field_.quest_;

                game.field.FieldGroup group = (game.field.FieldGroup)object_;
                java.util.Vector vec = new java.util.Vector();

                // A challenge stage lists 2 team members, other stages list 3. This assumes each
                // listed member has a unit in the group, or temp_unit is null.
                for (int i = stage_.IsChallenge() ? 2 : 3, n = 0; n < i; n++)
                {
                    data.Character chara =
                        apdat_.battleTeam_[n];
                    // Team members that are missing or not in state 2 are skipped.
                    if (chara == null || chara.state_ != 2)
                        continue;
                    game.field.FieldUnit temp_unit = null;
                    for (int k = 0; k < group.unitList_.Size(); k++)
                    {
                        game.field.FieldUnit cunit = (game.field.FieldUnit)group.unitList_.ElementAt(k);
                        if (cunit.fighter_.pilot_ == chara)
                        {
                            temp_unit = cunit;
                            break;
                        }
                    }
                    vec.AddElement(temp_unit.fighter_);
                }
                fighters_ = new game.Fighter[vec.Size()];
                for (int n = 0; n < fighters_.Length; n++)
                    fighters_[n] = (game.Fighter)vec.ElementAt(n);

                // Each listed fighter gets a six-value row. The tally rows in qlist2_ are built
                // only when arg1_ is 0.
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { fighters_.Length, 6 });
                if (arg1_ == 0)
                {
                    qlist2_ = JTool.MakeArray<int[][]>(new int[] { 4, 10 });
                    {
                        // Row 0 counts turns: from 0 up to the field's turn count, in steps of 1.
                        int[] arr = qlist2_[0];
                        arr[0] = 0;
                        arr[1] = apdat_.field_.GetTurn();
                        arr[3] = 1;
                    }
                    {
                        int[] arr = qlist2_[1];
                        // Row 1 starts from save value 40, the current rank points, and gains the
                        // stage's prize points, scaled by quest type and by the quest's own rate.
                        arr[0] = (int)apdat_.save_.ints[40];
                        arr[1] = stage_.GetPrizeRankPoint();
                        if (quest_ != null)
                        {
                            if (quest_.questType_ == 1)
                                arr[1] = arr[1] * TYPE_AIRPLANE_BOOK / TYPE_PAWN_SHOP;
                            if (quest_.questType_ == 2)
                                arr[1] = arr[1] * 200 / TYPE_PAWN_SHOP;
                            if (quest_.data_.prizeRankPoint_ > 0)
                                arr[1] = arr[1] * quest_.data_.prizeRankPoint_ / TYPE_PAWN_SHOP;
                        }
                        // The group rank-point bonus is added on top as a percentage of the
                        // TYPE_PAWN_SHOP value.
                        arr[1] += arr[1] * apdat_.field_.myGroup_.GetRankPointBonus() / TYPE_PAWN_SHOP;

                        int rest = apdat_.GetNextRankPoint();
                        if (rest != -1)
                        {
                            // The count-up step is half the gain, at least 1, and capped at
                            // one-thirtieth of the points needed for the next rank.
                            arr[3] = AppData.ClampMax(AppData.ClampMin(
                                arr[1] / 2,
                                1),
                                apdat_.GetNextRankPoint() / 30);
                        }
                        else
                        {
                            // When GetNextRankPoint returns -1, the whole gain is added in a
                            // single step.
                            arr[3] = arr[1];
                        }
                    }
                    {
                        int[] arr = qlist2_[2];
                        arr[0] = stage_.achieveRatio_;
                        arr[1] = (stage_.CalcAchieveRatio() - stage_.achieveRatio_);
                        // Example: an achievement gain of 30 steps by 15, and a gain of 1000 steps
                        // by 500 capped to 200.
                        arr[3] = AppData.ClampMax(AppData.ClampMin(
                            arr[1] / 2,
                            1),
                            200);
                    }
                    {
                        int[] arr = qlist2_[3];

                        // The clear bonus ratio depends on the turn count, and it scales the base
                        // money as a percentage of the TYPE_PAWN_SHOP value.
                        int baseGold = stage_.GetClearBonusRatio(apdat_.field_.GetTurn());
                        // Prize money is scaled by the revise ratio as a percentage, capped before
                        // the int cast, then rounded down to a multiple of 50.
                        int baseMoney = (int)AppData.ClampMax(stage_.GetPrizeGold() * apdat_.GetReviseMoneyRatio() / 100L, 214748364L) / 50 * 50;
                        int moneyPlus = 0;
                        for (int n = 0; n < apdat_.field_.myGroup_.units_.Length; n++)
                        {
                            game.field.FieldUnit unit = apdat_.field_.myGroup_.units_[n];
                            if (unit == null)
                            {
                                continue;
                            }
                            // enchantPotence_[39] on each unit adds extra money on top of the
                            // base.
                            moneyPlus += baseMoney * unit.fighter_.enchantPotence_[39].GetNumber() / TYPE_PAWN_SHOP;
                        }
                        moneyPlus = moneyPlus / 50 * 50;

                        arr[0] = baseMoney;
                        arr[1] = baseMoney * baseGold / TYPE_PAWN_SHOP / 50 * 50 + moneyPlus;
                        // Example: a baseMoney below 30 gives a cap of 0, so the step is 0 and is
                        // later set to 1 or -1.
                        arr[3] = AppData.ClampMax(AppData.ClampMin(arr[1] / 2, 1), baseMoney / 30);
                    }

                    for (int n = 0; n < qlist2_.Length; n++)
                    {
                        // Column 2 is the target value and column 5 is the countdown before the
                        // animation starts. A step of 0 becomes ±1, so the count always moves.
                        qlist2_[n][2] = qlist2_[n][1];
                        qlist2_[n][5] = -5;
                        if (qlist2_[n][3] == 0)
                            qlist2_[n][3] = qlist2_[n][1] >= 0 ?
                                1 : -1;
                    }
                    qlist2_[0][5] = -5;
                }
            }
            else if (type_ == TYPE_SALVAGE)
            {
                resEvents_ = new ResourceManager[7];
                eventIds_ = new int[] { 3 };
                SetEvent(0);
                jingle_ = 4;
            }
            else if (type_ == TYPE_LOTTERY_SELECT)
            {
                // The lottery-select grid has two rows, {0, 2} and {1, 3}, with the cursor
                // starting at the first cell.
                qlist1_ = new int[][] { new int[] { 0, 2 }, new int[] { 1, 3 } };
                selects_ = new int[2];
                if (apdat_.resLottery_ != null)
                {
                    // Any earlier lottery resource is disposed before reloading, so images are not
                    // loaded twice.
                    apdat_.resLottery_.Dispose();
                    apdat_.resLottery_ = null;
                }
                // The lottery images come from record 1, 24 of the record store.
                apdat_.resLottery_ = new ResourceManager("img2.inf", null, null, null, null, null, null).SetRecordNameBits(0);
                apdat_.resLottery_.Load(RecordStore.ReadRecord(1, 24));
                if (!apdat_.CheckAlreadyEvent(203))
                {
                    apdat_.ExecEvent(203);
                }

                // A 240 by 240 image is drawn once here, with three lottery images anchored at x
                // 120 at different heights.
                imgTmp_ = Image.CreateImage(240, 240, Image.Format.kARGB8888, Image.Filter.kAll);
                Offscreen.Render(imgTmp_, (g, off) =>
                {
                    apdat_.resLottery_.DrawSebAnchor(g, 120f, 120f,
                        0, 1, 2);
                    apdat_.resLottery_.DrawSebAnchor(g, 120f, 123f,
                        0, 0, TYPE_SALVAGE);
                    // The third image is placed below the bounding rect height of element 1.
                    apdat_.resLottery_.DrawSebAnchor(g, 120f, (float)(TYPE_CARD_SELECT + apdat_.resLottery_.seb[0].GetBoundingRect(1)[3]),
                        0, 2, TYPE_SALVAGE);
                    return true;
                });

                // With arg1_ equal to 1, the screen starts at frame 6 in mode 1.
                if (arg1_ == 1)
                {
                    frame_ = 6;
                    mode_ = 1;
                }
            }
            else if (type_ == TYPE_LOTTERY)
            {
                if (apdat_.resLottery_ != null)
                {
                    apdat_.resLottery_.Dispose();
                    apdat_.resLottery_ = null;
                }
                apdat_.resLottery_ = new ResourceManager().SetRecordNameBits(0);
                apdat_.resLottery_.Load(RecordStore.ReadRecord(1, 24));
                data.LotData lot = lot_;
                System.Collections.Generic.List<int[]> cell = new System.Collections.Generic.List<int[]>();
                for (int i = 0; i < 12; i++)
                {
                    // There are 12 cells, each offset 16 more than the last.
                    cell.Add(new int[] { i * 16, 0, 0, 0 });
                }
                qlist1_ = cell.ToArray();
                System.Collections.Generic.List<int[]> itemList = new System.Collections.Generic.List<int[]>();
                // The point row {0, 1} appears when the lot costs points or is free. The medal row
                // {1, 1} appears when it costs medals. A lot matching neither has no rows.
                if (lot.GetPointCost() > 0 || lot.free_)
                    itemList.Add(new int[] { 0, 1 });
                if (lot.GetMedalCost() > 0)
                    itemList.Add(new int[] { 1, 1 });
                qlist3_ = itemList.ToArray();
                selects_ = new int[2];
                list2_ = new int[0];
            }
            else if (type_ == TYPE_TOWN)
            {
                // Save value 6 is set to the index of the town's keeper character.
                apdat_.save_.ints[6] = (bririlin.unity.util.SecureInt)town_.chara_;
                // An unvisited town with a find script runs that script. Otherwise event 289 runs
                // on the first visit and 290 on later visits, each with the town name.
                if (town_.state_ == 0 &&
                    town_.findsScript_ != null && town_.findsScript_.Length > 0)
                {
                    apdat_.ExecuteScript(town_.findsScript_, true, null, null, 0);
                }
                else if (!apdat_.CheckAlreadyEvent(289))
                {
                    apdat_.ExecEvent(289, town_.name_);
                }
                else
                {
                    apdat_.ExecEvent(290, town_.name_);
                }
                // The state changes after the checks above, so the find script runs only while the
                // town is still in state 0.
                if (town_.state_ == 0)
                {
                    town_.ChangeState(1);
                }
                list1_ = new int[] { 0, 4 };
            }
            else if (type_ == TYPE_ANALYZE)
            {
                if (floor_ == null)
                {
                    floor_ = apdat_.hangar_.GetIdleFloor(3);
                }
                // The analysis screen opens with five empty slots (-1), on the first idle floor of
                // kind 3 when no floor was given.
                list1_ = new int[5];
                Util.ArrayInit(list1_, -1);
            }
            else if (type_ == TYPE_ANALYZE_ITEM)
            {
                // list1_ holds the stock of each analyzable item by inventory index, and 0 for
                // everything else.
                list1_ = new int[apdat_.items_.Length];
                for (int n = 0; n < apdat_.items_.Length; n++)
                {
                    game.Item item = apdat_.items_[n];
                    if (item != null && item.IsAnalyze())
                    {
                        list1_[n] = (int)item.GetStock();
                    }
                }
                // Items already placed in other slots reduce the count, except the slot being
                // edited (value1_). Example: stock 2 used once elsewhere leaves 1, so the item is
                // still listed. Stock 1 leaves 0 and hides it.
                for (int n = 0; n < list2_.Length; n++)
                {
                    if (list2_[n] != -1 && n != value1_)
                    {
                        list1_[list2_[n]]--;
                    }
                }
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < list1_.Length; n++)
                {
                    if (list1_[n] > 0)
                    {
                        vec.AddElement(new JInteger(n));
                    }
                }
                int selectId = list2_[value1_];
                // The candidates fill rows of 5, with at least one row, and the cursor moves to
                // the item already in the edited slot.
                qlist1_ = new int[AppData.ClampMin((vec.Size() + 5 - 1) / 5, 1)][];
                for (int n = 0; n < qlist1_.Length; n++)
                {
                    qlist1_[n] = new int[5];
                }
                Util.ArrayInit(qlist1_, -1);
                for (int n = 0; n < vec.Size(); n++)
                {
                    int p = n / 5;
                    int s = n % 5;
                    qlist1_[p][s] = ((JInteger)vec.ElementAt(n)).IntValue();
                    if (qlist1_[p][s] == selectId)
                    {//カーソル位置
                        page_ = p;
                        select_ = s;
                    }
                }
            }
            else if (type_ == TYPE_ANALYZE_FINISH)
            {
                game.room.LaboTask task = floor_.laboTask_;
                // The finished task is marked ended, and each analysis result gets a ten-value row
                // with column 2 set to 1.
                task.end_ = true;
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { task.analyzeResult_.Length, 10 });
                for (int n = 0; n < task.analyzeResult_.Length; n++)
                {
                    qlist1_[n][0] = 0;
                    qlist1_[n][1] = 0;
                    qlist1_[n][2] = 1;
                    qlist1_[n][3] = 0;
                    qlist1_[n][4] = 0;
                    qlist1_[n][5] = 0;
                    qlist1_[n][6] = 0;
                    qlist1_[n][7] = 0;
                    qlist1_[n][8] = 0;
                }
                ary1_ = new java.util.Vector();
            }
            else if (type_ == TYPE_LVUP_TECHNOLOGY_LIST)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.technologyData_.Length; n++)
                {
                    data.TechnologyData temp_data = apdat_.technologyData_[n];
                    // For a technology below its top level, the item needed for its next level is
                    // looked up, and Find(false) is called when that item's state is 0. Every
                    // technology is listed either way.
                    if (temp_data.level_ < temp_data.levelups_.Length)
                    {
                        data.ItemData idata = apdat_.itemData_[temp_data.levelups_[temp_data.level_][0]];
                        if (idata.state_ == 0)
                        {
                            idata.Find(false);
                        }
                    }
                    vec.AddElement(new JInteger(n));
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
                // Technologies fill rows of 8. Example: 10 technologies give 2 rows. No
                // technologies give 0 rows.
                int row = (list1_.Length + 8 - 1) / 8;
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { row, 8 });
                Util.ArrayInit(qlist1_, -1);
                for (int n = 0; n < list1_.Length; n++)
                {
                    int p = n / 8;
                    int s = n % 8;
                    qlist1_[p][s] = list1_[n];
                }
            }
            else if (type_ == TYPE_BELONGINGS || type_ == TYPE_SWEEP_ITEM)
            {
                java.util.Vector vec = new java.util.Vector();
                if (type_ == TYPE_BELONGINGS)
                {
                    for (int n = 0; n < apdat_.parts_.Size(); n++)
                    {
                        game.Parts parts = (game.Parts)apdat_.parts_.ElementAt(n);
                        // Belongings list every loose part and every belonging item with stock.
                        // The sweep screen lists the overflow goods instead.
                        vec.AddElement(new game.DataPack(parts));
                    }
                    for (int n = 0; n < apdat_.items_.Length; n++)
                    {
                        game.Item item = apdat_.items_[n];
                        if (item != null && item.IsBelongings() && item.GetStock() > 0)
                        {
                            vec.AddElement(new game.DataPack(item));
                        }
                    }
                }
                else
                {//手持ちアイテムだけ
                    for (int n = 0; n < apdat_.overflowGoods_.Size(); n++)
                    {
                        vec.AddElement(apdat_.overflowGoods_.ElementAt(n));
                    }
                }
                DataSort(vec);

                java.util.Vector arv = new java.util.Vector();
                // Row 0 is {-1, all goods}. Item categories 0 to 19 and part categories follow,
                // and only non-empty ones are added.
                arv.AddElement(new object[] { new JInteger(-1), vec });
                if (type_ == TYPE_BELONGINGS)
                {
                    for (int k = 0; k < 20; k++)
                    {
                        java.util.Vector v = new java.util.Vector();
                        for (int n = 0; n < vec.Size(); n++)
                        {
                            game.DataPack pack = (game.DataPack)vec.ElementAt(n);
                            if (pack.type_ == 10 && pack.GetItem().GetCategoryId() == k)
                            {
                                v.AddElement(pack);
                            }
                        }
                        if (v.Size() > 0)
                            arv.AddElement(new object[] { new JInteger(k), v });
                    }
                    for (int k = 0; k < apdat_.partsCategoryData_.Length; k++)
                    {
                        java.util.Vector v = new java.util.Vector();
                        for (int n = 0; n < vec.Size(); n++)
                        {
                            game.DataPack pack = (game.DataPack)vec.ElementAt(n);
                            if (pack.type_ == 0 && pack.GetParts().GetData().category_ == k)
                            {
                                v.AddElement(pack);
                            }
                        }
                        if (v.Size() > 0)
                            arv.AddElement(new object[] { new JInteger(TYPE_PAWN_SHOP + k), v });
                    }
                }

                ary1_ = arv;
            }
            else if (type_ == TYPE_MERCENARY_REQUIRE)
            {
                // The mercenary request screen opens with list1_ {0, 2} and empty text.
                list1_ = new int[2];
                list1_[0] = 0;
                list1_[1] = 2;
                text_ = string.Empty;
                // The fee is 500 plus 50 for each level of ints[24] above 1. For example, level 3
                // gives 600.
                value1_ = 500 + ((int)apdat_.save_.ints[24] - 1) * 50;
                apdat_.ExecEvent(211);
            }
            else if (type_ == TYPE_TEAM_REGIST)
            {
                text_ = string.Empty;
                list1_ = new int[2];
                for (int n = 0; n < list1_.Length; n++)
                {
                    // Each of the two emblem slots gets a random image of a random emblem.
                    int index1 = Util.Random(apdat_.emblemData_.Length);
                    int index2 = Util.Random(apdat_.emblemData_[index1].images_.Length);
                    list1_[n] = apdat_.emblemData_[index1].images_[index2];
                }
                // The preview plane is built from the airplane data entry at index TYPE_LOGIN and
                // flown by the leader.
                airplane_ = new game.Airplane();
                airplane_.Init(apdat_.airplaneData_[TYPE_LOGIN]);

                fighter_ = new game.Fighter();
                fighter_.Init(1, airplane_, 1, apdat_.GetLeader(),
                    0, TYPE_PAWN_SHOP, TYPE_PAWN_SHOP, false, 0);
            }
            else if (type_ == TYPE_EMBLEM_SELECT)
            {
                // The current emblem image is list1_[value1_], so the cursor can open on the
                // emblem that owns it.
                int emblem = list1_[value1_];
                selects_ = new int[2];
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { 6, 2 });
                Util.ArrayInit(qlist1_, -1);
                for (int n = 0; n < apdat_.emblemData_.Length; n++)
                {
                    // The code stores the emblem grid as qlist1_[column][row], while selects_
                    // holds {row, column}.
                    int x = n % 6;
                    // Example: emblem n = 7 goes to qlist1_[1][1], with selects_ {1, 1}. The 6 by
                    // 2 grid holds at most 12 emblems, because n = 12 would need a third row.
                    int y = n / 6;
                    qlist1_[x][y] = n;
                    for (int i = 0; i < apdat_.emblemData_[n].images_.Length; i++)
                    {
                        if (apdat_.emblemData_[n].images_[i] == emblem)
                        {
                            selects_[0] = y;
                            selects_[1] = x;
                        }
                    }
                }
            }
            else if (type_ == TYPE_LOGIN)
            {
                // Rank point is 1000 plus the TYPE_PAWN_SHOP value for each level above 1, and
                // gold is 10 plus one per 3 levels above 1. value1_ divides by both, so neither
                // may be 0.
                int rankPoint = 1000 + ((int)apdat_.save_.ints[24] - 1) * TYPE_PAWN_SHOP;
                int gold = 10 + ((int)apdat_.save_.ints[24] - 1) / 3;
                // Entries 2, 3 and 4 of pupilLoginInfo_ are counts shown as items 0, 10 and 20.
                // Each appears only when its count is positive.
                int charaNum1 = apdat_.pupilLoginInfo_[2];
                int charaNum2 = apdat_.pupilLoginInfo_[3];
                int charaNum3 = apdat_.pupilLoginInfo_[4];
                int itemNum = 0;
                ary1_ = new java.util.Vector();
                if (charaNum1 > 0)
                {
                    ary1_.AddElement(new game.DataPack(new game.Item(apdat_.itemData_[
                        0
                    ])).SetOption(charaNum1));
                }
                if (charaNum2 > 0)
                {
                    ary1_.AddElement(new game.DataPack(new game.Item(apdat_.itemData_[
                        10
                    ])).SetOption(charaNum2));
                }
                if (charaNum3 > 0)
                {
                    ary1_.AddElement(new game.DataPack(new game.Item(apdat_.itemData_[
                        20
                    ])).SetOption(charaNum3));
                }
                // Each extra login item is stored as {packed element, count} and is shown with its
                // count.
                for (int n = 0; n < apdat_.pupilLoginItems_.Size(); n++)
                {
                    int[] arr = (int[])apdat_.pupilLoginItems_.ElementAt(n);
                    game.DataPack row = apdat_.UnpackElements(arr[0]);
                    row.SetOption(arr[1]);
                    ary1_.AddElement(row);
                    itemNum += arr[1];
                }
                apdat_.PlaySe(43);
                // Example: with no character counts and items totalling 3, value1_ is 3 * 10 = 30.
                value1_ = charaNum1 * 40 / rankPoint + charaNum2 * 40 / gold + charaNum3 * 40 / 50 + itemNum * 10;
            }
            else if (type_ == 43)
            {
                resEvents_ = new ResourceManager[7];
                eventIds_ = new int[] { 2 };
                SetEvent(0);
                jingle_ = 4;
            }
            else if (type_ == TYPE_POWERUP_CHARA_PLAN)
            {
                list1_ = new int[8];
                // The plan screen starts from save value 15 and the leader. Event 240 runs on the
                // first visit and 241 after that.
                value1_ = (int)apdat_.save_.ints[15];
                value2_ = 0;
                chara_ = apdat_.GetLeader();
                if (!apdat_.CheckAlreadyEvent(240))
                {
                    apdat_.ExecEvent(240);
                }
                else
                {
                    apdat_.ExecEvent(241);
                }
            }
            else if (type_ == TYPE_LUNCH_SELECT)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.itemData_.Length; n++)
                {
                    data.ItemData idata = apdat_.itemData_[n];
                    if (idata == null)
                    {
                        continue;
                    }
                    // Lunches are items of category 8 in state 1 or 4. The in-use state is checked
                    // first, so a lunch may return to state 1 before it is listed.
                    if (idata.state_ == 1 || idata.state_ == 4)
                    {
                        if (idata.category_ == 8)
                        {
                            if (idata.state_ == 4)
                            {//使用中状態を遷移させる
                                // A lunch in use (state 4) returns to ready (state 1) once
                                // lunchReadyHour_ whole hours have passed.
                                long cnt_hour = (AppData.GetTimeMillis() - idata.lunchReadyBegin_) / (1000 * 60 * 60);
                                // Example: a lunch started 5 hours ago with 3 ready hours goes
                                // back to state 1. After 2 hours it stays in state 4.
                                if (cnt_hour >= idata.lunchReadyHour_)
                                {
                                    idata.ChangeState(1);
                                }
                            }
                            vec.AddElement(new JInteger(idata.id_));
                        }
                    }
                }
                if (itemData_ != null)
                {
                    // A leading -1 is the "remove lunch" choice, offered only when a lunch is
                    // already chosen.
                    vec.InsertElementAt(new JInteger(-1), 0);
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
                if (itemData_ != null)
                {
                    for (int n = 0; n < list1_.Length; n++)
                    {
                        if (itemData_.id_ == list1_[n])
                        {
                            select_ = n;
                        }
                    }
                }
                // The scroll is updated with 5 as the second argument, after the cursor has moved
                // to the current lunch.
                ScrollUpdate(list1_.Length, 5);
            }
            else if (type_ == TYPE_FIGHTER_STATUS_LIST)
            {
                // Fighters on the field are packed into four slots. Example: units {A, null, B}
                // with unit_ B give {A, B} and select_ 1.
                fighters_ = new game.Fighter[4];
                int count = 0;
                for (int n = 0; n < apdat_.field_.myGroup_.units_.Length; n++)
                {
                    game.field.FieldUnit unit = apdat_.field_.myGroup_.units_[n];
                    if (unit == null || !unit.IsExistField())
                    {
                        continue;
                    }
                    fighters_[count] = unit.fighter_;
                    if (unit_ == unit)
                    {
                        select_ = count;
                    }
                    count++;
                }
            }
            else if (type_ == TYPE_FIGHTER_STATUS)
            {
                viewport_ = new game.field.Viewport();
                // The status viewport is created with a null first argument and TYPE_PAWN_SHOP as
                // both width-like arguments.
                viewport_.Init(null,
                    0, 0, TYPE_PAWN_SHOP, TYPE_PAWN_SHOP, true, 0f, 0f, 3000f, 0, false);
            }
            else if (type_ == TYPE_ADVENTURE_PLAN)
            {
                // In a challenge, only 2 rows are used, for leader and pupil.
                int divCount = apdat_.sortiePilots_.Length;
                if (area_.IsChallenge())
                {
                    divCount = 2;
                }
                // Each row is {pilot id, plane index}. Both start at -1, meaning empty.
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { divCount, 2 });
                Util.ArrayInit(qlist1_, -1);

                int countOver = 0;
                java.util.Vector vecAirplane = new java.util.Vector();
                for (int n = 0; n < apdat_.airplanes_.Size(); n++)
                {
                    game.Airplane airplane = (game.Airplane)apdat_.airplanes_.ElementAt(n);
                    // Free planes are all planes that are not working, and each assignment below
                    // removes its plane from this pool.
                    if (!airplane.IsWorking())
                    {
                        vecAirplane.AddElement(airplane);
                        // Overweight planes have their magazines adjusted automatically. Event 399
                        // reports how many.
                        if (airplane.IsWeightOver())
                        {
                            airplane.AdjustAllMagazines();
                            countOver++;
                        }
                    }
                }
                if (countOver > 0)
                {
                    apdat_.ExecEvent(399, JString.ValueOf(countOver));
                }
                if (area_.IsChallenge())
                {
                    // A challenge repaint restores the saved challenge pilots and planes. A pilot
                    // is kept only when in state 2 and a plane only when in state 0.
                    if ((int)apdat_.save_.ints[TYPE_CARD_REPAINT] == 1)
                    {
                        for (int n = 0; n < apdat_.challengePilots_.Length; n++)
                        {
                            int pilotId = apdat_.challengePilots_[n];
                            int airplaneId = apdat_.challengePlanes_[n];
                            if (pilotId != -1 && pilotId < apdat_.characters_.Length &&
                                apdat_.characters_[pilotId].state_ == 2)
                            {
                                qlist1_[n][0] = pilotId;
                            }
                            game.Airplane airplane = apdat_.SearchAirplane(airplaneId);
                            if (airplane != null && airplane.state_ == 0)
                            {
                                qlist1_[n][1] = apdat_.airplanes_.IndexOf(airplane);
                            }
                        }
                    }
                    else
                    {
                        // A normal challenge puts the leader in row 0 and the pupil in row 1, each
                        // with its last sortie plane if that plane is still free.
                        data.Character[] chList = new data.Character[] {
                            apdat_.GetLeader(), apdat_.GetPupil()
                        };
                        for (int n = 0; n < chList.Length; n++)
                        {
                            if (chList[n] == null)
                            {
                                continue;
                            }
                            data.Character chara = chList[n];
                            qlist1_[n][0] = chara.id_;
                            game.Airplane airplane = null;
                            for (int j = 0; j < apdat_.sortiePilots_.Length; j++)
                            {
                                if (apdat_.sortiePilots_[j] == chara)
                                {
                                    airplane = apdat_.sortiePlanes_[j];
                                }
                            }
                            for (int j = 0; j < vecAirplane.Size(); j++)
                            {
                                game.Airplane m_airplane = (game.Airplane)vecAirplane.ElementAt(j);
                                if (m_airplane != null && m_airplane == airplane &&
                                    vecAirplane.Contains(m_airplane))
                                {
                                    qlist1_[n][1] = apdat_.airplanes_.IndexOf(m_airplane);
                                    vecAirplane.RemoveElement(m_airplane);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int n = 0; n < apdat_.sortiePilots_.Length; n++)
                    {
                        // Repeated pilots and planes are removed, keeping the first slot that
                        // holds each.
                        for (int i = n + 1; i < apdat_.sortiePilots_.Length; i++)
                        {
                            if (apdat_.sortiePilots_[n] == apdat_.sortiePilots_[i])
                                apdat_.sortiePilots_[i] = null;
                        }
                    }

                    for (int n = 0; n < apdat_.sortiePlanes_.Length; n++)
                    {
                        for (int i = n + 1; i < apdat_.sortiePlanes_.Length; i++)
                        {
                            if (apdat_.sortiePlanes_[n] == apdat_.sortiePlanes_[i])
                                apdat_.sortiePlanes_[i] = null;
                        }
                    }

                    for (int n = 0; n < apdat_.sortiePilots_.Length; n++)
                    {
                        // A mercenary with no sorties left is dropped. So is any pilot not in
                        // state 2.
                        if (apdat_.sortiePilots_[n] != null && apdat_.sortiePilots_[n].IsMercenary()
                            && apdat_.sortiePilots_[n].GetSortieRemain() <= 0)
                        {
                            apdat_.sortiePilots_[n] = null;
                        }
                        // Pilots not in state 2 are cleared from the sortie list itself, so the
                        // shared list is updated too.
                        if (apdat_.sortiePilots_[n] != null &&
                            apdat_.sortiePilots_[n].state_ == 2)
                        {
                            qlist1_[n][0] = apdat_.sortiePilots_[n].id_;
                        }
                        else
                        {
                            apdat_.sortiePilots_[n] = null;
                        }

                        // A sortie plane is kept only when it is still owned and still free.
                        // Otherwise its sortie slot is cleared.
                        if (apdat_.sortiePlanes_[n] != null &&
                            apdat_.airplanes_.Contains(apdat_.sortiePlanes_[n]) &&
                            vecAirplane.Contains(apdat_.sortiePlanes_[n]))
                        {
                            qlist1_[n][1] = apdat_.airplanes_.IndexOf(apdat_.sortiePlanes_[n]);
                            vecAirplane.RemoveElement(apdat_.sortiePlanes_[n]);
                        }
                        else
                        {
                            apdat_.sortiePlanes_[n] = null;
                        }
                    }
                }

                for (int n = 0; n < qlist1_.Length; n++)
                {
                    if (qlist1_[n][0] == -1)
                    {
                        continue;
                    }
                    data.Character chara = apdat_.characters_[qlist1_[n][0]];
                    if (qlist1_[n][1] != -1)
                    {
                        continue;
                    }
                    // Pilots without a plane get their last plane when it is free, or else the
                    // first free plane.
                    if (vecAirplane.Size() > 0)
                    {
                        game.Airplane selectAirplane = (game.Airplane)vecAirplane.FirstElement();
                        game.Airplane airplane = apdat_.SearchAirplane(chara.lastPlaneId_);
                        if (airplane != null && vecAirplane.Contains(airplane))
                        {
                            selectAirplane = airplane;
                        }
                        qlist1_[n][1] = apdat_.airplanes_.IndexOf(selectAirplane);
                        vecAirplane.RemoveElement(selectAirplane);
                    }
                }
                // The lunch and ticket choice are reset. A repaint restores the challenge lunch if
                // that lunch is in state 1.
                itemData_ = null;
                value3_ = -1;
                if ((int)apdat_.save_.ints[TYPE_CARD_REPAINT] == 1 &&
                    apdat_.challengeLunch_ != -1 &&
                    apdat_.itemData_[apdat_.challengeLunch_].state_ == 1)
                {
                    itemData_ = apdat_.itemData_[apdat_.challengeLunch_];
                    // value3_ becomes 1 only when the challenge used a ticket and item 5 is still
                    // in stock.
                    if (apdat_.challengeLunchTicket_ && apdat_.GetStockItem(5) > 0)
                        value3_ = 1;
                }
                // The cursor opens on row 1, with the second grid cursor at 3.
                select_ = 1;
                selects_ = new int[2];
                selects_[1] = 3;
                qlist3_ = JTool.MakeArray<int[][]>(new int[] { 4, 2 });
                // Each inventory row is {item id, buy-later flag}, starting at {-1, 0}. The saved
                // picks come from the challenge items in a repaint, and from the adventure record
                // otherwise.
                adventureInventory_ = new int[apdat_.GetAdvInventoryMax()][];
                for (int n = 0; n < adventureInventory_.Length; n++)
                {
                    adventureInventory_[n] = new int[2];
                    adventureInventory_[n][0] = -1;
                    adventureInventory_[n][1] = 0;
                    int id = -1;
                    if ((int)apdat_.save_.ints[TYPE_CARD_REPAINT] == 1)
                    {
                        if (n < apdat_.challengeItems_.Length &&
                            apdat_.challengeItems_[n] != -1)
                        {
                            id = apdat_.challengeItems_[n];
                        }
                    }
                    else if (n < apdat_.advInventoryRecord_.Length &&
                        apdat_.advInventoryRecord_[n] != -1)
                    {
                        id = apdat_.advInventoryRecord_[n];
                    }
                    if (id != -1)
                    {
                        // Each stocked inventory item is taken out of storage for the trip. An
                        // item out of stock but sold normally is kept as a buy-later slot (flag
                        // 1), provided flag 1099511627776 is set.
                        if (apdat_.GetStockItem(id) > 0)
                        {
                            apdat_.SubStockItem(id, 1L);
                            adventureInventory_[n][0] = id;
                            adventureInventory_[n][1] = 0;
                        }
                        else if (apdat_.itemData_[id].shopSale_ &&
                            apdat_.itemData_[id].isSaleNormal_ &&
                            apdat_.Check(1099511627776L))
                        {
                            adventureInventory_[n][0] = id;
                            adventureInventory_[n][1] = 1;
                        }
                    }
                }
                // Event 476 runs once, when there are more planes than members and flag 4 is set.
                if (!apdat_.CheckAlreadyEvent(476) && apdat_.airplanes_.Size() > apdat_.members_.Size() &&
                    apdat_.Check(4L))
                {
                    apdat_.ExecEvent(476);
                }
                // Event 547 runs once for non-challenge stages with more than 3 members. It reads
                // stage_, which this branch does not set.
                if (!apdat_.CheckAlreadyEvent(547) && !stage_.IsChallenge() && apdat_.members_.Size() > 3)
                {
                    apdat_.ExecEvent(547);
                }
                // Event 528 runs once, on the first battle or field item in item table 0 that has
                // stock.
                if (!apdat_.CheckAlreadyEvent(528))
                {
                    for (int n = 0; n < apdat_.itemDataTable_[0].Length; n++)
                    {
                        data.ItemData idata = apdat_.itemDataTable_[0][n];
                        if (idata.IsBattle() || idata.IsField())
                        {
                            if (idata.GetStock() > 0)
                            {
                                apdat_.ExecEvent(528);
                                break;
                            }
                        }
                    }
                }
            }
            else if (type_ == TYPE_LOGIN_NEWS)
            {
                // The caller supplies the date as list1_ = {year, month, day, weekday}.
                int presentYear = list1_[0];
                int presentMonth = list1_[1];
                int presentDay = list1_[2];
                int presentWeek = list1_[3];
                text_ = string.Empty;
                apdat_.calendarBonus_ = 0;
                if (apdat_.Check(4L))
                {
                    // The weekday maps to the bonus id one to one, so weekday 3 turns on calendar
                    // bonus 3.
                    int[] id2wk = new int[] { 0, 1, 2, 3, 4, 5, 6 };
                    int calendar_bonus_id = id2wk[
                        presentWeek];
                    apdat_.SetCalendarBonus(calendar_bonus_id, true);
                    text_ += "\n" + MyFormBase.LT("〜<0>曜日ﾎﾞｰﾅｽ〜", AppData.WEEKS[
         presentWeek]);
                    text_ += "\n" + AppData.CALBONUSTEXT[
        calendar_bonus_id];
                    // The garden log appears only when the hangar has at least one floor of model
                    // 6 or 7.
                    if (apdat_.hangar_.GetFloorNum(6, true) > 0 ||
                        apdat_.hangar_.GetFloorNum(7, true) > 0)
                    {
                        text_ += "\n\n〜 みなこの園芸日誌<pic=minako,0> 〜";
                        string crop_string = string.Empty;
                        for (int m = 0; m < apdat_.hangar_.floors_.Length; m++)
                        {
                            for (int i = 0; i < apdat_.hangar_.floors_[m].Length; i++)
                            {
                                game.room.HangarFloor floor = apdat_.hangar_.floors_[m][i];
                                // Only gardens in state 0 are read, and each one counts ripeness
                                // from its start time in paramL_[0].
                                if (floor == null || floor.state_ != 0 ||
                                    (floor.modelId_ != 6 &&
                                    floor.modelId_ != 7
                                    )
                                )
                                {
                                    continue;
                                }
                                long cropMaxTime = (floor.modelId_ == 6) ?
                                    36000000L : 36000000L;
                                long rest = (AppData.GetTimeMillis() - floor.paramL_[0]);
                                // Crops mature in 3 stages over 36,000,000 ms. For example,
                                // 24,000,000 ms elapsed gives 2 - 1 = 1, clamped to the range
                                // -1..3.
                                int cropNum = AppData.Clamp((int)(rest * 3 / cropMaxTime - 1), -1, 3);
                                // Example: 10,000,000 ms gives 30,000,000 / 36,000,000 = 0, minus
                                // 1 is -1, so that garden shows nothing. 48,000,000 ms gives 4 - 1
                                // = 3, the top picture.
                                if (floor.modelId_ == 6 && cropNum != -1)
                                {
                                    crop_string += "<pic=golf_fruit," + (10 + cropNum) + ">";
                                }
                                if (floor.modelId_ == 7 && cropNum != -1)
                                {
                                    crop_string += "<pic=point_fruit," + (10 + cropNum) + ">";
                                }
                            }
                        }
                        if (crop_string.Length == 0)
                            text_ += "\nまだ実がなっていません";
                        else
                            text_ += "\n" + crop_string + "\nが収穫出来ますよ";
                    }
                }
                // The date header is added only when there is news. Without flag 4 the text stays
                // empty, and the screen closes below.
                if (text_.Length > 0)
                {
                    text_ = MyFormBase.LT("<co=60,100,200><0>月<1>日(<2>)</co>", presentMonth + "" +
                        "\t" +
                        presentDay + "" +
                        "\t" +
                        AppData.WEEKS[
                            list1_[3]
                        ]) + "\n" + text_;
                }
                // When there is no news to show, the screen closes at once.
                if (text_.Length == 0)
                {
                    return base.Pop();
                }
                // A closing divider line is appended after the news text.
                text_ += "\n・・・・・・・・・・";
            }
            else if (type_ == TYPE_FLOOR_EDIT)
            {
                floorTable_ = GetFloorEditTable();

                // The floor-edit event is 347 the first time its flag is set, then 343 once, then
                // 344 on every later visit.
                if (apdat_.Check(2147483648L) && !apdat_.CheckAlreadyEvent(347))
                {
                    apdat_.ExecEvent(347);
                }
                else if (!apdat_.CheckAlreadyEvent(343))
                {
                    apdat_.ExecEvent(343);
                }
                else
                {
                    apdat_.ExecEvent(344);
                }
                // floorEditImage_ has four rows of two image slots, all left null here.
                floorEditImage_ = new Image[4][];
                for (int n = 0; n < floorEditImage_.Length; n++)
                {
                    floorEditImage_[n] = new Image[2];
                }
            }
            else if (type_ == TYPE_CREATE_FLOOR_SELECT)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.floorData_.Length; n++)
                {
                    data.FloorData fdata = apdat_.floorData_[n];
                    // A floor type is offered when it exists, is in state 1 and passes Check(2).
                    if (fdata == null || fdata.state_ != 1 || !fdata.Check(2))
                    {
                        continue;
                    }
                    vec.AddElement(new JInteger(n));
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
            }
            else if (type_ == TYPE_FLOOR_INFO)
            {
                java.util.Vector vec = new java.util.Vector();
                // Floors of model 2 show rows 0 and 1, model 3 shows rows 2 and 3, and any other
                // model shows none. UpdateLaboMenu may then clear column 1.
                if (floor_.modelId_ == 2)
                {
                    vec.AddElement(new int[] { 0, 1 });
                    vec.AddElement(new int[] { 1, 1 });
                }
                else if (floor_.modelId_ == 3)
                {
                    vec.AddElement(new int[] { 2, 1 });
                    vec.AddElement(new int[] { 3, 1 });
                }
                qlist1_ = new int[vec.Size()][];
                for (int n = 0; n < vec.Size(); n++)
                {
                    qlist1_[n] = (int[])vec.ElementAt(n);
                }
                UpdateLaboMenu();
            }
            else if (type_ == TYPE_CHOOSE_PARTS_SE)
            {
                // value1_ of -1 means nothing is chosen yet. The attribute screen below uses the
                // same start.
                value1_ = -1;
            }
            else if (type_ == TYPE_CHOOSE_PARTS_ATTRIBUTE)
            {
                value1_ = -1;
            }
            else if (type_ == TYPE_PAINT_COLOR)
            {
                // The available colors come from save string 1. Each row is {color, cost}, with
                // the base cost from PAINTCOST.
                int[] colors = Util.GetIntArray((string)apdat_.save_.strs[1]);
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { colors.Length, 2 });
                for (int n = 0; n < colors.Length; n++)
                {
                    int color = colors[n];
                    qlist1_[n][0] = color;
                    int cost = data.AirplaneData.PAINTCOST[color];
                    if ((long)apdat_.save_.lngs[1] > 5000L)
                    {
                        // Above 5000, the paint cost rises by 5% of the excess, then rounds down
                        // to a multiple of 50. For example, base 300 with 7000 gives 300 + 100 =
                        // 400.
                        long over = ((long)apdat_.save_.lngs[1] - 5000L) * 5L / 100L;
                        cost += (int)over;
                        cost = cost / 50 * 50;
                    }
                    qlist1_[n][1] = cost;
                }
                // Event 288 runs on every open, with the plane name.
                apdat_.ExecEvent(288, airplane_.GetName());
            }
            else if (type_ == TYPE_PAINT_EXEC)
            {
                apdat_.ExecEvent(281);
            }
            else if (type_ == TYPE_PUPIL_MANAGER)
            {
                // The pupil manager uses keeper 21 and three menu rows, all enabled until
                // UpdateLaboMenu adjusts them. Event 299 follows.
                chara_ = apdat_.characters_[21];
                java.util.Vector vec = new java.util.Vector();
                vec.AddElement(new int[] { 4, 1 });//見習いを作る
                vec.AddElement(new int[] { 5, 1 });//見習いを解雇する
                vec.AddElement(new int[] { 6, 1 });//弟子を呼び戻す
                qlist1_ = new int[vec.Size()][];
                for (int n = 0; n < vec.Size(); n++)
                {
                    qlist1_[n] = (int[])vec.ElementAt(n);
                }
                UpdateLaboMenu();
                apdat_.ExecEvent(299);
            }
            else if (type_ == TYPE_CONSORT_RESULT)
            {
                game.field.FieldGroup myteam = apdat_.field_.myGroup_;
                chara_ = unit_.fighter_.pilot_;
                list1_ = new int[9];
                for (int n = 0; n < list1_.Length; n++)
                {
                    list1_[n] = 1;
                    for (int i = 0; i < myteam.unitList_.Size(); i++)
                    {
                        game.field.FieldUnit ccunit = (game.field.FieldUnit)myteam.unitList_.ElementAt(i);
                        if (ccunit == unit_)
                            continue;
                        // The rank per record starts at 1 and goes up for each teammate with a
                        // higher value.
                        if (unit_.records_[n] < ccunit.records_[n])
                            list1_[n]++;
                    }
                }
                // value1_ starts at 2 and the second cursor at 1.
                value1_ = 2;
                select2_ = 1;
            }
            else if (type_ == TYPE_AIRPLANE_BOOKLIST)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.airplaneData_.Length; n++)
                {
                    data.AirplaneData adata = apdat_.airplaneData_[n];
                    // Planes flagged 32 are left out of the book, and the rest are sorted by
                    // sort_.
                    if (adata == null || adata.Check(32))
                    {
                        continue;
                    }
                    vec.AddElement(new JInteger(n));
                }
                int[] ids = Util.IntegerVectorToIntAry(vec);
                for (int n = 0; n < ids.Length - 1; n++)
                {
                    for (int i = ids.Length - 1; i > n; i--)
                    {
                        if (apdat_.airplaneData_[ids[i - 1]].sort_ >
                            apdat_.airplaneData_[ids[i]].sort_)
                        {
                            Util.ArrayChange(ids, i - 1, i);
                        }
                    }
                }
                java.util.Vector vec1 = new java.util.Vector();
                java.util.Vector vec2 = new java.util.Vector();
                // Plane types 0 to 6 become tabs. list1_ holds the non-empty types, and qlist1_[n]
                // holds their plane ids in sort order.
                for (int n = 0; n < 7; n++)
                {
                    vec = new java.util.Vector();
                    for (int i = 0; i < ids.Length; i++)
                    {
                        if (apdat_.airplaneData_[ids[i]].type_ == n)
                        {
                            vec.AddElement(new JInteger(ids[i]));
                        }
                    }
                    if (vec.Size() == 0)
                        continue;
                    vec1.AddElement(new JInteger(n));
                    vec2.AddElement(Util.IntegerVectorToIntAry(vec));
                }
                list1_ = Util.IntegerVectorToIntAry(vec1);
                qlist1_ = new int[vec2.Size()][];
                for (int n = 0; n < vec2.Size(); n++)
                {
                    qlist1_[n] = (int[])vec2.ElementAt(n);
                }
            }
            else if (type_ == TYPE_NEW_FLOOR || type_ == TYPE_ADD_FLOOR ||
                type_ == TYPE_NEW_LUNCH || type_ == TYPE_NEW_TRAINING || type_ == TYPE_GIFT ||
                 type_ == TYPE_WAIRO_GIFT || type_ == TYPE_PHOTO_BONUS || type_ == TYPE_NEW_PARTS ||
                 type_ == TYPE_GUEST)
            {
                resEvents_ = new ResourceManager[7];
                // New and added floors also load the hangar images of their floor data, plus image
                // set 1 when the floor has flag 16.
                if (type_ == TYPE_NEW_FLOOR || type_ == TYPE_ADD_FLOOR)
                {
                    if (floorData_.Check(16))
                        apdat_.UseSebImages(apdat_.resHangar_.seb[1]);
                    apdat_.UseSebImages(apdat_.resHangar_.seb[floorData_.seb_]);
                }
                eventIds_ = new int[] { 2 };
                SetEvent(0);
                jingle_ = 4;
                // A gift with arg1_ 1 builds a viewport on the challenge contact's unit.
                if (type_ == TYPE_GIFT && arg1_ == 1)
                {
                    MakeViewport(apdat_.challengeContact_.unit_);
                }
            }
            else if (type_ == TYPE_CARD_REPAINT)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < 4; n++)
                {
                    // The other three of the four card types are offered. Example: card type 2
                    // gives {0, 1, 3}.
                    if (n != card_.type_)
                        vec.AddElement(new JInteger(n));
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
            }
            else if (type_ == TYPE_TOWN_GROWTH)
            {
                data.Character[][] arr = JTool.MakeArray<data.Character[][]>(new int[] { 2, 2 });
                int count1 = 0;
                int count2 = 0;
                for (; count1 < apdat_.battleTeam_.Length; count1++)
                {
                    data.Character chara =
                        apdat_.battleTeam_[count1];
                    if (chara == null || chara.head_ == -1)
                        continue;
                    // Characters with a head are laid out on a 2x2 grid in team order.
                    arr[count2 / 2][count2 % 2] = chara;
                    count2++;
                }
                object_ = arr;
                // Row 0 counts defeated enemies, stepping by enemies / 20, which can be 0. Row 1
                // counts town growth.
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { 2, 10 });
                qlist1_[0][5] = -10;
                qlist1_[1][5] = -1;
                int[] pleft = qlist1_[0];
                pleft[0] = 0;
                pleft[1] = apdat_.field_.defeatEnemies_;
                pleft[3] = (pleft[1] / 20);
                pleft = qlist1_[1];
                pleft[0] = town_.growth_;
                float get = 0;
                // Example: stage 3 gives a base of 5 + 2 * 1.5 = 8. With no enemies, revise 100
                // and industry 0, the stored gain is 800.
                get += 5 + (stage_.stageNo_ - 1) * 1.5f;
                float add = 2;
                // Each defeated enemy adds growth that falls off geometrically. For example, 3
                // enemies add 2 + 1.7 + 1.445.
                for (int n = 0; n < apdat_.field_.defeatEnemies_; n++)
                {
                    get += add;
                    add *= 0.85f;
                }
                get = get * town_.growthRevise_ / 100f;
                get += get * apdat_.field_.myGroup_.GetIndustry() / 100f;
                // Growth is stored multiplied by 100, for two decimal places.
                pleft[1] = (int)(get * 100);
                pleft[3] = AppData.ClampMax(AppData.ClampMin(pleft[1] / 2, 1), TYPE_PAWN_SHOP);
            }
            else if (type_ == TYPE_ADV_SPECIAL_BONUS)
            {
                int[] idnums = null;
                // arg1_ 0 uses the stage's first-clear prize, and any other value uses its
                // achievement prize.
                if (arg1_ == 0)
                {
                    idnums = new int[] {stage_.firstPrizeItem_, stage_.firstPrizeItemNum_};
                }
                else
                {
                    idnums = new int[] {stage_.achievePrizeItem_, stage_.achievePrizeItemNum_};
                }
                data_ = apdat_.MakeRandomItem(idnums[0], idnums[1],
                    stage_.GetAttribute(), false, stage_);
                // When the random roll gives nothing, the fixed prize id and count are used.
                if (data_ == null)
                {
                    data_ = apdat_.UnpackElements(idnums[0]);
                    data_.SetOption(idnums[1]);
                }
                // The friend form's resources are loaded before this screen shows the prize.
                system.form.FriendForm.LoadResource();
            }
            else if (type_ == TYPE_DECORATION_INFO)
            {
                java.util.Vector vec = new java.util.Vector();

                for (int n = 0; n < apdat_.decorationData_.Length; n++)
                {
                    data.DecorationData ddata = apdat_.decorationData_[n];
                    if (ddata == null)
                    {
                        continue;
                    }
                    if (ddata.state_ == 1 || ddata.acquireRank_ > 0)
                    {
                        if (decoration_ == ddata)
                        {
                            // page_ is set before the id is added, so it equals the new entry's
                            // position in the list.
                            page_ = vec.Size();
                        }
                        vec.AddElement(new JInteger(n));
                    }
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
            }
            else if (type_ == TYPE_ACQUIRE_DECORATION || type_ == TYPE_RATING_UP || type_ == TYPE_ENDING)
            {
                resEvents_ = new ResourceManager[7];
                eventIds_ = new int[] { 4 };
                SetEvent(0);

                if (type_ == TYPE_ACQUIRE_DECORATION)
                {
                    // With no decoration given, the first decoration whose acquireOk_ is set is
                    // used.
                    if (decoration_ == null)
                    {
                        for (int n = 0; n < apdat_.decorationData_.Length; n++)
                        {
                            data.DecorationData ddata = apdat_.decorationData_[n];
                            if (ddata != null && ddata.acquireOk_)
                            {
                                decoration_ = ddata;
                                break;
                            }
                        }
                    }
                    // The 7 by 11 table is built first, and then every row is replaced by its own
                    // prize-object array.
                    qlist1_ = JTool.MakeArray<int[][]>(new int[] { 7, 11 });
                    qlist1_[0] = MakePrizeObject(0, 0, -60, -2, 0, 1, Util.Random(10));
                    qlist1_[3] = MakePrizeObject(0, -1, TYPE_TEAM_REGIST, -4, 0, 3, Util.Random(10));
                    qlist1_[6] = MakePrizeObject(0, 20, TYPE_LOTTERY_SELECT, 4, 0, 3, 0);
                    qlist1_[5] = MakePrizeObject(0, 21, TYPE_CREATE_PC, 2, 0, 3, Util.Random(10));
                    qlist1_[4] = MakePrizeObject(0, apdat_.GetLeader().id_, -10, 2, 0, 1, Util.Random(10));
                    qlist1_[1] = MakePrizeObject(0, -1, -67, 3, 0, 1, Util.Random(10));
                    qlist1_[2] = MakePrizeObject(0, -1, -80, 4, 0, 1, Util.Random(10));
                    java.util.Vector members = new java.util.Vector();
                    for (int n = 0; n < apdat_.members_.Size(); n++)
                    {
                        data.Character member = (data.Character)apdat_.members_.ElementAt(n);
                        if (member.IsMercenary())
                        {
                            members.AddElement(member);
                        }
                    }
                    // Mercenaries are shuffled and the pupil goes first. The first two fill the
                    // prize rows 1 and 2.
                    for (int n = 0; n < members.Size(); n++)
                    {
                        // Each position is swapped with a random one, and the pupil is then put in
                        // front of the shuffled mercenaries.
                        Util.ArrayChange(members, n, Util.Random(members.Size()));
                    }
                    if (apdat_.GetPupil() != null)
                        members.InsertElementAt(apdat_.GetPupil(), 0);
                    for (int n = 0; n < 2 && n < members.Size(); n++)
                    {
                        data.Character chara = (data.Character)members.ElementAt(n);
                        qlist1_[1 + n][1] = chara.id_;
                    }
                }
                else if (type_ == TYPE_RATING_UP || type_ == TYPE_ENDING)
                {
                    java.util.Vector prizes = new java.util.Vector();
                    ary2_ = new java.util.Vector();
                    java.util.Vector v = new java.util.Vector();
                    // The rating and ending screens show the leader, then every pupil, then every
                    // mercenary.
                    v.AddElement(apdat_.GetLeader());
                    for (int n = 0; n < apdat_.pupilList_.Size(); n++)
                    {
                        data.Character member = (data.Character)apdat_.pupilList_.ElementAt(n);
                        v.AddElement(member);
                    }
                    for (int n = 0; n < apdat_.members_.Size(); n++)
                    {
                        data.Character chara = (data.Character)apdat_.members_.ElementAt(n);
                        if (chara.IsMercenary())
                            v.AddElement(chara);
                    }
                    int y = -10;
                    int ycount = 0;
                    if (v.Size() > 3)
                        ycount += 2;
                    int[] lineArr = null;
                    for (int n = 0; n < v.Size(); n++)
                    {
                        int vpc;
                        int mx;
                        int cx;
                        // The leader stands alone, entries 1 and 2 form a row of two, and later
                        // entries form rows of three. Example: entries 1 and 2 get x positions -26
                        // and 2.
                        if (n == 0)
                        {//主ﾊﾟｲﾛｯﾄ
                            vpc = 1;
                            mx = 0;
                            cx = 0;
                        }
                        else if (n < 3)
                        {
                            vpc = 2;
                            mx = n - 1;
                            cx = 1;
                        }
                        else
                        {
                            vpc = 3;
                            // Rows past the third are ordered right to left within a row of 3.
                            mx = (1 - (n - 3) + 3) % 3;
                            cx = 2;
                        }
                        int dist = 28;
                        data.Character rowChara = (data.Character)v.ElementAt(n);
                        lineArr = MakePrizeObject(0, rowChara.id_, y - (vpc - 1) * dist / 2 + mx * dist - cx * 2,
                            ycount - cx * 3, 0, 1, Util.Random(10));
                        prizes.AddElement(lineArr);
                    }
                    lineArr = MakePrizeObject(1, 0, -70, -5, 0, 1, Util.Random(10));
                    prizes.AddElement(lineArr);
                    int basX = 0;
                    // The ending shifts the two rewards 20 and 21 right by 15. It also adds three
                    // extra objects with column 5 set to 1 and loads two field image sets.
                    if (type_ == TYPE_ENDING)
                        basX = 15;
                    lineArr = MakePrizeObject(1, 20, 50 + basX, -2, 0, 3, Util.Random(10));
                    prizes.AddElement(lineArr);
                    lineArr = MakePrizeObject(1, 21, TYPE_SALVAGE + basX, 1, 0, 3, Util.Random(10));
                    prizes.AddElement(lineArr);
                    lineArr = MakePrizeObject(2, -1, TYPE_MERCENARY_EXPIRED, -7, 0, 3, Util.Random(10));
                    prizes.AddElement(lineArr);
                    if (type_ == TYPE_ENDING)
                    {
                        lineArr = MakePrizeObject(1, 27, 38, -4, 0, 3, Util.Random(10));
                        lineArr[5] = 1;
                        prizes.AddElement(lineArr);
                        lineArr = MakePrizeObject(1, 28, TYPE_TARGET_SELECT, -1, 0, 3, Util.Random(10));
                        lineArr[5] = 1;
                        prizes.AddElement(lineArr);
                        lineArr = MakePrizeObject(1, 7, TYPE_LOTTERY_SELECT, 2, 0, 3, Util.Random(10));
                        lineArr[5] = 1;
                        prizes.AddElement(lineArr);
                        apdat_.UseSebImages(apdat_.resField_.seb[TYPE_CHARA_JOB]);
                        apdat_.UseSebImages(apdat_.resField_.seb[6]);
                    }
                    // Prizes are sorted by column 3 (depth), so the nearer ones are drawn later.
                    for (int n = 0; n < prizes.Size() - 1; n++)
                    {
                        for (int i = prizes.Size() - 1; i > n; i--)
                        {
                            int[] prev = (int[])prizes.ElementAt(i - 1);
                            int[] next = (int[])prizes.ElementAt(i);
                            if (prev[3] > next[3])
                            {
                                Util.ArrayChange(prizes, i - 1, i);
                            }
                        }
                    }
                    qlist1_ = new int[prizes.Size()][];
                    for (int n = 0; n < prizes.Size(); n++)
                    {
                        qlist1_[n] = (int[])prizes.ElementAt(n);
                    }
                    // The effect image sets 208 to 210 are loaded for the prize display.
                    apdat_.UseSebImages(apdat_.resEffect_.seb[208]);
                    apdat_.UseSebImages(apdat_.resEffect_.seb[209]);
                    apdat_.UseSebImages(apdat_.resEffect_.seb[210]);
                }
                java.util.Vector[] vecs =
                {
                    new java.util.Vector(), new java.util.Vector()
                };
                // Each vector lists every frame number of image sets 1 and 2 of event 4.
                for (int n = 0; n < resEvents_[4].seb[1].GetMaxFrame(); n++)
                {
                    vecs[0].AddElement(new JInteger(n));
                }
                for (int n = 0; n < resEvents_[4].seb[2].GetMaxFrame(); n++)
                {
                    vecs[1].AddElement(new JInteger(n));
                }
                int[] in_rank = new int[2];
                // The decoration screen bases both sparkle counts on the acquired rank of the
                // decoration. The rating screens use save value TYPE_TEAM_REGIST within the team
                // rating range.
                if (type_ == TYPE_ACQUIRE_DECORATION)
                {
                    in_rank[0] = Graph.Easing(vecs[0].Size() * 50 / TYPE_PAWN_SHOP, vecs[0].Size(),
                        decoration_.GetRankMax() - 1, decoration_.acquireRank_, 0);
                    in_rank[1] = Graph.Easing(vecs[1].Size() / 4, vecs[1].Size(),
                        decoration_.GetRankMax() - 1, decoration_.acquireRank_, 0);
                }
                else
                {
                    in_rank[0] = Graph.Easing(vecs[0].Size() * 50 / TYPE_PAWN_SHOP, vecs[0].Size(),
                        apdat_.teamRatingData_.Length - 1, (int)apdat_.save_.ints[TYPE_TEAM_REGIST],
                        0);
                    in_rank[1] = Graph.Easing(vecs[1].Size() / 4, vecs[1].Size(),
                        apdat_.teamRatingData_.Length - 1, (int)apdat_.save_.ints[TYPE_TEAM_REGIST],
                        0);
                }
                java.util.Vector sparkles = new java.util.Vector();
                for (int n = 0; n < in_rank.Length; n++)
                {
                    int[] w = new int[vecs[n].Size()];
                    for (int i = 0; i < w.Length; i++)
                    {
                        if (i % 3 == n)
                        {
                            w[i] = TYPE_PAWN_SHOP;
                        }
                        else
                        {
                            w[i] = 10;
                        }
                    }
                    // Sparkle frames are chosen by weight without repeats, with every third frame
                    // weighted by the TYPE_PAWN_SHOP value. The number of sparkles grows with rank
                    // along an easing curve.
                    for (int i = 0; i < in_rank[n]; i++)
                    {
                        // Setting the chosen weight to 0 prevents a frame from being picked twice.
                        // Each sparkle is {layer, frame, random value below TYPE_PAWN_SHOP}.
                        int ext = Util.RandomChoice(w);
                        int choice = (((JInteger)vecs[n].ElementAt(ext)).IntValue());
                        sparkles.AddElement(new int[] { n, choice, Util.Random(TYPE_PAWN_SHOP) });
                        w[ext] = 0;
                    }
                }
                qlist2_ = new int[sparkles.Size()][];
                for (int n = 0; n < sparkles.Size(); n++)
                {
                    qlist2_[n] = (int[])sparkles.ElementAt(n);
                }
                offscreen_ = Offscreen.CreateOffscreen(DynamicRender, StaticRender, GetLayoutMethod, 0);
            }
            else if (type_ == TYPE_BELL_EXEC)
            {
                resEvents_ = new ResourceManager[7];
                eventIds_ = new int[] { 2 };
                SetEvent(0);
                clist1_ = stage_.GetMap();
                qlist1_ = JTool.MakeArray<int[][]>(new int[] { 2, 10 });
                // Level and casket value 3 are read before and after UseBell. Row 2 holds the
                // difference, for example level 3 to 5 gives 2.
                qlist1_[0][0] = stage_.GetLevel();
                qlist1_[1][0] = stage_.GetCasketInfo()[3];
                stage_.UseBell();
                qlist1_[0][1] = stage_.GetLevel();
                qlist1_[1][1] = stage_.GetCasketInfo()[3];
                qlist1_[0][2] = qlist1_[0][1] - qlist1_[0][0];
                qlist1_[1][2] = qlist1_[1][1] - qlist1_[1][0];
            }
            else if (type_ == TYPE_DEBUG_TIMEADVANCE)
            {
                // The name says seconds, but this value is a difference of millisecond timestamps.
                long seconds = AppData.GetTimeMillis() - (long)apdat_.save_.lngs[13];
                list1_ = AppData.GetTimeElements(seconds);
            }
            else if (type_ == TYPE_MINSTREL)
            {
                chara_ = apdat_.characters_[16];
                long[][] details = apdat_.GetPlayPointDetails();
                valueL1_ = apdat_.GetPlayPoint();
                // The play point is saved to the system save before the events, so it persists
                // even if the screen is closed.
                apdat_.sysSave_.lngs[0] = (bririlin.unity.util.SecureLong)valueL1_;
                apdat_.sysSave_.strs[0] = apdat_.save_.strs[0];
                apdat_.SaveSystem();
                if (!apdat_.CheckAlreadyEvent(380))
                {
                    apdat_.ExecEvent(380);
                }
                else
                {
                    // A play point at or below the last one runs event 381.
                    if (valueL1_ <= apdat_.lastPlayPoint_)
                    {//前回のプレイポイントより減少してるとき
                        apdat_.ExecEvent(381);
                    }
                    else
                    {
                        long added = 0;
                        int eventId = 381;
                        string param1 = string.Empty;
                        for (int n = 0; n < details.Length; n++)
                        {
                            // The category with the largest gain since the last visit chooses the
                            // event. Categories 2 and 3 are skipped when they have nothing to
                            // report.
                            long point = details[n][1] - apdat_.lastPlayPointDetails_[n][1];
                            // added starts at 0, so negative gains are skipped. Ties go to the
                            // later category, because only a strictly smaller gain is skipped.
                            if (point < added)
                                continue;
                            if (n == 1)
                            {
                                eventId = 382;
                            }
                            else if (n == 0)
                            {
                                eventId = 383;
                            }
                            else if (n == 2)
                            {
                                if (apdat_.playPointDecoId_ == -1)
                                    continue;
                                eventId = 384;
                                param1 = apdat_.decorationData_[apdat_.playPointDecoId_].GetName(apdat_.playPointDecoRank_);
                            }
                            else if (n == 3)
                            {
                                if (apdat_.playPointClearArea_ == -1)
                                    continue;
                                eventId = 385;
                                param1 = apdat_.areaData_[apdat_.playPointClearArea_].name_;
                            }
                            added = point;
                        }
                        // The event parameter is "name\tamount", with the amount written by Comma.
                        // When no category wins, it is event 381 with an empty name.
                        apdat_.ExecEvent(eventId, param1 + "\t" + Comma(added));
                    }
                }
                mode_ = 0;
                valueL2_ = 0;
                qlistL1_ = JTool.MakeArray<long[][]>(new int[] { details.Length, 10 });
                for (int n = 0; n < details.Length; n++)
                {
                    // Each row is {label, 0, target, step}, and the count runs from 0 to the
                    // target.
                    qlistL1_[n][0] = details[n][0];
                    qlistL1_[n][1] = 0;
                    qlistL1_[n][2] = details[n][1];
                    // The step for each count-up row is the value divided by an eased number of
                    // frames, at least 1.
                    qlistL1_[n][3] = AppData.ClampMin(qlistL1_[n][2] /
                        Graph.Easing(10L, 60L, 500000L, qlistL1_[n][2], 0), 1L);
                }
                value4_ = 0;//記録更新フラグ
                // A new high score is saved, and value4_ becomes 1 to mark the record.
                if (apdat_.playPointHighScore_ < valueL1_)
                {
                    apdat_.playPointHighScore_ = valueL1_;
                    value4_ = 1;
                }
                // This visit's play-point values become the baseline for the next one. The
                // recorded causes are then reset.
                apdat_.lastPlayPoint_ = valueL1_;
                for (int n = 0; n < qlistL1_.Length; n++)
                {
                    JSystem.Arraycopy(details[n], 0, apdat_.lastPlayPointDetails_[n], 0, details[n].Length);
                }
                apdat_.playPointDecoId_ = -1;
                apdat_.playPointDecoRank_ = 0;
                apdat_.playPointClearArea_ = -1;
                apdat_.playPointClearStage_ = -1;
            }
            else if (type_ == TYPE_LOGIN_BONUS || type_ == TYPE_ESTIMATE_BONUS)
            {
                frame2_ = 0;
                frame3_ = 0;
                ary2_ = new java.util.Vector();
                if (type_ == TYPE_LOGIN_BONUS)
                {
                    // Example: a streak of 4 gives 4 RP and 1 gold, and a streak of 15 gives 10
                    // RP. Medals from obtained wappens are added to the gold.
                    int coinGold = 0;
                    int coinRP = 0;
                    if ((int)apdat_.save_.ints[TYPE_PAWN_SHOP] >= 2)
                    {
                        coinGold = 1;
                        // From a streak of 2 days on, gold is 1 and RP is the streak length,
                        // capped at 10.
                        coinRP = AppData.ClampMax(1 + ((int)apdat_.save_.ints[TYPE_PAWN_SHOP] - 1) * 1, 10);
                    }
                    for (int n = 0; n < apdat_.wappenData_.Length; n++)
                    {
                        if (apdat_.wappenData_[n] != null && apdat_.wappenData_[n].HasGet())
                        {
                            coinGold += apdat_.wappenData_[n].medal_;
                        }
                    }
                    // The gold and RP amounts are shown as items 20 and 10, with the amount stored
                    // in option slot 1.
                    if (coinGold > 0)
                        ary2_.Add(new game.DataPack(
                            apdat_.itemData_[
                                20
                            ]).SetOption(0, coinGold));
                    if (coinRP > 0)
                        ary2_.Add(new game.DataPack(
                            apdat_.itemData_[
                                10
                            ]).SetOption(0, coinRP));
                }
                else
                {
                    // The estimate bonus shows data_'s item with the count from data_'s first
                    // option value.
                    ary2_.Add(new game.DataPack(data_.GetItemData()).SetOption(0, data_.opt_[0]));
                }
                for (int n = 0; n < ary2_.Size(); n++)
                {
                    game.DataPack pack = (game.DataPack)ary2_.ElementAt(n);
                    // value1_ becomes the largest bonus amount, which is then used to pace the
                    // animation.
                    if (((int)pack.opt_[1]) > value1_)
                    {
                        value1_ = ((int)pack.opt_[1]);
                    }
                }
                value2_ = 0;
                value3_ = 0;
                value4_ = 0;
                if (type_ == TYPE_LOGIN_BONUS && (int)apdat_.save_.ints[TYPE_PAWN_SHOP] >= 2)
                {
                    if (!apdat_.CheckAlreadyEvent(388))
                    {
                        apdat_.ExecEvent(388);
                    }
                }
                // This branch returns early, so SetSoftlabel and the second chain do not run for
                // these types.
                return true;
            }
            else if (type_ == TYPE_LOST_COMMAND_MENU)
            {
                // Menu 44 is enabled only when GetAirplaneMax is positive. These menu screens also
                // return before SetSoftlabel.
                AddMenu(44, (apdat_.GetAirplaneMax() > 0) ? 1 : 0);
                AddMenu(45, 1);
                return true;
            }
            else if (type_ == TYPE_CHARA_COMMAND_MENU)
            {
                AddMenu(43, chara_.CheckJobChange() ? 1 : 0);
                // Menu 43 follows CheckJobChange. Menu 27 is disabled (0) for type-3 characters.
                AddMenu(27, (chara_.type_ == 3) ?
                        0 : 1);
                return true;
            }
            else if (type_ == TYPE_PLANE_SORT_MENU)
            {
                AddMenu(34, 1);
                AddMenu(28, 1);
                AddMenu(29, 1);
                AddMenu(30, 1);
                AddMenu(31, 1);
                AddMenu(32, 1);
                AddMenu(33, 1);
                // The sort menu starts at x 0 and at the bottom of the game area, and list2_ keeps
                // 20 drawn heights.
                x_ = 0;
                y_ = view_.GetGameHeight();
                list2_ = new int[20];//描画した高さを入れる
            }
            else if (type_ == TYPE_SE_BOOK)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.specialEffectData_.Length; n++)
                {
                    data.SpecialEffectData sdata = apdat_.specialEffectData_[n];
                    // Only effects in state 1 are listed, and this branch also returns early.
                    if (sdata == null || sdata.state_ != 1)
                    {
                        continue;
                    }
                    vec.AddElement(new JInteger(n));
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
                return true;
            }
            else if (type_ == TYPE_ATTRIBUTE_CHART)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.attributeData_.Length; n++)
                {
                    data.AttributeData adata = apdat_.attributeData_[n];
                    // list1_ holds attributes passing Check(1) and list2_ those passing Check(2).
                    // An attribute can be in both.
                    if (adata == null || !adata.Check(1))
                    {
                        continue;
                    }
                    vec.AddElement(new JInteger(n));
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
                vec = new java.util.Vector();
                for (int n = 0; n < apdat_.attributeData_.Length; n++)
                {
                    data.AttributeData adata = apdat_.attributeData_[n];
                    if (adata == null || !adata.Check(2))
                    {
                        continue;
                    }
                    vec.AddElement(new JInteger(n));
                }
                list2_ = Util.IntegerVectorToIntAry(vec);
                return true;
            }
            else if (type_ == TYPE_TOWN_INFO)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.townData_.Length; n++)
                {
                    data.TownData tdata = apdat_.townData_[n];
                    if (tdata == null || tdata.state_ != 1)
                    {
                        continue;
                    }
                    vec.AddElement(new JInteger(n));
                    if (town_ == tdata)
                    {
                        // page_ is set to the position of town_ among the listed towns.
                        page_ = vec.Size() - 1;
                    }
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
                aryList_ = new java.util.Vector[list1_.Length];
                for (int n = 0; n < aryList_.Length; n++)
                {
                    data.TownData tdata = apdat_.townData_[list1_[n]];
                    // Each town's sale items are updated first. The listing then follows the same
                    // rules as the town shop.
                    tdata.UpdateSaleItems();
                    vec = new java.util.Vector();
                    for (int i = 0; i < tdata.items_.Length; i++)
                    {
                        int[] arr = tdata.items_[i];
                        int max = tdata.GetItemMax(i);
                        if (tdata.salesNum_[i] <= 0)
                        {
                            continue;
                        }
                        if (arr[1] == 1 || tdata.buyItemNum_[i] < arr[5])
                        {
                            game.DataPack pack =
                                apdat_.UnpackElements(arr[0]);
                            int remain = AppData.ClampMin(max - tdata.buyItemNum_[i], 0);
                            pack.SetOption(new int[] {
                                remain, i
                            });
                            vec.AddElement(pack);
                        }
                    }
                    for (int i = 0; i < vec.Size() - 1; i++)
                    {
                        for (int j = vec.Size() - 1; j > i; j--)
                        {
                            game.DataPack pack1 =
                                (game.DataPack)vec.ElementAt(j - 1);
                            game.DataPack pack2 =
                                (game.DataPack)vec.ElementAt(j);
                            if (pack1.opt_[0] <= 0 && pack2.opt_[0] > 0)
                            {
                                Util.ArrayChange(vec, j - 1, j);
                            }
                        }
                    }
                    aryList_[n] = vec;
                }
            }
            else if (type_ == TYPE_AIRPLANE_BOOK)
            {
                airplane_ = new game.Airplane();
                // The book plane is built from the data at list1_[page_], so the caller must set
                // both.
                airplane_.Init(apdat_.airplaneData_[list1_[page_]]);
            }
            else if (type_ == TYPE_METHODLOAD)
            {
            }
            else if (type_ == TYPE_EQUIP_ITEM)
            {
                java.util.Vector vec = new java.util.Vector();
                // arg1_ is the equip slot, and EQUIP_TO_CATEGORY gives the item category for it.
                int category = data.Character.EQUIP_TO_CATEGORY[
                        arg1_];
                for (int n = 0; n < apdat_.items_.Length; n++)
                {
                    game.Item item = apdat_.items_[n];
                    if (item != null && item.GetCategoryId() == category)
                    {
                        // Items with stock are offered, and so is the equipped item even at zero
                        // stock.
                        if (item.GetStock() > 0 || item.Equals(item_))
                        {
                            vec.AddElement(new game.DataPack(item));
                        }
                    }
                }
                if (item_ != null)
                {
                    // A null entry at the front is the choice for unequipping, offered only when
                    // an item is equipped.
                    vec.InsertElementAt(null, 0);
                }
                ary1_ = vec;
                DataSort(ary1_);
                if (item_ != null)
                {
                    for (int n = 0; n < ary1_.Size(); n++)
                    {
                        game.DataPack pack = (game.DataPack)ary1_.ElementAt(n);
                        if (pack != null && pack.GetItem().id_ ==
                            item_.id_)
                        {
                            select_ = n;
                            ScrollUpdate(
                                ary1_.Size(),
                                6);
                            break;
                        }
                    }
                }
                // Opening this list with any entry ends event 529, the tutorial that the equipment
                // screens start.
                if (vec.Size() > 0)
                    apdat_.EndEvent(529);
            }
            else if (type_ == TYPE_INVENTORY_SELECT)
            {
                // object_ holds an int array whose first value is the current item id, or -1 for
                // none.
                int[] arr = (int[])object_;
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.itemData_.Length; n++)
                {
                    data.ItemData idata = apdat_.itemData_[n];
                    if (idata == null || idata.category_ != 0)
                    {
                        continue;
                    }
                    if (!idata.IsBattle() && !idata.IsField())
                    {
                        continue;
                    }
                    // An out-of-stock item is kept only when it is the current one, or when the
                    // tool-shop flag is set and the item is sold normally.
                    if (idata.GetStock() <= 0 && arr[0] !=
                        idata.id_ &&
                        !(apdat_.Check(1099511627776L) && idata.shopSale_ && idata.isSaleNormal_))
                    {
                        continue;
                    }
                    vec.Add(new JInteger(idata.id_));
                }
                // A leading -1 is the choice for clearing the slot, offered only when a slot item
                // is set.
                if (arr[0] != -1)
                {
                    vec.InsertElementAt(new JInteger(-1), 0);
                }
                list1_ = Util.IntegerVectorToIntAry(vec);
                if (arr[0] != -1)
                {
                    for (int n = 0; n < list1_.Length; n++)
                    {
                        if (list1_[n] == arr[0])
                        {
                            select_ = n;
                        }
                    }
                    ScrollUpdate(list1_.Length, 6);
                }
            }
            else if (type_ == TYPE_USE_INVENTORY_SELECT)
            {
                // This bubble pass packs the null inventory slots to the end, keeping the order of
                // the remaining items.
                for (int n = 0; n < apdat_.advInventory_.Length - 1; n++)
                {
                    for (int i = apdat_.advInventory_.Length - 1; i > n; i--)
                    {
                        if (apdat_.advInventory_[i - 1] == null &&
                            apdat_.advInventory_[i] != null)
                        {
                            data.ItemData idata =
                                apdat_.advInventory_[i];
                            apdat_.advInventory_[i] =
                                apdat_.advInventory_[i - 1];
                            apdat_.advInventory_[i - 1] = idata;
                        }
                    }
                }
                list1_ = new int[apdat_.advInventory_.Length];
                for (int n = 0; n < apdat_.advInventory_.Length; n++)
                {
                    list1_[n] = -1;
                    if (apdat_.advInventory_[n] != null)
                        list1_[n] = apdat_.advInventory_[n].toolSkilId_;
                }
            }
            else if (type_ == TYPE_USE_TOOL_SELECT)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.toolCafes_.Length; n++)
                {
                    data.ItemData idata = apdat_.toolCafes_[n];
                    if (idata.GetStock() > 0)
                        vec.Add(new JInteger(idata.id_));
                }
                bool unfound_flag = false;
                qlist1_ = new int[vec.Size()][];
                for (int n = 0; n < vec.Size(); n++)
                {
                    qlist1_[n] = new int[3];
                    qlist1_[n][0] = ((JInteger)vec.ElementAt(n)).IntValue();
                    qlist1_[n][1] = -1;
                    qlist1_[n][2] = -1;
                    // Only the first tool that matches the one running in TYPE_ADD_FLOOR gets a
                    // countdown in seconds, minimum 1. If none matches, the running marker is
                    // cleared.
                    if ((int)apdat_.save_.ints[TYPE_ADD_FLOOR] == qlist1_[n][0] && !unfound_flag)
                    {
                        // Example: a duration of 600,000 ms with 150,000 ms elapsed gives 450
                        // seconds left and a total of 600.
                        qlist1_[n][1] = (int)(((long)apdat_.save_.lngs[23] - (AppData.GetTimeMillis() - (long)apdat_.save_.lngs[22])) / (1000));
                        if (qlist1_[n][1] <= 0)
                            qlist1_[n][1] = 1;
                        qlist1_[n][2] = (int)((long)apdat_.save_.lngs[23] / (1000));
                        unfound_flag = true;
                    }
                }
                if ((int)apdat_.save_.ints[TYPE_ADD_FLOOR] != -1 && !unfound_flag)
                {
                    apdat_.save_.ints[TYPE_ADD_FLOOR] = (bririlin.unity.util.SecureInt)(-1);
                }
                // Opening this screen ends event 514.
                apdat_.EndEvent(514);
            }
            else if (type_ == TYPE_USE_TOOL)
            {
                resEvents_ = new ResourceManager[7];
                eventIds_ = new int[] { 5 };
                SetEvent(0);
                // Event 515 runs once, in mode 0, for a tool whose use time is positive.
                if (mode_ == 0 && itemData_.GetUseItemTime(0) > 0 && !apdat_.CheckAlreadyEvent(515))
                {
                    apdat_.ExecEvent(515, itemData_.GetName());
                }
            }
            else if (type_ == TYPE_COMPOSE_MATERIAL)
            {//合成素材
                // Five empty material slots start as null, and ary2_ holds the candidates with
                // their counts in option slot 1.
                ary1_ = new java.util.Vector();
                for (int n = 0; n < 5; n++)
                {
                    ary1_.Add(null);
                }
                ary2_ = new java.util.Vector();
                for (int n = 0; n < apdat_.items_.Length; n++)
                {
                    game.Item item = apdat_.items_[n];
                    if (item == null || item.GetCategoryId() != 2)
                    {
                        continue;
                    }
                    int max = (int)item.GetStock();
                    if (max <= 0)
                    {
                        continue;
                    }
                    ary2_.Add(new game
                        .DataPack(item).SetOption(0, max));
                }
                ary3_ = new java.util.Vector();
                // With a target plane, every other plane is a candidate. Otherwise every other
                // loose part is one.
                if (airplane_ != null)
                {//与えられた機体以外は選べるように
                    for (int n = 0; n < apdat_.airplanes_.Size(); n++)
                    {
                        game.Airplane airplane = (game.Airplane)apdat_.airplanes_.ElementAt(n);
                        if (airplane == airplane_)
                            continue;
                        ary2_.Add(new game.DataPack(airplane).SetOption(0, 1));
                    }
                }
                else
                {
                    for (int n = 0; n < apdat_.parts_.Size(); n++)
                    {
                        game.Parts parts = (game.Parts)apdat_.parts_.ElementAt(n);
                        if (parts == parts_)
                            continue;
                        ary2_.Add(new game.DataPack(parts).SetOption(0, 1));
                    }
                }
            }
            else if (type_ == TYPE_COMPOSE_EXECUTE)
            {
                java.util.Vector vec = new java.util.Vector();
                // Empty slots are dropped, so ary1_ holds only the chosen materials, in slot
                // order.
                for (int n = 0; n < ary1_.Size(); n++)
                {
                    game.DataPack pack = (game.DataPack)ary1_.ElementAt(n);
                    if (pack != null)
                        vec.Add(pack);
                }
                ary1_ = vec;

                objMan_ = new SubForm.MyObjectManager();
                SubForm.MyObject mo = objMan_.Add(0, 0,
                    120f, 0f, 0f, 0, 0, null, 0, -1);
                if (airplane_ != null)
                    mo.data = new game.DataPack(airplane_);
                else
                    mo.data = new game.DataPack(parts_);
                for (int n = 0; n < ary1_.Size(); n++)
                {
                    mo = objMan_.Add(1, n,
                       0f, 0f, 0f, 20, 0, null, 0, -1);
                    mo.data = (game.DataPack)ary1_.ElementAt(n);
                    // The materials fan out 33 degrees apart, centered on 0. For example, 3 items
                    // sit at -33, 0 and 33.
                    mo.angle = -(vec.Size() - 1) * 33 / 2 + 33 * n;
                    // The count starts at 0, -1, -2 and so on, in material order.
                    mo.count = -(n * 1);
                }
                objMan_.Add(3, 0,
               0f, 0f, 0f, 5, 0, null, 0, -1);
                // There is a 1-in-8 chance of a great success, which doubles the experience.
                value1_ = (Util.Random(8) == 0) ? 1 : 0;//大成功
                list1_ = new int[3];
                for (int n = 0; n < ary1_.Size(); n++)
                {
                    // Example: materials worth 30 and 20 give 50, doubled to 100 on a great
                    // success. list1_[1] copies it and list1_[2] is the level.
                    list1_[0] += apdat_.GetComposeExp((game.DataPack)ary1_.ElementAt(n));
                }
                if (value1_ == 1)
                    list1_[0] *= 2;
                list1_[1] = list1_[0];
                list1_[2] = (airplane_ != null) ? airplane_.level_ : parts_.level_;
                // The 22 plane specs or 18 part specs are saved in column 0 before the compose
                // runs.
                if (airplane_ != null)
                {
                    qlist1_ = new int[22][];
                    for (int n = 0; n < qlist1_.Length; n++)
                    {
                        qlist1_[n] = new int[10];
                        qlist1_[n][0] = airplane_.GetSpeck(n);
                    }
                }
                else
                {
                    qlist1_ = new int[18][];
                    for (int n = 0; n < qlist1_.Length; n++)
                    {
                        qlist1_[n] = new int[10];
                        qlist1_[n][0] = parts_.GetSpeck(n);
                    }
                }
            }
            else if (type_ == TYPE_LOBBY)
            {
                if (apdat_.resLobby_ != null)
                {
                    apdat_.resLobby_.Dispose();
                    apdat_.resLobby_ = null;
                }
                apdat_.resLobby_ = new ResourceManager().SetRecordNameBits(0);
                // Any old lobby resource is disposed, then the lobby images are loaded from record
                // 1, 23.
                apdat_.resLobby_.Load(RecordStore.ReadRecord(1, 23));
            }
            else if (type_ == TYPE_CONTACT)
            {
                // object_ must hold an OtherTeam, and a viewport is made on its unit.
                list1_ = new int[] { 3, 2, 4 };
                game.field.OtherTeam team = (game.field.OtherTeam)object_;
                MakeViewport(team.unit_);
            }
            else if (type_ == TYPE_CREATURE_LIST)
            {
                java.util.Vector vec = new java.util.Vector();
                for (int n = 0; n < apdat_.creatureData_.Length; n++)
                {
                    data.CreatureData cdata = apdat_.creatureData_[n];
                    // Creatures whose best photo rank is not -1 are listed.
                    if (cdata != null && cdata.photoBestRank_ != -1)
                    {
                        vec.Add(new JInteger(cdata.id_));
                    }
                }
                int[] ids = Util.IntegerVectorToIntAry(vec);
                for (int n = 0; n < ids.Length - 1; n++)
                {
                    for (int i = ids.Length - 1; i > n; i--)
                    {
                        int val1 = apdat_.creatureData_[ids[i - 1]].attribute_ * TYPE_PAWN_SHOP +
                            apdat_.creatureData_[ids[i - 1]].strength_;
                        int val2 = apdat_.creatureData_[ids[i]].attribute_ * TYPE_PAWN_SHOP +
                            apdat_.creatureData_[ids[i]].strength_;
                        // The key is attribute times the TYPE_PAWN_SHOP value plus strength, so
                        // the attribute decides first while strength stays below that value.
                        if (val1 > val2)
                        {
                            Util.ArrayChange(ids, i - 1, i);
                        }
                    }
                }
                System.Collections.Generic.List<int> sid = new System.Collections.Generic.List<int>();
                System.Collections.Generic.List<int[]> tas = new System.Collections.Generic.List<int[]>();
                for (int n = 0; n < apdat_.attributeData_.Length; n++)
                {
                    System.Collections.Generic.List<int> ite2 = new System.Collections.Generic.List<int>();
                    for (int i = 0; i < ids.Length; i++)
                    {
                        if (apdat_.creatureData_[ids[i]].attribute_ == n)
                        {
                            ite2.Add(ids[i]);
                        }
                    }
                    if (ite2.Count > 0)
                    {
                        sid.Add(n);
                        tas.Add(ite2.ToArray());
                    }
                }
                // With no creatures at all, one empty group for attribute 0 is added, so the
                // screen still has a tab.
                if (sid.Count == 0)
                {
                    sid.Add(0);
                    tas.Add(new int[0]);
                }
                list1_ = sid.ToArray();
                qlist1_ = tas.ToArray();
                System.Collections.Generic.List<int> arrs = new System.Collections.Generic.List<int>();
                for (int n = 0; n < apdat_.photoBonusData_.Length; n++)
                {
                    data.PhotoBonusData pdata = apdat_.photoBonusData_[n];
                    // Photo bonuses in state 1 are sorted by points. ary1_ is replaced only when
                    // at least one exists.
                    if (pdata == null || pdata.state_ != 1)
                    {
                        continue;
                    }
                    arrs.Add(n);
                }
                for (int n = 0; n < arrs.Count - 1; n++)
                {
                    for (int i = arrs.Count - 1; i > n; i--)
                    {
                        if (apdat_.photoBonusData_[arrs[i - 1]].points_ >
                            apdat_.photoBonusData_[arrs[i]].points_)
                        {
                            Util.ArrayChange((System.Collections.IList)arrs, i - 1, i);
                        }
                    }
                }
                if (arrs.Count > 0)
                {
                    ary1_ = new java.util.Vector();
                    for (int n = 0; n < arrs.Count; n++)
                    {
                        ary1_.Add(apdat_.photoBonusData_[arrs[n]]);
                    }
                }

            }
            else if (type_ == TYPE_CREATURE_BOOK)
            {
            }

            // This second chain runs for every type, including those already handled above that
            // did not return.
            if (type_ == TYPE_MARKET_NOTES)
            {
                if (Config.APPLI_TYPE == 2)
                {
                    // This platform build shows the terms page in the browser and closes this
                    // screen either way. A failure pushes an error dialog first.
                    string url = Config.DEBUG ? "http://test.policy.example/" : "http://policy.example/";
                    if (bririlin.unity.util.Language.Japanese())
                    {
                        // The page path depends on whether the device language is Japanese.
                        url = url + "android/policy/app_gm" + Config.PID + "_kiyaku.html";
                    }
                    else
                    {
                        url = url + "android/policy/en/app_gm" + Config.PID + "_kiyaku.html";
                    }
                    if (!Canvas.OpenBrowser(url))
                    {
                        base.Push((bririlin.unity.form.FormBase)MakeDialog(system.BririlinText.LT("通信に失敗しました")));
                    }
                    return base.Pop();
                }
                // Other builds show marketNotes_[page_] in the same 146 by 124 layout as the
                // manual.
                textLay_ = new TextLayout();
                textLay_.SetSize(146f, 124f);
                textLay_.SetLineSpace(6);
                textLay_.SetColor(Graphics.GetColorOfRGB(0x1e, 0x1e, 0x1e));
                textLay_.SetText(marketNotes_[page_]);
                textLay_.Flush();
            }
            else if (type_ == TYPE_BILLING_ERR)
            {
                string errText;
                // The message depends on Config.APPLI_TYPE. Only the non-zero case goes through
                // LT.
                if (Config.APPLI_TYPE == 0)
                {
                    errText = "通信を許可し電波を確認して再起動してください。\nおまかせロック等をご利用の方は解除をご確認ください。\nｷｯｽﾞiﾓｰﾄﾞﾌｨﾙﾀ設定中は一部機能がご利用頂けません。";
                }
                else
                {
                    errText = system.BririlinText.LT("通信を許可し電波を確認して再起動してください。\n通信OFFの場合は一部の機能がご利用頂けない場合がございます。");
                }
                textLay_ = new TextLayout();
                textLay_.SetSize(166f, 124f);
                textLay_.SetLineSpace(6);
                textLay_.SetColor(Graphics.GetColorOfRGB(0x1e, 0x1e, 0x1e));
                textLay_.SetText(errText);
                textLay_.Flush();
            }
            else if (type_ == TYPE_BUY_BILLING_ITEM)
            {
                // The service and billing singletons are created before thread 21 starts, and this
                // screen returns without the later steps.
                system.BririlinService.GetInstance();
                system.billing.MyBilling.GetInstance();
                ThreadStart(21, null);
                SetSoftlabel();
                return true;
            }
            else if (type_ == TYPE_RECEIVED_MARKET || type_ == TYPE_RECEIVED_INSTALLBONUS)
            {
            }
            else if (type_ == TYPE_MARKET_RIREKI)
            {
                system.coin.MyCoin coin = system.coin.MyCoin.GetInstance();
                system.billing.MyBilling billing = system.billing.MyBilling.GetInstance();
                System.Collections.Generic.List<system.coin.ui.CoinSet> coins = coin.GetCoinList();
                ary1_ = new java.util.Vector();
                for (int n = 0; n < coins.Count; n++)
                {
                    system.coin.ui.CoinSet coinSet = coins[n];
                    // Entries with item id -1 are skipped. The rest add their count and provision
                    // value onto whatever value1_ and value2_ already hold.
                    if ((int)coinSet.ItemId == -1)
                    {
                        continue;
                    }
                    system.billing.ui.BillingItem billingItem = billing.GetItem((int)coinSet.ItemId);
                    value1_ += (int)coinSet.Num;
                    value2_ += billingItem.GetProvisionValue();
                    ary1_.Add(coins[n]);
                }
            }
            else if (type_ == TYPE_WAPPEN_DETAIL)
            {
            }
            else if (type_ == TYPE_BUILD_FINISH)
            {
                resEvents_ = new ResourceManager[7];
                // The finish screen loads the hangar images for each floor in ary1_.
                for (int n = 0; n < ary1_.Size(); n++)
                {
                    game.room.HangarFloor floor = (game.room.HangarFloor)ary1_.ElementAt(n);
                    data.FloorData fdata = floor.GetData();
                    if (fdata.Check(16))
                        apdat_.UseSebImages(apdat_.resHangar_.seb[1]);
                    apdat_.UseSebImages(apdat_.resHangar_.seb[fdata.seb_]);
                }
                eventIds_ = new int[] { 2 };
                SetEvent(0);
                jingle_ = 4;
            }
            else if (type_ == TYPE_TECHNOLOGY_LVUP)
            {
                resEvents_ = new ResourceManager[7];
                // The technology level-up loads the images of floor data 3, starts event 6 at
                // frame -5 and draws through an offscreen buffer.
                data.FloorData fdata = apdat_.floorData_[3];
                if (fdata.Check(16))
                    apdat_.UseSebImages(apdat_.resHangar_.seb[1]);
                apdat_.UseSebImages(apdat_.resHangar_.seb[fdata.seb_]);
                eventIds_ = new int[] { 6 };
                SetEvent(0);
                frame_ = -5;
                offscreen_ = Offscreen.CreateOffscreen(DynamicRender, StaticRender, GetLayoutMethod, 0);
            }
            else if (type_ == TYPE_WORK_SPEEDUP)
            {
                // A floor being built (state 1) shows its build time left. Example: a 600,000 ms
                // build started 200,000 ms ago gives 400,000. Other floors ask their labo task.
                if (floor_.state_ == 1)
                {
                    valueL1_ = floor_.buildTimeLength_ - (AppData.GetTimeMillis() - floor_.buildTimeBegin_);
                }
                else
                {
                    valueL1_ = floor_.laboTask_.GetRemainingTime();
                }
            }
            else if (type_ == TYPE_DIALOG_MEDAL && selectButtons_.Length >= 2 && value1_ > apdat_.GetMedal())
            {
                select_ = 1;
            }
            // Soft labels are set here for every path that reaches the end, after both chains.
            SetSoftlabel();
            return true;
        }
    }
}
