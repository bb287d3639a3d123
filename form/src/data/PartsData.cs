using System;
using bririlin.unity.util;
using java.io;

namespace data
{
	/// <summary>A plane part or weapon of the data tables.</summary>
	public class PartsData : BaseData
	{
		// Spec and target-scope names; filled from the data files.
		public static string[] SPECKNAMES;
		public static string[] SCOPENAMES;

		public int category_;
		public bool arms_;
		public int[] targetArea_;
		public int[] specks_;
		public int seSlotMax_;
		public int haveCount_;
		public bool isEnable_;
		public bool shopSale_;

		public PartsCategoryData GetCategory()
		{
			return main.AppData.GetInstance().partsCategoryData_[category_];
		}

		public bool IsArms()
		{
			return arms_;
		}

		/// <summary>Area 2 is the air; the others are on the ground.</summary>
		public bool IsAttackToAir()
		{
			return targetArea_[2] != 0;
		}

		public bool IsAttackToGround()
		{
			for (int i = 0; i < targetArea_.Length; i++)
			{
				if (i != 2 && targetArea_[i] != 0)
				{
					return true;
				}
			}
			return false;
		}

		public bool CheckAcquirePossible()
		{
			return isEnable_;
		}

		/// <summary>The name with its level as "+n" after it.</summary>
		public string GetName(int quality, int level)
		{
			return level > 0 ? name_ + "+" + level : name_;
		}

		public void StartShopSale(bool popup)
		{
			shopSale_ = true;
			if (popup)
			{
				main.AppData.GetInstance().AddPopupMessage(0, name_ + "が店に並びました");
			}
		}

		/// <summary>Spec 0 is the weight, which is bad when it grows; the others are bad when they fall.</summary>
		public static bool IsBadSpeck(int speck, int value)
		{
			return speck == 0 ? value > 0 : value < 0;
		}

		public override void Serialize(ByteArrayOutputStream bout)
		{
			base.Serialize(bout);
			StreamUtil.WriteInt(bout, haveCount_);
			StreamUtil.WriteBoolean(bout, shopSale_);
		}

		public override void Deserialize(InputStream input)
		{
			base.Deserialize(input);
			haveCount_ = StreamUtil.ReadInt(input);
			shopSale_ = ReadBoolean(input);
		}
	}
}
