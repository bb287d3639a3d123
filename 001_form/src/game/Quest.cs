using System;
using bririlin.unity.util;
using java.io;

namespace game
{
	/// <summary>A quest taken from the board: its data record, kind, state, target values and progress.</summary>
	public class Quest
	{
		public int id_;
		public data.QuestData data_;
		public int questType_;
		/// <summary>Target values, indexed by QuestData.ARRAY_*.</summary>
		public int[] questData_;
		public int state_;
		public int client_;
		public int level_;
		public bool new_;
		public bool read_;
		public int rescueX_ = -1;
		public int rescueY_ = -1;
		public long investStartTime_;

		public Quest()
		{
		}

		/// <summary>Reads a quest as Serialize wrote it.</summary>
		public Quest(InputStream input)
		{
			id_ = StreamUtil.ReadInt(input);
			data_ = main.AppData.GetInstance().questData_[StreamUtil.ReadInt(input)];
			questType_ = StreamUtil.ReadInt(input);
			questData_ = (int[])StreamUtil.ReadArray(input, typeof(int[]), 4);
			state_ = StreamUtil.ReadInt(input);
			client_ = StreamUtil.ReadInt(input);
			level_ = StreamUtil.ReadInt(input);
			new_ = StreamUtil.ReadBoolean(input);
			read_ = StreamUtil.ReadBoolean(input);
			rescueX_ = StreamUtil.ReadInt(input);
			rescueY_ = StreamUtil.ReadInt(input);
			investStartTime_ = StreamUtil.ReadLong(input);
		}

		public string GetName()
		{
			return data_.GetName();
		}

		public int GetIcon()
		{
			return data_.GetIcon();
		}

		public string GetExplain()
		{
			throw new NotImplementedException();
		}

		/// <summary>Index of the character the quest is about.</summary>
		public int GetChara()
		{
			throw new NotImplementedException();
		}

		public data.AreaData GetField()
		{
			throw new NotImplementedException();
		}

		public data.StageData GetStage()
		{
			throw new NotImplementedException();
		}

		public int GetStaminaCost()
		{
			throw new NotImplementedException();
		}

		/// <summary>Prizes as {kind, packed element, count} rows.</summary>
		public int[][] GetPrizeList()
		{
			throw new NotImplementedException();
		}

		public long GetInvestTimeLength()
		{
			throw new NotImplementedException();
		}

		/// <summary>Time left on the board, -1 when unlimited.</summary>
		public long GetPostedRemainingTime()
		{
			throw new NotImplementedException();
		}

		public bool CheckClear()
		{
			throw new NotImplementedException();
		}

		public void AcquirePrize()
		{
			throw new NotImplementedException();
		}

		public void Serialize(ByteArrayOutputStream bout)
		{
			StreamUtil.WriteInt(bout, id_);
			StreamUtil.WriteInt(bout, data_.id_);
			StreamUtil.WriteInt(bout, questType_);
			StreamUtil.WriteArray(bout, questData_, 4);
			StreamUtil.WriteInt(bout, state_);
			StreamUtil.WriteInt(bout, client_);
			StreamUtil.WriteInt(bout, level_);
			StreamUtil.WriteBoolean(bout, new_);
			StreamUtil.WriteBoolean(bout, read_);
			StreamUtil.WriteInt(bout, rescueX_);
			StreamUtil.WriteInt(bout, rescueY_);
			StreamUtil.WriteLong(bout, investStartTime_);
		}
	}
}
