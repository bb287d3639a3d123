/*
 * Drives the lab dialogs through keys on a hangar built with one row of three floors: an ordinary
 * floor (1), the heavy lab (2) and the research lab (3). Each test starts work in a lab, then ages
 * the floor's LaboTask by moving its start back one full length, so that the base opens the finish
 * dialog on its next frames. Several tests save and load between steps. After a load they read the
 * plane, the parts and the floors again from apdat_ instead of using the references they held
 * before.
 */
using System;
using bririlin.unity.input.constant;
using bririlin.unity.ui;
using data;
using form;
using game;
using game.room;
using main;
using Xunit;

namespace Tests
{
	/// <summary>The labs on a new game with a heavy lab (2) and a research lab (3) put in the hangar.</summary>
	public class LabTests : GameTest
	{
		/// <summary>
		/// The floors placed by the constructor. Tests read their laboTask_ directly until a load;
		/// after a load they take floors_[0][1] instead.
		/// </summary>
		private readonly HangarFloor heavy_;
		private readonly HangarFloor research_;

		public LabTests()
		{
			AddLeader();
			heavy_ = new HangarFloor(2);
			research_ = new HangarFloor(3);
			// Replaces the whole floor grid, so the hangar has these three floors and no others,
			// with the heavy lab at [0][1].
			apdat_.hangar_.floors_ = new HangarFloor[][] { new HangarFloor[] { new HangarFloor(1), heavy_, research_ } };
			apdat_.AddMoney(10000);
			ShowTheBase();
		}

		/// <summary>The work's time passes; the base shows its finish.</summary>
		private void Pass(LaboTask task)
		{
			Assert.True(task.GetRemainingTime() > 0);
			// Moving the start back by the task's length leaves no remaining time, so the progress
			// reads 100. The assertion above requires the work to still be running, so a second
			// Pass on the same task fails.
			task.timeBegin_ -= task.timeLength_;
			Assert.Equal(100, task.GetProgressRatio());
			// Two frames let the base see the finished work and open its finish dialog.
			Frames(2);
		}

		[Fact]
		public void ATechnologyRisesALevelWhenItsResearchEnds()
		{
			TechnologyData tech = apdat_.technologyData_[0];
			apdat_.itemData_[2].AddStock(5);
			long stock = apdat_.itemData_[2].GetStock();
			Open(new SubForm(SubForm.TYPE_LVUP_TECHNOLOGY_LIST));
			Key(KEY.A);
			Until(SubForm.TYPE_LVUP_TECHNOLOGY_CONFIRM);
			Key(KEY.A);
			// Type 4 on the research floor is the running level-up; once it finishes, the floor
			// reads -1, idle.
			Assert.Equal(4, research_.laboTask_.type_);
			// The level-up takes levelups_[0][1] of item 2 when it starts, not when it ends.
			Assert.Equal(stock - tech.levelups_[0][1], apdat_.itemData_[2].GetStock());
			Frames(3);
			Pass(research_.laboTask_);
			Assert.Equal(SubForm.TYPE_TECHNOLOGY_LVUP, TopType());
			Assert.Equal(1, tech.level_);
			Assert.Equal(-1, research_.laboTask_.type_);
			Frames(LAB_FRAMES);
			Key(KEY.A);
			// Saved as it closes (ゲームセーブ中): the next start keeps the level and shows no second finish.
			Frames(3);
			Assert.True(apdat_.LoadGame());
			TestApp.Frame(app_);
			Assert.Equal(1, apdat_.technologyData_[0].level_);
			Assert.Same(apdat_.frmGame_, TopForm());
		}

		/// <summary>
		/// Frames for a finish dialog to play through before it takes the A key.
		/// </summary>
		private const int LAB_FRAMES = 25;

		/// <summary>Moves the menu's cursor to the row of menu id and opens it.</summary>
		private void Choose(int id)
		{
			SubForm menu = (SubForm)TopForm();
			// FindIndex gives -1 when no row has the id; the assertion stops the test there. The
			// loop below is capped at 50 presses so that a cursor that never reaches the row
			// cannot hang the test.
			int row = Array.FindIndex(menu.menus_, m => m[0] == id);
			Assert.True(row >= 0);
			for (int n = 0; n < 50 && menu.select_ != row; n++)
			{
				Key(KEY.Down);
			}
			Key(KEY.A);
		}

		[Fact]
		public void TheFacilitiesMenuReachesTheLabsOnceTheirFlagsAreOn()
		{
			apdat_.On(2199023260736L);
			Key(KEY.A);
			Until(2);
			Choose(16);
			Until(3);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("ｱｲﾃﾑの解析"));
			Choose(22);
			Assert.Equal(SubForm.TYPE_ANALYZE, TopType());
			// The analysis dialog is bound to the research floor that the constructor placed.
			Assert.Same(research_, ((SubForm)TopForm()).floor_);
		}

		[Fact]
		public void APlanesNewLayoutIsFittedWhenItsImprovementEnds()
		{
			Airplane plane = (Airplane)apdat_.airplanes_.ElementAt(0);
			Assert.Null(plane.parts_[0][0]);
			Open(new SubForm(34));
			Until(34);
			Key(KEY.A);
			Until(35);
			SubForm layout = (SubForm)TopForm();
			// The slot's part is chosen in パーツの装着; the stock keeps it until the work starts.
			Key(KEY.A);
			Until(24);
			Key(KEY.A);
			Until(35);
			// The chosen part is already in the plane's slot but still in the stock; starting the
			// work takes it out of the stock (checked further down).
			Parts part = plane.parts_[0][0];
			Assert.NotNull(part);
			Assert.True(apdat_.parts_.Contains(part));
			// The screen lists the part chosen and its cost, which the work charges.
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains(part.GetName()));
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains(part.GetImproveCost() + "円"));
			long money = (long)apdat_.save_.lngs[1];
			Key(KEY.Up);
			Key(KEY.A);
			Until(SubForm.TYPE_IMPROVE_CONFIRM);
			Key(KEY.A);
			Assert.Equal(36, TopType());
			Assert.Equal(money - part.GetImproveCost(), (long)apdat_.save_.lngs[1]);
			Key(KEY.A);
			Frames(3);
			Assert.Same(apdat_.frmGame_, TopForm());
			Assert.True(plane.IsWorking());
			Assert.Same(part, plane.parts_[0][0]);
			Assert.False(apdat_.parts_.Contains(part));

			// The work and the new layout survive a save and a new start.
			apdat_.SaveGame(false, true);
			Assert.True(apdat_.LoadGame());
			plane = (Airplane)apdat_.airplanes_.ElementAt(0);
			HangarFloor heavy = apdat_.hangar_.floors_[0][1];
			Assert.True(plane.IsWorking());
			Assert.Equal(part.modelId_, plane.parts_[0][0].modelId_);
			Pass(heavy.laboTask_);
			Assert.Equal(SubForm.TYPE_IMPROVE_FINISH, TopType());
			Frames(LAB_FRAMES);
			Key(KEY.A);
			Assert.Equal(part.modelId_, plane.parts_[0][0].modelId_);
			Assert.False(plane.IsWorking());
			Assert.Equal(-1, heavy.laboTask_.type_);
		}

		/// <summary>
		/// Returns the first stocked part for which IsReinforce is true, or null when there is
		/// none.
		/// </summary>
		private Parts Engine()
		{
			for (int i = 0; i < apdat_.parts_.Size(); i++)
			{
				Parts p = (Parts)apdat_.parts_.ElementAt(i);
				if (p.IsReinforce())
					return p;
			}
			return null;
		}

		/// <summary>
		/// Adds three of item 2, then goes through dialogs 37, 39 and 38 and back to 39 to pick it
		/// as the material. It stops once the queue is confirmed or refused.
		/// </summary>
		private void QueueScrap()
		{
			apdat_.AddStockItem(2, 0, 3);
			Open(new SubForm(37));
			Until(37);
			Key(KEY.A);
			Until(39);
			Key(KEY.A);
			Until(38);
			// The picker shows each material's count held (所有).
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("3個"));
			Key(KEY.A);
			Until(39);
			Key(KEY.Up);
			Key(KEY.A);
		}

		[Fact]
		public void APartsSlotTakesItsMaterialWhenTheReinforcementEnds()
		{
			Parts engine = Engine();
			// The stock after the three that QueueScrap adds. The reinforcement consumes one of
			// them.
			long scrap = apdat_.itemData_[2].GetStock() + 3;
			QueueScrap();
			Until(SubForm.TYPE_REINFORCE_CONFIRM);
			Key(KEY.A);
			Assert.Equal(36, TopType());
			Key(KEY.A);
			Frames(3);
			Assert.Same(apdat_.frmGame_, TopForm());
			// Type 0 on the heavy floor is the running reinforcement.
			Assert.Equal(0, heavy_.laboTask_.type_);
			Assert.Equal(scrap - 1, apdat_.itemData_[2].GetStock());

			// The part's index is kept so that the same part can be found after each load.
			int at = apdat_.parts_.IndexOf(engine);
			apdat_.SaveGame(false, true);
			Assert.True(apdat_.LoadGame());
			engine = (Parts)apdat_.parts_.ElementAt(at);
			HangarFloor heavy = apdat_.hangar_.floors_[0][1];
			Assert.Same(engine, heavy.laboTask_.target_.GetParts());
			Pass(heavy.laboTask_);
			Assert.Equal(41, TopType());
			Frames(LAB_FRAMES);
			Key(KEY.A);
			Assert.Equal(2, engine.reinforceSlot_[0].itemId_);
			Assert.Equal(-1, heavy.laboTask_.type_);
			// パーツ特性の選択 follows; each is saved as it closes: the next start keeps both and shows neither again.
			Assert.Equal(SubForm.TYPE_CHOOSE_PARTS_SE, TopType());
			Key(KEY.A);
			int effects = engine.specialEffects_.Size();
			Frames(3);
			Assert.True(apdat_.LoadGame());
			TestApp.Frame(app_);
			engine = (Parts)apdat_.parts_.ElementAt(at);
			Assert.Equal((2, effects), (engine.reinforceSlot_[0].itemId_, engine.specialEffects_.Size()));
			Assert.Same(apdat_.frmGame_, TopForm());
		}

		[Fact]
		public void AReinforcementWithoutTheMoneyIsRefused()
		{
			Parts engine = Engine();
			// With no money the queue is refused: no task starts and the slot stays empty (-1).
			apdat_.save_.lngs[1] = 0L;
			QueueScrap();
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("お金が足りません"));
			Assert.Equal(-1, heavy_.laboTask_.type_);
			Assert.Equal(-1, engine.reinforceSlot_[0].itemId_);
		}
	}
}
