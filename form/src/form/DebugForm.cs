/*
 * Provides a debug form: a scrolling list of rows that edit save data or grant content, plus five
 * sub-views picked through state_ (character viewer, airplane viewer, creature motion test,
 * character head list and sound test). Each frame, Update reads keys and changes data for the
 * active state, and Draw renders that same state. Both rebuild the row texts through GetText, so
 * the order of rows there must match the order of the count++ blocks in Update. Touch controls
 * that Draw registers carry a type in their high bits, and GetTouchValue and SetTouchValue map
 * those types back onto select_, select2_, scrollValue_ and selects_. In the motion test, Update
 * records which image files a field or creature needs and clears the loaded flags; Draw then loads
 * those images, and key 0 starts Run on a thread that blocks input until it clears th_.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using bririlin.unity.form;
using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;
using data;
using game;
using game.field;
using main;
using surface;
using system.billing;
using system.billing.ui;
using ui=bririlin.unity.ui;

namespace form {

/// <summary>
/// Implements JRunnable so that the motion test can hand this form to a JThread, which then calls
/// Run.
/// </summary>
public class DebugForm : MyFormBase, java.lang.JRunnable {

	/// <summary>
	/// Values of state_. The main list selects each of the others, and in each of the others soft
	/// label 1 returns to STATE_MAIN.
	/// </summary>
	private const int STATE_MAIN = 0;
	private const int STATE_CHARA = 1;
	private const int STATE_AIRPLANE = 2;
	private const int STATE_MOTION_TEST = 3;
	private const int STATE_CHARALIST = 4;
	private const int STATE_SOUNDTEST = 5;

	/// <summary>
	/// Run does its work only when thMode_ equals this value, which the motion test sets just
	/// before starting the thread.
	/// </summary>
	private const int THMODE_UPDATE = 0;
	
	/// <summary>
	/// Key 2 in the airplane view flips this. Because it is static, the setting outlives this form
	/// instance.
	/// </summary>
	public static bool SURFACE_ENABLE = true;
	
	/// <summary>
	/// Rebuilds every {label, value} pair on each call; Update and Draw both call it every frame,
	/// so the values follow the save data live. Evaluating it indexes floors_[floorSelect_],
	/// members_, guestList_, itemList_ and wappenData_, so each of these must hold at least one
	/// entry.
	/// </summary>
	internal string[][] GetText() {
		string[][] texts = new string[][]{
			new string[]{"経過時間", AppData.GetTimeElements(AppData.GetTimeMillis() - apdat_.save_.lngs[13])[4]+"日"+AppData.GetTimeElements(AppData.GetTimeMillis() - apdat_.save_.lngs[13])[3]+"時"+AppData.GetTimeElements(AppData.GetTimeMillis() - apdat_.save_.lngs[13])[2]+"分"},
			new string[]{"資金", YEN(apdat_.save_.lngs[1])},
			new string[]{"ﾏｲﾙﾎﾟｲﾝﾄ", apdat_.save_.ints[15]+" P"},
			new string[]{"メダル", apdat_.GetMedal()+" 枚"},
			new string[]{"ｵｰﾗｹﾞｰｼﾞ", ""+apdat_.save_.ints[59]},
			new string[]{"ﾗﾝｸ", ""+apdat_.save_.ints[24]},
			new string[]{"フラグALL", ""},
			new string[]{"ｱｲﾃﾑALL", ""},
			new string[]{"ﾊﾟｰﾂALL", ""},
			new string[]{"機体ALL", ""},
			new string[]{"ﾌｨｰﾙﾄﾞALL", ""},
			new string[]{"ｸｴｽﾄALL", ""},
			new string[]{"ｽｷﾙALL", ""},
			new string[]{"ﾌﾛｱALL", ""},
			new string[]{"ﾌﾛｱ追加", floors_[floorSelect_].name_},
			new string[]{"レベル", ((Character)apdat_.members_.ElementAt(memberIndex_)).name_ + " lv." + ((Character)apdat_.members_.ElementAt(memberIndex_)).level_},
			new string[]{"喜び|悲しみ", ""},
			new string[]{"ｷｬﾗｸﾀ確認", ""},
			new string[]{"機体確認", ""},
			new string[]{"モーション確認", ""},
			new string[]{"ｷｬﾗｸﾀ一覧", ""},
			new string[]{"訪問者", guestList_[guestIndex_] == -1 ? "なし" : apdat_.characters_[guestList_[guestIndex_]].name_},
			new string[]{"昇格", ""},
			new string[]{"勲章受章", ""},
			new string[]{"勲章ALL", ""},
			new string[]{"ﾃﾞﾊﾞｯｸﾞ情報", apdat_.save_.ints[103] == 1 ? "ON" : "OFF"},
			new string[]{"ｱｲﾃﾑ", apdat_.itemData_[itemList_[itemSelect_]].name_ + " " +apdat_.itemData_[itemList_[itemSelect_]].GetStock()+"個"},
			new string[]{"ｴﾝﾃﾞｨﾝｸﾞ", ""},
			new string[]{"モチクエ達成", ""},
			new string[]{"FPS解放", ""},
			new string[]{"アルバム", ""},
			new string[]{"ﾜｲﾛ商会", ""},
			new string[]{"ｻｳﾝﾄﾞﾃｽﾄ", ""},
			new string[]{"ﾒﾀﾞﾙのﾀﾞﾐｰ購入", ""},
			new string[]{"ﾜｯﾍﾟﾝ", apdat_.wappenData_[wappenSelect_].name_},
		};
		return texts;
	}

	/// <summary>
	/// Three lists that Init fills by file-name prefix: 0 holds bgm, 1 holds jingle, and 2 holds
	/// every other sound. The sound test indexes them as sounds_[selects_[1]][selects_[0]].
	/// </summary>
	System.Collections.Generic.List<SoundBase>[] sounds_ = new System.Collections.Generic.List<SoundBase>[3];

	/// <summary>
	/// Labels for AirplaneData.container_, where the number in brackets is the value itself. The
	/// array length of 10 sets the wrap for the container row in the airplane view.
	/// </summary>
	string[] CONTAINER_NAMES = new string[]{"XS(0)", "XS_T(1)", "S(2)", "S_W(3)", "S_T(4)", "M(5)", "L(6)", "L_W(7)", "L_T(8)", "XL(9)"};

	public DebugForm() : base(8) {
	}

	/// <summary>
	/// The lists the rows step through: the floors, the guests (none first), the items, the
	/// characters, the planes, the emblems ({set, image, image id}), the heads of the characters
	/// by rows across the view ({head, gender}), the creatures ({id, patterns}), and the sounds
	/// by the kind their file names begin with (bgm, jingle, and the effects).
	/// </summary>
	public override bool Init() {
		base.Init();
		List<FloorData> floors = new List<FloorData>();
		foreach (FloorData f in apdat_.floorData_) {if (f != null) {
			floors.Add(f);
		}}
		floors_ = floors.ToArray();
		// Kept so that Finish can tell whether the guest changed while the form was open.
		beginGuestChara_ = apdat_.save_.ints[AppDefine.IS_GUEST_CHARA];
		// Has one slot more than GUESTCHARAS, because slot 0 holds -1 (none). Each later slot
		// holds element 0 of the matching GUESTCHARAS entry.
		guestList_ = new int[AppData.GUESTCHARAS.Length + 1];
		guestList_[0] = -1;
		for (int i = 0;i < AppData.GUESTCHARAS.Length;i++) {
			guestList_[i + 1] = AppData.GUESTCHARAS[i][0];
		}
		// IndexOf returns -1 when the saved guest is not in the list, and Max turns that into 0. A
		// saved id that is not listed therefore starts on "none" rather than going out of range.
		guestIndex_ = Math.Max(Array.IndexOf(guestList_, beginGuestChara_), 0);
		itemList_ = GetIndices(apdat_.itemData_);
		charaList_ = GetIndices(apdat_.characters_);
		List<Airplane> airplanes = new List<Airplane>();
		foreach (AirplaneData d in apdat_.airplaneData_) {if (d != null) {
			airplanes.Add(new Airplane(d));
		}}
		airplanes_ = airplanes.ToArray();
		apdat_.UpdateAirplaneResource(airplanes_);
		List<int[]> emblems = new List<int[]>();
		for (int i = 0;i < apdat_.emblemData_.Length;i++) {if (apdat_.emblemData_[i] != null) {
			for (int j = 0;j < apdat_.emblemData_[i].images_.Length;j++) {
				emblems.Add(new int[]{i, j, apdat_.emblemData_[i].images_[j]});
			}
		}}
		emblemList_ = emblems.ToArray();
		emblem_ = new int[2];
		// The column count matches the 16-pixel spacing Draw uses from x 8. For example, a width
		// of 240 gives (240-8)/16 = 14 columns.
		int columns = (view_.GetGameWidth() - 8) / 16;
		// Row count is found by rounding up. For example, 30 characters in 14 columns gives
		// (30+13)/14 = 3 rows.
		headTable_ = new int[(charaList_.Length + columns - 1) / columns][][];
		for (int y = 0;y < headTable_.Length;y++) {
			// The last row is shorter: with 30 characters and 14 columns, row 2 gets Min(14,
			// 30-28) = 2 entries.
			headTable_[y] = new int[Math.Min(columns, charaList_.Length - y * columns)][];
			for (int x = 0;x < headTable_[y].Length;x++) {
				Character chara = apdat_.characters_[charaList_[y * columns + x]];
				headTable_[y][x] = new int[]{chara.head_, chara.gender_};
			}
		}
		// The motion test's fields: each area's map of its first stage.
		List<Field> fields = new List<Field>();
		// Areas with no stages are skipped, since stages_[0] supplies the map.
		foreach (AreaData a in apdat_.areaData_) {if (a != null && a.stages_.Length > 0) {
			Field f = new Field();
			f.Init(a, apdat_.stageData_[a.stages_[0]]);
			fields.Add(f);
		}}
		fieldList_ = fields.ToArray();
		List<int[]> creatures = new List<int[]>();
		foreach (CreatureData c in apdat_.creatureData_) {if (c != null) {
			// The pattern count becomes 0 when actionData_ is null. The motion test checks this
			// count before it reads any action, and it skips input on the pattern row when the
			// count is 0.
			creatures.Add(new int[]{c.id_, c.actionData_ == null ? 0 : c.actionData_.Length});
		}}
		creatureList_ = creatures.ToArray();
		// These lists are created once and then cleared and refilled by the motion test each time
		// its field or creature changes.
		fieldResourceFiles_ = new java.util.Vector();
		creatureResourceFiles_ = new java.util.Vector();
		viewport_ = new Viewport();
		group_ = new FieldGroup();
		string[] kinds = {"bgm", "jingle"};
		for (int j = 0;j < sounds_.Length;j++) {
			sounds_[j] = new List<SoundBase>();
		}
		foreach (SoundBase sound in apdat_.resSound_.sound) {if (sound != null) {
			int kind = 0;
			// Sets kind to the first prefix that the name starts with. A name matching neither
			// prefix leaves kind at 2, the effects list.
			while (kind < kinds.Length && !sound.GetName().StartsWith(kinds[kind])) {
				kind++;
			}
			sounds_[kind].Add(sound);
		}}
		// Soft label 1 is the key that leaves the form from the main list and leaves each
		// sub-view.
		SetSoftLabel("", AppData.softLabels_[1]);
		return true;
	}

	/// <summary>The indices of a table's rows that are there.</summary>
	static int[] GetIndices(object[] table) {
		List<int> indices = new List<int>();
		for (int i = 0;i < table.Length;i++) {if (table[i] != null) {
			indices.Add(i);
		}}
		return indices.ToArray();
	}

	/// <summary>
	/// The main-list row, changed by the up and down keys or set directly by a touch through
	/// SetTouchValue.
	/// </summary>
	int select_;
	int state_;
	/// <summary>
	/// Animation counter that Draw advances in the sub-views.
	/// </summary>
	int frame_;
	/// <summary>
	/// Index into charaList_ for the character viewer.
	/// </summary>
	int chara_;
	int[] charaList_;
	int[] headList_;
	int[] bodyList_;
	/// <summary>
	/// Status line that Draw shows while wait_ counts down.
	/// </summary>
	public string text_ = "";
	public int wait_;
	string keyValue_ = "";
	/// <summary>
	/// The first visible row of the main list, kept so the selected row stays on screen.
	/// </summary>
	int scrollValue_;

	/// <summary>
	/// The airplane-view row, from 0 to 4: plane, color, body emblem, wing emblem and container.
	/// </summary>
	int select2_;

	int select3_;
	bool all_;
	int keyWait_;

	int headIndex_;
	int bodyIndex_;
	int[] faceList_;

	Airplane[] airplanes_;
	/// <summary>
	/// Index into airplanes_.
	/// </summary>
	int airplaneIndex_;
	/// <summary>
	/// Paint color index, from 0 to PAINTCOLOR_NUM-1.
	/// </summary>
	int color_;
	bool airplaneScale_ = true;

	/// <summary>
	/// Motion test choices: [0] is the field in fieldList_, [1] the entry in creatureList_, [2] the
	/// action pattern, and [3] the target count minus one.
	/// </summary>
	int[] motionTest_ = new int[4];

	Field[] fieldList_;
	int[][] creatureList_;
	/// <summary>
	/// Which of the four motionTest_ entries the left and right keys change.
	/// </summary>
	int motionTestSelect_;

	/// <summary>
	/// The field on show, compared by reference each frame to detect a change of field.
	/// </summary>
	Field field_;
	/// <summary>
	/// The creature under test. It is rebuilt whenever its creature_ differs from the chosen entry.
	/// </summary>
	FieldUnit funit_;
	Viewport viewport_;
	FieldGroup group_;

	FieldUnit targetSky_;
	FieldUnit targetGround_;
	FieldGroup targetGroup_;

	/// <summary>
	/// Update clears these flags and refills the file lists when the field or creature changes.
	/// Draw then loads the listed {slot, file} entries and sets the flags only if every load
	/// succeeds.
	/// </summary>
	bool fieldResourceLoaded_;
	java.util.Vector fieldResourceFiles_;
	bool creatureResourceLoaded_;
	java.util.Vector creatureResourceFiles_;

	int thMode_;
	/// <summary>
	/// Non-null while Run's thread is working. Update and Draw hold back in the meantime, and Run
	/// clears it when done.
	/// </summary>
	java.lang.JThread th_;
	/// <summary>
	/// An exception caught by Run. The next Update shows it and then clears it.
	/// </summary>
	Exception thErr_;
	/// <summary>
	/// Frame counter for the blinking message box.
	/// </summary>
	int pushFrame_;

	/// <summary>
	/// True while an action is being played back, with actionFrame_ counting its frames from 0.
	/// </summary>
	bool executeAction_;
	int actionFrame_;
	/// <summary>
	/// Draw skips the scene and the frame readout while this is true; Run clears it when done.
	/// </summary>
	bool reload_;
	/// <summary>
	/// Offsets that Draw adds to the camera only while it renders, then restores.
	/// </summary>
	int altitudeAdd_ = 0;
	int cameraDepthAdd_ = 0;

	bool dlPlaneEnd_;

	int floorSelect_;

	/// <summary>
	/// Draw decrements wait_ each frame, so the message stays up for 20 draws.
	/// </summary>
	void ShowText(string str) {
		text_ = str;
		wait_ = 20;
	}

	/// <summary>
	/// Runs on the thread started by key 0 in the motion test. It points each unit's creature_ at
	/// the current creatureData_ entry with the same id.
	/// </summary>
	public void Run() {
		try {
			if (thMode_ == THMODE_UPDATE) {
				if (funit_ != null) {
					funit_.fighter_.creature_ = apdat_.creatureData_[funit_.fighter_.creature_.id_];
				}
				if (targetGround_ != null) {
					targetGround_.fighter_.creature_ = apdat_.creatureData_[targetGround_.fighter_.creature_.id_];
				}
				if (targetSky_ != null) {
					targetSky_.fighter_.creature_ = apdat_.creatureData_[targetSky_.fighter_.creature_.id_];
				}
			}
		} catch (Exception ex) {
			// Kept for Update to show, so that the thread itself never throws.
			thErr_ = ex;
		} finally {
			// Done in finally, so Update and Draw are released even after a failure.
			reload_ = false;
			th_ = null;
		}
	}

	int[][] emblemList_;
	/// <summary>
	/// [0] is the body emblem and [1] the wing emblem, each an index into emblemList_.
	/// </summary>
	int[] emblem_;

	int[][][] headTable_;
	internal int guestIndex_;
	internal int[] guestList_;
	internal data.FloorData[] floors_;
	internal int beginGuestChara_;
	/// <summary>
	/// Index into members_ for the level row.
	/// </summary>
	internal int memberIndex_;

	/// <summary>
	/// Returns false on frames where it pushes a form or enters a sub-view, returns the Push or Pop
	/// result where it passes one on, and otherwise returns true.
	/// </summary>
	public override bool Update() {
		base.Update();
		string[][] texts = GetText();
		if (state_ == STATE_MAIN) {
			{int count = 0;
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					// Clamped at 0 on the way down, and without limit on the way up.
					apdat_.save_.lngs[AppDefine.LS_CARD_ENTRY_DATE] = AppData.ClampMin(apdat_.save_.lngs[AppDefine.LS_CARD_ENTRY_DATE] - 21600000L, 0L);
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					apdat_.save_.lngs[AppDefine.LS_CARD_ENTRY_DATE] = apdat_.save_.lngs[AppDefine.LS_CARD_ENTRY_DATE] + 21600000L;
				}
				// FIRE on the elapsed time opens its adjustment (時間調整).
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					Push(new SubForm(SubForm.TYPE_DEBUG_TIMEADVANCE));
					// Returning right after Push keeps the rest of this frame's input from acting
					// under the new form.
					return false;
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					// Steps by 100000, with a floor of 0.
					apdat_.save_.lngs[AppDefine.LS_GOLD] = AppData.ClampMin(apdat_.save_.lngs[AppDefine.LS_GOLD] - 100000L, 0L);
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					apdat_.save_.lngs[AppDefine.LS_GOLD] = apdat_.save_.lngs[AppDefine.LS_GOLD] + 100000L;
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					apdat_.save_.ints[AppDefine.IS_POINT] = AppData.ClampMin(apdat_.save_.ints[AppDefine.IS_POINT] - 10, 0);
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					apdat_.save_.ints[AppDefine.IS_POINT] = apdat_.save_.ints[AppDefine.IS_POINT] + 10;
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					// Medals go through SubMedal and AddMedal rather than a save field, with the
					// SOUND_TYPE_TMP_MEDAL type.
					apdat_.SubMedal(10, AppDefine.SOUND_TYPE_TMP_MEDAL);
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					apdat_.AddMedal(10, AppDefine.SOUND_TYPE_TMP_MEDAL);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					apdat_.save_.ints[AppDefine.IS_AURA_GAUGE] = AppData.ClampMin(apdat_.save_.ints[AppDefine.IS_AURA_GAUGE] - 1000, 0);
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					// Capped at IS_AURA_GAUGE_MAX. For example, with a max of 5000, 4500 plus 1000
					// gives 5000.
					apdat_.save_.ints[AppDefine.IS_AURA_GAUGE] = AppData.ClampMax(apdat_.save_.ints[AppDefine.IS_AURA_GAUGE] + 1000, apdat_.save_.ints[AppDefine.IS_AURA_GAUGE_MAX]);
				}
			}
			if (select_ == count++) {
				// The rank is read before the keys, so RankUp runs only on a frame where the rank
				// went up. Lowering it calls nothing.
				int val = apdat_.save_.ints[AppDefine.IS_RANK];
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					apdat_.save_.ints[AppDefine.IS_RANK] = AppData.ClampMin(apdat_.save_.ints[AppDefine.IS_RANK] - 1, 0);
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					apdat_.save_.ints[AppDefine.IS_RANK] = apdat_.save_.ints[AppDefine.IS_RANK] + 1;
				}
				if (val < apdat_.save_.ints[AppDefine.IS_RANK]) {
					apdat_.RankUp();
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					// ORing with 0xffffffffL sets the low 32 flag bits and leaves any higher bits
					// as they were.
					apdat_.save_.lngs[AppDefine.LS_FLAG]=apdat_.save_.lngs[AppDefine.LS_FLAG]|0xffffffffL;
					// Confirms by showing the row's text at index STR_KEY.
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					try {
						// Store updates are paused during the bulk change, and finally turns them
						// back on even if a call throws.
						apdat_.SetUpdateStore(false);
						apdat_.On(AppData.ITEM_TYPE_STORE);
						// Only items in STATE_STORE are moved to STATE_HAVING. Each gets 30 extra
						// stock copies, each with a random quality.
						for (int i = 0;i < apdat_.itemData_.Length;i++) {if (apdat_.itemData_[i] != null && apdat_.itemData_[i].Check(Item.STATE_STORE)) {
						apdat_.itemData_[i].ChangeState(Item.STATE_HAVING);
						for (int loop = 0;loop < 30;loop++) {
								Item item = new Item(apdat_.itemData_[i]);
								item.SetRandomQuality();
								item.AddStock();
							}
						}}
					} finally {
						apdat_.SetUpdateStore(true);
					}
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					try {
						apdat_.SetUpdateStore(false);
						apdat_.On(AppData.ITEM_TYPE_STORE);
						// Adds one stock copy of every part, with a quality drawn by
						// Util.Random(QUALITY_RANK_MAX).
						for (int i = 0;i < apdat_.partsData_.Length;i++) {if (apdat_.partsData_[i] != null) {
							Parts parts = new Parts();
							parts.Init(apdat_.partsData_[i]);
							parts.SetQuality(Util.Random(Parts.QUALITY_RANK_MAX));
							apdat_.AddStockParts(parts);
						}}
					} finally {
						apdat_.SetUpdateStore(true);
					}
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					for (int i = 0;i < apdat_.airplaneData_.Length;i++) {if (apdat_.airplaneData_[i] != null) {
						try {
							// If Find throws, that plane is skipped before isAcquire_ is set, and
							// the loop moves on to the next one.
							apdat_.airplaneData_[i].Find(false);
							apdat_.airplaneData_[i].isAcquire_ = true;
						} catch (Exception ex) {
						}
					}}
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					// Only areas and stages still in STATE_NONE are activated; the others keep
					// their state.
					for (int i = 0;i < apdat_.areaData_.Length;i++) {if (apdat_.areaData_[i] != null && apdat_.areaData_[i].state_ == AppDefine.STATE_NONE) {
						apdat_.areaData_[i].ChangeState(AppDefine.STATE_ACTIVE);
					}}
					for (int i = 0;i < apdat_.stageData_.Length;i++) {if (apdat_.stageData_[i] != null && apdat_.stageData_[i].state_ == AppDefine.STATE_NONE) {
						apdat_.stageData_[i].ChangeState(AppDefine.STATE_ACTIVE);
					}}
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					for (int i = 0;i < apdat_.questData_.Length;i++) {if (apdat_.questData_[i] != null) {
						try {
							apdat_.questData_[i].Find(false);
						} catch (Exception ex) {
						}
					}}
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					// For every member, each skill with a positive acquire point at 0 gets a max
					// level of 1 if it had none. Higher max levels are left alone.
					for (int i = 0;i < apdat_.members_.Size();i++) {
						Character ch = (Character)apdat_.members_.ElementAt(i);
						for (int j = 0;j < apdat_.skillData_.Length;j++) {
							if (apdat_.skillData_[j] == null) {continue;}
							if (apdat_.skillData_[j].GetAcquirePoint(0) <= 0) {continue;}
							if (ch.skillLevelMax_[j] <= 0) {
								ch.skillLevelMax_[j] = 1;
							}
						}
					}
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					// Only floors in STATE_NONE are found. Unique floors also get 3 added to
					// haveNum_.
					for (int i = 0;i < apdat_.floorData_.Length;i++) {if (apdat_.floorData_[i] != null && apdat_.floorData_[i].state_ == AppDefine.STATE_NONE) {
						try {
							apdat_.floorData_[i].Find(false);
							if (apdat_.floorData_[i].IsUnique()) {
								apdat_.floorData_[i].haveNum_ = apdat_.floorData_[i].haveNum_ + 3;
							}
						} catch (Exception ex) {
						}
					}}
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					// Wraps both ways. For example, with 5 floors, left from 0 gives (-1+5)%5 = 4.
					floorSelect_ = (floorSelect_-1 + floors_.Length) % floors_.Length;
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					floorSelect_ = (floorSelect_+1 + floors_.Length) % floors_.Length;
				}
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					// Finds the floor first if it is still in STATE_NONE, then builds it in the
					// hangar facing DIRECTION_DOWN.
					if (floors_[floorSelect_].state_ == AppDefine.STATE_NONE) {
						try {
							floors_[floorSelect_].Find();
						} catch (Exception ex) {
						}
					}
					apdat_.hangar_.BuildFloor(floors_[floorSelect_].id_, null, true, AppDefine.DIRECTION_DOWN);
					ShowText(floors_[floorSelect_].name_);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					// The modulo by members_.Size() needs at least one member.
					memberIndex_ = (memberIndex_-1 + apdat_.members_.Size()) % apdat_.members_.Size();
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					memberIndex_ = (memberIndex_+1 + apdat_.members_.Size()) % apdat_.members_.Size();
				}
				// Uses key repeat, so holding FIRE levels the member up every repeat. The
				// job-change message shows when the new level equals GetNextJobLevel.
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_FIRE)) {
					Character ch = (Character)apdat_.members_.ElementAt(memberIndex_);
					ch.LevelUp();
					if (ch.GetNextJobLevel() == ch.level_) {
						ShowText("転職が可能になりました!!");
					}else{
						ShowText(texts[select_][AppDefine.STR_KEY]);
					}
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					// Pushes two event forms, in this order.
					Push(SubForm.MakeEvent("0&喜び"));
					Push(SubForm.MakeEvent("1&悲しみ"));
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					chara_ = 0;
					state_ = STATE_CHARA;
					return false;
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					chara_ = 0;
					state_ = STATE_AIRPLANE;
					return false;
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					// state_ is set before the loading steps, so the motion test opens even if a
					// Use call throws.
					state_ = STATE_MOTION_TEST;
					try {
						for (int i = 0;i < apdat_.creatureData_.Length;i++) {if (apdat_.creatureData_[i] != null) {
							apdat_.creatureData_[i].Use();
						}}
					} catch (Exception ex) {
					}
					// Marks each shape index that some creature uses.
					bool[] use = new bool[apdat_.creatureShapeFiles_.Length];
					for (int i = 0;i < apdat_.creatureData_.Length;i++) {if (apdat_.creatureData_[i] != null) {
						use[apdat_.creatureData_[i].GetShapeIndex()] = true;
					}}
					java.util.Vector ary = new java.util.Vector();
					// Drops loaded shapes that are no longer used, and collects the used ones not
					// yet loaded; only those are passed to LoadShapeData.
					for (int i = 0;i < apdat_.creatureShape_.Length;i++) {if (apdat_.creatureShape_[i] != null && !use[i]) {
						apdat_.creatureShape_[i] = null;
					} if (apdat_.creatureShape_[i] == null && use[i]) {
						ary.AddElement(new java.lang.JInteger(i));
					}}
					apdat_.LoadShapeData(null, Util.IntegerVectorToIntAry(ary));
					return false;
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					state_ = STATE_CHARALIST;
					return false;
				}
			}
			if (select_ == count++) {
				int old = guestIndex_;
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					guestIndex_ = (guestIndex_-1 + guestList_.Length) % guestList_.Length;
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					guestIndex_ = (guestIndex_+1 + guestList_.Length) % guestList_.Length;
				}
				// The save is written only when the index actually moved, so just landing on this
				// row leaves the saved guest as it was. Finish applies any change.
				if (old != guestIndex_) {
					apdat_.save_.ints[AppDefine.IS_GUEST_CHARA] = guestList_[guestIndex_];
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					// Acts only when a higher team rating exists. For example, with 5 ratings and
					// a spec of 4, 4+1 < 5 is false and nothing happens.
					if (apdat_.save_.ints[AppDefine.IS_SOLDIER_SPEC] + 1 < apdat_.teamRatingData_.Length) {
						Push(new SubForm(SubForm.DO_RANKUP));
						return false;
					}
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					if (apdat_.save_.ints[AppDefine.IS_SOLDIER_SPEC] + 1 < apdat_.teamRatingData_.Length) {
						// Starts at 1, so decoration 0 is left out. The others become acquirable
						// from rank 0.
						for (int i = 1;i < AppDefine.DECORATION_MAX;i++) {
							apdat_.decorationData_[i].acquireRank_ = 0;
							apdat_.decorationData_[i].acquireOk_ = true;
						}
						if (apdat_.save_.ints[AppDefine.IS_DECORATION] == 0) {
							apdat_.save_.ints[AppDefine.IS_DECORATION] = 1;
						}
						ShowText(texts[select_][AppDefine.STR_KEY]);
						// No form is pushed: a repeated pass would see the same FIRE again, without end.
						return true;
					}
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
					for (int i = 0;i < apdat_.decorationData_.Length;i++) {if (apdat_.decorationData_[i] != null) {
						apdat_.decorationData_[i].ChangeState(Decoration.STATE_ACQUIRE);
						// Stamps the current time only on ranks from the current acquireRank_ up
						// to the max, so ranks already earned keep their dates.
						for (int j = apdat_.decorationData_[i].acquireRank_;j < apdat_.decorationData_[i].GetRankMax();j++) {
							apdat_.decorationData_[i].acquireDate_[j] = AppData.GetTimeMillis();
						}
						apdat_.decorationData_[i].acquireRank_ = apdat_.decorationData_[i].GetRankMax();
					}}
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT) || canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT) || canvas_.CheckKeyRepeat(KeyPad.KEY_FIRE)) {
					// Any of the three keys flips the value between 0 and 1 through (x+1)%2.
					apdat_.save_.ints[AppDefine.IS_DEBUG_INFO] = (apdat_.save_.ints[AppDefine.IS_DEBUG_INFO] + 1) % 2;
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					itemSelect_ = (itemSelect_-1 + itemList_.Length) % itemList_.Length;
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					itemSelect_ = (itemSelect_+1 + itemList_.Length) % itemList_.Length;
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_FIRE)) {
					// Key repeat on FIRE adds one stock of the chosen item per repeat.
					apdat_.itemData_[itemList_[itemSelect_]].AddStock();
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_FIRE)) {
					SubForm form = new SubForm(SubForm.DO_DEBUG_ENDING);
					return Push(form);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_FIRE)) {
					try {
						// Runs the success script of quest MS_GIRL_FRIEND_QUEST, and drops any
						// exception it throws.
						apdat_.ExecuteScript(apdat_.questData_[AppDefine.MS_GIRL_FRIEND_QUEST].successScript_);
					} catch (Exception ex) {
					}
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_FIRE)) {
					// Flips a global setting, so the change stays after this form closes.
					bririlin.common.cfg.Config.FPS_UNLIMITED = !bririlin.common.cfg.Config.FPS_UNLIMITED;
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_FIRE)) {
					// Incremented once per press, before the per-creature loop.
					apdat_.save_.ints[AppDefine.IS_CREATURE_LAST_IMAGE]++;
					for (int cid = 0; cid < apdat_.creatureData_.Length; cid++) {
						data.CreatureData cd = apdat_.creatureData_[cid];
						if (cd == null) continue;
						// Only creatures with no photo yet (photoBestRank_ of -1) get one.
						if (cd.photoBestRank_ != -1) continue;
						List<int> areas = new List<int>();
						// Gathers the areas 0 to 9 with a positive habitat ratio, picks one at
						// random, and skips the creature when there are none.
						for (int area = 0; area < 10; area++) {
							int w = cd.GetHabitatRatio(area);
							if (w > 0) {
								areas.Add(area);
							}
						}
						if (areas.Count <= 0) continue;
						int ra = areas[Util.Random(areas.Count)];
						cd.photoBestRank_ = 2;
						// The stage is the first stage of the first landform area in the picked
						// group.
						cd.photoBestStage_ = apdat_.landformAreas_[ra][0].stages_[0];
						cd.photoBestChara_ = apdat_.GetLeader().id_;
						cd.photoCount_ = 1 + Util.Random(10);
						cd.photoPoint_ = 0;
						// The point total is rebuilt from zero by summing photoPoint_ over every
						// creature that has a photo, and the bonus is refreshed after each added
						// photo.
						apdat_.save_.ints[AppDefine.IS_CREATURE_PONT] = 0;
						for (int subId = 0; subId < apdat_.creatureData_.Length; subId++) {
							if (apdat_.creatureData_[subId] == null) continue;
							if (apdat_.creatureData_[subId].photoBestRank_ == -1) continue;
							apdat_.save_.ints[AppDefine.IS_CREATURE_PONT] = apdat_.save_.ints[AppDefine.IS_CREATURE_PONT] + apdat_.creatureData_[subId].photoPoint_;
						}
						apdat_.UpdatePhotoBonus();
					}
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_FIRE)) {
					// Turns on town signs and then finds each MEDAL9 item that has
					// medalRelationData_.
					apdat_.On(AppData.ITEM_TYPE_TOWN_SIGN);
					for (int i = 0;i < apdat_.itemDataTable_[AppDefine.ITEM_TYPE_MEDAL9].Length;i++) {
						data.ItemData itemData = apdat_.itemDataTable_[AppDefine.ITEM_TYPE_MEDAL9][i];
						if (itemData.medalRelationData_ != null) {
							itemData.Find();
						}
					}
					ShowText(texts[select_][AppDefine.STR_KEY]);
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_FIRE)) {
					// Switches to the sound test without returning, so the list navigation below
					// still runs this frame.
					state_ = STATE_SOUNDTEST;
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_FIRE)) {
					java.util.Vector itemList = MyBilling.GetInstance().GetItemList(true);
					// Walks from the end, so each removal leaves the indices still to be visited
					// unchanged. Only P_GOLD items remain.
					for (int j = itemList.Size()-1;j >= 0;j--) {
						BillingItem bi = (BillingItem)itemList.ElementAt(j);
						if (!bi.Check(system.billing.data.BillingItemData.P_GOLD)) {
							itemList.RemoveElementAt(j);
						}
					}
					// Grants the coin value of one remaining item, picked at random, and names it
					// in the status line.
					BillingItem item = (BillingItem)itemList.ElementAt(Util.Random(itemList.Size()));
					system.coin.MyCoin.GetInstance().AddCoin(item.GetProvisionValue(), item);
					ShowText(texts[select_][AppDefine.STR_KEY]+":"+item.GetName());
				}
			}
			if (select_ == count++) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					wappenSelect_ = (wappenSelect_-1 + apdat_.wappenData_.Length) % apdat_.wappenData_.Length;
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					wappenSelect_ = (wappenSelect_+1 + apdat_.wappenData_.Length) % apdat_.wappenData_.Length;
				}
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_FIRE)) {
					data.WappenData wappen = apdat_.wappenData_[wappenSelect_];
					// The flag slot is found from the wappen's id_, not from its position in
					// wappenData_.
					int idx = AppDefine.IS_S_FLAG_WAPPEN_LAYOUT + wappen.id_;
					if (apdat_.sysSave_.ints[idx] == 0) {
						apdat_.sysSave_.ints[idx] = 1;
						ShowText(wappen.name_+" ON");
					}else{
						apdat_.sysSave_.ints[idx] = 0;
						ShowText(wappen.name_+" OFF");
					}
				}
			}
			}
			// Runs after the row handlers, so the row that acted this frame is the one selected
			// before the move.
			if (canvas_.CheckKeyRepeat(KeyPad.KEY_UP)) {
				select_ = (select_ - 1 + texts.Length) % texts.Length;
			} else if (canvas_.CheckKeyRepeat(KeyPad.KEY_DOWN)) {
				select_ = (select_ + 1 + texts.Length) % texts.Length;
			}
			int scrollShowMax = GetScrollShowMax();
			// Scrolls just enough to show the selection. For example, with 10 visible rows, scroll
			// 0 and select 12, the scroll becomes 3, showing rows 3 to 12.
			if (select_ >= scrollValue_ + scrollShowMax) {
				scrollValue_ = select_ - (scrollShowMax-1);
			}else if (select_ < scrollValue_) {
				scrollValue_ = select_;
			}
			// Pulls the scroll back so the last page stays full. For example, with 35 rows and 10
			// visible, a scroll of 30 drops to 25.
			while (scrollValue_ > 0 && texts.Length < scrollValue_+scrollShowMax) {
				scrollValue_--;
			}
			if (apdat_.IsPushSoftLabel(1)) {
				// Starts the guild rank or technology update before the form is popped.
				apdat_.StartUpdateGuildRankOrTechnology();
				return formMan_.Pop();
			}
		} else if (state_ == STATE_CHARA) {
			if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
				chara_ = (chara_-1 + charaList_.Length) % charaList_.Length;
			}
			if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
				chara_ = (chara_+1 + charaList_.Length) % charaList_.Length;
			}
			if (apdat_.IsPushSoftLabel(1)) {
				state_ = STATE_MAIN;
			}
		} else if (state_ == STATE_AIRPLANE) {
			// Shows an exception from Run as a pushed message form, then clears it so it shows
			// only once.
			if (thErr_ != null) {
				Push(thErr_.ToString());
				thErr_ = null;
				return true;
			}
			// Ignores input while the thread runs.
			if (th_ != null) {return true;}
			if (dlPlaneEnd_) {
				dlPlaneEnd_ = false;
			}
			int count = 5;
			if (canvas_.CheckKeyRepeat(KeyPad.KEY_UP)) {
				select2_ = (select2_ - 1 + count) % count;
			} else if (canvas_.CheckKeyRepeat(KeyPad.KEY_DOWN)) {
				select2_ = (select2_ + 1 + count) % count;
			}
			if (select2_ == 0) {
				int old = airplaneIndex_;
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					airplaneIndex_ = (airplaneIndex_ - 1 + airplanes_.Length) % airplanes_.Length;
				}else if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					airplaneIndex_ = (airplaneIndex_ + 1 + airplanes_.Length) % airplanes_.Length;
				}
				// Refreshes the airplane images only when the chosen plane actually changed.
				if (old != airplaneIndex_) {
					apdat_.UpdateAirplaneImages();
				}
			}
			if (select2_ == 1) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					color_ = (color_ - 1 + AppDefine.PAINTCOLOR_NUM) % AppDefine.PAINTCOLOR_NUM;
				}else if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					color_ = (color_ + 1 + AppDefine.PAINTCOLOR_NUM) % AppDefine.PAINTCOLOR_NUM;
				}
			}
			if (select2_ == 2) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					emblem_[0] = (emblem_[0] - 1 + emblemList_.Length) % emblemList_.Length;
				}else if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					emblem_[0] = (emblem_[0] + 1 + emblemList_.Length) % emblemList_.Length;
				}
			}
			if (select2_ == 3) {
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					emblem_[1] = (emblem_[1] - 1 + emblemList_.Length) % emblemList_.Length;
				}else if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					emblem_[1] = (emblem_[1] + 1 + emblemList_.Length) % emblemList_.Length;
				}
			}
			if (select2_ == 4) {
				// The container is changed on the plane's AirplaneData itself, not on a copy held
				// by this form.
				data.AirplaneData airplaneData = airplanes_[airplaneIndex_].GetData();
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					airplaneData.container_ = (airplaneData.container_ - 1 + CONTAINER_NAMES.Length) % CONTAINER_NAMES.Length;
				}else if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					airplaneData.container_ = (airplaneData.container_ + 1 + CONTAINER_NAMES.Length) % CONTAINER_NAMES.Length;
				}
			}
			if (canvas_.CheckKeyPulse(KeyPad.KEY_NUM1)) {
				airplaneScale_ = !airplaneScale_;
			}
			if (canvas_.CheckKeyPulse(KeyPad.KEY_NUM2)) {
				SURFACE_ENABLE = !SURFACE_ENABLE;
			}

			Airplane airplane = airplanes_[airplaneIndex_];
			// Repaints only for planes with a color pattern, and only when the paint table gives a
			// color other than the current one, so a plane is not repainted every frame.
			if (airplane.GetData().colorPattern_ != 0 && AirplaneData.PAINTCOLOR[color_][airplane.GetData().colorPattern_] != airplane.color_) {
				airplane.SetColor(AirplaneData.PAINTCOLOR[color_][airplane.GetData().colorPattern_]);
			}
			if (apdat_.IsPushSoftLabel(1)) {
				state_ = STATE_MAIN;
			}
		} else if (state_ == STATE_MOTION_TEST) {
			if (thErr_ != null) {
				Push(thErr_.ToString());
				thErr_ = null;
				return true;
			}
			if (th_ != null) {return true;}
			apdat_.PlayBgm(AppDefine.BGM_WH02);

			if (canvas_.CheckKeyRepeat(KeyPad.KEY_UP)) {
				motionTestSelect_ = (motionTestSelect_ - 1 + motionTest_.Length) % motionTest_.Length;
			} else if (canvas_.CheckKeyRepeat(KeyPad.KEY_DOWN)) {
				motionTestSelect_ = (motionTestSelect_ + 1 + motionTest_.Length) % motionTest_.Length;
			}
			// The target limit for the current action: 1 by default. A TIMING2 attack uses
			// BS_TARGET, or TARGET_MAX when that is -1; BLAST and BEAM_TYPE use TARGET_ONE;
			// LASERMARK uses TARGET_MAX. It is worked out before input so that the target row
			// wraps over the right range.
			int max = 1;
			if (0 <= motionTest_[2] && motionTest_[2] < creatureList_[motionTest_[1]][1]) {
				data.CreatureData cd = apdat_.creatureData_[creatureList_[motionTest_[1]][0]];
				int[] action = cd.actionData_[motionTest_[2]];
				if (action[AppDefine.BS_TYPE] == AppDefine.BE_ATTACK) {
					if (action[AppDefine.BS_SUB_TYPE] == AppDefine.BA_TIMING2) {
						max = Fighter.TARGET_MAX;
						if (action[AppDefine.BS_TARGET] != -1) {
							max = action[AppDefine.BS_TARGET];
						}
					}
					if (action[AppDefine.BS_SUB_TYPE] == AppDefine.BA_BLAST || action[AppDefine.BS_SUB_TYPE] == AppDefine.BA_BEAM_TYPE) {
						max = AppDefine.TARGET_ONE;
					}
					if (action[AppDefine.BS_SUB_TYPE] == AppDefine.BA_LASERMARK) {
						max = Fighter.TARGET_MAX;
					}
				}
			}
			// The wrap range for the selected row. When it is 0, for example on the pattern row
			// for a creature without actions, input is skipped, which also avoids a modulo by
			// zero.
			int num = 0;
			if (motionTestSelect_ == 0) {
				num = fieldList_.Length;
			}
			if (motionTestSelect_ == 1) {
				num = creatureList_.Length;
			}
			if (motionTestSelect_ == 2) {
				num = creatureList_[motionTest_[1]][1];
			}
			if (motionTestSelect_ == 3) {
				num = max;
			}
			bool creatureChanged = false;
			if (num > 0) {
				int old = motionTest_[motionTestSelect_];
				if (canvas_.CheckKeyRepeat(KeyPad.KEY_LEFT)) {
					motionTest_[motionTestSelect_] = (motionTest_[motionTestSelect_] - 1 + num) % num;
				}else if (canvas_.CheckKeyRepeat(KeyPad.KEY_RIGHT)) {
					motionTest_[motionTestSelect_] = (motionTest_[motionTestSelect_] + 1 + num) % num;
				}
				if (old != motionTest_[motionTestSelect_]) {
					creatureChanged = true;
				}
			}
			Field field = fieldList_[motionTest_[0]];
			// On a new field, the field's images are listed again, the targets are picked again,
			// the camera offsets are reset, and the landform is saved to the system save. Failures
			// of the save are ignored.
			if (field_ == null || field_ != field) {
				field_ = field;
				fieldResourceLoaded_ = false;
				fieldResourceFiles_.RemoveAllElements();
				bool[] use = new bool[apdat_.stageImageFiles_.Length];
				// Marks every stage image that any sprite of the field's sebs uses, then lists
				// each marked slot with its file.
				int[] idList = field_.GetUsingSebList();
				for(int j = 0;j < idList.Length;j++) {
					RegistLoadImage(apdat_.resStage_.seb[idList[j]], apdat_.stageImageFiles_, use);
				}
				for (int i = 0; i < use.Length; i++) {
					if (!use[i]) continue;
					string file = apdat_.stageImageFiles_[i];
					fieldResourceFiles_.AddElement(new object[]{new java.lang.JInteger(i), file});
				}
				pushFrame_ = 0;
				targetSky_ = null;
				targetGround_ = null;
				for (int i = 0;i < apdat_.creatureData_.Length;i++) {
					data.CreatureData cd = apdat_.creatureData_[i];
					if (cd == null) { continue; }
					// Keeps the first sky creature and the first creature whose base area is this
					// field's ground area. Sky targets stand at height 3000 and ground targets at
					// 0.
					if (targetSky_ == null && cd.baseArea_ == AppDefine.AREA_SKY) {
						Fighter f = new Fighter();
						f.Init(AppDefine.BCAMP_MY, cd, 1, 100, false, 0);
						f.SetPosition(0, 0, 3000);
						// Drones get no move-speed revision; other creatures take their battle
						// revision before the speed is set.
						f.moveSpeedRevise_ = cd.Check(AppDefine.ATTR_DRONE) ? 0 : f.GetBattleMoveSpeedRevise();
						f.speed_ = f.ReviseMoveSpeed(16);
						targetSky_ = new FieldUnit();
						targetSky_.Init(FieldUnit.PLANE_FIGHTER, f);
					}else if (targetGround_ == null && cd.baseArea_ == field_.GetGroundArea()) {
						Fighter f = new Fighter();
						f.Init(AppDefine.BCAMP_MY, cd, 1, 100, false, 0);
						f.SetPosition(0, 0, 0);
						f.moveSpeedRevise_ = cd.Check(AppDefine.ATTR_DRONE) ? 0 : f.GetBattleMoveSpeedRevise();
						f.speed_ = f.ReviseMoveSpeed(16);
						targetGround_ = new FieldUnit();
						targetGround_.Init(FieldUnit.PLANE_FIGHTER, f);
					}
				}
				viewport_.field_ = field_;
				viewport_.lightnings_ = new java.util.Vector();
				targetGroup_ = new FieldGroup();
				targetGroup_.Init(field_, null, 0);
				targetGroup_.SetUnit(targetSky_);
				targetGroup_.SetUnit(targetGround_);
				cameraDepthAdd_ = 0;
				altitudeAdd_ = 0;
				apdat_.sysSave_.ints[AppDefine.IS_S_FIELD] = field_.landform_;
				try {
					apdat_.SaveSystem();
				} catch (Exception ex) {
				}
			}
			data.CreatureData cd1 = apdat_.creatureData_[creatureList_[motionTest_[1]][0]];
			// The creature unit is rebuilt when the choice changes, and also when Run has pointed
			// creature_ at a different table entry.
			if (funit_ == null || funit_.fighter_.creature_ != cd1) {
				funit_ = new FieldUnit();
				Fighter f = new Fighter();
				f.Init(AppDefine.BCAMP_MY, cd1, 1, 100, false, 1);
				if (f.creature_.baseArea_ == AppDefine.AREA_SKY) {
					f.SetPosition(0, 0, 3000);
				}else{
					f.SetPosition(0, 0, 0);
				}
				funit_.Init(FieldUnit.PLANE_FIGHTER, f);
				group_.Init(field_, null, 1);
				group_.SetUnit(funit_);
				f.moveSpeedRevise_ = cd1.Check(AppDefine.ATTR_DRONE) ? 0 : f.GetBattleMoveSpeedRevise();
				f.speed_ = f.ReviseMoveSpeed(16);
				viewport_.Init(new FieldUnit[]{funit_}, 0, 0, 100, 100, true, -60, 0, (float) (funit_.fighter_.GetArea() == AppDefine.AREA_SKY ? 3000 : 0), 0);
				float x = 0;
				float y = 0;
				// Stands the creature at half the battlefield depth. Sky creatures go a further
				// BATTLEFIELD_DEPTH2 back, less 20.
				float z = AppDefine.BATTLEFIELD_DEPTH / 2;
				if (funit_.area_ == AppDefine.AREA_SKY) {
					z = z + AppDefine.BATTLEFIELD_DEPTH2;
					z = z - 20;
				}
				f.SetPosition(x, y, z);
				int[] rect = f.GetRenderRect();
				// Shifts x so that the point rect[0]+rect[2]/2 of the render rect lands at 0. For
				// example, rect[0] = 5 and rect[2] = 30 give x = -20, and -20 + 5 + 15 = 0.
				f.SetPosition(x-rect[0]-rect[2]/2, y, z);
				creatureResourceLoaded_ = false;
				creatureResourceFiles_.RemoveAllElements();
				bool[] use = new bool[apdat_.creatureImageFiles_.Length];
				// A creature with its own image_ needs only that image; otherwise every image its
				// seb uses is marked.
				if (cd1.image_ != -1) {
					use[cd1.image_] = true;
				} else {
					RegistLoadImage(cd1.GetSeb(), apdat_.creatureImageFiles_, use);
				}
				for (int i = 0; i < use.Length; i++) {
					if (!use[i]) continue;
					string file;
					// Falls back to the default creature file for that slot when the file name is
					// empty.
					if (java.lang.StringEx.Length(apdat_.creatureImageFiles_[i]) == 0) {
						file = apdat_.GetDefaultCreatureImageFile(i);
					} else {
						file = apdat_.creatureImageFiles_[i];
					}
					creatureResourceFiles_.AddElement(new object[]{new java.lang.JInteger(i), file});
				}
				// A new creature starts at pattern 0 and target 0, with playback, camera offsets,
				// effects, vapour and bullets all cleared.
				motionTest_[2] = 0;
				motionTest_[3] = 0;
				pushFrame_ = 0;
				executeAction_ = false;
				actionFrame_ = 0;
				altitudeAdd_ = 0;
				cameraDepthAdd_ = 0;
				apdat_.ClearEffect3D();
				apdat_.ClearEffectObjects();
				apdat_.ClearVapour();
				apdat_.bullets_.RemoveAllElements();
				apdat_.sysSave_.ints[AppDefine.IS_S_CREATURE] = cd1.id_;
				try {
					apdat_.SaveSystem();
				} catch (Exception ex) {
				}
			}
			// The limit is worked out again because the creature or pattern may have changed
			// above, and the target index is clamped under it. For example, with a max of 2, a
			// target of 3 becomes 1.
			max = 1;
			if (0 <= motionTest_[2] && motionTest_[2] < creatureList_[motionTest_[1]][1]) {
				data.CreatureData cd = apdat_.creatureData_[creatureList_[motionTest_[1]][0]];
				int[] action = cd.actionData_[motionTest_[2]];
				if (action[AppDefine.BS_TYPE] == AppDefine.BE_ATTACK) {
					if (action[AppDefine.BS_SUB_TYPE] == AppDefine.BA_TIMING2) {
						max = Fighter.TARGET_MAX;
						if (action[AppDefine.BS_TARGET] != -1) {
							max = action[AppDefine.BS_TARGET];
						}
					}
					if (action[AppDefine.BS_SUB_TYPE] == AppDefine.BA_BLAST || action[AppDefine.BS_SUB_TYPE] == AppDefine.BA_BEAM_TYPE) {
						max = AppDefine.TARGET_ONE;
					}
					if (action[AppDefine.BS_SUB_TYPE] == AppDefine.BA_LASERMARK) {
						max = Fighter.TARGET_MAX;
					}
				}
			}
			motionTest_[3] = AppData.ClampMax(motionTest_[3], max-1);
			// A change of creature or pattern resets the target to the first one.
			if (creatureChanged) {
				if (motionTestSelect_ == 1 || motionTestSelect_ == 2) {
					motionTest_[3] = 0;
				}
			}
			// Playback starts only after the creature images are loaded and the creature has at
			// least one action.
			if (creatureResourceLoaded_ && creatureList_[motionTest_[1]][1] > 0 && canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
				executeAction_ = true;
				actionFrame_ = 0;
				apdat_.ClearEffectObjects();
			}
			// Keys 8 and 4 step by 100, and keys 6 and 2 by 20. These are separate chains, so
			// holding 8 and 6 together adds 120 in one frame.
			if (canvas_.CheckKeyState(KeyPad.KEY_NUM8)) {
				altitudeAdd_ += 100;
			}else if (canvas_.CheckKeyState(KeyPad.KEY_NUM4)) {
				altitudeAdd_ -= 100;
			}if (canvas_.CheckKeyState(KeyPad.KEY_NUM6)) {
				altitudeAdd_ += 20;
			}else if (canvas_.CheckKeyState(KeyPad.KEY_NUM2)) {
				altitudeAdd_ -= 20;
			}
			if (canvas_.CheckKeyState(KeyPad.KEY_NUM3)) {
				cameraDepthAdd_ += 20;
			}else if (canvas_.CheckKeyState(KeyPad.KEY_NUM9)) {
				cameraDepthAdd_ -= 20;
			}
			viewport_.BeginUpdate();
			apdat_.UpdateEffect();
			apdat_.UpdateEffect3D();
			apdat_.UpdateEffectObjects();
			apdat_.UpdateVapour();
			field.BlinkStarlitSky();
			// Bullets that reach frame E_A_MAX_BULLET_LASERMARK_SCRIPT are marked first. The
			// backward pass then removes them without skipping any entry.
			for (int i = 0; i < apdat_.bullets_.Size(); i++) {
				Bullet b = (Bullet) apdat_.bullets_.ElementAt(i);
				b.Update();
				b.Move();
				if (b.frame_ >= AppDefine.E_A_MAX_BULLET_LASERMARK_SCRIPT) {
					b.ChangeState(Bullet.STATE_REMOVE);
				}
			}
			for (int i = apdat_.bullets_.Size()-1; i >= 0; i--) {
				Bullet bullet = (Bullet) apdat_.bullets_.ElementAt(i);
				if (bullet.state_ == Bullet.STATE_REMOVE) {
					apdat_.bullets_.RemoveElementAt(i);
				}
			}
			if (funit_ != null && creatureResourceLoaded_) {
				Fighter f = funit_.fighter_;
				float oldX = f.x_;
				f.UpdateUpDown();
				f.Update();
				if (f.IsVapour()) {
					f.AddVapour();
				}
				// The camera and its look-at point move by the creature's own x movement, so the
				// view follows it.
				float diffX = f.x_ - oldX;
				viewport_.camera_[0] += diffX;
				viewport_.cameraAt_[0] += diffX;
				if (executeAction_) {
					int actionIndex = motionTest_[2];
					int[] action = f.creature_.actionData_[actionIndex];
					// Every slot is targetSky_. For example, a target index of 2 gives three
					// copies.
					FieldUnit[] targets = new FieldUnit[motionTest_[3]+1];
					for (int i = 0;i < targets.Length;i++) {
						targets[i] = targetSky_;
					}
					if (executeAction_) {
						bool end = false;
						// A wait action ends at once. Other actions build their shot script on
						// frame 0, then run it frame by frame until it reports the end.
						if (action[AppDefine.BS_TYPE] == AppDefine.BE_WAIT) {
							end = true;
						}else{
							if (actionFrame_ == 0) {
								f.MakeShotScript(targets, null, null, action);
							}
							end = f.ExecuteShotScript(null, null, action, actionFrame_);
						}
						if (end) {
							executeAction_ = false;
							actionFrame_ = 0;
						}else{
							actionFrame_++;
						}
					}
				}
			}
			viewport_.EndUpdate();

			if (apdat_.IsPushSoftLabel(1)) {
				state_ = STATE_MAIN;
			}
			if (canvas_.CheckKeyPulse(KeyPad.KEY_NUM0)) {
				// thMode_ is set before Start, so Run sees the update mode.
				th_ = new java.lang.JThread(this);
				thMode_ = THMODE_UPDATE;
				th_.Start();
				return true;
			}
		} else if (state_ == STATE_CHARALIST) {
			if (apdat_.IsPushSoftLabel(1)) {
				state_ = STATE_MAIN;
			}
		} else if (state_ == STATE_SOUNDTEST) {
			if (canvas_.CheckKeyPulse(KeyPad.KEY_FIRE)) {
				// selects_[0] is the sound's position in its list and selects_[1] is its kind,
				// both set by touch.
				SoundBase sound = sounds_[selects_[1]][selects_[0]];
				// A playing jingle or effect is stopped; bgm is never stopped here and is played
				// again instead. The index passed to each Play call is the sound's position in
				// resSound_.sound.
				if (sound.GetState() == SoundBase.STATE_PLAY && selects_[1] != 0) {
					SoundPlayer.GetInstance().Stop(sound);
				}else if (selects_[1] == 0) {
					apdat_.PlayBgm(apdat_.resSound_.sound.ToList().IndexOf(sound));
				}else if (selects_[1] == 1) {
					apdat_.PlayJingle(apdat_.resSound_.sound.ToList().IndexOf(sound), 20);
				}else if (selects_[1] == 2) {
					apdat_.PlaySe(apdat_.resSound_.sound.ToList().IndexOf(sound));
				}
			}
			if (apdat_.IsPushSoftLabel(1)) {
				state_ = STATE_MAIN;
			}
		}
		return true;
	}

	/// <summary>
	/// Marks each file slot used by any sprite of any frame, where sprite[1] is the slot. Slots out
	/// of range, or with a null file, are not marked. loadList must be at least as long as
	/// imageFileList.
	/// </summary>
	public void RegistLoadImage(Seb seb, string[] imageFileList, bool[] loadList) {
		int max = seb.GetMaxFrame();
		for (int i = 0; i < max; i++) {
			int[][] sprites = seb.GetSprites(i);
			for (int j = 0; j < sprites.Length; j++) {
				int index = sprites[j][1];
				if (0 <= index && index < imageFileList.Length) {
					if (imageFileList[index] != null) {
						loadList[index] = true;
					}
				}
			}
		}
	}

	public override void Draw(Graphics g) {
		base.Draw(g);
		string[][] texts = GetText();
		
		// Clears the whole screen to black before any state draws.
		g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
		g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
		if (state_ == STATE_MAIN) {
			int scrollShowMax = GetScrollShowMax();
			DrawScroll(g, texts.Length, scrollShowMax, 0, 0x20000);
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			for (int i = 0; i < scrollShowMax; i++) {
				int index = scrollValue_+i;
				if (index < texts.Length) {
					// Rows sit 14 pixels apart from y 10. For example, the third visible row is at
					// 38.
					int y = 10+i*14;
					g.DrawString(texts[index][0], 20, y);
					g.DrawString(texts[index][1], 120, y);
					if (select_ == index) {
						g.DrawString("○", 5, y);
					}
					// The touch value 0x20000|index is routed by SetTouchValue into select_.
					GameView.AddTouch(g, 12, 0, y-1, view_.GetGameWidth(), 14, 0x20000|index, TouchOption.Create(16));
					if (select_ == index && texts[index][1].Length > 0) {
						// The left and right arrows appear only on the selected row, and only when
						// it has a value. They move out by one pixel and back every 5 loop counts.
						GameView.AddTouch(g, 26, 110-loopCounter_/5%2, y+5, apdat_.resCom_.seb[44], 0, 0x20000|index, TouchOption.Create(4));
						GameView.AddTouch(g, 27, 220+loopCounter_/5%2, y+5, apdat_.resCom_.seb[44], 1, 0x20000|index, TouchOption.Create(4).Margin(10, -30, 0, 0));
					}
				}
			}
			// The post-decrement counts down wait_ on each draw and shows text_ while wait_ was
			// still positive.
			if (wait_-- > 0) {
				g.SetColor(Graphics.GetColorOfRGB(0, 255, 255));
				g.DrawString(text_, 2, view_.GetGameHeight()-14);
			}
		}else if (state_ == STATE_CHARA) {
			// Wraps to 0 at Int32.MaxValue, so the counter never overflows.
			frame_ = (frame_ + 1) % Int32.MaxValue;
			int cid = charaList_[chara_];
			
			g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			g.DrawString("キャラ  << "+bririlin.unity.util.StringUtil.FormatString(java.lang.JString.ValueOf(chara_), 2)+" >>", 20, 10);
			data.Character chara = apdat_.characters_[cid];
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			g.DrawString(chara.name_, 20, 24);
			if (chara.type_ == 1) {
				g.DrawString(chara.GetJob().name_, 120, 24);
			}
			int x = 15;
			int distance = 29;
			// Characters of type 1 with no talk are drawn in two body poses. Characters with a
			// talk are drawn as residents.
			if (chara.talk_ == -1 && chara.type_ == 1) {
				apdat_.DrawHuman(g, x+1*distance, 70, 2, apdat_.GetBodyFrame(2, frame_), chara.id_, 0, 0, -1);
				apdat_.DrawHuman(g, x+2*distance, 70, 5, apdat_.GetBodyFrame(5, frame_), chara.id_, 0, 0, -1);
			}else if (chara.talk_ != -1) {
				apdat_.DrawResident(g, x, 102, 2, (frame_ / 10) % 2, chara);
			}
		}else if (state_ == STATE_AIRPLANE) {
			frame_ = (frame_ + 1) % Int32.MaxValue;
			Airplane airplane = airplanes_[airplaneIndex_];
			g.SetColor(Graphics.GetColorOfRGB(128, 164, 128));
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			// The chosen emblems are written onto characters_[4] so that its plane shows them.
			data.Character chara = apdat_.characters_[4];
			chara.bodyEmbelm_ = emblemList_[emblem_[0]][2];
			chara.wingEmbelm_ = emblemList_[emblem_[1]][2];
			int scale = airplaneScale_ ? 200 : 100;
			// Planes with an exclusive-land shape are drawn twice, at y 120 and y 240.
			if (airplane.GetShape().CheckExclusiveLand()) {
				apdat_.DrawAirplane(g, 120, 120, 0, 2, airplane, 1, chara, (frame_/1) % 3, scale, false, 0, true);
				apdat_.DrawAirplane(g, 120, 240, 0, 2, airplane, 0, chara, (frame_/1) % 3, scale, true, 0, true);
			}else{
				apdat_.DrawAirplane(g, 120, 180, 0, 2, airplane, 0, chara, (frame_/1) % 3, scale, true, 0, true);
			}
			
			int y0 = 1;
			int y = y0;
			int h = 14;
			g.SetRenderMode(1, 220/4, 200);
			g.SetColor(0, 0, 0);
			// The translucent panel covers the five rows: 1 + 14×4 + 12 + 1 = 70 pixels.
			g.FillRect(0, 0, view_.GetGameWidth(), y+h*4+12+1);
			g.SetRenderMode();
			
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			g.DrawString("機体 ["+bririlin.unity.util.StringUtil.FormatString(java.lang.JString.ValueOf(airplaneIndex_), 3)+"/"+ (airplanes_.Length-1) +"]", 20, y);
			g.DrawString(airplane.GetName(), 110, y);
			y += h;
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			g.DrawString("色　 ["+bririlin.unity.util.StringUtil.FormatString(java.lang.JString.ValueOf(color_), 3)+"/"+ bririlin.unity.util.StringUtil.FormatString(java.lang.JString.ValueOf(7), 3)+"]", 20, y);
			g.DrawString(AirplaneData.PAINTNAMES[color_], 110, y);
			g.DrawString("[1]ｷｰ "+(!airplaneScale_ ? "等倍" : "２倍"), 175, y);
			y += h;
			for (int i = 0;i < 2;i++) {
				String name = i == 0 ? "機体" : "主翼";
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawString(name+" ["+bririlin.unity.util.StringUtil.FormatString(java.lang.JString.ValueOf(emblem_[i]), 3)+"/"+ (emblemList_.Length-1) +"]", 20, y);
				int[] emblemEntry = emblemList_[emblem_[i]];
				g.DrawString(apdat_.emblemData_[emblemEntry[0]].imgNames_[emblemEntry[1]], 110, y);
				y += h;
			}
			g.DrawString("ｺﾝﾃﾅ [" + CONTAINER_NAMES[airplane.GetData().container_] + "]", 20, y);
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			g.DrawString("○", 4, y0+h*select2_);
			g.SetRenderMode(1, 220/4, 200);
			g.SetColor(0, 0, 0);
			g.FillRect(0, view_.GetGameHeight()-14, view_.GetGameWidth(), 14);
			g.SetRenderMode();
			g.SetColor(255, 255, 255);
			g.DrawString("元データ『"+airplane.GetData().originalModel_+"』"+airplane.GetData().originalName_, 5, view_.GetGameHeight()-13);
			for (int i = 0;i < 5;i++) {
				// Each row's touch value is 0xc0000|i, which SetTouchValue routes into select2_.
				GameView.AddTouch(g, 2, 0, y0+i*h, 240, 12, 0xc0000|i, TouchOption.Create().Margin(0, 0, 1, 1));
				GameView.AddTouch(g, 26, 107-loopCounter_/5%2, y0+i*h+5, apdat_.resCom_.seb[44], 0, 0xc0000|i, TouchOption.Create(4));
				GameView.AddTouch(g, 27, 230+loopCounter_/5%2, y0+i*h+5, apdat_.resCom_.seb[44], 1, 0xc0000|i, TouchOption.Create(4));
			}
			String _ = null;
			if (th_ != null) {
				_ = java.lang.JString.ValueOf("通信中");
				// Cycles from 0 to 3 dots every 4 frames. For example, frame 9 gives c = 2, so
				// ".." followed by a space.
				int c = (frame_ / 4) % 4;
				for (int i = 0;i < 3;i++) {
					if (i < c) {
						_ += ".";
					}else{
						_ += " ";
					}
				}
			}
			if (_ != null) {
				int y1 = 160;
				g.SetColor(0, 128, 64);
				g.SetRenderMode(1, 128, 128);
				g.FillRect(10, y1-9, view_.GetGameWidth()-20, 18);
				g.SetRenderMode();
				// The message is drawn three times in black, offset by one pixel, and then once in
				// white on top.
				if (th_ != null || (pushFrame_%24) <= 12) {
					g.SetColor(0, 0, 0);
					g.DrawString(_ , 120, y1+1, 34);
					g.DrawString(_, 121, y1+1, 34);
					g.DrawString(_, 121, y1, 34);
					g.SetColor(255, 255, 255);
					g.DrawString(_, 120, y1, 34);
				}
				pushFrame_++;
			}
		} else if (state_ == STATE_MOTION_TEST) {
			frame_ = (frame_ + 1) % Int32.MaxValue;
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			Field field = fieldList_[motionTest_[0]];
			data.CreatureData creature = apdat_.creatureData_[creatureList_[motionTest_[1]][0]];
			int len = creatureList_[motionTest_[1]][1];
			int max = 1;
			if (0 <= motionTest_[2] && motionTest_[2] < len) {
				int[] action = creature.actionData_[motionTest_[2]];
				// Gives the denominator for the target readout, from fields of the current action.
				if (action[6] == 2) {
					if (action[7] == 1) {
						max = 4;
						if (action[9] != -1) {
							max = action[9];
						}
					}else if (action[7] == 2 || action[7] == 3) {
						max = 2;
					}else if (action[7] == 4) {
						max = 4;
					}
				}
			}
			int y = 10;
			int distance = 14;
			// Images load only while no thread runs. Each loader first disposes and empties every
			// slot of its table, then fills the listed slots.
			if (th_ == null) {
				if (!fieldResourceLoaded_) {
					for (int i = apdat_.resStage_.img.Length-1; i >= 0; i--) {
						if (apdat_.resStage_.img[i] != null) {
							apdat_.resStage_.img[i].Dispose();
						}
						apdat_.resStage_.img[i] = null;
					}
					JarInflater jis = null;
					try {
						// The field images come from the archive in record 1, 4. A .opt file with
						// the same base name is applied when the archive has one.
						jis = new JarInflater(RecordStore.ReadRecord(1, 4));
						for (int i = 0; i < fieldResourceFiles_.Size(); i++) {
							object[] entry = (object[]) fieldResourceFiles_.ElementAt(i);
							string file = (string) entry[1];
							ui.Image image = ui.Image.Load(jis.GetData(file));
							file = Util.GetFileNameWithoutExtension(file)+".opt";
							if (jis.Exist(file)) {
								image.LoadOptimize(jis.GetData(file), null);
							}
							apdat_.resStage_.img[((java.lang.JInteger) entry[0]).IntValue()] = image;
						}
						// Set only after every listed file loads. After an exception the flag
						// stays false, so the next Draw tries again.
						fieldResourceLoaded_ = true;
					} catch (Exception ex) {
						bririlin.unity.util.Log.Info(ex);
					} finally {
						if (jis!=null) jis.Close();
						jis = null;
					}
				}
				if (!creatureResourceLoaded_) {
					for (int i = apdat_.creatureImages_.Length-1; i >= 0; i--) {
						if (apdat_.creatureImages_[i] != null) {
							apdat_.creatureImages_[i].Dispose();
						}
						apdat_.creatureImages_[i] = null;
					}
					JarInflater jis = null;
					try {
						// The creature images come from the archive named "creature", using the
						// same .opt rule as the field images.
						jis = new JarInflater("creature");
						for (int i = 0; i < creatureResourceFiles_.Size(); i++) {
							object[] entry = (object[]) creatureResourceFiles_.ElementAt(i);
							string file = (string) entry[1];
							ui.Image image = ui.Image.Load(jis.GetData(file));
							file = Util.GetFileNameWithoutExtension(file)+".opt";
							if (jis.Exist(file)) {
								image.LoadOptimize(jis.GetData(file), null);
							}
							apdat_.creatureImages_[((java.lang.JInteger) entry[0]).IntValue()] = image;
						}
						creatureResourceLoaded_ = true;
					} catch (Exception ex) {
						bririlin.unity.util.Log.Info(ex);
					} finally {
						if (jis!=null) jis.Close();
						jis = null;
					}
				}
			}
			if (!reload_) {
				int[] rect = viewport_.GetViewRect();
				g.SetOrigin(0-rect[0], 0-rect[1]);
				float tmpA = viewport_.camera_[2];
				float tmpA2 = viewport_.cameraAt_[2];
				float tmpD = viewport_.camera_[1];
				try {
					// Adds the altitude to both the camera and its look-at point. subDiff then
					// doubles the height gap between them. For example, camera 100 and look-at 40
					// give a look-at of -20.
					viewport_.camera_[2] += altitudeAdd_;
					viewport_.camera_[1] += cameraDepthAdd_;
					viewport_.cameraAt_[2] += altitudeAdd_;
					float subDiff = viewport_.cameraAt_[2] - viewport_.camera_[2];
					viewport_.cameraAt_[2] += subDiff;
					
					apdat_.ClearZSortObjects();
					int[] viewRect = viewport_.GetViewRect();
					int originX = (int) (viewRect[0] + viewRect[2]/2 - viewport_.camera_[0]);
					int originY = (int) (viewRect[1] + viewRect[3]/2 + viewport_.camera_[2] - viewport_.camera_[1]);
					// The background and the creature render only once their images are loaded.
					// Everything is collected into the z-sort list and drawn in one pass.
					if (fieldResourceLoaded_) {
						apdat_.RenderZBackGround(viewport_, field_, frame_);
					}
					if (creatureResourceLoaded_) {
						Fighter f = funit_.fighter_;
						f.Render(originX, originY);
					}
					apdat_.RenderVapour(viewport_, originX, originY);
					apdat_.DrawEffect3D(viewport_, originX, originY);
					apdat_.RenderEffectObjects(viewport_, originX, originY);
					for (int i = 0; i < apdat_.bullets_.Size(); i++) {
						Bullet b = (Bullet) apdat_.bullets_.ElementAt(i);
						// Only bullets that belong to this viewport are rendered.
						if (b.view_ == viewport_) {
							b.Render(originX, originY);
						}
					}
					apdat_.Zsort(0);
					apdat_.DrawZSortObjects(g, 0, false);
				} catch (Exception ex) {
				} finally {
					// Restores the camera values and the origin in finally, so the offsets never
					// build up from frame to frame, even if rendering throws.
					viewport_.camera_[2] = tmpA;
					viewport_.camera_[1] = tmpD;
					viewport_.cameraAt_[2] = tmpA2;
					g.SetOrigin(0, 0);
				}
			}
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			// Field and creature show index/last index. Pattern and target are shown 1-based, and
			// only when the creature has actions.
			g.DrawString("ﾌｨｰﾙﾄﾞ  "+bririlin.unity.util.StringUtil.FormatString(java.lang.JString.ValueOf(motionTest_[0]), 3)+"/"+(fieldList_.Length-1), 20, y+distance*0);
			g.DrawString("ｸﾘｰﾁｬｰ  "+bririlin.unity.util.StringUtil.FormatString(java.lang.JString.ValueOf(motionTest_[1]), 3)+"/"+(creatureList_.Length-1) + " [" + Format(creatureList_[motionTest_[1]][0], 3, ' ') + "]", 20, y+distance*1);
			g.DrawString("ﾊﾟﾀｰﾝ   "+(len > 0 ? bririlin.unity.util.StringUtil.FormatString(java.lang.JString.ValueOf(motionTest_[2]+1), 3)+"/"+len : ""), 20, y+distance*2);
			g.DrawString("ﾀｰｹﾞｯﾄ  "+(len > 0 ? bririlin.unity.util.StringUtil.FormatString(java.lang.JString.ValueOf(motionTest_[3]+1), 3)+"/"+max : ""), 20, y+distance*3);
			g.DrawString(AreaData.LANDFORMNAMES[field.landform_], 120, y+distance*0);
			g.DrawString(creature.name_, 156, y+distance*1);
			if (creatureResourceLoaded_ && creatureList_[motionTest_[1]][1] > 0) {
				g.DrawString("決定ｷｰで実行", 120, y+distance*2);
			}
			g.DrawString("○", 4, y+distance*motionTestSelect_);
			// The action text shows for the first 40 frames of playback, and the after text from
			// frame 20 on.
			if (executeAction_ && actionFrame_ < 40) {
				int actionIndex = motionTest_[2];
				g.DrawString(bririlin.unity.util.StringUtil.Replace(funit_.fighter_.creature_.GetActionText(actionIndex), funit_.fighter_.creature_.name_), 20, y+distance*4+2);
			}
			if (executeAction_ && actionFrame_ >= 20) {
				int actionIndex = motionTest_[2];
				string actionStr = funit_.fighter_.creature_.GetActionTextAfter(actionIndex);
				if (actionStr != null) {
					g.DrawString(bririlin.unity.util.StringUtil.Replace(actionStr, funit_.fighter_.creature_.name_), 20, y+distance*4+2+15);
				}
			}
			if (!reload_ && creatureResourceLoaded_) {
				Fighter f = funit_.fighter_;
				if (f != null) {
					int i = f.GetRenderFrame();
					g.DrawString("F [" + i + "]", 20, view_.GetGameHeight()-40);
					// The seb number is padded with zeros to 2 digits and drawn against the right
					// edge.
					g.DrawString("en_"+Format(f.creature_.seb_, 2, '0')+"", view_.GetGameWidth()-20, view_.GetGameHeight()-40, 4);
				}
			}
			String _ = null;
			if (th_ != null) {
				_ = java.lang.JString.ValueOf("通信中");
				int c = (frame_ / 4) % 4;
				for (int i = 0;i < 3;i++) {
					if (i < c) {
						_ += ".";
					}else{
						_ += " ";
					}
				}
			}
			if (_ != null) {
				int y1 = 160;
				g.SetColor(0, 128, 64);
				g.SetRenderMode(1, 128, 128);
				g.FillRect(10, y1-9, view_.GetGameWidth()-20, 18);
				g.SetRenderMode();
				if (th_ != null || (pushFrame_%24) <= 12) {
					g.SetColor(0, 0, 0);
					g.DrawString(_ , 120, y1+1, 34);
					g.DrawString(_, 121, y1+1, 34);
					g.DrawString(_, 121, y1, 34);
					g.SetColor(255, 255, 255);
					g.DrawString(_, 120, y1, 34);
				}
				pushFrame_++;
			}
		} else if (state_ == STATE_CHARALIST) {
			for (int y = 0;y < headTable_.Length;y++) {
				for (int x = 0;x < headTable_[y].Length;x++) {
					int[] hd = headTable_[y][x];
					if (hd == null) continue;
					// Borrows characters_[0], setting its head, gender and job for each cell, then
					// restores all three, so the character keeps its own look.
					data.Character ch = apdat_.characters_[0];
					int bk_head = ch.head_;
					int bk_gender = ch.gender_;
					int bk_job = ch.job_;
					ch.head_ = hd[0];
					ch.gender_ = hd[1];
					ch.job_ = 0;
					// The spacing is 16 pixels across and 37 down, matching the columns worked out
					// in Init.
					int posx = 8+x*16;
					int posy = 30+y*37;
					apdat_.DrawHuman(g, posx, posy, 1, 2, ch, 0, 0, -1);
					if (ch.gender_ == 0) {
						g.SetColor(200, 255, 255);
					}else{
						g.SetColor(255, 200, 200);
					}
					g.DrawString(hd[0], posx, posy+2, 2);
					ch.head_ = bk_head;
					ch.gender_ = bk_gender;
					ch.job_ = bk_job;
				}
			}
		} else if (state_ == STATE_SOUNDTEST) {
			for (int j = 0;j < sounds_.Length;j++) {
				for (int i = 0;i < sounds_[j].Count;i++) {
					SoundBase sound = sounds_[j][i];
					// Eight sounds per row, 28 pixels apart, with each kind 50 pixels below the
					// last. For example, kind 1, sound 9 sits at x 38, y 95.
					int x = 10+i%8*28;
					int y = 20+j*50+i/8*25;
					g.SetColor(255, 255, 255);
					if (sound.GetState() == 2) {
						g.DrawString("●", x, y);
					}else{
						g.DrawString("○", x, y);
					}
					g.PushFont(6);
					g.SetColor(255, 255, 255);
					// Shows the file name without the part from its last dot.
					g.DrawText(sound.GetName().Substring(0, sound.GetName().LastIndexOf('.')), x, y+12, 26, 0);
					g.PopFont();
					// Packs i and j into one value through BitUtil.Join. SetTouchValue splits it
					// back into selects_.
					GameView.AddTouch(g, 3, x-10, y-10, 32, 32, 0xF0000|bririlin.unity.util.BitUtil.Join((sbyte) i, (sbyte) j), TouchOption.Create(2048).Margin(0, 0, 0, 0));
				}
			}
		}
	}

	/// <summary>
	/// Draws a body seb frame sprite by sprite. A negative slot is skipped; slot 0 takes the head
	/// image at index head; slots 10 and up take the body image; slots 1 to 9 are skipped. For
	/// example, body 3 uses image 13, and body 120 uses image 120.
	/// </summary>
	public void DrawHuman(Graphics g, int x, int y, int sebId, int frame, int body, int head) {
		ResourceManager res = apdat_.resBody_;
		foreach (int[] sprite in res.seb[sebId].GetSprites(frame)) {
			ui.Image[] images = res.img;
			int w = sprite[2];
			int h = sprite[3];
			int index = sprite[1];
			if (index < 0) {
				continue;
			}
			if (index == 0) {
				images = apdat_.resHead_.img;
				index = head;
			} else if (index >= 10) {
				index = body < 100 ? 10 + body : body;
			} else {
				continue;
			}
			g.DrawImage(images[index], x + sprite[6], y + sprite[7], w, h, sprite[4], sprite[5]);
		}
	}
	
	public override bool Resume() {
		base.Resume();
		return true;
	}
	
	/// <summary>
	/// Clears popups, applies the guest again if ints[64] differs from the guest at Init, and
	/// stores the current time in lngs[14].
	/// </summary>
	public override bool Finish() {
		base.Finish();
		apdat_.ClearPopupMessages();
		if (beginGuestChara_ != apdat_.save_.ints[64]) {
			apdat_.SetGuestChara(apdat_.save_.ints[64], true);
		}
		apdat_.save_.lngs[14] = AppData.GetTimeMillis();
		return true;
	}

	public override bool CheckMainWindow() {
		return false;
	}

	private void DrawScroll(Graphics g, int num, int showMax, int expand, int selectValueType) {
		// Registers the scroll bar along the right edge, passing the row count, the visible rows
		// and the touch type that it drives.
		GameView.AddTouch(g, 13, view_.GetGameWidth()-10+2, 1, 3, view_.GetGameHeight()-2, 0x40000, TouchOption.Create(new int[]{num, showMax, selectValueType}));
	}

	/// <summary>
	/// Counts the 14-pixel rows that fit after the margins. For example, a height of 320 gives
	/// (320-28)/14 = 20.
	/// </summary>
	int GetScrollShowMax() {
		return (view_.GetGameHeight()-10-14-6+2) / 14;
	}

	internal int[] itemList_;
	internal int itemSelect_;
	int wappenSelect_;

	public override int GetTouchValue(int type, int index) {
		// Only the high 16 bits choose the target. Any other type goes to the base form.
		type = (int) (type & 0xffff0000);
		switch (type) {
			case 0x20000:return select_;
			case 0xc0000:return select2_;
			case 0x40000:return scrollValue_;
			case 0xf0000:return bririlin.unity.util.BitUtil.Join((sbyte) selects_[0], (sbyte) selects_[1]);
		}
		return base.GetTouchValue(type, index);
	}
	
	public override void SetTouchValue(int type, int value) {
		// The same masking as GetTouchValue, so each touch type here writes the field that
		// GetTouchValue reads.
		type = (int) (type & 0xffff0000);
		switch (type) {
			case 0x20000:select_ = value;break;
			case 0xc0000:select2_ = value;break;
			case 0x40000:scrollValue_ = value;break;
			case 0xf0000:
				// Splits the packed short into the sound index and the kind, the reverse of the
				// Join in Draw.
				selects_[0] = bririlin.unity.util.BitUtil.Split((short) value)[0];
				selects_[1] = bririlin.unity.util.BitUtil.Split((short) value)[1];
				break;
			default:base.SetTouchValue(type, value);break;
		}
	}

	int[] selects_ = new int[2];
}
}
