using System;
using bririlin.unity.util;
using java.io;

namespace game
{
	/// <summary>Owned stock of one item kind at one quality.</summary>
	public class Item
	{
		public const int STATE_STORE = 1;
		public const int STATE_HAVING = 2;

		public int id_;
		private data.ItemData data_;
		private int quality_;
		private long stock_;

		public Item(data.ItemData d)
		{
			data_ = d;
			id_ = d.id_;
		}

		/// <summary>Reads an item as Serialize wrote it.</summary>
		public Item(InputStream input) : this(main.AppData.GetInstance().itemData_[StreamUtil.ReadInt(input)])
		{
			quality_ = StreamUtil.ReadInt(input);
			stock_ = StreamUtil.ReadLong(input);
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
			return stock_;
		}

		public void AddStock()
		{
			AddStock(1);
		}

		/// <summary>The data record keeps the stock of every quality together.</summary>
		public void AddStock(int num)
		{
			stock_ += num;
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

		public int GetAnalyzeCost()
		{
			throw new NotImplementedException();
		}

		/// <summary>Cost of analysing the counts in nums (indexed by item id).</summary>
		public int GetAnalyzeCost(int[] nums)
		{
			throw new NotImplementedException();
		}

		public int GetAnalyzeRatio()
		{
			throw new NotImplementedException();
		}

		public int GetAnalyzeRatio(int[] nums)
		{
			throw new NotImplementedException();
		}

		public string GetAnalyzePotenceText()
		{
			throw new NotImplementedException();
		}

		public int GetReinforceCost()
		{
			throw new NotImplementedException();
		}

		public int GetRecycleCost()
		{
			throw new NotImplementedException();
		}

		public bool IsAnalyze()
		{
			throw new NotImplementedException();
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
			StreamUtil.WriteLong(bout, stock_);
		}
	}
}
