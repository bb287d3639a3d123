using System;
using game.field;

namespace game
{
	/// <summary>A combatant on the field or in battle: an airplane with its pilot, or a creature.</summary>
	public class Fighter
	{
		public const int TARGET_MAX = 5;
		// Potence ids 0-7 raise the status of that id; these raise the hit of the fighter's shots and their power.
		public const int POTENCE_HIT = 10;
		public const int POTENCE_ATTACK = 11;
		// A skill's potence that restores the target's durability (number, and percent of its full durability).
		public const int POTENCE_RECOVER = 12;
		// The hit in percent of a shot with no weapon's 命中 (a creature's).
		public const int BASE_HIT = 80;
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
				main.AppData apdat = main.AppData.GetInstance();
				return skillId_ != -1 ? apdat.skillData_[skillId_].explain_ : apdat.itemData_[itemId_].explain_;
			}

			/// <summary>The level the skill was used at (from 1).</summary>
			public int level_ = 1;

			/// <summary>The entries {potence id, number, percent} of the enchant: its skill's at its level, or its item's lunch potences.</summary>
			public int[][] GetPotences()
			{
				main.AppData apdat = main.AppData.GetInstance();
				int[][][][] p = skillId_ != -1 ? apdat.skillData_[skillId_].enchantPotence_ : apdat.itemData_[itemId_].lunchPotence_;
				return GetPotences(p, level_);
			}

			/// <summary>A potence table's entries at a level: [level - 1][0] holds them.</summary>
			public static int[][] GetPotences(int[][][][] potence, int level)
			{
				if (potence == null || potence.Length == 0)
				{
					return new int[0][];
				}
				return potence[Math.Min(Math.Max(level, 1), potence.Length) - 1][0];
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
			creature_ = creature;
			camp_ = camp;
			area_ = area;
			statusMax_ = new int[STATUS_NAMES.Length];
			// A creature's every status is its strength times its level, at power percent; a boss has twice the durability.
			for (int i = 0; i < statusMax_.Length; i++)
			{
				statusMax_[i] = creature.strength_ * level * power / 100;
			}
			if (boss)
			{
				statusMax_[0] *= 2;
			}
			statusBase_ = (int[])statusMax_.Clone();
			status_ = (int[])statusMax_.Clone();
			InitBattle();
		}

		public void Init(int camp, Airplane airplane, int level, data.Character pilot, int exp, int power, int hpRatio, bool still, int area)
		{
			airplane_ = airplane;
			pilot_ = pilot;
			camp_ = camp;
			area_ = area;
			statusMax_ = new int[STATUS_NAMES.Length];
			for (int i = 0; pilot != null && i < statusMax_.Length && i < pilot.status_.Length; i++)
			{
				statusMax_[i] = pilot.status_[i] * power / 100;
			}
			// The plane's durability is the fighter's durability; hpRatio is the percent it starts with.
			statusMax_[0] = airplane.durability_;
			statusBase_ = (int[])statusMax_.Clone();
			status_ = (int[])statusMax_.Clone();
			status_[0] = statusMax_[0] * hpRatio / 100;
			InitBattle();
		}

		private int camp_;
		private int area_;
		private int[] statusMax_;
		// The full statuses before the enchants.
		private int[] statusBase_;
		private int shake_;
		private int silhouetteColor_ = -1;
		private int silhouetteFrame_;
		private int silhouetteLength_;
		private int[] silhouetteAlpha_ = { 255, 255 };
		private bool vapour_;

		private void InitBattle()
		{
			enchants_.RemoveAllElements();
			enchantPotence_ = new Potence[100];
			for (int i = 0; i < enchantPotence_.Length; i++)
			{
				enchantPotence_[i] = new Potence();
			}
			badEnchantRatio_ = new int[10];
			badEnchantRatioNum_ = 0;
			state_ = 0;
			frame_ = 0;
			defenseMode_ = 0;
			defenseEffectFrame_ = -1;
			hitCount_ = 0;
			rotate_ = GetBaseRotate();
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
			int bad = 0;
			for (int i = 0; i < enchants_.Size(); i++)
			{
				Enchant e = (Enchant)enchants_.ElementAt(i);
				if (e.skillId_ != -1 && main.AppData.GetInstance().skillData_[e.skillId_].skillType_ == 2)
				{
					bad = Math.Max(bad, e.value_);
				}
			}
			return bad;
		}

		public int[] GetStatusLimit(int id)
		{
			return new int[] { 0, statusMax_[id] };
		}

		/// <summary>With withEnchant the enchants' potences are summed again and raise or lower the full statuses (the current ones by as much); then each status is kept within its full value.</summary>
		public void UpdateStatus(bool withEnchant)
		{
			if (withEnchant)
			{
				for (int i = 0; i < enchantPotence_.Length; i++)
				{
					enchantPotence_[i].number_ = 0;
					enchantPotence_[i].percent_ = 0;
				}
				for (int i = 0; i < enchants_.Size(); i++)
				{
					Enchant e = (Enchant)enchants_.ElementAt(i);
					foreach (int[] p in e.GetPotences())
					{
						enchantPotence_[p[0]].number_ += p[1];
						enchantPotence_[p[0]].percent_ += p[2];
					}
				}
				for (int i = 0; i < statusMax_.Length; i++)
				{
					int max = Math.Max(statusBase_[i] + enchantPotence_[i].number_ + statusBase_[i] * enchantPotence_[i].percent_ / 100, 0);
					status_[i] = Math.Max(status_[i] + max - statusMax_[i], 0);
					statusMax_[i] = max;
				}
			}
			for (int i = 0; i < status_.Length; i++)
			{
				status_[i] = Math.Min(status_[i], statusMax_[i]);
			}
		}

		/// <summary>An enchant put on the fighter: its potences count from now on.</summary>
		public void AddEnchant(Enchant enchant)
		{
			enchants_.AddElement(enchant);
			UpdateStatus(true);
		}

		/// <summary>The durability the recover potences restore (their number, and their percent of the full); returns what it gained.</summary>
		public int Recover(int[][] potences)
		{
			int before = status_[0];
			foreach (int[] p in potences)
			{
				if (p[0] == POTENCE_RECOVER)
				{
					status_[0] += p[1] + statusMax_[0] * p[2] / 100;
				}
			}
			UpdateStatus(false);
			return status_[0] - before;
		}

		/// <summary>A value raised or lowered by the enchants' potence id: plus its number, then its percent.</summary>
		public int RevisePotence(int id, int value)
		{
			value += enchantPotence_[id].GetNumber();
			return value + value * enchantPotence_[id].GetPercent() / 100;
		}

		public void SubStatus(int id, int value, bool effect)
		{
			status_[id] = Math.Max(status_[id] - value, 0);
			if (effect && unit_ != null && unit_.GetStatusBox() != null)
			{
				unit_.GetStatusBox().Effect(id);
			}
		}

		public int GetDurability()
		{
			return status_[0];
		}

		public string GetName()
		{
			return creature_ != null ? creature_.name_ : pilot_ != null ? pilot_.name_ : airplane_.GetName();
		}

		public string GetNameLong()
		{
			return airplane_ != null && pilot_ != null ? pilot_.name_ + "(" + airplane_.GetName() + ")" : GetName();
		}

		public string GetNameP()
		{
			return GetName();
		}

		public int GetArea()
		{
			return area_;
		}

		public int GetBaseRotate()
		{
			// Friends face right, enemies left.
			return camp_ == 0 ? 90 : 270;
		}

		public int GetDepth()
		{
			return (int)y_;
		}

		public int GetBackDepth()
		{
			return (int)y_ - 1;
		}

		public int[] GetCoordOffset()
		{
			return new int[] { shake_ == 0 ? 0 : (frame_ % 2 == 0 ? shake_ : -shake_), 0 };
		}

		public int[] GetHeadPosition()
		{
			int[] r = GetRenderRect();
			return new int[] { r[0] + r[2] / 2, r[1] };
		}

		public int GetRenderFrame()
		{
			return frame_;
		}

		public ShapePattern GetShapePattern()
		{
			ShapePattern p = new ShapePattern();
			p.frame_ = frame_;
			return p;
		}

		/// <summary>{x, y, w, h} of the fighter's sprite relative to its position.</summary>
		public int[] GetRenderRect()
		{
			return GetRenderRect(GetShapePattern(), rotate_, scale_, 0f, camp_ == 1);
		}

		public static int[] GetRenderRect(ShapePattern pattern, int direction, float scale, float rotate, bool mirror)
		{
			// A sprite is 32 pixels long and 16 high about the fighter's position, turned by its direction (90 and 270 across, 0 and 180 along) and the rotation; a mirrored one lies on the other side of the position.
			int size = (int)(32 * scale);
			bool across = ((int)(direction + rotate) / 90) % 2 == 1;
			int w = across ? size : size / 2;
			int h = across ? size / 2 : size;
			int x = -w / 2 + (mirror ? -(w % 2) : 0);
			return new int[] { x, -h / 2, w, h };
		}

		public void Render(float originX, float originY)
		{
			main.AppData apdat = main.AppData.GetInstance();
			int[] r = GetRenderRect();
			int[] o = GetCoordOffset();
			float x = originX + x_ + r[0] + o[0];
			float y = originY + y_ - h_ + r[1] + o[1];
			if (creature_ != null)
			{
				apdat.InsertGameObject(0, 0, -1, GetDepth(), creature_.seb_, GetRenderFrame(), x, y, alpha_);
			}
			else
			{
				apdat.InsertGameObject(0, 0, -1, GetDepth(), main.AppData.SEB_AIRPLANE, airplane_.modelId_, x, y, alpha_);
			}
			int alpha = GetSilhouetteAlpha();
			if (silhouetteColor_ != -1 && silhouetteFrame_ > 0 && alpha > 0)
			{
				// Below full, the alpha rides in the colour's top byte.
				apdat.InsertGameObject(0, 1, -1, GetDepth() + 1, -1, 0, x, y, silhouetteColor_ & 0xffffff | (alpha < 255 ? alpha << 24 : 0), r[2], r[3]);
			}
		}

		public void SetDirection(int direction)
		{
			rotate_ = direction;
		}

		/// <summary>The plane's sprite shows its parts: its frame is the plane's model; a creature's its own.</summary>
		public void SetShapeParts()
		{
			frame_ = airplane_ != null ? airplane_.modelId_ : 0;
		}

		public void SetSilhouette(int color)
		{
			SetSilhouette(color, 4, null);
		}

		/// <summary>The fighter flashes color for frame frames; alpha {from, to} fades it over them (null stays opaque).</summary>
		public void SetSilhouette(int color, int frame, int[] alpha)
		{
			silhouetteColor_ = color;
			silhouetteFrame_ = frame;
			silhouetteLength_ = frame;
			silhouetteAlpha_ = alpha != null ? alpha : new int[] { 255, 255 };
		}

		/// <summary>The silhouette's alpha this frame, from alpha[0] at its start to alpha[1] at its end.</summary>
		public int GetSilhouetteAlpha()
		{
			if (silhouetteLength_ <= 0)
			{
				return silhouetteAlpha_[1];
			}
			return silhouetteAlpha_[1] + (silhouetteAlpha_[0] - silhouetteAlpha_[1]) * silhouetteFrame_ / silhouetteLength_;
		}

		public void Update()
		{
			if (silhouetteFrame_ > 0)
			{
				silhouetteFrame_--;
			}
			if (shake_ > 0)
			{
				shake_--;
			}
		}

		public void UpdateUpDown()
		{
			// Flyers bob one pixel up and down every 8 frames.
			if (area_ == 2)
			{
				h_ += (frame_ / 8) % 2 == 0 ? 0.125f : -0.125f;
			}
		}

		public bool IsVapour()
		{
			return vapour_;
		}

		public void SetVapour(bool vapour)
		{
			vapour_ = vapour;
		}

		public void AddVapour()
		{
			main.AppData.GetInstance().vapourList_.AddElement(new int[] { (int)x_, (int)y_, (int)h_, 8, (int)x_, camp_, 0, 0, 0, 0, 0, -1 });
		}

		public void MakeInitialVapour()
		{
			vapour_ = true;
			AddVapour();
		}

		public int GetBattleMoveSpeedRevise()
		{
			return moveSpeedRevise_;
		}

		public int ReviseMoveSpeed(int speed)
		{
			return ReviseMoveSpeed(speed, moveSpeedRevise_);
		}

		public int ReviseMoveSpeed(int speed, int revise)
		{
			return speed * (100 + revise) / 100;
		}

		public void Shake(int scale)
		{
			shake_ = scale * 4;
		}

		public void Shock(float x, float y, float h)
		{
			x_ += x;
			y_ += y;
			h_ += h;
		}

		public void Crash()
		{
			// A crashing fighter falls and fades, then is gone (state 3).
			h_ -= 2f;
			alpha_ = Math.Max(alpha_ - 16, 0);
			if (alpha_ == 0)
			{
				state_ = 3;
			}
		}

		public void CrashMode(bool battleView)
		{
			state_ = 2;
			vapour_ = false;
		}

		public bool IsShootDown()
		{
			return status_[0] <= 0;
		}

		public bool IsExistFront()
		{
			return state_ == 0 && !IsShootDown();
		}

		/// <summary>A weapon that fires more than one round at a time (連射) loops its attack animation.</summary>
		public bool IsLoopAttackAnimation()
		{
			return actionArms_ != null && actionArms_.GetSpeck(PARTS_SPECK_RAPID) > 1;
		}

		/// <summary>A plane's defence is its spec against the attribute (AIRPLANE_DEFENSE_SPECK; -1 the first, 耐弾); a creature's a tenth of its full durability, the 属性相性 chart's percent applying to the damage.</summary>
		public int GetDefensePower(int attribute)
		{
			if (airplane_ != null)
			{
				return airplane_.GetSpeck(data.AttributeData.AIRPLANE_DEFENSE_SPECK[Math.Max(attribute, 0)]);
			}
			return statusMax_[0] / 10;
		}

		public int GetAttributeDamageRatio(int attribute)
		{
			if (creature_ == null || attribute < 0)
			{
				return 100;
			}
			return main.AppData.GetInstance().attributeData_[attribute].affinities_[creature_.attribute_];
		}

		public int GetAttackDamage(Fighter from, int damage, int attribute, int technique, int armsBonus, bool critical)
		{
			// Damage: the shot's power and arms bonus less the defence, at the attribute's percent; a critical doubles it.
			int d = Math.Max(damage + armsBonus - GetDefensePower(attribute), 0) * GetAttributeDamageRatio(attribute) / 100;
			return critical ? d * 2 : d;
		}

		/// <summary>The chance in percent that the bad enchant takes hold: the base and the shot's ratio, less a tenth of this fighter's 精神 (status 5).</summary>
		public int GetEnchantRatio(int enchant, int baseRatio, int ratio, Fighter from)
		{
			return Math.Max(baseRatio + ratio - GetStatus(5) / 10, 0);
		}

		public int GetUseAuraLevel(int type)
		{
			return pilot_ != null && pilot_.useAuraType_ == type ? pilot_.auraLevel_ : -1;
		}

		/// <summary>The weapon of the fighter's action (from: who fires it); a weapon it fires itself is its last arms.</summary>
		public void SetActionInfo(data.SkillData skill, int skillLevel, Parts arms, data.ItemData item, int auraLevel, Fighter from, int armsCategory, int phase)
		{
			actionArms_ = arms;
			if (arms != null && (from == null || from == this))
			{
				lastArms_ = arms;
			}
		}

		// The speck of a weapon's rounds a shot (連射, PartsData.SPECKNAMES).
		private const int PARTS_SPECK_RAPID = 13;
		public Parts actionArms_;

		public bool CheckUsableSkill(data.SkillData skill, bool field, Card card, data.ItemData item)
		{
			if (skill == null || !(field ? skill.IsField() : skill.IsBattle()))
			{
				return false;
			}
			// A skill that costs FP needs that much left; a skill with a use count needs a use left.
			if (skill.fuels_[0] > 0)
			{
				return GetFuelConsumeSkill(skill) <= status_[1];
			}
			if (skill.countsMax_[0] > 0 && unit_ != null && unit_.skillUseNum_ != null)
			{
				return unit_.skillUseNum_[skill.id_] > 0;
			}
			return true;
		}

		public int GetFuelConsumeSkill(data.SkillData skill)
		{
			return skill.GetFuel(pilot_ != null ? pilot_.skillLevel_[skill.id_] : 1);
		}

		// The frames a shot of the motion test takes to reach its target.
		private const int SHOT_FRAMES = 10;
		private java.util.Vector shots_ = new java.util.Vector();

		/// <summary>The shots of an action: a bullet a target, flying from this fighter to it (a target none stays put).</summary>
		public void MakeShotScript(FieldUnit[] targets, data.SkillData skill, Parts arms, int[] action)
		{
			shots_ = new java.util.Vector();
			foreach (FieldUnit target in targets)
			{
				Bullet b = new Bullet();
				b.from_ = this;
				b.target_ = target == null ? null : target.fighter_;
				b.parts_ = arms;
				b.attribute_ = arms != null ? arms.GetAttribute() : creature_ != null ? creature_.attribute_ : 0;
				b.x_ = x_;
				b.y_ = y_;
				b.baseH_ = b.h_ = h_;
				if (b.target_ != null)
				{
					b.move_ = new float[] { (b.target_.x_ - x_) / SHOT_FRAMES, (b.target_.y_ - y_) / SHOT_FRAMES, (b.target_.h_ - h_) / SHOT_FRAMES };
				}
				b.ChangeState(1);
				shots_.AddElement(b);
			}
		}

		/// <summary>Moves and draws the shots a frame; true once they have all arrived.</summary>
		public bool ExecuteShotScript(data.SkillData skill, Parts arms, int[] action, int frame)
		{
			for (int i = 0; i < shots_.Size(); i++)
			{
				Bullet b = (Bullet)shots_.ElementAt(i);
				b.Move();
				b.Render(0, 0);
				if (frame + 1 >= SHOT_FRAMES)
				{
					b.ChangeState(Bullet.STATE_REMOVE);
				}
			}
			return frame + 1 >= SHOT_FRAMES;
		}
	}
}
