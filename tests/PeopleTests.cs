/*
 * Drives the town's people screens by key presses on a new game from DepartureTest, then checks
 * the form on top, the text the canvas drew and the app data those steps changed. The constructor
 * keeps the leader, and four helpers walk the menus to a starting form: the leader's training, a
 * pupil creation's start, the two-pupil list and a pilot's command menu. Tests that change shared
 * creature data set it back in a finally block.
 */
using System;
using System.Collections.Generic;
using bririlin.unity.input.constant;
using bririlin.unity.native;
using bririlin.unity.ui;
using data;
using form;
using main;
using Xunit;

namespace Tests
{
	/// <summary>The residents, pupils, training and rank, on a new game with its leader over the base.</summary>
	public class PeopleTests : DepartureTest
	{
		/// <summary>
		/// xUnit builds a new instance for each fact, so the constructor runs again and takes the
		/// leader before every test.
		/// </summary>
		private readonly Character leader_;
		public PeopleTests()
		{
			leader_ = apdat_.GetLeader();
		}

		/// <summary>The main menu, メンバー, 訓練, and the pilot shown first: the training of the leader.</summary>
		private SubForm OpenTraining()
		{
			Key(KEY.A);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.A);
			Key(KEY.Down);
			Key(KEY.A);
			// The form opened before a pilot is chosen is checked only by its type number. The
			// next A picks the first pilot, and the Same check below needs that pilot to be the
			// leader.
			Assert.Equal(44, Top().type_);
			Key(KEY.A);
			TestApp.Frame(app_);
			SubForm training = Top();
			Assert.Equal(SubForm.TYPE_TRAINING, training.type_);
			Assert.Same(leader_, training.chara_);
			return training;
		}

		/// <summary>The creation's second page: every point on the first status, then ゲームを開始する.</summary>
		private void PlacePointsAndStart()
		{
			Key(KEY.Down);
			// Right runs once per creation point while the cursor sits on the first status row.
			// The two Ups then climb back to the start row, so the points are placed before A
			// starts the game.
			for (int i = 0; i < SubForm.CREATEPC_POINTS; i++)
			{
				Key(KEY.Right);
			}
			Key(KEY.Up);
			Key(KEY.Up);
			Key(KEY.A);
			TestApp.Frame(app_);
		}

		[Fact]
		public void APupilIsCreatedWithItsNameFromTheMembersMenu()
		{
			// The count before creation is the id the new pupil should get. For example, with 5
			// characters the pupil becomes characters_[5] with id_ 5.
			int id = apdat_.characters_.Length;
			Key(KEY.A);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.A);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.A);
			SubForm manager = Top();
			Assert.Equal(SubForm.TYPE_PUPIL_MANAGER, manager.type_);
			Key(KEY.A);
			SubForm create = Top();
			Assert.Equal(SubForm.TYPE_CREATE_PUPIL, create.type_);
			TestApp.Frame(app_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("弟子の作成"));
			EnterNameAndGoOn("ミナ");
			// Once the name is entered the form is on page 1, the page PlacePointsAndStart
			// expects.
			Assert.Equal(("ミナ", 1), (create.chara_.name_, create.page_));
			PlacePointsAndStart();
			Assert.Equal(id, create.chara_.id_);
			Assert.Same(create.chara_, apdat_.characters_[id]);
			Assert.Same(create.chara_, apdat_.pupilList_.ElementAt(0));
			// The first pupil comes to hand.
			Assert.Same(create.chara_, apdat_.GetPupil());
			// arg1_ 1 marks the employ form shown after a creation. Calling a pupil back gives 2
			// instead, as the call-back test checks.
			Assert.Equal((SubForm.TYPE_EMPLOY, 1), (Top().type_, Top().arg1_));
			Assert.Same(create.chara_, Top().chara_);
			// Twenty frames pass before the canvas is searched for the message.
			Frames(20);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("弟子に取りました!!"));
			Key(KEY.A);
			// Dismissing the message returns to the same manager instance, not a new one.
			Assert.Same(manager, Top());
		}

		[Fact]
		public void TheTrainingsSkillRowOpensTheSkills()
		{
			SubForm training = OpenTraining();
			training.list1_[0] = -1;
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_ACQUIRE_SKILL, Top().type_);
			Assert.Same(leader_, Top().chara_);
		}

		[Fact]
		public void ThePupilManagerDeletesAPupil()
		{
			// Pupils here are built with type_ 4, and NewGame runs before AddNewCharacter
			// registers each one.
			Character pupil = new Character(0) { type_ = 4, name_ = "ミナ" };
			pupil.NewGame();
			apdat_.AddNewCharacter(pupil);
			SubForm manager = Open(new SubForm(SubForm.TYPE_PUPIL_MANAGER));
			Assert.Equal(SubForm.TYPE_PUPIL_MANAGER, Top().type_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("弟子の管理"));
			// One Right selects the manager's delete entry. OpenPupilList uses two Rights to reach
			// 呼び戻す.
			Key(KEY.Right);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_PUPIL_DELETE_LIST, Top().type_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("弟子の登録削除"));
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal((SubForm.TYPE_PUPIL_DELETE, pupil), (Top().type_, Top().chara_));
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("どの弟子を削除しますか？"));
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Same(manager, Top());
			Assert.Equal(0, apdat_.pupilList_.Size());
			// After the deletion the pupil list is empty, and the removed character's state_ reads
			// 3.
			Assert.Equal(3, pupil.state_);
		}

		[Fact]
		public void ATrainingOfTheChosenPilotCostsItsMoneyAndEnergyAndRaisesItsStatus()
		{
			SubForm training = OpenTraining();
			// Money lives in save_.lngs[1], and a training takes 100 of it and 10 energy. For
			// example, 1000 becomes 900 and a full bar of 50 becomes 40.
			long money = (long)apdat_.save_.lngs[1];
			int energy = leader_.energy_;
			short power = leader_.status_[0];
			// Energy starts at its maximum, so the 10-point drop is measured from a full bar.
			Assert.Equal(leader_.GetEnergyMax(), energy);
			Key(KEY.A);
			// mode_ is 1 while the training runs, 2 once the result shows, and 0 again after A.
			Assert.Equal(1, training.mode_);
			Assert.Equal(money - 100, (long)apdat_.save_.lngs[1]);
			Assert.Equal(energy - 10, leader_.energy_);
			Frames(100);
			Assert.Equal(2, training.mode_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("完了") || d.Contains("大成功!!"));
			Key(KEY.A);
			Assert.Equal(0, training.mode_);
			// The first status gains 2, or 4 when trainingBigBonus_ is set. For example, power 10
			// ends at 12 or 14.
			Assert.Equal(power + (training.trainingBigBonus_ ? 4 : 2), leader_.status_[0]);
			// 瞑想 draws its depth-sorted picture.
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.A);
			// Each of the 100 frames is drawn into the same Graphics, so drawn_ collects every
			// string and 瞑想中 only has to appear in one of them.
			Graphics g = new Graphics();
			for (int i = 0; i < 100; i++)
			{
				TestApp.Frame(app_);
				training.Draw(g);
			}
			Assert.Contains(g.drawn_, d => d.Contains("瞑想中"));
		}

		[Fact]
		public void ATrainingBeyondThePilotsEnergyIsRefused()
		{
			SubForm training = OpenTraining();
			// With 5 energy against the 10 a training needs, A must leave mode_, money and energy
			// as they were.
			leader_.energy_ = 5;
			leader_.energyHealTime_ = AppData.GetTimeMillis();
			long money = (long)apdat_.save_.lngs[1];
			Key(KEY.A);
			Assert.Equal(0, training.mode_);
			Assert.Equal(money, (long)apdat_.save_.lngs[1]);
			Assert.Equal(5, leader_.energy_);
		}

		[Fact]
		public void TheCreatureListShowsTheCreaturesPhotographedAndOpensTheirAlbum()
		{
			// The first non-null creature is marked as photographed at best rank 0 with full
			// points. The finally block puts back -1 and 0.
			CreatureData seen = Array.Find(apdat_.creatureData_, c => c != null);
			seen.photoBestRank_ = 0;
			seen.photoPoint_ = seen.GetPhotoPointMax();
			try
			{
				SubForm list = Open(new SubForm(SubForm.TYPE_CREATURE_LIST));
				// The current page of qlist1_ must hold only this creature's id.
				Assert.Equal(new[] { seen.id_ }, list.qlist1_[list.page_]);
				Key(KEY.A);
				TestApp.Frame(app_);
				Assert.Equal(SubForm.TYPE_CREATURE_BOOK, Top().type_);
				Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("アルバム"));
				// Both percentages are matched with their quotation marks, as the canvas text
				// holds them.
				Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("\"+10%\""));
				Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("\"+5%\""));
				Assert.Equal(seen.id_, Top().list1_[Top().page_]);
			}
			finally
			{
				seen.photoBestRank_ = -1;
				seen.photoPoint_ = 0;
			}
		}

		[Fact]
		public void TheTeamsMedalPageShowsTheNextRanksTerms()
		{
			// Giving the first decoration acquireRank_ 1 makes GetAcquireDecorations count exactly
			// one.
			apdat_.decorationData_[0].acquireRank_ = 1;
			Open(new SubForm(SubForm.TYPE_TEAM_INFO));
			Key(KEY.Left);
			TestApp.Frame(app_);
			Assert.Equal(1, apdat_.GetAcquireDecorations());
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("受賞条件"));
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("ステージをクリアした回数が10以上"));
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_DECORATION_INFO, Top().type_);
			// The earned rank's date is drawn before the case's front and its title.
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("受賞歴"));
		}

		/// <summary>Two pupils, ミナ (at hand) and ハル; the manager's 呼び戻す opens 弟子の一覧.</summary>
		private SubForm OpenPupilList(out Character mina, out Character haru)
		{
			mina = new Character(0) { type_ = 4, name_ = "ミナ" };
			haru = new Character(0) { type_ = 4, name_ = "ハル" };
			mina.NewGame();
			haru.NewGame();
			apdat_.AddNewCharacter(mina);
			apdat_.AddNewCharacter(haru);
			Open(new SubForm(SubForm.TYPE_PUPIL_MANAGER));
			Key(KEY.Right);
			Key(KEY.Right);
			Key(KEY.A);
			TestApp.Frame(app_);
			return Top();
		}

		[Fact]
		public void TheListsEmptyRowOpensANewPupilsCreation()
		{
			SubForm list = OpenPupilList(out Character mina, out Character haru);
			// Rows follow the order the pupils were added and end with -1 for the empty row, which
			// two Downs from ミナ reach.
			Assert.Equal(new[] { mina.id_, haru.id_, -1 }, list.list1_);
			Key(KEY.Down);
			Key(KEY.Down);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("タッチして新弟子を作成します"));
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_CREATE_PUPIL, Top().type_);
		}

		[Fact]
		public void TheTeamsRatingUpDrawsItsPicture()
		{
			// The form is pushed straight onto the form manager and drawn for 60 frames so its
			// picture text is recorded.
			SubForm rating = new SubForm(SubForm.TYPE_RATING_UP);
			app_.GetFormManager().Push(rating);
			Graphics g = new Graphics();
			for (int i = 0; i < 60; i++)
			{
				TestApp.Frame(app_);
				rating.Draw(g);
			}
			Assert.Contains(g.drawn_, d => d.Contains("チーム昇格"));
		}

		[Fact]
		public void APilotsInformationOpensItsCommandMenuForTheJobChangeAndTheContractsEnd()
		{
			// Below its job change's level the leader's menu has no row: メニュー leaves the page as it is.
			Assert.Equal(15, OpenCommandMenu(leader_).type_);
			// At level 20 the leader's menu gains the job change row, which reads 43 below.
			leader_.level_ = 20;
			// The mercenary is given type_ 2 and a sortie maximum of 12, and it is added to both
			// the characters and members_.
			Character mercenary = new Character(0) { type_ = 2, name_ = "ケン", mercenarySortieMax_ = 12 };
			mercenary.NewGame();
			apdat_.AddNewCharacter(mercenary);
			apdat_.members_.AddElement(mercenary);
			SubForm menu = OpenCommandMenu(leader_);
			// Only the first entry of each menu row is compared. The leader gets one row, 43, and
			// the mercenary gets one row, 27.
			Assert.Equal(new[] { 43 }, Array.ConvertAll(menu.menus_, m => m[0]));
			Key(KEY.A);
			Assert.Equal(50, Top().type_);
			Assert.Same(leader_, Top().chara_);
			menu = OpenCommandMenu(mercenary);
			Assert.Equal(new[] { 27 }, Array.ConvertAll(menu.menus_, m => m[0]));
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(17, Top().type_);
			// The form opened for the contract's end receives only the mercenary's id in list1_.
			Assert.Equal(new[] { mercenary.id_ }, Top().list1_);
		}

		// The pilot's information (from the member list) and its left soft key, メニュー: the form then on top.
		private SubForm OpenCommandMenu(Character chara)
		{
			// Form 15 is opened with chara_ and a list1_ holding just that pilot's id.
			Open(new SubForm(15) { chara_ = chara, list1_ = new[] { chara.id_ } });
			Key(SOFT1);
			TestApp.Frame(app_);
			Assert.Same(chara, Top().chara_);
			return Top();
		}

		[Fact]
		public void ThePupilManagerCallsAnotherPupilBackToHand()
		{
			OpenPupilList(out Character mina, out Character haru);
			// ミナ, added first, is the pupil at hand.
			Assert.Same(mina, apdat_.GetPupil());
			Assert.Equal(SubForm.TYPE_PUPIL_SELECT_LIST, Top().type_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("弟子の一覧"));
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_PUPIL_SELECT, Top().type_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("どの弟子を呼び戻しますか？"));
			// The pupil at hand is not called back.
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_PUPIL_SELECT, Top().type_);
			Key(KEY.Right);
			Key(KEY.A);
			// Right moves from ミナ to ハル, and after two frames ハル is the pupil at hand.
			Frames(2);
			Assert.Same(haru, apdat_.GetPupil());
			Assert.Equal((SubForm.TYPE_EMPLOY, 2), (Top().type_, Top().arg1_));
			Frames(20);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("呼び戻しました!!"));
		}

		[Fact]
		public void TheMembersMenuOpensTheCoaching()
		{
			// Three coaching counts are stored in save_.ints[15]. Placing two with the two Rights
			// leaves 1, and running the coaching does not change that.
			apdat_.save_.ints[15] = (bririlin.unity.util.SecureInt)3;
			Key(KEY.A);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.A);
			// Four Downs from the members menu's top reach the coaching row.
			for (int i = 0; i < 4; i++)
			{
				Key(KEY.Down);
			}
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_POWERUP_CHARA_PLAN, Top().type_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("特別指導"));
			// Nothing placed: refused.
			Key(KEY.Up);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_POWERUP_CHARA_PLAN, Top().type_);
			Key(KEY.Down);
			Key(KEY.Right);
			Key(KEY.Right);
			Assert.Equal(1, (int)apdat_.save_.ints[15]);
			Key(KEY.Up);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_POWERUP_CHARA_EXEC, Top().type_);
			// Its picture reads a row a status.
			Top().Draw(new Graphics());
			Key(KEY.A);
			TestApp.Frame(app_);
			// The two placed counts land on the first main status as a powerupStatus_ of 2.
			Assert.Equal(2, leader_.powerupStatus_[Character.MAIN_STATUS[0]]);
			Assert.Equal(1, (int)apdat_.save_.ints[15]);
		}
	}
}
