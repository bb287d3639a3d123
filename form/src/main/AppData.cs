/*
 * Serializes the in-memory game state into numbered byte blocks in save_.bins, then stores the
 * whole save_ record and refreshes the save-slot summary in sysSave_. One ByteArrayOutputStream is
 * reset, filled and copied out per block, with most blocks using a count prefix followed by
 * records and a few using a fixed layout that any reader must match field for field. Some live
 * collections are pruned during the pass, so the method changes game state as well as writing it.
 * After the blocks, play time is accumulated, the record is written to the store and
 * UpdateTakeData and SaveSystem run; any exception logs saveLine_ and is rethrown, and the stream
 * and store are closed either way.
 */
using System;
using System.Collections.Generic;
using bririlin.unity.ui;
using bririlin.unity.io;
using bririlin.unity.util;
using java.io;
using java.lang;
using java.util;

namespace main {
	public partial class AppData : SaveRecorder {
		/// <summary>
		/// An auto save starts the save indicator only if it is not already showing, restarting its
		/// frame counter at 0; a manual save leaves the indicator untouched.
		/// </summary>
		public override void OnSaveGame(bool auto) {
			if (auto && !showSave_) {
				showSave_ = true;
				showSaveFrame_ = 0;
			}
			RecordStore s = null;
			ByteArrayOutputStream bout = new ByteArrayOutputStream();
			try {
				// Slot 12 is reset from defSaveI_ before writing, so the stored record always
				// carries the default value there.
				save_.ints[12] = defSaveI_[12];
				// A new array sized to eventNum_ is created and filled element by element, so its
				// length always matches eventNum_ at save time.
				save_.pros[0].ints = new SecureInt[eventNum_.Length];
				for (int i = 0; i < save_.pros[0].ints.Length; i++) {
					save_.pros[0].ints[i] = eventNum_[i];
				}
				// The table starts empty here and is written at bins[24] near the end, so that
				// block holds only strings added between this reset and that write; blocks that
				// may add strings must stay before it.
				strTable_ = new Vector();

				bout.Reset();
				// Only non-null stages for which IsChallenge() is true are kept; the block is an
				// int count followed by each stage's SaveChallenge output.
				List<data.StageData> vcd = new List<data.StageData>();
				for (int i = 0; i < stageData_.Length; i++) {
					data.StageData sd = stageData_[i];
					if (sd != null && sd.IsChallenge()) {
						vcd.Add(sd);
					}
				}
				StreamUtil.WriteInt(bout, vcd.Count);
				for (int i = 0; i < vcd.Count; i++) {
					vcd[i].SaveChallenge(bout);
				}
				save_.bins[46] = bout.ToByteArray();

				bout.Reset();
				// Same layout as the stage block, filtered by Check(16) on each non-null map
				// event.
				List<data.MapEventData> vd = new List<data.MapEventData>();
				for (int i = 0; i < mapEventData_.Length; i++) {
					data.MapEventData med = mapEventData_[i];
					if (med != null && med.Check(16)) {
						vd.Add(med);
					}
				}
				StreamUtil.WriteInt(bout, vd.Count);
				for (int i = 0; i < vd.Count; i++) {
					vd[i].SaveChallenge(bout);
				}
				save_.bins[48] = bout.ToByteArray();

				// Fixed layout with no overall count; the boolean written before the coop data
				// tells a reader whether Serialize output follows.
				bout.Reset();
				StreamUtil.WriteArray(bout, challengePilots_, 4);
				StreamUtil.WriteArray(bout, challengePlanes_, 4);
				StreamUtil.WriteInt(bout, challengeStage_);
				StreamUtil.WriteInt(bout, challengeStart_);
				StreamUtil.WriteArray(bout, challengeItems_, 4);
				StreamUtil.WriteInt(bout, challengeLunch_);
				StreamUtil.WriteBoolean(bout, challengeLunchTicket_);
				StreamUtil.WriteBoolean(bout, challengeCoop_ != null);
				if (challengeCoop_ != null) {
					challengeCoop_.Serialize(bout);
				}
				save_.bins[47] = bout.ToByteArray();

				bout.Reset();
				// Each buffer entry is an object[] of {int[], JInteger, string, int[]}; both
				// arrays are prefixed with their length cast to a signed byte, so they must stay
				// at 127 elements or fewer.
				StreamUtil.WriteInt(bout, popupScriptBuffer_.Size());
				for (int i = 0; i < popupScriptBuffer_.Size(); i++) {
					object[] data = (object[])popupScriptBuffer_.ElementAt(i);
					int[] sn = (int[])data[0];
					int no = ((JInteger)data[1]).IntValue();
					string an = (string)data[2];
					int[] ct = (int[])data[3];
					StreamUtil.WriteByte(bout, (sbyte)sn.Length);
					for (int j = 0; j < sn.Length; j++) {
						StreamUtil.WriteInt(bout, sn[j]);
					}
					StreamUtil.WriteInt(bout, no);
					StreamUtil.WriteString(bout, an);
					StreamUtil.WriteByte(bout, (sbyte)ct.Length);
					for (int j = 0; j < ct.Length; j++) {
						StreamUtil.WriteInt(bout, ct[j]);
					}
				}
				save_.bins[3] = bout.ToByteArray();

				bout.Reset();
				// Characters whose state_ is 3 are removed from characters_ itself, not just
				// skipped; every slot writes a presence flag so indices survive the round trip.
				StreamUtil.WriteInt(bout, characters_.Length);
				for (int i = 0; i < characters_.Length; i++) {
					if (characters_[i] != null && characters_[i].state_ == 3) {
						characters_[i] = null;
					}
					StreamUtil.WriteBoolean(bout, characters_[i] != null);
					if (characters_[i] != null) {
						characters_[i].Serialize(bout);
					}
				}
				save_.bins[2] = bout.ToByteArray();

				bout.Reset();
				// Members are stored by id only.
				StreamUtil.WriteInt(bout, members_.Size());
				for (int i = 0; i < members_.Size(); i++) {
					int id = ((data.Character)members_.ElementAt(i)).id_;
					StreamUtil.WriteInt(bout, id);
				}
				save_.bins[16] = bout.ToByteArray();

				// Runs just before the airplane lists (bins 8) and the sortie plane ids (bins 23)
				// are written.
				PatchAirplaneIds();

				bout.Reset();
				// Two count-prefixed lists share this block: owned airplanes first, then salvage
				// airplanes.
				StreamUtil.WriteInt(bout, airplanes_.Size());
				for (int i = 0; i < airplanes_.Size(); i++) {
					game.Airplane plane = (game.Airplane)airplanes_.ElementAt(i);
					plane.Serialize(bout);
				}
				StreamUtil.WriteInt(bout, salvageAirplanes_.Size());
				for (int i = 0; i < salvageAirplanes_.Size(); i++) {
					game.Airplane plane = (game.Airplane)salvageAirplanes_.ElementAt(i);
					plane.Serialize(bout);
				}
				save_.bins[8] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, parts_.Size());
				for (int i = 0; i < parts_.Size(); i++) {
					game.Parts part = (game.Parts)parts_.ElementAt(i);
					part.Serialize(bout);
				}
				save_.bins[9] = bout.ToByteArray();

				bout.Reset();
				hangar_.Serialize(bout);
				save_.bins[17] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, delayEvents_.Size());
				for (int i = 0; i < delayEvents_.Size(); i++) {
					game.DelayEvent de = (game.DelayEvent)delayEvents_.ElementAt(i);
					de.Serialize(bout);
				}
				save_.bins[0] = bout.ToByteArray();

				bout.Reset();
				// The report array is written as a flat run of longs with no lengths, so a reader
				// must already know all three dimensions.
				for (int m = 0; m < recordReports_.Length; m++) {
					for (int i = 0; i < recordReports_[m].Length; i++) {
						for (int j = 0; j < recordReports_[m][i].Length; j++) {
							StreamUtil.WriteLong(bout, recordReports_[m][i][j]);
						}
					}
				}
				save_.bins[15] = bout.ToByteArray();

				bout.Reset();
				// Recruit details follow only when the flag is true; otherwise the block is a
				// single false.
				StreamUtil.WriteBoolean(bout, recruitRun_);
				if (recruitRun_) {
					StreamUtil.WriteInt(bout, recruitRequire_.Length);
					for (int i = 0; i < recruitRequire_.Length; i++) {
						StreamUtil.WriteInt(bout, recruitRequire_[i]);
					}
					StreamUtil.WriteString(bout, recruitUser_);
					StreamUtil.WriteInt(bout, recruitEntry_.Length);
					for (int i = 0; i < recruitEntry_.Length; i++) {
						StreamUtil.Write(bout, recruitEntry_[i], true);
					}
					StreamUtil.WriteLong(bout, recruitTimeMax_);
					StreamUtil.WriteLong(bout, recruitBegin_);
				}
				save_.bins[30] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, questList_.Size());
				for (int i = 0; i < questList_.Size(); i++) {
					game.Quest quest = (game.Quest)questList_.ElementAt(i);
					quest.Serialize(bout);
				}
				save_.bins[34] = bout.ToByteArray();

				bout.Reset();
				ByteArrayOutputStream ebout = new ByteArrayOutputStream();
				// Each entry pairs a BaseData[] with its target bin; entries with index -1 or a
				// null array are skipped. The block is a short count of non-null elements, then
				// per element a short array index, an int byte length and the bytes, which are
				// first serialized into ebout so the length is known. Example: elements only at 1
				// and 3 give 2, (1, len, bytes), (3, len, bytes). Index and count are cast to
				// short.
				object[][] dl = GetDataList();
				for (int j = 0; j < dl.Length; j++) {
					data.BaseData[] baseData = (data.BaseData[])dl[j][0];
					int index = ((JInteger)dl[j][1]).IntValue();
					if (index == -1 || baseData == null) {
						continue;
					}
					bout.Reset();
					int count = 0;
					for (int i = 0; i < baseData.Length; i++) {
						if (baseData[i] != null) {
							count++;
						}
					}
					StreamUtil.WriteShort(bout, (short)count);
					for (int i = 0; i < baseData.Length; i++) {
						if (baseData[i] == null) {
							continue;
						}
						ebout.Reset();
						baseData[i].Serialize(ebout);
						byte[] b = ebout.ToByteArray();
						StreamUtil.WriteShort(bout, (short)i);
						StreamUtil.WriteInt(bout, b.Length);
						StreamUtil.Write(bout, b);
					}
					save_.bins[index] = bout.ToByteArray();
				}
				ebout.Close();

				bout.Reset();
				// The list is created empty here, so this block always holds just the count 0.
				Vector akibaList = new Vector();
				StreamUtil.WriteInt(bout, akibaList.Size());
				for (int i = 0; i < akibaList.Size(); i++) {
					int[] item = (int[])akibaList.ElementAt(i);
					StreamUtil.WriteInt(bout, item.Length);
					for (int j = 0; j < item.Length; j++) {
						StreamUtil.WriteInt(bout, item[j]);
					}
				}
				save_.bins[13] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, fukidashiHideFrame_.Length);
				for (int i = 0; i < fukidashiHideFrame_.Length; i++) {
					StreamUtil.WriteInt(bout, fukidashiHideFrame_[i]);
				}
				save_.bins[14] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, cards_.Size());
				for (int i = 0; i < cards_.Size(); i++) {
					game.Card card = (game.Card)cards_.ElementAt(i);
					card.Serialize(bout);
				}
				save_.bins[20] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, shopGoods_.Size());
				for (int i = 0; i < shopGoods_.Size(); i++) {
					game.DataPack dp = (game.DataPack)shopGoods_.ElementAt(i);
					dp.Serialize(bout);
				}
				save_.bins[22] = bout.ToByteArray();

				bout.Reset();
				// Pilots whose state_ is not 2 are cleared from the live sortie array; empty slots
				// are written as -1.
				for (int i = 0; i < sortiePilots_.Length; i++) {
					if (sortiePilots_[i] != null && sortiePilots_[i].state_ != 2) {
						sortiePilots_[i] = null;
					}
					if (sortiePilots_[i] != null) {
						StreamUtil.WriteInt(bout, sortiePilots_[i].id_);
					} else {
						StreamUtil.WriteInt(bout, -1);
					}
				}
				for (int i = 0; i < sortiePlanes_.Length; i++) {
					// A plane found in neither airplanes_ nor salvageAirplanes_ is cleared from
					// the sortie array and written as -1.
					if (sortiePlanes_[i] != null && !airplanes_.Contains(sortiePlanes_[i]) && !salvageAirplanes_.Contains(sortiePlanes_[i])) {
						sortiePlanes_[i] = null;
					}
					if (sortiePlanes_[i] != null) {
						StreamUtil.WriteInt(bout, sortiePlanes_[i].id_);
					} else {
						StreamUtil.WriteInt(bout, -1);
					}
				}
				// Exactly three team slots are written; unlike the sortie arrays, battleTeam_ is
				// not modified, only written as -1 when state_ is not 2.
				for (int i = 0; i < 3; i++) {
					if (battleTeam_[i] != null && battleTeam_[i].state_ == 2) {
						StreamUtil.WriteInt(bout, battleTeam_[i].id_);
					} else {
						StreamUtil.WriteInt(bout, -1);
					}
				}
				save_.bins[23] = bout.ToByteArray();

				bout.Reset();
				// Each bonus array has a signed-byte length prefix.
				StreamUtil.WriteByte(bout, (sbyte)researchAirplaneBonus_.Length);
				for (int i = 0; i < researchAirplaneBonus_.Length; i++) {
					StreamUtil.WriteInt(bout, researchAirplaneBonus_[i]);
				}
				StreamUtil.WriteByte(bout, (sbyte)researchPartsBonus_.Length);
				for (int i = 0; i < researchPartsBonus_.Length; i++) {
					StreamUtil.WriteInt(bout, researchPartsBonus_[i]);
				}
				save_.bins[27] = bout.ToByteArray();

				bout.Reset();
				// Per entry: two byte values taken from the first two JIntegers, then a flag and,
				// if set, the DataPack in the third element.
				StreamUtil.WriteByte(bout, (sbyte)roomObjectEmphasis_.Size());
				for (int i = 0; i < roomObjectEmphasis_.Size(); i++) {
					object[] wk = (object[])roomObjectEmphasis_.ElementAt(i);
					StreamUtil.WriteByte(bout, (sbyte)((JInteger)wk[0]).IntValue());
					StreamUtil.WriteByte(bout, (sbyte)((JInteger)wk[1]).IntValue());
					StreamUtil.WriteBoolean(bout, wk[2] != null);
					if (wk[2] != null) {
						((game.DataPack)wk[2]).Serialize(bout);
					}
				}
				save_.bins[28] = bout.ToByteArray();

				bout.Reset();
				// Each entry's ints are written without their own length, so every entry must have
				// the length the reader expects; the helper log below uses the same layout.
				StreamUtil.WriteInt(bout, mercenaryLog_.Size());
				for (int i = 0; i < mercenaryLog_.Size(); i++) {
					int[] ia = (int[])mercenaryLog_.ElementAt(i);
					for (int j = 0; j < ia.Length; j++) {
						StreamUtil.WriteInt(bout, ia[j]);
					}
				}
				save_.bins[31] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, helperLog_.Size());
				for (int i = 0; i < helperLog_.Size(); i++) {
					int[] ia = (int[])helperLog_.ElementAt(i);
					for (int j = 0; j < ia.Length; j++) {
						StreamUtil.WriteInt(bout, ia[j]);
					}
				}
				save_.bins[32] = bout.ToByteArray();

				bout.Reset();
				// The login info is written without a length prefix; each item contributes only
				// its first two ints.
				for (int i = 0; i < pupilLoginInfo_.Length; i++) {
					StreamUtil.WriteInt(bout, pupilLoginInfo_[i]);
				}
				StreamUtil.WriteInt(bout, pupilLoginItems_.Size());
				for (int i = 0; i < pupilLoginItems_.Size(); i++) {
					int[] ia = (int[])pupilLoginItems_.ElementAt(i);
					StreamUtil.WriteInt(bout, ia[0]);
					StreamUtil.WriteInt(bout, ia[1]);
				}
				save_.bins[33] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteByte(bout, (sbyte)pupilList_.Size());
				for (int i = 0; i < pupilList_.Size(); i++) {
					data.Character pupil = (data.Character)pupilList_.ElementAt(i);
					StreamUtil.WriteInt(bout, pupil.id_);
				}
				save_.bins[40] = bout.ToByteArray();

				bout.Reset();
				Vector items = new Vector();
				// Only items with stock above zero are saved, so empty items vanish from the
				// record.
				for (int i = 0; i < items_.Length; i++) {
					if (items_[i] != null && items_[i].GetStock() > 0) {
						items.AddElement(items_[i]);
					}
				}
				StreamUtil.WriteInt(bout, items.Size());
				for (int i = 0; i < items.Size(); i++) {
					game.Item item = (game.Item)items.ElementAt(i);
					item.Serialize(bout);
				}
				save_.bins[38] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, overflowGoods_.Size());
				for (int i = 0; i < overflowGoods_.Size(); i++) {
					game.DataPack dp = (game.DataPack)overflowGoods_.ElementAt(i);
					dp.Serialize(bout);
				}
				save_.bins[36] = bout.ToByteArray();

				bout.Reset();
				// Fixed layout: the last play point, the detail matrix as a flat run of longs,
				// four ints and the high score.
				StreamUtil.WriteLong(bout, lastPlayPoint_);
				for (int i = 0; i < lastPlayPointDetails_.Length; ++i) {
					for (int j = 0; j < lastPlayPointDetails_[i].Length; ++j) {
						StreamUtil.WriteLong(bout, lastPlayPointDetails_[i][j]);
					}
				}
				StreamUtil.WriteInt(bout, playPointDecoId_);
				StreamUtil.WriteInt(bout, playPointDecoRank_);
				StreamUtil.WriteInt(bout, playPointClearArea_);
				StreamUtil.WriteInt(bout, playPointClearStage_);
				StreamUtil.WriteLong(bout, playPointHighScore_);
				save_.bins[41] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, backnumber_.Size());
				for (int i = 0; i < backnumber_.Size(); i++) {
					object[] data = (object[])backnumber_.ElementAt(i);
					StreamUtil.WriteInt(bout, ((JInteger)data[0]).IntValue());
					StreamUtil.WriteString(bout, (string)data[1]);
				}
				save_.bins[44] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, advInventoryRecord_.Length);
				for (int i = 0; i < advInventoryRecord_.Length; i++) {
					StreamUtil.WriteInt(bout, advInventoryRecord_[i]);
				}
				save_.bins[45] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteArray(bout, touchGuide_, 4);
				save_.bins[51] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, lotteryGiftBuffer_.Count);
				for (int i = 0; i < lotteryGiftBuffer_.Count; i++) {
					lotteryGiftBuffer_[i].Serialize(bout);
				}
				save_.bins[53] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, strTable_.Size());
				for (int i = 0; i < strTable_.Size(); i++) {
					string str = (string)strTable_.ElementAt(i);
					StreamUtil.WriteString(bout, str);
				}
				save_.bins[24] = bout.ToByteArray();

				bout.Reset();
				StreamUtil.WriteInt(bout, checkScriptWait_);
				for (int i = 0; i < checkScriptIndex_.Length; i++) {
					StreamUtil.WriteInt(bout, checkScriptIndex_[i]);
				}
				save_.bins[25] = bout.ToByteArray();

				// The service supplies its own serialized bytes for bins[26].
				system.BririlinService ksvs = system.BririlinService.GetInstance();
				save_.bins[26] = ksvs.WriteGame();

				// Total play time in lngs[15] grows by the time since the mark in lngs[14], which
				// then moves to now; for example a mark of 1000 and now of 61000 adds 60000. The
				// total is mirrored into the slot entry of sysSave_.
				long now = GetTimeMillis();
				save_.lngs[15] = (long)save_.lngs[15] + (now - (long)save_.lngs[14]);
				save_.lngs[14] = now;
				sysSave_.lngs[2 + currentSaveSlot_] = save_.lngs[15];
				// Record 1 + currentSaveSlot_ of store 0 holds this slot.
				s = RecordStore.OpenRecordStore(0);
				s.WriteRecord(1 + currentSaveSlot_, save_.ToByteArray());
				// Marks the point reached; the catch block logs this value.
				saveLine_ = 31;
				// Packs three values as decimal digit pairs: 2, 5, 7 becomes 20507, which stays
				// unambiguous only while the second and third are within 0..99.
				sysSave_.ints[6 + currentSaveSlot_] = (int)save_.ints[0] * 100 * 100 + (int)save_.ints[1] * 100 + (int)save_.ints[2];
				// Per-slot strings use a stride of two: slot 0 uses strs[1] and strs[2], slot 1
				// uses strs[3] and strs[4].
				sysSave_.strs[2 + currentSaveSlot_ * 2] = JString.ValueOf((long)save_.lngs[1]);
				sysSave_.strs[1 + currentSaveSlot_ * 2] = save_.strs[0];
				sysSave_.strs[6] = save_.strs[0];
				// The leader's name and level go into fixed summary fields; a second character is
				// summarized only when ints[72] holds an index other than -1, otherwise an empty
				// name and level -1 are stored.
				data.Character leader = GetLeader();
				sysSave_.strs[7] = leader.name_;
				sysSave_.ints[14] = leader.level_;
				sysSave_.strs[8] = string.Empty;
				sysSave_.ints[15] = -1;
				if ((int)save_.ints[72] != -1) {
					data.Character wk = characters_[(int)save_.ints[72]];
					sysSave_.strs[8] = wk.name_;
					sysSave_.ints[15] = wk.level_;
				}
				// Both calls run only after sysSave_ has been filled above.
				UpdateTakeData(false);
				SaveSystem();
				// Size is shown as whole kilobytes and truncated hundredths without zero padding:
				// 1536 bytes prints 1.50kb and 1034 bytes prints 1.0kb.
				if (bririlin.common.cfg.Config.PRINT) {
					int len = save_.ToByteArray().Length;
					bririlin.unity.util.Log.Info("save:" + len + "byte (" + len / 1024 + "." + (len % 1024 * 100 / 1024) + "kb)", null);
				}
			} catch (Exception e) {
				// The failure is logged with saveLine_ and passed on to the caller.
				bririlin.unity.util.Log.Info("saveLine_=" + saveLine_, null);
				throw e;
			} finally {
				// Runs on success and failure alike, so the stream and record store are always
				// closed.
				if (bout != null) {
					bout.Close();
					bout = null;
				}
				if (s != null) {
					s.CloseRecordStore();
					s = null;
				}
			}
		}
	}
}
