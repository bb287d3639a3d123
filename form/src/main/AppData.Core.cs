using System;
using System.Collections.Generic;
using bririlin.unity.form;
using bririlin.unity.system;
using bririlin.unity.ui;
using bririlin.unity.util;
using data;
using form;
using game;
using game.@field;
using game.room;
using Vector = java.util.Vector;

namespace main
{
	/// <summary>An emblem set: its name and the images (ids and file names) it offers.</summary>
	public class EmblemData
	{
		public string name_;
		public int[] images_;
		public string[] imgNames_;
	}

	public partial class AppData : SaveRecorder
	{
		//============ 定数
		// Values that stand as SubForm dialog types (the openers in AppData.Scripts).
		public const int SAVEI_CHALLENGE_CLOSE = SubForm.TYPE_NEW_LUNCH;
		public const int SAVEI_GET_USETOOL = SubForm.TYPE_NEW_FLOOR;
		public const int RESCOM_FACILITY_BG = SubForm.TYPE_TECHNOLOGY_LVUP;
		public const int RESCOM_NUM_HANGAR_R = SubForm.TYPE_GUEST;
		public const int LOAD_TEAM_REGIST = SubForm.TYPE_TEAM_REGIST;
		// Opcodes 43 (damaged parts) and 38 (reinforced parts) open these gift dialogs (probably).
		public const int RESCOM_NUM_DURABILITY1 = SubForm.TYPE_PHOTO_BONUS;
		public const int RESCOM_NUM_HANGAR_B = SubForm.TYPE_WAIRO_GIFT;
		public const int SAVEI_CHALLENGE_STAGE = 10;
		public const int SAVEI_RECOVERY_COUNT = 133;

		public const int RESCOM_MEDAL_BG = 104;
		public const int RESCOM_MEDAL = 105;
		public const int RESCOM_POINT_BG = 107;
		public const int RESCOM_MEDAL_PLUS = 108;
		public const int RESCOM_SAVE = 109;
		public const int RESCOM_ITEM_USE_SUCCESS = 110;
		public const int RESCOM_MAGA_GAUGE = 111;
				
		/// <summary>Seconds in one hour: save_.ints[3] holds the time of day in seconds.</summary>
		public const int TIME_HOUR = 3600;

		public const long ITEM_TYPE_STORE = 1099511627776L;
		public const long ITEM_TYPE_TOWN_SIGN = 35184372088832L;

		public const int FUKIDASHI_ARIGATOU = 0;
		public const int FUKIDASHI_AURA = 1;
		public const int FUKIDASHI_DOKIDOKI = 2;
		public const int FUKIDASHI_DOT3 = 3;
		public const int FUKIDASHI_DOUZO = 4;
		// The count of the bubbles (the sizes of their tables), after the last one.
		public const int FUKIDASHI_END = 29;
		public const int FUKIDASHI_FUFUFU = 6;
		public const int FUKIDASHI_GANBARUZO = 7;
		public const int FUKIDASHI_GYAA = 8;
		public const int FUKIDASHI_HELLO = 9;
		public const int FUKIDASHI_HELP = 10;
		public const int FUKIDASHI_HUMUHUMU = 11;
		public const int FUKIDASHI_ITE = 12;
		public const int FUKIDASHI_ITETE = 13;
		public const int FUKIDASHI_JOBCHANGE = 14;
		public const int FUKIDASHI_KANRYOU = 15;
		public const int FUKIDASHI_KARUI = 16;
		public const int FUKIDASHI_MAZUI = 17;
		public const int FUKIDASHI_NEW = 18;
		public const int FUKIDASHI_TSUKARETA = 19;
		public const int FUKIDASHI_WAPPEN_DETAIL = 20;
		public const int FUKIDASHI_WARN_DURA = 21;
		public const int FUKIDASHI_WEIGHTOVER = 22;
		public const int FUKIDASHI_WORKING = 23;
		public const int FUKIDASHI_YABAI = 24;
		public const int FUKIDASHI_YATTA = 25;
		public const int FUKIDASHI_YOKUDEKITA = 26;
		public const int FUKIDASHI_YOROSIKU = 27;
		public const int FUKIDASHI_YOUKOSO = 28;

		public const int FILL_MARGIN_W = 4;
		// The dialogs are laid out on a view this wide (they centre their texts on 120).
		public const int DIALOG_WIDTH = 240;
		// The bands a gradient is drawn in.
		public const int GRADIENT_STEPS = 8;
		public const int FILL_MARGIN_H = 4;

		// COLOR_FONT_BLACK stands where the same lists elsewhere write GetColorOfRGB(30, 30, 30).
		public static readonly int COLOR_FONT_BLACK = Graphics.GetColorOfRGB(30, 30, 30);
		public static readonly int COLOR_SELECT_TEXT = Graphics.GetColorOfRGB(255, 255, 255);
		public static readonly int COLOR_SELECT_BG = Graphics.GetColorOfRGB(60, 100, 200);
		public static readonly int COLOR_LINE = Graphics.GetColorOfRGB(120, 120, 120);
		public static readonly int COLOR_RULED_LINE = Graphics.GetColorOfRGB(200, 200, 200);
		public static readonly int COLOR_COMMAND_TEXT = Graphics.GetColorOfRGB(255, 255, 255);
		public static readonly int INFO_BAR_COLOR_ORANGE4 = Graphics.GetColorOfRGB(255, 140, 0);

		/// <summary>Weekday names, Sunday first, indexed by the calendar's weekday 0-6.</summary>
		public static readonly string[] WEEKS = { "日", "月", "火", "水", "木", "金", "土" };

		// Tables filled by the data load: guest rows {character id, ?, bit number}, body rows,
		// play-point rows {label, format}, weekday bonus texts.
		public static int[][] GUESTCHARAS;
		public static int[][] BODY_PARAMS;
		public static string[][] PLAYPOINTTEXTS;
		public static string[] CALBONUSTEXT;

		public static string[] softLabels_;

		//============ フォーム
		public GameForm frmGame_;
		public FieldForm frmField_;
		public BattleForm frmBattle_;
		public RunwayForm frmRunway_;

		//============ セーブ
		public SaveData save_;
		public SaveData sysSave_;
		public int[] defSaveI_;
		public int currentSaveSlot_;
		public int saveLine_;
		public bool showSave_;
		public int showSaveFrame_;
		public int[] eventNum_;

		//============ リソース
		public ResourceManager resCom_ = new ResourceManager();
		public ResourceManager resGame_ = new ResourceManager();
		public ResourceManager resEffect_ = new ResourceManager();
		public ResourceManager resLottery_ = new ResourceManager();
		public ResourceManager resBattle_ = new ResourceManager();
		public ResourceManager resBilling_ = new ResourceManager();
		public ResourceManager resBody_ = new ResourceManager();
		public ResourceManager resBullet_ = new ResourceManager();
		public ResourceManager resDeco_ = new ResourceManager();
		public ResourceManager resField_ = new ResourceManager();
		public ResourceManager resHangar_ = new ResourceManager();
		public ResourceManager resHead_ = new ResourceManager();
		public ResourceManager resLobby_ = new ResourceManager();
		public ResourceManager resMapChip_ = new ResourceManager();
		public ResourceManager resPub_ = new ResourceManager();
		public ResourceManager resResident_ = new ResourceManager();
		public ResourceManager resRunway_ = new ResourceManager();
		public ResourceManager resSound_ = new ResourceManager();
		public ResourceManager resStage_ = new ResourceManager();
		public Image imgOffScreen_;
		public Image[] creatureImages_;
		public string[] stageImageFiles_;
		public string[] creatureImageFiles_;
		public string[] creatureShapeFiles_;
		public string[] airplaneShapeFiles_;
		public object[] creatureShape_;
		public object[] airplaneShape_;

		//============ データ
		public AirplaneData[] airplaneData_;
		public AreaData[] areaData_;
		public AreaData[][] landformAreas_;
		public AttributeData[] attributeData_;
		public CreatureData[] creatureData_;
		public DecorationData[] decorationData_;
		public EmblemData[] emblemData_;
		public EventData[] eventData_;
		public EventData[] residentTalkData_;
		public FloorData[] floorData_;
		public ItemData[] itemData_;
		public ItemData[][] itemDataTable_;
		public ItemData[] toolCafes_;
		public ItemData[] advInventory_;
		public JobData[] jobData_;
		public LotData[] lotData_;
		public MapEventData[] mapEventData_;
		public PartsCategoryData[] partsCategoryData_;
		public PartsData[] partsData_;
		public PhotoBonusData[] photoBonusData_;
		public QuestData[] questData_;
		public SkillData[] skillData_;
		public SkillData[] sortedSkillData_;
		public SpecialEffectData[] specialEffectData_;
		public StageData[] stageData_;
		public TechnologyData[] technologyData_;
		public TownData[] townData_;
		public TrainingData[] trainingData_;
		public WappenData[] wappenData_;
		public int[][] teamRatingData_;
		public string[] talks_;
		public string[] eventMsgs_;
		public string[] manualTexts_;
		public int[] newsTypes_;
		public string[] newsTexts_;

		//============ ゲーム状態
		public Character[] characters_;
		public Character[] battleTeam_;
		public Character[] sortiePilots_;
		public Character[] consortList_;
		public Character[][] challengeOtherTeams_;
		public Airplane[] sortiePlanes_;
		public Item[] items_;
		public Item[][] itemTable_;
		public StatusBox[] statusBox_;
		public Hangar hangar_;
		public Field field_;
		public AreaData challengeArea_;
		public OtherTeam challengeContact_;
		public LobbyPlayer challengeCoop_;
		public List<DataPack> lotteryGiftBuffer_ = new List<DataPack>();

		public Vector airplanes_ = new Vector();
		public Vector salvageAirplanes_ = new Vector();
		public Vector parts_ = new Vector();
		public Vector members_ = new Vector();
		public Vector pupilList_ = new Vector();
		public Vector questList_ = new Vector();
		public Vector cards_ = new Vector();
		public Vector delayEvents_ = new Vector();
		public Vector shopGoods_;
		public Vector overflowGoods_ = new Vector();
		public Vector backnumber_ = new Vector();
		public Vector strTable_ = new Vector();
		public Vector mercenaryLog_ = new Vector();
		public Vector helperLog_ = new Vector();
		public Vector pupilLoginItems_ = new Vector();
		public Vector popupMessages_;
		public Vector popupScriptBuffer_;
		public Vector viewportList_;
		public Vector vapourList_;
		public Vector vapourBuffer_;
		public Vector effect_;
		public Vector objects_;
		public Vector effectObjectBuffer_;
		public Vector effectObjects_;
		public Vector effectEvents_;
		public Vector fighters_;
		public Vector emblemBuffer_;
		public Vector bullets_;
		public Vector pubObjects_;
		public Vector roomObjectEmphasis_;

		public int[] advInventoryRecord_;
		public int[] challengePilots_;
		public int[] challengePlanes_;
		public int[] challengeItems_;
		public int challengeStage_;
		public int challengeStart_;
		public int challengeLunch_ = -1;
		public bool challengeLunchTicket_;
		public int[][] checkScriptData_;
		public int[] checkScriptIndex_;
		public int checkScriptWait_;
		public int[] auraGaugeUpCardInfo_;
		public int[] fukidashiHideFrame_;
		public int[] pupilLoginInfo_;
		public int[] researchAirplaneBonus_;
		public int[] researchPartsBonus_;
		public int[][] touchGuide_;
		public long[][][] recordReports_;
		public int calendarBonus_;
		public long lastPlayPoint_;
		public long[][] lastPlayPointDetails_;
		public int playPointDecoId_ = -1;
		public int playPointDecoRank_;
		public int playPointClearArea_ = -1;
		public int playPointClearStage_ = -1;
		public long playPointHighScore_;
		public bool recruitRun_;
		public int[] recruitRequire_;
		public string recruitUser_;
		public byte[][] recruitEntry_;
		public long recruitTimeMax_;
		public long recruitBegin_;
		public int scriptArgCharacter_ = -1;
		public int scriptArgVisitMoney_ = -1;
		public int scriptArgVisitSatisfaction_ = -1;
		public bool reservedAllInit_;
		public bool updateStoreEnable_ = true;

		public AppData() : base(true)
		{
		}

		public static new AppData GetInstance()
		{
			return (AppData)objectInstance_;
		}

		//============ 数値
		public static int Clamp(int value, int min, int max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static int ClampMax(int value, int max)
		{
			return value > max ? max : value;
		}

		public static long ClampMax(long value, long max)
		{
			return value > max ? max : value;
		}

		public static float ClampMax(float value, float max)
		{
			return value > max ? max : value;
		}

		public static int ClampMin(int value, int min)
		{
			return value < min ? min : value;
		}

		public static float ClampMin(float value, float min)
		{
			return value < min ? min : value;
		}

		public static long ClampMin(long value, long min)
		{
			return value < min ? min : value;
		}

		/// <summary>Digits grouped by three with commas: -1234567 gives "-1,234,567".</summary>
		public static string CommaSeparate(long value)
		{
			string digits = (value < 0 ? -value : value).ToString();
			string s = "";
			for (int i = 0; i < digits.Length; i++)
			{
				if (i > 0 && (digits.Length - i) % 3 == 0)
					s += ",";
				s += digits[i];
			}
			return value < 0 ? "-" + s : s;
		}

		public static long GetTimeMillis()
		{
			return java.lang.JSystem.CurrentTimeMillis();
		}

		/// <summary>Splits milliseconds into {ms, seconds, minutes, hours, days}.</summary>
		public static int[] GetTimeElements(long millis)
		{
			long sec = millis / 1000;
			return new int[] { (int)(millis % 1000), (int)(sec % 60), (int)(sec / 60 % 60), (int)(sec / 3600 % 24), (int)(sec / 86400) };
		}

		/// <summary>
		/// Splits [left, right] into count columns with space between them and returns column
		/// index as {left, right, centre}.
		/// </summary>
		public int[] GetEvenlyDivisionArea(int left, int right, int space, int index, int count)
		{
			int w = (right - left - space * (count - 1)) / count;
			int x = left + index * (w + space);
			return new int[] { x, x + w, x + w / 2 };
		}

		/// <summary>The game date packed as in the slot summary: year*10000 + month*100 + day.</summary>
		public int GetDate()
		{
			return (int)save_.ints[0] * 100 * 100 + (int)save_.ints[1] * 100 + (int)save_.ints[2];
		}

		public int GetHour()
		{
			return (int)save_.ints[3] / TIME_HOUR;
		}

		//============ フラグ
		// Flags are bits of save_.lngs[LS_FLAG]; a script passes one as two 31-bit words.
		public void On(long flag)
		{
			save_.lngs[AppDefine.LS_FLAG] = (long)save_.lngs[AppDefine.LS_FLAG] | flag;
		}

		public void Off(long flag)
		{
			save_.lngs[AppDefine.LS_FLAG] = (long)save_.lngs[AppDefine.LS_FLAG] & ~flag;
		}

		/// <summary>True when every bit of flag is on.</summary>
		public bool Check(long flag)
		{
			return ((long)save_.lngs[AppDefine.LS_FLAG] & flag) == flag;
		}

		public bool CheckAlreadyEvent(int id)
		{
			return eventNum_[id] != 0;
		}

		//============ 所持金・ポイント・スタミナ
		// Money is save_.lngs[1] and points save_.ints[15]; neither goes below 0.
		public void AddMoney(long value, int type = 6)
		{
			save_.lngs[1] = ClampMin((long)save_.lngs[1] + value, 0L);
		}

		public void SubMoney(long value, int type = 6)
		{
			save_.lngs[1] = ClampMin((long)save_.lngs[1] - value, 0L);
		}

		public bool CheckMoney(long cost)
		{
			return (long)save_.lngs[1] >= cost;
		}

		public void AddPoint(int value)
		{
			save_.ints[15] = (int)Math.Max(0L, Math.Min(int.MaxValue, (long)(int)save_.ints[15] + value));
		}

		public void AddStamina(int value)
		{
			save_.ints[25] = ClampMin((int)save_.ints[25] + value, 0);
		}

		public long GetHighScore()
		{
			return playPointHighScore_;
		}

		public void SetUpdateStore(bool enable)
		{
			updateStoreEnable_ = enable;
		}

		//============ リスト
		public void AddAirplane(Airplane plane)
		{
			airplanes_.AddElement(plane);
		}

		public Airplane SearchAirplane(int id)
		{
			for (int i = 0; i < airplanes_.Size(); i++)
			{
				Airplane plane = (Airplane)airplanes_.ElementAt(i);
				if (plane.id_ == id)
					return plane;
			}
			for (int i = 0; i < salvageAirplanes_.Size(); i++)
			{
				Airplane plane = (Airplane)salvageAirplanes_.ElementAt(i);
				if (plane.id_ == id)
					return plane;
			}
			return null;
		}

		public Viewport GetViewport(int id)
		{
			for (int i = 0; i < viewportList_.Size(); i++)
			{
				Viewport view = (Viewport)viewportList_.ElementAt(i);
				if (view.id_ == id)
					return view;
			}
			return null;
		}

		/// <summary>Queues an emphasis marker {type, object id, character pack} as bins[28] saves it.</summary>
		/// <summary>The base's people in its rooms: each built room's resident, and the leader in the first 格納庫.</summary>
		public void PlaceRoomObjects()
		{
			pubObjects_.RemoveAllElements();
			int[] counts = new int[floorData_.Length];
			foreach (HangarFloor[] row in hangar_.floors_)
			{
				foreach (HangarFloor floor in row)
				{
					if (floor == null || floor.GetData() == null)
					{
						continue;
					}
					int index = counts[floor.modelId_]++;
					if (floor.modelId_ == 1 && index == 0 && GetLeader() != null)
					{
						pubObjects_.AddElement(new RoomObject(1, 0, GetLeader()));
					}
					if (floor.state_ != 1 && floor.GetData().resident_ != -1)
					{
						pubObjects_.AddElement(new RoomObject(floor.modelId_, index, characters_[floor.GetData().resident_]));
					}
				}
			}
		}

		public void AddRoomObjectEmphasis(int type, int id, DataPack chara)
		{
			roomObjectEmphasis_.AddElement(new object[] { new java.lang.JInteger(type), new java.lang.JInteger(id), chara });
		}

		public void AddPopupMessage(int type, string message)
		{
			popupMessages_.AddElement(new object[] { new java.lang.JInteger(type), message });
		}

		public void ClearPopupMessages()
		{
			popupMessages_.RemoveAllElements();
		}

		public void ClearEffectObjects()
		{
			effectObjects_.RemoveAllElements();
			effectObjectBuffer_.RemoveAllElements();
		}

		public void ClearVapour()
		{
			vapourList_.RemoveAllElements();
			vapourBuffer_.RemoveAllElements();
		}

		/// <summary>The log entry {team, number, character, date, ...} of that helper, or null.</summary>
		public int[] GetHelperLog(int teamId, int number, int charaId)
		{
			return FindLog(helperLog_, teamId, number, charaId);
		}

		public int[] GetMercenaryLog(int teamId, int number, int charaId)
		{
			return FindLog(mercenaryLog_, teamId, number, charaId);
		}

		private static int[] FindLog(Vector log, int teamId, int number, int charaId)
		{
			for (int i = 0; i < log.Size(); i++)
			{
				int[] e = (int[])log.ElementAt(i);
				if (e[0] == teamId && e[1] == number && e[2] == charaId)
					return e;
			}
			return null;
		}

		public long GetStockItem(int id)
		{
			return itemData_[id].GetStock();
		}

		public bool IsTopForm(FormBase form)
		{
			return (object)FormManager.GetInstance().GetTopForm() == (object)form;
		}

		public void AutoSave()
		{
			SaveGame(true);
		}

		//============ 未実装 (データ読み込み・保存・スクリプト・描画)


		/// <summary>True when a soft key was pressed while it showed the label's text.</summary>
		public bool IsPushSoftLabel(int label)
		{
			Canvas canvas = Canvas.GetInstance();
			for (int i = 0; i < 4; i++)
			{
				if (canvas.CheckKeyPulse(surface.GamePad.KEY_SOFT1 << i) && softLabels_[label].Equals(canvas.GetSoftLabel(i)))
				{
					return true;
				}
			}
			return false;
		}

		// A built room for planes holds one plane.
		public int GetAirplaneMax() { return hangar_.GetFloorNum(1, true); }



		//============ 描画
		/// <summary>Fills from color1 to color2 in bands: direction 0 top to bottom, otherwise left to right.</summary>
		public static void FillGradientRect(Graphics g, int x, int y, int w, int h, int color1, int color2, int direction)
		{
			int len = direction == 0 ? h : w;
			int steps = Clamp(len, 1, GRADIENT_STEPS);
			for (int i = 0; i < steps; i++)
			{
				int r = ((color1 >> 16) & 0xff) + (((color2 >> 16) & 0xff) - ((color1 >> 16) & 0xff)) * i / steps;
				int gr = ((color1 >> 8) & 0xff) + (((color2 >> 8) & 0xff) - ((color1 >> 8) & 0xff)) * i / steps;
				int b = (color1 & 0xff) + ((color2 & 0xff) - (color1 & 0xff)) * i / steps;
				g.SetColor(r, gr, b);
				int from = len * i / steps;
				int to = len * (i + 1) / steps;
				if (direction == 0)
				{
					g.FillRect(x, y + from, w, to - from);
				}
				else
				{
					g.FillRect(x + from, y, to - from, h);
				}
			}
		}

		public static void FillGradientRect(Graphics g, int x, int y, int w, int h, int r1, int g1, int b1, int r2, int g2, int b2, int direction)
		{
			FillGradientRect(g, x, y, w, h, Graphics.GetColorOfRGB(r1, g1, b1), Graphics.GetColorOfRGB(r2, g2, b2), direction);
		}

		public static void FillRect(Graphics g, int x, int y, int w, int h, int color1, int color2, int mode)
		{
			FillGradientRect(g, x, y, w, h, color1, color2, mode == 1 ? 1 : 0);
		}

		/// <summary>A bar of the colour with a lighter top half.</summary>
		public static void DrawInfoBar(Graphics g, int x, int y, int w, int h, int color)
		{
			g.SetColor(color);
			g.FillRect(x, y, w, h);
			g.SetColor(255, 255, 255, 80);
			g.FillRect(x, y, w, h / 2);
			g.SetColor(color);
		}

		/// <summary>A window of w by h in the middle of the game view, with its title in a caption on top.</summary>
		public void DrawWindow(Graphics g, int w, int h, int option, string title)
		{
			surface.GameView view = surface.GameView.GetInstance();
			int x = (DIALOG_WIDTH - w) / 2;
			int y = (view.GetGameHeight() - h) / 2;
			DrawWindow(g, x, y, w, h);
			DrawWindowTitle(g, x, y, title);
		}

		/// <summary>A window of w by h at x, y, without a title.</summary>
		public void DrawWindow(Graphics g, int x, int y, int w, int h)
		{
			g.SetColor(COLOR_LINE);
			g.FillRect(x, y, w, h);
			g.SetColor(240, 240, 245);
			g.FillRect(x + 1, y + 1, w - 2, h - 2);
		}

		/// <summary>The caption of the title of the window at x, y: above it, and over its top where the view has no room above.</summary>
		public void DrawWindowTitle(Graphics g, int x, int y, string title)
		{
			if (title != null && title.Length > 0)
			{
				int tw = g.StringWidth(title) + 16;
				y = ClampMin(y - 14, 0);
				FillGradientRect(g, x + 4, y, tw, 16, COLOR_SELECT_BG, Graphics.GetColorOfRGB(30, 60, 150), 0);
				g.SetColor(COLOR_SELECT_TEXT);
				g.DrawString(title, x + 12, y + 2);
			}
		}

		/// <summary>The white box inside a window, from corner (x1, y1) to (x2, y2).</summary>
		public void DrawBox(Graphics g, int x1, int y1, int x2, int y2)
		{
			g.SetColor(255, 255, 255);
			g.FillRect(x1, y1, x2 - x1, y2 - y1);
			g.SetColor(COLOR_LINE);
			g.DrawRect(x1, y1, x2 - x1, y2 - y1);
		}

		/// <summary>The box of a talk: a box with a rounded frame.</summary>
		public void DrawTalkBox(Graphics g, int x1, int y1, int x2, int y2)
		{
			DrawBox(g, x1, y1, x2, y2);
			DrawArcRect(g, x1, y1, x2 - x1, y2 - y1, 0);
		}

		/// <summary>A frame with cut corners; type 1 fills it white first.</summary>
		public void DrawArcRect(Graphics g, int x, int y, int w, int h, int type)
		{
			if (type == 1)
			{
				g.SetColor(255, 255, 255);
				g.FillRect(x + 1, y + 1, w - 1, h - 1);
			}
			g.SetColor(COLOR_LINE);
			g.DrawLine(x + 2, y, x + w - 2, y);
			g.DrawLine(x + 2, y + h, x + w - 2, y + h);
			g.DrawLine(x, y + 2, x, y + h - 2);
			g.DrawLine(x + w, y + 2, x + w, y + h - 2);
		}


		/// <summary>Draws the money in the counters' digits (style 38) and returns the left x of the number.</summary>
		public int DrawMoney(Graphics g, int x, int y, long money, int anchor)
		{
			string num = money.ToString();
			float left = Graphics.GetAnchorPositionF(x, y, GetNumImageWidth(38, num, 0), 0, anchor)[0];
			DrawNumImage(g, 38, num, left, y, 0);
			return (int)left;
		}

		public void DrawNumImage(Graphics g, int style, long num, float x, float y, float option, int anchor = 0)
		{
			DrawNumImage(g, style, num.ToString(), x, y, option, anchor);
		}

		/// <summary>
		/// Draws the text with the frames of resCom_'s number sheet style, anchored at x, y;
		/// option is the space between two characters.
		/// </summary>
		public void DrawNumImage(Graphics g, int style, string num, float x, float y, float option, int anchor = 0)
		{
			Seb seb = resCom_.seb[style];
			float[] xy = Graphics.GetAnchorPositionF(x, y, GetNumImageWidth(style, num, option), seb.GetBoundingRect(0)[3], anchor);
			for (int i = 0; i < num.Length; i++)
			{
				int frame = GetNumImageFrame(seb, num[i]);
				short[] r = seb.GetBoundingRect(frame);
				if (num[i] != ' ')
					resCom_.DrawSeb(g, xy[0] - r[0], xy[1] - r[1], style, frame);
				xy[0] += r[2] + option;
			}
		}

		public void DrawNumImage(Graphics g, int style, string head, long num, string tail, float x, float y, float option, int anchor)
		{
			DrawNumImage(g, style, head + num + tail, x, y, option, anchor);
		}

		// A character's frame is its distance from '0' (the digits, then ':' ';' '<' '=' ...), wrapped
		// as ResourceManager.DrawSeb wraps frames; a space takes the room of a '0'.
		private static int GetNumImageFrame(Seb seb, char c)
		{
			return c == ' ' ? 0 : (c - '0') % seb.GetMaxFrame();
		}

		private float GetNumImageWidth(int style, string num, float option)
		{
			Seb seb = resCom_.seb[style];
			float w = 0;
			for (int i = 0; i < num.Length; i++)
				w += seb.GetBoundingRect(GetNumImageFrame(seb, num[i]))[2] + (i > 0 ? option : 0);
			return w;
		}


		/// <summary>Draws the frame cut off at now/max of its width from the left, as a gauge fills.</summary>
		public void DrawSeb(Graphics g, float x, float y, Seb seb, Image[] img, int frame, int now, int max)
		{
			frame %= seb.GetMaxFrame();
			short[] r = seb.GetBoundingRect(frame);
			g.ClipRect(x + r[0], y + r[1], (float)r[2] * now / max, r[3], true);
			seb.DrawFrame(g, x, y, img, frame);
			g.PopClip();
		}

		/// <summary>Tiles the frame over w x h from x, y, cut at the edges; h 0 is one row of the frame's height.</summary>
		public void DrawSebRepeat(Graphics g, ResourceManager res, int x, int y, int seb, int frame, int w, int h = 0)
		{
			short[] r = res.seb[seb].GetBoundingRect(frame % res.seb[seb].GetMaxFrame());
			if (h == 0)
				h = r[3];
			g.ClipRect(x, y, w, h, true);
			for (int dy = 0; dy < h; dy += r[3])
			{
				for (int dx = 0; dx < w; dx += r[2])
					res.DrawSeb(g, x + dx - r[0], y + dy - r[1], seb, frame);
			}
			g.PopClip();
		}

		/// <summary>
		/// A speech bubble whose content, w wide and 16 high, sits centred on x just above y, kept
		/// inside [left, left + width] when a width is given; the arrow points down at target (at x
		/// when none). Returns the content's {x, y, w, h}.
		/// </summary>
		public int[] DrawFukidashiWindow(Graphics g, float x, float y, int w, bool arrow = false, float left = 0f, int width = 0, float target = 0f)
		{
			int cx = (int)x - w / 2;
			if (width > 0)
			{
				cx = Clamp(cx, (int)left + 4, (int)left + width - w - 4);
			}
			int[] r = { cx, (int)y - 16, w, 16 };
			g.SetColor(255, 255, 255);
			g.FillRect(r[0] - 4, r[1] - 2, w + 8, r[3] + 4);
			g.SetColor(COLOR_LINE);
			g.DrawRect(r[0] - 4, r[1] - 2, w + 8, r[3] + 4);
			if (arrow)
			{
				float ax = target == 0f ? x : target;
				g.DrawLine(ax - 3, y + 2, ax, y + 6);
				g.DrawLine(ax + 3, y + 2, ax, y + 6);
			}
			return r;
		}
		public void DrawHuman(Graphics g, float x, float y, int body, int frame, int charaId, int a = 0, int b = 0, int c = -1)
		{
			DrawHuman(g, x, y, body, frame, characters_[charaId], a, b, c);
		}

		/// <summary>
		/// The figure of the pose body at its frame: sprite 0 takes the character's face, sprites
		/// from 10 the clothes of its job, as DebugForm.DrawHuman lays them.
		/// </summary>
		public void DrawHuman(Graphics g, float x, float y, int body, int frame, Character chara, int a = 0, int b = 0, int c = -1)
		{
			DrawHumanLayers(g, x, y, body, frame, chara, 0, int.MaxValue);
		}

		/// <summary>The figure's layers first to last only (a run of the z-sort list).</summary>
		public void DrawHumanLayers(Graphics g, float x, float y, int body, int frame, Character chara, int first, int last)
		{
			int[][] sprites = resBody_.seb[body].GetSprites(frame % resBody_.seb[body].GetMaxFrame());
			for (int layer = first; layer <= last && layer < sprites.Length; layer++)
			{
				int[] sprite = sprites[layer];
				Image[] images = resBody_.img;
				int index = sprite[1];
				if (index == 0)
				{
					images = resHead_.img;
					index = chara.head_;
				}
				else if (index >= 10)
				{
					index = 10 + chara.job_;
				}
				else
				{
					continue;
				}
				g.DrawImage(images[index], x + sprite[6], y + sprite[7], sprite[2], sprite[3], sprite[4], sprite[5]);
			}
		}
		/// <summary>The character's figure at whole pixels.</summary>
		public void DrawChara(Graphics g, int x, int y, int body, int frame, Character chara, int a, int b, int c)
		{
			DrawHuman(g, x, y, body, frame, chara, a, b, c);
		}
		/// <summary>The pose's frame at the tick: each frame lasts BODY_PARAMS[body][0] ticks.</summary>
		public int GetBodyFrame(int body, int frame)
		{
			return frame / BODY_PARAMS[body][0] % resBody_.seb[body].GetMaxFrame();
		}
	}
}
