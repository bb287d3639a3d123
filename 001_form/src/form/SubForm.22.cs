using java.util;
using bririlin.unity.input.constant;
using data;
using game;
using main;

namespace form
{
	public partial class SubForm
	{
		// The base's dialogs (research, rooms, pilots, pupils, quests, encyclopedias) whose input is here.
		private static readonly int[] BASE_TYPES = { 30, 31 };

		private bool _updateBase()
		{
			if (type_ == 30)
			{
				if (dialog_ != null)
				{
					dialog_ = null;
					MakeQuestList();
				}
				int page = page_;
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					page_ = (page_ + aryList_.Length - 1) % aryList_.Length;
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + 1) % aryList_.Length;
				}
				if (page != page_)
				{
					select_ = 0;
					scrollValue_ = 0;
				}
				ScrollControl(aryList_[page_].Size(), page_ < 2 ? 4 : 8);
				if (page_ < 2 && aryList_[page_].Size() > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					dialog_ = new SubForm(31);
					dialog_.arg1_ = page_;
					dialog_.ary1_ = aryList_[page_];
					dialog_.page_ = select_;
					return Push(dialog_);
				}
			}
			else if (type_ == 31)
			{
				Quest quest = (Quest)ary1_.ElementAt(page_);
				if (canvas_.CheckKeyRepeat(CTRL.LEFT))
				{
					page_ = (page_ + ary1_.Size() - 1) % ary1_.Size();
				}
				else if (canvas_.CheckKeyRepeat(CTRL.RIGHT))
				{
					page_ = (page_ + 1) % ary1_.Size();
				}
				else if (canvas_.CheckKeyPulse(CTRL.A))
				{
					return UpdateQuestCommand(quest);
				}
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>The command the quest's detail shows: take it, fund it, hand its items over, or cancel it.</summary>
		private bool UpdateQuestCommand(Quest quest)
		{
			if (quest.state_ == 0 && quest.questType_ == QuestData.TYPE_MONEY)
			{
				if (!quest.CheckClear())
				{
					return Push("資金が足りません");
				}
				apdat_.SubMoney(quest.questData_[0]);
				quest.state_ = 2;
				quest.investStartTime_ = AppData.GetTimeMillis();
				return Pop(0);
			}
			if ((quest.state_ == 0 || quest.state_ == 1 || quest.state_ == 2) && quest.CheckClear())
			{
				if (quest.questType_ == QuestData.TYPE_ITEM)
				{
					apdat_.itemData_[quest.questData_[QuestData.ARRAY_TARGET_NUM]].AddStock(-quest.questData_[QuestData.ARRAY_COUNT]);
				}
				if (quest.data_.successScript_ != null)
				{
					apdat_.ExecuteScript(quest.data_.successScript_);
				}
				else
				{
					quest.AcquirePrize();
				}
				return Pop(0);
			}
			if (quest.state_ == 0)
			{
				if (apdat_.GetAcceptQuestMax() <= apdat_.GetAcceptQuestNum())
				{
					return Push("これ以上依頼を引き受けられません");
				}
				quest.state_ = 1;
				quest.new_ = false;
				return Pop(0);
			}
			if (quest.state_ == 1)
			{
				quest.state_ = 0;
				return Pop(0);
			}
			return true;
		}

		/// <summary>The quest board's tabs: taken, on the board (a quest not yet done is posted), done (the rest counted as "その他").</summary>
		private void MakeQuestList()
		{
			for (int i = 0; i < apdat_.questData_.Length; i++)
			{
				QuestData data = apdat_.questData_[i];
				if (data != null && data.completeDate_ == 0 && apdat_.GetQuest(data.id_) == null)
				{
					Quest quest = new Quest();
					quest.id_ = data.id_;
					quest.data_ = data;
					quest.questType_ = data.questType_;
					quest.questData_ = (int[])data.questData_.Clone();
					quest.client_ = data.client_;
					quest.new_ = true;
					apdat_.questList_.AddElement(quest);
				}
			}
			aryList_ = new Vector[] { new Vector(), new Vector(), new Vector() };
			for (int i = 0; i < apdat_.questList_.Size(); i++)
			{
				Quest quest = (Quest)apdat_.questList_.ElementAt(i);
				aryList_[quest.state_ == 0 ? 1 : 0].AddElement(quest);
			}
			for (int i = 0; i < apdat_.questData_.Length; i++)
			{
				if (apdat_.questData_[i] != null && apdat_.questData_[i].completeDate_ != 0)
				{
					aryList_[2].AddElement(apdat_.questData_[i]);
				}
			}
			if (apdat_.save_.ints[SAVE.SN_CREATE] > 0)
			{
				aryList_[2].AddElement(null);
			}
			select_ = AppData.ClampMax(select_, AppData.ClampMin(aryList_[page_].Size() - 1, 0));
		}
	}
}
