using System;
using bririlin.unity.util;
using java.io;

namespace data
{
	/// <summary>A town: its shop goods and how far it has grown.</summary>
	public class TownData : BaseData
	{
		public int field_;
		public int stage_;
		public int chara_;
		public int mapchip_;
		public int[][] findsScript_;
		/// <summary>Shop goods; [0] is the packed goods, [1] 1 for unlimited stock, [5] the purchase limit.</summary>
		public int[][] items_;
		public int[] salesNum_;
		public int[] buyItemNum_;
		/// <summary>Growth in hundredths of a percent; 10000 is fully grown.</summary>
		public int growth_;
		public int growthRevise_;
		public bool arrivalNoticeMsg_;

		public AreaData GetField()
		{
			return main.AppData.GetInstance().areaData_[field_];
		}

		public StageData GetStage()
		{
			return main.AppData.GetInstance().stageData_[stage_];
		}

		public int GetGrowth()
		{
			return Math.Min(growth_, 10000);
		}

		public int GetRenderFrame()
		{
			// The town's picture grows a frame every quarter of its growth.
			return GetGrowth() / 2500;
		}

		/// <summary>The stock of a good, items_[index][2].</summary>
		public int GetItemMax(int index)
		{
			return items_[index][2];
		}

		/// <summary>Restocks the shop goods for the time that has passed: a new day clears what was bought.</summary>
		public void UpdateSaleItems()
		{
			long day = main.AppData.GetTimeMillis() / (24L * 60 * 60 * 1000);
			if (day != saleDay_)
			{
				saleDay_ = day;
				buyItemNum_ = new int[items_.Length];
			}
		}

		private long saleDay_;

		public override void Serialize(ByteArrayOutputStream bout)
		{
			base.Serialize(bout);
			StreamUtil.WriteInt(bout, growth_);
			StreamUtil.WriteArray(bout, salesNum_, 4);
			StreamUtil.WriteArray(bout, buyItemNum_, 4);
			StreamUtil.WriteBoolean(bout, arrivalNoticeMsg_);
		}

		public override void Deserialize(InputStream input)
		{
			base.Deserialize(input);
			growth_ = StreamUtil.ReadInt(input);
			salesNum_ = ReadInts(input);
			buyItemNum_ = ReadInts(input);
			arrivalNoticeMsg_ = ReadBoolean(input);
		}
	}
}
