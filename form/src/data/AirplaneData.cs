using System;
using bririlin.unity.util;
using java.io;

namespace data
{
	/// <summary>A plane model of the data tables.</summary>
	public class AirplaneData : BaseData
	{
		public const int SPECK_SPEED = 0;
		public const int SPECK_DELTA = 1;
		public const int SPECK_DOWNCAST = 2;
		public const int SPECK_CLIMB = 3;
		public const int SPECK_INDEX__CRU_CHU = 4;
		public const int SPECK_CHARGE = 8;
		public const int SPECK_EQUIPMENT = 10;

		// Name, icon, cost and colour tables; filled from the data files.
		public static string[] TYPENAMES;
		public static string[] SPECKNAMES;
		public static int[] SPECKICONS;
		public static int[] MAINSPECKS;
		public static int[] DEFSPECKS;
		public static int[] DEFSPECKSHOWS;
		public static int[] COMPATI_SPECKS;
		public static string[] PAINTNAMES;
		public static int[] PAINTCOST;
		public static int[][] PAINTCOLOR;

		public int type_;
		public int rare_;
		public int sort_;
		public int container_;
		public int containerOffset_;
		public int colorPattern_;
		public string originalModel_;
		public string originalName_;
		public int[] specks_;
		public bool isAcquire_;
		public bool shopSale_;

		public string GetName()
		{
			return name_;
		}

		public string GetExplain()
		{
			return explain_;
		}

		public int GetSpeck(int speck)
		{
			return specks_[speck];
		}

		/// <summary>Marks the model as acquired in the plane book.</summary>
		public void SetAcquire()
		{
			isAcquire_ = true;
		}

		public void StartShopSale(bool popup)
		{
			shopSale_ = true;
			if (popup)
			{
				main.AppData.GetInstance().AddPopupMessage(0, name_ + "が店に並びました");
			}
		}

		/// <summary>A change of a spec is bad when it lowers the spec.</summary>
		public static bool IsBadSpeck(int speck, int value)
		{
			return value < 0;
		}

		/// <summary>The compatibility grade (gauge frame) of a compatibility spec value.</summary>
		public static int GetCompatiFromValue(int value)
		{
			// Grades of 50 points: 0 poor, 1 fair, 2 good.
			return Math.Min(value / 50, 2);
		}

		public override void Serialize(ByteArrayOutputStream bout)
		{
			base.Serialize(bout);
			StreamUtil.WriteBoolean(bout, isAcquire_);
			StreamUtil.WriteBoolean(bout, shopSale_);
		}

		public override void Deserialize(InputStream input)
		{
			base.Deserialize(input);
			isAcquire_ = ReadBoolean(input);
			shopSale_ = ReadBoolean(input);
		}
	}
}
