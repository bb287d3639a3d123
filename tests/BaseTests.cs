/*
 * Drives the base's menus on a new game by simulated key presses and checks what each job leaves
 * in the save: departure refusals, fund quests, learning and equipping skills, accessories, job
 * changes, the books, a save and reload, skill costs and the daily login bonus. Every test works
 * on the leader, whose job the constructor resets to 0. Open pushes a form for that leader, and
 * Key and Frames advance input and time. Top gives the form now on top, so each assertion reads
 * the state after the frame a key was handled in.
 */
using System;
using bririlin.unity.input.constant;
using bririlin.unity.ui;
using data;
using form;
using game;
using main;
using Xunit;

namespace Tests
{
	/// <summary>The base's jobs (quests, research, rooms, pilots), run from the menus on a new game with its leader.</summary>
	public class BaseTests : DepartureTest
	{
		private readonly Character leader_;

		public BaseTests()
		{
			leader_ = apdat_.GetLeader();
			// The leader's creation gives its job.
			leader_.ChangeJob(0, false);
		}

		/// <summary>
		/// Every form opened here carries the leader as chara_, and the skill, item and job screens
		/// act on that pilot.
		/// </summary>
		private SubForm Open(int type)
		{
			return Open(new SubForm(type) { chara_ = leader_ });
		}

		[Fact]
		public void TheDepartureRefusesAShortageOfStaminaOrOfMoneyWithItsOwnMessageBox()
		{
			// Stamina 0 fails the first check, and money is left as it is, so only the stamina box
			// appears.
			apdat_.save_.ints[25] = (bririlin.unity.util.SecureInt)0;
			OpenPlan();
			SubForm plan = Top();
			ChooseTheLeaderAndDepart();
			Assert.Equal((SubForm.TYPE_DIALOG_STAMINA, "スタミナが足りません"), (Top().type_, Top().text_));
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("メッセージ"));
			Key(KEY.A);
			// Confirming the box returns to the same plan form rather than to the menu, so the
			// next A press retries the departure.
			Assert.Same(plan, Top());
			apdat_.save_.ints[25] = (bririlin.unity.util.SecureInt)apdat_.GetStaminaMax();
			apdat_.save_.lngs[1] = (bririlin.unity.util.SecureLong)0L;
			// Stamina is full again but money is 0, so the same press now fails the second check.
			Key(KEY.A);
			Assert.Equal((SubForm.TYPE_DIALOG_MONEY, "お金が足りません"), (Top().type_, Top().text_));
			Key(KEY.A);
			Assert.Same(plan, Top());
			// Stamina is unchanged after both refusals, so a refused departure spends nothing.
			Assert.Equal(apdat_.GetStaminaMax(), (int)apdat_.save_.ints[25]);
		}

		[Fact]
		public void AFundQuestWithoutTheMoneyIsRefusedAndWithItRunsOnTheClock()
		{
			// Takes away far more than any starting money, so the fund quest cannot be paid.
			apdat_.SubMoney(long.MaxValue / 2);
			SubForm board = Open(30);
			Key(KEY.Down);
			Key(KEY.A);
			Quest quest = (Quest)Top().ary1_.ElementAt(Top().page_);
			Assert.Equal(QuestData.TYPE_MONEY, quest.questType_);
			Key(KEY.A);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("資金が足りません"));
			Assert.Equal(0, quest.state_);
			Key(KEY.A);
			// Adding exactly questData_[0] lets the second attempt pay, so that value is the
			// amount the quest asks for.
			apdat_.AddMoney(quest.questData_[0]);
			Key(KEY.A);
			Assert.Same(board, Top());
			// After paying, state_ is 2. CheckClear stays false until GetInvestTimeLength has
			// passed since investStartTime_, so moving the start back by that length clears the
			// quest without waiting.
			Assert.Equal(2, quest.state_);
			Assert.False(quest.CheckClear());
			quest.investStartTime_ -= quest.GetInvestTimeLength();
			Assert.True(quest.CheckClear());
		}

		[Fact]
		public void APilotLearnsASkillForItsPointsAndEquipsIt()
		{
			// 応急修理, a field skill.
			SkillData skill = apdat_.skillData_[0];
			apdat_.AddPoint(1000);
			int points = apdat_.save_.ints[15];
			SubForm info = Open(15);
			Key(KEY.Right);
			Key(KEY.Right);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_ACQUIRE_SKILL, Top().type_);
			Key(KEY.Right);
			// After one Right press, the first row of the list, qlist1_[1][0], is skill 0.
			Assert.Equal(skill.id_, Top().qlist1_[1][0]);
			Key(KEY.A);
			SubForm attempt = Top();
			Assert.Equal(SubForm.TYPE_ACQUIRE_SKILL_TRY, attempt.type_);
			Key(KEY.A);
			// The points are taken when the attempt starts, before its animation: the balance is
			// points less GetAcquirePoint(1).
			Assert.Equal(points - skill.GetAcquirePoint(1), (int)apdat_.save_.ints[15]);
			// After 150 frames the attempt form is still on top. The skill is set to level 1 only
			// when A confirms the result.
			Frames(150);
			Assert.Equal(SubForm.TYPE_ACQUIRE_SKILL_TRY, Top().type_);
			Key(KEY.A);
			Assert.Equal(1, leader_.skillLevel_[skill.id_]);
			Assert.Equal(SubForm.TYPE_ACQUIRE_SKILL, Top().type_);
			Key(SOFT2);
			Assert.Same(info, Top());
			Key(KEY.Left);
			Key(KEY.Left);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_EQUIP_SKILL, Top().type_);
			Key(KEY.A);
			Assert.Same(info, Top());
			Assert.True(leader_.CheckEquipSkill(skill.id_));
		}

		[Fact]
		public void AnAccessoryOnItsSlotIsChangedAndTakenOff()
		{
			ItemData charm = apdat_.itemData_[11];
			// Two in stock give one to wear and one to swap in, so the swap shows in the stock
			// count.
			charm.AddStock(2);
			long stock = charm.GetStock();
			SubForm info = Open(15);
			// The tutorial of the first item to equip (529) first.
			Until(15);
			Key(KEY.Right);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.A);
			Key(KEY.A);
			Assert.Same(charm, leader_.equips_[charm.GetEquipId()].GetData());
			// On the filled slot the list has [外す] first and the cursor on the one worn: another お守り changes it, [外す] takes it off.
			Key(KEY.A);
			Assert.Null(Top().ary1_.ElementAt(0));
			Key(KEY.A);
			// Choosing the worn charm's twin returns to the info screen with the stock still one
			// below the start, because the worn one goes back as the new one is taken.
			Assert.Equal((info, stock - 1), (Top(), charm.GetStock()));
			Key(KEY.A);
			Key(KEY.Up);
			Key(KEY.A);
			// Up moves from the worn charm to [外す]. Taking the charm off returns it to stock and
			// leaves the slot null.
			Assert.Equal((info, stock, null), (Top(), charm.GetStock(), leader_.equips_[charm.GetEquipId()]));
		}

		[Fact]
		public void AJobChangeWaitsForItsLevelAndPoints()
		{
			// The job tab refuses below the level.
			Open(18);
			Key(KEY.Right);
			Key(KEY.A);
			SubForm job0 = Top();
			Assert.Equal(SubForm.TYPE_CHARA_JOB, job0.type_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("で転職可能"));
			Key(KEY.A);
			Assert.Same(job0, Top());
			Key(SOFT2);
			// Raising the level to GetNextJobLevel lets the same A press open the job menu instead
			// of refusing.
			leader_.level_ = leader_.GetNextJobLevel();
			Key(KEY.A);
			SubForm menu = Top();
			Key(KEY.A);
			SubForm change = Top();
			Assert.Equal(50, change.type_);
			// The job offered first is list1_[0], read here so that its cost_ is the number of
			// points to give.
			JobData job = apdat_.jobData_[change.list1_[0]];
			// Subtracting the current points leaves exactly 0. The later check of 0 shows that the
			// change spent exactly cost_.
			apdat_.AddPoint(-(int)apdat_.save_.ints[15]);
			Key(KEY.A);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("ポイントが足りません"));
			Assert.Equal(0, leader_.job_);
			Key(KEY.A);
			apdat_.AddPoint(job.cost_);
			Key(KEY.A);
			Assert.Equal(job.id_, leader_.job_);
			Assert.Equal(1, leader_.jobRank_[job.id_]);
			Assert.Equal(0, (int)apdat_.save_.ints[15]);
			Key(KEY.A);
			Key(KEY.A);
			Assert.Same(menu, Top());
		}

		[Fact]
		public void ThePlaneBookOpensThePlanesSeenOnly()
		{
			SubForm book = Open(SubForm.TYPE_AIRPLANE_BOOKLIST);
			int[] ids = book.qlist1_[0];
			int seen = 0;
			int unseen = 1;
			// Entries 0 and 1 of the book's first list are forced seen and unseen, so the test
			// does not depend on which planes the new game has seen.
			apdat_.airplaneData_[ids[seen]].isAcquire_ = true;
			apdat_.airplaneData_[ids[unseen]].isAcquire_ = false;
			for (int i = 0; i < unseen; i++)
			{
				Key(KEY.Down);
			}
			Key(KEY.A);
			// A on the unseen row leaves the list on top.
			Assert.Same(book, Top());
			for (int i = unseen; i > seen; i--)
			{
				Key(KEY.Up);
			}
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_AIRPLANE_BOOK, Top().type_);
			Assert.Equal(ids[seen], Top().list1_[Top().page_]);
		}

		[Fact]
		public void TheHangarMenuOpensTheOtherBooks()
		{
			Open(6);
			// Four Down presses reach the first book row. Each pass opens it, checks the type,
			// backs out and moves down one row, so the three books must sit on consecutive rows in
			// this order.
			for (int i = 0; i < 4; i++)
			{
				Key(KEY.Down);
			}
			foreach (int type in new[] { SubForm.TYPE_CREATURE_LIST, SubForm.TYPE_SE_BOOK, SubForm.TYPE_ATTRIBUTE_CHART })
			{
				Key(KEY.A);
				TestApp.Frame(app_);
				Assert.Equal(type, Top().type_);
				Key(SOFT2);
				Key(KEY.Down);
			}
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("属性相性"));
		}

		[Fact]
		public void TakenQuestsAndAPilotsJobAndSkillsSurviveASave()
		{
			Open(30);
			Key(KEY.A);
			// Two A presses take the board's first quest, so the save holds one accepted quest.
			Key(KEY.A);
			leader_.ChangeJob(1, false);
			leader_.skillLevel_[1] = 2;
			leader_.equipSkill_[0] = 1;
			apdat_.SaveGame(false, true);

			// A second AppData loads from the save, so the checks cannot read values still held in
			// memory by the first.
			AppData second = new AppData();
			second.LoadData();
			Assert.True(second.LoadGame());
			Assert.Equal(1, second.GetAcceptQuestNum());
			Character loaded = second.GetLeader();
			Assert.Equal((1, 2, 1), (loaded.job_, loaded.skillLevel_[1], loaded.equipSkill_[0]));
			// The loaded leader is the same object as the first member, not a separate copy.
			Assert.Same(loaded, second.members_.ElementAt(0));
		}

		[Fact]
		public void TheSkillTechnologysLevelLowersTheSkillsShownCost()
		{
			apdat_.AddPoint(1000);
			Assert.Equal("num1.png num0.png", FirstSkillsCost());
			apdat_.technologyData_[AppData.TECHNOLOGY_SKILL].level_ = 1;
			// The cost first draws as the images num1 and num0, that is 10. Technology level 1
			// lowers it to 9.
			Assert.Equal("num9.png", FirstSkillsCost());
		}

		// The number images on the first row of the skill list's ﾉｰﾏﾙｽｷﾙ tab (応急修理), its cost for the next level.
		private string FirstSkillsCost()
		{
			SubForm list = Open(SubForm.TYPE_ACQUIRE_SKILL);
			Key(KEY.Right);
			Graphics g = new Graphics();
			list.Draw(g);
			// Popping the list after drawing lets the second call open a new list from the same
			// screen.
			list.Pop();
			TestApp.Frame(app_);
			// Keeps the draws at the cost column with 8x12 number images and takes each record's
			// fourth space-separated field, the image name.
			return string.Join(" ", g.drawn_.FindAll(d => d.Contains(",58 8x12 num")).ConvertAll(d => d.Split(' ')[3]));
		}

		[Fact]
		public void EachNewDayOpensTheLoginBonusTheSecondInARowWithItsStreak()
		{
			// Setting the last login day to yesterday makes the next frames count this day as the
			// second in a row.
			apdat_.save_.lngs[AppDefine.LS_LOGIN_DAY] = AppData.GetLoginDay() - 1;
			int medals = apdat_.GetMedal();
			long money = (long)apdat_.save_.lngs[1];
			// The news, with no text on this day, closes at once.
			Frames(2);
			Assert.Equal(2, (int)apdat_.save_.ints[SubForm.TYPE_PAWN_SHOP]);
			SubForm bonus = Top();
			Assert.Equal(SubForm.TYPE_LOGIN_BONUS, bonus.type_);
			Until(() => bonus.mode_ == 2);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("2日連続起動!"));
			Key(KEY.A);
			Assert.Same(apdat_.frmGame_, TopForm());
			// A medal and the streak's 2 in money.
			Assert.Equal((medals + 1, money + 2), (apdat_.GetMedal(), (long)apdat_.save_.lngs[1]));
			// Once a day.
			TestApp.Frame(app_);
			Assert.Same(apdat_.frmGame_, TopForm());
			// The day after a skipped day starts the streak again, with its bonus.
			apdat_.save_.lngs[AppDefine.LS_LOGIN_DAY] = AppData.GetLoginDay() - 2;
			Frames(2);
			Assert.Equal((1, SubForm.TYPE_LOGIN_BONUS), ((int)apdat_.save_.ints[SubForm.TYPE_PAWN_SHOP], Top().type_));
		}
	}
}
