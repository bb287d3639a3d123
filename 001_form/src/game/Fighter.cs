using System;
using System.Linq;
using game.field;

namespace game
{
	/// <summary>A combatant on the field or in battle: an airplane with its pilot, or a creature.</summary>
	public class Fighter
	{
		public const int TARGET_MAX = 5;
		/// <summary>Status names by status id, set from the data tables.</summary>
		public static string[] STATUS_NAMES;

		public FieldUnit unit_;
		public Airplane airplane_;
		public data.Character pilot_;
		public data.CreatureData creature_;
		public bool escort_;
		public int state_;
		public int frame_;
		public float x_;
		public float y_;
		public float h_;
		public int rotate_;
		public float scale_ = 1f;
		public int alpha_ = 255;
		/// <summary>Height of the shadow below the fighter.</summary>
		public int shadowAltitude_;
		public int speed_;
		public int moveSpeedRevise_;
		public int[] status_;
		public java.util.Vector enchants_ = new java.util.Vector();
		public Potence[] enchantPotence_;
		public int[] enchantPotenceImpactPoint_;
		public int[] badEnchantRatio_;
		public int badEnchantRatioNum_;
		public int defenseMode_;
		public int defenseEffectFrame_ = -1;
		public int hitCount_;
		public Parts lastArms_;

		/// <summary>An effect put on a fighter by a skill (skillId_) or an item (itemId_); turn_ -1 lasts the whole battle.</summary>
		public class Enchant
		{
			public int skillId_ = -1;
			public int itemId_ = -1;
			public int turn_ = -1;
			public int value_;

			public string GetName()
			{
				main.AppData apdat = main.AppData.GetInstance();
				return skillId_ != -1 ? apdat.skillData_[skillId_].name_ : apdat.itemData_[itemId_].name_;
			}

			public string GetExplain()
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>The sum of one enchant potence over a fighter's enchants: a flat number and a percent.</summary>
		public class Potence
		{
			public int number_;
			public int percent_;

			public int GetNumber()
			{
				return number_;
			}

			public int GetPercent()
			{
				return percent_;
			}
		}

		/// <summary>One frame of a fighter's sprite animation.</summary>
		public class ShapePattern
		{
			public int frame_;
		}

		public void Init(int camp, data.CreatureData creature, int level, int power, bool boss, int area)
		{
			throw new NotImplementedException();
		}

		public void Init(int camp, Airplane airplane, int level, data.Character pilot, int exp, int power, int hpRatio, bool still, int area)
		{
			throw new NotImplementedException();
		}

		public void SetPosition(float x, float y, float h)
		{
			x_ = x;
			y_ = y;
			h_ = h;
		}

		public int GetStatus(int id)
		{
			return status_[id];
		}

		public void AddStatus(int id, int value)
		{
			status_[id] += value;
		}

		/// <summary>The strongest bad enchant on the fighter, 0 when none.</summary>
		public int GetBadEnchant()
		{
			throw new NotImplementedException();
		}

		public int[] GetStatusLimit(int id)
		{
			throw new NotImplementedException();
		}

		public void UpdateStatus(bool withEnchant)
		{
			throw new NotImplementedException();
		}

		public void SubStatus(int id, int value, bool effect)
		{
			throw new NotImplementedException();
		}

		public int GetDurability()
		{
			throw new NotImplementedException();
		}

		public string GetName()
		{
			throw new NotImplementedException();
		}

		public string GetNameLong()
		{
			throw new NotImplementedException();
		}

		public string GetNameP()
		{
			throw new NotImplementedException();
		}

		public int GetArea()
		{
			throw new NotImplementedException();
		}

		public int GetBaseRotate()
		{
			throw new NotImplementedException();
		}

		public int GetDepth()
		{
			throw new NotImplementedException();
		}

		public int GetBackDepth()
		{
			throw new NotImplementedException();
		}

		public int[] GetCoordOffset()
		{
			throw new NotImplementedException();
		}

		public int[] GetHeadPosition()
		{
			throw new NotImplementedException();
		}

		public int GetRenderFrame()
		{
			throw new NotImplementedException();
		}

		public ShapePattern GetShapePattern()
		{
			throw new NotImplementedException();
		}

		/// <summary>{x, y, w, h} of the fighter's sprite relative to its position.</summary>
		public int[] GetRenderRect()
		{
			throw new NotImplementedException();
		}

		public static int[] GetRenderRect(ShapePattern pattern, int direction, float scale, float rotate, bool mirror)
		{
			// Every pattern is drawn in a 32x24 box about its centre.
			return new int[] { (int)(-16 * scale), (int)(-12 * scale), (int)(32 * scale), (int)(24 * scale) };
		}

		public void Render(float originX, float originY)
		{
			throw new NotImplementedException();
		}

		public void SetDirection(int direction)
		{
			throw new NotImplementedException();
		}

		public void SetShapeParts()
		{
			throw new NotImplementedException();
		}

		public void SetSilhouette(int color)
		{
			throw new NotImplementedException();
		}

		public void SetSilhouette(int color, int frame, int[] alpha)
		{
			throw new NotImplementedException();
		}

		public void Update()
		{
			throw new NotImplementedException();
		}

		public void UpdateUpDown()
		{
			throw new NotImplementedException();
		}

		public bool IsVapour()
		{
			throw new NotImplementedException();
		}

		public void SetVapour(bool vapour)
		{
			throw new NotImplementedException();
		}

		public void AddVapour()
		{
			throw new NotImplementedException();
		}

		public void MakeInitialVapour()
		{
			throw new NotImplementedException();
		}

		public int GetBattleMoveSpeedRevise()
		{
			throw new NotImplementedException();
		}

		public int ReviseMoveSpeed(int speed)
		{
			return ReviseMoveSpeed(speed, moveSpeedRevise_);
		}

		public int ReviseMoveSpeed(int speed, int revise)
		{
			throw new NotImplementedException();
		}

		public void Shake(int scale)
		{
			throw new NotImplementedException();
		}

		public void Shock(float x, float y, float h)
		{
			throw new NotImplementedException();
		}

		public void Crash()
		{
			throw new NotImplementedException();
		}

		public void CrashMode(bool battleView)
		{
			throw new NotImplementedException();
		}

		public bool IsShootDown()
		{
			throw new NotImplementedException();
		}

		public bool IsExistFront()
		{
			throw new NotImplementedException();
		}

		public bool IsLoopAttackAnimation()
		{
			throw new NotImplementedException();
		}

		public int GetDefensePower(int attribute)
		{
			throw new NotImplementedException();
		}

		public int GetAttributeDamageRatio(int attribute)
		{
			throw new NotImplementedException();
		}

		public int GetAttackDamage(Fighter from, int damage, int attribute, int technique, int armsBonus, bool critical)
		{
			throw new NotImplementedException();
		}

		public int GetEnchantRatio(int enchant, int baseRatio, int ratio, Fighter from)
		{
			throw new NotImplementedException();
		}

		public int GetUseAuraLevel(int type)
		{
			throw new NotImplementedException();
		}

		public void SetActionInfo(data.SkillData skill, int skillLevel, Parts arms, data.ItemData item, int auraLevel, Fighter from, int armsCategory, int phase)
		{
			throw new NotImplementedException();
		}

		public bool CheckUsableSkill(data.SkillData skill, bool field, Card card, data.ItemData item)
		{
			throw new NotImplementedException();
		}

		public int GetFuelConsumeSkill(data.SkillData skill)
		{
			throw new NotImplementedException();
		}

		public void MakeShotScript(FieldUnit[] targets, data.SkillData skill, Parts arms, int[] action)
		{
			throw new NotImplementedException();
		}

		public bool ExecuteShotScript(data.SkillData skill, Parts arms, int[] action, int frame)
		{
			throw new NotImplementedException();
		}
	}
}
