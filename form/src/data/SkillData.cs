using System;

namespace data
{
	/// <summary>A pilot skill. Per-level tables hold one entry for each skill level from 1.</summary>
	public class SkillData : BaseData
	{
		public int icon_;
		public int sort_;
		public int scope_;
		public int skillType_;
		public int levelMax_;
		public bool sing_;
		public bool battle_;
		public bool field_;
		public int auraRevType_ = -1;
		public int seTarget_ = -1;
		public int effectTarget_ = -1;
		public int[] fuels_;
		public int[] countsMax_;
		public int[] acquirePoints_;
		public int[] enchantTurn_;
		public int[][][][] enchantPotence_;
		public int[] targetArea_;
		public int[] armsCategories_;

		private static int ByLevel(int[] table, int level)
		{
			return table[Math.Min(Math.Max(level, 1), table.Length) - 1];
		}

		public int GetLevelMax()
		{
			return levelMax_;
		}

		public int GetFuel(int level)
		{
			return ByLevel(fuels_, level);
		}

		public int GetCountMax(int level)
		{
			return ByLevel(countsMax_, level);
		}

		/// <summary>The points the level takes, by the research bonus's percent.</summary>
		public int GetAcquirePoint(int level)
		{
			return ByLevel(acquirePoints_, level) * main.AppData.GetInstance().GetReviseSkillPointRatio() / 100;
		}

		public int GetSkillType()
		{
			return skillType_;
		}

		public bool IsSing()
		{
			return sing_;
		}

		public bool IsBattle()
		{
			return battle_;
		}

		public bool IsField()
		{
			return field_;
		}

		public bool IsEnchant()
		{
			return enchantPotence_ != null;
		}

		/// <summary>Skills with an aura revision type draw on the pilot's aura level.</summary>
		public bool IsUseAura()
		{
			return auraRevType_ != -1;
		}

		/// <summary>Skills of type 2 put a bad enchant on their target (as Fighter.GetBadEnchant reads them).</summary>
		public bool IsBadEnchant()
		{
			return skillType_ == 2;
		}

		/// <summary>The shots in percent with the aura: half again for each aura level from 0.</summary>
		public int GetAuraRevShot(int auraLevel)
		{
			return 100 + (auraLevel + 1) * 50;
		}

		public int GetEnchantTurn(bool revise)
		{
			return GetEnchantTurn(0, revise);
		}

		/// <summary>The enchant's turns from the table by index; revised, a turn is at least 1.</summary>
		public int GetEnchantTurn(int index, bool revise)
		{
			int turn = enchantTurn_[Math.Min(index, enchantTurn_.Length - 1)];
			return revise ? Math.Max(turn, 1) : turn;
		}

		/// <summary>The skill's text; the data has one text for every level and target.</summary>
		public string GetExplain(int level, object target)
		{
			return explain_;
		}

		/// <summary>A skill that restores durability reaches the own side; the others the enemies.</summary>
		public bool IsForFriend()
		{
			return CheckContainsPotence(enchantPotence_, game.Fighter.POTENCE_RECOVER);
		}

		/// <summary>An enchant skill lasts turns (enchantTurn_ -1: it acts at once).</summary>
		public bool IsTurnEnchant()
		{
			return IsEnchant() && enchantTurn_ != null && enchantTurn_.Length > 0 && enchantTurn_[0] != -1;
		}

		/// <summary>Whether any effect entry of a potence table has the given potence id (its first value).</summary>
		public static bool CheckContainsPotence(int[][][][] potence, int id)
		{
			if (potence == null)
			{
				return false;
			}
			foreach (int[][][] a in potence)
			{
				foreach (int[][] b in a)
				{
					foreach (int[] c in b)
					{
						if (c != null && c.Length > 0 && c[0] == id)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
