using System;
using data;
using game;

namespace main
{
	public partial class AppData
	{
		// Room in the storage, until a room or a tool enlarges it.
		private const int STORE_ITEM_MAX = 50;
		// Price, buy-back and prize money at their base ratio (percent); nothing in the data raises them yet.
		private const int REVISE_RATIO_BASE = 100;
		// A challenge entry costs this many medals.
		private const int CHALLENGE_MEDAL = 5;

		/// <summary>An empty slot's item id (-1) gives none.</summary>
		public Item GetItem(int itemId, int quality)
		{
			return itemId < 0 ? null : itemTable_[itemId][quality];
		}

		/// <summary>The index in items_ of the item id's one entry; -1 for no item (id -1), as an empty reinforce slot has.</summary>
		public int GetItemIndex(int itemId, int quality)
		{
			return itemId < 0 ? -1 : Array.IndexOf(items_, GetItem(itemId, 0));
		}

		public void AddStockItem(int itemId, int quality, int num)
		{
			GetItem(itemId, quality).AddStock(num);
		}

		/// <summary>Takes num of the item id away from its one count.</summary>
		public void SubStockItem(int id, long num)
		{
			itemData_[id].AddStock((int)-num);
		}

		public void AddStockParts(Parts parts, bool popup = false)
		{
			parts_.AddElement(parts);
			if (popup)
			{
				AddPopupMessage(0, parts.GetName() + "を入手しました");
			}
		}

		/// <summary>Puts goods on the general store's shelf at price.</summary>
		public void AddShopGoods(DataPack pack, int price)
		{
			pack.optL_[0] = price;
			shopGoods_.AddElement(pack);
		}

		/// <summary>num of the packed id given as a prize (the count in opt_[0]); null when nothing fits.</summary>
		public DataPack MakeRandomItem(int id, int num, int attribute, bool popup, StageData stage)
		{
			DataPack pack = UnpackElements(id, num, attribute);
			if (pack != null && popup)
			{
				AddPopupMessage(0, pack.GetName() + "を入手しました");
			}
			return pack;
		}

		public int GetStoreItemMax()
		{
			return STORE_ITEM_MAX;
		}

		/// <summary>Kinds of belongings held, each part one.</summary>
		public int GetStoreItemNum()
		{
			int num = parts_.Size();
			foreach (Item item in items_)
			{
				if (item != null && item.GetStock() > 0 && item.IsBelongings())
				{
					num++;
				}
			}
			return num;
		}

		public int GetAdvInventoryMax()
		{
			return ADV_INVENTORY_SLOTS;
		}

		public int GetChallengeMedal()
		{
			return CHALLENGE_MEDAL;
		}

		public int GetRevisePriceRatio()
		{
			return REVISE_RATIO_BASE;
		}

		public int GetRevisePurchaseRatio()
		{
			return REVISE_RATIO_BASE;
		}

		public int GetReviseMoneyRatio()
		{
			return REVISE_RATIO_BASE;
		}
	}
}
