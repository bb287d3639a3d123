using System;
using bririlin.unity.util;
using game;
using java.io;

namespace data
{
	/// <summary>An item of the data tables, with the player's stock of it.</summary>
	public class ItemData : BaseData
	{
		// Category names and icons; filled from the data files.
		public static string[] CATEGORYNAMES;
		public static int[] CATEGORYICONS;
		// The status each category's equipment mainly raises (-1 none); filled from the data files.
		public static int[] EQUIPMAINSTATUS;

		public int category_;
		public int icon_;
		public int rank_;
		public int sort_;
		public long price_;
		public string unit_;
		public bool unique_;
		public bool battle_;
		public bool field_;
		public bool tool_;
		public long stock_;
		public int[][] data_;
		public int[] medalRelationData_;
		public int[][] findsScript_;
		public int[][] getScript_;
		public int[][] execsScript_;

		public int[][] equipStatus_;
		public string equipPotentText_;
		public int equipMainValue_;

		public int analyzeItem_ = -1;
		public int analyzeItemNum_;
		public int analyzePotentType_ = -1;
		public bool analyzed_;
		public bool isCollectRandomQuest_;

		public int toolSkilId_;
		public int[] toolUseEffect_;
		public int lunchPotentValue_;
		public int[][][][] lunchPotence_;
		public long lunchReadyBegin_;
		public int lunchReadyHour_;

		public bool shopSale_;
		public bool isSaleNormal_;
		public int medalshopGroup_;
		public int medalshopMax_ = -1;
		public int medalshopBaseCost_;
		public bool medalshopRaisePermanence_;
		public int medalCost_;
		public int buyNum_;
		public int buyContinues_;
		public long lastBuyTime_;

		public string GetName()
		{
			return name_;
		}

		/// <summary>The name with its quality, e.g. "name+2".</summary>
		public string GetName(int quality)
		{
			return quality > 0 ? name_ + "+" + quality : name_;
		}

		/// <summary>A count with the item's unit.</summary>
		public string GetNumText(long num)
		{
			return num + unit_;
		}

		public long GetStock()
		{
			return stock_;
		}

		public void AddStock()
		{
			AddStock(1);
		}

		public void AddStock(int num)
		{
			stock_ += num;
		}

		public long GetPrice()
		{
			return price_;
		}

		public int GetRank()
		{
			return rank_;
		}

		public int GetMedalCost()
		{
			// Each buy in a row (buyContinues_, which the medal shop resets an hour on) adds the base cost again.
			return medalCost_ + medalshopBaseCost_ * buyContinues_;
		}

		/// <summary>The skill a tool item casts.</summary>
		public SkillData GetSkill()
		{
			return main.AppData.GetInstance().skillData_[toolSkilId_];
		}

		public bool IsUnique()
		{
			return unique_;
		}

		public bool IsBattle()
		{
			return battle_;
		}

		public bool IsField()
		{
			return field_;
		}

		public bool IsTool()
		{
			return tool_;
		}

		// The medal shop's category rows (its group 0); the goods of its other groups are held like any item.
		public bool IsMedalshopCategory()
		{
			return category_ == AppDefine.ITEM_TYPE_MEDAL9 && medalshopGroup_ == 0;
		}

		/// <summary>The equip slot of the item's category, -1 for an item that is not equipped.</summary>
		public int GetEquipId()
		{
			return Array.IndexOf(Character.EQUIP_TO_CATEGORY, category_);
		}

		public bool IsEquip()
		{
			return GetEquipId() != -1;
		}

		public void StartShopSale(bool popup)
		{
			shopSale_ = true;
			if (popup)
			{
				main.AppData.GetInstance().AddPopupMessage(0, name_ + "が店に並びました");
			}
		}

		/// <summary>Shown in the medal shop until its purchase limit (-1 none) is reached.</summary>
		public bool IsExhibitMedalshop()
		{
			return medalshopMax_ == -1 || buyNum_ < medalshopMax_;
		}

		/// <summary>The time a use takes, shortened by the given number of medals.</summary>
		public long GetUseItemTime(int medals)
		{
			return Math.Max(0L, toolUseEffect_[0] * 60000L - medals * game.room.LaboTask.MEDAL_TIME);
		}

		/// <summary>The main status an equip category raises.</summary>
		public static int GetEquipMainStatus(int category)
		{
			return EQUIPMAINSTATUS[category];
		}

		/// <summary>Compares item with the equipped one on a status: 1 better, -1 worse, 0 the same.</summary>
		public static int EquipTest(Item equipped, Item item, int status, bool ratio)
		{
			int now = GetEquipValue(equipped, status, ratio);
			int next = GetEquipValue(item, status, ratio);
			return next > now ? 1 : next < now ? -1 : 0;
		}

		private static int GetEquipValue(Item item, int status, bool ratio)
		{
			if (item == null)
			{
				return 0;
			}
			foreach (int[] st in item.GetData().equipStatus_)
			{
				if (st[0] == status && (st[1] == 1) == ratio)
				{
					return st[2];
				}
			}
			return 0;
		}

		public override void Serialize(ByteArrayOutputStream bout)
		{
			base.Serialize(bout);
			StreamUtil.WriteLong(bout, stock_);
			StreamUtil.WriteBoolean(bout, analyzed_);
			StreamUtil.WriteBoolean(bout, shopSale_);
			StreamUtil.WriteInt(bout, buyNum_);
			StreamUtil.WriteInt(bout, buyContinues_);
			StreamUtil.WriteLong(bout, lastBuyTime_);
			StreamUtil.WriteLong(bout, lunchReadyBegin_);
		}

		public override void Deserialize(InputStream input)
		{
			base.Deserialize(input);
			stock_ = StreamUtil.ReadLong(input);
			analyzed_ = ReadBoolean(input);
			shopSale_ = ReadBoolean(input);
			buyNum_ = StreamUtil.ReadInt(input);
			buyContinues_ = StreamUtil.ReadInt(input);
			lastBuyTime_ = StreamUtil.ReadLong(input);
			lunchReadyBegin_ = StreamUtil.ReadLong(input);
		}
	}
}
