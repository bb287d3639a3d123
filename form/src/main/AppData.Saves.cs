using System;
using bririlin.unity.io;
using bririlin.unity.system;
using bririlin.unity.ui;
using bririlin.unity.util;
using data;
using game;
using game.room;
using java.io;
using java.lang;
using java.util;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		/// <summary>Record of store 0 that holds the system save; a slot's game is record 1 + slot.</summary>
		public const int RECORD_SYSTEM = 0;
		/// <summary>Save int of the medals the player holds.</summary>
		public const int SAVEI_MEDAL = 30;
		/// <summary>System save int and long of the slot saved last, the one to continue, and when.</summary>
		public const int SYSI_TAKE_SLOT = 5;
		public const int SYSL_TAKE_TIME = 1;

		// Sizes of the records: every index the code reads fits (bins 60-99 hold the data tables' blocks).
		private const int SAVE_INT_NUM = 256;
		private const int SAVE_LNG_NUM = 32;
		private const int SAVE_STR_NUM = 4;
		private const int SAVE_BIN_NUM = 100;
		private const int SYS_INT_NUM = 128;
		private const int SYS_LNG_NUM = 8;
		private const int SYS_STR_NUM = 16;

		/// <summary>Pilots and planes of a sortie, and of the battle team the save writes; the battle team has a slot more, the helper's.</summary>
		private const int SORTIE_MAX = 3;
		private const int TOUCH_GUIDE_NUM = 32;
		private const int PUPIL_LOGIN_INFO_NUM = 5;
		/// <summary>Values of a play point row: {count, point}.</summary>
		private const int PLAYPOINT_DETAIL_NUM = 2;
		/// <summary>Values of a mercenary or helper log entry: {team, number, character, date}.</summary>
		private const int LOG_ENTRY_NUM = 4;
		/// <summary>recordReports_[this or last month][kind][count, value]; the save writes no lengths.</summary>
		private static readonly int[] RECORD_REPORT_SIZE = { 2, 8, 2 };
		/// <summary>The rooms of a new game's hangar: one for planes, a heavy lab, a research lab, a slot to build on and one to expand.</summary>
		private static readonly int[] NEWGAME_FLOORS = { 1, 2, 3, 0, -1 };
		/// <summary>The residents, characters 0 on, that a new game starts with.</summary>
		private const string RESIDENT_FILE = "character.tsv";

		/// <summary>
		/// A new game: the save from the defaults of Data/defsave (ints, longs and strings of the
		/// save, the first planes and stock), empty lists, and a system save when none was read.
		/// The leader is added by the leader creation dialog.
		/// </summary>
		public void NewGame()
		{
			if (sysSave_ == null)
			{
				sysSave_ = new SaveData(SYS_INT_NUM, SYS_LNG_NUM, SYS_STR_NUM, 0, 0);
				// A new system save has the music and the effects at their top volume.
				sysSave_.ints[form.SubForm.CONFIG_SYSI] = form.SubForm.CONFIG_VALUE_NAMES[0].Length - 1;
				sysSave_.ints[form.SubForm.CONFIG_SYSI + 1] = form.SubForm.CONFIG_VALUE_NAMES[1].Length - 1;
			}
			save_ = new SaveData(SAVE_INT_NUM, SAVE_LNG_NUM, SAVE_STR_NUM, SAVE_BIN_NUM, 1);
			InitGameState();
			// The residents come first; the leader, added later, gets the next index.
			characters_ = LoadTable<Character>(RESIDENT_FILE);
			foreach (Character chara in characters_)
			{
				chara.NewGame();
			}
			eventNum_ = new int[eventData_.Length];
			hangar_ = new Hangar();
			hangar_.floors_ = new HangarFloor[][] { new HangarFloor[NEWGAME_FLOORS.Length] };
			for (int i = 0; i < NEWGAME_FLOORS.Length; i++)
			{
				hangar_.floors_[0][i] = new HangarFloor(NEWGAME_FLOORS[i]);
			}
			foreach (string[] cols in LoadDefSave())
			{
				int index = int.Parse(cols[1]);
				switch (cols[0])
				{
					case "lngs":
						save_.lngs[index] = long.Parse(cols[2]);
						break;
					case "strs":
						save_.strs[index] = cols[2];
						break;
					case "plane":
						Airplane plane = new Airplane(airplaneData_[index]);
						plane.SetColor(int.Parse(cols[2]));
						plane.id_ = airplanes_.Size();
						plane.modelId_ = index;
						airplaneData_[index].SetAcquire();
						AddAirplane(plane);
						sortiePlanes_[plane.id_] = plane;
						break;
					case "item":
						itemData_[index].AddStock(int.Parse(cols[2]));
						break;
					case "parts":
						for (int n = 0; n < int.Parse(cols[2]); n++)
						{
							parts_.AddElement(new Parts(partsData_[index]));
						}
						break;
				}
			}
			// A room for planes holds one plane: the first one.
			hangar_.floors_[0][0].planes_ = new Airplane[] { sortiePlanes_[0] };
			for (int i = 0; i < defSaveI_.Length; i++)
			{
				save_.ints[i] = defSaveI_[i];
			}
			long now = GetTimeMillis();
			save_.lngs[13] = now;
			save_.lngs[14] = now;
			// A new game's first day is its login day.
			save_.lngs[AppDefine.LS_LOGIN_DAY] = GetLoginDay();
		}

		/// <summary>The residents' talks, which the save does not keep, from their records.</summary>
		private void LoadResidentTalks()
		{
			Character[] residents = LoadTable<Character>(RESIDENT_FILE);
			for (int i = 0; i < residents.Length && i < characters_.Length; i++)
			{
				if (characters_[i] != null)
				{
					characters_[i].talk_ = residents[i].talk_;
				}
			}
		}

		/// <summary>The rows {kind, index, value} of Data/defsave; its ints go to defSaveI_, which a save reads too.</summary>
		private System.Collections.Generic.List<string[]> LoadDefSave()
		{
			System.Collections.Generic.List<string[]> rows = new System.Collections.Generic.List<string[]>();
			defSaveI_ = new int[SAVE_INT_NUM];
			string text = ((UnityEngine.TextAsset)UnityEngine.Resources.Load("Data/defsave")).text;
			foreach (string line in text.Split('\n'))
			{
				string[] cols = line.TrimEnd('\r').Split('\t');
				if (cols.Length < 3 || cols[0].StartsWith("#"))
				{
					continue;
				}
				if (cols[0] == "ints")
				{
					defSaveI_[int.Parse(cols[1])] = int.Parse(cols[2]);
				}
				rows.Add(cols);
			}
			return rows;
		}

		/// <summary>The lists and arrays of a game, empty, in the sizes the save reads them back.</summary>
		private void InitGameState()
		{
			battleTeam_ = new Character[SORTIE_MAX + 1];
			sortiePilots_ = new Character[SORTIE_MAX];
			sortiePlanes_ = new Airplane[SORTIE_MAX];
			itemTable_ = new Item[itemData_.Length][];
			// One entry per item id, at the id's index (null where no item has the id).
			items_ = new Item[itemData_.Length];
			for (int i = 0; i < itemData_.Length; i++)
			{
				if (itemData_[i] == null)
				{
					continue;
				}
				itemTable_[i] = new Item[Parts.QUALITY_RANK_MAX];
				for (int q = 0; q < Parts.QUALITY_RANK_MAX; q++)
				{
					itemTable_[i][q] = new Item(itemData_[i]);
					itemTable_[i][q].SetQuality(q);
				}
				items_[i] = itemTable_[i][0];
			}
			airplanes_ = new Vector();
			salvageAirplanes_ = new Vector();
			parts_ = new Vector();
			members_ = new Vector();
			pupilList_ = new Vector();
			questList_ = new Vector();
			cards_ = new Vector();
			delayEvents_ = new Vector();
			shopGoods_ = new Vector();
			overflowGoods_ = new Vector();
			backnumber_ = new Vector();
			mercenaryLog_ = new Vector();
			helperLog_ = new Vector();
			pupilLoginItems_ = new Vector();
			popupScriptBuffer_ = new Vector();
			roomObjectEmphasis_ = new Vector();
			strTable_ = new Vector();
			lotteryGiftBuffer_.Clear();
			recordReports_ = JTool.MakeArray<long[][][]>(RECORD_REPORT_SIZE);
			recruitRun_ = false;
			fukidashiHideFrame_ = new int[FUKIDASHI_YOUKOSO + 1];
			researchAirplaneBonus_ = new int[0];
			researchPartsBonus_ = new int[0];
			pupilLoginInfo_ = new int[PUPIL_LOGIN_INFO_NUM];
			lastPlayPoint_ = 0;
			lastPlayPointDetails_ = JTool.MakeArray<long[][]>(PLAYPOINTTEXTS.Length, PLAYPOINT_DETAIL_NUM);
			playPointDecoId_ = -1;
			playPointDecoRank_ = 0;
			playPointClearArea_ = -1;
			playPointClearStage_ = -1;
			playPointHighScore_ = 0;
			advInventoryRecord_ = new int[0];
			touchGuide_ = JTool.MakeArray<int[][]>(TOUCH_GUIDE_NUM, 2);
			checkScriptWait_ = 0;
			checkScriptIndex_ = new int[0];
			challengePilots_ = null;
			challengePlanes_ = null;
			challengeItems_ = null;
			challengeStage_ = 0;
			challengeStart_ = 0;
			challengeLunch_ = -1;
			challengeLunchTicket_ = false;
			challengeCoop_ = null;
		}

		/// <summary>
		/// Reads the system save and the game of currentSaveSlot_ back, each block the way
		/// OnSaveGame wrote it; false, with the game unchanged, when the slot holds no save.
		/// </summary>
		public bool LoadGame()
		{
			byte[] sys = ReadRecord(RECORD_SYSTEM);
			if (sys != null)
			{
				sysSave_ = new SaveData(sys);
			}
			byte[] record = ReadRecord(1 + currentSaveSlot_);
			if (record == null)
			{
				return false;
			}
			LoadDefSave();
			if (sysSave_ == null)
			{
				sysSave_ = new SaveData(SYS_INT_NUM, SYS_LNG_NUM, SYS_STR_NUM, 0, 0);
			}
			save_ = new SaveData(record);
			InitGameState();
			// A save made before events were added counts the new ones as not run.
			eventNum_ = new int[System.Math.Max(eventData_.Length, save_.pros[0].ints.Length)];
			for (int i = 0; i < save_.pros[0].ints.Length; i++)
			{
				eventNum_[i] = save_.pros[0].ints[i];
			}

			InputStream bin = Block(24);
			int n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				strTable_.AddElement(StreamUtil.ReadString(bin));
			}

			object[][] dl = GetDataList();
			for (int j = 0; j < dl.Length; j++)
			{
				BaseData[] baseData = (BaseData[])dl[j][0];
				int index = ((JInteger)dl[j][1]).IntValue();
				if (index == -1 || baseData == null || save_.bins[index] == null)
				{
					continue;
				}
				bin = Block(index);
				n = StreamUtil.ReadShort(bin);
				for (int i = 0; i < n; i++)
				{
					int id = StreamUtil.ReadShort(bin);
					byte[] bytes = StreamUtil.ReadBytes(bin);
					// A record past the data's table (a made challenge stage) is skipped by its length.
					if (id < baseData.Length)
					{
						baseData[id].Deserialize(new ByteArrayInputStream(bytes));
					}
				}
			}

			// Planes and parts first: the characters, the hangar and the packs refer to them. The
			// items' counts came back with their data records (block 38 repeats them).
			bin = Block(8);
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				airplanes_.AddElement(new Airplane(bin));
			}
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				salvageAirplanes_.AddElement(new Airplane(bin));
			}

			bin = Block(9);
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				parts_.AddElement(new Parts(bin));
			}

			bin = Block(2);
			characters_ = new Character[StreamUtil.ReadInt(bin)];
			for (int i = 0; i < characters_.Length; i++)
			{
				if (StreamUtil.ReadBoolean(bin))
				{
					characters_[i] = new Character(i);
					characters_[i].Deserialize(bin);
				}
			}
			LoadResidentTalks();

			bin = Block(16);
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				members_.AddElement(characters_[StreamUtil.ReadInt(bin)]);
			}

			bin = Block(40);
			n = StreamUtil.ReadByte(bin);
			for (int i = 0; i < n; i++)
			{
				pupilList_.AddElement(characters_[StreamUtil.ReadInt(bin)]);
			}

			hangar_ = new Hangar(Block(17));

			bin = Block(0);
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				delayEvents_.AddElement(new DelayEvent(bin));
			}

			bin = Block(34);
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				questList_.AddElement(new Quest(bin));
			}

			bin = Block(20);
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				cards_.AddElement(new Card(bin));
			}

			ReadPacks(Block(22), shopGoods_);
			ReadPacks(Block(36), overflowGoods_);
			bin = Block(53);
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				lotteryGiftBuffer_.Add(new DataPack(bin));
			}

			bin = Block(23);
			for (int i = 0; i < sortiePilots_.Length; i++)
			{
				sortiePilots_[i] = GetCharacter(StreamUtil.ReadInt(bin));
			}
			for (int i = 0; i < sortiePlanes_.Length; i++)
			{
				sortiePlanes_[i] = SearchAirplane(StreamUtil.ReadInt(bin));
			}
			for (int i = 0; i < SORTIE_MAX; i++)
			{
				battleTeam_[i] = GetCharacter(StreamUtil.ReadInt(bin));
			}

			bin = Block(15);
			for (int m = 0; m < recordReports_.Length; m++)
			{
				for (int i = 0; i < recordReports_[m].Length; i++)
				{
					for (int j = 0; j < recordReports_[m][i].Length; j++)
					{
						recordReports_[m][i][j] = StreamUtil.ReadLong(bin);
					}
				}
			}

			bin = Block(30);
			recruitRun_ = StreamUtil.ReadBoolean(bin);
			if (recruitRun_)
			{
				recruitRequire_ = new int[StreamUtil.ReadInt(bin)];
				for (int i = 0; i < recruitRequire_.Length; i++)
				{
					recruitRequire_[i] = StreamUtil.ReadInt(bin);
				}
				recruitUser_ = StreamUtil.ReadString(bin);
				recruitEntry_ = new byte[StreamUtil.ReadInt(bin)][];
				for (int i = 0; i < recruitEntry_.Length; i++)
				{
					recruitEntry_[i] = StreamUtil.ReadBytes(bin);
				}
				recruitTimeMax_ = StreamUtil.ReadLong(bin);
				recruitBegin_ = StreamUtil.ReadLong(bin);
			}

			// bins[13] holds a list that the game keeps nowhere (always empty), so it is not read.
			bin = Block(14);
			fukidashiHideFrame_ = new int[StreamUtil.ReadInt(bin)];
			for (int i = 0; i < fukidashiHideFrame_.Length; i++)
			{
				fukidashiHideFrame_[i] = StreamUtil.ReadInt(bin);
			}

			bin = Block(27);
			researchAirplaneBonus_ = new int[StreamUtil.ReadByte(bin)];
			for (int i = 0; i < researchAirplaneBonus_.Length; i++)
			{
				researchAirplaneBonus_[i] = StreamUtil.ReadInt(bin);
			}
			researchPartsBonus_ = new int[StreamUtil.ReadByte(bin)];
			for (int i = 0; i < researchPartsBonus_.Length; i++)
			{
				researchPartsBonus_[i] = StreamUtil.ReadInt(bin);
			}

			bin = Block(28);
			n = StreamUtil.ReadByte(bin);
			for (int i = 0; i < n; i++)
			{
				int type = StreamUtil.ReadByte(bin);
				int id = StreamUtil.ReadByte(bin);
				AddRoomObjectEmphasis(type, id, StreamUtil.ReadBoolean(bin) ? new DataPack(bin) : null);
			}

			ReadLog(Block(31), mercenaryLog_);
			ReadLog(Block(32), helperLog_);

			bin = Block(33);
			for (int i = 0; i < pupilLoginInfo_.Length; i++)
			{
				pupilLoginInfo_[i] = StreamUtil.ReadInt(bin);
			}
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				pupilLoginItems_.AddElement(new int[] { StreamUtil.ReadInt(bin), StreamUtil.ReadInt(bin) });
			}

			bin = Block(41);
			lastPlayPoint_ = StreamUtil.ReadLong(bin);
			for (int i = 0; i < lastPlayPointDetails_.Length; i++)
			{
				for (int j = 0; j < lastPlayPointDetails_[i].Length; j++)
				{
					lastPlayPointDetails_[i][j] = StreamUtil.ReadLong(bin);
				}
			}
			playPointDecoId_ = StreamUtil.ReadInt(bin);
			playPointDecoRank_ = StreamUtil.ReadInt(bin);
			playPointClearArea_ = StreamUtil.ReadInt(bin);
			playPointClearStage_ = StreamUtil.ReadInt(bin);
			playPointHighScore_ = StreamUtil.ReadLong(bin);

			bin = Block(44);
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				int no = StreamUtil.ReadInt(bin);
				backnumber_.AddElement(new object[] { new JInteger(no), StreamUtil.ReadString(bin) });
			}

			bin = Block(45);
			advInventoryRecord_ = new int[StreamUtil.ReadInt(bin)];
			for (int i = 0; i < advInventoryRecord_.Length; i++)
			{
				advInventoryRecord_[i] = StreamUtil.ReadInt(bin);
			}

			touchGuide_ = (int[][])StreamUtil.ReadArray(Block(51), typeof(int[][]), 4);

			bin = Block(25);
			checkScriptWait_ = StreamUtil.ReadInt(bin);
			for (int i = 0; i < checkScriptIndex_.Length; i++)
			{
				checkScriptIndex_[i] = StreamUtil.ReadInt(bin);
			}

			system.BririlinService.GetInstance().ReadGame(save_.bins[26]);

			bin = Block(3);
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				int[] sn = new int[StreamUtil.ReadByte(bin)];
				for (int j = 0; j < sn.Length; j++)
				{
					sn[j] = StreamUtil.ReadInt(bin);
				}
				int no = StreamUtil.ReadInt(bin);
				string an = StreamUtil.ReadString(bin);
				int[] ct = new int[StreamUtil.ReadByte(bin)];
				for (int j = 0; j < ct.Length; j++)
				{
					ct[j] = StreamUtil.ReadInt(bin);
				}
				popupScriptBuffer_.AddElement(new object[] { sn, new JInteger(no), an, ct });
			}

			bin = Block(46);
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				// A stage made past the data (AreaData.MakeChallengeStage) is made again when reached.
				int id = StreamUtil.ReadInt(bin);
				(id < stageData_.Length ? stageData_[id] : new StageData()).LoadChallenge(bin);
			}
			bin = Block(48);
			n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				mapEventData_[StreamUtil.ReadInt(bin)].LoadChallenge(bin);
			}

			bin = Block(47);
			challengePilots_ = (int[])StreamUtil.ReadArray(bin, typeof(int[]), 4);
			challengePlanes_ = (int[])StreamUtil.ReadArray(bin, typeof(int[]), 4);
			challengeStage_ = StreamUtil.ReadInt(bin);
			challengeStart_ = StreamUtil.ReadInt(bin);
			challengeItems_ = (int[])StreamUtil.ReadArray(bin, typeof(int[]), 4);
			challengeLunch_ = StreamUtil.ReadInt(bin);
			challengeLunchTicket_ = StreamUtil.ReadBoolean(bin);
			challengeCoop_ = StreamUtil.ReadBoolean(bin) ? new LobbyPlayer(bin) : null;

			// Play time counts from here, not from the time of the save.
			save_.lngs[14] = GetTimeMillis();
			return true;
		}

		private InputStream Block(int index)
		{
			return new ByteArrayInputStream(save_.bins[index]);
		}

		private Character GetCharacter(int id)
		{
			return id == -1 ? null : characters_[id];
		}

		private static void ReadPacks(InputStream bin, Vector packs)
		{
			int n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				packs.AddElement(new DataPack(bin));
			}
		}

		private static void ReadLog(InputStream bin, Vector log)
		{
			int n = StreamUtil.ReadInt(bin);
			for (int i = 0; i < n; i++)
			{
				int[] e = new int[LOG_ENTRY_NUM];
				for (int j = 0; j < e.Length; j++)
				{
					e[j] = StreamUtil.ReadInt(bin);
				}
				log.AddElement(e);
			}
		}

		/// <summary>The bytes of a record of store 0, or null when it was never written.</summary>
		private static byte[] ReadRecord(int recordId)
		{
			try
			{
				return RecordStore.ReadRecord(0, recordId);
			}
			catch (System.IO.IOException)
			{
				return null;
			}
		}

		public void SaveSystem()
		{
			RecordStore s = RecordStore.OpenRecordStore(0);
			try
			{
				s.WriteRecord(RECORD_SYSTEM, sysSave_.ToByteArray());
			}
			finally
			{
				s.CloseRecordStore();
			}
		}

		/// <summary>
		/// Keeps in the system save which slot was saved last, the one to continue, and when; with
		/// force it also writes the system save at once.
		/// </summary>
		public void UpdateTakeData(bool force)
		{
			sysSave_.ints[SYSI_TAKE_SLOT] = currentSaveSlot_;
			sysSave_.lngs[SYSL_TAKE_TIME] = GetTimeMillis();
			if (force)
			{
				SaveSystem();
			}
		}

		/// <summary>The player's own character (type 3), or null before it is made.</summary>
		public Character GetLeader()
		{
			foreach (Character chara in characters_)
			{
				if (chara != null && chara.type_ == 3)
				{
					return chara;
				}
			}
			return null;
		}

		/// <summary>Adds a character after the others; its id becomes its index.</summary>
		public void AddNewCharacter(Character chara)
		{
			Character[] charas = new Character[characters_.Length + 1];
			Array.Copy(characters_, charas, characters_.Length);
			chara.id_ = characters_.Length;
			charas[chara.id_] = chara;
			characters_ = charas;
			// The leader joins the team's members (state 2, as the sortie reads it), a pupil the pupils.
			if (chara.type_ == 3)
			{
				members_.AddElement(chara);
				chara.ChangeState(2);
			}
			else if (chara.type_ == 4)
			{
				// A pupil's server record is its own: the lowest number (0 to 2, as the friends' slots are read) that no other pupil holds.
				chara.pupilNumber_ = 0;
				while (GetPupil(chara.pupilNumber_) != null)
				{
					chara.pupilNumber_++;
				}
				pupilList_.AddElement(chara);
				// A new pupil comes to hand when none is.
				if ((int)save_.ints[form.SubForm.TYPE_TOWN] == -1)
				{
					save_.ints[form.SubForm.TYPE_TOWN] = chara.id_;
				}
			}
		}

		public int GetMedal()
		{
			return save_.ints[SAVEI_MEDAL];
		}

		/// <summary>Medals never go below 0; the kind of gain and its info are not kept.</summary>
		public void AddMedal(int value, int type, int[] info = null)
		{
			save_.ints[SAVEI_MEDAL] = ClampMin((int)save_.ints[SAVEI_MEDAL] + value, 0);
		}

		public void SubMedal(int value, int type)
		{
			save_.ints[SAVEI_MEDAL] = ClampMin((int)save_.ints[SAVEI_MEDAL] - value, 0);
		}
	}
}
