using System;
using bririlin.unity.util;
using game;
using java.io;

namespace data
{
	/// <summary>A pilot: the leader (type 3), a pupil (4), or a mercenary: a table character (1) or another team's pilot (2).</summary>
	public class Character : BaseData
	{
		// Status ids and names, equip slots and head tables; filled from the data files.
		public static string[] STATUSNAME;
		public static string[] STATUSEXPLAIN;
		public static int[] STATUSICONS;
		public static int[] MAIN_STATUS;
		public static int[] SUB_STATUS;
		public static string[] GENDERNAMES;
		public static int[] EQUIP_TO_CATEGORY;
		public static int[][] PC_HEADS;
		// The format version of SerializeUpload, sent along with uploaded characters.
		public const int UPLOAD_CODE = 1;
		// The skill slots a pilot has; GetEquipSkillMax says how many are open.
		public const int EQUIP_SKILL_SLOTS = 4;
		// The ratings a helper gets: a count of each, one to three stars.
		public const int ESTIMATION_STARS = 3;

		public int type_;
		public string omit_;
		public int gender_;
		public int head_;
		public int bodyEmbelm_;
		public int wingEmbelm_;
		public int job_;
		public int[] jobRank_;
		public int level_;
		public int talk_ = -1;
		public int[][] execsScript_;
		public int execTalkChara_ = -1;
		public string[] execTalkText_;

		public short[] status_;
		public int[] powerupStatus_;
		public int[] skillLevel_;
		public int[] skillLevelMax_;
		public int[] equipSkill_;
		public Item[] equips_;
		public int energy_;
		public long energyHealTime_;
		public int auraLevel_ = -1;
		public int useAuraType_ = -1;
		public int useAuraFrame_;
		public Airplane plane_;
		public int lastPlaneId_ = -1;

		public long belongTeamId_ = -1;
		public string belongTeam_;
		public int belongNumber_;
		public int belongCharaId_;
		public int pupilNumber_;
		public int contractContinue_;
		public int mercenarySortieMax_;
		public int sortieCount_;
		public int mercenaryCount_;
		public int helperCount_;
		public int[] estimation_;

		public Character(int id)
		{
			id_ = id;
		}

		// A resident read from Data/character.tsv.
		public Character()
		{
		}

		/// <summary>A pilot of no team (1) or of another team (2) under a contract; a helper has none.</summary>
		public bool IsMercenary()
		{
			return (type_ == 1 || type_ == 2) && mercenarySortieMax_ > 0;
		}

		public int GetSortieRemain()
		{
			return mercenarySortieMax_ - sortieCount_;
		}

		public JobData GetJob()
		{
			return main.AppData.GetInstance().jobData_[job_];
		}

		public long GetBelongTeamId()
		{
			return belongTeamId_;
		}

		/// <summary>The team the pilot comes from; empty for a pilot of no other team.</summary>
		public string GetBelongTeamName()
		{
			return belongTeam_ != null ? belongTeam_ : string.Empty;
		}

		public bool CheckEquipSkill(int skillId)
		{
			return Array.IndexOf(equipSkill_, skillId) != -1;
		}

		/// <summary>Sets up a new character: its tables sized from the data and default values.</summary>
		public void NewGame()
		{
			main.AppData apdat = main.AppData.GetInstance();
			// A resident keeps the level its record gives.
			level_ = Math.Max(level_, 1);
			jobRank_ = new int[apdat.jobData_.Length];
			skillLevel_ = new int[apdat.skillData_.Length];
			skillLevelMax_ = new int[apdat.skillData_.Length];
			equipSkill_ = new int[EQUIP_SKILL_SLOTS];
			for (int i = 0; i < equipSkill_.Length; i++)
			{
				equipSkill_[i] = -1;
			}
			status_ = new short[STATUSNAME.Length];
			powerupStatus_ = new int[STATUSNAME.Length];
			equips_ = new Item[EQUIP_TO_CATEGORY.Length];
			estimation_ = new int[ESTIMATION_STARS];
		}

		public void LevelUp()
		{
			level_++;
			// Each level adds one to every main status.
			foreach (int status in MAIN_STATUS)
			{
				status_[status]++;
			}
		}

		/// <summary>Takes up the job: a job never held starts at rank 1, and reset starts it over at 1; its skills open.</summary>
		public void ChangeJob(int job, bool reset)
		{
			job_ = job;
			if (reset || jobRank_[job] == 0)
			{
				jobRank_[job] = 1;
			}
			// A job opens every skill up to the skill's own maximum level (the data gives jobs no skill lists).
			SkillData[] skills = main.AppData.GetInstance().skillData_;
			for (int i = 0; i < skillLevelMax_.Length; i++)
			{
				if (skills[i] != null)
				{
					skillLevelMax_[i] = Math.Max(skillLevelMax_[i], skills[i].GetLevelMax());
				}
			}
		}

		public bool CheckJobChange()
		{
			int level = GetNextJobLevel();
			return !IsMercenary() && level != -1 && level_ >= level;
		}

		// A job of the next grade opens at ten levels a grade; -1 when there is none.
		public int GetNextJobLevel()
		{
			return GetNextJobs().Length == 0 ? -1 : (main.AppData.GetInstance().jobData_[job_].grade_ + 1) * 10;
		}

		/// <summary>The jobs one grade above the present one.</summary>
		public int[] GetNextJobs()
		{
			JobData[] jobs = main.AppData.GetInstance().jobData_;
			System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();
			for (int i = 0; i < jobs.Length; i++)
			{
				if (jobs[i] != null && jobs[i].grade_ == jobs[job_].grade_ + 1)
				{
					ids.Add(i);
				}
			}
			return ids.ToArray();
		}

		public int GetStatus(int status)
		{
			// The base and coached values by the job's percent, then the equipment's percents and values.
			int value = (status_[status] + powerupStatus_[status]) * GetJob().status_[status] / 100;
			int ratio = 100;
			for (int i = 0; equips_ != null && i < equips_.Length; i++)
			{
				foreach (int[] st in equips_[i] == null ? new int[0][] : equips_[i].GetData().equipStatus_)
				{
					if (st[0] == status && st[1] == 1)
					{
						ratio += st[2];
					}
					else if (st[0] == status)
					{
						value += st[2];
					}
				}
			}
			return value * ratio / 100;
		}

		public int GetEquipSkillMax()
		{
			// One slot, and one more each ten levels.
			return Math.Min(1 + level_ / 10, EQUIP_SKILL_SLOTS);
		}

		public int[][] GetSkillTable()
		{
			// Every skill of the data is open to a pilot, abilities and skills to equip alike.
			java.util.Vector ids = new java.util.Vector();
			SkillData[] skills = main.AppData.GetInstance().skillData_;
			for (int i = 0; i < skills.Length; i++)
			{
				if (skills[i] != null)
				{
					ids.AddElement(new java.lang.JInteger(i));
				}
			}
			return new int[][] { main.Util.IntegerVectorToIntAry(ids) };
		}

		public int[] GetAcquireSkillRatio(int skillId, int value)
		{
			// {success percent, medals entered}: 100 less 20 a level already learned, 5 more a medal.
			int ratio = Math.Max(Math.Min(100 - skillLevel_[skillId] * 20 + value * 5, 100), 0);
			return new int[] { ratio, value };
		}

		public int GetEnergyMax()
		{
			// Energy grows with the stamina status (体力).
			return 50 + GetStatus(0);
		}

		public long GetEnergyHealTime()
		{
			// One energy heals each minute.
			return 60000L;
		}

		public int GetMercenaryCost()
		{
			// A hundred a level, and the job's cost.
			return level_ * 100 + GetJob().cost_;
		}

		public int GetHelperRank()
		{
			// One rank each ten levels, from 1: the helpers' search (SubForm.Worker, mode 0) asks from rank 1.
			return 1 + level_ / 10;
		}

		public int GetEstimateRating()
		{
			if (estimation_ == null || estimation_.Length == 0)
			{
				return 0;
			}
			// The mean of the stars, in hundredths.
			int sum = 0;
			int num = 0;
			for (int i = 0; i < estimation_.Length; i++)
			{
				sum += (i + 1) * estimation_[i];
				num += estimation_[i];
			}
			return num == 0 ? 0 : sum * 100 / num;
		}

		public int GetHeadOffset()
		{
			// A head stands as its sheet draws it.
			return 0;
		}

		public string GetTypeName()
		{
			return type_ == 3 ? "リーダー" : type_ == 4 ? "弟子" : IsMercenary() ? "傭兵" : "メンバー";
		}

		/// <summary>A stand-in plane of the first plane data, full and loaded; an npc's is no plane of the hangar (id -1).</summary>
		public Airplane MakeDefaultAirplane(bool npc)
		{
			Airplane plane = new Airplane(main.AppData.GetInstance().airplaneData_[0]);
			if (npc)
			{
				plane.id_ = -1;
			}
			else
			{
				plane.Regist();
			}
			plane.AdjustAllMagazines();
			plane.durability_ = plane.GetDurabilityMax(true);
			return plane;
		}

		/// <summary>
		/// The character as the save keeps it: its own values, its equipment (item id and quality,
		/// -1 for none) and its plane by id. What the data gives it (talk, scripts) is not written.
		/// </summary>
		public override void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, id_);
			StreamUtil.WriteString(bout, name_);
			StreamUtil.WriteInt(bout, state_);
			StreamUtil.WriteBoolean(bout, new_);
			StreamUtil.WriteBoolean(bout, read_);
			StreamUtil.WriteInt(bout, type_);
			StreamUtil.WriteString(bout, omit_);
			SerializePilot(bout);
			StreamUtil.WriteInt(bout, energy_);
			StreamUtil.WriteLong(bout, energyHealTime_);
			StreamUtil.WriteInt(bout, auraLevel_);
			StreamUtil.WriteInt(bout, plane_ == null ? -1 : plane_.id_);
			StreamUtil.WriteInt(bout, lastPlaneId_);
			StreamUtil.WriteLong(bout, belongTeamId_);
			StreamUtil.WriteString(bout, belongTeam_);
			StreamUtil.WriteInt(bout, belongNumber_);
			StreamUtil.WriteInt(bout, belongCharaId_);
			StreamUtil.WriteInt(bout, pupilNumber_);
			StreamUtil.WriteInt(bout, contractContinue_);
			StreamUtil.WriteInt(bout, mercenarySortieMax_);
			StreamUtil.WriteInt(bout, sortieCount_);
			StreamUtil.WriteInt(bout, mercenaryCount_);
			StreamUtil.WriteInt(bout, helperCount_);
			StreamUtil.WriteArray(bout, estimation_, 4);
		}

		/// <summary>Reads what Serialize wrote; the items and planes of the save must be read before.</summary>
		public override void Deserialize(InputStream input)
		{
			main.AppData apdat = main.AppData.GetInstance();
			id_ = StreamUtil.ReadInt(input);
			name_ = StreamUtil.ReadString(input);
			state_ = StreamUtil.ReadInt(input);
			new_ = StreamUtil.ReadBoolean(input);
			read_ = StreamUtil.ReadBoolean(input);
			type_ = StreamUtil.ReadInt(input);
			omit_ = StreamUtil.ReadString(input);
			DeserializePilot(input);
			energy_ = StreamUtil.ReadInt(input);
			energyHealTime_ = StreamUtil.ReadLong(input);
			auraLevel_ = StreamUtil.ReadInt(input);
			plane_ = apdat.SearchAirplane(StreamUtil.ReadInt(input));
			lastPlaneId_ = StreamUtil.ReadInt(input);
			belongTeamId_ = StreamUtil.ReadLong(input);
			belongTeam_ = StreamUtil.ReadString(input);
			belongNumber_ = StreamUtil.ReadInt(input);
			belongCharaId_ = StreamUtil.ReadInt(input);
			pupilNumber_ = StreamUtil.ReadInt(input);
			contractContinue_ = StreamUtil.ReadInt(input);
			mercenarySortieMax_ = StreamUtil.ReadInt(input);
			sortieCount_ = StreamUtil.ReadInt(input);
			mercenaryCount_ = StreamUtil.ReadInt(input);
			helperCount_ = StreamUtil.ReadInt(input);
			estimation_ = (int[])StreamUtil.ReadArray(input, typeof(int[]), 4);
		}

		/// <summary>The pilot as another team sees it: its looks, job, level, statuses, skills and equipment (format UPLOAD_CODE).</summary>
		public void SerializeUpload(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteString(bout, name_);
			SerializePilot(bout);
			StreamUtil.WriteArray(bout, estimation_, 4);
		}

		public void DeserializeUpload(InputStream din)
		{
			name_ = StreamUtil.ReadString(din);
			// The upload carries no short name: the name stands for it in the lists.
			omit_ = name_;
			DeserializePilot(din);
			estimation_ = (int[])StreamUtil.ReadArray(din, typeof(int[]), 4);
		}

		/// <summary>What the save and the upload share: the looks, job, level, statuses, skills and equipment (item id and quality, -1 for none).</summary>
		private void SerializePilot(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, gender_);
			StreamUtil.WriteInt(bout, head_);
			StreamUtil.WriteInt(bout, bodyEmbelm_);
			StreamUtil.WriteInt(bout, wingEmbelm_);
			StreamUtil.WriteInt(bout, job_);
			StreamUtil.WriteArray(bout, jobRank_, 4);
			StreamUtil.WriteInt(bout, level_);
			StreamUtil.WriteArray(bout, status_, 2);
			StreamUtil.WriteArray(bout, powerupStatus_, 4);
			StreamUtil.WriteArray(bout, skillLevel_, 4);
			StreamUtil.WriteArray(bout, skillLevelMax_, 4);
			StreamUtil.WriteArray(bout, equipSkill_, 4);
			StreamUtil.WriteInt(bout, equips_ == null ? -1 : equips_.Length);
			for (int i = 0; equips_ != null && i < equips_.Length; i++)
			{
				StreamUtil.WriteInt(bout, equips_[i] == null ? -1 : equips_[i].id_);
				StreamUtil.WriteInt(bout, equips_[i] == null ? 0 : equips_[i].GetQuality());
			}
		}

		private void DeserializePilot(InputStream input)
		{
			main.AppData apdat = main.AppData.GetInstance();
			gender_ = StreamUtil.ReadInt(input);
			head_ = StreamUtil.ReadInt(input);
			bodyEmbelm_ = StreamUtil.ReadInt(input);
			wingEmbelm_ = StreamUtil.ReadInt(input);
			job_ = StreamUtil.ReadInt(input);
			jobRank_ = (int[])StreamUtil.ReadArray(input, typeof(int[]), 4);
			level_ = StreamUtil.ReadInt(input);
			status_ = (short[])StreamUtil.ReadArray(input, typeof(short[]), 2);
			powerupStatus_ = (int[])StreamUtil.ReadArray(input, typeof(int[]), 4);
			skillLevel_ = (int[])StreamUtil.ReadArray(input, typeof(int[]), 4);
			skillLevelMax_ = (int[])StreamUtil.ReadArray(input, typeof(int[]), 4);
			equipSkill_ = (int[])StreamUtil.ReadArray(input, typeof(int[]), 4);
			int n = StreamUtil.ReadInt(input);
			equips_ = n == -1 ? null : new Item[n];
			for (int i = 0; i < n; i++)
			{
				int item = StreamUtil.ReadInt(input);
				int quality = StreamUtil.ReadInt(input);
				equips_[i] = item == -1 ? null : apdat.itemTable_[item][quality];
			}
		}
	}
}
