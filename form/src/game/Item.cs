using System;
using bririlin.unity.util;
using java.io;

namespace game
{
	/// <summary>One item kind at one quality; its count is the kind's one count, kept by its data record.</summary>
	public class Item
	{
		public const int STATE_STORE = 1;
		public const int STATE_HAVING = 2;

		public int id_;
		private data.ItemData data_;
		private int quality_;

		public Item(data.ItemData d)
		{
			data_ = d;
			id_ = d.id_;
		}

		/// <summary>Reads an item as Serialize wrote it.</summary>
		public Item(InputStream input) : this(main.AppData.GetInstance().itemData_[StreamUtil.ReadInt(input)])
		{
			quality_ = StreamUtil.ReadInt(input);
			// The count written with the item; the data record brings the count back.
			StreamUtil.ReadLong(input);
		}

		public data.ItemData GetData()
		{
			return data_;
		}

		public int GetItemId()
		{
			return data_.id_;
		}

		public int GetCategoryId()
		{
			return data_.category_;
		}

		public string GetName()
		{
			return data_.GetName();
		}

		public string GetExplain()
		{
			return data_.explain_;
		}

		public int GetIcon()
		{
			return data_.icon_;
		}

		public string GetNumText(long num)
		{
			return data_.GetNumText((int)num);
		}

		public int GetQuality()
		{
			return quality_;
		}

		public void SetQuality(int quality)
		{
			quality_ = quality;
		}

		public long GetStock()
		{
			return data_.GetStock();
		}

		public void AddStock()
		{
			AddStock(1);
		}

		/// <summary>The data record keeps the stock of every quality together.</summary>
		public void AddStock(int num)
		{
			data_.AddStock(num);
		}

		public void SetRandomQuality()
		{
			SetRandomQuality(0);
		}

		// One in four comes one quality better than the base.
		public void SetRandomQuality(int baseQuality)
		{
			quality_ = Math.Min(baseQuality + (main.Util.Random(4) == 0 ? 1 : 0), Parts.QUALITY_RANK_MAX - 1);
		}

		public int GetRank()
		{
			return data_.GetRank();
		}

		// Analysing costs half the item's price; its chance is 100 less 20 a rank, 10 more for each other slot holding the same item.
		private const int ANALYZE_COST_PERCENT = 50;
		private const int ANALYZE_RATIO_BASE = 100;
		private const int ANALYZE_RATIO_RANK = 20;
		private const int ANALYZE_RATIO_SAME = 10;
		// Putting the item into a part's slot costs its price; reusing a removed one half of that.
		private const int RECYCLE_COST_PERCENT = 50;

		public int GetAnalyzeCost()
		{
			return (int)(data_.GetPrice() * ANALYZE_COST_PERCENT / 100);
		}

		/// <summary>Cost of this slot with the slots nums (item indexes) analysed together: each other slot of the same item takes a tenth off.</summary>
		public int GetAnalyzeCost(int[] nums)
		{
			return GetAnalyzeCost() * (100 - GetAnalyzeSame(nums) * ANALYZE_RATIO_SAME) / 100;
		}

		public int GetAnalyzeRatio()
		{
			return Math.Max(ANALYZE_RATIO_BASE - data_.GetRank() * ANALYZE_RATIO_RANK, ANALYZE_RATIO_RANK);
		}

		/// <summary>The chance with the slots nums (item indexes, -1 empty) analysed together.</summary>
		public int GetAnalyzeRatio(int[] nums)
		{
			return Math.Min(GetAnalyzeRatio() + GetAnalyzeSame(nums) * ANALYZE_RATIO_SAME, 100);
		}

		// The other slots of nums that hold this item.
		private int GetAnalyzeSame(int[] nums)
		{
			int index = main.AppData.GetInstance().GetItemIndex(GetItemId(), GetQuality());
			int same = -1;
			foreach (int n in nums)
			{
				if (n == index)
				{
					same++;
				}
			}
			return Math.Max(same, 0);
		}

		/// <summary>The potency an analysis reveals: the item's explanation.</summary>
		public string GetAnalyzePotenceText()
		{
			return data_.explain_;
		}

		public int GetReinforceCost()
		{
			return (int)data_.GetPrice();
		}

		public int GetRecycleCost()
		{
			return GetReinforceCost() * RECYCLE_COST_PERCENT / 100;
		}

		/// <summary>An item that gives something when analysed.</summary>
		public bool IsAnalyze()
		{
			return data_.analyzeItem_ != -1 || data_.analyzePotentType_ != -1;
		}

		// The medal-exchange goods are not kept among the belongings.
		public bool IsBelongings()
		{
			return !data_.IsMedalshopCategory();
		}

		/// <summary>The pawn shop buys belongings that have a price.</summary>
		public bool IsPurchase()
		{
			return IsBelongings() && data_.price_ > 0;
		}

		public void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, id_);
			StreamUtil.WriteInt(bout, quality_);
			StreamUtil.WriteLong(bout, GetStock());
		}
	}
}
