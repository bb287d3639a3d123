/*
 * Runs a network ranking screen as a small state machine: a top menu (register own score or browse
 * rankings), a period menu, the player's own ranks, and a paged ranking list. Update reads keys
 * and soft labels for the current state and, when a request is needed, Connect stores a
 * comma-separated command in url_ and starts a JThread on this instance. Run performs the service
 * call off the UI loop and fills recv_, then sets connected_ and clears th_. The next Update sees
 * this and calls Connected, which parses recv_ according to state_ and moves to the result state.
 * Draw centres a 240x240 area and _draw paints the current state, registering touch regions whose
 * ids GetTouchValue and SetTouchValue map back onto the selection fields.
 */
using java.lang;
using bririlin.unity.form;
using bririlin.unity.ui;

namespace form {
    /// <summary>
    /// Acts as its own JRunnable, so the background thread and the UI loop share url_, recv_,
    /// connected_ and th_ on the same instance.
    /// </summary>
    public class RankForm : MyFormBase, JRunnable {
        /// <summary>
        /// State values index softLabels_ by row, so their order must match that table.
        /// </summary>
        const int STATE_TOP = 0;
        const int STATE_RANK_MENU = 1;
        const int STATE_RANK = 2;
        const int STATE_MY_RANK = 3;

        const int TOPMENU_MY_RANK = 0;
        const int TOPMENU_RANK = 1;

        /// <summary>
        /// These indices select entries of RANK_MENU, are sent as the period field of ranking
        /// requests, and give the order in which myRank_ entries are drawn.
        /// </summary>
        const int MYRANK_TODAY = 0;
        const int MYRANK_WEEK = 1;
        const int MYRANK_MONTH = 2;
        const int MYRANK_ALL = 3;

        /// <summary>
        /// rankFocus_ picks which of the two ranking-page labels is shown on the left soft key in
        /// STATE_RANK.
        /// </summary>
        const int RANKFOCUS_MY = 0;
        const int RANKFOCUS_HIGH = 1;

        /// <summary>
        /// Each key constant is a single bit, from 65536 (1 &lt;&lt; 16) up to 1048576 (1 &lt;&lt;
        /// 20).
        /// </summary>
        const int KEY_LEFT = 65536;
        const int KEY_UP = 131072;
        const int KEY_RIGHT = 262144;
        const int KEY_DOWN = 524288;
        const int KEY_ENTER = 1048576;

        /// <summary>
        /// Indices into main.AppData.softLabels_, the text table SetSoftLabel reads from.
        /// </summary>
        const int LABEL_PLEASE_INPUT = 0;
        const int LABEL_BACK = 3;
        const int LABEL_LOOK_OWN = 9;
        const int LABEL_LOOK_HIGH = 10;

        /// <summary>
        /// Values compared against Http.GetErrorCode in Connected.
        /// </summary>
        const int HTTP_NONE = 0;
        const int HTTP_NOCONNECT = -1;

        const int TOUCH_TYPE_BUTTON = 3;
        /// <summary>
        /// Touch ids hold a group in the upper 16 bits and an item index in the lower 16; for
        /// example RANK_RANK_INDEX | 2 is 786434, which masks back to 786432 in GetTouchValue.
        /// </summary>
        const int RANK_MENU_INDEX = 131072;
        const int RANK_RANK_INDEX = 786432;
        const int RANK_PAGE_INDEX = 917504;
        const int RANK_VIEW_PREV = 1507328;
        const int RANK_VIEW_NEXT = 1507329;

        /// <summary>
        /// With one page the wrap arithmetic keeps page_ at 0: (0 - 1 + 1) % 1 and (0 + 1) % 1 both
        /// give 0.
        /// </summary>
        const int PAGE_COUNT = 1;

        /// <summary>
        /// Size of the logical drawing area that Draw centres inside the game view.
        /// </summary>
        const int SCREEN_WIDTH = 240;
        const int SCREEN_HEIGHT = 240;
        const int TITLE_HEIGHT = 17;
        const int LINE_HEIGHT = 12;
        const int EXTRA_HEIGHT = 220;

        const int STACK_TOP = 0;
        const int RANK_FORM_ID = 0;
        const int EXTRA_FORM_ID = 1;

        /// <summary>
        /// One row per state in state order, each holding the left and right label indices;
        /// SetSoftLabel may replace the left entry of the STATE_RANK row.
        /// </summary>
        static readonly int[][] softLabels_ = new [] {
            new [] {LABEL_PLEASE_INPUT, LABEL_BACK},
            new [] {LABEL_PLEASE_INPUT, LABEL_BACK},
            new [] {LABEL_LOOK_HIGH, LABEL_BACK},
            new [] {LABEL_PLEASE_INPUT, LABEL_BACK},
        };

        static readonly string[] TOP_MENU = new [] {"自分の順位を表示", "ランキングを表示"};
        static readonly string[] RANK_MENU = new [] {"今日", "最近1週間", "最近1ヶ月", "歴代"};
        
        int frame_;
        int page_;
        int state_;
        int topMenuSelect_;
        int rankMenuSelect_;
        /// <summary>
        /// Filled by Connected from a registration response, one formatted rank pair per group;
        /// _draw reads four entries.
        /// </summary>
        string[] myRank_;
        int rankPage_;
        /// <summary>
        /// Next page number from the server; -1 disables the down key and the lower arrow.
        /// </summary>
        int rankPageNext_;
        /// <summary>
        /// Each row is [rank, formatted score, decoded name] after Connected converts fields 1 and
        /// 2.
        /// </summary>
        string[][] rankData_;
        int rankFocus_;
        /// <summary>
        /// Pending focus that is copied into rankFocus_ only after a ranking response parses.
        /// </summary>
        int nextRankFocus_;
        string url_;
        byte[] recv_;
        /// <summary>
        /// Non-null while a request thread runs; Update returns early so no input is handled
        /// meanwhile.
        /// </summary>
        JThread th_;
        /// <summary>
        /// Set by Run when the thread ends and cleared by Update after Connected has consumed
        /// recv_.
        /// </summary>
        bool connected_;
        
        public RankForm() : base(5) {}

        /// <summary>
        /// When set, it is read as an object array of a JInteger mode and, for mode 0, a byte array
        /// response; being non-null also makes Back in the period and own-rank screens pop the form
        /// instead of returning to the top menu.
        /// </summary>
        public object arg_;

        public override string ToString() {
            return "RankForm:" + state_;
        }

        /// <summary>
        /// The trial check returns before any state is set up. For mode 0, Connected runs while
        /// state_ is still STATE_TOP, so the supplied bytes are parsed as a registration response
        /// and the form opens in STATE_MY_RANK.
        /// </summary>
        public override bool Init() {
            base.Init();
            if(bririlin.common.cfg.Config.TRIAL_VERSION)
                return true;
            topMenuSelect_ = TOPMENU_MY_RANK;
            rankMenuSelect_ = MYRANK_TODAY;
            connected_ = false;
            ChangeState(STATE_TOP);
            if(arg_ != null) {
                object[] args = (object[])arg_;
                int mode = ((JInteger)args[0]).IntValue();
                if(mode == 0) {
                    recv_ = (byte[])args[1];
                    Connected();
                    recv_ = null;
                }
                else {
                    ChangeState(STATE_RANK_MENU);
                }
            }
            return true;
        }

        /// <summary>
        /// Only one input is handled per call because the key and label checks form a single
        /// else-if chain per state.
        /// </summary>
        public override bool Update() {
            if(bririlin.common.cfg.Config.TRIAL_VERSION)
                return true;
            if(th_ != null)
                return true;
            // The worker's result is handled here on the update thread, and recv_ is dropped once
            // parsed.
            if(connected_) {
                Connected();
                recv_ = null;
                connected_ = false;
                return true;
            }
            frame_++;
            frame_ %= int.MaxValue;
            
            long highNetScore = apdat_.GetNetHighScore();
            long highScore = apdat_.GetHighScore();

            if(state_ == STATE_TOP) {
                if(canvas_.CheckKeyRepeat(KEY_UP)) {
                    // Wraps around; with two entries, pressing up at 0 gives (0 - 1 + 2) % 2 = 1.
                    topMenuSelect_ = (topMenuSelect_ - 1 + TOP_MENU.Length) % TOP_MENU.Length;
                }
                else if(canvas_.CheckKeyRepeat(KEY_DOWN)) {
                    topMenuSelect_ = (topMenuSelect_ + 1) % TOP_MENU.Length;
                }
                else if(canvas_.CheckKeyRepeat(KEY_LEFT)) {
                    page_ = (page_ - 1 + PAGE_COUNT) % PAGE_COUNT;
                }
                else if(canvas_.CheckKeyRepeat(KEY_RIGHT)) {
                    page_ = (page_ + 1) % PAGE_COUNT;
                }
                else if(canvas_.CheckKeyPulse(KEY_ENTER)) {
                    if(topMenuSelect_ == TOPMENU_MY_RANK) {
                        // A zero high score is not sent; a dialog is pushed and the push result is
                        // returned.
                        if(highScore == 0) {
                            return formMan_.Push(SubForm.MakeDialog("0Pは登録できません。"));
                        }
                        // Builds the command Run splits on commas: mode, page, score, and a
                        // trailing 0.
                        Connect("regist," + page_ + "," + highScore + ",0");
                    }
                    else if(topMenuSelect_ == TOPMENU_RANK) {
                        rankMenuSelect_ = MYRANK_TODAY;
                        ChangeState(STATE_RANK_MENU);
                    }
                }
                else if(apdat_.IsPushSoftLabel(LABEL_BACK)) {
                    return formMan_.Pop();
                }
            }
            else if(state_ == STATE_RANK_MENU) {
                if(canvas_.CheckKeyRepeat(KEY_UP)) {
                    rankMenuSelect_ = (rankMenuSelect_ - 1 + RANK_MENU.Length) % RANK_MENU.Length;
                }
                else if(canvas_.CheckKeyRepeat(KEY_DOWN)) {
                    rankMenuSelect_ = (rankMenuSelect_ + 1) % RANK_MENU.Length;
                }
                else if(canvas_.CheckKeyPulse(KEY_ENTER)) {
                    nextRankFocus_ = RANKFOCUS_MY;
                    // A ranking request with -1 as the page field is paired with RANKFOCUS_MY, and
                    // one with 0 with RANKFOCUS_HIGH, matching the two soft labels in STATE_RANK.
                    Connect("ranking," + page_ + "," + rankMenuSelect_ + ",-1");
                }
                else if(apdat_.IsPushSoftLabel(LABEL_BACK)) {
                    // A form opened with arg_ closes on Back rather than showing the top menu.
                    if(arg_ != null) {
                        return Pop();
                    }
                    ChangeState(STATE_TOP);
                }
            }
            else if(state_ == STATE_MY_RANK) {
                if(apdat_.IsPushSoftLabel(LABEL_BACK)) {
                    if(arg_ != null) {
                        return Pop();
                    }
                    ChangeState(STATE_TOP);
                }
            }
            else if(state_ == STATE_RANK) {
                // Pulse rather than repeat, so each press asks for exactly one neighbouring page,
                // and only when such a page exists.
                if(canvas_.CheckKeyPulse(KEY_UP) && rankPage_ > 0) {
                    Connect("ranking," + page_ + "," + rankMenuSelect_ + "," + (rankPage_ - 1));
                }
                else if(canvas_.CheckKeyPulse(KEY_DOWN) && rankPageNext_ != -1) {
                    Connect("ranking," + page_ + "," + rankMenuSelect_ + "," + rankPageNext_);
                }
                else if(apdat_.IsPushSoftLabel(LABEL_LOOK_OWN)) {
                    nextRankFocus_ = RANKFOCUS_MY;
                    Connect("ranking," + page_ + "," + rankMenuSelect_ + ",-1");
                }
                else if(apdat_.IsPushSoftLabel(LABEL_LOOK_HIGH)) {
                    nextRankFocus_ = RANKFOCUS_HIGH;
                    Connect("ranking," + page_ + "," + rankMenuSelect_ + ",0");
                }
                else if(apdat_.IsPushSoftLabel(LABEL_BACK)) {
                    formMan_.DrawAllForms();
                    ChangeState(STATE_RANK_MENU);
                }
            }
            return true;
        }
        
        /// <summary>
        /// Parses recv_ according to the state at the time of parsing. Because Update handles no
        /// input while th_ is set, this is still the state that issued the request. On an HTTP
        /// error or a parse exception a dialog is pushed and state_ is left unchanged.
        /// </summary>
        public void Connected() {
            if(bririlin.common.cfg.Config.TRIAL_VERSION)
                return;
            // Restores the soft labels that Connect blanked, before any error handling.
            SetSoftLabel();

            // A no-connection error gets a different dialog from SubForm than other HTTP errors.
            if(bririlin.unity.io.Http.GetErrorCode() != HTTP_NONE) {
                if(bririlin.unity.io.Http.GetErrorCode() == HTTP_NOCONNECT) {
                    formMan_.Push(SubForm.MakeNoMymenu(apdat_.GetHttpErrorText()));
                }
                else {
                    formMan_.Push(SubForm.MakeDialog(apdat_.GetHttpErrorText()));
                }
                return;
            }
            try {
                if(state_ == STATE_TOP) {
                    // Only the first line is used; for example "3|120,10|500" becomes "3位/120位"
                    // and "10位/500位".
                    string[] lines = bririlin.unity.util.StringUtil.Split(JString.New(recv_), "\n");
                    string[] ranks = bririlin.unity.util.StringUtil.Split(lines[0], ",");
                    myRank_ = new string[ranks.Length];
                    for(int n = 0; n < myRank_.Length; n++) {
                        string[] parts = bririlin.unity.util.StringUtil.Split(JString.New(ranks[n]), "|");
                        myRank_[n] = parts[0] + "位/" + parts[1] + "位";
                    }
                    apdat_.SaveSystem();
                    ChangeState(STATE_MY_RANK);
                }
                else if(state_ == STATE_RANK_MENU || state_ == STATE_RANK) {
                    string[] rows = bririlin.unity.util.StringUtil.Split(JString.New(recv_), "\n");
                    string[] rankPages = bririlin.unity.util.StringUtil.Split(rows[0], ",");
                    rankPage_ = JInteger.ParseInt(rankPages[0]);
                    rankPageNext_ = JInteger.ParseInt(rankPages[1]);
                    rows = bririlin.unity.util.StringUtil.Split(rows[1], ",");
                    rankData_ = new string[rows.Length][];
                    for(int n = 0; n < rankData_.Length; n++) {
                        rankData_[n] = bririlin.unity.util.StringUtil.Split(rows[n], "|");
                        // The score is replaced in place by its CommaSeparate form, so _draw must
                        // remove commas to use it as a number again.
                        rankData_[n][1] = main.AppData.CommaSeparate(JLong.ParseLong(rankData_[n][1]));
                        rankData_[n][2] = JString.New(bririlin.unity.util.Base64.Decode(rankData_[n][2]));
                    }
                    // Applied only after every row parsed, so a failed request keeps the previous
                    // focus and labels.
                    rankFocus_ = nextRankFocus_;

                    apdat_.SaveSystem();
                    // ChangeState calls SetSoftLabel again, now with the new rankFocus_.
                    ChangeState(STATE_RANK);
                }                
            }
            catch(global::System.Exception) {
                formMan_.Push(SubForm.MakeDialog("エラーが発生しました"));
            }
        }

        /// <summary>
        /// Centres the logical screen: with a game width of 480, ox becomes (480 - 240) / 2 = 120,
        /// and oy adds the same kind of offset to TITLE_HEIGHT. The finally block resets the origin
        /// even if _draw throws.
        /// </summary>
        public override void Draw(Graphics g) {
            if(bririlin.common.cfg.Config.TRIAL_VERSION)
                return;            
            int ox = 0, oy = TITLE_HEIGHT;
            FormManager mgr = FormManager.GetInstance();
            var topForm = mgr.GetForm(STACK_TOP);
            if(topForm.GetId() == RANK_FORM_ID || topForm.GetId() == EXTRA_FORM_ID) {
                oy = TITLE_HEIGHT;
            }
            surface.GameView game = surface.GameView.GetInstance();
            ox += (game.GetGameWidth() - SCREEN_WIDTH) / 2;
            oy += (game.GetGameHeight() - SCREEN_HEIGHT) / 2;
            g.SetOrigin(ox, oy);
            try {
                _draw(g);
            }
            finally {
                g.SetOrigin(0, 0);    
            }
        }

        public void _draw(Graphics g) {
            Font font = g.GetFont();
            long highNetScore = apdat_.GetNetHighScore();
            long highScore = apdat_.GetHighScore();
            
            if(state_ == STATE_TOP) {
                apdat_.DrawWindow(g, 180, 180, 0, "Netランキング " + (page_ + 1) + "/" + PAGE_COUNT);
                apdat_.DrawBox(g, 31 + 10, 57, 209 - 10, 199);
                // show score
                apdat_.IsTopForm(this);
                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                string s1Str = "現在のﾌﾟﾚｲﾎﾟｲﾝﾄ";
                g.DrawString(s1Str, 120 - font.StringWidth(s1Str) / 2, 68);
                string s1v = (string)apdat_.sysSave_.strs[page_];
                g.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
                g.DrawString(s1v, 120 - font.StringWidth(s1v) / 2, 94);
                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("ｽｺｱ", 48 + 10, 118);
                string s2v = main.AppData.CommaSeparate(highScore) + "P";
                g.SetColor(Graphics.GetColorOfRGB(200, 100, 60));
                g.DrawString(s2v, 186 - font.StringWidth(s2v), 118);

                // The menu and its touch regions appear only when no request is running or waiting
                // to be handled; otherwise a status text takes their place.
                if(th_ == null && !connected_) {
                    apdat_.DrawBox(g, 60, 150, 181, 190);
                    const int X = 62;
                    const int W = 117;
                    g.SetColor(Graphics.GetColorOfRGB(205, 235, 111));
                    // Highlight top is 155 + 16 * selection, and each item's touch rectangle
                    // starts at y - 1 = 155 + 16 * i, so the bar and touch area line up for every
                    // row.
                    g.FillRect(X, 157 + 16 * topMenuSelect_ - 2, W, 14);
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
                    for(int i = 0; i < TOP_MENU.Length; i++) {
                        int y = 136 + 16 * (2 + i) - LINE_HEIGHT;
                        g.DrawString(TOP_MENU[i], 120 - font.StringWidth(TOP_MENU[i]) / 2, y);
                        // Touching row i reaches SetTouchValue with RANK_MENU_INDEX | i, which
                        // stores i in topMenuSelect_.
                        surface.GameView.AddTouch(g, TOUCH_TYPE_BUTTON, X, y - 1, W, 14, RANK_MENU_INDEX | i);
                    }
                }
                else {
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    g.DrawString("通信中", 102, 166);
                }
            }
            else if(state_ == STATE_RANK_MENU) {
                string title = "ﾌﾟﾚｲﾎﾟｲﾝﾄ";
                apdat_.DrawWindow(g, 180, 180, 0, title);
                apdat_.DrawBox(g, 31 + 10, 57, 209 - 10, 199);
                g.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
                g.DrawString("いつのﾗﾝｷﾝｸﾞ", 84, 80);
                g.DrawString("を見ますか？", 84, 96);
                if(th_ == null && !connected_) {
                    apdat_.DrawBox(g, 70, 122, 171, 192);
                    const int X = 72;
                    const int W = 97;
                    g.SetColor(Graphics.GetColorOfRGB(205, 235, 111));
                    g.FillRect(X, 122 + 4 + 16 * rankMenuSelect_, W, 14);
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
                    for(int i = 0; i < RANK_MENU.Length; i++) {
                        int y = 122 + 16 * (1 + i) - LINE_HEIGHT;
                        g.DrawString(RANK_MENU[i], 120 - font.StringWidth(RANK_MENU[i]) / 2, y);
                        // Touching a period row stores its index in rankMenuSelect_ through
                        // SetTouchValue.
                        surface.GameView.AddTouch(g, TOUCH_TYPE_BUTTON, X, y - 1, W, 14, RANK_RANK_INDEX | i);
                    }
                }
                else {
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    g.DrawString("通信中", 102, 154);
                }
            }
            else if(state_ == STATE_MY_RANK) {
                string title = "ﾌﾟﾚｲﾎﾟｲﾝﾄ";
                apdat_.DrawWindow(g, 180, 180, 0, title);
                apdat_.DrawBox(g, 31 + 10, 57, 209 - 10, 199);

                g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                g.DrawString("順位", 108, 66);
                g.SetColor(Graphics.GetColorOfRGB(0, 90, 255));
                g.DrawLine(33 + 10, 84, 206 - 10, 84);
                // Requires myRank_ to hold at least as many entries as RANK_MENU, four groups in
                // the registration response.
                for(int i = 0; i < RANK_MENU.Length; i++) {
                    g.SetColor(Graphics.GetColorOfRGB(0, 90, 255));
                    g.DrawString(RANK_MENU[i], 106 - font.StringWidth(RANK_MENU[i]), 98 + (26 * i) + 6 - LINE_HEIGHT);
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    g.DrawString(myRank_[i], 120 - font.StringWidth(myRank_[i]) / 2 + 38, 98 + (26 * i) + 6 - LINE_HEIGHT);
                }
            }
            else if(state_ == STATE_RANK) {
                // Uses EXTRA_HEIGHT so the list window is taller than the menu windows.
                apdat_.DrawWindow(g, 180, EXTRA_HEIGHT, 0, RANK_MENU[rankMenuSelect_] + "のランキング");
                apdat_.DrawBox(g, 31 + 10, 34, 209 - 10, EXTRA_HEIGHT);
                if(th_ == null && !connected_) {
                    if(rankPage_ > 0) {
                        // An arrow whose touch region is focused is drawn with a half-alpha blend;
                        // the push and pop calls must stay paired.
                        bool focus = view_.CheckTouch(TOUCH_TYPE_BUTTON, RANK_VIEW_PREV);
                        if(focus) {
                            g.PushBlendMode(1, 255, 255, 255, 128);
                        }
                        apdat_.resCom_.seb[48].DrawFrame(g, 117, 36, apdat_.resCom_.img, 0);
                        if(focus) {
                            g.PopBlendMode();
                        }
                        // The touch option adds a 20-pixel margin around the small 7x5 arrow and
                        // associates the up key with it.
                        surface.GameView.AddTouch(g, TOUCH_TYPE_BUTTON, 117, 36, 7, 5, RANK_VIEW_PREV, bririlin.unity.surface.TouchOption.Create()
                            .Margin(20, 20, 20, 20)
                            .Keys(new int[] {KEY_UP}));
                    }
                    if(rankPageNext_ != -1) {
                        bool focus = view_.CheckTouch(TOUCH_TYPE_BUTTON, RANK_VIEW_NEXT);
                        if(focus) {
                            g.PushBlendMode(1, 255, 255, 255, 128);
                        }
                        apdat_.resCom_.seb[48].DrawFrame(g, 117, 213, apdat_.resCom_.img, 1);
                        if(focus) {
                            g.PopBlendMode();
                        }
                        surface.GameView.AddTouch(g, TOUCH_TYPE_BUTTON, 117, 213, 7, 5, RANK_VIEW_NEXT, bririlin.unity.surface.TouchOption.Create()
                            .Margin(20, 20, 20, 20)
                            .Keys(new int[] {KEY_DOWN}));
                    }
                    g.PushFont(10);
                    int y = 46;
                    // Rows are drawn 14 pixels apart from y 46 in font size 10, and the score is
                    // right-aligned at x 190.
                    for(int i = 0; i < rankData_.Length; i++) {
                        g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
                        string rankStr = rankData_[i][0] + "位　";
                        g.DrawString(rankStr, 50, y);
                        g.SetColor(Graphics.GetColorOfRGB(0, 90, 255));
                        g.DrawString(rankData_[i][2], 50 + font.StringWidth(rankStr), y);
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                        if(page_ == 0) {
                            rankStr = rankData_[i][1] + "P";
                        }
                        else if(page_ == 1) {
                            // Removes commas from the stored score before parsing it back to a
                            // number for YEN.
                            rankStr = YEN(JLong.ParseLong(bririlin.unity.util.StringUtil.Replace(rankData_[i][1], ",", string.Empty)));
                        }
                        g.DrawString(rankStr, 190 - font.StringWidth(rankStr), y);
                        y += 14;
                    }
                    g.PopFont();
                }
                else {
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    g.DrawString("通信中", 102, 123);
                }
            }
        }
        
        public override bool Resume() {
            return true;
        }
        
        public override bool Finish() {
            return true;
        }

        void ChangeState(int state) {
            state_ = state;
            SetSoftLabel();
        }

        /// <summary>
        /// In STATE_RANK with high focus the left label becomes LOOK_OWN, so the left key switches
        /// between the top page and the player's own page.
        /// </summary>
        void SetSoftLabel() {
            int[] labels = softLabels_[state_];
            if(labels == null) {
                return;
            }
            int label0 = labels[0];
            int label1 = labels[1];
            if(state_ == STATE_RANK && rankFocus_ == RANKFOCUS_HIGH) {
                label0 = LABEL_LOOK_OWN;
            }
            base.SetSoftLabel(main.AppData.softLabels_[label0], main.AppData.softLabels_[label1], null, null);
        }

        /// <summary>
        /// Blanks the soft labels and sets th_ before starting the thread, so Update returns early
        /// from the next frame on until Run finishes.
        /// </summary>
        void Connect(string url) {
            url_ = url;
            connected_ = false;
            SetSoftLabel(string.Empty, string.Empty, null, null);
            th_ = new JThread(this);
            th_.Start();
        }

        /// <summary>
        /// Runs on the worker thread. Exceptions are swallowed, but the finally block always sets
        /// connected_ and clears th_, so Update still runs Connected after a failed request.
        /// </summary>
        public void Run() {
            try {
                system.BririlinService service = system.BririlinService.GetInstance();
                string[] args = url_.Split(',');
                string mode = args[0];
                if(mode == "regist") {
                    recv_ = service.ConnectRegistScore(args[1], args[2], args[3]);
                    // Records the uploaded high score as the net high score.
                    apdat_.SetNetHighScore(apdat_.GetHighScore());
                }
                else if(mode == "ranking") {
                    long netScore = apdat_.GetNetHighScore();
                    long score = apdat_.GetHighScore();
                    // Before fetching a ranking, a local high score above the last uploaded one is
                    // registered first so the fetched list can include it.
                    if(score > netScore) {
                        service.ConnectRegistScore(args[1], score.ToString(), "0");
                        apdat_.SetNetHighScore(apdat_.GetHighScore());
                    }
                    recv_ = service.ConnectRanking(args[1], args[2], args[3]);
                }
            }
            catch(global::System.Exception) { }
            finally {
                connected_ = true;
                th_ = null;
            }
        }
        
        public override bool CheckMainWindow() {
            return false;
        }
        
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        
        /// <summary>
        /// Masks off the low 16 bits so any item id maps to its group; RANK_VIEW_NEXT (1507329)
        /// masks to 1507328 and falls through to the base class.
        /// </summary>
        public override int GetTouchValue(int type, int index) {
            type = (int)(type & 0xffff0000L);
            switch(type) {
            case RANK_MENU_INDEX: return topMenuSelect_;
            case RANK_RANK_INDEX: return rankMenuSelect_;
            case RANK_PAGE_INDEX: return page_;
            default: return base.GetTouchValue(type, index);
            }
        }
        
        /// <summary>
        /// Uses the same masking as GetTouchValue and stores the value for the matching selection
        /// field.
        /// </summary>
        public override void SetTouchValue(int type, int value) {
            type = (int)(type & 0xffff0000L);
            switch(type) {
            case RANK_MENU_INDEX: topMenuSelect_ = value; break;
            case RANK_RANK_INDEX: rankMenuSelect_ = value; break;
            case RANK_PAGE_INDEX: page_ = value; break;
            default: base.SetTouchValue(type, value); break;
            }
        }
    }
}
