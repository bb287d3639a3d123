/*
 * Tests expeditions on a new game: a challenge stage and saving with it, the departure plan with
 * its tool and lunch slots, and the field's map, items, skills and exit. The constructor adds the
 * leader, takes the first owned plane and shows the base. Field tests then build a field by hand
 * with OpenField and drive FieldForm and the SubForms it opens with keys and frames.
 */
using System;
using bririlin.unity.input.constant;
using bririlin.unity.ui;
using data;
using form;
using game;
using game.field;
using main;
using Xunit;

namespace Tests
{
	/// <summary>Expeditions: planning a sortie, the field and its end, on a new game with its leader.</summary>
	public class FieldTests : GameTest
	{
		private readonly Character leader_;
		private readonly Airplane plane_;

		/// <summary>
		/// The plan tests rely on the base being shown with this leader and plane before OpenPlan.
		/// </summary>
		public FieldTests()
		{
			leader_ = AddLeader();
			plane_ = (Airplane)apdat_.airplanes_.ElementAt(0);
			ShowTheBase();
		}

		[Fact]
		public void AChallengeStageIsMadeFromTheLastFixedOneAndASaveWithItLoads()
		{
			AreaData area = apdat_.areaData_[0];
			int fixedStages = area.stages_.Length;
			StageData last = apdat_.stageData_[area.stages_[fixedStages - 1]];
			// Building on the last fixed stage, the made stage takes the last id in stageData_,
			// stage number fixedStages and the same map chips.
			area.MakeChallengeStage(fixedStages);
			StageData made = apdat_.stageData_[area.stages_[fixedStages]];
			Assert.Equal((apdat_.stageData_.Length - 1, fixedStages, last.mapchips_), (made.id_, made.stageNo_, made.mapchips_));
			area.type_ = 1;
			apdat_.SaveGame(false, true);
			// A new start has the data's stages only; the made stage's record is passed over.
			apdat_.LoadData();
			Assert.True(apdat_.LoadGame());
		}

		/// <summary>The field of stage 0 with the leader's unit in front, made by hand.</summary>
		private Field OpenField()
		{
			foreach (CreatureData creature in apdat_.creatureData_)
			{
				creature.habitats_[0] = 0;
			}
			Field field = new Field();
			field.Init(apdat_.areaData_[0], apdat_.stageData_[0]);
			// Fighter and unit point at each other, and the unit becomes the group's front unit in
			// slot 0 before Ready.
			Fighter fighter = new Fighter();
			fighter.pilot_ = leader_;
			fighter.airplane_ = plane_;
			FieldUnit unit = new FieldUnit();
			unit.fighter_ = fighter;
			fighter.unit_ = unit;
			field.myGroup_.SetFrontUnit(unit, 0);
			// The leader in battleTeam_[0] and field_ set before switching forms let FieldForm
			// find its field and pilot on its first frame.
			unit.Ready();
			apdat_.battleTeam_[0] = leader_;
			apdat_.field_ = field;
			app_.GetFormManager().ChangeCurrentForm(apdat_.frmField_);
			TestApp.Frame(app_);
			return field;
		}

		[Fact]
		public void AToolUsedOnTheFieldHealsAndIsSpentAndABattleToolIsRefused()
		{
			Field field = OpenField();
			Fighter f = field.myGroup_.units_[0].fighter_;
			// A zeroed status array sized to STATUS_NAMES gives Init a known starting point.
			leader_.status_ = new short[Fighter.STATUS_NAMES.Length];
			f.Init(0, plane_, 1, leader_, 0, 100, 100, false, 0);
			// Taking 100 off status 0 leaves damage for the repair item to restore.
			f.SubStatus(0, 100, false);
			int hurt = f.GetStatus(0);
			// Item 1 is in stock and in inventory slot 0; item 8, the battle-only one, sits in
			// slot 1.
			apdat_.AddStockItem(1, 0, 1);
			long stock = apdat_.GetItem(1, 0).GetStock();
			apdat_.advInventory_[0] = apdat_.itemData_[1];
			apdat_.advInventory_[1] = apdat_.itemData_[8];
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_USE_INVENTORY_SELECT, Top().type_);
			// 煙幕弾 is for battles only: its name is greyed, and no icon is.
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("\"煙幕弾\" 12px #808080"));
			Assert.DoesNotContain(Canvas.GetInstance().GetFrame(), d => d.Contains("#808080 a128"));
			// A on the battle-only item is refused: the selection list stays on top.
			Key(KEY.Down);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_USE_INVENTORY_SELECT, Top().type_);
			Key(KEY.Up);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Same(apdat_.frmField_, TopForm());
			// 応急修理 restores 30% of the full durability.
			Assert.Equal(hurt + f.GetStatusLimit(0)[1] * 30 / 100, f.GetStatus(0));
			// Using the item empties its inventory slot and takes one from stock.
			Assert.Null(apdat_.advInventory_[0]);
			Assert.Equal(stock - 1, apdat_.GetItem(1, 0).GetStock());
		}

		[Fact]
		public void ASkillUsedOnTheFieldByWhomTheListNamesCostsItsFP()
		{
			Field field = OpenField();
			Fighter f = field.myGroup_.units_[0].fighter_;
			leader_.NewGame();
			// 20 FP to spend: the skill costs 5, so 15 must remain.
			leader_.status_[1] = 20;
			leader_.skillLevel_[0] = 1;
			leader_.equipSkill_[0] = 0;
			f.Init(0, plane_, 1, leader_, 0, 100, 100, false, 0);
			f.SubStatus(0, 100, false);
			int hurt = f.GetStatus(0);
			// The key code 1 << 1 opens the character choice for skills.
			Key(1 << 1);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_SKILL_CHARA, Top().type_);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_SKILL_SELECT, Top().type_);
			Key(KEY.A);
			TestApp.Frame(app_);
			TestApp.Frame(app_);
			Assert.Same(apdat_.frmField_, TopForm());
			// 応急修理 at level 1: 30% of the full durability for 5 FP.
			Assert.Equal(hurt + f.GetStatusLimit(0)[1] * 30 / 100, f.GetStatus(0));
			Assert.Equal(15, f.GetStatus(1));
		}

		[Fact]
		public void DepartingWithNoPilotIsRefused()
		{
			// The plan opens with selects_[1] at 3, and A there with no pilot chosen brings up a
			// type 1 dialog.
			OpenPlan();
			SubForm plan = Top();
			Assert.Equal(3, plan.selects_[1]);
			Key(KEY.A);
			Assert.Equal(1, Top().type_);
			Assert.Equal("パイロットを選んでください", Top().text_);
			Assert.Equal(0, plan.thState_);
		}

		[Fact]
		public void AToolAndALunchAreTakenAlong()
		{
			// Setting this flag and putting item 6 in state 1 is what the town's first visit does,
			// and it opens the plan's lunch slot.
			apdat_.On(0x20000L);
			apdat_.itemData_[6].ChangeState(1);
			OpenPlan();
			SubForm plan = Top();
			long stock = apdat_.itemData_[1].GetStock();
			Key(KEY.Up);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_INVENTORY_SELECT, Top().type_);
			Assert.Equal(1, Top().list1_[0]);
			Key(KEY.A);
			Assert.Same(plan, Top());
			// Taking a tool along takes it out of stock at once.
			Assert.Equal(1, plan.adventureInventory_[0][0]);
			Assert.Equal(stock - 1, apdat_.itemData_[1].GetStock());
			Key(KEY.Left);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_LUNCH_SELECT, Top().type_);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Same(apdat_.itemData_[6], plan.itemData_);
			Assert.DoesNotContain(Canvas.GetInstance().GetFrame(), d => d.Contains("#808080 a128"));
			// SOFT2 backs out of the plan and returns the tool to stock.
			Key(SOFT2);
			Assert.Equal(stock, apdat_.itemData_[1].GetStock());
		}

		[Fact]
		public void TheGroupMovesOverTheMapAndTheCasketGivesItsItem()
		{
			Field field = OpenField();
			FieldForm form = apdat_.frmField_;
			Assert.Same(field.myGroup_, form.myGroup_);
			Assert.Equal(0, form.x_);
			long stock = apdat_.itemData_[1].GetStock();
			// Down changes nothing here: y stays 0.
			Key(KEY.Down);
			Assert.Equal(0, form.y_);
			Key(KEY.Right);
			Key(KEY.Right);
			Assert.Equal(2, form.x_);
			Assert.Equal(2, field.GetTurn());
			// Two steps right take two turns and land on the casket: item 1 gains one, map event 0
			// turns to state 2 and the chip at row 1, column 3 becomes visible.
			Assert.Equal(stock + 1, apdat_.itemData_[1].GetStock());
			Assert.Equal(2, apdat_.mapEventData_[0].state_);
			Assert.Equal(1, field.stage_.visibleMapChips_[1][3]);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("草原の入口"));
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("2ﾀｰﾝ"));
			// What the casket gave shows at the foot of the field.
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("』を入手しました"));
		}

		[Fact]
		public void TheExitChipOpensTheTown()
		{
			OpenField();
			// Four Rights are pressed, but x ends at 3: reaching the exit opens the town and the
			// rest do not move the group.
			for (int i = 0; i < 4; i++)
			{
				Key(KEY.Right);
			}
			SubForm town = null;
			SubForm lunch = null;
			// The town and the new-lunch form can sit anywhere on the stack, so every form is
			// scanned rather than only the top.
			for (int i = 0; i < app_.GetFormManager().GetFormsNum(); i++)
			{
				SubForm f = app_.GetFormManager().GetForm(i) as SubForm;
				town = f != null && f.type_ == SubForm.TYPE_TOWN ? f : town;
				lunch = f != null && f.type_ == SubForm.TYPE_NEW_LUNCH ? f : lunch;
			}
			Assert.Equal(SubForm.TYPE_TOWN, town.type_);
			Assert.Same(apdat_.townData_[0], town.town_);
			Assert.Equal(3, apdat_.frmField_.x_);
			// The first visit's script puts the lunches on sale and opens the plan's lunch slot and the menu's 合成.
			Assert.Same(apdat_.itemData_[6], lunch.itemData_);
			Assert.Equal(1, apdat_.itemData_[6].state_);
			Assert.True(apdat_.Check(0x20000L));
			Assert.True(apdat_.Check(17592186044416L));
			Assert.Equal(12, (int)apdat_.save_.ints[AppDefine.IS_GUEST_CHARA]);
		}

		[Fact]
		public void StageCostsAndTheExploredShareFollowTheStage()
		{
			StageData stage = apdat_.stageData_[0];
			// The stamina cost is 4 plus the stage level, and a new game's stamina and maximum
			// both cover it.
			Assert.Equal(4 + stage.GetLevel(), stage.GetStaminaCost());
			Assert.True(stage.GetStaminaCost() <= (int)apdat_.save_.ints[25]);
			Assert.True(stage.GetStaminaCost() <= apdat_.GetStaminaMax());
			// Stamina maximum at argument 1 is 2 more than at argument 0.
			Assert.Equal(apdat_.GetStaminaMax(0) + 2, apdat_.GetStaminaMax(1));
			stage.UpdateMap();
			Assert.Equal(0, stage.CalcAchieveRatio());
			stage.visibleMapChips_[0][0] = 1;
			// The ratio counts 10000 for the whole map; one of eight chips seen gives 10000 / 8 =
			// 1250.
			Assert.Equal(10000 / 8, stage.CalcAchieveRatio());
		}
	}
}
