using bririlin.unity.input.constant;
using data;
using game;
using java.lang;
using main;

namespace form
{
	public partial class SubForm
	{
		// The online dialogs (mercenaries, the play rating, gift codes, the lobby) and the bells and challenge, whose input is here or in SubForm.UpdateLobbyAndChallenge.
		private static readonly int[] ONLINE_TYPES = { TYPE_RECRUIT_LIST, 16, 17, TYPE_MERCENARY_EXPIRED, TYPE_MINSTREL, TYPE_GIFT, TYPE_CONSORT_RESULT,
			TYPE_LOBBY, TYPE_BELL_FIELD, TYPE_BELL_STAGE, TYPE_BELL_EXEC, TYPE_CHALLENGE_AREA };
		// The dialogs of _update2 whose worker's end is read here.
		private static readonly int[] ONLINE_THREAD_TYPES = { TYPE_MERCENARY_REQUIRE, TYPE_TEAM_REGIST };
		// The sorties a hired mercenary flies, as the script's hire (AppData.Scripts, case 13) gives.
		private const int MERCENARY_SORTIE_MAX = 12;
		// A gift code's gifts are lines "kind,count": a kind is one of these names or an item id.
		// The points a rating sent brings its sender.
		private const int ESTIMATE_BONUS_POINT = 10;
		private static readonly string[] GIFT_KINDS = { "money", "point", "medal" };
		private static readonly int[] GIFT_ITEMS = { EnumItem.MONEY, EnumItem.POINT, EnumItem.MEDAL };

		/// <summary>What choosing option on a requirement row (list1_'s index) adds to the posting's fee, as the option list draws it.</summary>
		private int GetMercenaryRequireCost(int row, int option)
		{
			int chosen = list1_[row];
			list1_[row] = option;
			int cost = GetMercenaryRequireCost();
			list1_[row] = chosen;
			return cost - GetMercenaryRequireCost();
		}

		/// <summary>Menu 9 "傭兵募集": the applicants' list while a posting runs (within its period, recruitTimeMax_), else a new posting.</summary>
		private SubForm MakeMercenaryForm()
		{
			bool running = apdat_.recruitRun_ && AppData.GetTimeMillis() - apdat_.recruitBegin_ < apdat_.recruitTimeMax_;
			return new SubForm(running ? TYPE_RECRUIT_LIST : TYPE_MERCENARY_REQUIRE);
		}

		/// <summary>Menu 42 "贈り物": asks for a gift code and opens the gift it gives (worker mode 22).</summary>
		private bool PushGiftCode()
		{
			string code = new panel.MainPanel("ギフトコード", "", 16).Show(canvas_);
			formMan_.DrawAllForms();
			if (code == null || code.Length == 0)
			{
				return true;
			}
			SubForm f = new SubForm(TYPE_GIFT);
			f.password_ = code;
			f.untilActiveHide_ = true;
			return Push(f);
		}

		private bool _updateOnline()
		{
			if (type_ == TYPE_LOBBY)
			{
				return UpdateLobby();
			}
			if (System.Array.IndexOf(CHALLENGE_TYPES, type_) != -1)
			{
				return UpdateChallenge();
			}
			if (type_ == TYPE_GIFT)
			{
				// The gift draws nothing until the code's gift is known.
				untilActiveHide_ = true;
				if (thState_ == 0)
				{
					ThreadStart(22);
					return true;
				}
			}
			if (thState_ == 1)
			{
				return true;
			}
			if (thState_ == 2 || thState_ == 3)
			{
				bool ok = thState_ == 2;
				thState_ = 0;
				if (!ok)
				{
					if (type_ == TYPE_GIFT)
					{
						formMan_.Push(this, MakeDialog(apdat_.GetHttpErrorText()));
						return Pop(-1);
					}
					return Push(apdat_.GetHttpErrorText());
				}
				return OnlineDone();
			}
			if (dialog_ != null)
			{
				SubForm d = dialog_;
				dialog_ = null;
				if (d.result_ == 0)
				{
					if (type_ == TYPE_MINSTREL)
					{
						if (!bririlin.common.cfg.Config.TRIAL_VERSION)
						{
							ThreadStart(9);
						}
						return true;
					}
					if (type_ == TYPE_RECRUIT_LIST)
					{
						ary1_.RemoveElementAt(d.page_);
						select_ = 0;
						scrollValue_ = 0;
						return ary1_.Size() > 0 || Pop(0);
					}
					if (type_ == 16 || type_ == TYPE_MERCENARY_EXPIRED)
					{
						Character chara = type_ == 16 ? ((DataPack)ary1_.ElementAt(page_)).GetChara() : chara_;
						int cost = type_ == 16 ? ((DataPack)ary1_.ElementAt(page_)).opt_[0] : value1_;
						apdat_.AddMoney(-cost);
						if (type_ == 16)
						{
							chara.type_ = chara.belongTeamId_ == -1 ? 1 : 2;
							chara.state_ = 2;
							apdat_.AddNewCharacter(chara);
							apdat_.Employ(chara);
						}
						else
						{
							chara.contractContinue_++;
						}
						chara.sortieCount_ = 0;
						chara.mercenarySortieMax_ = MERCENARY_SORTIE_MAX;
						ThreadStart(5);
						return true;
					}
					if (type_ == 17)
					{
						apdat_.members_.RemoveElement(apdat_.characters_[list1_[page_]]);
						// The member list and the page under this dialog show the members left; the menu that offered 契約の解除 closes with it.
						int[] ids = new int[apdat_.members_.Size()];
						for (int i = 0; i < ids.Length; i++)
						{
							ids[i] = ((Character)apdat_.members_.ElementAt(i)).id_;
						}
						for (int i = formMan_.GetFormsNum() - 1; i >= 0; i--)
						{
							SubForm list = formMan_.GetForm(i) as SubForm;
							if (list != null && list.type_ == 15)
							{
								list.list1_ = ids;
								list.page_ = System.Math.Min(list.page_, ids.Length - 1);
							}
							if (list != null && list.type_ == 18)
							{
								list.list1_ = ids;
								list.select_ = System.Math.Min(list.select_, ids.Length - 1);
							}
							if (list != null && list.type_ == TYPE_CHARA_COMMAND_MENU)
							{
								formMan_.Pop(list);
							}
						}
						return Pop(0);
					}
				}
			}
			if (type_ == TYPE_RECRUIT_LIST)
			{
				page_ = (page_ + tabs_.Length + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % tabs_.Length;
				ScrollControl(ary1_.Size(), 6);
				if (ary1_.Size() > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					dialog_ = new SubForm(16);
					dialog_.ary1_ = ary1_;
					dialog_.page_ = select_;
					return Push(dialog_);
				}
			}
			else if (type_ == 16 || type_ == 17 || type_ == TYPE_MERCENARY_EXPIRED)
			{
				// Left and right turn the pilots, up and down the tabs; A is the command the draw shows.
				int n = type_ == 16 ? ary1_.Size() : list1_.Length;
				if (type_ != TYPE_MERCENARY_EXPIRED && n > 0)
				{
					page_ = (page_ + n + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % n;
				}
				scrollValue_ = (scrollValue_ + tabs_.Length + (canvas_.CheckKeyRepeat(CTRL.DOWN) ? 1 : canvas_.CheckKeyRepeat(CTRL.UP) ? -1 : 0)) % tabs_.Length;
				if (n > 0 && canvas_.CheckKeyPulse(CTRL.A))
				{
					if (type_ == 17)
					{
						dialog_ = MakeDialog("契約を解除しますか？", BUTTONSTR_HAI_IIE);
						return Push(dialog_);
					}
					int cost = type_ == 16 ? ((DataPack)ary1_.ElementAt(page_)).opt_[0] : value1_;
					if (!apdat_.CheckMoney(cost))
					{
						return Push("お金が足りません");
					}
					dialog_ = MakeDialog(type_ == 16 ? "契約しますか？" : "契約を更新しますか？", BUTTONSTR_HAI_IIE);
					return Push(dialog_);
				}
				if (type_ == TYPE_MERCENARY_EXPIRED && apdat_.IsPushSoftLabel(Command.RETURN))
				{
					// Not renewed, the mercenary leaves the team.
					apdat_.members_.RemoveElement(chara_);
					apdat_.AutoSave();
					return Pop(-1);
				}
			}
			else if (type_ == TYPE_MINSTREL)
			{
				return UpdateMinstrel();
			}
			else if (type_ == TYPE_CONSORT_RESULT)
			{
				// The window grows over the draw's 10 frames, then shows its rows.
				if (mode_ == MODE_OPENING && ++frame_ >= 10)
				{
					mode_ = MODE_RUNNING;
				}
				// The helper's result: its rating (row 0, 0 to 3) and "フレンド申請" / "評価を送信" (row 1).
				select_ = (select_ + 2 + (canvas_.CheckKeyRepeat(CTRL.DOWN) ? 1 : canvas_.CheckKeyRepeat(CTRL.UP) ? -1 : 0)) % 2;
				int d = canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0;
				if (select_ == 0)
				{
					value1_ = AppData.ClampMin(AppData.ClampMax(value1_ + d, 3), 0);
				}
				else
				{
					select2_ = (select2_ + 2 + d) % 2;
				}
				if (select_ == 1 && canvas_.CheckKeyPulse(CTRL.A))
				{
					if (select2_ == 1)
					{
						ThreadStart(8);
					}
					// A request goes only to a team that has none from us yet, as the draw greys it.
					else if (chara_.belongTeamId_ != -1 && system.friend.MyFriend.GetInstance().GetFriend(chara_.GetBelongTeamId()) == null)
					{
						ThreadStart(7);
					}
				}
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}

		/// <summary>The end of a worker's job that went well.</summary>
		private bool OnlineDone()
		{
			if (thMode_ == 3)
			{
				// The team's name and its emblems on the body and the wings, in the save slots the draw previews.
				apdat_.save_.strs[0] = (bririlin.unity.util.SecureString)text_;
				apdat_.save_.ints[TYPE_SKILL_SELECT] = (bririlin.unity.util.SecureInt)list1_[0];
				apdat_.save_.ints[TYPE_SKILL_CHARA] = (bririlin.unity.util.SecureInt)list1_[1];
				// A team known to the server may redeem gift codes (menu 42 "贈り物").
				apdat_.save_.ints[TYPE_GIFT] = (bririlin.unity.util.SecureInt)1;
				Character leader = apdat_.GetLeader();
				leader.bodyEmbelm_ = list1_[0];
				leader.wingEmbelm_ = list1_[1];
				apdat_.AutoSave();
				return Pop(0);
			}
			if (thMode_ == 4)
			{
				// The posting runs (and is saved) until its applicants' list opens.
				apdat_.recruitRun_ = true;
				apdat_.AddMoney(-GetMercenaryRequireCost());
				apdat_.AutoSave();
				return Pop(0);
			}
			if (thMode_ == 5)
			{
				Character chara = type_ == 16 ? ((DataPack)ary1_.ElementAt(page_)).GetChara() : chara_;
				if (chara.belongTeamId_ != -1)
				{
					int[] log = apdat_.GetMercenaryLog((int)chara.belongTeamId_, chara.belongNumber_, chara.belongCharaId_);
					if (log == null)
					{
						apdat_.mercenaryLog_.AddElement(new int[] { (int)chara.belongTeamId_, chara.belongNumber_, chara.belongCharaId_, apdat_.GetDate() });
					}
					else
					{
						log[3] = apdat_.GetDate();
					}
				}
				apdat_.AutoSave();
				if (type_ == TYPE_MERCENARY_EXPIRED)
				{
					SubForm renewed = new SubForm(TYPE_CONTRACT_CONTINUE);
					renewed.chara_ = chara;
					renewed.value1_ = value1_;
					formMan_.Push(this, renewed);
				}
				return Pop(0);
			}
			if (thMode_ == 7)
			{
				return true;
			}
			if (thMode_ == 8)
			{
				// The rating sent brings its bonus (評価を送信完了!).
				SubForm f = new SubForm(TYPE_ESTIMATE_BONUS);
				f.data_ = new DataPack(apdat_.itemData_[EnumItem.POINT]).SetOption(ESTIMATE_BONUS_POINT);
				formMan_.Push(this, f);
				return Pop(0);
			}
			if (thMode_ == 9)
			{
				apdat_.SetNetHighScore(valueL1_);
				RankForm f = new RankForm();
				f.arg_ = new object[] { new JInteger(0), thResult_ };
				return Push(f);
			}
			// Mode 22: the gifts of the code, given and shown; a code given before brings none.
			string[] lines = System.Text.Encoding.UTF8.GetString((byte[])compensation_).Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string[] g = lines[i].Split(',');
				if (g.Length < 2)
				{
					continue;
				}
				int kind = System.Array.IndexOf(GIFT_KINDS, g[0]);
				DataPack pack = new DataPack(apdat_.itemTable_[kind != -1 ? GIFT_ITEMS[kind] : JInteger.ParseInt(g[0])][0]).SetOption(JInteger.ParseInt(g[1]));
				GiveGift(pack);
				if (data_ == null)
				{
					data_ = pack;
				}
			}
			if (data_ == null)
			{
				formMan_.Push(this, MakeDialog("このコードは使用できません"));
				return Pop(-1);
			}
			untilActiveHide_ = false;
			apdat_.AutoSave();
			return true;
		}

		private void GiveGift(DataPack pack)
		{
			int id = pack.GetItemData(true).id_;
			if (id == EnumItem.MONEY)
			{
				apdat_.AddMoney(pack.opt_[0]);
			}
			else if (id == EnumItem.POINT)
			{
				apdat_.AddPoint(pack.opt_[0]);
			}
			else if (id == EnumItem.MEDAL)
			{
				apdat_.AddMedal(pack.opt_[0], 2);
			}
			else
			{
				pack.GetItemData(true).AddStock(pack.opt_[0]);
			}
		}

		/// <summary>
		/// プレイ評価: the rows count up (mode 0, then their points in mode 1), the total shows (mode 2)
		/// with "自分の順位" and "ランキング", which registers the score (worker mode 9) and opens RankForm (not in the trial build).
		/// </summary>
		private bool UpdateMinstrel()
		{
			frame_++;
			bool skip = canvas_.CheckKeyPulse(CTRL.A);
			if (mode_ == 0)
			{
				if (frame_ >= 20 || skip)
				{
					mode_ = 1;
					frame_ = 0;
				}
				return true;
			}
			if (mode_ == 1)
			{
				bool done = true;
				valueL2_ = 0;
				for (int i = 0; i < qlistL1_.Length; i++)
				{
					qlistL1_[i][1] = skip ? qlistL1_[i][2] : System.Math.Min(qlistL1_[i][1] + qlistL1_[i][3], qlistL1_[i][2]);
					done &= qlistL1_[i][1] == qlistL1_[i][2];
					valueL2_ += qlistL1_[i][1];
				}
				if (done)
				{
					mode_ = 2;
					frame_ = 0;
					valueL2_ = valueL1_;
					switch1_ = true;
				}
				return true;
			}
			select_ = (select_ + 2 + (canvas_.CheckKeyRepeat(CTRL.RIGHT) ? 1 : canvas_.CheckKeyRepeat(CTRL.LEFT) ? -1 : 0)) % 2;
			if (skip)
			{
				// The trial build has no ranking, as StartUpdateGuildRankOrTechnology leaves it out; the team still registers.
				bool trial = bririlin.common.cfg.Config.TRIAL_VERSION;
				if (select_ == 0 && !trial)
				{
					RankForm f = new RankForm();
					f.arg_ = new object[] { new JInteger(1) };
					return Push(f);
				}
				// The ranking shows the team's name: a team not registered yet registers first.
				if (select_ == 1 && !system.friend.MyFriend.GetInstance().CheckRegistFriend())
				{
					dialog_ = new SubForm(TYPE_TEAM_REGIST);
					return Push(dialog_);
				}
				if (select_ == 1 && !trial)
				{
					ThreadStart(9);
				}
				return true;
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				return Pop(-1);
			}
			return true;
		}
	}
}
