using System;
using bririlin.unity.util;
using data;
using java.io;

namespace game.room
{
	/// <summary>
	/// The work of a lab room. type_ is -1 when idle, 0 reinforcing parts, 1 customizing a plane,
	/// 3 analysing items, 4 raising a technology.
	/// </summary>
	public class LaboTask
	{
		public int type_ = -1;
		public DataPack target_;
		/// <summary>DataPacks put in by the work.</summary>
		public java.util.Vector insertData_ = new java.util.Vector();
		/// <summary>DataPacks taken out by the work.</summary>
		public java.util.Vector removeData_ = new java.util.Vector();
		/// <summary>Per reinforce slot: [0] the material item queued, [1] how many of it go in, -1 when the slot's item comes out.</summary>
		public int[][] materialSlot_;
		/// <summary>Per analysed item: {item, -, success, result item, quality, count}.</summary>
		public int[][] analyzeResult_;
		public bool end_;
		/// <summary>When the work started and how long it takes, on AppData.GetTimeMillis.</summary>
		public long timeBegin_;
		public long timeLength_;

		// A medal takes an hour off the work, as the speed-up dialog counts; the same off a room's build and a tool's use.
		public const long MEDAL_TIME = 3600000L;
		// An item analysed takes this per rank; a technology this per level it reaches.
		public const long ANALYZE_TIME_PER_RANK = 60 * 1000L;
		public const long TECHNOLOGY_TIME_PER_LEVEL = 60 * 60 * 1000L;

		public LaboTask()
		{
		}

		/// <summary>Reads the work as Serialize wrote it.</summary>
		public LaboTask(InputStream input)
		{
			type_ = StreamUtil.ReadInt(input);
			if (StreamUtil.ReadBoolean(input))
			{
				target_ = new DataPack(input);
			}
			ReadPacks(input, insertData_);
			ReadPacks(input, removeData_);
			materialSlot_ = (int[][])StreamUtil.ReadArray(input, typeof(int[][]), 4);
			analyzeResult_ = (int[][])StreamUtil.ReadArray(input, typeof(int[][]), 4);
			end_ = StreamUtil.ReadBoolean(input);
			timeBegin_ = StreamUtil.ReadLong(input);
			timeLength_ = StreamUtil.ReadLong(input);
			// The target is the owned plane or part, found where LocateParts put it.
			main.AppData apdat = main.AppData.GetInstance();
			int[] at = (int[])StreamUtil.ReadArray(input, typeof(int[]), 4);
			if (at != null)
			{
				target_ = new DataPack(at[0] == -1 ? (Parts)apdat.parts_.ElementAt(at[1]) : apdat.SearchAirplane(at[0]).parts_[at[1]][at[2]]);
			}
			else if (target_ != null && target_.GetPlane() != null)
			{
				target_ = new DataPack(apdat.SearchAirplane(target_.GetPlane().id_));
			}
		}

		private static void ReadPacks(InputStream input, java.util.Vector packs)
		{
			int n = StreamUtil.ReadInt(input);
			for (int i = 0; i < n; i++)
			{
				packs.AddElement(new DataPack(input));
			}
		}

		public void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, type_);
			StreamUtil.WriteBoolean(bout, target_ != null);
			if (target_ != null)
			{
				target_.Serialize(bout);
			}
			WritePacks(bout, insertData_);
			WritePacks(bout, removeData_);
			StreamUtil.WriteArray(bout, materialSlot_, 4);
			StreamUtil.WriteArray(bout, analyzeResult_, 4);
			StreamUtil.WriteBoolean(bout, end_);
			StreamUtil.WriteLong(bout, timeBegin_);
			StreamUtil.WriteLong(bout, timeLength_);
			StreamUtil.WriteArray(bout, target_ != null && target_.GetParts() != null ? LocateParts(target_.GetParts()) : null, 4);
		}

		/// <summary>Where a part is: {plane id, parts row, slot} on a plane, or {-1, its index in the stock}.</summary>
		private static int[] LocateParts(Parts parts)
		{
			main.AppData apdat = main.AppData.GetInstance();
			for (int n = 0; n < apdat.airplanes_.Size(); n++)
			{
				Airplane plane = (Airplane)apdat.airplanes_.ElementAt(n);
				for (int i = 0; i < plane.parts_.Length; i++)
				{
					for (int j = 0; j < plane.parts_[i].Length; j++)
					{
						if (plane.parts_[i][j] == parts)
						{
							return new int[] { plane.id_, i, j };
						}
					}
				}
			}
			return new int[] { -1, apdat.parts_.IndexOf(parts), 0 };
		}

		private static void WritePacks(ByteArrayOutputStream bout, java.util.Vector packs)
		{
			StreamUtil.WriteInt(bout, packs.Size());
			for (int i = 0; i < packs.Size(); i++)
			{
				((DataPack)packs.ElementAt(i)).Serialize(bout);
			}
		}

		public void Init(int type, DataPack target)
		{
			type_ = type;
			target_ = target;
			insertData_.RemoveAllElements();
			removeData_.RemoveAllElements();
			end_ = false;
			analyzeResult_ = new int[0][];
			timeBegin_ = main.AppData.GetTimeMillis();
			timeLength_ = 0;
		}

		/// <summary>Starts the work now, <paramref name="medal"/> medals shortening it.</summary>
		public void Start(int medal)
		{
			timeLength_ = GetTotalTime(medal);
			timeBegin_ = main.AppData.GetTimeMillis();
		}

		/// <summary>Ends the work; the room is idle again.</summary>
		public void Stop()
		{
			type_ = -1;
			target_ = null;
		}

		/// <summary>Fits into slot <paramref name="slot"/> what is there now, or moves slot <paramref name="from"/> there (-1 none).</summary>
		public void AddWorkTask(int slot, int from, long time)
		{
			if (from == -1)
			{
				insertData_.AddElement(new DataPack(target_.GetPlane().parts_[0][slot]));
			}
			timeLength_ += time;
		}

		/// <summary>Puts num of the material queued in materialSlot_[slot] into the part's slot.</summary>
		public void AddWorkTask(int slot, int from, long time, int num)
		{
			materialSlot_[slot][1] = num;
			timeLength_ += time;
		}

		/// <summary>Takes <paramref name="pack"/> out of slot <paramref name="slot"/>.</summary>
		public void AddWorkTask(DataPack pack, int slot, long time)
		{
			removeData_.AddElement(pack);
			if (type_ == 0)
			{
				materialSlot_[slot][1] = -1;
			}
			timeLength_ += time;
		}

		/// <summary>Queues the item with a result row {item, -, success, result item, quality, count}; success is rolled at the start.</summary>
		public void AddWorkTaskAnalyze(DataPack pack, long time)
		{
			Item item = pack.GetItem();
			int[][] result = new int[analyzeResult_.Length + 1][];
			System.Array.Copy(analyzeResult_, result, analyzeResult_.Length);
			result[analyzeResult_.Length] = new int[] { item.GetItemId(), 0, 0, item.GetData().analyzeItem_, item.GetQuality(), item.GetData().analyzeItemNum_ };
			analyzeResult_ = result;
			removeData_.AddElement(pack);
			timeLength_ += time;
		}

		public void AddWorkTaskTechnology(long time)
		{
			timeLength_ += time;
		}

		/// <summary>The work time left after using <paramref name="medal"/> medals to speed it up.</summary>
		public long GetTotalTime(int medal)
		{
			return Math.Max(timeLength_ - medal * MEDAL_TIME, 0L);
		}

		public long GetRemainingTime()
		{
			return Math.Max(timeBegin_ + timeLength_ - main.AppData.GetTimeMillis(), 0L);
		}

		/// <summary>Percent of the work done.</summary>
		public int GetProgressRatio()
		{
			return timeLength_ <= 0 ? 100 : (int)((timeLength_ - GetRemainingTime()) * 100 / timeLength_);
		}

		/// <summary>Time to fit <paramref name="parts"/> to the plane, or to take it off: one slot of the plane's improvement.</summary>
		public static long GetWorkTime(Airplane plane, Parts parts, bool remove)
		{
			java.util.Vector items = new java.util.Vector();
			for (int i = 0; i < plane.parts_[0].Length; i++)
			{
				items.AddElement(plane.parts_[0][i] == parts ? null : plane.parts_[0][i]);
			}
			return main.AppData.GetInstance().GetAirplaneImproveTime(plane, items);
		}

		/// <summary>Time to put <paramref name="item"/> into a part's slot, or to take it out (no time).</summary>
		public static long GetWorkTime(Parts parts, Item item, bool remove, bool insert)
		{
			if (remove || !insert)
			{
				return 0;
			}
			return main.AppData.GetInstance().GetPartsReinforceTime(parts, new int[][] { new int[] { item.GetItemId() } });
		}

		public static long GetWorkTimeAnalyze(Item item)
		{
			return ANALYZE_TIME_PER_RANK * Math.Max(item.GetRank(), 1);
		}

		public static long GetWorkTimeTechnology(TechnologyData data)
		{
			return TECHNOLOGY_TIME_PER_LEVEL * (data.level_ + 1);
		}
	}
}
