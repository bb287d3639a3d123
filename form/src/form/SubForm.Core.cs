using java.lang;
using java.util;
using bririlin.unity.graphics;
using bririlin.unity.input.constant;
using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.unity.system;
using data;
using game;
using game.field;
using game.room;
using main;
using Graphics = bririlin.unity.ui.Graphics;
using Image = bririlin.unity.ui.Image;

namespace form
{
	public partial class SubForm : MyFormBase, JRunnable
	{
		public const int TYPE_ACQUIRE_SKILL = 54;
		public const int TYPE_ACQUIRE_SKILL_TRY = 20;
		public const int TYPE_ADVENTURE_PLAN = 33;
		public const int TYPE_LOTTERY_SELECT = 86;
		public const int TYPE_CHARA_JOB = 46;
		public const int TYPE_ADV_SPECIAL_BONUS = 114;
		public const int TYPE_SKILL_CHARA = 48;
		public const int TYPE_AIRPLANE_BOOK = 49;
		public const int TYPE_TRAINING = 52;
		public const int TYPE_AIRPLANE_BOOKLIST = 13;
		public const int TYPE_TARGET_SELECT = 55;
		public const int TYPE_CREATE_PC = 56;
		public const int TYPE_EMPLOY = 57;
		public const int TYPE_ANALYZE = 58;
		public const int TYPE_RANKUP = 59;
		public const int TYPE_NEW_FIELD = 60;
		public const int TYPE_ANALYZE_CONFIRM = 61;
		public const int TYPE_ARMS_SELECT = 62;
		public const int TYPE_ATTRIBUTE_CHART = 176;
		public const int TYPE_SE_BOOK = 64;
		public const int TYPE_ADVENTURE_RESULT = 65;
		public const int TYPE_SALVAGE = 66;
		public const int TYPE_AUTO_SAVE = 105;
		public const int TYPE_REPAIR_FINISH = 68;
		public const int TYPE_DUMMY1 = 69;
		public const int TYPE_ANALYZE_FINISH = 70;
		public const int TYPE_BELL_EXEC = 71;
		public const int TYPE_CONTRACT_CONTINUE = 72;
		public const int TYPE_BELL_FIELD = 73;
		public const int TYPE_BELL_STAGE = 74;
		public const int TYPE_ANALYZE_ITEM = 75;
		public const int TYPE_BELONGINGS = 76;
		public const int TYPE_BUILD_CONFIRM = 77;
		public const int TYPE_TEAM_INFO = 78;
		public const int TYPE_BUY_BILLING_ITEM = 79;
		public const int TYPE_LVUP_TECHNOLOGY_CONFIRM = 80;
		public const int TYPE_BUY_PLANE_SELECT = 104;
		public const int TYPE_CARD_REPAINT = 82;
		public const int TYPE_CHALLENGE_AREA = 83;
		public const int TYPE_CHARA_COMMAND_MENU = 85;
		public const int TYPE_CHOOSE_PARTS_ATTRIBUTE = 42;
		public const int TYPE_CHOOSE_PARTS_SE = 87;
		public const int TYPE_COMPOSE_EXECUTE = 88;
		public const int TYPE_COMPOSE_MATERIAL = 138;
		public const int TYPE_POWERUP_CHARA_PLAN = 90;
		public const int TYPE_COMPOSE_PARTS_SELECT = 91;
		public const int TYPE_COMPOSE_PLANE_SELECT = 158;
		public const int TYPE_CONSORT_RESULT = 93;
		public const int TYPE_CONTACT = 94;
		public const int TYPE_CREATE_FLOOR_SELECT = 95;
		public const int TYPE_SWEEP_ITEM = 96;
		public const int TYPE_CREATE_PUPIL = 97;
		public const int TYPE_CREATURE_BOOK = 98;
		public const int TYPE_PAWN_SHOP = 100;
		public const int TYPE_DEBUG_TIMEADVANCE = 101;
		public const int TYPE_DECORATION_LIST = 102;
		public const int TYPE_DYMMY2 = 47;
		public const int TYPE_EMBLEM_SELECT = 81;
		public const int TYPE_ENDING = 67;
		public const int TYPE_EQUIP_ITEM = 106;
		public const int TYPE_EQUIP_SKILL = 107;
		public const int TYPE_ESCAPE_SELECT = 63;
		public const int TYPE_ESTIMATE_BONUS = 109;
		public const int TYPE_PAINT_EXEC = 110;
		public const int TYPE_FIGHTER_STATUS = 111;
		public const int TYPE_PUPIL_DELETE = 112;
		public const int TYPE_FIGHTER_STATUS_LIST = 113;
		public const int TYPE_FLOOR_BUILD = 103;
		public const int TYPE_FLOOR_EDIT = 115;
		public const int TYPE_FLOOR_INFO = 116;
		public const int TYPE_ADD_FLOOR = 117;
		public const int TYPE_IMPROVE_CONFIRM = 69;
		public const int TYPE_IMPROVE_FINISH = 119;
		public const int TYPE_CARD_SELECT = 120;
		public const int TYPE_KIYAKU = 121;
		public const int TYPE_LOGIN = 122;
		public const int TYPE_LOGIN_NEWS = 123;
		public const int TYPE_NEW_TRAINING = 124;
		public const int TYPE_LOST_PLANE = 125;
		public const int TYPE_GIFT = 126;
		public const int TYPE_LOTTERY = 127;
		public const int TYPE_DECORATION_INFO = 128;
		public const int TYPE_ACQUIRE_DECORATION = 130;
		public const int TYPE_LUNCH_SELECT = 131;
		public const int TYPE_PLANE_SORT_MENU = 132;
		public const int TYPE_MARKET_NOTES = 133;
		public const int TYPE_MARKET_RIREKI = 174;
		public const int TYPE_SALEPLANE_LIST = 135;
		public const int TYPE_MEDAL_SHOP = 108;
		public const int TYPE_MERCENARY_EXPIRED = 137;
		public const int TYPE_MERCENARY_REQUIRE = 89;
		public const int TYPE_MINSTREL = 198;
		public const int TYPE_LOGIN_BONUS = 140;
		public const int TYPE_NEW_AIRPLANE = 228;
		public const int TYPE_NEW_LUNCH = 142;
		public const int TYPE_NEW_PARTS = 143;
		public const int TYPE_PAINT_COLOR = 144;
		public const int TYPE_PAINT_PLANE = 145;
		public const int TYPE_PARTS_LIST = 146;
		public const int TYPE_PLANE_COMMAND_MENU = 147;
		public const int TYPE_PLANE_SHOP = 148;
		public const int TYPE_POWERUP_CHARA_EXEC = 149;
		public const int TYPE_TOWN_INFO = 150;
		public const int TYPE_PUPIL_DELETE_LIST = 151;
		public const int TYPE_PUPIL_MANAGER = 152;
		public const int TYPE_PUPIL_SELECT = 182;
		public const int TYPE_RATING_UP = 154;
		public const int TYPE_RECEIVED_INSTALLBONUS = 156;
		public const int TYPE_RECEIVED_MARKET = 157;
		public const int TYPE_RECRUIT_LIST = 92;
		public const int TYPE_REINFORCE_CONFIRM = 159;
		public const int TYPE_SALE_PLANE_SELECT = 160;
		public const int TYPE_SKILL_SELECT = 161;
		public const int TYPE_TEAM_REGIST = 162;
		public const int TYPE_TOOL_SHOP = 163;
		public const int TYPE_TOWN = 164;
		public const int TYPE_COMPOSE_MENU = 165;
		public const int TYPE_TOWN_GROWTH = 166;
		public const int TYPE_TOWN_SHOP = 167;
		public const int TYPE_USE_INVENTORY_SELECT = 168;
		public const int TYPE_USE_TOOL_CHARA = 169;
		public const int TYPE_USE_TOOL_SELECT = 170;
		public const int TYPE_WAPPEN_DETAIL = 171;
		public const int TYPE_WEAPON_SHOP = 172;
		public const int TYPE_WORK_SPEEDUP = 173;
		public const int TYPE_GUEST = 177;
		public const int TYPE_INVENTORY_SELECT = 153;
		public const int TYPE_DIALOG_STAMINA = 186;
		public const int TYPE_MEDAL_SHOP2 = 190;
		public const int TYPE_PHOTO_BONUS = 139;
		public const int TYPE_BUILD_FINISH = 188;
		public const int TYPE_WAIRO_GIFT = 202;
		public const int TYPE_METHODLOAD = 204;
		public const int TYPE_TECHNOLOGY_LVUP = 206;
		public const int TYPE_DIALOG_MEDAL = 208;
		public const int TYPE_DIALOG_MONEY = 196;
		public const int TYPE_BILLING_ERR = 212;
		public const int TYPE_LOST_COMMAND_MENU = 214;
		public const int TYPE_LOBBY = 216;
		public const int TYPE_NEW_FLOOR = 218;
		public const int TYPE_USE_TOOL = 187;
		public const int TYPE_CREATURE_LIST = 222;
		public const int TYPE_PUPIL_SELECT_LIST = 224;
		public const int TYPE_DYMMY = 192;
		public const int TYPE_LVUP_TECHNOLOGY_LIST = 141;

		// The lottery's plane lot (LotData.type_): the draw counts planes and opens containers for type 1.
		public const int TYPE_PARTS = 1;
		public const int DO_RANKUP = TYPE_RATING_UP;
		public const int DO_DEBUG_ENDING = TYPE_ENDING;

		public const int ANCHOR_UP_LEFT = Graphics.LEFT | Graphics.TOP;
		public const int ANCHOR_UP_RIGHT = Graphics.RIGHT | Graphics.TOP;
		public const int ANCHOR_MIDDLE = Graphics.HCENTER;
		public const int ANCHOR_RIGHT = Graphics.RIGHT;
		public const int ANCHOR_MIDDLE_BOTTOM = Graphics.HCENTER | Graphics.BOTTOM;
		public const int MODE_OPENING = 0;
		public const int MODE_RUNNING = 1;
		public const int MODE_RESULT = 2;
		public const int MODE_ADD_EVENT = 3;
		public const int MODE_CLOSING = 4;
		public const int OPENING_FRAME = 80;
		public const int NOT_FOUND = -1;
		public const int MAX_ROWS = 6;
		public const int APB_ROW_HEIGHT = 14;
		public const int WINDOW_OPTION_PAGE = 4;
		public const int TOUCH_OPTION_EXIT = 2;
		public const int TOUCH_OPTION_DECORATE = 3;
		public const int TOUCH_OPTION_DECOLIST = 4;
		public const int TOUCH_LIST_SELECT = 0x20000;
		public const int ITEM_RANK_NONE = -1;
		public const int TS_REK = 1;
		public static readonly int LOGIN_BONUS_BG_START_COLOR = Graphics.GetColorOfRGB(255, 250, 220);
		public static readonly int LOGIN_BONUS_BG_END_COLOR = Graphics.GetColorOfRGB(255, 220, 150);
		public const string BUTTONSTR_HAI_IIE = "はい\tいいえ";
		// A new leader or pupil: each status of the creation rows rolls BASE to BASE+ROLL-1, then POINTS are placed by hand.
		public const int CREATEPC_STATUS_BASE = 5;
		public const int CREATEPC_STATUS_ROLL = 6;
		public const int CREATEPC_POINTS = 10;

		/// <summary>The key bits the dialogs read.</summary>
		public static class CTRL
		{
			public const int UP = KEY.Up;
			public const int DOWN = KEY.Down;
			public const int LEFT = KEY.Left;
			public const int RIGHT = KEY.Right;
			public const int A = KEY.A;
		}

		/// <summary>Indexes into the save record: YEN and TIME into lngs, the rest into ints.</summary>
		public static class SAVE
		{
			public const int YEN = 1;
			public const int TIME = 27;
			public const int STAMINA_NUM = 25;
			public const int NEW_LUNCH = TYPE_NEW_LUNCH;
			public const int SN_CREATE = 61;
		}

		/// <summary>A billing delivery: the packed item name and the amount delivered.</summary>
		public class ApplyTask
		{
			public SecureString name_;
			public int provisionValueI_;
		}

		public static readonly string[] ADVRESULTTEXT = { "ターン数", "ランク", "探索率", "賞金" };
		public static readonly string[] CAMPMENUTEXT = { "宿屋", "燃料の補給", "話しかける", "あいさつする", "出発する" };
		public static readonly string[] CONFIG_NAMES = { "BGM", "効果音", "バイブ", "画面の向き" };
		// Touch value kinds no other area of SubForm uses: 0x20000 is the cursor's row, 0x10000 a key.
		public static readonly int[] CONFIG_VALUES = { 0x50000, 0x60000, 0x70000, 0x80000 };
		public static readonly string[][] CONFIG_VALUE_NAMES = {
			new string[] { "0", "1", "2", "3", "4", "5", "6" },
			new string[] { "0", "1", "2", "3", "4", "5", "6" },
			new string[] { "OFF", "ON" },
			new string[] { "縦", "横", "自動" },
		};
		public static readonly bool[] CONFIG_VALUE_REVERSE = { false, false, false, false };
		// The settings rows keep their values in the system save ints from here, one a row.
		public const int CONFIG_SYSI = 24;
		public static readonly string[][] CREATEPC_DEFAULT_NAMES = {
			new string[] { "ユウキ", "ユウ" },
			new string[] { "ミライ", "ミラ" },
		};
		public static readonly string[][] LABOMENUTEXT = {
			new string[] { "パーツの改良", "パーツに改良アイテムを取り付けます" },
			new string[] { "機体のｶｽﾀﾏｲｽﾞ", "機体のパーツを組み替えます" },
			new string[] { "ｱｲﾃﾑの解析", "アイテムを解析して新しいアイテムを得ます" },
			new string[] { "ﾃｸﾉﾛｼﾞｰの進化", "ｱｲﾃﾞｱの卵を使ってテクノロジーを進化させます" },
			new string[] { "見習いを作る", "新しい見習いを作ります" },
			new string[] { "見習いを解雇する", "見習いの登録を削除します" },
			new string[] { "呼び戻す", "出かけている弟子を手元に呼び戻します" },
		};
		// Menu ids (AddMenu): the label of each and the dialog type it opens; -1 opens none (unused ids, the sort keys the opener reads from result_).
		public static readonly string[] MENUNAMES = {
			"その他", "設定", "遊び方", "セーブ", "モンスター図鑑", "特性図鑑", "メンバーの一覧", "属性相性", "訓練", "傭兵募集",
			"メンバー", "探検に出発", "基地の改造", "", "格納庫", "機体のｶｽﾀﾏｲｽﾞ", "施設", "依頼", "チームの情報", "飛行機の一覧",
			"ペイント", "", "ｱｲﾃﾑの解析", "ﾃｸﾉﾛｼﾞｰの進化", "持ち物", "特別指導", "", "契約の解除", "名前順", "レベル順",
			"速度順", "攻撃力順", "耐久力順", "積載量順", "入手順", "プレイ評価", "図鑑", "弟子の管理", "道具カフェ", "合成",
			"飛行機の合成", "パーツの合成", "贈り物", "転職", "機体の回収", "機体の情報",
		};
		public static readonly int[] MENUTYPES = {
			4, 8, 9, 10, TYPE_CREATURE_LIST, TYPE_SE_BOOK, 18, TYPE_ATTRIBUTE_CHART, 44, TYPE_MERCENARY_REQUIRE,
			5, 26, TYPE_FLOOR_EDIT, -1, 6, 34, 3, 30, TYPE_TEAM_INFO, 28,
			TYPE_PAINT_PLANE, -1, TYPE_ANALYZE, TYPE_LVUP_TECHNOLOGY_LIST, TYPE_BELONGINGS, TYPE_POWERUP_CHARA_PLAN, -1, 17, -1, -1,
			-1, -1, -1, -1, -1, TYPE_MINSTREL, TYPE_AIRPLANE_BOOKLIST, TYPE_PUPIL_MANAGER, TYPE_USE_TOOL_SELECT, TYPE_COMPOSE_MENU,
			TYPE_COMPOSE_PLANE_SELECT, TYPE_COMPOSE_PARTS_SELECT, TYPE_GIFT, 50, TYPE_LOST_PLANE, 19,
		};
		public static readonly string[][] MERCENARYREQUIRENAMES = {
			new string[] { "募集期間", "傭兵を募集する期間を選びます" },
			new string[] { "費用", "傭兵に支払う費用の目安を選びます" },
		};
		public static readonly string[][] MERCENARYREQUIRETABLES = {
			new string[] { "30分" },
			new string[] { "安い", "普通", "高い" },
		};
		// Percentages of the money held: the cost window of each requirement rank lies between two neighbours.
		public static readonly int[] MERCENARYREQUIRE_COST_RATIOS = { 0, 5, 10, 20 };
		// Event ids of each shop (read by the shop update); the game data provides the rows.
		public static int[][] SHOPEVENTTABLE;
		// One row per dialog type; column 5 is 1 when opening the dialog reserves an auto-save.
		public static int[][] configData_;
		public static int SHOW_MEDALSHOP_H = 7;
		public static SubForm methodLoad_;

		public int type_;
		public int x_;
		public int y_;
		public int arg1_;
		public int value1_;
		public int value2_;
		public int value3_;
		public int value4_;
		public long valueL1_;
		public long valueL2_;
		public int mode_;
		public int frame_;
		public int frame2_;
		public int frame3_;
		public int draw_;
		public int page_;
		public int pagesNum_;
		public int select_;
		public int select2_;
		public int focus_;
		public int tab_;
		public int scrollValue_;
		public int scrollSelect_;
		public int jingle_;
		public int wait_;
		public int waitArg_;
		public int dialogId_;
		// -1 until the dialog answers: a dialog closed without an answer is cancelled.
		public int result_ = -1;
		public int saveState_;
		public int talkType_;
		public int humanCharaIndex_ = -1;
		public int inputFig_;
		public int cactNo_;
		public int minimapScale_;
		public int lobbyCoopFrame_;
		public int trainingBigBonusFrame_;
		public bool trainingBigBonus_;
		public bool switch1_;
		public bool inputMode_;
		public bool forceDraw_;
		public bool untilActiveHide_;
		public bool drawAirplaneViewRenderPlane_;
		public bool skipUpdateBillingSales_;

		public int[] list1_;
		public int[] list2_;
		public int[] list3_;
		public int[] list5_;
		public int[] selects_;
		public int[] tabs_;
		public int[] eventIds_;
		public int[] eventAnim_;
		public int[][] qlist1_;
		public int[][] qlist2_;
		public int[][] qlist3_;
		public int[][] menus_;
		public int[][] adventureInventory_;
		public int[][] equipPartsCategories_;
		public HangarFloor[][] floorTable_;
		public int[][][] clist1_;
		public int[][][] clist2_;
		public long[][] qlistL1_;
		public string text_;
		public string password_;
		public string[] eventTexts_;
		public string[] marketNotes_;
		public string[] selectButtons_;
		public Vector ary1_;
		public Vector ary2_;
		public Vector ary3_;
		public Vector task_;
		public Vector[] aryList_;
		public object object_;

		public Airplane airplane_;
		public Character chara_;
		public Character[] consortList_;
		public DataPack data_;
		public DecorationData decoration_;
		public Fighter fighter_;
		public Fighter[] fighters_;
		public Fighter talkFighter_;
		public FloorData floorData_;
		public HangarFloor floor_;
		public ItemData itemData_;
		public Item item_;
		public LotData lot_;
		public Parts parts_;
		public Parts.ReinforceSlot reinSlot_;
		public Quest quest_;
		public AreaData area_;
		public StageData stage_;
		public TownData town_;
		public TechnologyData technology_;
		public TrainingData training_;
		public SkillData skill_;
		public Card card_;
		public FieldUnit unit_;
		public Viewport viewport_;
		public BattleTarget[][] battleTargets_;
		public LobbyPlayer lobbyCoop_;
		public LobbyPlayer[] lobbyList_;
		public system.billing.ui.BillingItem billingItem_;
		public ApplyTask applyTask_;
		public EmblemData embelm_;
		public Image imgTmp_;
		public Image[][] floorEditImage_;
		public ResourceManager[] resEvents_;
		public TextLayout textLay_;
		public Offscreen offscreen_;
		public MyObjectManager objMan_;
		public IApplication app_ = IApplication.GetCurrentApp();

		public JThread th_;
		public int thMode_;
		public int thState_;
		public object thArgument_;
		public object thResult_;
		public System.Exception thExp_;
		public object compensation_;

		public SubForm(int type)
			: base(6)
		{
			type_ = type;
		}

		/// <summary>A form placed at (x, y); a battle banner passes its text line there.</summary>
		public SubForm(int type, int x, int y)
			: this(type)
		{
			x_ = x;
			y_ = y;
		}

		/// <summary>A message box with the tab-separated buttons; result_ gets the index chosen.</summary>
		public static SubForm MakeDialog(string text, string buttons)
		{
			SubForm f = new SubForm(1);
			f.text_ = text;
			f.selectButtons_ = StringUtil.Split(buttons, "\t");
			return f;
		}

		public static SubForm MakeDialog(string text)
		{
			return MakeDialog(text, "OK");
		}

		/// <summary>A message box that leaves the player's menu hidden.</summary>
		public static SubForm MakeNoMymenu(string text)
		{
			SubForm f = MakeDialog(text);
			f.type_ = 14;
			return f;
		}

		/// <summary>A message box of the type: the shortages at the departure have their own (TYPE_DIALOG_STAMINA, TYPE_DIALOG_MONEY).</summary>
		public static SubForm MakeDialog(string text, int type)
		{
			SubForm f = MakeDialog(text);
			f.type_ = type;
			return f;
		}

		/// <summary>Asks to spend cost medals; the answer goes back with dialogId_.</summary>
		public static SubForm MakeMedalDialogYesNo(string text, int cost, int dialogId)
		{
			SubForm f = MakeDialog(text, BUTTONSTR_HAI_IIE);
			f.type_ = TYPE_DIALOG_MEDAL;
			f.value1_ = cost;
			f.dialogId_ = dialogId;
			return f;
		}

		public SubForm MakeMedalDialogInfo(string text, int cost, int dialogId)
		{
			SubForm f = MakeDialog(text);
			f.type_ = TYPE_DIALOG_MEDAL;
			f.value1_ = cost;
			f.dialogId_ = dialogId;
			return f;
		}

		/// <summary>
		/// The talk of the talk table entry id: its first field is the speaker (-1 for the
		/// character in save slot 6), the texts follow the four header fields.
		/// </summary>
		public static SubForm MakeTalkForm(int id, string args)
		{
			AppData apdat = AppData.GetInstance();
			string[] strs = StringUtil.Split(StringUtil.Replace(apdat.talks_[id], args), "\t");
			int chara = JInteger.ParseInt(strs[0]);
			if (chara == -1)
			{
				chara = (int)apdat.save_.ints[6];
			}
			string[] texts = new string[strs.Length - 4];
			JSystem.Arraycopy(strs, 4, texts, 0, texts.Length);
			return MakeTalkForm(chara, texts, null);
		}

		public static SubForm MakeTalkForm(int chara, string[] texts, string args)
		{
			return MakeTalkForm(chara, string.Join("\n", texts), args);
		}

		public static SubForm MakeTalkForm(int chara, string text, string args)
		{
			SubForm f = new SubForm(0);
			f.humanCharaIndex_ = chara;
			f.textLay_ = new TextLayout();
			// Four lines between the talk box's edge (26-213) and the speaker drawn at y 158.
			f.textLay_.SetSize(166f, 66f);
			f.textLay_.SetLineSpace(6);
			f.textLay_.SetColor(Graphics.GetColorOfRGB(0x1e, 0x1e, 0x1e));
			f.textLay_.SetText(args == null ? text : StringUtil.Replace(text, args));
			return f;
		}

		/// <summary>The found resident talk named keyword: the talk of its script's talk line (opcode 2).</summary>
		public static SubForm MakeTalkForm(string keyword, string args)
		{
			foreach (data.EventData talk in AppData.GetInstance().residentTalkData_)
			{
				if (talk == null || talk.state_ == 0 || talk.name_ != keyword)
				{
					continue;
				}
				foreach (int[] scr in talk.execsScript_)
				{
					if (scr[0] == 2)
					{
						return MakeTalkForm(scr[1], args);
					}
				}
			}
			return null;
		}

		/// <summary>Issue id of the Sky Journal.</summary>
		public static SubForm MakeNews(int id, string args)
		{
			SubForm f = new SubForm(11);
			f.value2_ = id;
			f.text_ = args;
			// Six lines of 18 pixels a page.
			f.textLay_ = new TextLayout();
			f.textLay_.SetSize(146f, 108f);
			f.textLay_.SetLineSpace(6);
			f.textLay_.SetColor(Graphics.GetColorOfRGB(0x1e, 0x1e, 0x1e));
			f.textLay_.SetText(StringUtil.Replace(AppData.GetInstance().newsTexts_[id], args));
			f.textLay_.Flush();
			f.pagesNum_ = AppData.ClampMin((f.textLay_.GetHeight() + 107) / 108, 1);
			return f;
		}

		/// <summary>An event picture scene; each tab field of msg is one page.</summary>
		public static SubForm MakeEvent(string msg, string args)
		{
			SubForm f = new SubForm(7);
			f.eventTexts_ = StringUtil.Split(args == null ? msg : StringUtil.Replace(msg, args), "\t");
			return f;
		}

		public static SubForm MakeEvent(string msg)
		{
			return MakeEvent(msg, null);
		}

		/// <summary>An invisible form that waits frames frames.</summary>
		public static SubForm MakeWait(int frames)
		{
			SubForm f = new SubForm(12);
			f.wait_ = frames;
			return f;
		}

		/// <summary>A form placed at (x_, y_) draws from there; a menu places its rows itself (DrawMenu).</summary>
		public override void Draw(Graphics g)
		{
			g.PushOrigin(IsMenu() ? 0 : x_, IsMenu() ? 0 : y_);
			_draw(g);
			g.PopOrigin();
		}

		public override bool Update()
		{
			base.Update();
			// A dialog whose Init names a jingle (jingle_) opens with it, then the base's music.
			if (jingle_ >= 0)
			{
				apdat_.PlayJingle(jingle_, EnumBgm.LOBBY);
				jingle_ = -1;
			}
			return _update();
		}

		/// <summary>
		/// One frame of the dialog: the input every type shares (a tap arrives as a key and a
		/// cursor value, see GetTouchValue), then the type's own branch, then _update2.
		/// </summary>
		private bool _update()
		{
			formMan_.DrawAllForms();
			untilActiveHide_ = false;
			// A waiting form stays hidden until its frames pass; MakeWait's form (12) then closes.
			if (wait_ > 0)
			{
				wait_--;
				if (wait_ == 0 && type_ == 12)
				{
					return Pop();
				}
				return true;
			}
			if (type_ == 1 || type_ == 14 || type_ == TYPE_DIALOG_STAMINA || type_ == TYPE_DIALOG_MONEY)
			{
				int n = selectButtons_.Length;
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					select_ = (select_ - 1 + n) % n;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					select_ = (select_ + 1) % n;
				}
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(select_);
				}
			}
			else if (type_ == TYPE_KIYAKU)
			{
				frame_++;
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					// The terms' touch areas carry 100 ("確認する") and 101 ("同意してスタート"); FIRE agrees.
					if (select_ == 100)
					{
						select_ = 0;
						return Push(MakeMarketNotes());
					}
					SubForm f = new SubForm(TYPE_CREATE_PC);
					f.arg1_ = 0;
					formMan_.Push(this, f);
					return Pop();
				}
			}
			else if (type_ == TYPE_CREATE_PC || type_ == TYPE_CREATE_PUPIL)
			{
				int page = page_;
				UpdateCreation();
				if (page != page_)
				{
					SetSoftlabel();
				}
				// UpdateCreation finishes on A over the last row of page 1 with every point placed.
				if (page_ == 1 && clist1_[1][select_][0] == 5 && value1_ <= 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					apdat_.AddNewCharacter(chara_);
					// A new game's leader stands in the base at once.
					if (type_ == TYPE_CREATE_PC)
					{
						apdat_.PlaceRoomObjects();
						apdat_.frmGame_.ResetOffscreen();
					}
					return Pop(0);
				}
			}
			else if (type_ == 2 || type_ == 3 || type_ == 4 || type_ == 5 || type_ == 6 || type_ == TYPE_COMPOSE_MENU
				|| type_ == TYPE_LOST_COMMAND_MENU || type_ == TYPE_CHARA_COMMAND_MENU || type_ == TYPE_PLANE_SORT_MENU)
			{
				if (type_ == 2 && canvas_.CheckKeyPulse(KEY_PICK)) return OpenGuestShop();
				// The command menus leave Init before its SetSoftlabel.
				if (frame_++ == 0)
				{
					SetSoftlabel();
				}
				int n = menus_ == null ? 0 : menus_.Length;
				ScrollControl(n, n);
				if (n > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					int id = menus_[select_][0];
					// A greyed row refuses.
					if (menus_[select_][1] == -1)
					{
						return true;
					}
					if (MENUTYPES[id] == -1)
					{
						return Pop(id);
					}
					if (MENUTYPES[id] == TYPE_GIFT) return PushGiftCode();
					if (MENUTYPES[id] == TYPE_MERCENARY_REQUIRE) return Push(MakeMercenaryForm());
					SubForm f = new SubForm(MENUTYPES[id]);
					f.chara_ = chara_;
					f.airplane_ = airplane_;
					f.ary1_ = ary1_;
					return Push(f);
				}
				if (apdat_.IsPushSoftLabel(Command.RETURN))
				{
					return Pop(-1);
				}
			}
			else
			{
				return _update2();
			}
			return true;
		}

		/// <summary>Settings, how to play, saving, messages and news; the back label closes the rest with -1.</summary>
		private bool _update3()
		{
			if (System.Array.IndexOf(ONLINE_TYPES, type_) != -1 && (type_ != TYPE_GIFT || data_ == null)) return _updateOnline();
			if (System.Array.IndexOf(LAB_TYPES, type_) != -1) return _updateLab();
			if (System.Array.IndexOf(ROOM_TYPES, type_) != -1) return _updateRooms();
			if (System.Array.IndexOf(PEOPLE_TYPES, type_) != -1) return _updatePeople();
			if (System.Array.IndexOf(PLANE_TYPES, type_) != -1) return _updatePlane();
			if (System.Array.IndexOf(SHOP_TYPES, type_) != -1) return _updateShop();
			if (System.Array.IndexOf(BASE_TYPES, type_) != -1) return _updateBase();
			if (System.Array.IndexOf(COMMAND_TYPES, type_) != -1 || System.Array.IndexOf(REWARD_TYPES, type_) != -1) return _updateBattle();
			if (System.Array.IndexOf(FIELD_TYPES, type_) != -1) return _updateField();
			if (type_ == 8)
			{
				ScrollControl(CONFIG_NAMES.Length, CONFIG_NAMES.Length);
				int d = canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : 0;
				if (d != 0)
				{
					int value = GetTouchValue(CONFIG_VALUES[select_], 0);
					if (select_ == 0 || select_ == 1)
					{
						value = AppData.ClampMin(AppData.ClampMax(value + d, CONFIG_VALUE_NAMES[select_].Length - 1), 0);
					}
					else if (select_ == 2)
					{
						value = (value + 1) % 2;
					}
					else
					{
						value = value == -1 ? app_.GetOrientation() : -1;
					}
					SetTouchValue(CONFIG_VALUES[select_], value);
				}
				if (apdat_.IsPushSoftLabel(Command.RETURN))
				{
					apdat_.SaveSystem();
					return Pop(-1);
				}
				return true;
			}
			else if (type_ == 9)
			{
				frame_++;
				int page = page_;
				int last = apdat_.manualTexts_.Length - 1;
				if (page_ == 0)
				{
					ScrollControl(2, 2);
				}
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					page_ = AppData.ClampMin(page_ - 1, 0);
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = AppData.ClampMax(page_ + 1, last);
				}
				else if (canvas_.CheckKeyPulse(CTRL.A))
				{
					if (page_ == last)
					{
						return Pop(0);
					}
					// "属性の相性表" opens the attribute table's page; "読み進める" and a tap on a page read on.
					page_ = page_ == 0 && select_ == 1 ? AppData.ClampMax(System.Array.IndexOf(apdat_.manualTexts_, "(attr)"), last) : page_ + 1;
				}
				else if (apdat_.IsPushSoftLabel(Command.RETURN))
				{
					return Pop(-1);
				}
				if (page != page_)
				{
					textLay_.SetText(apdat_.manualTexts_[page_]);
					textLay_.Flush();
				}
				return true;
			}
			else if (type_ == 10)
			{
				// The message shows for a frame, then the game is saved and OK closes.
				if (saveState_ == 0)
				{
					saveState_ = 1;
				}
				else if (saveState_ == 1)
				{
					apdat_.SaveGame();
					InitDialog("セーブしました", "OK");
					saveState_ = 2;
				}
				else if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(0);
				}
				return true;
			}
			else if (type_ == TYPE_AUTO_SAVE)
			{
				if (frame_++ > 0)
				{
					apdat_.AutoSave();
					return Pop(0);
				}
				return true;
			}
			else if (type_ == 0 || type_ == 32)
			{
				// OK shows the whole text at once, then closes.
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					if (type_ == 0 && !textLay_.IsEnd())
					{
						textLay_.Flush();
						return true;
					}
					return Pop(0);
				}
				return true;
			}
			else if (type_ == 12)
			{
				return Pop();
			}
			else if (type_ == 11)
			{
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					page_ = AppData.ClampMin(page_ - 1, 0);
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = AppData.ClampMax(page_ + 1, pagesNum_ - 1);
				}
				else if (canvas_.CheckKeyPulse(CTRL.A))
				{
					if (page_ + 1 < pagesNum_)
					{
						page_++;
						return true;
					}
					// A new issue read counts: the next one shows the following number.
					if (apdat_.newsTypes_[value2_] == 0)
					{
						apdat_.save_.ints[TYPE_PAINT_COLOR] = (int)apdat_.save_.ints[TYPE_PAINT_COLOR] + 1;
					}
					return Pop(0);
				}
				return true;
			}
			else if (type_ == 7)
			{
				// OK shows the page's text at once, then turns to the next page; the last one closes.
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					if (frame_ < 17)
					{
						frame_ = 17;
					}
					else if (page_ + 1 < eventTexts_.Length)
					{
						SetEvent(page_ + 1);
					}
					else
					{
						return Pop(0);
					}
				}
				return true;
			}
			else if (type_ == TYPE_LOGIN_NEWS)
			{
				frame_++;
				if (mode_ == 0)
				{
					if (frame_ >= 5)
					{
						mode_ = 1;
					}
					return true;
				}
				// The text scrolls a line of 18 pixels at a time.
				if (textLay_ != null)
				{
					int max = AppData.ClampMin(textLay_.GetHeight() - textLay_.GetRenderingHeight(), 0);
					if (canvas_.CheckKeyRepeat(CTRL.UP))
					{
						scrollValue_ = AppData.ClampMin(scrollValue_ - 18, 0);
					}
					else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
					{
						scrollValue_ = AppData.ClampMax(scrollValue_ + 18, max);
					}
				}
				if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return Pop(0);
				}
			}
			else if (type_ == TYPE_DEBUG_TIMEADVANCE)
			{
				frame_++;
				if (mode_ == 0)
				{
					if (frame_ >= 3)
					{
						mode_ = 1;
					}
					return true;
				}
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					value1_ = AppData.ClampMin(value1_ - 1, 0);
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					value1_++;
				}
				else if (canvas_.CheckKeyPulse(CTRL.A))
				{
					// The hours added count as passed: the game's start mark moves back by them.
					apdat_.save_.lngs[13] = (long)apdat_.save_.lngs[13] - value1_ * 3600000L;
					return Pop(value1_);
				}
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>0x20000 with a row: the cursor's row.</summary>
		public override int GetTouchValue(int type, int index)
		{
			if ((type & unchecked((int)0xffff0000)) == TOUCH_LIST_SELECT)
			{
				return select_;
			}
			int config = System.Array.IndexOf(CONFIG_VALUES, type & unchecked((int)0xffff0000));
			if (type_ == 8 && config != -1)
			{
				return (int)apdat_.sysSave_.ints[CONFIG_SYSI + config];
			}
			return base.GetTouchValue(type, index);
		}

		public override void SetTouchValue(int type, int value)
		{
			if ((type & unchecked((int)0xffff0000)) == TOUCH_SELECTS && selects_ != null) { selects_ = BitUtil.Split((short)value); return; }
			if ((type & unchecked((int)0xffff0000)) == TOUCH_LIST_SELECT)
			{
				select_ = value;
				return;
			}
			int config = System.Array.IndexOf(CONFIG_VALUES, type & unchecked((int)0xffff0000));
			if (type_ == 8 && config != -1)
			{
				apdat_.sysSave_.ints[CONFIG_SYSI + config] = value;
				return;
			}
			base.SetTouchValue(type, value);
		}

		public bool Active()
		{
			return formMan_.GetTopForm() == this;
		}

		public bool IsMenu()
		{
			return menus_ != null;
		}

		/// <summary>Adds menu id: state 1 enabled, -1 shown greyed, 0 left out.</summary>
		private void AddMenu(int id, int state)
		{
			if (state == 0)
			{
				return;
			}
			int n = menus_ == null ? 0 : menus_.Length;
			int[][] menus = new int[n + 1][];
			for (int i = 0; i < n; i++)
			{
				menus[i] = menus_[i];
			}
			menus[n] = new int[] { id, state };
			menus_ = menus;
		}

		private void InitDialog(string text, string buttons)
		{
			text_ = text;
			selectButtons_ = StringUtil.Split(buttons, "\t");
		}

		/// <summary>Runs thMode in the worker thread (Run); thState_ is 1 until it ends.</summary>
		private void ThreadStart(int thMode, object argument)
		{
			thMode_ = thMode;
			thArgument_ = argument;
			thResult_ = null;
			thExp_ = null;
			thState_ = 1;
			th_ = new JThread(this);
			th_.Start();
		}

		private void ThreadStart(int thMode)
		{
			ThreadStart(thMode, null);
		}

		/// <summary>The "size,x,y" layout: Japanese text keeps the default one.</summary>
		private string LF(string layout)
		{
			return Jp() ? "" : layout;
		}

		private int Tv(int touch, int value)
		{
			return touch | value;
		}

		private string FixedNumber(int value)
		{
			return value / 100 + "." + Format(value % 100 < 0 ? -(value % 100) : value % 100, 2);
		}

		/// <summary>The offscreen's {x, y, w, h}.</summary>
		private int[] GetLayoutMethod()
		{
			if (type_ == TYPE_RATING_UP || type_ == TYPE_ENDING)
			{
				return new int[] { 0, 0, 178, 153 };
			}
			if (type_ == TYPE_ACQUIRE_DECORATION)
			{
				return new int[] { 0, 0, 178, 80 };
			}
			if (type_ == TYPE_TECHNOLOGY_LVUP)
			{
				return new int[] { 0, 0, TYPE_GUEST, TYPE_ANALYZE_ITEM };
			}
			return new int[] { 0, 0, 183, (type_ == TYPE_CHALLENGE_AREA ? 14 : 5) * 6 + 4 };
		}

		/// <summary>Keeps the selected row of a list of num rows, showing showMax, in view.</summary>
		private void ScrollUpdate(int num, int showMax)
		{
			if (select_ < scrollValue_)
			{
				scrollValue_ = select_;
			}
			else if (select_ >= scrollValue_ + showMax)
			{
				scrollValue_ = select_ - showMax + 1;
			}
			scrollValue_ = AppData.ClampMin(AppData.ClampMax(scrollValue_, num - showMax), 0);
		}

		/// <summary>Refuel needed by the units on the field: the fuel each lacks, summed.</summary>
		private int GetRefuelSize()
		{
			int size = 0;
			FieldUnit[] fus = apdat_.field_.myGroup_.units_;
			for (int i = 0; i < fus.Length; i++)
			{
				FieldUnit fu = fus[i];
				if (fu == null || !fu.IsExistField())
				{
					continue;
				}
				Fighter f = fu.fighter_;
				size += AppData.ClampMin(f.GetStatusLimit(EnumFightStatus.ENERGY)[EnumEnergyExtension.FUEL] - f.GetStatus(EnumFightStatus.ENERGY), 0);
			}
			return size;
		}

		/// <summary>Closes the dialog with the player's answer, which the opener reads from result_.</summary>
		public bool Pop(int result)
		{
			result_ = result;
			return Pop();
		}

		// Drawing helpers of the dialogs; they draw with the running game's resources.
		/// <summary>
		/// The window of w by h with its title and a box inside, a at the sides, b above and c
		/// below. Returns the window's {top, right, bottom, left, width, height}, then the box's.
		/// With WINDOW_OPTION_PAGE and more than one page it shows the page, and left and right
		/// areas beside it turn the page.
		/// </summary>
		private int[] DrawWindow(Graphics g, int w, int h, string title, int a, int b, int c, int option = 0, int page = 0, int pageMax = 0)
		{
			int x = (AppData.DIALOG_WIDTH - w) / 2;
			// Centred, or lower (to the view's bottom at most) where the title, at the view's top, would meet the
			// header that the strip over the box holds from 4 under the window's top. The title goes over the box.
			int y = AppData.ClampMax(AppData.ClampMin((view_.GetGameHeight() - h) / 2, 10), view_.GetGameHeight() - h);
			apdat_.DrawWindow(g, x, y, w, h);
			int[] r = { y, x + w, y + h, x, w, h, y + b, x + w - a, y + h - c, x + a, w - a * 2, h - b - c };
			apdat_.DrawBox(g, r[9], r[6], r[7], r[8]);
			apdat_.DrawWindowTitle(g, x, y, title);
			if ((option & WINDOW_OPTION_PAGE) != 0 && pageMax > 1)
			{
				g.SetColor(AppData.COLOR_FONT_BLACK);
				g.DrawString((page + 1) + "/" + pageMax, r[1] - 6, y + 3, Graphics.RIGHT);
				surface.GameView.AddTouch(g, 26, r[1] - 40, y, 16, 16);
				surface.GameView.AddTouch(g, 27, r[1] - 20, y, 16, 16);
			}
			return r;
		}

		/// <summary>A button; touch makes it a touch area that acts as OK.</summary>
		private int[] DrawCommand(Graphics g, string text, float x, float y, int anchor, bool select, bool touch)
		{
			int[] rect = DrawCommand(g, text, x, y, anchor, select, 10, select);
			if (touch)
			{
				surface.GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
			}
			return rect;
		}

		/// <summary>A button as wide as its text and padding on each side, placed by anchor; returns its {x, y, w, h}.</summary>
		private int[] DrawCommand(Graphics g, string text, float x, float y, int anchor, bool select, int touchType, bool cursor, int color = -1)
		{
			int width = g.StringWidth(text) + touchType * 2;
			return DrawCommand(g, text, Graphics.GetAnchorPositionF(x, y, width, 18, anchor)[0], y, width, anchor, select, cursor, color);
		}

		/// <summary>A button of the width from x, its text centred; cursor marks it.</summary>
		private int[] DrawCommand(Graphics g, string text, float x, float y, int width, int anchor, bool select, bool cursor, int color = -1)
		{
			int[] rect = { (int)x, (int)y - 3, width, 18 };
			if (select)
			{
				FillCaption4(g, rect[0], rect[1], rect[2], rect[3], Graphics.GetColorOfRGB(255, 200, 120), Graphics.GetColorOfRGB(255, 160, 60), Graphics.GetColorOfRGB(240, 130, 30), Graphics.GetColorOfRGB(250, 170, 80));
			}
			else
			{
				FillCaption4(g, rect[0], rect[1], rect[2], rect[3], Graphics.GetColorOfRGB(130, 160, 230), Graphics.GetColorOfRGB(70, 110, 210), Graphics.GetColorOfRGB(50, 90, 190), Graphics.GetColorOfRGB(90, 130, 220));
			}
			g.SetColor(color == -1 ? AppData.COLOR_COMMAND_TEXT : color);
			g.DrawString(text, rect[0] + width / 2, rect[1] + 3, Graphics.HCENTER);
			if (cursor)
			{
				apdat_.resCom_.DrawSeb(g, rect[0] - 4 - loopCounter_ / 5 % 2, rect[1] + 9, 44, 1);
			}
			return rect;
		}

		/// <summary>A field of width w that shows a value in the caller's colour; returns its {x, y, w, h}.</summary>
		private int[] DrawSelect(Graphics g, string text, float x, float y, float w, int anchor, bool select = false, bool cursor = false)
		{
			int color = g.GetColor();
			int[] rect = { (int)x, (int)y - 3, (int)w, 18 };
			FillRect2(g, rect[0], rect[1], rect[2], rect[3], AppData.COLOR_RULED_LINE, select ? Graphics.GetColorOfRGB(255, 240, 200) : Graphics.GetColorOfRGB(255, 255, 255));
			g.SetColor(color);
			float tx = (anchor & Graphics.HCENTER) != 0 ? x + w / 2 : (anchor & Graphics.RIGHT) != 0 ? x + w - 4 : x + 4;
			g.DrawString(text, tx, y, anchor);
			if (cursor)
			{
				apdat_.resCom_.DrawSeb(g, rect[0] - 4 - loopCounter_ / 5 % 2, rect[1] + 9, 44, 1);
			}
			return rect;
		}

		/// <summary>The bar beside a box's rows (rect as DrawWindow returns it) when num rows pass showMax.</summary>
		private void DrawScroll(Graphics g, int[] rect, int num, int showMax, int expand, int touchValue)
		{
			if (num <= showMax)
			{
				return;
			}
			int x = rect[7] - 5;
			int h = rect[8] - rect[6] - 4;
			FillRect(g, x, rect[6] + 2, 3, h, AppData.COLOR_RULED_LINE);
			FillRect(g, x, rect[6] + 2 + h * scrollValue_ / num, 3, AppData.ClampMin(h * showMax / num, 4), AppData.COLOR_LINE);
		}

		/// <summary>
		/// The rows of menus_, 25 pixels apart: style 0 a column at (x_, y_) (the main menu at the
		/// top left), 1 a window in the middle titled with the row of the menu that opened it, 2 a
		/// column rising from y_ whose rows' y go to list2_. Greyed rows are grey; a tap on a row
		/// of the top menu picks it.
		/// </summary>
		private void DrawMenu(Graphics g, int style, bool cursor = true)
		{
			int n = menus_ == null ? 0 : menus_.Length;
			int w = 96;
			int x = x_ + 4;
			int y = y_ + 8;
			if (style == 1)
			{
				SubForm opener = formMan_.GetForm(formMan_.GetFormIndex(this) - 1) as SubForm;
				string title = opener != null && opener.IsMenu() ? MENUNAMES[opener.menus_[opener.select_][0]] : "";
				int[] r = DrawWindow(g, w + 24, 25 * n + 14, title, 6, 6, 6);
				x = r[9] + 6;
				y = r[6] + 8;
			}
			else if (style == 2)
			{
				y = y_ - 25 * n - 4;
			}
			for (int i = 0; i < n; i++)
			{
				int yy = y + 25 * i;
				if (style == 2)
				{
					list2_[i] = yy;
				}
				int color = menus_[i][1] == -1 ? Graphics.GetColorOfRGB(160, 160, 170) : -1;
				int[] rect = DrawCommand(g, MENUNAMES[menus_[i][0]], x, yy, w, Graphics.LEFT | Graphics.TOP, i == select_, cursor && i == select_ && Active(), color);
				if (Active())
				{
					surface.GameView.AddTouch(g, 11, rect[0], rect[1], rect[2], rect[3], TOUCH_LIST_SELECT | i);
				}
			}
		}

		/// <summary>The bar below a window that holds a line of comment and a figure under it.</summary>
		private void DrawCommentBar(Graphics g, float x, float y, float w)
		{
			// Two rows of text: 30 pixels.
			FillRect2(g, x, y, w, 30, AppData.COLOR_LINE, Graphics.GetColorOfRGB(255, 250, 230));
		}

		/// <summary>A dotted line: two pixels on, two off.</summary>
		private void DrawDotLine(Graphics g, float x1, float y1, float x2, float y2, int color)
		{
			g.SetColor(color);
			float len = System.Math.Max(System.Math.Abs(x2 - x1), System.Math.Abs(y2 - y1));
			for (float d = 0; d < len; d += 4)
			{
				float e = System.Math.Min(d + 2, len);
				g.DrawLine(x1 + (x2 - x1) * d / len, y1 + (y2 - y1) * d / len, x1 + (x2 - x1) * e / len, y1 + (y2 - y1) * e / len);
			}
		}

		private void FillRect(Graphics g, float x, float y, float w, float h, int color)
		{
			g.SetColor(color);
			g.FillRect(x, y, w, h);
		}

		/// <summary>A rectangle edged in color1 and filled with color2.</summary>
		private void FillRect2(Graphics g, float x, float y, float w, float h, int color1, int color2)
		{
			FillRect(g, x, y, w, h, color1);
			FillRect(g, x + 1, y + 1, w - 2, h - 2, color2);
		}

		/// <summary>Edged in color1, then color2, and filled with color3.</summary>
		private void FillRect3(Graphics g, float x, float y, float w, float h, int color1, int color2, int color3)
		{
			FillRect(g, x, y, w, h, color1);
			FillRect2(g, x + 1, y + 1, w - 2, h - 2, color2, color3);
		}

		/// <summary>A caption with cut corners filled with the colour; returns its {x, y, w, h}.</summary>
		private int[] FillCaption(Graphics g, float x, float y, float w, float h, int color)
		{
			FillRect(g, x + 1, y, w - 2, h, color);
			FillRect(g, x, y + 1, 1, h - 2, color);
			FillRect(g, x + w - 1, y + 1, 1, h - 2, color);
			return new int[] { (int)x, (int)y, (int)w, (int)h };
		}

		/// <summary>A caption whose upper half runs from color1 to color2 and lower half from color3 to color4.</summary>
		private int[] FillCaption4(Graphics g, float x, float y, float w, float h, int color1, int color2, int color3, int color4)
		{
			int[] r = FillCaption(g, x, y, w, h, color2);
			AppData.FillGradientRect(g, r[0] + 1, r[1] + 1, r[2] - 2, r[3] / 2 - 1, color1, color2, 0);
			AppData.FillGradientRect(g, r[0] + 1, r[1] + r[3] / 2, r[2] - 2, r[3] - r[3] / 2 - 1, color3, color4, 0);
			return r;
		}

		// Game rules that need the running game's data.
		/// <summary>
		/// Enables each lab row {LABOMENUTEXT index, enabled}: the room shown (floor_) must be idle,
		/// and the work needs its material: a part, a plane, room for a pupil, or a pupil.
		/// </summary>
		private void UpdateLaboMenu()
		{
			bool idle = floor_ == null || (floor_.state_ == 0 && (floor_.laboTask_ == null || floor_.laboTask_.type_ == -1));
			for (int i = 0; i < qlist1_.Length; i++)
			{
				bool ok = idle;
				switch (qlist1_[i][0])
				{
					case 0: ok = ok && apdat_.parts_.Size() > 0; break;
					case 1: ok = ok && apdat_.airplanes_.Size() > 0; break;
					case 4: ok = apdat_.pupilList_.Size() < 3; break;
					case 5: ok = apdat_.pupilList_.Size() > 0; break;
					case 6: ok = apdat_.pupilList_.Size() > 1; break;
				}
				qlist1_[i][1] = ok ? 1 : 0;
			}
		}

		/// <summary>The creation screens offer random (and back from page 1); messages none; the rest back.</summary>
		private void SetSoftlabel()
		{
			string left = "";
			string right = "";
			if (type_ == TYPE_CREATE_PC || type_ == TYPE_CREATE_PUPIL)
			{
				left = AppData.softLabels_[Command.RANDOM];
				if (page_ == 1)
				{
					right = AppData.softLabels_[Command.RETURN];
				}
			}
			else if (type_ != 0 && type_ != 1 && type_ != 7 && type_ != 11 && type_ != 12 && type_ != 14 && type_ != TYPE_DIALOG_STAMINA && type_ != TYPE_DIALOG_MONEY && type_ != TYPE_KIYAKU)
			{
				right = AppData.softLabels_[Command.RETURN];
			}
			// A pilot's information offers its command menu (転職, 契約の解除).
			if (type_ == 15)
			{
				left = AppData.softLabels_[Command.MENU];
			}
			// A room the player built, finished and idle, may be removed (部屋の撤去).
			if (type_ == TYPE_FLOOR_INFO && CheckRemoveFloor())
			{
				left = AppData.softLabels_[Command.REMOVE];
			}
			SetSoftLabel(left, right);
		}

		/// <summary>
		/// Shows page's picture (the archive event&lt;id&gt;, read once). An event scene's pages are "id&amp;text";
		/// a page without an id shows picture 0. The three figures of pictures 0 and 1 start one by one.
		/// </summary>
		private void SetEvent(int page)
		{
			if (eventIds_ == null)
			{
				eventIds_ = new int[eventTexts_.Length];
				for (int i = 0; i < eventTexts_.Length; i++)
				{
					int a = eventTexts_[i].IndexOf('&');
					if (a != -1)
					{
						eventIds_[i] = JInteger.ParseInt(eventTexts_[i].Substring(0, a));
						eventTexts_[i] = eventTexts_[i].Substring(a + 1);
					}
				}
			}
			page_ = page;
			frame_ = 0;
			frame2_ = 0;
			eventAnim_ = new int[] { 0, -6, -12 };
			int id = eventIds_[page];
			if (resEvents_[id] == null)
			{
				resEvents_[id] = new ResourceManager();
				resEvents_[id].Load(new JarInflater("event" + id));
			}
		}

		/// <summary>Orders packs by kind, then items by their sort order and the rest by their record id; equal ones keep their order, and the null row (外す) stays first.</summary>
		private void DataSort(Vector data)
		{
			for (int i = 1; i < data.Size(); i++)
			{
				DataPack pack = (DataPack)data.ElementAt(i);
				int n = i;
				while (n > 0 && DataSortAfter((DataPack)data.ElementAt(n - 1), pack))
				{
					n--;
				}
				data.RemoveElementAt(i);
				data.InsertElementAt(pack, n);
			}
		}

		private static bool DataSortAfter(DataPack a, DataPack b)
		{
			if (a == null || b == null)
			{
				return b == null && a != null;
			}
			return a.type_ != b.type_ ? a.type_ > b.type_ : DataSortKey(a) > DataSortKey(b);
		}

		private static int DataSortKey(DataPack pack)
		{
			ItemData item = pack.GetItemData();
			if (item != null)
			{
				return item.sort_;
			}
			PartsData parts = pack.GetPartsData();
			return parts != null ? parts.id_ : 0;
		}

		private int GetMercenaryRequireCost()
		{
			// The posting's fee a period, half of it more for each cost rank above "安い", in 50s.
			return value1_ * (list1_[0] + 1) * (list1_[1] + 2) / 2 / 50 * 50;
		}


		/// <summary>Rolls anew each status that a creation row names and gives back the points placed on it.</summary>
		private void ResetPcStatus()
		{
			for (int i = 0; i < clist1_.Length; i++)
			{
				for (int j = 0; j < clist1_[i].Length; j++)
				{
					if (clist1_[i][j][0] == 4)
					{
						chara_.status_[clist1_[i][j][1]] = RollPcStatus();
						clist1_[i][j][2] = 0;
					}
				}
			}
			value1_ = CREATEPC_POINTS;
		}

		/// <summary>A new pilot's status before any point is placed on it.</summary>
		private static short RollPcStatus()
		{
			return (short)(CREATEPC_STATUS_BASE + Util.Random(CREATEPC_STATUS_ROLL));
		}

		/// <summary>A random face of the character's gender and a random first job; all picks the gender too.</summary>
		private void ResetRandomChara(Character chara, bool all)
		{
			if (all)
			{
				chara.gender_ = Util.Random(2);
			}
			int[] heads = Character.PC_HEADS[chara.gender_];
			chara.head_ = heads[Util.Random(heads.Length)];
			Vector jobs = new Vector();
			for (int i = 0; i < apdat_.jobData_.Length; i++)
			{
				if (apdat_.jobData_[i] != null && apdat_.jobData_[i].grade_ <= 1)
				{
					jobs.AddElement(new JInteger(i));
				}
			}
			int[] ids = Util.IntegerVectorToIntAry(jobs);
			chara.job_ = ids[Util.Random(ids.Length)];
		}

		/// <summary>Up and down move the cursor over num rows, wrapping; rows of them show at once.</summary>
		private void ScrollControl(int num, int rows)
		{
			if (num > 0)
			{
				int select = select_;
				if (canvas_.CheckKeyRepeat(CTRL.UP))
				{
					select_ = (select_ - 1 + num) % num;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.DOWN))
				{
					select_ = (select_ + 1) % num;
				}
				if (select_ != select)
				{
					apdat_.PlaySe(EnumSe.MENU_SELECT);
				}
			}
			ScrollUpdate(num, rows);
		}
	}
}
