/*
 * Interprets the integer-array script commands stored on events, characters, items, jobs, map
 * events and quests, and evaluates their condition rows. ExecuteScript takes one command row whose
 * first element selects the action, resolves argument references into a private copy, changes save
 * and game data, and pushes any resulting forms through Push. GetDelayId encodes which data record
 * owns a script array by reference identity, and GetDelayScript turns such a code back into the
 * array. GetScriptChara uses that code to work out which character is speaking. CheckTermScript
 * tests condition rows against saved state. The effect methods share one list of short-lived
 * screen effects, which UpdateEffect ages and DrawEffect renders.
 */
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.graph;
using bririlin.unity.ui;
using bririlin.unity.util;

using data;
using form;
using game;
using game.@field;
using game.room;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		/// <summary>
		/// Runs one command row: scr[0] selects the action and later elements are its parameters.
		/// popup controls discovery notices in some cases, args is the placeholder text for talk
		/// strings, argi supplies values for argument references, and script is the whole row list
		/// scr came from, used to identify the caller. Returns the last form created, or null when
		/// the row is null or empty or the action makes no form.
		/// </summary>
		public FormBase ExecuteScript(int[] scr, bool popup, string args, int[] argi, int[][] script)
		{
			if (scr == null || scr.Length == 0) {
				return null;
			}
			ItemData item;
			FormBase f = null;
			
			// 実行スクリプトが動的に位置を変更された場合も考慮し、バッファをとっておく
			int scrId = scr[0];
			// Substitutions are written into this copy, so the stored row keeps its reference
			// markers.
			int[] tempScr = new int[scr.Length];
			java.lang.JSystem.Arraycopy(scr, 0, tempScr, 0, tempScr.Length);
			
			for (int i = 1; i < tempScr.Length; i++)
			{
				// Values from int.MinValue up to int.MinValue+99 refer to argi indexes 0 to 99,
				// e.g. int.MinValue+2 is replaced by argi[2]. The loop starts at 1, so the command
				// id itself is never treated as a reference.
				if (tempScr[i] <= int.MinValue + 99)
				{
					int id = tempScr[i] - int.MinValue;
					// In debug builds an error dialog describes a null or too-short argi before
					// the element is read.
					if (Config.DEBUG)
					{
						if (argi == null)
						{
							Dialog dialog = new Dialog(0, "ｴﾗｰ");
							dialog.SetText("スクリプトの実行に失敗しました。整数引数への参照が null です。(scrId="+scrId+")");
							dialog.Show();
						}
						else if (argi.Length <= id)
						{
							Dialog dialog = new Dialog(0, "ｴﾗｰ");
							dialog.SetText("スクリプトの実行に失敗しました。整数引数への参照番号が範囲外です。"+id+"/"+argi.Length+" (scrId="+scrId+")");
							dialog.Show();
						}
					}
					tempScr[i]   = argi[id];
				}
			}
			// origScr is the original row object, which GetScriptChara locates in script by
			// reference; the copy would never match.
			int[] origScr = scr;
			scr = tempScr;
			
			switch (scrId)
			{
			// 実行
			case 0:	// 所持金増減
			{
				// A negative amount is subtracted as its absolute value, e.g. {0, -500} calls
				// SubMoney(500, 6); scr[2] replaces the default second argument 6.
				int mt = 6;
				if (2 < scr.Length) {
					mt = scr[2];
				}
				if (scr[1] < 0) {
					SubMoney(-scr[1], mt);
				} else {
					AddMoney(scr[1], mt);
				}
			}
				break;
			case 1:	// イベント実行
				f = ExecEvent(scr[1], args, argi);
				break;
				
			// 会話
			case 2:	// 会話実行
				// Elements from index 2 are string table indexes; each string gets args
				// substituted, and they are joined with tabs to become the new args, e.g. {2, 7,
				// 11, 12} gives text 11 + tab + text 12.
				if (2 < scr.Length) {
					string buff = "";
					for (int j = 2; j < scr.Length; j++) {
						if (j != 2) {
							buff += "\t";
						}
						
						string str = data.EventData.stringTable_[scr[j]];
						buff       += StringUtil.Replace(str, args);
					}
					args = buff;
				}
				f = SubForm.MakeTalkForm(scr[1], args);
				Push(f);
				break;
			case 3:	// ダイアログ
				if (2 < scr.Length) {
					string buff = "";
					for (int j = 2; j < scr.Length; j++) {
						if (j != 2) {
							buff += "\t";
						}
						
						string str = data.EventData.stringTable_[scr[j]];
						buff       += StringUtil.Replace(str, args);
					}
					args = buff;
				}
				// The talk entry, after substitution, is split on tabs; the first four fields are
				// skipped and each remaining field becomes its own dialog, pushed in order, so f
				// ends as the last one.
				string[] strs = StringUtil.Split(StringUtil.Replace(talks_[scr[1]], args), "\t");
				string[] dialogTexts = new string[strs.Length-4];
				java.lang.JSystem.Arraycopy(strs, 4, dialogTexts, 0, strs.Length-4);
				for (int i = 0; i < dialogTexts.Length; i++) {
					f = SubForm.MakeDialog(dialogTexts[i]);
					Push(f);
				}
				break;
			case 4:	// 新聞配信
				// Each issued paper is recorded as a (type, args) pair in backnumber_; when
				// newsTypes_ for the type is 0, an announcement dialog is pushed ahead of the
				// paper itself.
				backnumber_.AddElement(new object[] {new java.lang.JInteger(scr[1]), args});
				if (newsTypes_[scr[1]] == 0) {
					Push(SubForm.MakeDialog("ｽｶｲｼﾞｬｰﾅﾙ最新号\nが発行されました"));
				}
				f = SubForm.MakeNews(scr[1], args);
				Push(f);
				break;
			case 5:	// イベントメッセージ
				if (2 < scr.Length) {
					string buff = "";
					for (int j = 2; j < scr.Length; j++) {
						if (j != 2) {
							buff += "\t";
						}
						
						string str = data.EventData.stringTable_[scr[j]];
						buff       += StringUtil.Replace(str, args);
					}
					args = buff;
				}
				f = SubForm.MakeEvent(eventMsgs_[scr[1]], args);
				Push(f);
				break;
			case 7:	// ウエイト
				f = SubForm.MakeWait(scr[1]);
				// Only scr[2] equal to 1 sets waitArg_; other values leave the wait form as made.
				if (2 < scr.Length) {
					if (scr[2] == 1) {
						((SubForm)f).waitArg_ = 1;
					}
				}
				Push(f);
				break;
				
			// フラグ
			case 8:
			case 9:
				// The flag number is split across two elements: scr[1] is the low part and scr[2],
				// shifted left by 31, the high part; e.g. {8, 5, 1} gives 5 | 2147483648 =
				// 2147483653. Command 8 sets the flag, 9 clears it.
				long flag = scr[1];
				if (2 < scr.Length) {
					flag |= ((long)scr[2] << 31);
				}
				if (scr[0] == 8) {
					On(flag);
				} else if (scr[0] == 9) {
					Off(flag);
				}
				break;
			case 10:	// 入手
				item = itemData_[scr[1]];
				// With scr[3] equal to 1 the item is announced by popup and marked new if still
				// undiscovered; otherwise Find is called, with true since scr[0] is 10 here.
				// Either way one unit is added to stock, and category 8 items also push a form.
				if (3 < scr.Length && scr[3] == 1) {
					AddPopupMessage(0, "『<co=0,0,200>"+item.name_+"</co>』を入手しました");
					if (item.state_ == 0) {
						item.new_ = true;
					}
				} else {
					item.Find(scr[0] == 10);
				}
				item.AddStock(1);
				
				if (item.category_ == 8) {
					f = new SubForm(SAVEI_CHALLENGE_CLOSE);
					((SubForm)f).itemData_ = item;
					Push(f);
				}
				break;
			case 27:	// アイテム取得
				int num = 1;
				if (2 < scr.Length) {
					num = scr[2];
				}
				// scr[1] is first tried as a packed element id; if it does not unpack, it is taken
				// as an item index. scr[2] is the count, default 1.
				DataPack pack = UnpackElements(scr[1]);
				if (pack == null) {
					pack = new DataPack(new Item(itemData_[scr[1]]));
				}
				if (pack.type_ == 10) {
					Item itemX = pack.GetItem();
					itemX.AddStock(num);
					item = itemX.GetData();
					if (num > 0 && item.state_ == 0) {
						item.Find(true);
					}
				} else if (pack.type_ == 0) {
					// The first pass replaces partsX with a new Parts built from the packed data,
					// and that same object is passed to AddStockParts num times.
					Parts partsX = pack.GetParts();
					for (int i = 0; i < num; i++) {
						if (i == 0) {
							partsX = new Parts(partsX.GetData());
						}
						AddStockParts(partsX);
					}
				}
				break;
			case 11:	// キャラクタ獲得
				characters_[scr[1]].Find();
				break;
			case 12:	// クエスト報酬獲得
				Quest quest = GetQuest(scr[1]);
				if (quest != null) {
					quest.AcquirePrize();
				}
				break;
			case 13:	// 傭兵入団
			{
				// The recruited character gets a sortie maximum of 12 and form 57 announces the
				// recruitment.
				data.Character merc = characters_[scr[1]];
				merc.Find();
				Employ(merc);
				merc.mercenarySortieMax_ = 12;
				f = new SubForm(57);
				((SubForm)f).chara_ = characters_[scr[1]];
				if (f != null) {
					Push(f);
				}
				
				// 戦場画面にいる場合
				if (FormManager.GetInstance().GetForm(0) == frmField_) {
					for (int k = 0; k < battleTeam_.Length; k++) {
						if (battleTeam_[k] == null) {
							// 傭兵の私用機体
							Airplane plane = merc.MakeDefaultAirplane(false);
							if (plane == null) {
								break;
							}
							AddAirplane(plane);
							merc.plane_ = plane;
							
							// 飛行隊にセット
							battleTeam_[k] = merc;
							Fighter fighter = new Fighter();
							fighter.Init(2, plane, 1, merc, 0, 100, 100, false, 0);
							fighter.SetShapeParts();
							fighter.SetPosition(0f, 0f, 3000f);
							// Each mounted part in group 1 of the plane has its use count refilled
							// to its maximum before the unit is readied.
							for (int l = 0; l < plane.parts_[1].Length; l++) {
								if (plane.parts_[1][l] == null) {
									continue;
								}
								plane.parts_[1][l].useNum_ = plane.parts_[1][l].GetUseMax();
							}
							FieldUnit unitX = new FieldUnit();
							unitX.Init(0, fighter);
							frmField_.myGroup_.SetFrontUnit(unitX, k);
							unitX.Ready();
							statusBox_[k].SetUnit(unitX);
							break;
						}
					}
				}
				break;
			}
			case 14:	// クエスト解放
				questData_[scr[1]].Find();
				break;
			case 15:	// 緊急通信アコ
			case 22:	// 緊急通信マドカ
			{
				// Searches room objects of kind scr[1]: the one whose character id equals scr[2]
				// when given, otherwise the first object.
				RoomObject targetX = null;
				RoomObject[] userObjs = frmGame_.GetRoomObjects(scr[1], 0);
				if (2 < scr.Length) {
					int usrId = scr[2];
					for (int i = 0; i < userObjs.Length && targetX == null; i++) {
						RoomObject ro = userObjs[i];
						if (ro.GetChara() != null && ro.GetChara().id_ == usrId) {
							targetX = ro;
						}
					}
				}
				else if (0 < userObjs.Length)
				{
					targetX = userObjs[0];
				}
				
				// With no match an emphasis entry is added instead, carrying the character from
				// scr[2] when present. With a match, command 15 sets flag 4 on it and command 22
				// removes it from pubObjects_.
				if (targetX == null)
				{
					DataPack charaPack = null;
					if (2 < scr.Length) {
						charaPack = new DataPack(characters_[scr[2]]);
					}
					AddRoomObjectEmphasis(0, scr[1], charaPack);
				}
				else
				{
					if (scr[0] == 15) {
						targetX.FlagOn(4);
					} else {
						pubObjects_.RemoveElement(targetX);
					}
				}
				break;
			}
			case 16:	// 昇進
				// The rank form captures the rank before RankUp runs, so rank 3 with scr[1] of 2
				// shows 3 then 5.
				int ranks = 1;
				if (1 < scr.Length) {
					ranks = scr[1];
				}
				f = new SubForm(59);
				((SubForm)f).value1_= (int)save_.ints[24];
				((SubForm)f).value2_= (int)save_.ints[24]+ranks;
				Push(f);
				RankUp(ranks);
				break;
			case 17:	// 滑走路修理完了
			{
				save_.ints[25] = (SecureInt)GetStaminaMax();
				save_.lngs[3] = (SecureLong)GetTimeMillis();
				// スクリプト２が１でない場合はエフェクトを抑止する。
				if (scr.Length == 1 || scr[1] == 1) {
					ExecEvent(RESCOM_MAGA_GAUGE);
				}
				break;
			}
			case 18:	// エリア解放
				// Only an area in state 0 is opened, so repeating the command shows no second
				// form.
				if (areaData_[scr[1]].state_ == 0) {
					areaData_[scr[1]].Find(popup);
					f = new SubForm(60);
					((SubForm)f).area_ = areaData_[scr[1]];
					Push(f);
				}
				break;
			case 19:	// ステージ解放
				// Only a stage in state 0 changes to state 1; the popup notice also depends on
				// popup.
				if (stageData_[scr[1]].state_ == 0) {
					stageData_[scr[1]].ChangeState(1);
					if (popup) {
						AddPopupMessage(0, form.MyFormBase.LT("探検先『<co=60,100,200><0></co>』が追加", stageData_[scr[1]].name_));
					}
				}
				break;
			case 20:	// ショップアイテム取り揃え
			{
				// scr[1] packs category*1000 + index, e.g. 1023 is parts 23; category 0 is an
				// item, 1 parts, 2 an airplane, and any other category adds nothing. Price
				// defaults to 1.
				int category = scr[1] / 1000;
				int no = scr[1] % 1000;
				int price = 1;
				if (2 < scr.Length) {
					price = scr[2];
				}
				if (category == 0) {
					Item itemX = new Item(itemData_[no]);
					itemX.SetRandomQuality(0);
					AddShopGoods(new DataPack(itemX), price);
				} else if (category == 1) {
					Parts partsX = new Parts();
					partsX.Init(partsData_[no]);
					partsX.SetRandomAttribute();
					// scr[3] overrides the random attribute; quality is randomised afterwards.
					if (3 < scr.Length) {
						partsX.attribute_ = scr[3];
					}
					partsX.SetRandomQuality();
					
					AddShopGoods(new DataPack(partsX), price);
				} else if (category == 2) {
					AddShopGoods(new DataPack(airplaneData_[no]), price);
				}
				break;
			}
			case 21:	// ショップアイテムを売り出す
			{
				int category = scr[1] / 1000;
				int no = scr[1] % 1000;
				// Same category*1000 + index encoding as command 20; each kind goes on sale only
				// while in state 0, and parts and airplanes also push an announcement form.
				if (category == 0 && itemData_[no].state_ == 0) {
					itemData_[no].Find(popup);
					itemData_[no].StartShopSale(popup);
				} else if (category == 1 && partsData_[no].state_ == 0) {
					partsData_[no].Find(popup);
					partsData_[no].StartShopSale(popup);
					f = new SubForm(SubForm.TYPE_NEW_PARTS);
					((SubForm)f).data_ = new DataPack(partsData_[no]);
					Push(f);
				} else if (category == 2 && airplaneData_[no].state_ == 0) {
					airplaneData_[no].Find(popup);
					airplaneData_[no].StartShopSale(popup);
					f = new SubForm(SubForm.TYPE_NEW_AIRPLANE);
					((SubForm)f).data_ = new DataPack(airplaneData_[no]);
					Push(f);
				}
				break;
			}
			case 23:	// 格納庫拡張
				FloorData floorData = floorData_[scr[1]];
				// Example {23, 4, 3, 1}: the floor is built, floorCount drops to 2, and a unique
				// floor gains 2 in haveNum_.
				int floorCount = 1;
				if (2 < scr.Length) {
					floorCount = scr[2];
				}
				// Builds the floor straight away when the floor is flagged 8 and still
				// undiscovered, or when scr[3] is 1. One of the floorCount copies is used by that build;
				// in the other case only a form is shown.
				if ((floorData.Check(8) && floorData.state_ == 0) || (3 < scr.Length && scr[3] == 1)) {
					hangar_.ExpandFloor();
					hangar_.BuildFloor(scr[1], null, true, 0);
					floorCount--;
				} else {
					f = null;
					// The form type is chosen from the state before the Find call below changes
					// it.
					if (floorData.state_ == 0) {
						f = new SubForm(SAVEI_GET_USETOOL);
					} else {
						f = new SubForm(117);
					}
					((SubForm)f).floorData_ = floorData;
				}
				if (floorData.state_ == 0) {
					floorData.Find(popup);
				}
				if (floorData.IsUnique()) {
					floorData.haveNum_ += floorCount;
				}
				if (f != null) {
					Push(f);
				}
				break;
			case 24:
			{
				// dialogId comes from scr[2], with absence or -1 meaning 8001. Placeholder strings
				// therefore start at index 3.
				int dialogId= -1;
				if (2 < scr.Length) {
					dialogId= scr[2];
				}
				if (dialogId == -1) {
					dialogId= 8001;
				}
				if (3 < scr.Length) {
					string buff = "";
					for (int j = 3; j < scr.Length; j++) {
						if (j != 3) {
							buff += "\t";
						}
						
						string str = data.EventData.stringTable_[scr[j]];
						buff       += StringUtil.Replace(str, args);
					}
					args = buff;
				}
				// Same talk layout as command 3, but only the first text after the four skipped
				// fields becomes the yes/no dialog.
				string[] params2 = StringUtil.Split(StringUtil.Replace(talks_[scr[1]], args), "\t");
				string[] paramTexts  = new string[params2.Length-4];
				java.lang.JSystem.Arraycopy(params2, 4, paramTexts, 0, params2.Length-4);
				
				SubForm fx = SubForm.MakeDialog(paramTexts[0], "はい\tいいえ");
				fx.dialogId_ = dialogId;
				FormBase cur = FormManager.GetInstance().GetForm(0);
				// For a top form with id 2, 3 or 4 the dialog is also stored in its dialog_ field,
				// besides being pushed.
				if (cur.GetId() == 4 || cur.GetId() == 3 || cur.GetId() == 2 ) {
					((MyFormBase)cur).dialog_ = fx;
				}
				f = fx;
				Push(f);
				break;
			}
			case 25:
				// Switches a battle form (id 4) or field form (id 3) to result 2; other forms are
				// left alone.
				FormBase formx = FormManager.GetInstance().GetForm(0);
				if (formx.GetId() == 4) {
					((BattleForm)formx).ChangeResult(2);
				} else if (formx.GetId() == 3) {
					((FieldForm)formx).ChangeResult(2);
				}
				break;
			case 26:	// 技術レベルアップ
				TechnologyData technology = technologyData_[scr[1]];
				technology.level_++;
				f = new SubForm(RESCOM_FACILITY_BG);
				((SubForm)f).technology_ = technology;
				Push(f);
				
				// ギルド評価
				StartUpdateGuildRankOrTechnology();
				break;
			case 28:	// 体力全快
				// Adds exactly the missing amount, so stamina ends at its maximum.
				AddStamina(GetStaminaMax() - (int)save_.ints[25]);
				break;
			case 29:	// スタミナ全快
				for (int i = 0; i < characters_.Length; i++) {
					Character chara = characters_[i];
					if (chara == null) {
						continue;
					}
					chara.energy_ = chara.GetEnergyMax();
				}
				break;
			case 30:	// ポイント記録
				AddPoint(scr[1]);
				break;
			case 31:	// メダル付与
				int medalType = 4;
				if (2 < scr.Length) {
					medalType = scr[2];
				}
				AddMedal(scr[1], medalType, new int[0]);
				break;
			case 32:	// 隠しアイテム取得
			{
				item = itemData_[scr[1]];
				// Runs event 315 with the item name as args and its id as argi[0].
				ExecEvent(315, item.name_, new int[]{item.id_});
				break;
			}
			case 33:	// 訓練メニュー登場
				TrainingData training = trainingData_[scr[1]];
				training.Find();
				f = new SubForm(124);
				((SubForm)f).training_ = training;
				Push(f);
				break;
				
			// 入手
			case 34:	// パーツ入手
			case 38:	// 強化パーツ入手
			case 43:	// 傷物パーツ入手
				DataPack packY = UnpackElements(scr[1]);
				// Packed types 2 and 5 are airplanes: acquired, registered, added through
				// AddAirplane and shown in form 22. Other types get a form chosen by the command
				// number.
				if (packY.type_ == 2 /* airplane */ || packY.type_ == 5 /* airplane */) {
					Airplane plane = packY.GetPlane();
					plane.GetData().SetAcquire();
					plane.Regist();
					AddAirplane(plane);
					f = new SubForm(22);
					((SubForm)f).airplane_ = plane;
					Push(f);
				} else {
					SubForm o = null;
					
					if (scr[0] == 34) {
						o = new SubForm(126);
					} else if (scr[0] == 43) {
						o = new SubForm(RESCOM_NUM_DURABILITY1);
					} else if (scr[0] == 38) {
						o = new SubForm(RESCOM_NUM_HANGAR_B);
					}
					// data_ comes from a second UnpackElements call, and SetOption with scr[2]
					// applies to that pack; the speaker comes from GetScriptChara using the
					// original row.
					o.data_ = UnpackElements(scr[1]);
					if (2 < scr.Length) {
						o.data_.SetOption(scr[2]);
					}
					o.chara_ = GetScriptChara(origScr, script);
					f = o;
					Push(f);
				}
				break;
			case 35:	// ハンガーポスター入手
				DecorationData decoration = decorationData_[scr[1]];
				if (decoration.state_ == 0) {
					decoration.ChangeState(1);
				}
				// acquireOk_ is set in both branches; scr[2] of 0 only suppresses form 130.
				if (2 < scr.Length && scr[2] == 0) {
					decoration.acquireOk_ = true;
				} else {
					decoration.acquireOk_ = true;
					f = new SubForm(130);
					((SubForm)f).decoration_ = decoration;
					Push(f);
				}
				break;
			case 36:	// 給与配布
				SubForm o2 = new SubForm(129);
				f = o2;
				Push(f);
				break;
			case 37:	// 来客登場
				SetGuestChara(scr[1], true);
				if (2 < scr.Length && scr[2] == 1) {
					f = new SubForm(RESCOM_NUM_HANGAR_R);
					((SubForm)f).chara_ = characters_[scr[1]];
					Push(f);
				}
				break;
			case 39:	// 常駐会話追加
				residentTalkData_[scr[1]].Find();
				break;
			case 44:	// チュートリアル有効化
				// With scr[2] equal to 1, the guide is not set again when touchGuide_[scr[1]][1]
				// is already nonzero.
				if (2 < scr.Length && scr[2] == 1) {
					if (touchGuide_[scr[1]][1] != 0) {
						break;
					}
				}
				SetTouchGuide(scr[1]);
				break;
			case 40:
			{
				// The caller code picks the talk: for a character script (band 10000) the
				// character's exec talk is used, the speaker defaulting to that character when
				// execTalkChara_ is -1; e.g. delayId 10007 gives id 7 and dm 10000. Placeholder
				// strings start at index 1. If no talk is found, nothing is pushed and only a log
				// line may be written.
				int delayId = GetDelayId(script);
				int id      = delayId % 1000;
				int dm      = delayId / 10000 * 10000;
				int unq     = (delayId % 10000) / 1000;
				int param   = 1;
				string keyword = null;
				string[] execTalkText = null;
				int execTalkChara = -1;
				if (dm == 10000) {
					execTalkChara = characters_[id].execTalkChara_;
					execTalkText  = characters_[id].execTalkText_;
					
					if (execTalkChara == -1) {
						execTalkChara = id;
					}
				}
				if (scr.Length > param) {
					string buff = "";
					for (int j = param; j < scr.Length; j++) {
						if (j != param) {
							buff += "\t";
						}
						
						string str = data.EventData.stringTable_[scr[j]];
						buff       += StringUtil.Replace(str, args);
					}
					args = buff;
				}
				if (keyword != null) {
					f = SubForm.MakeTalkForm(keyword, args);
				} else if (execTalkText != null) {
					f = SubForm.MakeTalkForm(execTalkChara, execTalkText, args);
				} else if (Config.PRINT) {
					Log.Info("特殊会話の実行に失敗:" + delayId + " が見つからない", null);
				}
				if (f != null) {
					Push(f);
				}
				break;
			}
			case 41:	// キーワード会話
			{
				// scr[1] is the speaker id and scr[2] a string table index whose substituted text
				// is passed as the talk key.
				string param = StringUtil.Replace(EventData.stringTable_[scr[2]], args);
				f = SubForm.MakeTalkForm(scr[1], param, null);
				if (f != null) {
					Push(f);
				}
				break;
			}
			case 42:	// 緊急任務
				// scr[1] of 0 uses the first airplane data with rare_ 1, and 2 uses the airplane
				// indexed by save_.ints[31]; both are registered, added and shown on a RunwayForm.
				// 3 pushes form 84; other values do nothing.
				if (scr[1] == 0) {
					Airplane plane = new Airplane();
					for (int i = 0; i < airplaneData_.Length; i++) {
						AirplaneData data2 = airplaneData_[i];
						if (data2 == null || data2.rare_ != 1) {
							continue;
						}
						plane.Init(airplaneData_[i]);
						break;
					}
					plane.Regist();
					AddAirplane(plane);
					f = new RunwayForm(0);
					((RunwayForm)f).airplane_ = plane;
					Push(f);
				} else if (scr[1] == 2) {
					Airplane plane = new Airplane();
					plane.Init(airplaneData_[(int)save_.ints[31]]);	// 機密機
					plane.Regist();
					AddAirplane(plane);
					plane.GetData().SetAcquire();
					f = new RunwayForm(0);
					((RunwayForm)f).airplane_ = plane;
					Push(f);
				} else if (scr[1] == 3) {
					f = new SubForm(84);
					Push(f);
				}
				break;
			}
			return f;
		}
		
		/// <summary>
		/// Finds the character speaking at row scr of script, falling back to the character in
		/// save_.ints[6].
		/// </summary>
		public Character GetScriptChara(int[] scr, int[][] script)
		{
			Character chara = null;
			int delayId = GetDelayId(script);
			if (delayId != -1) {
				int id        = delayId % 1000;
				int master_id = delayId / 10000 * 10000;
				if (master_id == 0) {
					// For event scripts (band 0), rows are scanned from the start up to and
					// including scr, matched by reference. Each talk row (command 2) takes the
					// speaker from the first tab field of its talk entry, with -1 meaning
					// save_.ints[6], so the last talk before scr wins.
					for (int i = 0; i < script.Length; i++) {
						if (script[i][0] == 2) {
							string[] chrStr = StringUtil.Split(talks_[script[i][1]], "\t");		// 会話
							int chrId = java.lang.JInteger.ParseInt(chrStr[0]);	// 会話番号
							if (chrId == -1) {
								chrId = (int)save_.ints[6];
							}
							if (chrId != -1) {
								chara = characters_[chrId];
							}
						}
						if (script[i] == scr) {
							break;
						}
					}
				}
				// Quest-find scripts (code 50000 to 50999) also accept command 41 rows, whose
				// second element holds the speaker id directly.
				if (master_id == 50000) {
					for (int i = 0; i < script.Length; i++) {
						if (script[i][0] == 2) {
							string[] chrStr = StringUtil.Split(talks_[script[i][1]], "\t");		// 会話
							int chrId = java.lang.JInteger.ParseInt(chrStr[0]);	// 会話番号
							if (chrId == -1) {
								chrId = (int)save_.ints[6];
							}
							if (chrId != -1) {
								chara = characters_[chrId];
							}
						}
						if (script[i][0] == 41) {
							int chrId = script[i][1];
							if (chrId == -1) {
								chrId = (int)save_.ints[6];
							}
							if (chrId != -1) {
								chara = characters_[chrId];
							}
						}
						if (script[i] == scr) {
							break;
						}
					}
				}
				// Character scripts resolve to the owning character itself.
				if (master_id == 10000) {
					chara = characters_[id];
				}
			}
			// When nothing matched or the caller is unknown, save_.ints[6] is used unless it is
			// -1, in which case null is returned.
			if (chara == null && (int)save_.ints[6] != -1) {
				chara = characters_[(int)save_.ints[6]];
			}
			
			return chara;
		}
		
		/// <summary>
		/// Every row must pass; a null or empty list passes, and checking stops at the first
		/// failing row.
		/// </summary>
		public bool CheckTermScript(int[][] terms)
		{
			bool f = true;
			if (terms == null) {
				return true;
			}
			for (int i = 0; i < terms.Length; i++) {
				f = CheckTermScript(terms[i]);
				if (!f) {
					break;
				}
			}
			return f;
		}
		/// <summary>
		/// Row layout: t[0] of 1 inverts the result, t[1] selects the condition and parameters
		/// start at t[2]. A condition either sets f directly or loads val, which is then checked
		/// against a range.
		/// </summary>
		public bool CheckTermScript(int[] terms)
		{
			long val = 0;
			val = 0;
			bool nextParam = false;
			int[] t = terms;
			
			int id = t[1];
			int idx = 2;
			bool f = true;
			switch (id)
			{
			// Condition 0 fails by itself, so the inverted row {1, 0} passes.
			case 0:	// ANY
				f = false;
				break;
			case 1:	// 起動回数
				val = (long)save_.lngs[1];
				break;
			case 2:	// 会話済みか
				f = CheckAlreadyEvent(t[idx++]);
				break;
			case 3:	// 年
				val = (int)save_.ints[0]+1;
				break;
			case 4:	// 月
				val = (int)save_.ints[1]+1;
				break;
			case 5:	// 日
				val = (int)save_.ints[2]+1;
				break;
			case 6:	// 何時
				val = GetHour();
				break;
			case 7:	// フラグ
				// Same two-part flag encoding as script commands 8 and 9.
				long flag = t[idx++];
				if (idx < t.Length) {
					flag |= ((long)t[idx++] << 31);
				}
				f = Check(flag);
				break;
			case 8:	// キャラ
				f = characters_[t[idx++]].state_ == 1;
				break;
			case 9:	// 時間
				// idx1 packs a moment as year*10000000 + month*100000 + day*10000 + hour*100 +
				// minute. The current moment is packed with the same weights, leaving out each
				// part that is zero in idx1, and the test passes when idx1 <= that value; e.g.
				// idx1 1200 becomes a check that the current hour times 100 is at least 1200, i.e.
				// hour 12 or later.
				int idx1 = t[idx++];
				int year = idx1 / 10000000;
				int mon  =(idx1 % 10000000) / 100000;
				int day  =(idx1 %   100000) /  10000;
				int hour =(idx1 %    10000) /    100;
				int min  =(idx1 %      100) /      1;
				
				int idx2 = 0;
				int hour2 = (int)save_.ints[3] / TIME_HOUR;
				int min2  =((int)save_.ints[3] % TIME_HOUR) / 60;
				if (min != 0) {
					idx2 += (min2);
				}
				if (hour != 0) {
					idx2 += (hour2 * 100);
				}
				if (day  != 0) {
					idx2 += ((int)save_.ints[2]+1) * 10000;
				}
				if (mon  != 0) {
					idx2 += ((int)save_.ints[1]+1) * 100000;
				}
				if (year != 0) {
					idx2 += ((int)save_.ints[0]+1) * 10000000;
				}
				
				f = idx1 <= idx2;
				break;
			case 10:	// 階級
				val = (int)save_.ints[24];
				break;
			case 11:	// 受諾済みクエスト
				f = questData_[t[idx++]].state_ == 3;
				break;
			case 12:	// 解放済みエリア
				f = areaData_[t[idx++]].state_ == 2;
				break;
			case 13:	// 解放済みステージ
				f = stageData_[t[idx++]].state_ == 2;
				break;
			case 16:	// 所持ｱｲﾃﾑ数
				val = itemData_[t[idx++]].GetStock();
				
				// 所持数のない単体指定の場合
				if (idx >= t.Length) {
					f = val >= 1;
				}
				break;
			case 17:	// 技術ﾚﾍﾞﾙ
				val = technologyData_[t[idx++]].level_;
				break;
			case 18:	// 格納庫ﾌﾛｱ数
				val = hangar_.GetFloorNum(t[idx++], true);
				nextParam = true;
				break;
			case 19:	// 滑走路耐久度
				val = (int)save_.ints[84];
				break;
			case 14:	// 未解放エリア
				// Passes when the area's state is anything but 0; the next case does the same for
				// stages.
				f = !(areaData_[t[idx++]].state_ == 0);
				break;
			case 15:	// 未解放ステージ
				f = !(stageData_[t[idx++]].state_ == 0);
				break;
			case 20:	// ﾎﾟｽﾀｰ
				val = decorationData_[t[idx++]].acquireRank_;
				break;
			case 21:	// 取得ﾊﾟｰﾂ数
				val = (int)save_.ints[93];
				break;
			case 22:	// 撃墜数
				val = (int)save_.ints[57];
				break;
			case 23:
				break;
			}
			
			// パラメータあり
			if (f && idx < t.Length) {
				f = (t[idx] <= val && (t.Length <= idx+1 || !(val > t[idx+1])));
			}
			
			// Inversion applies after the range check, so it negates the whole condition.
			if (t[0] == 1) {
				f = !f;
			}
			
			if (!f) {
				return false;
			}
			return true;
		}
		
		// 呼び出し元を取得(比較式に展開した際に整数に変換できないため)
		public int GetDelayId(int[][] script)
		{
			// Codes are a band base plus the record index; the search order is events, characters,
			// items, jobs, map events and quests, the first match wins, and -1 means no match.
			// Matching is by array reference, so only the exact array stored on a record is
			// recognised.
			for (int i = 0; i < eventData_.Length; i++) {
				if (eventData_[i] != null && script == eventData_[i].execsScript_) {
					return 0 + i;
				}
			}
			for (int i = 0; i < characters_.Length; i++) {
				if (characters_[i] != null && script == characters_[i].execsScript_) {
					return 10000 + i;
				}
			}
			for (int i = 0; i < itemData_.Length; i++) {
				if (itemData_[i] != null && script == itemData_[i].findsScript_) {
					return 20000 + i;
				}
				if (itemData_[i] != null && script == itemData_[i].getScript_) {
					return 21000 + i;
				}
				if (itemData_[i] != null && script == itemData_[i].execsScript_) {
					return 22000 + i;
				}
			}
			for (int i = 0; i < jobData_.Length; i++) {
				if (jobData_[i] != null && script == jobData_[i].findsScript_) {
					return 30000 + i;
				}
			}
			for (int i = 0; i < mapEventData_.Length; i++) {
				if (mapEventData_[i] != null && script == mapEventData_[i].execsScript_) {
					return 40000 + i;
				}
				if (mapEventData_[i] != null && script == mapEventData_[i].successScript_) {
					return 41000 + i;
				}
				if (mapEventData_[i] != null && script == mapEventData_[i].failureScript_) {
					return 42000 + i;
				}
				if (mapEventData_[i] != null && script == mapEventData_[i].battleScript_) {
					return 43000 + i;
				}
				if (mapEventData_[i] != null && script == mapEventData_[i].winScript_) {
					return 44000 + i;
				}
				if (mapEventData_[i] != null && script == mapEventData_[i].loseScript_) {
					return 45000 + i;
				}
			}
			for (int i = 0; i < questData_.Length; i++) {
				if (questData_[i] != null && script == questData_[i].findsScript_) {
					return 50000 + i;
				}
				if (questData_[i] != null && script == questData_[i].execsScript_) {
					return 51000 + i;
				}
				if (questData_[i] != null && script == questData_[i].successScript_) {
					return 52000 + i;
				}
				if (questData_[i] != null && script == questData_[i].failureScript_) {
					return 53000 + i;
				}
				if (questData_[i] != null && script == questData_[i].bossScript_) {
					return 54000 + i;
				}
				if (questData_[i] != null && script == questData_[i].bossWinScript_) {
					return 55000 + i;
				}
				if (questData_[i] != null && script == questData_[i].bossLoseScript_) {
					return 56000 + i;
				}
				if (questData_[i] != null && script == questData_[i].goalScript_) {
					return 57000 + i;
				}
			}
			return -1;
		}
		
		// 呼び出し元取得から呼び出し元を再構築
		public int[][] GetDelayScript(int delayId)
		{
			// unq is the thousands digit within the band and idx the last three digits, e.g. 52003
			// gives unq 2, idx 3 and questData_[3].successScript_.
			int unq     = (delayId % 10000) / 1000;
			int idx     = delayId % 1000;
			if (delayId < 10000) {
				idx = delayId % 1000;
				return eventData_[idx].execsScript_;
			}
			if (delayId < 20000 && unq == 0) {
				return characters_[idx].execsScript_;
			}
			if (delayId < 30000) {
				if (unq == 0) {
					return itemData_[idx].findsScript_;
				} else if (unq == 1) {
					return itemData_[idx].getScript_;
				} else if (unq == 2) {
					return itemData_[idx].execsScript_;
				}
			}
			if (delayId < 40000 && unq == 0) {
				return jobData_[idx].findsScript_;
			}
			if (delayId < 50000) {
				if (unq == 0) {
					return mapEventData_[idx].execsScript_;
				} else if (unq == 1) {
					return mapEventData_[idx].successScript_;
				} else if (unq == 2) {
					return mapEventData_[idx].failureScript_;
				} else if (unq == 3) {
					return mapEventData_[idx].battleScript_;
				} else if (unq == 4) {
					return mapEventData_[idx].winScript_;
				} else if (unq == 5) {
					return mapEventData_[idx].loseScript_;
				}
			}
			if (delayId < 60000) {
				if (unq == 0) {
					return questData_[idx].findsScript_;
				} else if (unq == 1) {
					return questData_[idx].execsScript_;
				} else if (unq == 2) {
					return questData_[idx].successScript_;
				} else if (unq == 3) {
					return questData_[idx].failureScript_;
				} else if (unq == 4) {
					return questData_[idx].bossScript_;
				} else if (unq == 5) {
					return questData_[idx].bossWinScript_;
				} else if (unq == 6) {
					return questData_[idx].bossLoseScript_;
				} else if (unq == 7) {
					return questData_[idx].goalScript_;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Places the form above the current form and returns the FormManager's result.
		/// </summary>
		public bool Push(FormBase form)
		{
			FormManager manager = FormManager.GetInstance();
			return manager.Push(manager.GetCurrentForm(), form);
		}
		
		/// <summary>
		/// Each effect is int[5] {type, x, y, frame, value} with frame starting at 0. Type 0 shows
		/// money, 1 points, 2 a flash with the viewport id in value, and 3 fireworks with no value.
		/// </summary>
		public void AddEffectSurplus(int x, int y, int value)
		{
			effect_.AddElement(new int[]{0, x, y, 0, value});
		}
		
		public void AddEffectPoint(int x, int y, int value)
		{
			effect_.AddElement(new int[]{1, x, y, 0, value});
		}
		
		public void AddEffectLightning(Viewport view)
		{
			effect_.AddElement(new int[]{2, 0, 0, 0, view.id_});
		}
		
		public void AddEffectFireworks(int x, int y)
		{
			effect_.AddElement(new int[]{3, x, y, 0, 0});
		}
		
		public void DrawEffect(Graphics g, int camX, int camY)
		{
			for (int i = 0; i < effect_.Size(); i++) {
				int[] p = (int[])effect_.ElementAt(i);
				int type= p[0];
				if (type == 0) {
					int x = p[1] - camX;
					// Types 0 and 1 are drawn relative to the camera and shifted vertically by an
					// eased value of the frame, so they move as they age. The sprite next to the
					// money uses (frame/3)%4, advancing every three updates; frame 7 gives 2.
					int y = p[2] - Graph.Easing(2, 10, 4, p[3], 100)-2 - camY;
					int m = DrawMoney(g, x, y, p[4], 2);
					resCom_.DrawSeb(g, m-8, y-1, 24, (p[3]/3)%4);
				} else if (type == 1) {
					int x = p[1] - camX;
					int y = p[2] - Graph.Easing(2, 10, 4, p[3], 100)-2 - camY;
					int n = p[4];
					resCom_.DrawSebAnchor(g, x-2, y+1, 106, 0, 4);
					DrawNumImage(g, 38, (long)n, x+4, y+1, 0, 0);
				} else if (type == 2) {
					// A flash whose viewport no longer exists is skipped but kept until it
					// expires. Its white fill uses a render mode parameter eased from the frame.
					Viewport view = GetViewport(p[4]);
					if (view == null) {
						continue;
					}
					int left = Graph.Easing(255, 0, 5, p[3], -80);
					int[] r  = view.GetViewRect();
					g.SetRenderMode(1, left, 255);
					g.SetColor(255, 255, 255);
					g.FillRect(r[0], r[1], r[2], r[3]);
					g.SetRenderMode();
				}
				else if (type == 3)
				{
					int x = p[1] - camX;
					int y = p[2] - camY;
					// Fireworks draw only while the frame is below the animation's frame count;
					// after that nothing shows until removal.
					if (p[3] < resCom_.seb[RESCOM_ITEM_USE_SUCCESS].GetMaxFrame())
					{
						resCom_.DrawSeb(g, x, y, RESCOM_ITEM_USE_SUCCESS, p[3]);
					}
				}
			}
		}
		
		public void UpdateEffect()
		{
			// Iterates backwards so RemoveElementAt does not skip the following element. A flash
			// is removed on the update that takes its frame to 6, and other effects on the update
			// that takes it to 21.
			for (int i = effect_.Size()-1; 0 <= i; i--) {
				int[] p = (int[])effect_.ElementAt(i);
				int type= p[0];
				p[3] ++;
				if (type == 2) {
					if (p[3] > 5) {
						effect_.RemoveElementAt(i);
					}
					continue;
				}
				if (p[3] > 20) {
					effect_.RemoveElementAt(i);
				}
			}
		}
	}
}
