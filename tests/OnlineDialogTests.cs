using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using bririlin.unity.input.constant;
using bririlin.unity.native;
using bririlin.unity.system;
using bririlin.unity.ui;
using form;
using main;
using system;
using system.friend;
using Xunit;

namespace Tests
{
	/// <summary>The online dialogs, played with keys against the server's stand-in on a free loopback port.</summary>
	public class OnlineDialogTests : GameTest
	{
		private readonly GameServer.Server server_;
		private readonly string giftFile_ = System.IO.Path.GetTempFileName();
		public OnlineDialogTests()
		{
			apdat_.NewGame();
			data.Character leader = new data.Character(apdat_.characters_.Length) { type_ = 3, name_ = "ルイ", level_ = 2, state_ = 2 };
			leader.NewGame();
			leader.type_ = 3;
			apdat_.AddNewCharacter(leader);
			apdat_.battleTeam_[0] = leader;
			apdat_.AddMoney(100000);
			// The town's residents up to the minstrel (16), whom the play rating shows.
			while (apdat_.characters_.Length <= 16)
			{
				apdat_.AddNewCharacter(new data.Character(0) { name_ = "住人" });
			}
			System.IO.File.WriteAllText(giftFile_, "SPRING\tmedal,300\n");
			int port = TestApp.FreePort();
			server_ = new GameServer.Server(port, giftFile_);
			server_.Start();
			Environment.SetEnvironmentVariable("BRIRILIN_SERVER", "http://127.0.0.1:" + port + "/");
			TestApp.Player(null);
		}

		public override void Dispose()
		{
			server_.Stop();
			Environment.SetEnvironmentVariable("BRIRILIN_SERVER", null);
			TestApp.Player(null);
			bririlin.unity.io.Http.errorCode_ = 0;
			base.Dispose();
		}

		/// <summary>Frames until the worker of the dialog has ended and its end is read.</summary>
		private void Wait(SubForm dialog)
		{
			Until(() => dialog.thState_ == 0);
			TestApp.Frame(app_);
		}

		/// <summary>The team's name registered as the team dialog's worker does (mode 3).</summary>
		private void RegisterTeam(string name)
		{
			SubForm regist = new SubForm(0);
			regist.thMode_ = 3;
			regist.text_ = name;
			regist.Run();
			Assert.Equal(2, regist.thState_);
			apdat_.save_.strs[0] = (bririlin.unity.util.SecureString)name;
		}

		[Fact]
		public void TwoTeamsRegisterAndOneHiresTheOthersPilotAsAMercenary()
		{
			RegisterTeam("そよかぜ");
			BririlinService ser = BririlinService.GetInstance();
			int a = ser.GetFriendIdInt();
			// A's pilot on its record 1, as a sortie leaves it.
			data.Character pilot = apdat_.GetLeader();
			java.io.ByteArrayOutputStream bout = new java.io.ByteArrayOutputStream();
			pilot.SerializeUpload(bout);
			GameDataRecord rec = new GameDataRecord(1);
			rec.Add("chara_id", 7L);
			rec.Add("mercenary_cost", (long)pilot.GetMercenaryCost());
			rec.Add("is_alive", 1L);
			rec.Add("d0", bout.ToByteArray());
			ser.ConnectGameData(rec);
			byte[] saveA = ser.WriteGame();

			TestApp.Player(null);
			RegisterTeam("ゆうやけ");
			MyFriend.GetInstance().CgiApplyFriend(a);
			long money = (long)apdat_.save_.lngs[1];
			SubForm require = Open(new SubForm(SubForm.TYPE_MERCENARY_REQUIRE));
			int cost = (int)typeof(SubForm).GetMethod("GetMercenaryRequireCost", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(require, null);
			Key(KEY.Up);
			Key(KEY.A);
			Key(KEY.A);
			Wait(require);
			Assert.Equal(money - cost, (long)apdat_.save_.lngs[1]);
			Assert.Single(apdat_.recruitEntry_);
			Assert.True(apdat_.recruitRun_);

			SubForm list = Open(new SubForm(SubForm.TYPE_RECRUIT_LIST));
			data.Character hired = ((game.DataPack)list.ary1_.ElementAt(0)).GetChara();
			Assert.Equal((a, "ルイ"), (hired.belongTeamId_, hired.name_));
			Key(KEY.A);
			SubForm contract = (SubForm)TopForm();
			Key(KEY.A);
			Key(KEY.A);
			Wait(contract);
			Assert.Equal(new[] { hired }, apdat_.GetMercenaries());
			Assert.True(apdat_.CheckMercenaryFriend(a, 1, 7));

			TestApp.Player(saveA);
			GameDataRecord own = new GameDataRecord(1);
			own.Add("mercenary");
			own.Add("gift_medal");
			own.Add("gift_gold");
			BririlinService.GetInstance().ConnectGameData(own);
			Assert.Equal(new long[] { 1, 300, hired.GetMercenaryCost() / SubForm.TYPE_PAWN_SHOP }, new[] { own.GetValue("mercenary"), own.GetValue("gift_medal"), own.GetValue("gift_gold") });
		}

		[Fact]
		public void TheMembersMenuPostsAMercenaryThenOpensItsApplicantsWhileItRuns()
		{
			SubForm members = Open(new SubForm(5));
			members.select_ = Array.FindIndex(members.menus_, m => m[0] == 9);
			Key(KEY.A);
			SubForm require = (SubForm)TopForm();
			Assert.Equal(SubForm.TYPE_MERCENARY_REQUIRE, require.type_);
			Key(KEY.Up);
			Key(KEY.A);
			Key(KEY.A);
			Wait(require);
			Assert.Same(members, TopForm());
			Key(KEY.A);
			SubForm list = (SubForm)TopForm();
			Assert.Equal(SubForm.TYPE_RECRUIT_LIST, list.type_);
			TestApp.Frame(app_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains(((game.DataPack)list.ary1_.ElementAt(0)).GetChara().name_));
			// A posting past its period has lapsed: the menu posts anew.
			list.Pop(-1);
			apdat_.recruitRun_ = true;
			apdat_.recruitBegin_ = AppData.GetTimeMillis() - apdat_.recruitTimeMax_;
			TestApp.Frame(app_);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_MERCENARY_REQUIRE, ((SubForm)TopForm()).type_);
		}

		/// <summary>傭兵募集 posts (its worker done), then the applicants' list opens.</summary>
		private SubForm PostAndOpenTheApplicants()
		{
			SubForm require = Open(new SubForm(SubForm.TYPE_MERCENARY_REQUIRE));
			Key(KEY.Up);
			Key(KEY.A);
			Key(KEY.A);
			Wait(require);
			return Open(new SubForm(SubForm.TYPE_RECRUIT_LIST));
		}

		[Fact]
		public void AnApplicantOfNoTeamHasTheStatusesOfTheLeadersLevel()
		{
			SubForm list = PostAndOpenTheApplicants();
			data.Character low = ((game.DataPack)list.ary1_.ElementAt(0)).GetChara();
			list.Pop(-1);
			// Ten levels up, more than a roll's spread: every status of the higher applicant is higher.
			for (int i = 0; i < 10; i++)
			{
				apdat_.GetLeader().LevelUp();
			}
			data.Character high = ((game.DataPack)Open(new SubForm(SubForm.TYPE_RECRUIT_LIST)).ary1_.ElementAt(0)).GetChara();
			Assert.Equal((-1L, 2, 12), (low.belongTeamId_, low.level_, high.level_));
			Assert.All(data.Character.MAIN_STATUS, s => Assert.InRange(low.status_[s], 1, high.status_[s] - 1));
		}

		/// <summary>Team A's sortie with its pupil at hand, whose departure uploads the pupil; A's friend id.</summary>
		private int DepartWithAPupil()
		{
			RegisterTeam("そよかぜ");
			int a = BririlinService.GetInstance().GetFriendIdInt();
			data.Character pupil = AddPupil("ミナ");
			apdat_.save_.ints[SubForm.TYPE_TOWN] = pupil.id_;
			// Its plane's gun loaded: a helper with no bullets is not offered.
			game.Parts gun = new game.Parts(apdat_.partsData_[2]);
			gun.SetUseMax(10);
			((game.Airplane)apdat_.airplanes_.ElementAt(0)).parts_[1][0] = gun;
			// A's sortie with its pupil at hand: the helpers are asked for, one is taken and the departure uploads the pupil.
			Depart(pupil);
			return a;
		}

		[Fact]
		public void AnotherTeamsPupilUploadedAtItsDepartureIsOfferedAsAHelperAndAnApplicant()
		{
			int a = DepartWithAPupil();
			data.Character pupil = apdat_.GetPupil();
			TestApp.Player(null);
			RegisterTeam("ゆうやけ");
			SubForm helpers = new SubForm(0) { area_ = apdat_.areaData_[0], thMode_ = 0 };
			helpers.Run();
			data.Character helper = Array.Find((data.Character[])helpers.thResult_, c => c.belongTeamId_ == a);
			Assert.Equal(("ミナ", "そよかぜ", pupil.id_), (helper.name_, helper.belongTeam_, helper.belongCharaId_));
			// A friend's posting has the same pupil among its applicants.
			MyFriend.GetInstance().CgiApplyFriend(a);
			app_.GetFormManager().ChangeCurrentForm(apdat_.frmGame_);
			SubForm list = PostAndOpenTheApplicants();
			Assert.Equal((a, "ミナ"), (((game.DataPack)list.ary1_.ElementAt(0)).GetChara().belongTeamId_, ((game.DataPack)list.ary1_.ElementAt(0)).GetChara().name_));
		}

		/// <summary>A second team (the first's friend when friend) departs with the first's pupil (a) as its helper and retreats: the helper's 戦績評価 is on top.</summary>
		private SubForm RetreatWithAnotherTeamsHelper(out int a, bool friend = false)
		{
			int team = DepartWithAPupil();
			a = team;
			TestApp.Player(null);
			RegisterTeam("ゆうやけ");
			if (friend)
			{
				MyFriend.GetInstance().CgiApplyFriend(team);
				MyFriend.GetInstance().GetFriend(team).state_ = system.friend.ui.Friend.STATE_COMPLETED;
			}
			apdat_.save_.ints[SubForm.TYPE_TOWN] = -1;
			SubForm plan = AskForHelpers(apdat_.GetLeader());
			SubForm choice = (SubForm)TopForm();
			choice.select_ = Array.FindIndex(choice.consortList_, c => c.belongTeamId_ == team);
			Key(KEY.A);
			Wait(plan);
			// Retreat: the banner, the result, then the helper's.
			apdat_.frmField_.ChangeResult(2);
			Until(SubForm.TYPE_CONSORT_RESULT);
			return Top();
		}

		[Fact]
		public void AfterTheExpeditionAnotherTeamsHelperIsAskedToBeAFriend()
		{
			SubForm consort = RetreatWithAnotherTeamsHelper(out int a);
			Assert.Equal(a, consort.chara_.belongTeamId_);
			// フレンド申請.
			Key(KEY.Down);
			Key(KEY.Left);
			Key(KEY.A);
			Wait(consort);
			Assert.NotNull(MyFriend.GetInstance().GetFriend(a));
			// 戻る (SOFT2) closes it.
			Key(SOFT2);
			Assert.NotSame(consort, TopForm());
		}

		[Fact]
		public void AfterTheExpeditionTheHelpersRatingIsSentAndItsBonusReceived()
		{
			SubForm consort = RetreatWithAnotherTeamsHelper(out int a, true);
			// A friend's helper brings its team 5 medals, once.
			GameDataRecord helper = new GameDataRecord(a, consort.chara_.belongNumber_);
			helper.Add("gift_medal");
			BririlinService.GetInstance().ConnectGameData(helper);
			Assert.Equal(5, helper.GetValue("gift_medal"));
			int points = (int)apdat_.save_.ints[15];
			// 評価を送信, the button the row starts on.
			Key(KEY.Down);
			Key(KEY.A);
			Wait(consort);
			SubForm bonus = (SubForm)TopForm();
			Assert.Equal(SubForm.TYPE_ESTIMATE_BONUS, bonus.type_);
			Until(() => bonus.mode_ == 2);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("評価を送信完了!"));
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("ﾎﾞｰﾅｽをうけとる"));
			Key(KEY.A);
			Assert.NotSame(bonus, TopForm());
			Assert.Equal(points + 10, (int)apdat_.save_.ints[15]);
		}

		[Fact]
		public void TheChallengeAreaFromTheAreaListDepartsThroughTheLobby()
		{
			RegisterTeam("そよかぜ");
			apdat_.areaData_[2].state_ = 1;
			Open(new SubForm(26));
			// The challenge area is listed first.
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_CHALLENGE_AREA, ((SubForm)TopForm()).type_);
			Key(KEY.A);
			SubForm plan = (SubForm)TopForm();
			Assert.Equal((SubForm.TYPE_ADVENTURE_PLAN, 4, -1), (plan.type_, apdat_.challengeStage_, apdat_.challengeStart_));
			plan.qlist1_[0][1] = 0;
			long money = (long)apdat_.save_.lngs[1];
			int stamina = (int)apdat_.save_.ints[25];
			Key(KEY.A);
			SubForm lobby = (SubForm)TopForm();
			Assert.Equal(SubForm.TYPE_LOBBY, lobby.type_);
			for (int i = 0; i < 30; i++)
			{
				Wait(lobby);
			}
			// 自ﾁｰﾑのみで出発.
			Key(KEY.Right);
			Key(KEY.A);
			Wait(lobby);
			TestApp.Frame(app_);
			Assert.Same(apdat_.frmField_, app_.GetFormManager().GetForm(0));
			Assert.Equal((money - plan.stage_.GetDepartCost(), stamina - plan.stage_.GetStaminaCost()), ((long)apdat_.save_.lngs[1], (int)apdat_.save_.ints[25]));
		}

		private SubForm OpenLobby()
		{
			SubForm lobby = new SubForm(SubForm.TYPE_LOBBY);
			lobby.area_ = apdat_.areaData_[2];
			lobby.stage_ = apdat_.stageData_[4];
			Open(lobby);
			for (int i = 0; i < 30; i++)
			{
				Wait(lobby);
			}
			return lobby;
		}

		[Fact]
		public void TheLobbyPostsARequestAnotherTeamJoinsItAndThePosterDepartsWithIt()
		{
			apdat_.GetLeader().plane_ = (game.Airplane)apdat_.airplanes_.ElementAt(0);
			// The poster flies two pilots.
			data.Character second = new data.Character(apdat_.characters_.Length) { name_ = "ハル", state_ = 2 };
			second.NewGame();
			apdat_.AddNewCharacter(second);
			second.plane_ = (game.Airplane)apdat_.airplanes_.ElementAt(1);
			apdat_.battleTeam_[1] = second;
			RegisterTeam("そよかぜ");
			SubForm lobby = OpenLobby();
			Assert.Empty(lobby.lobbyList_);
			// 他ﾁｰﾑへ協力要請: our request is posted.
			Key(KEY.A);
			Wait(lobby);
			Assert.Equal(1, (int)apdat_.save_.ints[SubForm.TYPE_CARD_REPAINT]);
			byte[] saveA = BririlinService.GetInstance().WriteGame();
			int a = BririlinService.GetInstance().GetFriendIdInt();
			lobby.Pop(-1);

			TestApp.Player(null);
			apdat_.save_.ints[SubForm.TYPE_CARD_REPAINT] = 0;
			RegisterTeam("ゆうやけ");
			lobby = OpenLobby();
			Assert.Equal(new[] { a }, Array.ConvertAll(lobby.lobbyList_, p => p.friendId_));
			// The team listed: we join it as its partner and depart.
			Key(KEY.A);
			Wait(lobby);
			Assert.NotSame(lobby, TopForm());
			Assert.Equal(0, lobby.result_);
			// Its two pilots fly beside ours, in the slots after the team's two.
			Assert.Equal(new long[] { a, a }, Array.ConvertAll(apdat_.field_.myGroup_.units_[2..], u => u.fighter_.pilot_.belongTeamId_));
			int b = BririlinService.GetInstance().GetFriendIdInt();

			TestApp.Player(saveA);
			// The save keeps the team's registration with the friend server.
			Assert.True(MyFriend.GetInstance().CheckRegistFriend());
			apdat_.save_.ints[SubForm.TYPE_CARD_REPAINT] = 1;
			lobby = OpenLobby();
			Assert.Equal(b, lobby.lobbyCoop_.friendId_);
			TestApp.Frame(app_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("と共同作戦を取ります!!"));
			// 出発 with the partner.
			Key(KEY.A);
			Wait(lobby);
			Assert.Equal((0, 0), (lobby.result_, (int)apdat_.save_.ints[SubForm.TYPE_CARD_REPAINT]));
			// The partner flies in the field beside the team.
			Assert.Equal(b, apdat_.field_.myGroup_.units_[2].fighter_.pilot_.belongTeamId_);
		}

		private void RedeemThroughTheMenu(string code)
		{
			Open(new SubForm(6));
			for (int k = 0; k < 4; k++)
			{
				Key(KEY.Down);
			}
			answers_.Enqueue(code);
			Key(KEY.A);
			Wait((SubForm)TopForm());
		}

		[Fact]
		public void AGiftCodeIsGivenOnceThroughTheMenu()
		{
			apdat_.save_.ints[SubForm.TYPE_GIFT] = 1;
			int medal = apdat_.GetMedal();
			RedeemThroughTheMenu("SPRING");
			SubForm gift = (SubForm)TopForm();
			Assert.Equal((SubForm.TYPE_GIFT, EnumItem.MEDAL, 300), (gift.type_, gift.data_.GetItemData(true).id_, gift.data_.opt_[0]));
			Assert.Equal(medal + 300, apdat_.GetMedal());
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("メダル"));
			RedeemThroughTheMenu("SPRING");
			Assert.Equal(medal + 300, apdat_.GetMedal());
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("このコードは使用できません"));
		}

		[Fact]
		public void ThePlayRatingRegistersTheTeamAndTheTrialBuildOpensNoRanking()
		{
			SubForm rating = Open(new SubForm(SubForm.TYPE_MINSTREL));
			rating.valueL1_ = 1200;
			Key(KEY.A);
			Key(KEY.A);
			Key(KEY.Right);
			Key(KEY.A);
			// A team not registered yet registers first: its name, then 確定する and はい.
			SubForm regist = (SubForm)TopForm();
			Assert.Equal(SubForm.TYPE_TEAM_REGIST, regist.type_);
			answers_.Enqueue("そよかぜ");
			Key(KEY.A);
			Key(KEY.Up);
			Key(KEY.A);
			Key(KEY.A);
			Wait(regist);
			Wait(rating);
			Assert.Equal(("そよかぜ", regist.list1_[0]), ((string)apdat_.save_.strs[0], (int)apdat_.save_.ints[SubForm.TYPE_SKILL_SELECT]));
			// The trial build has no ranking: neither row opens RankForm, nor is the score registered.
			Assert.Same(rating, TopForm());
			Key(KEY.A);
			Key(KEY.Left);
			Key(KEY.A);
			Assert.Same(rating, TopForm());
			Assert.Equal(0, apdat_.GetNetHighScore());
		}

		[Fact]
		public void WithTheServerStoppedTheDialogShowsTheConnectionError()
		{
			server_.Stop();
			SubForm rating = Open(new SubForm(SubForm.TYPE_MINSTREL));
			Key(KEY.A);
			Key(KEY.A);
			Key(KEY.Right);
			Key(KEY.A);
			SubForm regist = (SubForm)TopForm();
			answers_.Enqueue("ゆうやけ");
			Key(KEY.A);
			Key(KEY.Up);
			Key(KEY.A);
			Key(KEY.A);
			Wait(regist);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("通信に失敗しました"));
			Assert.Same(regist, app_.GetFormManager().GetForm(app_.GetFormManager().GetFormsNum() - 2));
			// チームの登録 is left with 戻る.
			Key(KEY.A);
			Key(SOFT2);
			Assert.Same(rating, TopForm());
		}

		[Fact]
		public void TheHelpersRatingGrowsToItsWindowWithItsRows()
		{
			data.Character leader = apdat_.GetLeader();
			leader.plane_ = (game.Airplane)apdat_.airplanes_.ElementAt(0);
			apdat_.field_ = new game.field.Field();
			apdat_.field_.Init(apdat_.areaData_[0], apdat_.stageData_[0]);
			SubForm consort = Open(new SubForm(SubForm.TYPE_CONSORT_RESULT) { unit_ = apdat_.field_.myGroup_.units_[0] });
			Frames(10);
			Assert.Equal(SubForm.MODE_RUNNING, consort.mode_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("命中率"));
		}

		[Fact]
		public void ThePostingsCostListShowsWhatEachChoiceAddsToTheCharge()
		{
			SubForm require = Open(new SubForm(SubForm.TYPE_MERCENARY_REQUIRE));
			int high = (int)typeof(SubForm).GetMethod("GetMercenaryRequireCost", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(require, null);
			// 費用: its list draws the cheaper choices as what they take off the charge of 高い.
			Key(KEY.Down);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains(MyFormBase.YEN(-high / 2)));
			Key(KEY.Up);
			Key(KEY.Up);
			Key(KEY.A);
			long money = (long)apdat_.save_.lngs[1];
			Key(KEY.Down);
			Key(KEY.A);
			Key(KEY.A);
			Wait(require);
			Assert.Equal(money - (high - high / 2), (long)apdat_.save_.lngs[1]);
		}

		[Fact]
		public void ThePlayRatingsTotalCountsEveryRow()
		{
			apdat_.creatureData_[0].photoPoint_ = 30;
			long[][] details = apdat_.GetPlayPointDetails();
			SubForm rating = Open(new SubForm(SubForm.TYPE_MINSTREL));
			Assert.Equal(30, details[1][1]);
			Assert.Equal(System.Linq.Enumerable.Sum(details, row => row[1]), rating.valueL1_);
		}

		[Fact]
		public void TheChallengeStartsFromTheChosenPointAndMeetsTheOtherTeamsFetched()
		{
			data.Character leader = apdat_.GetLeader();
			leader.plane_ = (game.Airplane)apdat_.airplanes_.ElementAt(0);
			data.Character other = new data.Character(-1) { name_ = "ハル" };
			other.NewGame();
			other.plane_ = new game.Airplane();
			other.plane_.Init(apdat_.airplaneData_[0]);
			apdat_.challengeOtherTeams_ = new[] { new data.Character[] { other, null, null, null } };
			// The 旅人 of 試練の空 (chip 106, at 1,1) reached before is the chosen start point.
			apdat_.challengeStart_ = 6;
			apdat_.field_ = new game.field.Field();
			apdat_.field_.Init(apdat_.areaData_[2], apdat_.stageData_[4]);
			app_.GetFormManager().ChangeCurrentForm(apdat_.frmField_);
			TestApp.Frame(app_);
			Assert.Equal((1, 1), (apdat_.frmField_.x_, apdat_.frmField_.y_));
			Key(KEY.Up);
			Key(KEY.Left);
			Key(KEY.Right);
			Key(KEY.Left);
			// The contact with the side (他のチームと接触しました): 出発する, the third row, starts the battle.
			Assert.Equal(SubForm.TYPE_CONTACT, Top().type_);
			Key(KEY.Up);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Same(other, apdat_.frmBattle_.groups_[1].units_[0].fighter_.pilot_);
			Assert.Same(apdat_.frmBattle_, app_.GetFormManager().GetForm(0));
		}

		[Fact]
		public void TheContactWithAnotherTeamShowsItsTeamsAndItsGreetingAnswers()
		{
			data.Character other = new data.Character(-1) { name_ = "ハル", belongTeam_ = "そよかぜ" };
			other.NewGame();
			other.plane_ = new game.Airplane();
			other.plane_.Init(apdat_.airplaneData_[0]);
			data.Character second = new data.Character(-1) { name_ = "ナツ", belongTeam_ = "ほしぞら" };
			second.NewGame();
			apdat_.challengeOtherTeams_ = new[] { new data.Character[] { other, null, second, null } };
			apdat_.challengeStart_ = -1;
			apdat_.field_ = new game.field.Field();
			apdat_.field_.Init(apdat_.areaData_[2], apdat_.stageData_[4]);
			app_.GetFormManager().ChangeCurrentForm(apdat_.frmField_);
			TestApp.Frame(app_);
			for (int i = 0; i < 8 && !(TopForm() is SubForm); i++)
			{
				Key(i % 2 == 0 ? KEY.Right : KEY.Left);
			}
			TestApp.Frame(app_);
			var frame = Canvas.GetInstance().GetFrame();
			foreach (string text in new[] { "他のチームと接触しました", "そよかぜ", "ハル", "ほしぞら", "ナツ", "あいさつする", "話しかける", "出発する" })
			{
				Assert.Contains(frame, d => d.Contains(text));
			}
			// あいさつする: the other team answers in the talk window under its team's name, and the contact stays.
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal((0, 5), (Top().type_, Top().talkType_));
			Until(() => Shows("こんにちは!"));
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("そよかぜ"));
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("こんにちは!"));
			Until(SubForm.TYPE_CONTACT);
		}

		/// <summary>探検準備 of 草原の入口 over the base, the pilot in the first plane; 出発する asks for the helpers.</summary>
		private SubForm AskForHelpers(data.Character pilot)
		{
			app_.GetFormManager().ChangeCurrentForm(apdat_.frmGame_);
			SubForm plan = Open(new SubForm(SubForm.TYPE_ADVENTURE_PLAN) { area_ = apdat_.areaData_[0], stage_ = apdat_.stageData_[0] });
			plan.qlist1_[0] = new[] { pilot.id_, 0 };
			Key(KEY.A);
			Wait(plan);
			return plan;
		}

		/// <summary>A sortie of 草原の入口 by the pilot in the first plane: the helpers asked for, then the departure.</summary>
		private void Depart(data.Character pilot)
		{
			SubForm plan = AskForHelpers(pilot);
			Key(KEY.A);
			Wait(plan);
			Assert.Same(apdat_.frmField_, app_.GetFormManager().GetForm(0));
		}

		private data.Character AddPupil(string name)
		{
			data.Character pupil = new data.Character(0) { name_ = name };
			pupil.NewGame();
			pupil.type_ = 4;
			apdat_.AddNewCharacter(pupil);
			return pupil;
		}

		/// <summary>The start's reading of the server (as GameMain runs it for a saved game), until done holds; bounded.</summary>
		private void StartLogin(Func<bool> done)
		{
			apdat_.StartPupilLogin();
			Until(done);
		}

		[Fact]
		public void AtTheStartThePupilsEarningsOnTheServerArePaidOutInTheActivityReport()
		{
			RegisterTeam("ゆうやけ");
			// Each pupil's own record, read once.
			data.Character pupil = null;
			foreach (string name in new[] { "ミナ", "ハル" })
			{
				pupil = AddPupil(name);
				GameDataRecord rec = new GameDataRecord(pupil.pupilNumber_);
				rec.Add("helper", 1L);
				rec.Add("gift_gold", name == "ミナ" ? 300L : 200L);
				rec.Add("gift_medal", 7L);
				// Two ratings sent by helpers' teams: one star and three.
				rec.Add("es1", 1L);
				rec.Add("es3", 1L);
				BririlinService.GetInstance().ConnectGameData(rec);
			}
			long money = (long)apdat_.save_.lngs[1];
			int medal = apdat_.GetMedal();
			// A start before kept them unpaid in the save; this start's read finds 30G more.
			StartLogin(() => apdat_.pupilLoginInfo_[3] > 0);
			GameDataRecord more = new GameDataRecord(pupil.pupilNumber_);
			more.Add("gift_gold", 30L);
			BririlinService.GetInstance().ConnectGameData(more);
			app_.GetFormManager().ChangeCurrentForm(apdat_.frmGame_);
			StartLogin(() => TopType() == SubForm.TYPE_LOGIN);
			TestApp.Frame(app_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("2件"));
			Assert.True(Shows("(2.00)") && Shows("\"メダル\"") && Shows("530G"));
			Key(KEY.A);
			Assert.Equal((money + 530, medal + 14), ((long)apdat_.save_.lngs[1], apdat_.GetMedal()));
			// The server's gifts are collected; the base opens no second report.
			GameDataRecord own = new GameDataRecord(pupil.pupilNumber_);
			own.Add("gift_gold");
			BririlinService.GetInstance().ConnectGameData(own);
			Assert.Equal(0, own.GetValue("gift_gold"));
			TestApp.Frame(app_);
			Assert.Same(apdat_.frmGame_, TopForm());
		}

		/// <summary>A mercenary hired for 12 sorties, with one left.</summary>
		private data.Character Hire()
		{
			data.Character merc = new data.Character(0) { name_ = "ハル", omit_ = "ハル" };
			merc.NewGame();
			merc.type_ = 1;
			merc.state_ = 2;
			apdat_.AddNewCharacter(merc);
			apdat_.Employ(merc);
			merc.mercenarySortieMax_ = 12;
			merc.sortieCount_ = 11;
			return merc;
		}

		[Fact]
		public void AMercenaryNotRenewedIsGoneAtTheNextStart()
		{
			Hire().sortieCount_ = 12;
			ShowTheBase();
			Assert.Equal(SubForm.TYPE_MERCENARY_EXPIRED, TopType());
			// 戻る (SOFT2) lets it go.
			Key(SOFT2);
			Assert.True(apdat_.LoadGame());
			Assert.Empty(apdat_.GetMercenaries());
		}

		[Fact]
		public void AMercenarysContractEndsAfterItsSortiesAndIsRenewed()
		{
			data.Character merc = Hire();
			Depart(merc);
			Assert.Equal(12, merc.sortieCount_);
			// 機体の状態一覧 names the helper of no team (named after its job) too.
			Open(new SubForm(SubForm.TYPE_FIGHTER_STATUS_LIST));
			Assert.True(Shows("\"" + apdat_.battleTeam_[apdat_.battleTeam_.Length - 1].name_ + "\""));
			// Back at the base, the contract asks for its renewal; はい renews it for its fee.
			ShowTheBase();
			SubForm expired = (SubForm)TopForm();
			Assert.Equal((SubForm.TYPE_MERCENARY_EXPIRED, merc), (expired.type_, expired.chara_));
			long money = (long)apdat_.save_.lngs[1];
			Key(KEY.A);
			Key(KEY.A);
			Wait(expired);
			Assert.Equal(SubForm.TYPE_CONTRACT_CONTINUE, ((SubForm)TopForm()).type_);
			Assert.Equal((0, 1, money - expired.value1_), (merc.sortieCount_, merc.contractContinue_, (long)apdat_.save_.lngs[1]));
			// 契約の解除 (the page's メニュー) lets it go: はい takes it off the members, the page and the list under it show the leader.
			Key(KEY.A);
			SubForm list = Open(new SubForm(18));
			Key(KEY.Down);
			Key(KEY.A);
			// メニュー (SOFT1).
			Key(SOFT1);
			Key(KEY.Down);
			Key(KEY.A);
			Key(KEY.A);
			Key(KEY.A);
			Assert.DoesNotContain(merc, apdat_.GetMercenaries());
			Assert.Equal((15, apdat_.GetLeader().id_), (Top().type_, Top().list1_[Top().page_]));
			Assert.DoesNotContain(merc.id_, list.list1_);
		}

		[Fact]
		public void AnAcceptedFriendRequestReachesTheAskingSideAtItsStart()
		{
			RegisterTeam("ゆうやけ");
			int a = BririlinService.GetInstance().GetFriendIdInt();
			byte[] saveA = BririlinService.GetInstance().WriteGame();
			TestApp.Player(null);
			RegisterTeam("ほしぞら");
			int b = BririlinService.GetInstance().GetFriendIdInt();
			MyFriend.GetInstance().CgiApplyFriend(a);
			byte[] saveB = BririlinService.GetInstance().WriteGame();
			// A accepts: it asks back.
			TestApp.Player(saveA);
			MyFriend.GetInstance().CgiApplyFriend(b);
			Assert.True(apdat_.CheckFriend(b));
			TestApp.Player(saveB);
			Assert.False(apdat_.CheckFriend(a));
			StartLogin(() => apdat_.CheckFriend(a));
			Assert.True(apdat_.CheckFriend(a));
		}
	}
}
