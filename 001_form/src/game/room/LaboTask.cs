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
		/// <summary>Per reinforce slot: [0] the material item queued, [1] -1 when the slot's item comes out.</summary>
		public int[][] materialSlot_;
		/// <summary>Per analysed item: {item, -, success, result item, quality, count}.</summary>
		public int[][] analyzeResult_;
		public bool end_;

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
			throw new NotImplementedException();
		}

		public void AddWorkTask(int slot, int from, long time, int num)
		{
			throw new NotImplementedException();
		}

		/// <summary>Takes <paramref name="pack"/> out of slot <paramref name="slot"/>.</summary>
		public void AddWorkTask(DataPack pack, int slot, long time)
		{
			throw new NotImplementedException();
		}

		public void AddWorkTaskAnalyze(DataPack pack, long time)
		{
			throw new NotImplementedException();
		}

		public void AddWorkTaskTechnology(long time)
		{
			throw new NotImplementedException();
		}

		/// <summary>The work time left after using <paramref name="medal"/> medals to speed it up.</summary>
		public long GetTotalTime(int medal)
		{
			throw new NotImplementedException();
		}

		public long GetRemainingTime()
		{
			throw new NotImplementedException();
		}

		/// <summary>Percent of the work done.</summary>
		public int GetProgressRatio()
		{
			throw new NotImplementedException();
		}

		/// <summary>Time to fit <paramref name="parts"/> to the plane, or to take it off.</summary>
		public static long GetWorkTime(Airplane plane, Parts parts, bool remove)
		{
			throw new NotImplementedException();
		}

		/// <summary>Time to put <paramref name="item"/> into a part's slot, or to take it out.</summary>
		public static long GetWorkTime(Parts parts, Item item, bool remove, bool insert)
		{
			throw new NotImplementedException();
		}

		public static long GetWorkTimeAnalyze(Item item)
		{
			throw new NotImplementedException();
		}

		public static long GetWorkTimeTechnology(TechnologyData data)
		{
			throw new NotImplementedException();
		}
	}
}
