/*
 * Paints one SubForm screen, chosen by type_: the technology level-up list, the belongings or
 * overflow item list, the mercenary recruitment form, team registration, emblem selection, the
 * login activity report, or the type 43 prize screen. Any other type is passed on to _draw4b. Each
 * branch calls DrawWindow and uses the returned int array to place everything else; indexes 6, 7,
 * 8 and 9 serve as the box's top, right, bottom and left edges. Rows start at scrollValue_, the
 * row whose index equals select_ is highlighted, and each tappable area is registered through
 * GameView.AddTouch with an id that carries the row index in its low bits. Two branches write
 * list1_ into save_.ints for an airplane preview and restore the old values in a finally block.
 */
using main;
using java.util;
using java.lang;
using bririlin.unity.ui;
using bririlin.unity;
using bririlin.unity.util;
using bririlin.unity.surface;
using data;

namespace form
{
    using Graphics = bririlin.unity.ui.Graphics;
    public partial class SubForm : MyFormBase, JRunnable {


/// <summary>
/// The technology branch lists page qlist1_[page_], an array of technology indexes. A -1 entry
/// still gets a row and a touch area, but nothing is drawn in it.
/// </summary>
private void _draw4a(bririlin.unity.ui.Graphics g){if(this.type_==TYPE_LVUP_TECHNOLOGY_LIST){int[] imgs=DrawWindow(g, 218,
    233, "テクノロジーの進化", 8, 24,21, 4);
    int x=imgs[9]+10;
    int y=GetBoxHeaderY(imgs[6]);
    int[] page=this.qlist1_[this.page_];
    y=GetBoxHeaderY(imgs[6]);
    x=imgs[9]+10;
    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
    g.DrawString("ｱｲﾃﾞｱの卵", imgs[9],y);
    // cnt2 counts the item entries with category 6 and state 1. Each one is drawn 15 pixels to the
    // right of the previous one, with its stock number drawn over the icon.
    int cnt2=0;
    for(int i=0;i<this.apdat_.itemData_.Length;i++){
        data.ItemData itm=this.apdat_.itemData_[i];
        if(itm==null) continue;
        if(itm.category_==6&&itm.state_==1){
            int x2=imgs[9]+TYPE_TARGET_SELECT+10+15*cnt2;
            this.apdat_.DrawIcon(g, x2, y-1, itm, false);
            this.apdat_.DrawNumImage(g, TYPE_CONTACT, itm.GetStock(), x2+7, y+7, 0,34);
            cnt2++;
        }
    }
    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
    g.DrawString("消費量", imgs[7],y,4);
    int h2=20;
    y=imgs[6]+11;
    // Drawing starts at scrollValue_ and runs to the end of the page, 20 pixels per row, with no
    // cap on the number of visible rows.
    for(int i=this.scrollValue_;i<page.Length;i++){
        if(i>=page.Length)break;
        data.TechnologyData t=null;
        if(page[i]!=-1){
            t=this.apdat_.technologyData_[page[i]];
        }
        bool sel=this.select_==i;
        // The selected row uses the select text colour, and every other row uses dark grey.
        int color=sel?AppData.COLOR_SELECT_TEXT:Graphics.GetColorOfRGB(30,30,30);
        if(sel){
            int x2=x+20;
            g.SetColor(AppData.COLOR_SELECT_BG);
            g.FillRect(x2-1,y-1,imgs[7]-10-x2+2,14);
        }
        // The id ORs the row index into 131072 (bit 17), so the handler can recover i from the low
        // bits while that bit marks a list row.
        surface.GameView.AddTouch(g, 11, x+20-1, y-1, imgs[7]-10-(x+20)+2,
                14, 131072|i);
        if(t!=null){
            this.apdat_.DrawIcon(g, x, y-3, t);
            g.SetColor(color);
            g.DrawString(t.name_, x+31, y);
            // The level number appears only once the technology has been raised at least once.
            if(t.level_>0){
                this.apdat_.resCom_.DrawSebAnchor(g,imgs[7]-10-TYPE_LOTTERY_SELECT-12,y+4,10,0,4);
                this.apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, t.level_, imgs[7]-10-TYPE_LOTTERY_SELECT, y,0,4);
            }
            // levelups_[level_] holds the next step's {item index, amount}. When level_ reaches
            // levelups_.Length, no cost is shown. The amount turns red when stock is short, for
            // example 2 in stock against 3 needed.
            if(t.level_<t.levelups_.Length){
                int itmidx=t.levelups_[t.level_][0];
                int num=t.levelups_[t.level_][1];
                data.ItemData itm=this.apdat_.itemData_[itmidx];
                this.apdat_.DrawIcon(g, imgs[7]-10-38, y-1,
                    this.apdat_.itemData_[itmidx], false);
                g.SetColor(color);
                if(itm.GetStock()<num)g.SetColor(255,0,0);
                g.DrawString(itm.GetNumText(num), imgs[7]-10, y, 4);

            }

        }
        // A cursor sprite is drawn left of the selected row, after the row content so it sits on
        // top.
        if(sel){
            this.apdat_.resCom_.seb[2].Draw(g, x-10, y+6,
                    this.apdat_.resCom_.img);
        }
        y+=h2;


    }
    // The footer prompt goes at the window's footer baseline, whatever the list length.
    y=GetBoxFooterY(imgs[8]);
    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
    g.DrawString("どのﾃｸﾉﾛｼﾞｰを進化させますか？", 120,y,2);
 }
  else if(this.type_==TYPE_BELONGINGS||this.type_==TYPE_SWEEP_ITEM){
    string s1="持ち物";
    if(this.type_==TYPE_SWEEP_ITEM){
        s1="倉庫に入りきらない持ち物";
    }
    int[] imgs;
    // Only the belongings view passes page_ and the page count, so only it shows page navigation.
    // The sweep view always shows a single list.
    if(this.type_==TYPE_BELONGINGS){
        imgs=DrawWindow(g, 218, 209,s1, 8, 24,21, 4, this.page_, this.ary1_.Size());
    }else{
        imgs=DrawWindow(g, 218, 209, s1, 8, 24,21, 4);
    }
    int x=imgs[9]+10;
    int y=GetBoxHeaderY(imgs[6]);
    object[] o1=(object[])this.ary1_.ElementAt(this.page_);
    int catid=((JInteger)o1[0]).IntValue();
    java.util.Vector list=(java.util.Vector)o1[1];
    // The scroll bar is sized for 6 visible rows, matching the row loop below.
    this.DrawScroll(g, imgs, list.Size(), 6, 0, 131072);

    int h2=20;
    if(this.type_==TYPE_BELONGINGS){
        int x2=x;
        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
        // A catid of -1 means all categories. Ids below TYPE_PAWN_SHOP index the item category
        // tables, and ids at or above it are offset into partsCategoryData_. For example,
        // TYPE_PAWN_SHOP+2 selects partsCategoryData_[2].
        if(catid==-1){
            g.DrawString("全て", x2,y);

        }else if(catid<TYPE_PAWN_SHOP){
            this.apdat_.DrawIcon(g, x2,
                y-1, data.ItemData.CATEGORYICONS[catid],false);
            g.DrawString(data.ItemData.CATEGORYNAMES[catid],
                    x2+20,y);
        }else{
            this.apdat_.DrawIcon(g, x2,
                y-2, this.apdat_.partsCategoryData_[catid-TYPE_PAWN_SHOP]);
            g.DrawString(this.apdat_.partsCategoryData_[catid-TYPE_PAWN_SHOP].name_,
                    x2+20, y);
        }
        g.SetColor(Graphics.GetColorOfRGB(30,30,30));
        g.DrawString(list.Size()+"種類", x2+TYPE_LVUP_TECHNOLOGY_CONFIRM+20, y,4);

    }else{
        this.apdat_.resGame_.DrawSeb(g, imgs[9],y-4,TYPE_ESCAPE_SELECT,1);
        // Time left is 21600000 ms (6 hours) minus the time elapsed since save_.lngs[8]. If 2
        // hours have passed, dt is 14400000 ms, which is 4 hours.
        long dt=21600000L-(AppData.GetTimeMillis()-this.apdat_.save_.lngs[8]);
        string txt=AppData.GetTimeText(dt);
        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
        g.DrawString(txt+"後に破棄されます",imgs[9]+25,y);
    }
    y=imgs[6]+8;
    // At most 6 rows are drawn from scrollValue_, and the loop stops early at the end of the list.
    for(int i=this.scrollValue_;i<this.scrollValue_+6;i++){
        if(i>=list.Size())break;
        game.DataPack dp=(game.DataPack)list.ElementAt(i);
        bool sel=this.select_==i;
        int xr=imgs[7]-10;
        int x2=imgs[7]-10;
        // A parts entry with reinforce slots (speck 11) reserves 15 pixels per extra slot plus 14
        // at the right edge. With 3 slots, x2 = right-44 and xr = right-46, so the highlight and
        // touch area stop before the slot icons.
        if(dp.type_==0&&dp.GetParts().GetSpeck(11)>0){
              x2=x2-14-(dp.GetParts().GetSpeck(11)-1)*15;
              xr=x2-2;
        }
        int color=sel?AppData.COLOR_SELECT_TEXT:Graphics.GetColorOfRGB(30,30,30);
        if(sel){
            int x3=x+20;
            g.SetColor(AppData.COLOR_SELECT_BG);
            g.FillRect(x3-1,y-1,xr-x3+2,14);
        }
        surface.GameView.AddTouch(g, 12, x+20-1,
                y-1,xr-(x+20)+2,14, 131072|i);
        bool isNew=false;
        // A DataPack type_ of 10 is drawn as an item and type_ 0 as a part. Other types get only a
        // highlight and a touch area.
        if(dp.type_==10){
            game.Item i1=dp.GetItem();
            this.apdat_.DrawIcon(g, x, y-1, i1,false,true);
            g.SetColor(color);
            g.DrawString(i1.GetName(), x+20, y,17);
            int t=i1.GetRank();
            if(t!=-1){
                this.apdat_.resCom_.DrawSeb(g, imgs[7]-TYPE_EMBLEM_SELECT, y, TYPE_ARMS_SELECT, t);
            }
            g.SetColor(color);
            g.DrawString(i1.GetNumText(i1.GetStock()), imgs[7]-10, y,4);
            // Drawing a row marks its data read_, so just displaying an entry changes its state.
            // The new_ flag is read for the badge drawn below.
            i1.GetData().read_=true;
            isNew=i1.GetData().new_;
        }else if(dp.type_==0){
            game.Parts p1=dp.GetParts();
            this.apdat_.DrawIcon(g, x, y-2, p1,false,true,true,true);
            g.SetColor(color);
            g.DrawString(dp.GetName(), x+20, y,17);
            int rf=p1.GetSpeck(11);
            // Slots are drawn left to right from x2 in reverse array order: f=0 draws
            // reinforceSlot_[rf-1].
            for(int f=0;f<rf;f++){
              int x4=x2+f*15;
              this.apdat_.DrawReinforceSlot(g, x4, y-1,
                p1.reinforceSlot_[rf-1-f]);
            }
            p1.GetData().read_=true;
            isNew=p1.GetData().new_;
        }
        if(isNew){
          this.apdat_.DrawNew(g, x-6,y-2,0,0.67f);
        }
        if(dp.type_==0){
            // Parts that report IsWorking get an extra marker at the right edge.
            if(dp.GetParts(). IsWorking()){
                this.apdat_.resGame_.DrawSeb(g, imgs[7]-15,y-2,TYPE_ESCAPE_SELECT,5);
            }
        }
        y+=h2;
    }
    y=imgs[8]-24;
    g.SetColor(AppData.COLOR_RULED_LINE);
    g.DrawLine(imgs[9]+2, y, imgs[7]-3,y);
    y+=6;
    if(this.select_<list.Size()){
        game.DataPack dp2=(game.DataPack)list.ElementAt(this.select_);
        if(dp2.type_==10){
            game.Item i1=dp2.GetItem();
            // Items in categories 1 and 5 skip the owned-count line. Their rank and explanation
            // are still shown.
            bool b1=i1.GetCategoryId()==1||
                i1.GetCategoryId()==5;
            int rank=i1.GetRank();
            if(rank!=-1){
                g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
                g.DrawString("ランク", imgs[9]+10,y);
                this.apdat_.resCom_.DrawSeb(g, (float)(imgs[9]+10+36+10),
                        y, TYPE_ARMS_SELECT, rank);
            }
            if(!b1){
                g.SetColor(Graphics.GetColorOfRGB(TYPE_NEW_FIELD,TYPE_PAWN_SHOP,200));
                g.DrawString("所有数", 130,y,17);
                int stk=(int)i1.GetStock();
                g.SetColor(Graphics.GetColorOfRGB(30,30,30));
                g.DrawString(i1.GetNumText(stk), imgs[7]-10, y, 4);
            }
            g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
            g.DrawString2(i1.GetExplain(), 120,
                GetBoxFooterY(imgs[8]), 2);
        }else if(dp2.type_==0){
            // Parts delegate their detail layout to DrawPartsInfo, using the box's inner width.
            DrawPartsInfo(g, imgs[9]+5, y, imgs[7]-imgs[9]-10,
                dp2.GetParts());
            g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
            g.DrawString2(dp2.GetParts().GetExplain(), 120,
                GetBoxFooterY(imgs[8]), 2);
        }


    }




  }
  else if(this.type_==TYPE_MERCENARY_REQUIRE){
    // Nothing is drawn while thState_ is nonzero.
    if(this.thState_!=0) return;
    // Mode 0 shows the whole form. Mode 1 shows the option list for the field chosen by select_.
    if(this.mode_==0){
        // The window height grows by 4 pixels for each list1_ entry.
        int[] imgs=DrawWindow(g, 218, TYPE_COMPOSE_MENU+this.list1_.Length*4, "傭兵募集",
            8, 24, 21, 4);
        int x=imgs[9]+10;
        int y=GetBoxHeaderY(imgs[6]);
        this.apdat_.DrawResident(g, imgs[9]+10, y+16,1,
            1,this.apdat_.characters_[5]);
        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
        g.DrawString("募集要項を記入してください", 130,y,2);

        y=imgs[6]+10;
        g.SetColor(TYPE_NEW_FIELD, 200, TYPE_PAWN_SHOP);
        g.DrawString("『 傭兵募集 』",120,y,2);
        y+=21;
        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
        g.DrawString("募集期間", imgs[9]+10, y);
        g.SetColor(30, 30, 30);
        g.DrawString("30分", 110, y,4);
        int cost=this.GetMercenaryRequireCost();
        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
        g.DrawString("費用", 130,y);
        g.SetColor(30, 30, 30);
        // The cost turns red when CheckMoney reports that it cannot be paid.
        if(!this.apdat_.CheckMoney(cost)) g.SetColor(255,0,0);
        g.DrawString(YEN(cost), imgs[7]-10, y,4);
        y+=22;
        int h1=21;
        int mgn=2;
        // int.MaxValue marks that no row was selected. The cursor is drawn only when a row set
        // imgX.
        int imgX=int.MaxValue;
        int imgY=int.MaxValue;
        // Each field row has a filled label cell left of x2 and a white value cell on the right.
        // The value text is MERCENARYREQUIRETABLES[i][list1_[i]], so list1_[i] must index that
        // row's table.
        for(int i=0;i<this.list1_.Length;i++){
            string s1=MERCENARYREQUIRENAMES[i][0];
            int x2=x+TYPE_NEW_FIELD;
            g.SetColor(30, 30, 30);
            g.DrawRect2(x-mgn, y-mgn, imgs[7]-10-x+mgn*2,
                    16+mgn*2);
            g.FillRect(x2-1, y-mgn, 1, 16+mgn*2);
        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
            g.FillRect(x-mgn+1, y-mgn+1, x2-x+mgn-2,
                        16+mgn*2-2);
        g.SetColor(255,255,255);
            g.FillRect(x2, y-mgn+1, imgs[7]-10-x2+mgn-1,
                        16+mgn*2-2);
        g.SetColor(255,255,255);
            g.DrawString(s1, x+(x2-x)/2, y+2,2);
            g.SetColor(30, 30, 30);
            if(this.select_==i){
               g.SetColor(AppData.COLOR_SELECT_BG);
               g.FillRect(x2+1, y-mgn+2, imgs[7]-10+mgn-x2-3,
                            16+mgn*2-4);
               imgX=imgs[7]-10+7;
               imgY=y+6;
               g.SetColor(AppData.COLOR_SELECT_TEXT);
            }
            surface.GameView.AddTouch(g, 3,
                   x2+1, y-mgn+2,
                        imgs[7]-10+mgn-x2-3,
                         16+mgn*2-4,
                         131072|i,
                         TouchOption.Create(256));
            // The chosen option's text is centred in the value cell, in the selected colour when
            // this row is selected.
            string s2=MERCENARYREQUIRETABLES[i][this.list1_[i]];
            g.DrawString(s2, x2+(imgs[7]-10-x2)/2, y+2,2);
            y+=h1;
        }
        if(imgX!=int.MaxValue){
            this.apdat_.resCom_.DrawSeb(g, imgX, imgY, 1);
        }
        y=GetBoxFooterY(imgs[8]);
        g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
        int cmdicon=10;
        // The start command counts as selected at select_ 2. Its touch id 131074 equals 131072|2,
        // the same id scheme as the rows.
        int[] rect3=this.DrawCommand(g, "募集を開始する", TYPE_CARD_SELECT, y, 2,
                     this.select_==2,cmdicon, this.select_==2);
        surface.GameView.AddTouch(g, 2, rect3[0], rect3[1], rect3[2], rect3[3],
                131074);

    }else if(this.mode_==1){
        // The option count n sets the window height, which grows 4 pixels per option.
        int n=MERCENARYREQUIRETABLES[this.select_].Length;
        int[] imgs=this.DrawWindow(g, 206, TYPE_USE_TOOL+n*4, "傭兵募集",
            8, 24, 21, 4);
        int x=imgs[9]+10;
        int y=GetBoxHeaderY(imgs[6]);
        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
        g.DrawString(MERCENARYREQUIRENAMES[this.select_][0],
                imgs[9]+10,y);
        g.DrawString("費用", imgs[7]-10,y,4);
        y=imgs[6]+10;

        string[] strs=MERCENARYREQUIRETABLES[this.select_];
        int h1=21;
        int imgX=int.MaxValue;
        int imgY=int.MaxValue;
        for(int j=0;j<strs.Length;j++){
            g.SetColor(30, 30, 30);
            if(this.select2_==j){
               g.SetColor(AppData.COLOR_SELECT_BG);
               g.FillRect(x-1, y-1, imgs[7]-10-x+2, 14);
               imgX=x-12;
               imgY=y+6;
               g.SetColor(AppData.COLOR_SELECT_TEXT);
            }
            // Option touch ids OR the option index into 786432 (bits 18 and 19), which keeps them
            // apart from the form's 131072-based ids.
            surface.GameView.AddTouch(g, 11, x-1, y-1,
              imgs[7]-10-x+2, 14, 786432|j);
            g.DrawString(strs[j], x, y+0);
            // Options with zero cost show no price, and negative costs are drawn in blue.
            int cost=this.GetMercenaryRequireCost(this.select_,j);
            if(cost!=0){
              if(cost<0)
                g.SetColor(0,0,255);
              g.DrawString(YEN(cost), imgs[7]-10, y,4);
            }
            y+=h1;
        }
        if(imgX!=int.MaxValue){
            this.apdat_.resCom_.DrawSeb(g, imgX, imgY, 2);
        }
        y=GetBoxFooterY(imgs[8]);
        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
        // The footer text is the second string of the edited field's name entry.
        g.DrawString(MERCENARYREQUIRENAMES[this.select_][1],
                120, y, 2);

    }
  }
  else if(this.type_==TYPE_TEAM_REGIST){
        // As with recruitment, drawing is skipped while thState_ is nonzero.
        if(this.thState_!=0) return;
    int[] imgs=this.DrawWindow(g, 218, 199, "チームの登録",
            8, 24, 21, 4);
    int x=imgs[9]+10;
    int y=GetBoxHeaderY(imgs[6]);
    this.apdat_.DrawResident(g, imgs[9]+10, y+16,1,
            1,this.apdat_.characters_[18]);
    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
    g.DrawString("チームについて教えて下さい", 130,y,2);
    y=imgs[6]+15;

    // The two save_.ints slots are saved, overwritten with list1_[0] and list1_[1] so DrawAirplane
    // previews the chosen emblems, and then restored in finally. This keeps the stored values
    // unchanged even if drawing throws.
    int idx1=(int)this.apdat_.save_.ints[TYPE_SKILL_SELECT];
    int idx2=(int)this.apdat_.save_.ints[TYPE_SKILL_CHARA];
    try{
        this.apdat_.save_.ints[TYPE_SKILL_SELECT]=(SecureInt)this.list1_[0];
        this.apdat_.save_.ints[TYPE_SKILL_CHARA]=(SecureInt)this.list1_[1];
        this.apdat_.DrawAirplane(g, imgs[9]+50,
                imgs[8]-30,0, 2, this.airplane_,1, this.apdat_.GetLeader(),
                loopCounter_%3,TYPE_PAWN_SHOP);
    }finally{
        this.apdat_.save_.ints[TYPE_SKILL_SELECT]=(SecureInt)idx1;
        this.apdat_.save_.ints[TYPE_SKILL_CHARA]=(SecureInt)idx2;
    }

    int h1=21;
    int mgn=5;
    int w1=TYPE_RECRUIT_LIST;
    int x2=imgs[7]-10-w1;
    int x1=x2-mgn;
    int x0=imgs[9]+10;

    int my=y-3;
    int h2=26;
    int w2=33;
    // The leader figure is clipped to the hanger frame, and ClearClip runs before any more text is
    // drawn.
    this.DrawHanger(g, x0, my, h2, w2, my+w2-1+15, 1, true);
    g.SetClip(x0, my, h2, w2);
    this.apdat_.DrawHuman(g, x0+h2/2, my+w2-1, 2, 0,
        this.apdat_.GetLeader(), 0, 0, -1);
    g.ClearClip();
    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
    g.DrawString("チーム名", x1, y,4);

    string str=text_;
    g.SetColor(30, 30, 30);
    // An empty team name shows a placeholder in a lighter grey, but text_ itself stays empty.
    if(StringEx.Length(str)==0){
        str="(未設定)";
        g.SetColor(TYPE_DECORATION_INFO,TYPE_DECORATION_INFO,TYPE_DECORATION_INFO);
    }
    // The name field is row 0: it is highlighted at select_ 0 and registered with id 131072.
    int[] rect=DrawSelect(g, str, x2, y, w1, 2,
        this.select_==0,this.select_==0);
    surface.GameView.AddTouch(g, 3, rect[0], rect[1], rect[2], rect[3],
            131072,TouchOption.Create(256));
    y+=h1;

    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
    g.DrawString("リーダー", x1, y,4);
    g.SetColor(30, 30, 30);
    g.DrawString(this.apdat_.GetLeader().name_, x2+w1/2, y,2);
    y=imgs[8]-TYPE_ANALYZE_ITEM;
    w1=44;
    x2=imgs[7]-25-w1;
    x1=x2-mgn;

    y=imgs[8]-TYPE_SE_BOOK;
    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
    g.DrawString("ｴﾝﾌﾞﾚﾑ", x2+w1/2, y,2);
    y+=h1;
    // Each list1_ entry gets an emblem row: the first is labelled for the body, the second for the
    // wing. A -1 entry shows the none text, and any other value draws that emblem. The rows use
    // select_ values 1 and 2.
    for(int i=0;i<this.list1_.Length;i++){
        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
        g.DrawString(i==0?"機体":"主翼", x1, y,4);
        str=string.Empty;
        if(this.list1_[i]==-1){
            str="無し";
        }
        g.SetColor(30, 30, 30);
        rect=DrawSelect(g, str, x2, y, w1, 2,
            this.select_==1+i, this.select_==(1+i));
        surface.GameView.AddTouch(g, 3, rect[0], rect[1], rect[2], rect[3],
            131072|(1+i),
            TouchOption.Create(256));
        if(this.list1_[i]!=-1){
            this.apdat_.DrawEmblem(g, x2+w1/2, y+5,
                this.list1_[i], 0,34);
        }
        y+=h1;

    }
    y=GetBoxFooterY(imgs[8]);
    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
    // The confirm command is select_ 3, with touch id 131075 = 131072|3.
    rect=DrawCommand(g, "確定する", TYPE_CARD_SELECT, y,2, this.select_==3,10, this.select_==3);
    surface.GameView.AddTouch(g, 3, rect[0], rect[1], rect[2], rect[3],
        131075, TouchOption.Create(2));

 }
 else if(this.type_==TYPE_EMBLEM_SELECT){
    int[] imgs=this.DrawWindow(g, 218,TYPE_PHOTO_BONUS, "エンブレムの選択",
            8,12, 8, 0);
    int x=imgs[9]+10;
    int y=GetBoxHeaderY(imgs[6]);
    y=imgs[6]+35;
    // Mode 0 uses grid qlist1_, drawn as emblem names. Mode 1 uses qlist2_, drawn as emblem
    // images.
    int[][] page=this.mode_==0?this.qlist1_:this.qlist2_;
    int idx1=(int)this.apdat_.save_.ints[TYPE_SKILL_SELECT];
    int idx2=(int)this.apdat_.save_.ints[TYPE_SKILL_CHARA];
    try{
        this.apdat_.save_.ints[TYPE_SKILL_SELECT]=(SecureInt)this.list1_[0];
        this.apdat_.save_.ints[TYPE_SKILL_CHARA]=(SecureInt)this.list1_[1];
        // The cell under selects_ (column selects_[0], row selects_[1]) is previewed. In mode 0
        // this happens only when the cell holds -99, which is shown as -1. value1_ 0 writes the
        // first slot, and any other value writes the second.
        int idx=page[this.selects_[1]][this.selects_[0]];
        if((this.mode_==0&&idx==-99)||(this.mode_==1)){
            if(idx==-99)idx=-1;
            this.apdat_.save_.ints[(this.value1_==0)
                    ?TYPE_SKILL_SELECT
                    :TYPE_SKILL_CHARA]=(SecureInt)idx;
        }
        this.apdat_.DrawAirplane(g, TYPE_CREATE_PC, imgs[6]+imgs[11]/2+20,0, 2,
        this.airplane_, 1, this.apdat_.GetLeader(), loopCounter_%3,TYPE_PAWN_SHOP);
    }finally{
        this.apdat_.save_.ints[TYPE_SKILL_SELECT]=(SecureInt)idx1;
        this.apdat_.save_.ints[TYPE_SKILL_CHARA]=(SecureInt)idx2;
    }
    int optx=int.MaxValue;
    int opty=int.MaxValue;
    x=imgs[9]+TYPE_LVUP_TECHNOLOGY_CONFIRM;
    y=imgs[6];
    this.apdat_.DrawBox(g,x, y, imgs[7], imgs[8]);
    y+=10;
    x+=10;

    // Mode 1 shows embelm_'s name and, when one of its images_ matches the selected cell, that
    // image's imgNames_ entry.
    if(this.mode_==1&&this.embelm_!=null){
        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
        g.DrawString(this.embelm_.name_, 56, y,2);
        int idx=page[this.selects_[1]][this.selects_[0]];
        string s1=null;
        for(int i=0;i<this.embelm_.images_.Length;i++){
            if(this.embelm_.images_[i]==idx){
                s1=this.embelm_.imgNames_[i];
                break;
            }
        }
        if(s1!=null&&StringEx.Length(s1)>0)
        g.DrawString(s1, 56, y+16,2);

    }
    for(int i=0;i<page.Length;i++){
        for(int j=0;j<page[i].Length;j++){
            int[] rect;
            {
                // Each row is split into 5 equal columns between x and the right margin. rect[0]
                // and rect[1] are used as the column's left and right edges.
                rect=this.apdat_.GetEvenlyDivisionArea(x,
                    imgs[7]-10,5,j,2);
            }
            int y2=y+i*20;
            bool sel=false;
            if(this.selects_[0]==j&&this.selects_[1]==i){
               g.SetColor(AppData.COLOR_SELECT_BG);
               g.FillRect(rect[0]-1, y2-1, rect[1]-rect[0]+2, 14);
               sel=true;
               optx=rect[0]-12;
               opty=y2+6;
            }
            // Touch ids OR the packed column and row bytes into 983040 (bits 16 to 19).
            surface.GameView.AddTouch(g, 3, rect[0]-1,
                    y2-1, rect[1]-rect[0]+2,14,
                983040|
                    BitUtil.Join((sbyte)j,(sbyte)i),
                    TouchOption.Create().Margin(2,2,3,3));
            int idx=page[i][j];
            // A -1 cell is still highlighted and tappable but draws no content.
            if(idx==-1)continue;

            g.SetColor(30,30,30);
            if(sel)g.SetColor(AppData.COLOR_SELECT_TEXT);
            if(this.mode_==0){
                g.DrawString(this.apdat_.emblemData_[idx].name_,
                   rect[0]+(rect[1]-rect[0])/2, y2, 2);
            }else{
                this.apdat_.DrawEmblem(g, rect[0]+(rect[1]-rect[0])/2,y2+5,
                   idx, 0,34);
            }



        }
    }
    if(optx!=int.MaxValue){
        this.apdat_.resCom_.DrawSeb(g, optx, opty, 2);
    }

 }
 else if(this.type_==TYPE_LOGIN){
    int[] imgs=this.DrawWindow(g, TYPE_TECHNOLOGY_LVUP, TYPE_METHODLOAD, "活動報告", 8, 26,21, 4);
    int x=imgs[9]+10;
    int y=GetBoxHeaderY(imgs[6]);
    data.Character c1=this.apdat_.GetPupil();
    this.apdat_.DrawHuman(g, imgs[9]+6, y+15,1,
            3, c1, 0,0,-1);
    int x1=imgs[9]+20;
    int w1=imgs[7]-x1;
    this.apdat_.DrawSideFukidashi(g, x1, y-3,w1);
    string s1=string.Empty;
    // value1_ below 40 picks the first message and below TYPE_LVUP_TECHNOLOGY_CONFIRM the second.
    // Anything higher picks the third.
    if(this.value1_<40){
        s1="軽く仕事してきました。";
    }else if(this.value1_<TYPE_LVUP_TECHNOLOGY_CONFIRM){
        s1="けっこう頑張りました。";
    }else{
        s1="ガッツリ稼ぎました!!";

    }
    g.SetColor(30, 30, 30);
    g.DrawString(s1,x1+10,y);
    y=imgs[6]+10;
    int h1=18;
    for(int i=0;i<3;i++){
        if(i==0||i==1){
            g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
            g.DrawString((i==0?"傭兵契約":"お手伝い"),
                    x,y);
            int num=(i==0?this.apdat_.pupilLoginInfo_[0]
                        :this.apdat_.pupilLoginInfo_[1]);
            // add is the current count minus the count kept in save_.ints, and "+add" is shown
            // only when it is positive. For example, 12 now against 9 saved shows +3.
            int add=num-(int)((i==0?this.apdat_.save_.ints[TYPE_ARMS_SELECT]
                :this.apdat_.save_.ints[TYPE_TARGET_SELECT]));
            g.SetColor(30, 30, 30);
            g.DrawString(num+"件",imgs[7]-10,y,4);
            if(add>0){
                g.SetColor(0,0,255);
                g.DrawString("+"+add,imgs[7]-10-TYPE_LOTTERY_SELECT,y);
            }
        }else{
            int eval=c1.GetEstimateRating();
            g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
            g.DrawString("総合評価",x,y);
            int max1=3;
            int mgnx=imgs[7]-TYPE_PAWN_SHOP;
            for(int j=0;j<max1;j++){
                int kind=0;
                // With U = TYPE_PAWN_SHOP, star j is full when eval ≥ (j+1)·U and half when eval ≥
                // j·U+50. Otherwise it is empty.
                if((j+1)*TYPE_PAWN_SHOP<=eval){
                    kind=1;
                }else if((j*TYPE_PAWN_SHOP+50)<=eval){
                    kind=2;
                }
                this.apdat_.resCom_.DrawSeb(g, mgnx+j*15, y-1,TYPE_MEDAL_SHOP2, kind);

            }
            g.SetColor(30, 30, 30);
            // The rating prints as eval/U, a dot, and eval%U padded to two digits.
            g.DrawString("("+eval/TYPE_PAWN_SHOP+"."
                +MyFormBase.Format(eval%TYPE_PAWN_SHOP, 2, '0')+")",
                imgs[7]-10,y,4);
        }

        y+=h1;
    }
    g.SetColor(AppData.COLOR_RULED_LINE);
    g.DrawLine(imgs[9]+5, y, imgs[7]-5, y);
    y+=7;
    g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
    g.DrawString("報酬", x, y);
    int x2=x+40;
    // imgs[6] is moved to the reward heading so that DrawScroll places its bar beside the reward
    // list and not the whole box.
    imgs[6]=y-5;
    // The scroll bar appears only when there are more than 3 rewards, the number of rows shown.
    if(this.ary1_.Size()>3){
        this.DrawScroll(g,imgs, this.ary1_.Size(), 3, 0, -1);

    }
    for(int i=this.scrollValue_;i<this.scrollValue_+3;i++){
        if(i>=this.ary1_.Size()){
            break;
        }
        game.DataPack dp=(game.DataPack)this.ary1_.ElementAt(i);
        game.Item itm=dp.GetItem();
        // The reward amount comes from opt_[0], and category 5 rewards are labelled with the money
        // text in place of the item name.
        int prz=dp.opt_[0];
        this.apdat_.resCom_.DrawSeb(g, (float)x2, (float)(y-1), 9,
                itm.GetIcon());
        g.SetColor(TYPE_NEW_FIELD, TYPE_PAWN_SHOP, 200);
        g.DrawString(itm.GetCategoryId()==5?"お金":itm.GetName(),
                x2+20, y);
        g.SetColor(30, 30, 30);
        g.DrawString(itm.GetNumText(prz),imgs[7]-10,
            y,4);
        y+=h1;
    }
    y=GetBoxFooterY(imgs[8]);
    int[] rect=this.DrawCommand(g, "了解", TYPE_CARD_SELECT, y, 2, true,10,false);
    surface.GameView.AddTouch(g, 2, rect[0],rect[1],rect[2],rect[3]);

 }
 else if(this.type_==43){
    // The prize screen is drawn only while this form is on top.
    if(this.apdat_.IsTopForm(this)){
    string head="成功報酬";
    this.apdat_.DrawWindow(g, 200, TYPE_PHOTO_BONUS,0,head);
    this.apdat_.DrawBox(g,25, TYPE_TARGET_SELECT, 212,199);
    int evt=this.eventIds_[this.page_];
    int ya=TYPE_CREATE_PC;

    this.resEvents_[evt].seb[0].DrawFrame(g, 30-1, ya+2,
            this.resEvents_[evt].img, 0);

    g.SetClip(30,ya+2+1,177,78);
    // frame_ rises by one per draw, and fh grows by 3 per frame up to TYPE_CHARA_JOB. That clip
    // height at the message box reveals the text from the top down.
    this.frame_++;
    int fh=(int)this.frame_*3;
    if(fh>=TYPE_CHARA_JOB)fh=TYPE_CHARA_JOB;
    int y1=ya+30+12;
    y1+=30;
    string prz1=string.Empty;
    // The prize is worked out from the first prize list entry only when the quest has no prize
    // text of its own. Otherwise the text is the prize.
    if(StringEx.Length(this.quest_.data_.prizeText_)>0)prz1=this.quest_.data_.prizeText_;
    if(StringEx.Length(this.quest_.data_.prizeText_)==0
        &&this.quest_.GetPrizeList().Length>0){
        int[] prz=this.quest_.GetPrizeList()[0];
        this.resEvents_[evt].DrawSeb(g, 120, (float)(ya+30+12), 1);
        int x2=TYPE_CHOOSE_PARTS_SE;
        int y2=ya+TYPE_DUMMY1;
        // Only a first prize of kind 0 is unpacked. elmts[0] chooses item (0) or part (1),
        // elmts[3] is the data index and elmts[2] picks the name variant. The count prz[2] is
        // appended only when it is above 1.
        if(prz[0]==0){
            int[] elmts=this.apdat_.UnpackElementsInfo(prz[1]);
            if(elmts[0]==0){ //itm
                data.ItemData i1=this.apdat_.itemData_[elmts[3]];
                prz1=i1.GetName(elmts[2]);
                if(prz[2]>1){
                    prz1=prz1+" "+i1.GetNumText(prz[2]);
                }
                this.apdat_.resCom_.DrawSebAnchor(g, x2, y2-14, 9,
                    i1.icon_, 2);

            }else if(elmts[0]==1){ //parts
                data.PartsData p1=this.apdat_.partsData_[elmts[3]];
                prz1=p1.GetName(elmts[2],elmts[1]);

                this.apdat_.DrawIcon(g, x2-8, y2-16, p1, false,
                    elmts[1],null);
            }
        }
        // The client's portrait alternates between two frames every 11 ticks of loopCounter_.
        this.apdat_.DrawResident(g, TYPE_DECORATION_INFO,y2,0,this.loopCounter_/11%2,
                this.apdat_.characters_[this.quest_.client_]);
        this.apdat_.DrawFukidashi(g, 128,y2-30, AppData.FUKIDASHI_DOUZO,
                loopCounter_);
    }
    g.ClearClip();

    // Both side animations loop by taking loopCounter_ modulo their sprite's frame count.
    this.resEvents_[evt].DrawSeb(g, 60,
        ya+TYPE_LVUP_TECHNOLOGY_CONFIRM, 2,loopCounter_%this.resEvents_[evt].seb[2].GetMaxFrame());
    this.resEvents_[evt].DrawSeb(g, 180,
        ya+TYPE_LVUP_TECHNOLOGY_CONFIRM, 3,loopCounter_%this.resEvents_[evt].seb[3].GetMaxFrame());

    g.SetClip(28,ya+TYPE_POWERUP_CHARA_PLAN,182,fh);
    string s1="報酬\n<co=60,100,200>"+prz1+"</co> を\n受け取りました!!";
    TextLayout.Draw(g,s1, 28, ya+TYPE_POWERUP_CHARA_PLAN, 182,44,
        Graphics.GetColorOfRGB(37,35,TYPE_TARGET_SELECT),4,2);

    g.ClearClip();
    // The continue marker appears once frame_ reaches 17.
    if(this.frame_>=17){
        this.apdat_.resCom_.seb[42].Draw(g,203, ya+TYPE_SALEPLANE_LIST,
            this.apdat_.resCom_.img);
    }
    // A single touch area with id 2 is registered for the whole screen.
    surface.GameView.AddTouch(2);
    }
 }else{
    // Every type not handled here is drawn by _draw4b.
    this._draw4b(g);
 }
}
 }
}
