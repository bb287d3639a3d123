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
			return data_.explain_;
		}

		/// <summary>Index of the character the quest is about.</summary>
		public int GetChara()
		{
			return client_;
		}

		public data.AreaData GetField()
		{
			return main.AppData.GetInstance().areaData_[questData_[data.QuestData.ARRAY_TARGET_NUM]];
		}

		public data.StageData GetStage()
		{
			return main.AppData.GetInstance().stageData_[data_.stage_];
		}

		public int GetStaminaCost()
		{
			return data_.stamina_;
		}

		/// <summary>Prizes as {kind, packed element, count} rows.</summary>
		public int[][] GetPrizeList()
		{
			return data_.prizes_;
		}

		public long GetInvestTimeLength()
		{
			// A fund quest's questData_ is {money, minutes of investment}.
			return questData_[1] * 60000L;
		}

		/// <summary>Time left on the board, -1 when unlimited.</summary>
		public long GetPostedRemainingTime()
		{
			// Quests stay on the board until taken.
			return -1;
		}

		public bool CheckClear()
		{
			if (questType_ == data.QuestData.TYPE_ITEM)
			{
				return main.AppData.GetInstance().itemData_[questData_[data.QuestData.ARRAY_TARGET_NUM]].GetStock() >= questData_[data.QuestData.ARRAY_COUNT];
			}
			if (questType_ == data.QuestData.TYPE_MONEY)
			{
				return state_ == 2 ? main.AppData.GetTimeMillis() - investStartTime_ >= GetInvestTimeLength() : main.AppData.GetInstance().CheckMoney(questData_[0]);
			}
			return state_ == 3;
		}

		public void AcquirePrize()
		{
			main.AppData apdat = main.AppData.GetInstance();
			foreach (int[] prize in GetPrizeList())
			{
				// The first prize of a quest without a prize text is given by its 成功報酬 (43) when that closes.
				if (prize == GetPrizeList()[0] && prize[0] == 0 && string.IsNullOrEmpty(data_.prizeText_))
				{
					continue;
				}
				DataPack dp = apdat.UnpackElements(prize[1]);
				if (dp.type_ == EnumPType.ITEM)
				{
					apdat.AddStockItem(dp.GetItem().GetItemId(), dp.GetItem().GetQuality(), prize[2]);
				}
				else if (dp.type_ == EnumPType.PARTS)
				{
					apdat.AddStockParts(dp.GetParts());
				}
			}
			state_ = 3;
			data_.completeClient_ = client_;
			data_.completeDate_ = main.AppData.GetTimeMillis();
			apdat.questList_.RemoveElement(this);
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
