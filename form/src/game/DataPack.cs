/*
 * Wraps one object of many kinds (a live item, part or plane, a data record, a character, a
 * technology record or a billing item) under a type_ code and two option arrays, so one list can
 * mix them. The typed getters cast obj_ and give null on a mismatch, and the data getters can
 * reach through a live object to its record. Serialize and the stream constructor form a pair:
 * type, options, then a kind byte followed by either the whole object or an id that is looked up
 * again on reading.
 */
using bririlin.unity.util;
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

		/// <summary>
		/// type_ stays -1 until a constructor sets it. opt_ starts as two ints and optL_ as one
		/// long.
		/// </summary>
		public int type_ = -1;
		public int[] opt_ = new int[2];
		public long[] optL_ = new long[1];
		private object obj_;

		public DataPack()
		{
		}

		/// <summary>
		/// The option arrays are copied but the held object is shared, so both packs point at the
		/// same item.
		/// </summary>
		public DataPack(DataPack src)
		{
			type_ = src.type_;
			obj_ = src.obj_;
			opt_ = src.opt_ != null ? (int[])src.opt_.Clone() : null;
			optL_ = src.optL_ != null ? (long[])src.optL_.Clone() : null;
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

		/// <summary>Reads a pack as Serialize wrote it.</summary>
		public DataPack(InputStream input)
		{
			// The read order must match Serialize exactly, using the same 4 and 8 that Serialize
			// passes.
			type_ = StreamUtil.ReadInt(input);
			opt_ = (int[])StreamUtil.ReadArray(input, typeof(int[]), 4);
			optL_ = (long[])StreamUtil.ReadArray(input, typeof(long[]), 8);
			// Id kinds are looked up in AppData's tables and the billing catalog, so those must be
			// loaded before a pack is read.
			main.AppData apdat = main.AppData.GetInstance();
			// Kind 0, or any byte the switch does not list, leaves obj_ null.
			switch (StreamUtil.ReadByte(input))
			{
				case 1: obj_ = new Item(input); break;
				case 2: obj_ = apdat.itemData_[StreamUtil.ReadInt(input)]; break;
				case 3: obj_ = new Parts(input); break;
				case 4: obj_ = apdat.partsData_[StreamUtil.ReadInt(input)]; break;
				case 5: obj_ = new Airplane(input); break;
				case 6: obj_ = apdat.airplaneData_[StreamUtil.ReadInt(input)]; break;
				case 7: obj_ = apdat.characters_[StreamUtil.ReadInt(input)]; break;
				case 8: obj_ = apdat.technologyData_[StreamUtil.ReadInt(input)]; break;
				case 9: obj_ = system.billing.MyBilling.GetInstance().GetItem(StreamUtil.ReadInt(input)); break;
			}
		}

		/// <summary>
		/// All the public typed constructors come here, and the argument's static type picks type_.
		/// For example, an ItemData becomes TYPE_ITEM just as an Item does.
		/// </summary>
		private DataPack(int type, object obj)
		{
			type_ = type;
			obj_ = obj;
		}

		/// <summary>One value sets opt_[0]; several replace opt_ with them.</summary>
		public DataPack SetOption(params int[] opt)
		{
			// Any call replaces opt_ with the array given, without copying it, so a single value
			// leaves a one-element opt_.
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
			// With fromObject false, a held Item gives null, because only a held record is
			// returned then.
			if (fromObject && obj_ is Item)
			{
				return ((Item)obj_).GetData();
			}
			return obj_ as data.ItemData;
		}

		public data.PartsData GetPartsData()
		{
			return GetPartsData(true);
		}

		public data.PartsData GetPartsData(bool fromObject)
		{
			if (fromObject && obj_ is Parts)
			{
				return ((Parts)obj_).GetData();
			}
			return obj_ as data.PartsData;
		}

		public data.AirplaneData GetPlaneData()
		{
			return GetPlaneData(true);
		}

		public data.AirplaneData GetPlaneData(bool fromObject)
		{
			if (fromObject && obj_ is Airplane)
			{
				return ((Airplane)obj_).GetData();
			}
			return obj_ as data.AirplaneData;
		}

		public string GetName()
		{
			if (obj_ is Item) return ((Item)obj_).GetName();
			if (obj_ is data.ItemData) return ((data.ItemData)obj_).GetName();
			if (obj_ is Parts) return ((Parts)obj_).GetName();
			if (obj_ is data.PartsData) return ((data.PartsData)obj_).name_;
			if (obj_ is Airplane) return ((Airplane)obj_).GetName();
			if (obj_ is data.AirplaneData) return ((data.AirplaneData)obj_).GetName();
			if (obj_ is data.Character) return ((data.Character)obj_).name_;
			if (obj_ is data.TechnologyData) return ((data.TechnologyData)obj_).name_;
			if (obj_ is BillingItem) return ((BillingItem)obj_).GetName();
			// An empty name means nothing is held, or a kind not listed above.
			return "";
		}

		/// <summary>
		/// The type, the options and what the pack holds: a game object as a whole, a data record,
		/// a character or a billing item by its id, behind a number of its kind (0 for nothing).
		/// </summary>
		public void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, type_);
			StreamUtil.WriteArray(bout, opt_, 4);
			StreamUtil.WriteArray(bout, optL_, 8);
			// The order of these tests picks the kind byte. Live objects write themselves whole;
			// records, characters and billing items write only their id_.
			if (obj_ is Item) { StreamUtil.WriteByte(bout, 1); ((Item)obj_).Serialize(bout); }
			else if (obj_ is data.ItemData) { StreamUtil.WriteByte(bout, 2); StreamUtil.WriteInt(bout, ((data.ItemData)obj_).id_); }
			else if (obj_ is Parts) { StreamUtil.WriteByte(bout, 3); ((Parts)obj_).Serialize(bout); }
			else if (obj_ is data.PartsData) { StreamUtil.WriteByte(bout, 4); StreamUtil.WriteInt(bout, ((data.PartsData)obj_).id_); }
			else if (obj_ is Airplane) { StreamUtil.WriteByte(bout, 5); ((Airplane)obj_).Serialize(bout); }
			else if (obj_ is data.AirplaneData) { StreamUtil.WriteByte(bout, 6); StreamUtil.WriteInt(bout, ((data.AirplaneData)obj_).id_); }
			else if (obj_ is data.Character) { StreamUtil.WriteByte(bout, 7); StreamUtil.WriteInt(bout, ((data.Character)obj_).id_); }
			else if (obj_ is data.TechnologyData) { StreamUtil.WriteByte(bout, 8); StreamUtil.WriteInt(bout, ((data.TechnologyData)obj_).id_); }
			else if (obj_ is BillingItem) { StreamUtil.WriteByte(bout, 9); StreamUtil.WriteInt(bout, ((BillingItem)obj_).id_); }
			else StreamUtil.WriteByte(bout, 0);
		}
	}
}
