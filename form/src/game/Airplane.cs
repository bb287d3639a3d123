using System;
using bririlin.unity.ui;
using bririlin.unity.util;
using java.io;

namespace game
{
	/// <summary>An owned airplane: its data record, paint, condition, level and the parts on it.</summary>
	public class Airplane
	{
		/// <summary>Slot groups of parts_.</summary>
		private const int PARTS_EQUIP = 0;
		private const int PARTS_ARMS = 1;
		private const int ARMS_MAX = 3;
		private const int SPECK_LOAD = 9;
		private const int SPECK_DURABILITY = 14;
		// Parts specs that add to plane specs: {parts spec, plane spec} (speed, turn, armour to durability, payload).
		private static readonly int[][] PARTS_TO_PLANE = { new int[] { 7, 0 }, new int[] { 8, 1 }, new int[] { 9, SPECK_DURABILITY }, new int[] { 1, data.AirplaneData.SPECK_CHARGE } };
		// Money: a repair costs this per durability point, a merge this per experience point, a plane this per rarity.
		private const int REPAIR_COST_PER_POINT = 2;
		private const int COMPOSE_COST_PER_EXP = 1;
		private const int PRICE_PER_RARE = 1000;

		public int id_;
		public int modelId_;
		public int color_;
		public int quality_;
		public int level_;
		public int exp_;
		public int durability_;
		public int state_;
		public int fallField_;
		/// <summary>When a lost plane (state 1) fell.</summary>
		public long lostTime_;
		public Parts[][] parts_;
		private data.AirplaneData data_;

		/// <summary>The sprite set an airplane is drawn with.</summary>
		public class RenderData
		{
			public Seb seb_;

			public Seb GetSeb()
			{
				return seb_;
			}
		}

		/// <summary>Where an airplane's shape allows it to be.</summary>
		public class Shape
		{
			public bool exclusiveLand_;

			public bool CheckExclusiveLand()
			{
				return exclusiveLand_;
			}
		}

		public Airplane()
		{
		}

		public Airplane(data.AirplaneData d)
		{
			Init(d);
		}

		/// <summary>Reads a plane, with the parts on it, as Serialize wrote it.</summary>
		public Airplane(InputStream input)
		{
			data_ = main.AppData.GetInstance().airplaneData_[StreamUtil.ReadInt(input)];
			id_ = StreamUtil.ReadInt(input);
			modelId_ = StreamUtil.ReadInt(input);
			color_ = StreamUtil.ReadInt(input);
			quality_ = StreamUtil.ReadInt(input);
			level_ = StreamUtil.ReadInt(input);
			exp_ = StreamUtil.ReadInt(input);
			durability_ = StreamUtil.ReadInt(input);
			state_ = StreamUtil.ReadInt(input);
			fallField_ = StreamUtil.ReadInt(input);
			lostTime_ = StreamUtil.ReadLong(input);
			parts_ = new Parts[StreamUtil.ReadInt(input)][];
			for (int i = 0; i < parts_.Length; i++)
			{
				parts_[i] = new Parts[StreamUtil.ReadInt(input)];
				for (int j = 0; j < parts_[i].Length; j++)
				{
					if (StreamUtil.ReadBoolean(input))
					{
						parts_[i][j] = new Parts(input);
					}
				}
			}
		}

		public void Init(data.AirplaneData d)
		{
			data_ = d;
			parts_ = new Parts[][] { new Parts[d.GetSpeck(data.AirplaneData.SPECK_EQUIPMENT)], new Parts[ARMS_MAX] };
			durability_ = d.GetSpeck(SPECK_DURABILITY);
		}

		public void Init(data.AirplaneData d, int color)
		{
			Init(d);
			SetColor(color);
		}

		public data.AirplaneData GetData()
		{
			return data_;
		}

		public string GetName()
		{
			return data_.GetName();
		}

		public string GetExplain()
		{
			return data_.GetExplain();
		}

		public int GetPlaneType()
		{
			return data_.type_;
		}

		public void SetColor(int color)
		{
			color_ = color;
		}

		/// <summary>Number of equipped parts of a category.</summary>
		public int GetPartsNum(int category)
		{
			int num = 0;
			foreach (Parts[] slots in parts_)
			{
				foreach (Parts p in slots)
				{
					if (p != null && p.GetCategoryId() == category)
					{
						num++;
					}
				}
			}
			return num;
		}

		public int GetWeightParts()
		{
			int w = 0;
			foreach (Parts p in parts_[PARTS_EQUIP])
			{
				if (p != null)
				{
					w += p.GetSpeck(0);
				}
			}
			return w;
		}

		/// <summary>Weight of the arms with their loaded ammunition.</summary>
		public int GetWeightArms()
		{
			int w = 0;
			foreach (Parts p in parts_[PARTS_ARMS])
			{
				if (p != null)
				{
					w += p.GetSpeck(0) * p.GetUseMax();
				}
			}
			return w;
		}

		public bool IsWeightOver()
		{
			return GetWeightParts() + GetWeightArms() > GetSpeck(data.AirplaneData.SPECK_CHARGE);
		}

		/// <summary>Refills every arm to its magazine size.</summary>
		public void AdjustAllMagazines()
		{
			foreach (Parts p in parts_[PARTS_ARMS])
			{
				if (p != null)
				{
					p.useNum_ = p.GetUseMax();
				}
			}
		}

		public int GetSpeck(int speck)
		{
			return GetSpeck(speck, true);
		}

		public int GetSpeck(int speck, bool withParts)
		{
			int value = speck < data_.specks_.Length ? data_.GetSpeck(speck) : 0;
			// Each level adds a tenth of the base value to the main specs, as a part's level does its own.
			if (System.Array.IndexOf(data.AirplaneData.MAINSPECKS, speck) != -1)
			{
				value += value * level_ / 10;
			}
			if (!withParts)
			{
				return value;
			}
			// The load in use is the parts' and the arms' weight.
			if (speck == SPECK_LOAD)
			{
				value += GetWeightParts() + GetWeightArms();
			}
			foreach (Parts[] slots in parts_)
			{
				foreach (Parts p in slots)
				{
					if (p == null)
					{
						continue;
					}
					for (int i = 0; i < PARTS_TO_PLANE.Length; i++)
					{
						if (PARTS_TO_PLANE[i][1] == speck)
						{
							value += p.GetSpeck(PARTS_TO_PLANE[i][0]);
						}
					}
					// A part's special effect {id, value} adds its value to the plane's spec it names.
					for (int i = 0; i < p.specialEffects_.Size(); i++)
					{
						int[] eff = (int[])p.specialEffects_.ElementAt(i);
						if (main.AppData.GetInstance().specialEffectData_[eff[0]].airplaneSpeck_ == speck)
						{
							value += eff[1];
						}
					}
				}
			}
			return value;
		}

		public int GetPartsMax(int category)
		{
			// A category may fill every slot of its group: the arms' slots or the equipment slots.
			foreach (data.PartsData d in main.AppData.GetInstance().partsData_)
			{
				if (d != null && d.category_ == category)
				{
					return d.IsArms() ? ARMS_MAX : parts_[PARTS_EQUIP].Length;
				}
			}
			return 0;
		}

		public bool CheckEquipPossible(Parts parts)
		{
			int free = GetSpeck(data.AirplaneData.SPECK_CHARGE) - GetWeightParts() - GetWeightArms();
			return parts == null || parts.GetSpeck(0) <= free;
		}

		public bool IsArmsBonus(Parts parts)
		{
			// A bomber carries ground arms to advantage.
			return GetPlaneType() == 1 && parts.IsArms() && parts.GetData().IsAttackToGround() && !parts.GetData().IsAttackToAir();
		}

		public int GetDurabilityMax(bool withParts)
		{
			return GetSpeck(SPECK_DURABILITY, withParts);
		}

		public int GetNextExp()
		{
			return Parts.GetNextExp(level_);
		}

		public int[] GetLevelUpInfo(int exp)
		{
			return Parts.GetLevelUpInfo(level_, exp_, exp);
		}

		public int GetComposeCost(DataPack material)
		{
			return main.AppData.GetInstance().GetComposeExp(material) * COMPOSE_COST_PER_EXP;
		}

		public long GetPrice()
		{
			return (long)PRICE_PER_RARE * data_.rare_ * (quality_ + 1) * (level_ + 1);
		}

		public long GetPurchasePrice()
		{
			return GetPrice() / 2;
		}

		public int GetRepairCost()
		{
			return (GetDurabilityMax(true) - durability_) * REPAIR_COST_PER_POINT;
		}

		public long GetSalvageCost()
		{
			return GetPrice() / 10;
		}

		// A lost plane waits three days where it fell for its salvage.
		public const long SALVAGE_TIME_LIMIT = 3L * 24 * 60 * 60 * 1000;

		/// <summary>The time left to salvage the lost plane.</summary>
		public string GetSalvageTimeLimitDate()
		{
			return main.AppData.GetTimeTextUnit(lostTime_ + SALVAGE_TIME_LIMIT - main.AppData.GetTimeMillis());
		}

		public data.Character GetLastPilot()
		{
			foreach (data.Character chara in main.AppData.GetInstance().characters_)
			{
				if (chara != null && chara.plane_ == this)
				{
					return chara;
				}
			}
			return null;
		}

		public game.room.HangarFloor GetWorkshop()
		{
			foreach (game.room.HangarFloor[] row in main.AppData.GetInstance().hangar_.floors_)
			{
				foreach (game.room.HangarFloor floor in row)
				{
					if (floor != null && floor.laboTask_ != null && floor.laboTask_.type_ != -1 && floor.laboTask_.target_ != null && floor.laboTask_.target_.GetPlane() == this)
					{
						return floor;
					}
				}
			}
			return null;
		}

		public bool IsWorking()
		{
			return GetWorkshop() != null;
		}

		/// <summary>The sheet the plane is drawn from: resGame_'s plane sheet, a frame a model.</summary>
		public RenderData GetRenderData()
		{
			RenderData data = new RenderData();
			data.seb_ = main.AppData.GetInstance().resGame_.seb[main.AppData.SEB_AIRPLANE];
			return data;
		}

		/// <summary>The shape loaded for the plane's shape index (AppData.LoadShapeData).</summary>
		public Shape GetShape()
		{
			return (Shape)main.AppData.GetInstance().airplaneShape_[GetShapeIndex()];
		}

		/// <summary>Each plane model has a shape of its own: the index is the model's id.</summary>
		public int GetShapeIndex()
		{
			return data_.id_;
		}

		public Fighter.ShapePattern GetShapePattern(int pattern)
		{
			Fighter.ShapePattern shape = new Fighter.ShapePattern();
			shape.frame_ = pattern;
			return shape;
		}

		public int[][] GetSpecialEffectRenderTable()
		{
			java.util.Vector effects = new java.util.Vector();
			foreach (Parts[] slots in parts_)
			{
				foreach (Parts p in slots)
				{
					for (int i = 0; p != null && i < p.specialEffects_.Size(); i++)
					{
						effects.AddElement(p.specialEffects_.ElementAt(i));
					}
				}
			}
			int[][] table = new int[effects.Size()][];
			for (int i = 0; i < table.Length; i++)
			{
				table[i] = (int[])effects.ElementAt(i);
			}
			return table;
		}

		public void Regist()
		{
			int id = 0;
			java.util.Vector planes = main.AppData.GetInstance().airplanes_;
			for (int i = 0; i < planes.Size(); i++)
			{
				id = Math.Max(id, ((Airplane)planes.ElementAt(i)).id_ + 1);
			}
			id_ = id;
			modelId_ = data_.id_;
			durability_ = GetDurabilityMax(true);
		}

		public void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, data_.id_);
			StreamUtil.WriteInt(bout, id_);
			StreamUtil.WriteInt(bout, modelId_);
			StreamUtil.WriteInt(bout, color_);
			StreamUtil.WriteInt(bout, quality_);
			StreamUtil.WriteInt(bout, level_);
			StreamUtil.WriteInt(bout, exp_);
			StreamUtil.WriteInt(bout, durability_);
			StreamUtil.WriteInt(bout, state_);
			StreamUtil.WriteInt(bout, fallField_);
			StreamUtil.WriteLong(bout, lostTime_);
			StreamUtil.WriteInt(bout, parts_.Length);
			foreach (Parts[] slots in parts_)
			{
				StreamUtil.WriteInt(bout, slots.Length);
				foreach (Parts p in slots)
				{
					StreamUtil.WriteBoolean(bout, p != null);
					if (p != null)
					{
						p.Serialize(bout);
					}
				}
			}
		}

		/// <summary>The plane as another team borrows it: the save's record.</summary>
		public void SerializeUpload(ByteArrayOutputStream bout)
		{
			Serialize(bout);
		}

		public void DeserializeUpload(InputStream input)
		{
			Airplane plane = new Airplane(input);
			data_ = plane.data_;
			modelId_ = plane.modelId_;
			color_ = plane.color_;
			quality_ = plane.quality_;
			level_ = plane.level_;
			exp_ = plane.exp_;
			durability_ = plane.durability_;
			parts_ = plane.parts_;
		}
	}
}
