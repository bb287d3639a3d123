using System;
using java.io;
using system.billing.ui;

namespace game
{
	/// <summary>One entry of a goods, prize or work list: a game object or data record tagged by type_, with option values.</summary>
	public class DataPack
	{
		public const int TYPE_PARTS = 0;
		public const int TYPE_NEW_ITEM = 1;
		public const int TYPE_PLANE = 2;
		public const int TYPE_DISC = 3;
		public const int TYPE_PARTSDATA = 4;
		public const int TYPE_SALVAGE_PLANE = 5;
		public const int TYPE_BILLING = 6;
		private const int TYPE_CHARA = 7;
		private const int TYPE_TECHNOLOGY = 8;
		public const int TYPE_ITEM = 10;

		public const int OPT_LEVEL = 0;
		public const int OPT_ID = 1;

		public const int DAT_MEDALSHOP_GROUP = 0;
		public const int MEDALSHOP_RANK_SP = 5;

		public int type_ = -1;
		public int[] opt_ = new int[2];
		public long[] optL_ = new long[1];
		private object obj_;

		public DataPack()
		{
		}

		public DataPack(DataPack src)
		{
			type_ = src.type_;
			obj_ = src.obj_;
			opt_ = (int[])src.opt_?.Clone();
			optL_ = (long[])src.optL_?.Clone();
		}

		public DataPack(Item item) : this(TYPE_ITEM, item) { }
		public DataPack(data.ItemData item) : this(TYPE_ITEM, item) { }
		public DataPack(Parts parts) : this(TYPE_PARTS, parts) { }
		public DataPack(data.PartsData parts) : this(TYPE_PARTSDATA, parts) { }
		public DataPack(Airplane plane) : this(TYPE_PLANE, plane) { }
		public DataPack(data.AirplaneData plane) : this(TYPE_SALVAGE_PLANE, plane) { }
		public DataPack(data.Character chara) : this(TYPE_CHARA, chara) { }
		public DataPack(data.TechnologyData tech) : this(TYPE_TECHNOLOGY, tech) { }
		public DataPack(BillingItem item) : this(TYPE_BILLING, item) { }

		private DataPack(int type, object obj)
		{
			type_ = type;
			obj_ = obj;
		}

		/// <summary>One value sets opt_[0]; several replace opt_ with them.</summary>
		public DataPack SetOption(params int[] opt)
		{
			opt_ = opt;
			return this;
		}

		public Item GetItem()
		{
			return obj_ as Item;
		}

		public Parts GetParts()
		{
			return obj_ as Parts;
		}

		public Airplane GetPlane()
		{
			return obj_ as Airplane;
		}

		public data.Character GetChara()
		{
			return obj_ as data.Character;
		}

		public data.TechnologyData GetTechnology()
		{
			return obj_ as data.TechnologyData;
		}

		public BillingItem GetBillingItem()
		{
			return obj_ as BillingItem;
		}

		public data.ItemData GetItemData()
		{
			return GetItemData(true);
		}

		/// <summary>The data record held, or with fromObject that of the item held.</summary>
		public data.ItemData GetItemData(bool fromObject)
		{
			if (fromObject && obj_ is Item item)
			{
				return item.GetData();
			}
			return obj_ as data.ItemData;
		}

		public data.PartsData GetPartsData()
		{
			return GetPartsData(true);
		}

		public data.PartsData GetPartsData(bool fromObject)
		{
			if (fromObject && obj_ is Parts parts)
			{
				return parts.GetData();
			}
			return obj_ as data.PartsData;
		}

		public data.AirplaneData GetPlaneData()
		{
			return GetPlaneData(true);
		}

		public data.AirplaneData GetPlaneData(bool fromObject)
		{
			if (fromObject && obj_ is Airplane plane)
			{
				return plane.GetData();
			}
			return obj_ as data.AirplaneData;
		}

		public string GetName()
		{
			switch (obj_)
			{
				case Item o: return o.GetName();
				case data.ItemData o: return o.GetName();
				case Parts o: return o.GetName();
				case data.PartsData o: return o.name_;
				case Airplane o: return o.GetName();
				case data.AirplaneData o: return o.GetName();
				case data.Character o: return o.name_;
				case data.TechnologyData o: return o.name_;
				case BillingItem o: return o.GetName();
			}
			return "";
		}

		public void Serialize(ByteArrayOutputStream bout)
		{
			throw new NotImplementedException();
		}
	}
}
