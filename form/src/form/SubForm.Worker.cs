/*
 * Runs one background job, selected by thMode_, on a worker thread: gathering helper candidates,
 * preparing a sortie, building a lottery show, registering names and recruitment entries, paying
 * rewards to other teams, challenge-lobby signalling, billing and gift queries. Each branch reads
 * fields that the form sets before the thread starts (thMode_, type_, area_, stage_, value1_,
 * list1_, text_ and others), talks to the game-data server through BririlinService and MyFriend,
 * and writes its output into shared fields such as thResult_, apdat_ or ary3_. After the branch
 * finishes, thState_ becomes 2; if any exception escapes, it is kept in thExp_ and thState_
 * becomes 3. In both cases th_ is cleared, so the form can see that the worker has ended. Many
 * branches also pad their run to a minimum time so that a waiting screen stays up long enough.
 */
using data;
using bririlin.unity.system;

namespace form
{
	public partial class SubForm : MyFormBase, java.lang.JRunnable
	{
		/// <summary>
		/// Entry point of the worker thread. The mode number and that mode's inputs must already be
		/// set, because they are only read here. A thMode_ value that matches no branch does no
		/// work and still ends with thState_ = 2.
		/// </summary>
		public void Run()
		{
			try
			{
				BririlinBase.ExecuteAsyncConnects();
				// Mode 0 collects helper candidates. It searches the server, shuffles and ranks
				// the records, downloads up to five of them and then pads the list with NPCs.
				if (thMode_ == 0)
				{
					// Start time, used at the end of the branch to pad the run to 500 ms.
					long tm = java.lang.JSystem.CurrentTimeMillis
						();
					// Upper bound on how many server records are accepted into vec. Because of it,
					// chaVec never holds more than five downloaded characters.
					int gettingCharaCount_ = 5;
					java.util.Vector chaVec = new java.util.Vector();
					Character leader = apdat_.GetLeader();
					int helperRank = leader.GetHelperRank();
					// Search window for helper rank, scaled from the leader's own rank. Integer
					// division truncates before the 5 is subtracted, and the lower bound is passed
					// through ClampMin with 1. The upper bound gets +5 and no clamp.
					int minHelperRank = main.AppData.ClampMin(helperRank * TYPE_POWERUP_CHARA_PLAN / TYPE_PAWN_SHOP
						 - 5, 1);
					int maxHelperRank = helperRank * TYPE_PAINT_EXEC / TYPE_PAWN_SHOP + 5;
					// The level window is computed the same way. It is used only when NPCs are
					// requested below.
					int minLevel = main.AppData.ClampMin(leader.level_ * TYPE_POWERUP_CHARA_PLAN / TYPE_PAWN_SHOP
						 - 5, 1);
					int maxLevel = leader.level_ * TYPE_PAINT_EXEC / TYPE_PAWN_SHOP + 5;
					system.BririlinService ser = system.BririlinService.GetInstance();
					// Later steps read field, plane_id, bullets and chara_id from the search
					// results by name, so these columns have to stay in keyCol. The record
					// identity (friend id, number) is read through GetFriendId and GetNumber.
					string keyCol = "friendid, number, chara_id, v0, field, plane_id, bullets, fv";
					string st = "pid=" + bririlin.common.cfg.Config.PID + ", ban=0, is_alive=1, reg_friend=1, chara_code="
						 + data.Character.UPLOAD_CODE + ", plane_code=" + 2;
					bririlin.unity.system.GameDataRecord[] res = ser.ConnectGameDataSearch(keyCol, st, null
						, "fv", helperRank, minHelperRank, maxHelperRank, "30,30", 0);
					// Swaps every index with a random one. The descending sort below swaps only on
					// strict inequality, so records with equal priority keep this shuffled order.
					for (int d = 0; d < res.Length; ++d)
					{
						main.Util.ArrayChange(res, d, main.Util.Random(res.Length));
					}
					// Counts plane roles in the first three battle slots. Type 0 counts as attack,
					// types 1, 2 and 4 count as fighter, and any other type counts as both. Empty
					// slots and slots without a plane are ignored.
					int attackAirplaneCount = 0;
					int fighterAirplaneCount = 0;
					for (int c = 0; c < 3; ++c)
					{
						if (apdat_.battleTeam_[c] == null)
						{
							continue;
						}
						game.Airplane plane = apdat_.battleTeam_[c].plane_;
						if (plane == null)
						{
							continue;
						}
						int type = plane.GetData().type_;
						if (type == 0)
						{
							++attackAirplaneCount;
						}
						else
						{
							if (type == 1 || type == 2 || type == 4)
							{
								++fighterAirplaneCount;
							}
							else
							{
								++attackAirplaneCount;
								++fighterAirplaneCount;
							}
						}
					}
					// Scores each candidate. +50 if it was last used in the current area.
					// +TYPE_PAWN_SHOP if the team has no attacker and the candidate's plane is not
					// of type 1, 2 or 4. +TYPE_PAWN_SHOP if the team has no fighter and the
					// candidate's plane is not of type 0. Null records keep the array default of
					// 0.
					int[] priority = new int[res.Length];
					for (int i = 0; i < res.Length; ++i)
					{
						if (res[i] == null)
						{
							continue;
						}
						priority[i] = 0;
						if (area_.id_ == res[i].GetValue("field"))
						{
							priority[i] += 50;
						}
						int plId = ((int)res[i].GetValue("plane_id"));
						// plane_id from the server is used directly as an index into
						// airplaneData_.
						AirplaneData plDat = apdat_.airplaneData_[plId];
						if (attackAirplaneCount == 0 && plDat.type_ != 1 && plDat.type_ != 2 && plDat.type_
							 != 4)
						{
							priority[i] += TYPE_PAWN_SHOP;
						}
						if (fighterAirplaneCount == 0 && plDat.type_ != 0)
						{
							priority[i] += TYPE_PAWN_SHOP;
						}
						int bl = ((int)res[i].GetValue("bullets"));
						// A candidate with no bullets gets -1, so it sorts below every scored
						// candidate. The selection loop also skips it.
						if (bl == 0)
						{
							priority[i] = -1;
						}
						else
						{
							// The score is multiplied by the Easing value before dividing by
							// TYPE_PAWN_SHOP, so integer truncation happens only once, at the end.
							priority[i] = priority[i] * bririlin.unity.graph.Graph.Easing(0, TYPE_PAWN_SHOP, 5, 
								bl, 0) / TYPE_PAWN_SHOP;
						}
					}
					// sort by priority.
					for (int i = 0; i < priority.Length - 1; ++i)
					{
						// Bubble sort in descending priority. Each swap is applied to priority and
						// res together, which keeps every score paired with its record.
						for (int j = priority.Length - 1; j > i; --j)
						{
							if (priority[j - 1] < priority[j])
							{
								main.Util.ArrayChange(priority, j - 1, j);
								main.Util.ArrayChange(res, j - 1, j);
							}
						}
					}
					// Own friend id, used to skip the player's own uploads.
					int id = java.lang.JInteger.ParseInt(ser.GetFriendId());
					java.util.Vector vec = new java.util.Vector();
					// Walks the ranked records until five are accepted. It skips null records, the
					// player's own records, characters already hired as mercenaries (matched by
					// friend id, number and chara id), and records with no bullets.
					for (int c = 0; c < res.Length && vec.Size() < gettingCharaCount_; ++c)
					{
						bririlin.unity.system.GameDataRecord rec = res[c];
						if (rec == null)
						{
							continue;
						}
						int getting = rec.GetFriendId();
						int getting2 = rec.GetNumber();
						int getting3 = ((int)rec.GetValue("chara_id"));
						int getting4 = ((int)res[c].GetValue("bullets"));
						if (getting == id)
						{
							continue;
						}
						if (apdat_.CheckMercenaryFriend(getting, getting2, getting3))
						{
							continue;
						}
						if (getting4 <= 0)
						{
							// dead character.
							continue;
						}
						vec.AddElement(rec);
					}
					// The search results are not reused. Fresh request records keyed by friend id
					// and number ask for the character blob d0, the plane blob d1, and the owner's
					// name and chara id.
					bririlin.unity.system.GameDataRecord[] req = new bririlin.unity.system.GameDataRecord[vec
						.Size()];
					for (int c = 0; c < vec.Size(); ++c)
					{
						bririlin.unity.system.GameDataRecord rec = ((bririlin.unity.system.GameDataRecord)vec.
							ElementAt(c));
						bririlin.unity.system.GameDataRecord tmp = new bririlin.unity.system.GameDataRecord(rec
							.GetFriendId(), rec.GetNumber());
						tmp.Add("d0");
						tmp.Add("d1");
						tmp.Add("country");
						tmp.Add("t_user.name");
						tmp.Add("chara_id");
						req[c] = tmp;
					}
					req = ser.ConnectGameData(req);
					for (int c = 0; c < req.Length; ++c)
					{
						bririlin.unity.system.GameDataRecord rec = req[c];
						// Records the server did not return are skipped.
						if (!rec.Exist())
						{
							continue;
						}
						data.Character chara = null;
						java.io.ByteArrayInputStream dis = null;
						// A candidate whose character blob fails to parse is dropped by setting
						// chara to null. Other candidates are unaffected, and the mode goes on.
						try
						{
							// load character data.
							dis = new java.io.ByteArrayInputStream(rec.GetData("d0"));
							// The steps run in this order: NewGame, then type_ 2, then
							// DeserializeUpload. After that, the belong* fields are filled from
							// the record so the character remembers which team and slot it came
							// from.
							chara = new data.Character(-1);
							chara.NewGame();
							chara.type_ = 2;
							chara.DeserializeUpload(dis);
							chara.belongTeamId_ = rec.GetFriendId();
							chara.belongNumber_ = rec.GetNumber();
							chara.belongTeam_ = rec.GetString("t_user.name");
							chara.belongCharaId_ = ((int)rec.GetValue("chara_id"));
						}
						catch (System.Exception ex)
						{
							if (bririlin.common.cfg.Config.DEBUG)
							{
								bririlin.unity.util.Log.Info(ex);
							}
							chara = null;
						}
						finally
						{
							if (dis != null)
							{
								dis.Close();
							}
							dis = null;
						}
						if (chara != null)
						{
							// The plane blob is read only if the character parsed. A failure here
							// also drops the whole candidate.
							try
							{
								// load airplane data.
								dis = new java.io.ByteArrayInputStream(rec.GetData("d1"));
								game.Airplane plane = new game.Airplane();
								plane.DeserializeUpload(dis);
								// Each downloaded plane gets its magazines adjusted and its
								// durability set to GetDurabilityMax(true) before it is attached.
								plane.AdjustAllMagazines();
								plane.durability_ = plane.GetDurabilityMax(true);
								chara.plane_ = plane;
							}
							catch (System.Exception ex)
							{
								if (bririlin.common.cfg.Config.DEBUG)
								{
									bririlin.unity.util.Log.Info(ex);
								}
								chara = null;
							}
							finally
							{
								if (dis != null)
								{
									dis.Close();
								}
								dis = null;
							}
						}
						if (chara != null)
						{
							chaVec.AddElement(chara);
						}
					}
					// Pads the list to the next size of the form 3k+2 with k at least 1. Examples:
					// 0 found gives (0+3)/3*3-1 = 2, which is raised to 5, so 5 NPCs are
					// requested. 4 found gives 7/3*3-1 = 5, so 1 NPC. 5 found gives 8/3*3-1 = 5,
					// so none. With at most five downloads, the target here is 5 every time.
					int deficit = (chaVec.Size() + 3) / 3 * 3 - 1;
					// (3 * X + 2) support that 3 fighters.
					if (deficit <= 2)
					{
						deficit += 3;
					}
					deficit -= chaVec.Size();
					java.util.Vector npcVec = new java.util.Vector();
					// npc character with pseudo airplane.
					if (deficit > 0)
					{
						// GetConsortNpcList picks NPCs within the leader's level window. Each NPC
						// gets a default airplane, and the loop follows the size of the returned
						// list.
						npcVec = GetConsortNpcList(deficit, minLevel, maxLevel);
						for (int c = 0; c < npcVec.Size(); ++c)
						{
							data.Character npc = ((data.Character)npcVec.ElementAt(c
								));
							npc.plane_ = npc.MakeDefaultAirplane(true);
							chaVec.AddElement(npc);
						}
					}
					// result.
					data.Character[] res2 = new data.Character[chaVec.Size()];
					for (int c = 0; c < chaVec.Size(); ++c)
					{
						res2[c] = ((data.Character)chaVec.ElementAt(c));
					}
					thResult_ = res2;
					// wait for presentation.
					long wait = 500 - (java.lang.JSystem.CurrentTimeMillis() - tm);
					if (wait > 0)
					{
						java.lang.JThread.Sleep(wait);
					}
				}
				else if (thMode_ == 1)
				{
					// initialization for battle.
					long tm = java.lang.JSystem.CurrentTimeMillis();
					// Mode 1 prepares a sortie. It syncs the team name, loads challenge opponents
					// and the co-op partner in the lobby, builds the field and its images, and
					// uploads pupil, helper and mercenary updates.
					system.BririlinService ser = system.BririlinService.GetInstance();
					// change the team names.
					string teamName = apdat_.GetTeamName(null);
					// The team name is re-registered with the friend server only when it differs
					// from the copy in sysSave_.strs[10]. Both saved copies are updated, and Save
					// runs only in that case.
					if (teamName != null)
					{
						if (teamName != (string)apdat_.sysSave_.strs[10])
						{
							// regist to the friend server with new team name.
							system.friend.MyFriend fService = system.friend.MyFriend
								.GetInstance();
							fService.CgiRegistFriend(teamName, -1);
							fService.friSave_.strs[0] = bririlin.unity.util.SecureString.ValueOf(teamName
								);
							apdat_.sysSave_.strs[10] = (bririlin.unity.util.SecureString)teamName;
							ser.Save();
						}
					}
					// characters prepared by the cooperating team.
					Character[] prepared = new Character[0];
					if (type_ == TYPE_LOBBY)
					{
						// selection of other characters.
						int tmode = -1;
						game.LobbyPlayer player = null;
						// thArgument_ is expected to be an object array holding the partner mode
						// (int) and the LobbyPlayer. Without it, tmode stays -1, player stays
						// null, and the co-op part is skipped.
						if (thArgument_ != null)
						{
							object[] arg = (object[])thArgument_;
							tmode = ((int)arg[0]);
							player = ((game.LobbyPlayer)arg[1]);
						}
						string getKey = "friendid, rank, s_info, t_user.name";
						string getExp = "pid=" + bririlin.common.cfg.Config.PID + ", ban=0, is_alive=1, reg_friend=1, chara_code="
							 + data.Character.UPLOAD_CODE + ", plane_code=" + 2;
						int stageNo = stage_.stageNo_;
						int findCount = 3;
						// random similar setting.
						bririlin.unity.system.GameDataRecord[] res = ser.ConnectGameDataSearch("t_gamedata_chal"
							, getKey, getExp, null, "stage", stageNo, stageNo, stageNo, (findCount + 2).ToString
							(), 0);
						System.Collections.Generic.List<bririlin.unity.system.GameDataRecord> recList = new System.Collections.Generic.List<bririlin.unity.system.GameDataRecord
							>();
						for (int c = 0; c < res.Length; ++c)
						{
							bririlin.unity.system.GameDataRecord rec = res[c];
							// Drops the player's own record and, when there is a partner, the
							// partner's record.
							if (rec.GetFriendId() == ser.GetFriendIdInt() || (player != null
								 && rec.GetFriendId() == player.friendId_))
							{
								continue;
							}
							// exclude myself.
							recList.Add(rec);
						}
						System.Collections.Generic.List<bririlin.unity.system.GameDataRecord> findList = new System.Collections.Generic.List<bririlin.unity.system.GameDataRecord
							>();
						// Takes random pairs without replacement. It stops after three pairs or
						// when fewer than two records remain, so findList has an even count of at
						// most six.
						while (findCount > 0 && recList.Count >= 2)
						{
							--findCount;
							int getting = main.Util.Random(recList.Count);
							findList.Add(recList[getting]);
							recList.RemoveAt(getting);
							getting = main.Util.Random(recList.Count);
							findList.Add(recList[getting]);
							recList.RemoveAt(getting);
						}
						res = findList.ToArray();
						for (int c = 0; c < res.Length; ++c)
						{
							// given as character data.
							res[c].Add("d0");
						}
						res = ser.ConnectGameData("t_gamedata_chal", res);
						System.Collections.Generic.List<data.Character[]> list = new System.Collections.Generic.List<data.Character
							[]>();
						// Each d0 blob starts with a character count, followed by one character
						// upload and one plane upload per character. This is the layout mode 14
						// writes. Records without a blob, or with a count outside 0 to 2, are
						// skipped, so list can have an odd length.
						for (int c = 0; c < res.Length; ++c)
						{
							string friendId = res[c].GetString("friendid");
							string otherTeamName = res[c].GetString("t_user.name");
							byte[] dat = res[c].GetData("d0");
							if (dat == null)
							{
								continue;
							}
							java.io.ByteArrayInputStream bais = new java.io.ByteArrayInputStream(
								dat);
							int num = bririlin.unity.util.StreamUtil.ReadInt(bais);
							if (num < 0 || num > 2)
							{
								// each team fills two of the four slots.
								bais.Close();
								continue;
							}
							data.Character[] charas = new data.Character[num];
							for (int d = 0; d < num; ++d)
							{
								charas[d] = new data.Character(-1);
								charas[d].NewGame();
								charas[d].type_ = 2;
								charas[d].DeserializeUpload(bais);
								charas[d].belongTeamId_ = long.Parse(friendId);
								charas[d].belongNumber_ = 0;
								charas[d].belongTeam_ = otherTeamName;
								game.Airplane plane = new game.Airplane();
								plane.DeserializeUpload(bais);
								plane.AdjustAllMagazines();
								plane.durability_ = plane.GetDurabilityMax(true);
								charas[d].plane_ = plane;
							}
							bais.Close();
							list.Add(charas);
						}
						// recorded by one team, designated as other team.
						apdat_.challengeOtherTeams_ = new data.Character[list.Count
							 / 2][];
						for (int c = 0; c < apdat_.challengeOtherTeams_.Length; ++c)
						{
							apdat_.challengeOtherTeams_[c] = new data.Character[4];
							for (int d = 0; d < list[c * 2].Length; ++d)
							{
								apdat_.challengeOtherTeams_[c][0 + d] = list[c * 2][d];
							}
							for (int d = 0; d < list[c * 2 + 1].Length; ++d)
							{
								apdat_.challengeOtherTeams_[c][2 + d] = list[c * 2 + 1][
									d];
							}
						}
						// Partner handling. With tmode 1, one call reads the partner's d0 and
						// writes signal_state 2 and coop = own friend id onto the partner's
						// record. Otherwise, one call reads the partner's d0 and sets signal_state
						// 0 on the player's own record (number 0).
						if (player != null)
						{
							byte[] dat = null;
							if (tmode == 1)
							{
								bririlin.unity.system.GameDataRecord recO = new bririlin.unity.system.GameDataRecord
									(player.friendId_, player.number_);
								recO.Add("d0");
								recO.Add("signal_state", 2L
									);
								recO.Add("coop", (long)ser.GetFriendIdInt());
								recO = ser.ConnectGameData("t_gamedata_chal", recO);
								dat = recO.GetData("d0");
							}
							else
							{
								res = new bririlin.unity.system.GameDataRecord[2];
								res[0] = new bririlin.unity.system.GameDataRecord(player.friendId_, player
									.number_);
								res[0].Add("d0");
								res[1] = new bririlin.unity.system.GameDataRecord(ser.GetFriendIdInt()
									, 0);
								res[1].Add("signal_state", 0L
									);
								res = ser.ConnectGameData("t_gamedata_chal", res);
								dat = res[0].GetData("d0");
							}
							apdat_.challengeCoop_ = player;
							java.io.ByteArrayInputStream bais = new java.io.ByteArrayInputStream(
								dat);
							int num = bririlin.unity.util.StreamUtil.ReadInt(bais);
							// Unlike the opponent list, a bad count here throws. The exception
							// reaches the outer catch and fails the whole mode with thState_ 3.
							if (num < 0 || num > 2)
							{
								bais.Close();
								throw new System.FormatException("invalid character count: " + num);
							}
							// Partner characters take the partner's friend id, number and team
							// name, not values from the blob.
							prepared = new data.Character[num];
							for (int c = 0; c < prepared.Length; ++c)
							{
								prepared[c] = new data.Character(-1);
								data.Character charaC = prepared[c];
								charaC.NewGame();
								charaC.type_ = 2;
								charaC.DeserializeUpload(bais);
								charaC.belongTeamId_ = player.friendId_;
								charaC.belongNumber_ = player.number_;
								charaC.belongTeam_ = player.teamName_;
								game.Airplane plane = new game.Airplane();
								plane.DeserializeUpload(bais);
								plane.AdjustAllMagazines();
								plane.durability_ = plane.GetDurabilityMax(true);
								charaC.plane_ = plane;
							}
							bais.Close();
						}
					}
					// create field.
					{
						// The field is built from the quest when there is one, otherwise from the
						// stage. save_.ints 26 to 29 then receive area id, stage id, quest id (or
						// -1) and -1.
						apdat_.field_ = new game.field.Field();
						if (quest_ != null)
						{
							apdat_.field_.Init(area_, quest_);
						}
						else
						{
							apdat_.field_.Init(area_, stage_);
						}
						apdat_.save_.ints[26] = ((bririlin.unity.util.SecureInt)area_.id_);
						apdat_.save_.ints[27] = ((bririlin.unity.util.SecureInt)stage_.
							id_);
						apdat_.save_.ints[28] = ((bririlin.unity.util.SecureInt)(-1));
						apdat_.save_.ints[29] = ((bririlin.unity.util.SecureInt)(-1));
						if (quest_ != null)
						{
							apdat_.save_.ints[28] = ((bririlin.unity.util.SecureInt)quest_.
								id_);
						}
						// load image.
						int RES_STAGE = 0;
						int RES_CREATURE = 1;
						int RES_COUNT = 2;
						// set content directory.
						string[][] fileList = new string[][] { apdat_.stageImageFiles_
							, apdat_.creatureImageFiles_ };
						// sets to load the image.
						bool[][] loadList = new bool[RES_COUNT][];
						for (int c = 0; c < fileList.Length; ++c)
						{
							loadList[c] = new bool[fileList[c].Length];
						}
						{
							// Entries of -1 in the field's used-chip list are skipped. Every other
							// chip's seb is passed to RegistLoadImage together with the stage file
							// list and flags.
							int[] chipList = apdat_.field_.GetUsingSebList();
							for (int c = 0; c < chipList.Length; ++c)
							{
								if (chipList[c] != -1)
								{
									RegistLoadImage(apdat_.resStage_.seb[chipList[c]], fileList
										[RES_STAGE], loadList[RES_STAGE]);
								}
							}
						}
						// obtain a list of planes used battle.
						java.util.Vector planeList = new java.util.Vector();
						for (int c = 0; c < apdat_.battleTeam_.Length; ++c)
						{
							data.Character testCh = apdat_.battleTeam_[c];
							if (testCh == null)
							{
								continue;
							}
							if (testCh.plane_ != null)
							{
								planeList.AddElement(testCh.plane_);
							}
						}
						for (int c = 0; c < prepared.Length; ++c)
						{
							// consort characters.
							if (prepared[c] != null && prepared[c].plane_ != null)
							{
								planeList.Add(prepared[c].plane_);
							}
						}
						// challengeOtherTeams_ is iterated on every path, so outside the lobby it
						// must already hold an array, which may be empty.
						for (int c = 0; c < apdat_.challengeOtherTeams_.Length; ++c)
						{
							for (int d = 0; d < apdat_.challengeOtherTeams_[c].Length
								; ++d)
							{
								if (apdat_.challengeOtherTeams_[c][d] != null && apdat_.challengeOtherTeams_[c]
									[d].plane_ != null)
								{
									planeList.Add(apdat_.challengeOtherTeams_[c][d].plane_);
								}
							}
						}
						if (!apdat_.Check(4))
						{
							// draw static pseudo-aircraft in order to be used if the airplane has expired.
							data.Character test = apdat_.characters_[1];
							planeList.AddElement(test.MakeDefaultAirplane(true));
						}
						// other airplanes in battle.
						for (int c = 0; c < apdat_.field_.mapchips_.Length; ++c)
						{
							for (int d = 0; d < apdat_.field_.mapchips_[c].Length
								; ++d)
							{
								game.field.FieldChip fc = apdat_.field_.mapchips_[c]
									[d];
								// Chips with eventId_ at or above TYPE_PAWN_SHOP refer to
								// mapEventData_ at eventId_ - TYPE_PAWN_SHOP. Events in state 2,
								// or without a character, add no plane.
								if (fc != null && fc.eventId_ >= TYPE_PAWN_SHOP)
								{
									MapEventData mev = apdat_.mapEventData_[fc.eventId_ - TYPE_PAWN_SHOP
										];
									if (mev.state_ != 2 && mev.chara_ != -1)
									{
										Character chara = apdat_.characters_[mev.chara_];
										if (chara != null && chara.plane_ != null)
										{
											planeList.AddElement(chara.plane_);
										}
									}
								}
							}
						}
						game.Airplane[] plays = new game.Airplane[planeList.Size
							()];
						for (int c = 0; c < planeList.Size(); ++c)
						{
							plays[c] = ((game.Airplane)planeList.ElementAt(c));
						}
						data.CreatureData[] crs = apdat_.field_.GetUsingCreatureList
							();
						// sets to use the shape data.
						bool[] usShape = new bool[apdat_.airplaneShapeFiles_.Length
							];
						bool[] usShape2 = new bool[apdat_.creatureShapeFiles_.Length
							];
						for (int c = 0; c < plays.Length; ++c)
						{
							usShape[plays[c].GetShapeIndex()] = true;
						}
						for (int c = 0; c < crs.Length; ++c)
						{
							usShape2[crs[c].GetShapeIndex()] = true;
						}
						// release the shape data other than used.
						// load the shape used.
						java.util.Vector unloadShape = new java.util.Vector();
						java.util.Vector loadShape = new java.util.Vector();
						for (int c = 0; c < apdat_.airplaneShape_.Length; ++c)
						{
							if (apdat_.airplaneShape_[c] != null && !usShape[c])
							{
								apdat_.airplaneShape_[c] = null;
							}
							if (apdat_.airplaneShape_[c] == null && usShape[c])
							{
								unloadShape.AddElement(new java.lang.JInteger(c));
							}
						}
						for (int c = 0; c < apdat_.creatureShape_.Length; ++c)
						{
							if (apdat_.creatureShape_[c] != null && !usShape2[c])
							{
								apdat_.creatureShape_[c] = null;
							}
							if (apdat_.creatureShape_[c] == null && usShape2[c])
							{
								loadShape.AddElement(new java.lang.JInteger(c));
							}
						}
						apdat_.LoadShapeData(main.Util.IntegerVectorToIntAry(unloadShape
							), main.Util.IntegerVectorToIntAry(loadShape));
						// Every used creature gets Use(). A creature with an image index flags
						// that index directly; one without registers its seb against the creature
						// file list.
						for (int c = 0; c < crs.Length; ++c)
						{
							CreatureData crd = crs[c];
							crd.Use();
							if (crd.image_ != -1)
							{
								loadList[RES_CREATURE][crd.image_] = true;
							}
							else
							{
								// load the file.
								RegistLoadImage(crd.GetSeb(), fileList[RES_CREATURE], loadList[RES_CREATURE
									]);
							}
						}
						// Image work is posted to the UI thread. It first disposes and nulls every
						// stage and creature image, then loads only the flagged files. Anything
						// not flagged ends up null.
						bririlin.unity.ui.IApplication.GetCurrentApp().RunOnUiThread(
							new System.Threading.ThreadStart(() =>
							{
								// release all the image.
								for (int i = apdat_.resStage_.img.Length - 1; i >= 0; --i)
								{
									if (apdat_.resStage_.img[i] != null)
									{
										apdat_.resStage_.img[i].Dispose();
									}
									apdat_.resStage_.img[i] = null;
								}
								for (int i = apdat_.creatureImages_.Length - 1; i >= 0; --i)
								{
									if (apdat_.creatureImages_[i] != null)
									{
										apdat_.creatureImages_[i].Dispose();
									}
									apdat_.creatureImages_[i] = null;
								}
								// load the image.
								for (int kind = 0; kind < loadList.Length; ++kind)
								{
									// A kind with no flagged file is skipped without opening an
									// archive.
									int countLoad = 0;
									for (int i = 0; i < loadList[kind].Length; ++i)
									{
										if (loadList[kind][i])
										{
											++countLoad;
										}
									}
									if (countLoad <= 0)
									{
										continue;
									}
									bririlin.unity.util.JarInflater jarIns = null;
									try
									{
										// One JarInflater is opened per kind: stage images come
										// from ReadRecord(1, 4) and creature images from
										// "creature". The finally block closes it even if a load
										// throws.
										if (kind == RES_STAGE)
										{
											jarIns = new bririlin.unity.util.JarInflater(bririlin.unity.io.RecordStore.ReadRecord(1, 4));
										}
										else
										{
											if (kind == RES_CREATURE)
											{
												jarIns = new bririlin.unity.util.JarInflater("creature");
											}
										}
										for (int i = 0; i < loadList[kind].Length; ++i)
										{
											if (!loadList[kind][i])
											{
												continue;
											}
											string getName = fileList[kind][i];
											// no image given, load default image.
											if (kind == RES_CREATURE && java.lang.StringEx.Length(getName) == 0)
											{
												getName = apdat_.GetDefaultCreatureImageFile(i);
											}
											bririlin.unity.ui.Image shot = bririlin.unity.ui.Image.Load(jarIns.GetData(getName),
												bririlin.unity.ui.Image.Format.PNG, bririlin.unity.ui.Image.Filter.NEAREST);
											// The optimisation file shares the image's base name
											// with an .opt extension, and it is applied only when
											// the archive contains it.
											string opt = main.Util.GetFileNameWithoutExtension(getName) + ".opt";
											// optimized file.
											if (jarIns.Exist(opt))
											{
												shot.LoadOptimize(jarIns.GetData(opt), null);
											}
											// regist by kind.
											if (kind == RES_STAGE)
											{
												apdat_.resStage_.img[i] = shot;
											}
											else
											{
												if (kind == RES_CREATURE)
												{
													apdat_.creatureImages_[i] = shot;
												}
											}
										}
									}
									finally
									{
										if (jarIns != null)
										{
											jarIns.Close();
										}
										jarIns = null;
									}
								}
							}), true);
					}
					// Partner characters are registered as new characters and placed into battle
					// slots 2 and 3 (2 + c with c below 2). SetTeamUnit is then called for each of
					// those slots.
					for (int c = 0; c < prepared.Length; ++c)
					{
						// add definition.
						apdat_.AddNewCharacter(prepared[c]);
						// add prepared characters.
						apdat_.battleTeam_[2 + c] = prepared[c];
						apdat_.field_.SetTeamUnit(2 + c);
					}
					// The sortie is ready: a failed upload below no longer stops its departure.
					thResult_ = apdat_.field_;
					// update the status of each beginner character.
					if (!area_.IsChallenge())
					{
						// Outside challenge areas, the pupils' server records are refreshed. The
						// records are fetched by pupil number, asking only for chara_id.
						java.util.Vector recVec = new java.util.Vector();
						ser = system.BririlinService.GetInstance();
						for (int c = 0; c < apdat_.pupilList_.Size(); ++c)
						{
							data.Character pupil = ((data.Character)apdat_.pupilList_.ElementAt
								(c));
							bririlin.unity.system.GameDataRecord recB = new bririlin.unity.system.GameDataRecord(pupil
								.pupilNumber_);
							recB.Add("chara_id");
							recVec.AddElement(recB);
						}
						bririlin.unity.system.GameDataRecord[] recs = new bririlin.unity.system.GameDataRecord
							[recVec.Size()];
						for (int c = 0; c < recs.Length; ++c)
						{
							recs[c] = ((bririlin.unity.system.GameDataRecord)recVec.ElementAt(c));
						}
						recs = ser.ConnectGameData(recs);
						recVec.RemoveAllElements();
						for (int c = 0; c < recs.Length; ++c)
						{
							bririlin.unity.system.GameDataRecord rec = recs[c];
							if (recs[c].Exist())
							{
								Character chB = apdat_.GetPupil(recs[c].GetNumber());
								// A record whose pupil is gone, or whose chara id no longer
								// matches, has its gifts zeroed and is marked not alive. Every
								// existing record gets current 0.
								if (chB == null || chB.id_ != recs[c].GetValue("chara_id"))
								{
									rec.Add("gift_gold", 0L);
									rec.Add("gift_point", 0L);
									rec.Add("gift_medal", 0L);
									rec.Add("is_alive", 0L);
								}
								rec.Add("current", 0L);
								recVec.AddElement(rec);
							}
						}
						// ("current", 1). Shouldn't set to pupils what aren't used.
						data.Character tmpPup = apdat_.GetPupil();
						if (tmpPup != null)
						{
							game.Airplane pla = null;
							for (int c = 0; c < apdat_.battleTeam_.Length; ++c)
							{
								if (apdat_.battleTeam_[c] == tmpPup)
								{
									pla = tmpPup.plane_;
								}
							}
							for (int c = 0; c < apdat_.battleTeam_.Length && pla == null; ++c)
							{
								if (apdat_.battleTeam_[c] != null)
								{
									pla = apdat_.battleTeam_[c].plane_;
								}
							}
							java.util.Vector vecT = new java.util.Vector();
							for (int c = 0; c < tmpPup.skillLevel_.Length; ++c)
							{
								if (tmpPup.skillLevel_[c] > 0)
								{
									vecT.AddElement(new int[] { c, tmpPup.skillLevel_[c] });
								}
							}
							byte[] charaDat = null;
							byte[] planeDat = null;
							java.io.ByteArrayOutputStream baos = null;
							try
							{
								baos = new java.io.ByteArrayOutputStream();
								tmpPup.SerializeUpload(baos);
								charaDat = baos.ToByteArray();
							}
							finally
							{
								if (baos != null)
								{
									baos.Close();
								}
								baos = null;
							}
							// totalBullets is the sum of GetUseMax over the non-null entries of
							// parts_[1]. It is uploaded as "bullets", the column mode 0 uses to
							// score and filter helpers.
							int totalBullets = 0;
							try
							{
								baos = new java.io.ByteArrayOutputStream();
								pla.SerializeUpload(baos);
								planeDat = baos.ToByteArray();
								// calculates the number of ammunition.
								for (int c = 0; c < pla.parts_[1].Length; ++c)
								{
									if (pla.parts_[1][c] != null)
									{
										totalBullets += pla.parts_[1][c].GetUseMax();
									}
								}
							}
							finally
							{
								if (baos != null)
								{
									baos.Close();
								}
								baos = null;
							}
							data.JobData job = tmpPup.GetJob();
							bririlin.unity.system.GameDataRecord tmpRec = null;
							// tmpRec is the fetched record with the pupil's number. Because the
							// same object was already given current 0 above, setting current 1
							// here replaces that value.
							for (int c = 0; c < recs.Length; ++c)
							{
								if (recs[c].GetNumber() == tmpPup.pupilNumber_)
								{
									tmpRec = recs[c];
									break;
								}
							}
							int helpRank = tmpPup.GetHelperRank();
							// These columns (v0, fv, field, plane_id, bullets, chara_code,
							// plane_code, is_alive) are the ones mode 0's search and scoring read.
							tmpRec.Add("v0", tmpPup.level_);
							tmpRec.Add("fv", helpRank);
							tmpRec.Add("job", tmpPup.job_);
							tmpRec.Add("field", area_.id_);
							tmpRec.Add("mercenary_type", job.GetMercenaryType());
							tmpRec.Add("mercenary_cost", tmpPup.GetMercenaryCost());
							tmpRec.Add("bullets", totalBullets);
							tmpRec.Add("chara_code", data.Character.UPLOAD_CODE);
							tmpRec.Add("plane_code", 2L);
							tmpRec.Add("chara_id", tmpPup.id_);
							tmpRec.Add("plane_id", pla.modelId_);
							tmpRec.Add("current", 1L);
							tmpRec.Add("s_name", tmpPup.name_);
							tmpRec.Add("d0", charaDat);
							tmpRec.Add("d1", planeDat);
							tmpRec.Add("is_alive", 1L);
							// The record is already in recVec when the server returned it, so this
							// check keeps it from being uploaded twice.
							if (!recVec.Contains(tmpRec))
							{
								recVec.AddElement(tmpRec);
							}
						}
						// point of each helper character.
						Character heCh = apdat_.battleTeam_[apdat_.battleTeam_.Length
							 - 1];
						if (heCh != null && heCh.plane_ != null && heCh.belongTeamId_ != -1)
						{
							bool isFriend = false;
							int[] helpLog = apdat_.GetHelperLog((int)heCh.belongTeamId_
								, heCh.belongNumber_, heCh.belongCharaId_);
							if (helpLog != null && helpLog[3] == apdat_.GetDate())
							{
								// recent date.
								isFriend = true;
							}
							bririlin.unity.system.GameDataRecord rec = new bririlin.unity.system.GameDataRecord((int
								)heCh.belongTeamId_, heCh.belongNumber_);
							rec.Add("helper", "helper+1");
							rec.Add("gift_point", "gift_point+1");
							if (apdat_.CheckFriend(heCh.belongTeamId_))
							{
								// reward of friend.
								rec.Add("gift_medal", "gift_medal+5");
							}
							recVec.AddElement(rec);
						}
						// point of mercenary.
						for (int c = 0; c < apdat_.battleTeam_.Length; ++c)
						{
							Character merCh = apdat_.battleTeam_[c];
							if (merCh != null && merCh.IsMercenary())
							{
								if (!apdat_.CheckFriend(merCh.belongTeamId_))
								{
									// not friend.
									continue;
								}
								bririlin.unity.system.GameDataRecord rec = new bririlin.unity.system.GameDataRecord((int
									)merCh.belongTeamId_, merCh.belongNumber_);
								rec.Add("gift_medal", "gift_medal+5");
								// reward of friend.
								recVec.AddElement(rec);
							}
						}
						// upload updates.
						if (recVec.Size() > 0)
						{
							recs = new bririlin.unity.system.GameDataRecord[recVec.Size()];
							for (int c = 0; c < recs.Length; ++c)
							{
								recs[c] = ((bririlin.unity.system.GameDataRecord)recVec.ElementAt(c));
							}
							ser.ConnectGameData(recs);
						}
					}
					// wait for the presentation.
					long wait = 500 - (java.lang.JSystem.CurrentTimeMillis() - tm);
					if (wait > 0)
					{
						java.lang.JThread.Sleep(wait);
					}
				}
				else if (thMode_ == 2)
				{
					// initialization of Airplane Show.
					long tm = java.lang.JSystem.CurrentTimeMillis();
					java.util.Vector planeVec = new java.util.Vector();
					// Copies list2_ so the ascending sort below leaves the original order intact.
					int[] list2 = new int[list2_.Length];
					for (int c = 0; c < list2_.Length; ++c)
					{
						list2[c] = list2_[c];
					}
					for (int i = 0; i < list2.Length - 1; ++i)
					{
						for (int j = list2.Length - 1; j > i; --j)
						{
							if (list2[j - 1] > list2[j])
							{
								main.Util.ArrayChange(list2, j - 1, j);
							}
						}
					}
					java.util.Vector eneRep = new java.util.Vector();
					for (int c = 0; c < list2.Length; ++c)
					{
						int index = list2[c];
						// draw actual picture of lottery list whenever initializing the screen.
						game.DataPack dp = MakeLotteryItem(qlist1_[index][3] == 1);
						int[] liQS = new int[11];
						eneRep.AddElement(new object[] { dp, liQS, null });
						game.Airplane pla = dp.GetPlane();
						if (pla != null)
						{
							planeVec.AddElement(pla);
						}
					}
					game.Airplane[] plains = new game.Airplane[planeVec.Size()
						];
					for (int c = 0; c < planeVec.Size(); ++c)
					{
						plains[c] = ((game.Airplane)planeVec.ElementAt(c));
					}
					// Planes of items that have one are passed together to UpdateAirplaneResource.
					apdat_.UpdateAirplaneResource(plains);
					ary1_ = new java.util.Vector();
					ary3_ = new java.util.Vector();
					// With lot_.type_ 1, every entry gets its own vector in ary3_. Otherwise ary3_
					// holds a single vector with all entries. ary1_ is reset to empty either way.
					if (lot_.type_ == 1)
					{
						for (int c = 0; c < eneRep.Size(); ++c)
						{
							java.util.Vector vec = new java.util.Vector();
							vec.AddElement(eneRep.ElementAt(c));
							ary3_.AddElement(vec);
						}
					}
					else
					{
						ary3_.AddElement(eneRep);
					}
					// wait for the presentation.
					long wait = 500 - (java.lang.JSystem.CurrentTimeMillis() - tm);
					if (wait > 0)
					{
						java.lang.JThread.Sleep(wait);
					}
				}
				else if (thMode_ == 3)
				{
					// register the team name.
					system.BririlinService ser = system.BririlinService.GetInstance
						();
					// Mode 3 registers the team name built from text_ with the friend server. The
					// team name is saved in sysSave_.strs[10], the value mode 1 compares against,
					// and SetFriendName gets the raw text_.
					system.friend.MyFriend fService = system.friend.MyFriend.
						GetInstance();
					string teamName = apdat_.GetTeamName(text_);
					fService.CgiRegistFriend(teamName, fService.friSave_.ints
						[1].Get());
					fService.SetFriendName(text_);
					apdat_.sysSave_.strs[10] = (bririlin.unity.util.SecureString)teamName;
					ser.Save();
				}
				else if (thMode_ == 4)
				{
					// interview to be hired.
					system.BririlinService ser = system.BririlinService.GetInstance
						();
					// Mode 4 builds a recruitment posting from the friends' field characters.
					system.friend.MyFriend fService = system.friend.MyFriend.
						GetInstance();
					int charaId = java.lang.JInteger.ParseInt(fService.GetFriendID
						());
					int st = list1_[0];
					// stage no to require personality.
					int rank = list1_[1];
					// rank of recruit. 1 to 4.
					long minCost = 0;
					// Costs are rounded down to multiples of 50. Example: lngs[1] = 12345 with a
					// ratio of 30 gives 12345*30/100 = 3703, then 3703/50*50 = 3700. Rank 0 keeps
					// minCost 0, and maxCost is passed through ClampMin with 500.
					// MERCENARYREQUIRE_COST_RATIOS needs an entry at rank.
					if (0 <= rank - 1)
					{
						minCost = main.AppData.ClampMin((long)apdat_.save_.lngs[1] *
							 MERCENARYREQUIRE_COST_RATIOS[rank - 1] / 100 / 50 * 50, 
							0);
					}
					long maxCost = main.AppData.ClampMin((long)apdat_.save_.lngs
						[1] * MERCENARYREQUIRE_COST_RATIOS[rank] / 100 / 50 * 50, 
						500);
					// to simplify the cost allocation, convert the values to the multiples of 50.
					long avgCost = minCost + (maxCost - minCost) / 2;
					java.util.Vector fRecVec = new java.util.Vector();
					// Asks for field slots 0 to 2 of every friend. Only records that exist and
					// have is_alive 1 remain in fRecVec.
					for (int c = 0; c < fService.friendList_.Size(); ++c)
					{
						system.friend.ui.Friend fri = ((system.friend.ui.Friend
							)fService.friendList_.ElementAt(c));
						int friendId = java.lang.JInteger.ParseInt(fri.friendId_
							.Get());
						for (int d = 0; d < 3; ++d)
						{
							// three field cards as the maximum.
							fRecVec.AddElement(new bririlin.unity.system.GameDataRecord(friendId, d));
						}
					}
					if (fRecVec.Size() > 0)
					{
						bririlin.unity.system.GameDataRecord[] friendRecs = new bririlin.unity.system.GameDataRecord
							[fRecVec.Size()];
						for (int c = 0; c < friendRecs.Length; ++c)
						{
							friendRecs[c] = ((bririlin.unity.system.GameDataRecord)fRecVec.ElementAt
								(c));
							friendRecs[c].Add("number");
							friendRecs[c].Add("chara_id");
							friendRecs[c].Add("mercenary_cost");
							friendRecs[c].Add("is_alive");
						}
						friendRecs = ser.ConnectGameData(friendRecs);
						fRecVec.RemoveAllElements();
						for (int c = 0; c < friendRecs.Length; ++c)
						{
							if (friendRecs[c] != null && friendRecs[c].Exist() && friendRecs[c].
								GetValue("is_alive") == 1)
							{
								fRecVec.AddElement(friendRecs[c]);
							}
						}
					}
					int[] problems = new int[fRecVec.Size()];
					// charaProb is the same Vector object as fRecVec. Shuffling and sorting it
					// therefore reorders fRecVec, which the selection loop below reads.
					java.util.Vector charaProb = fRecVec;
					// shuffle array.
					for (int c = 0; c < charaProb.Size(); ++c)
					{
						main.Util.ArrayChange(charaProb, c, main.Util.Random(charaProb.Size
							()));
					}
					problems = new int[charaProb.Size()];
					// Fit categories: 3 for a cost inside [minCost, maxCost), 2 for a cost below
					// minCost, 1 for a cost above maxCost but within lngs[1], and 0 for a cost
					// above lngs[1].
					for (int c = 0; c < problems.Length; ++c)
					{
						bririlin.unity.system.GameDataRecord tmpCh = ((bririlin.unity.system.GameDataRecord
							)charaProb.ElementAt(c));
						long cost = tmpCh.GetValue("mercenary_cost");
						if (minCost <= cost && cost < maxCost)
						{
							// fits within the compensation range.
							problems[c] = 3;
						}
						else
						{
							if (cost < minCost)
							{
								// shortage of compensation range.
								problems[c] = 2;
							}
							else
							{
								if ((long)apdat_.save_.lngs[1] < cost)
								{
									// overspends. need to exclude.
									problems[c] = 0;
								}
								else
								{
									// over the range of compensation.
									problems[c] = 1;
								}
							}
						}
					}
					// sorting by priority.
					for (int c = 0; c < problems.Length - 1; ++c)
					{
						// Descending bubble sort that swaps categories and records together.
						// Strict comparison keeps the shuffled order within each category.
						for (int d = problems.Length - 1; d > c; --d)
						{
							if (problems[d - 1] < problems[d])
							{
								main.Util.ArrayChange(problems, d - 1, d);
								main.Util.ArrayChange(charaProb, d - 1, d);
							}
						}
					}
					// The number of applicants is an Easing value of save_.ints[24] - 1 plus a
					// random offset. The first that many sorted records are taken.
					int provables = bririlin.unity.graph.Graph.Easing(4, 8, 5, ((
						int)apdat_.save_.ints[24]) - 1, 0) + main.Util.Random(3);
					java.util.Vector questVec = new java.util.Vector();
					for (int c = 0; c < fRecVec.Size() && questVec.Size() <
						 provables; ++c)
					{
						questVec.AddElement(fRecVec.ElementAt(c));
					}
					// The player's own entries and already-hired friends are removed after the
					// count is applied, so fewer applicants than provables can remain.
					for (int c = questVec.Size() - 1; c >= 0; --c)
					{
						bririlin.unity.system.GameDataRecord rec = (bririlin.unity.system.GameDataRecord
							)questVec.ElementAt(c);
						if (rec.GetFriendId() == charaId || apdat_.CheckMercenaryFriend
							(rec.GetFriendId()))
						{
							// exclude myself, friends already have been hired.
							questVec.RemoveElementAt(c);
						}
					}
					bririlin.unity.system.GameDataRecord[] reqRecs = new bririlin.unity.system.GameDataRecord
						[questVec.Size()];
					for (int c = questVec.Size() - 1; c >= 0; --c)
					{
						reqRecs[c] = ((bririlin.unity.system.GameDataRecord)questVec
							.ElementAt(c));
						// obtains names and data of the character.
						reqRecs[c].Add("t_user.name");
						reqRecs[c].Add("d0");
					}
					reqRecs = ser.ConnectGameData(reqRecs);
					java.util.Vector application = new java.util.Vector();
					for (int c = 0; c < reqRecs.Length; ++c)
					{
						bririlin.unity.system.GameDataRecord tmpRec = reqRecs[c];
						if (!tmpRec.Exist())
						{
							continue;
						}
						// Each applicant is packed as long friend id, string team name, int
						// number, int chara id, then the raw d0 bytes. Readers of recruitEntry_
						// must parse in this order.
						java.io.ByteArrayOutputStream baos = new java.io.ByteArrayOutputStream();
						bririlin.unity.util.StreamUtil.WriteLong(baos, tmpRec.GetFriendId
							());
						bririlin.unity.util.StreamUtil.WriteString(baos, tmpRec.GetString("t_user.name")
							);
						bririlin.unity.util.StreamUtil.WriteInt(baos, tmpRec.GetNumber());
						bririlin.unity.util.StreamUtil.WriteInt(baos, ((int)tmpRec.GetValue(
							"chara_id")));
						bririlin.unity.util.StreamUtil.Write(baos, tmpRec.GetData("d0"
							));
						application.AddElement(baos.ToByteArray());
						baos.Close();
					}
					// register to AppData.
					apdat_.recruitRequire_ = main.Util.ArrayCopy(list1_);
					apdat_.recruitUser_ = text_;
					apdat_.recruitEntry_ = new byte[application.Size()][];
					for (int c = 0; c < application.Size(); ++c)
					{
						apdat_.recruitEntry_[c] = ((byte[])application.ElementAt
							(c));
					}
					apdat_.recruitTimeMax_ = 1800000;
					// 30 minutes.
					apdat_.recruitBegin_ = main.AppData.GetTimeMillis();
				}
				else if (thMode_ == 5)
				{
					// return the mercenaries hired.
					system.friend.MyFriend fService = system.friend.MyFriend.
						GetInstance();
					// Mode 5 rewards the team a returned mercenary came from. With type_ 16 the
					// character comes from the DataPack at page_; with TYPE_MERCENARY_EXPIRED it
					// comes from characters_[list1_[page_]].
					data.Character mCh = null;
					int cost = 0;
					if (type_ == 16)
					{
						game.DataPack dP = (game.DataPack)ary1_.ElementAt(page_
							);
						mCh = dP.GetChara();
						cost = dP.opt_[0];
					}
					else
					{
						if (type_ == TYPE_MERCENARY_EXPIRED)
						{
							mCh = apdat_.characters_[list1_[page_]];
							cost = value1_;
						}
					}
					// Characters without a source team, or from the player's own team, send
					// nothing.
					if (mCh.belongTeamId_ != -1 && mCh.belongTeamId_ != java.lang.JLong
						.ParseLong(fService.GetFriendID()))
					{
						// original teams.
						bool isFriend = false;
						int[] mercLog = apdat_.GetMercenaryLog((int)mCh.belongTeamId_
							, mCh.belongNumber_, mCh.belongCharaId_);
						// If the mercenary log is dated today, the 300-medal bonus is withheld.
						// The mercenary count and gold (cost / TYPE_PAWN_SHOP) are still added.
						if (mercLog != null && mercLog[3] == apdat_.GetDate())
						{
							// date.
							isFriend = true;
						}
						bririlin.unity.system.GameDataRecord rec = new bririlin.unity.system.GameDataRecord((int
							)mCh.belongTeamId_, mCh.belongNumber_);
						rec.Add("mercenary", "mercenary+1");
						rec.Add("gift_gold", "gift_gold+" + mCh.GetMercenaryCost() / TYPE_PAWN_SHOP
							);
						if (!isFriend)
						{
							// not consecutive.
							rec.Add("gift_medal", "gift_medal+300");
						}
						system.BririlinService ser = system.BririlinService.GetInstance
							();
						ser.ConnectGameData(rec);
					}
				}
				else if (thMode_ == 6)
				{
					// Mode 6 builds an airplane in the paint colour value1_, then polls every 10
					// ms until 2000 ms have passed.
					long tm = java.lang.JSystem.CurrentTimeMillis();
					game.Airplane pla = new game.Airplane();
					pla.Init(airplane_.GetData(), data.AirplaneData.PAINTCOLOR
						[value1_][pla.GetData().colorPattern_]);
					// wait for the presentation.
					while (java.lang.JSystem.CurrentTimeMillis() - tm < 2000)
					{
						java.lang.JThread.Sleep(10);
					}
				}
				else if (thMode_ == 7)
				{
					// send a friend request.
					long tm = java.lang.JSystem.CurrentTimeMillis();
					system.friend.MyFriend fService = system.friend.MyFriend.
						GetInstance();
					// Mode 7 sends a friend request to the team chara_ came from and lasts at
					// least 1000 ms.
					fService.CgiApplyFriend(chara_.GetBelongTeamId());
					// wait for the presentation.
					while (java.lang.JSystem.CurrentTimeMillis() - tm < 1000)
					{
						java.lang.JThread.Sleep(10);
					}
				}
				else if (thMode_ == 8)
				{
					// Mode 8 records a rating value1_ on the source team's record as "es" +
					// value1_ incremented by 1. Ratings of 2 add 1 gift point and ratings of 3 or
					// more add 2.
					long tm = java.lang.JSystem.CurrentTimeMillis();
					if (chara_.belongTeamId_ != -1)
					{
						string key = "es" + value1_;
						int pointC = 0;
						if (value1_ == 2)
						{
							pointC = 1;
						}
						else
						{
							if (value1_ >= 3)
							{
								pointC = 2;
							}
						}
						bririlin.unity.system.GameDataRecord rec = new bririlin.unity.system.GameDataRecord((int
							)chara_.belongTeamId_, chara_.belongNumber_);
						rec.Add(key, key + "+1");
						if (pointC > 0)
						{
							rec.Add("gift_point", "gift_point+" + pointC);
						}
						system.BririlinService.GetInstance().ConnectGameData(rec);
					}
					// Minimum durations: 500 ms by default, 1500 ms for a rating of 2 and 3000 ms
					// for 3. Ratings above 3 fall back to 500 ms.
					long wait = 500;
					if (value1_ == 2)
					{
						wait = 1500;
					}
					if (value1_ == 3)
					{
						wait = 3000;
					}
					// wait for the presentation.
					while (java.lang.JSystem.CurrentTimeMillis() - tm < wait)
					{
						java.lang.JThread.Sleep(10);
					}
				}
				else if (thMode_ == 9)
				{
					system.BririlinService ser = system.BririlinService.GetInstance
						();
					// Mode 9 registers valueL1_ as a score string, and the server's reply becomes
					// thResult_.
					thResult_ = ser.ConnectRegistScore("0", java.lang.JString
						.ValueOf(valueL1_), "0");
				}
				else if (thMode_ == 14 || thMode_ == 15)
				{
					// get the challenge list of other teams.
					long tm = java.lang.JSystem.CurrentTimeMillis();
					// Mode 14 first uploads the player's challenge entry. After that, modes 14 and
					// 15 both fetch the lobby list.
					if (thMode_ == 14)
					{
						// regist given status.
						system.BririlinService ser = system.BririlinService.GetInstance
							();
						bririlin.unity.system.GameDataRecord rec = new bririlin.unity.system.GameDataRecord(ser.GetFriendIdInt
							(), 0);
						System.Collections.Generic.List<data.Character> charas = new System.Collections.Generic.List<data.Character
							>();
						// add pupil characters entering in challenge.
						for (int c = 0; c < 2; ++c)
						{
							data.Character chara2 = apdat_.battleTeam_[c];
							if (chara2 != null && chara2.plane_ != null)
							{
								charas.Add(chara2);
							}
						}
						// s_info starts with save_.ints[TYPE_SKILL_SELECT], then adds
						// "|name,gender,head,job,level,info" per character. info joins equipped
						// skills with "&" and adds "@level" to each skill other than -1, so skill
						// 3 at level 2 followed by an empty slot gives "3@2&-1".
						string charaList = string.Empty + (apdat_.save_.ints[TYPE_SKILL_SELECT]);
						for (int c = 0; c < charas.Count; ++c)
						{
							data.Character chara2 = charas[c];
							string info = string.Empty;
							for (int d = 0; d < chara2.GetEquipSkillMax(); ++d)
							{
								if (d != 0)
								{
									info += "&";
								}
								info += chara2.equipSkill_[d];
								if (chara2.equipSkill_[d] != -1)
								{
									info = info + "@" + chara2.skillLevel_[chara2.equipSkill_[d]];
								}
							}
							charaList = charaList + "|" + chara2.name_ + "," + chara2
								.gender_ + "," + chara2.head_ + "," + chara2.job_ + "," 
								+ chara2.level_ + "," + info;
						}
						rec.Add("s_info", charaList);
						rec.Add("rank", (long)(int)apdat_.save_.ints[24]);
						rec.Add("stage", (long)stage_.stageNo_);
						rec.Add("chara_code", (long)data.Character.UPLOAD_CODE);
						rec.Add("plane_code", 2L);
						rec.Add("is_alive", 1L);
						java.io.ByteArrayOutputStream baos = new java.io.ByteArrayOutputStream
							();
						// d0 layout: count, then for each character its upload followed by its
						// plane upload. Mode 1's lobby path reads this back and accepts counts of
						// 0 to 2.
						bririlin.unity.util.StreamUtil.WriteInt(baos, charas.Count);
						// write the number of Characters first.
						for (int c = 0; c < charas.Count; ++c)
						{
							data.Character chara2 = charas[c];
							chara2.SerializeUpload(baos);
							chara2.plane_.SerializeUpload(baos);
						}
						rec.Add("d0", baos.ToByteArray());
						ser.ConnectGameData("t_gamedata_chal", rec);
					}
					bririlin.unity.system.GameDataRecord[] res = GetLobbyList();
					bririlin.unity.system.GameDataRecord cooRec = null;
					// check the challenge that other team hasn't canceled.
					if ((int)apdat_.save_.ints[TYPE_CARD_REPAINT] == 1)
					{
						cooRec = GetMyCoop();
					}
					thResult_ = new object[] { res, cooRec };
					// wait for the presentation.
					long wait = 500 - (java.lang.JSystem.CurrentTimeMillis() 
						- tm);
					if (wait > 0)
					{
						java.lang.JThread.Sleep(wait);
					}
				}
				else if (thMode_ == 16)
				{
					// force to approve.
					long tm = java.lang.JSystem.CurrentTimeMillis();
					// Mode 16 sets signal_state 1 and a server-side date on the player's own
					// challenge record (number 0), and stores the local time in save_.lngs[26].
					system.BririlinService ser = system.BririlinService.GetInstance
						();
					bririlin.unity.system.GameDataRecord rec = new bririlin.unity.system.GameDataRecord(ser.GetFriendIdInt
						(), 0);
					rec.Add("signal_state", 1L);
					rec.Add("signal_date", "now()");
					ser.ConnectGameData("t_gamedata_chal", rec);
					apdat_.save_.lngs[26] = ((bririlin.unity.util.SecureLong)main.AppData
						.GetTimeMillis());
					long wait = 500 - (java.lang.JSystem.CurrentTimeMillis() 
						- tm);
					if (wait > 0)
					{
						java.lang.JThread.Sleep(wait);
					}
				}
				else if (thMode_ == 17)
				{
					// cancel with force.
					long tm = java.lang.JSystem.CurrentTimeMillis();
					// Mode 17 resets the player's own challenge record to signal_state 0.
					system.BririlinService ser = system.BririlinService.GetInstance
						();
					bririlin.unity.system.GameDataRecord rec = new bririlin.unity.system.GameDataRecord(ser.GetFriendIdInt
						(), 0);
					rec.Add("signal_state", 0L);
					ser.ConnectGameData("t_gamedata_chal", rec);
					long wait = 500 - (java.lang.JSystem.CurrentTimeMillis() 
						- tm);
					if (wait > 0)
					{
						java.lang.JThread.Sleep(wait);
					}
				}
				else if (thMode_ == 18)
				{
					// get the challenge with other teams.
					long tm = java.lang.JSystem.CurrentTimeMillis();
					// Mode 18 returns GetMyCoop padded to 500 ms. Mode 19 returns the same without
					// padding.
					thResult_ = GetMyCoop();
					long wait = 500 - (java.lang.JSystem.CurrentTimeMillis() 
						- tm);
					if (wait > 0)
					{
						java.lang.JThread.Sleep(wait);
					}
				}
				else if (thMode_ == 19)
				{
					// get the state whether have been approved.
					thResult_ = GetMyCoop();
				}
				else if (thMode_ == 20)
				{
					// Mode 20 refreshes billing items. For the two medal-shop types it also runs
					// UpdateApplyTask, whose exceptions are swallowed so the mode can still end
					// with thState_ 2.
					system.billing.MyBilling billing = system.billing.MyBilling.GetInstance
						();
					// get available items.
					billing.UpdateBillingItems(true);
					if (type_ == TYPE_MEDAL_SHOP || type_ == TYPE_MEDAL_SHOP2)
					{
						try
						{
							billing.UpdateApplyTask(true);
						}
						catch (System.Exception)
						{
						}
					}
				}
				else if (thMode_ == 21)
				{
					system.billing.MyBilling billing = system.billing.MyBilling
						.GetInstance();
					// Mode 21 starts the purchase flow for billingItem_.
					billing.LaunchPurchaseFlow(billingItem_);
				}
				else if (thMode_ == 22)
				{
					// obtains list of the gifts.
					system.BririlinService ser = system.BririlinService.GetInstance
						();
					// Mode 22 asks for gifts with password_ and stores the answer in compensation_
					// rather than thResult_.
					compensation_ = ser.ConnectGift(password_);
				}
				// Reached only after the chosen branch finishes without throwing.
				thState_ = 2;
			}
			catch (System.Exception exp)
			{
				if (bririlin.common.cfg.Config.DEBUG)
				{
					bririlin.unity.util.Log.Info(exp);
				}
				// The exception stays available in thExp_ for the form to inspect after it sees
				// thState_ 3.
				thExp_ = exp;
				thState_ = 3;
			}
			finally
			{
				// Runs on both success and failure, marking the worker as gone.
				th_ = null;
			}
		}
	}
}
