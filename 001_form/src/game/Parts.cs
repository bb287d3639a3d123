using System;
using bririlin.unity.util;
using java.io;

namespace game
{
	/// <summary>An owned part (equipment or arms) with its quality, attribute, level and reinforcement slots.</summary>
	public class Parts
	{
		public const int QUALITY_RANK_MAX = 5;
		private const int SPECK_REINFORCE_SLOT = 11;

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
			useMax_ = useMax;
		}

		/// <summary>Parts with reinforcement slots can be reinforced.</summary>
		public bool IsReinforce()
		{
			return GetSpeck(SPECK_REINFORCE_SLOT) > 0;
		}

		public int GetSpecialEffectSlot()
		{
			throw new NotImplementedException();
		}

		public int GetSpeck(int speck)
		{
			throw new NotImplementedException();
		}

		public string GetSpeckText(int speck)
		{
			throw new NotImplementedException();
		}

		public int GetHitRank()
		{
			throw new NotImplementedException();
		}

		public int GetIconBg()
		{
			throw new NotImplementedException();
		}

		public bool HasLevel()
		{
			throw new NotImplementedException();
		}

		public int GetNextExp()
		{
			throw new NotImplementedException();
		}

		public int[] GetLevelUpInfo(int exp)
		{
			throw new NotImplementedException();
		}

		public int GetComposeCost(DataPack material)
		{
			throw new NotImplementedException();
		}

		public int GetImproveCost()
		{
			throw new NotImplementedException();
		}

		public long GetPrice()
		{
			throw new NotImplementedException();
		}

		/// <summary>The spec changes a reinforcement slot gives with the item (null when empty) set in it.</summary>
		public int[][] GetReinforce(int type, data.ItemData item, int quality, int bonus)
		{
			throw new NotImplementedException();
		}

		public void UpdateRainforseSlots()
		{
			throw new NotImplementedException();
		}

		public bool IsWorking()
		{
			throw new NotImplementedException();
		}

		public void SetRandomAttribute()
		{
			throw new NotImplementedException();
		}

		public void SetRandomQuality()
		{
			throw new NotImplementedException();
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
