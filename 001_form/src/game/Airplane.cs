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

		public int id_;
		public int modelId_;
		public int color_;
		public int quality_;
		public int level_;
		public int exp_;
		public int durability_;
		public int state_;
		public int fallField_;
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
			throw new NotImplementedException();
		}

		public int GetSpeck(int speck, bool withParts)
		{
			throw new NotImplementedException();
		}

		public int GetPartsMax(int category)
		{
			throw new NotImplementedException();
		}

		public bool CheckEquipPossible(Parts parts)
		{
			throw new NotImplementedException();
		}

		public bool IsArmsBonus(Parts parts)
		{
			throw new NotImplementedException();
		}

		public int GetDurabilityMax(bool withParts)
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

		public long GetPrice()
		{
			throw new NotImplementedException();
		}

		public long GetPurchasePrice()
		{
			throw new NotImplementedException();
		}

		public int GetRepairCost()
		{
			throw new NotImplementedException();
		}

		public long GetSalvageCost()
		{
			throw new NotImplementedException();
		}

		public string GetSalvageTimeLimitDate()
		{
			throw new NotImplementedException();
		}

		public data.Character GetLastPilot()
		{
			throw new NotImplementedException();
		}

		public game.room.HangarFloor GetWorkshop()
		{
			throw new NotImplementedException();
		}

		public bool IsWorking()
		{
			throw new NotImplementedException();
		}

		public RenderData GetRenderData()
		{
			throw new NotImplementedException();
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
			throw new NotImplementedException();
		}

		public int[][] GetSpecialEffectRenderTable()
		{
			throw new NotImplementedException();
		}

		public void Regist()
		{
			throw new NotImplementedException();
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

		public void SerializeUpload(ByteArrayOutputStream bout)
		{
			throw new NotImplementedException();
		}

		public void DeserializeUpload(InputStream input)
		{
			throw new NotImplementedException();
		}
	}
}
