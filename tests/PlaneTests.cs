/*
 * Exercises the planes and parts of a new game, once GameTest has added the leader and shown the
 * base. Some tests drive the hangar forms by keys and read Top() and the canvas frame. Others call
 * the data methods of Airplane, Parts and apdat_ directly. Plane(i) picks from apdat_.airplanes_
 * and Stock(name) from apdat_.parts_. A null from Stock means no part of that name is left in
 * stock, which several tests use to check that a part was fitted or used up.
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
	/// <summary>The planes and parts on a new game: its two planes and the parts of its starting stock.</summary>
	public class PlaneTests : GameTest
	{
		public PlaneTests()
		{
			AddLeader();
			ShowTheBase();
		}

		private SubForm Open(int type, Airplane plane)
		{
			// Opens a form of the given type with the plane set in airplane_, before the form's
			// first frame runs.
			return Open(new SubForm(type) { airplane_ = plane });
		}

		private Airplane Plane(int index)
		{
			return (Airplane)apdat_.airplanes_.ElementAt(index);
		}

		private Parts Stock(string name)
		{
			// This is a linear search by display name; with duplicate names, the first part in
			// stock is returned.
			for (int i = 0; i < apdat_.parts_.Size(); i++)
			{
				if (((Parts)apdat_.parts_.ElementAt(i)).GetName() == name)
					return (Parts)apdat_.parts_.ElementAt(i);
			}
			return null;
		}

		[Fact]
		public void AnArmFitsWithinThePayloadOneTooHeavyIsRefusedAndTheFittedOneComesOff()
		{
			Airplane plane = Plane(0);
			Parts gun = Stock("7.7mm機銃");
			Open(19, plane);
			// A on the first arms slot opens the parts list (25), and A there fits the first arm
			// and returns to form 19.
			Key(KEY.A);
			Assert.Equal(25, Top().type_);
			Key(KEY.A);
			Assert.Equal(19, Top().type_);
			Assert.Same(gun, plane.parts_[1][0]);
			Assert.Null(Stock("7.7mm機銃"));
			// The arms weight is the gun's spec 0 times its use count, so 3 kg at 10 uses would
			// count as 30.
			Assert.Equal(gun.GetSpeck(0) * gun.GetUseMax(), plane.GetWeightArms());
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("7.7mm機銃"));
			// Its attack and its shot count side by side: no two digits on one spot.
			var digits = Canvas.GetInstance().GetFrame().FindAll(d => d.Contains(".png") && d.Contains(" num")).ConvertAll(d => d.Split(' ')[1]);
			Assert.Equal(digits.Count, new System.Collections.Generic.HashSet<string>(digits).Count);

			Key(KEY.Down);
			Key(KEY.A);
			Assert.Equal(25, Top().type_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("大型爆弾"));
			Key(KEY.A);
			// The large bomb is beyond the payload left, so it stays in stock and slot 1 of the
			// arms row stays empty.
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("積載量が足りません"));
			Assert.Null(plane.parts_[1][1]);
			Assert.NotNull(Stock("大型爆弾"));

			// The gun's slot: its [外す] row shows the payload without the gun and takes the gun off.
			Key(KEY.A);
			Key(SOFT2);
			Key(KEY.Up);
			Key(KEY.A);
			Key(KEY.Up);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("0kg/100kg"));
			Key(KEY.A);
			Assert.Null(plane.parts_[1][0]);
			Assert.Same(gun, Stock("7.7mm機銃"));
		}

		[Fact]
		public void APartRaisesThePlanesSpecsAndItsWeightCountsAgainstThePayload()
		{
			Airplane plane = Plane(0);
			int speed = plane.GetSpeck(AirplaneData.SPECK_SPEED);
			Parts engine = Stock("小型エンジン");
			// The small engine must be allowed before it is put straight into the first engine
			// slot.
			Assert.True(plane.CheckEquipPossible(engine));
			plane.parts_[0][0] = engine;
			// GetSpeck adds the part's spec 7 to speed, and the false argument gives the bare
			// plane's value without parts.
			Assert.Equal(speed + engine.GetSpeck(7), plane.GetSpeck(AirplaneData.SPECK_SPEED));
			Assert.Equal(speed, plane.GetSpeck(AirplaneData.SPECK_SPEED, false));
			Assert.Equal(engine.GetSpeck(0), plane.GetWeightParts());
			// With the small engine fitted, the large engine is refused.
			Assert.False(plane.CheckEquipPossible(Stock("大型エンジン")));
		}

		[Fact]
		public void RepairCostsTheLostDurabilityAndIsRefusedWithoutTheMoney()
		{
			Airplane plane = Plane(0);
			plane.durability_ -= 50;
			// Here the 50 lost points of durability cost 100.
			Assert.Equal(100, plane.GetRepairCost());
			Open(19, plane);
			// The 強化する button's box frames its text (four characters, 48 wide).
			System.Collections.Generic.List<string> frame = Canvas.GetInstance().GetFrame();
			int text = frame.FindIndex(d => d.Contains("\"強化する\""));
			// Searching back from the label finds the nearest 18-high box. Splitting on space,
			// comma and x gives the fields, where [1] is its x and [3] its width.
			string[] box = frame[frame.FindLastIndex(text, d => d.Contains("x18 "))].Trim().Split(' ', ',', 'x');
			// The label's x must lie between the box's x and its x plus width minus 48, so the
			// 48-wide text fits inside.
			Assert.InRange(float.Parse(frame[text].Trim().Split(' ', ',')[1]), float.Parse(box[1]), float.Parse(box[1]) + float.Parse(box[3]) - 48);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.Down);
			// Three Downs and a Left select the repair row.
			Key(KEY.Left);
			long money = (long)apdat_.save_.lngs[1];
			// 99 is one short of the 100 the repair costs, so it is refused and the durability is
			// left as it was.
			apdat_.save_.lngs[1] = 99L;
			Key(KEY.A);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("お金が足りません"));
			Assert.Equal(plane.GetDurabilityMax(true) - 50, plane.durability_);
			// A closes the refusal message; the money is then restored and A is pressed again.
			Key(KEY.A);
			apdat_.save_.lngs[1] = money;
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_REPAIR_FINISH, Top().type_);
			Assert.Equal(plane.GetDurabilityMax(true), plane.durability_);
			Assert.Equal(money - 100, (long)apdat_.save_.lngs[1]);
		}

		[Fact]
		public void APaintIsPaidAndAppliedAfterTheWork()
		{
			Airplane plane = Plane(0);
			long money = (long)apdat_.save_.lngs[1];
			SubForm color = Open(SubForm.TYPE_PAINT_COLOR, plane);
			Key(KEY.Down);
			// Down selects the second color; the first field of its row is the paint's id and the
			// second is its price.
			int paint = color.qlist1_[color.select_][0];
			Key(KEY.A);
			SubForm exec = Top();
			Assert.Equal(SubForm.TYPE_PAINT_EXEC, exec.type_);
			// The price is taken as soon as the work starts, before any frame of it has passed.
			Assert.Equal(money - color.qlist1_[1][1], (long)apdat_.save_.lngs[1]);
			Until(() => exec.mode_ == 2);
			// The color applied is the paint's entry in PAINTCOLOR for this plane's colorPattern_.
			Assert.Equal(AirplaneData.PAINTCOLOR[paint][plane.GetData().colorPattern_], plane.color_);
			Key(KEY.A);
			Assert.Same(apdat_.frmGame_, app_.GetFormManager().GetTopForm());
		}

		[Fact]
		public void ReinforceSlotsFollowTheSpecAndAnItemRaisesItsSpec()
		{
			Parts engine = Stock("小型エンジン");
			// The number of reinforce slots equals the part's spec 11.
			Assert.Equal(engine.GetSpeck(11), engine.reinforceSlot_.Length);
			Parts.ReinforceSlot slot = engine.reinforceSlot_[0];
			int before = engine.GetSpeck(slot.type_);
			slot.itemId_ = 1;
			slot.quality_ = 2;
			// Item 1 at quality 2 raises the slot's spec by 3.
			Assert.Equal(before + 3, engine.GetSpeck(slot.type_));
			// Each material slot is {item index, count}. Both at -1 means no material and no time;
			// any item means time is needed.
			Assert.Equal(0, apdat_.GetPartsReinforceTime(engine, new int[][] { new[] { -1, 0 }, new[] { -1, 0 } }));
			Assert.True(apdat_.GetPartsReinforceTime(engine, new int[][] { new[] { 1, 0 }, new[] { -1, 0 } }) > 0);
		}

		[Fact]
		public void MergingUsesTheMaterialPaysItsCostAndGivesExperienceAndALevelsRise()
		{
			Airplane target = Plane(1);
			Airplane material = Plane(0);
			// The material's level is set to 1 before its experience value is computed, so exp is
			// computed for a level-1 material.
			material.level_ = 1;
			long money = (long)apdat_.save_.lngs[1];
			int exp = apdat_.GetComposeExp(new DataPack(material));
			int own = target.GetSpeck(AirplaneData.SPECK_SPEED, false);
			int speed = target.GetSpeck(AirplaneData.SPECK_SPEED);
			Open(SubForm.TYPE_COMPOSE_MATERIAL, target);
			SubForm exec = Merge(KEY.Down);
			// The experience gained is exp times (value1_ + 1), so a great success doubles it, for
			// example 40 becomes 80.
			Assert.Equal(exp * (exec.value1_ + 1), exec.list1_[0]);
			// Starting from level 0 with 0 experience, GetLevelUpInfo gives the target's new
			// {level, exp}.
			Assert.Equal(Parts.GetLevelUpInfo(0, 0, exec.list1_[0]), new[] { target.level_, target.exp_ });
			// The material plane is used up, leaving one plane.
			Assert.Equal(1, apdat_.airplanes_.Size());
			Assert.Equal(money - target.GetComposeCost(new DataPack(material)), (long)apdat_.save_.lngs[1]);
			// The level shows each main spec's rise.
			Assert.True(target.level_ >= 1);
			// The rise is computed with integer division, so own speed 30 at level 2 rises by 60 /
			// 10 = 6.
			int rise = own * target.level_ / 10;
			Assert.Equal(speed + rise, target.GetSpeck(AirplaneData.SPECK_SPEED));
			Assert.Equal(rise, exec.qlist1_[AirplaneData.SPECK_SPEED][1]);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("+" + rise));
			Key(KEY.A);
			// The auto save's dialog closes on its next frame.
			TestApp.Frame(app_);
			Assert.Same(apdat_.frmGame_, app_.GetFormManager().GetTopForm());
		}

		/// <summary>The material list's second column, a row, and 合成実行 run to its end.</summary>
		private SubForm Merge(int key)
		{
			// Right moves to the material list's second column, where the given key picks the row.
			Key(KEY.Right);
			Key(key);
			Key(KEY.A);
			SubForm exec = Top();
			Assert.Equal(SubForm.TYPE_COMPOSE_EXECUTE, exec.type_);
			// Thirty frames run the merge to its result.
			Frames(30);
			return exec;
		}

		[Fact]
		public void TwoPartsMergedGiveTheFirstTheOthersExperience()
		{
			Parts engine = Stock("小型エンジン");
			Parts armour = Stock("軽装甲");
			Open(new SubForm(SubForm.TYPE_COMPOSE_MATERIAL) { parts_ = engine });
			// Every part of the stock is listed, an empty reinforce slot drawn as none.
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("大型爆弾"));
			SubForm exec = Merge(KEY.Up);
			// Each spec of the category is drawn once, each in its own place.
			int[] specks = engine.GetCategory().specks_;
			// A label line contains a spec name in quotes, and its second field is where it is
			// drawn.
			System.Collections.Generic.List<string> labels = Canvas.GetInstance().GetFrame().FindAll(d => Array.Exists(specks, s => d.Contains("\"" + PartsData.SPECKNAMES[s] + "\"")));
			Assert.Equal((specks.Length, specks.Length), (labels.Count, new System.Collections.Generic.HashSet<string>(labels.ConvertAll(d => d.Split(' ')[1])).Count));
			// A great success (value1_) doubles the experience.
			Assert.Equal(apdat_.GetComposeExp(new DataPack(armour)) * (exec.value1_ + 1), exec.list1_[0]);
			Assert.Equal(Parts.GetLevelUpInfo(0, 0, exec.list1_[0]), new[] { engine.level_, engine.exp_ });
			Assert.Null(Stock("軽装甲"));
		}

		[Fact]
		public void AnImprovementTakesTimeForEachSlotChanged()
		{
			Airplane plane = Plane(0);
			// The layout holds one entry per slot. A null entry means the slot is unchanged, so
			// two nulls need no time.
			java.util.Vector layout = new java.util.Vector();
			layout.AddElement(null);
			layout.AddElement(null);
			Assert.Equal(0, apdat_.GetAirplaneImproveTime(plane, layout));
			layout.SetElementAt(Stock("小型エンジン"), 0);
			long one = apdat_.GetAirplaneImproveTime(plane, layout);
			Assert.True(one > 0);
			layout.SetElementAt(Stock("軽装甲"), 1);
			// The time grows linearly, so two changed slots take exactly twice as long as one.
			Assert.Equal(2 * one, apdat_.GetAirplaneImproveTime(plane, layout));
		}

		[Fact]
		public void TheChosenAttributeGoesToThePart()
		{
			Parts gun = Stock("7.7mm機銃");
			// The choices are attributes 1 and 2, and Down picks the second.
			SubForm f = Open(new SubForm(SubForm.TYPE_CHOOSE_PARTS_ATTRIBUTE) { parts_ = gun, list1_ = new[] { 1, 2 } });
			Key(KEY.Down);
			Key(KEY.A);
			Assert.Equal(2, gun.GetAttribute());
			// result_ holds the chosen row's index, not the attribute.
			Assert.Equal(1, f.result_);
		}

		[Fact]
		public void AChosenSpecialEffectGoesToThePartIntoItsBookAndRaisesThePlanesSpec()
		{
			Airplane plane = Plane(0);
			Parts engine = Stock("小型エンジン");
			plane.parts_[0][0] = engine;
			int speed = plane.GetSpeck(AirplaneData.SPECK_SPEED);
			// 高速 (effect 0) +2 chosen for the fitted engine.
			Open(new SubForm(SubForm.TYPE_CHOOSE_PARTS_SE) { parts_ = engine, qlist1_ = new[] { new[] { 0, 2, 0, 0 } } });
			Key(KEY.A);
			Assert.Equal(1, engine.specialEffects_.Size());
			Assert.Equal(speed + 2, plane.GetSpeck(AirplaneData.SPECK_SPEED));
			// The book lists each special effect that has been obtained, and here that is only
			// effect 0.
			SubForm book = Open(SubForm.TYPE_SE_BOOK, null);
			Assert.Equal(new[] { 0 }, book.list1_);
		}

		[Fact]
		public void AnEmptyArmsSlotWithNoArmsInStockStaysAndASlotsItemOpensItsRemoval()
		{
			// Parts are removed from the end backwards, so each removal leaves the indices still
			// to be checked unchanged.
			for (int i = apdat_.parts_.Size() - 1; i >= 0; i--)
			{
				if (((Parts)apdat_.parts_.ElementAt(i)).IsArms())
					apdat_.parts_.RemoveElementAt(i);
			}
			SubForm info = Open(19, Plane(0));
			// With no arms in stock, A on the empty arms slot opens nothing and form 19 stays on
			// top.
			Key(KEY.A);
			Assert.Same(info, Top());
			// The info form is popped with -1 before the removal form is pushed.
			info.Pop(-1);

			// 改良ｱｲﾃﾑの取り外し shows the slot's item and what it holds.
			Parts engine = Stock("小型エンジン");
			// One item 2 is added to the stock and put into the engine's first slot, so the
			// removal has an owned count to show.
			apdat_.AddStockItem(2, 0, 1);
			engine.reinforceSlot_[0].itemId_ = 2;
			app_.GetFormManager().Push(new SubForm(39) { parts_ = engine });
			// Runs frames until form 39 is on top.
			Until(39);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("所有"));
		}

		[Fact]
		public void AReinforcedPartWithAFreeSlotChoosesItsSpecialEffect()
		{
			Parts engine = Stock("小型エンジン");
			game.room.HangarFloor heavy = new game.room.HangarFloor(2);
			// The heavy lab's task starts kind 0 on the engine, with one item 2 in the first
			// material slot and the second empty.
			heavy.laboTask_.Init(0, new DataPack(engine));
			apdat_.AddStockItem(2, 0, 1);
			heavy.laboTask_.materialSlot_ = new[] { new[] { apdat_.GetItemIndex(2, 0), 0 }, new[] { -1, 0 } };
			SubForm f = new SubForm(41);
			f.floor_ = heavy;
			app_.GetFormManager().Push(f);
			// Twenty-five frames let form 41 run before A confirms.
			Frames(25);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_CHOOSE_PARTS_SE, Top().type_);
			// The offered row is effect 0 at +1, and A gives it to the engine.
			Assert.Equal(new[] { 0, 1, 0, 0 }, Top().qlist1_[0]);
			Key(KEY.A);
			Assert.Equal(0, ((int[])engine.specialEffects_.ElementAt(0))[0]);
		}

		[Fact]
		public void TwoLostPlanesAreRecoveredOneAfterTheOtherFromTheListForTheirPriceWithTheJingle()
		{
			Airplane[] lost = { Plane(0), Plane(1) };
			long money = (long)apdat_.save_.lngs[1];
			foreach (Airplane plane in lost)
			{
				// Each plane is taken from the fleet, marked lost with state_ 1 and listed for
				// salvage. Its salvage cost is taken off the money the test expects at the end.
				apdat_.airplanes_.RemoveElement(plane);
				plane.state_ = 1;
				apdat_.salvageAirplanes_.AddElement(plane);
				money -= plane.GetSalvageCost();
			}
			SubForm list = Open(28, null);
			// Each pass recovers the first plane in the list, so n counts the planes still lost.
			for (int n = 2; n > 0; n--)
			{
				Key(KEY.A);
				Assert.Equal(SubForm.TYPE_LOST_COMMAND_MENU, Top().type_);
				Key(KEY.A);
				Until(SubForm.TYPE_LOST_PLANE);
				// The record of played sounds is cleared just before the salvage, so index 0 is
				// the first sound it makes.
				UnityEngine.AudioSource.played_.Clear();
				Key(KEY.A);
				Assert.Equal(SubForm.TYPE_SALVAGE, Top().type_);
				// The salvage opens with its jingle, then the base's music.
				System.Collections.Generic.List<string> played = UnityEngine.AudioSource.played_;
				Assert.Equal(("stop bgm_lobby.ogg", "play bgm_wh02.ogg"), (played[0], played[played.Count - 1]));
				// The salvage's sheet and talk close back to the list: its menus close with it.
				Until(28);
				Assert.Same(list, Top());
				Assert.Equal(n - 1, apdat_.salvageAirplanes_.Size());
			}
			// Both planes are back in the fleet, the money is reduced by both salvage costs, and
			// each state_ is 0 again.
			Assert.Equal((2, money, 0, 0), (apdat_.airplanes_.Size(), (long)apdat_.save_.lngs[1], lost[0].state_, lost[1].state_));
		}

		[Fact]
		public void TheListsLeftSoftKeyOpensTheSortMenuAndItsKeyOrdersThePlanes()
		{
			SubForm list = Open(28, null);
			Assert.Same(Plane(0), apdat_.airplanes_.ElementAt(list.list1_[0]));
			Key(SOFT1);
			Assert.Equal(SubForm.TYPE_PLANE_SORT_MENU, Top().type_);
			// Up is pressed until the row with command id 32 is selected, at most 50 times so a
			// missing row cannot loop forever.
			for (int n = 0; n < 50 && Top().menus_[Top().select_][0] != 32; n++)
			{
				Key(KEY.Up);
			}
			Key(KEY.A);
			Assert.Same(list, Top());
			Assert.Same(Plane(1), apdat_.airplanes_.ElementAt(list.list1_[0]));
		}

		[Fact]
		public void ExperienceCarriesOverLevels()
		{
			// The arguments are level, experience and gain, and the result is {level, exp}: 310
			// from zero reaches level 2 with 10 left over.
			Assert.Equal(new[] { 0, 50 }, Parts.GetLevelUpInfo(0, 0, 50));
			Assert.Equal(new[] { 2, 10 }, Parts.GetLevelUpInfo(0, 0, 310));
			Assert.Equal(new[] { 1, 0 }, Parts.GetLevelUpInfo(1, 150, 50));
		}

		[Fact]
		public void FittedPartsAndPaintSurviveASave()
		{
			Airplane plane = Plane(0);
			Parts gun = Stock("7.7mm機銃");
			// The gun leaves the stock before it is fitted, so after the load it must be on the
			// plane and not in stock.
			apdat_.parts_.RemoveElement(gun);
			gun.SetUseMax(3);
			gun.level_ = 2;
			plane.parts_[1][0] = gun;
			plane.SetColor(3);
			plane.durability_ = 10;
			apdat_.SaveGame();
			Assert.True(apdat_.LoadGame());
			Airplane loaded = Plane(0);
			// LoadGame rebuilds the fleet, so the plane read back is a new object with the same
			// values.
			Assert.NotSame(plane, loaded);
			Assert.Equal("7.7mm機銃", loaded.parts_[1][0].GetName());
			Assert.Equal(3, loaded.parts_[1][0].GetUseMax());
			Assert.Equal(2, loaded.parts_[1][0].level_);
			Assert.Equal(3, loaded.color_);
			Assert.Equal(10, loaded.durability_);
			Assert.Null(Stock("7.7mm機銃"));
		}
	}
}
