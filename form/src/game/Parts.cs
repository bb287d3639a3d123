using System;
using bririlin.unity.util;
using java.io;

namespace game
{
	/// <summary>An owned part (equipment or arms) with its quality, attribute, level and reinforcement slots.</summary>
	public class Parts
	{
		public const int QUALITY_RANK_MAX = 5;
		private const int SPECK_MAGAZINE = 10;
		private const int SPECK_REINFORCE_SLOT = 11;
		private const int SPECK_HIT = 14;
		// Money: a merge costs this per experience point, a part this per unit of weight.
		private const int COMPOSE_COST_PER_EXP = 1;
		private const int PRICE_PER_WEIGHT = 10;

		public int modelId_;
		public int attribute_;
		public int quality_;
		public int level_;
		public int exp_;
		public int useNum_;
		private int useMax_;
		public ReinforceSlot[] reinforceSlot_ = new ReinforceSlot[0];
		/// <summary>int[] entries: special effect id and its values.</summary>
		public java.util.Vector specialEffects_ = new java.util.Vector();
		private data.PartsData data_;

		/// <summary>A reinforcement slot: the item set in it (itemId_ -1 when empty) and its quality.</summary>
		public class ReinforceSlot
		{
			public int type_;
			public int itemId_ = -1;
			public int quality_;
			public int bonus_;
		}

		public Parts()
		{
		}

		public Parts(data.PartsData d)
		{
			Init(d);
		}

		/// <summary>Reads a part as Serialize wrote it.</summary>
		public Parts(InputStream input)
		{
			Init(main.AppData.GetInstance().partsData_[StreamUtil.ReadInt(input)]);
			attribute_ = StreamUtil.ReadInt(input);
			quality_ = StreamUtil.ReadInt(input);
			level_ = StreamUtil.ReadInt(input);
			exp_ = StreamUtil.ReadInt(input);
			useNum_ = StreamUtil.ReadInt(input);
			useMax_ = StreamUtil.ReadInt(input);
			reinforceSlot_ = new ReinforceSlot[StreamUtil.ReadInt(input)];
			for (int i = 0; i < reinforceSlot_.Length; i++)
			{
				reinforceSlot_[i] = new ReinforceSlot();
				reinforceSlot_[i].type_ = StreamUtil.ReadInt(input);
				reinforceSlot_[i].itemId_ = StreamUtil.ReadInt(input);
				reinforceSlot_[i].quality_ = StreamUtil.ReadInt(input);
				reinforceSlot_[i].bonus_ = StreamUtil.ReadInt(input);
			}
			int n = StreamUtil.ReadInt(input);
			for (int i = 0; i < n; i++)
			{
				specialEffects_.AddElement(StreamUtil.ReadArray(input, typeof(int[]), 4));
			}
		}

		public void Init(data.PartsData d)
		{
			data_ = d;
			UpdateRainforseSlots();
		}

		/// <summary>Experience to the next level: a hundred per level.</summary>
		public static int GetNextExp(int level)
		{
			return (level + 1) * 100;
		}

		/// <summary>{levels gained, experience after} when gaining gain from level and exp.</summary>
		public static int[] GetLevelUpInfo(int level, int exp, int gain)
		{
			int up = 0;
			exp += gain;
			while (exp >= GetNextExp(level + up))
			{
				exp -= GetNextExp(level + up);
				up++;
			}
			return new int[] { up, exp };
		}

		public data.PartsData GetData()
		{
			return data_;
		}

		public string GetName()
		{
			return data_.name_;
		}

		public string GetExplain()
		{
			return data_.explain_;
		}

		public data.PartsCategoryData GetCategory()
		{
			return data_.GetCategory();
		}

		public int GetCategoryId()
		{
			return data_.category_;
		}

		public bool IsArms()
		{
			return data_.IsArms();
		}

		public int GetAttribute()
		{
			return attribute_;
		}

		public void SetQuality(int quality)
		{
			quality_ = quality;
		}

		public int GetUseMax()
		{
			return useMax_;
		}

		public void SetUseMax(int useMax)
		{
			// A magazine holds at most the part's 装弾数, as its pips and its increase arrow show.
			useMax_ = Math.Min(useMax, GetSpeck(SPECK_MAGAZINE));
		}

		/// <summary>Parts with reinforcement slots can be reinforced.</summary>
		public bool IsReinforce()
		{
			return GetSpeck(SPECK_REINFORCE_SLOT) > 0;
		}

		public int GetSpecialEffectSlot()
		{
			return data_.seSlotMax_;
		}

		public int GetSpeck(int speck)
		{
			int value = speck < data_.specks_.Length ? data_.specks_[speck] : 0;
			if (speck == 0 || speck == 1 || speck == SPECK_REINFORCE_SLOT)
			{
				return value;
			}
			// Each level and each quality rank adds a tenth of the base value.
			value += value * (level_ + quality_) / 10;
			foreach (ReinforceSlot slot in reinforceSlot_)
			{
				if (slot.itemId_ >= 0)
				{
					foreach (int[] eff in GetReinforce(slot.type_, main.AppData.GetInstance().itemData_[slot.itemId_], slot.quality_, slot.bonus_))
					{
						if (eff[0] == speck)
						{
							value += eff[1];
						}
					}
				}
			}
			// A special effect {id, value} adds its value to the part's spec it names.
			for (int i = 0; i < specialEffects_.Size(); i++)
			{
				int[] eff = (int[])specialEffects_.ElementAt(i);
				if (main.AppData.GetInstance().specialEffectData_[eff[0]].partsSpeck_ == speck)
				{
					value += eff[1];
				}
			}
			return value;
		}

		public string GetSpeckText(int speck)
		{
			// Specs 0 and 1 are weights.
			return speck == 0 || speck == 1 ? main.AppData.GetInstance().GetWeight(GetSpeck(speck)) : GetSpeck(speck).ToString();
		}

		public int GetHitRank()
		{
			// Accuracy in ranks of 20.
			return Math.Min(GetSpeck(SPECK_HIT) / 20, QUALITY_RANK_MAX - 1);
		}

		public int GetIconBg()
		{
			return quality_;
		}

		public bool HasLevel()
		{
			return IsReinforce();
		}

		public int GetNextExp()
		{
			return GetNextExp(level_);
		}

		public int[] GetLevelUpInfo(int exp)
		{
			return GetLevelUpInfo(level_, exp_, exp);
		}

		public int GetComposeCost(DataPack material)
		{
			return main.AppData.GetInstance().GetComposeExp(material) * COMPOSE_COST_PER_EXP;
		}

		public int GetImproveCost()
		{
			return (int)(GetPrice() / 10);
		}

		public long GetPrice()
		{
			return (long)PRICE_PER_WEIGHT * Math.Max(data_.specks_[0], 1) * (quality_ + 1) * (level_ + 1);
		}

		/// <summary>The spec changes a reinforcement slot gives with the item (null when empty) set in it.</summary>
		public int[][] GetReinforce(int type, data.ItemData item, int quality, int bonus)
		{
			if (item == null)
			{
				return new int[0][];
			}
			// The slot's item raises the slot's spec by its quality rank plus one, and the slot's bonus.
			return new int[][] { new int[] { type, quality + 1 + bonus } };
		}

		public void UpdateRainforseSlots()
		{
			ReinforceSlot[] slots = new ReinforceSlot[GetSpeck(SPECK_REINFORCE_SLOT)];
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i] = i < reinforceSlot_.Length ? reinforceSlot_[i] : new ReinforceSlot();
				// Slots take turns over the spec rows the category shows.
				slots[i].type_ = i < reinforceSlot_.Length ? reinforceSlot_[i].type_ : GetCategory().specks_[i % GetCategory().specks_.Length];
			}
			reinforceSlot_ = slots;
		}

		public bool IsWorking()
		{
			foreach (game.room.HangarFloor[] row in main.AppData.GetInstance().hangar_.floors_)
			{
				foreach (game.room.HangarFloor floor in row)
				{
					if (floor != null && floor.laboTask_ != null && floor.laboTask_.type_ != -1 && floor.laboTask_.target_ != null && floor.laboTask_.target_.GetParts() == this)
					{
						return true;
					}
				}
			}
			return false;
		}

		public void SetRandomAttribute()
		{
			attribute_ = main.Util.Random(main.AppData.GetInstance().attributeData_.Length);
		}

		public void SetRandomQuality()
		{
			quality_ = main.Util.Random(QUALITY_RANK_MAX);
		}

		public void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, data_.id_);
			StreamUtil.WriteInt(bout, attribute_);
			StreamUtil.WriteInt(bout, quality_);
			StreamUtil.WriteInt(bout, level_);
			StreamUtil.WriteInt(bout, exp_);
			StreamUtil.WriteInt(bout, useNum_);
			StreamUtil.WriteInt(bout, useMax_);
			StreamUtil.WriteInt(bout, reinforceSlot_.Length);
			foreach (ReinforceSlot slot in reinforceSlot_)
			{
				StreamUtil.WriteInt(bout, slot.type_);
				StreamUtil.WriteInt(bout, slot.itemId_);
				StreamUtil.WriteInt(bout, slot.quality_);
				StreamUtil.WriteInt(bout, slot.bonus_);
			}
			StreamUtil.WriteInt(bout, specialEffects_.Size());
			for (int i = 0; i < specialEffects_.Size(); i++)
			{
				StreamUtil.WriteArray(bout, (int[])specialEffects_.ElementAt(i), 4);
			}
		}
	}
}
