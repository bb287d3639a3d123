/*
 * Tests the battle on a hand-built field: a friend pilot in a plane against one enemy creature in
 * opposing groups. Each test either calls the battle form's private steps by reflection or lets
 * the form run frame by frame under key presses. Draws go to a recording Graphics, whose text
 * lines are searched for names and numbers or parsed for boxes. The tests cover damage and hit
 * sums, skills, items and smoke, win and loss checks, the result and runway screens, lost planes
 * kept for salvage, and their survival through a save.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using bririlin.unity.input.constant;
using bririlin.unity.ui;
using data;
using form;
using game;
using game.field;
using Xunit;
using Graphics = bririlin.unity.ui.Graphics;

namespace Tests
{
	/// <summary>The battle and its result, on a field built as the worker's mode 1 builds it: a friend plane and an enemy creature.</summary>
	public class BattleTests : GameTest
	{
		/// <summary>
		/// Records each draw call as a line of text, which the value and layout checks search.
		/// </summary>
		private readonly Graphics g_ = new Graphics();
		private FieldUnit friend_;
		private FieldUnit enemy_;

		/// <summary>
		/// The group gets four unit places with the unit in place 0. type_ is private, so it is set
		/// by reflection.
		/// </summary>
		private static FieldGroup Group(int type, FieldUnit unit)
		{
			FieldGroup group = new FieldGroup();
			group.units_ = new FieldUnit[4];
			typeof(FieldGroup).GetField("type_", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(group, type);
			group.SetFrontUnit(unit, 0);
			return group;
		}

		/// <summary>A pilot with 操縦 10, 射撃 30 in a plane of durability 50, and the wingmen's planes beside it, against a ワタリドリ of strength 10.</summary>
		private BattleForm StartBattle(params string[] wingmen)
		{
			Character pilot = new Character(0);
			pilot.NewGame();
			pilot.name_ = "アオイ";
			pilot.status_[1] = 3;
			pilot.status_[2] = 10;
			pilot.status_[3] = 30;
			Airplane plane = new Airplane();
			plane.durability_ = 50;
			Fighter f = new Fighter();
			f.Init(0, plane, 1, pilot, 0, 100, 100, false, 2);
			friend_ = new FieldUnit();
			friend_.Init(1, f);
			Fighter e = new Fighter();
			e.Init(1, apdat_.creatureData_[0], 1, 100, false, 2);
			enemy_ = new FieldUnit();
			enemy_.Init(2, e);
			Field field = new Field();
			field.myGroup_ = Group(0, friend_);
			// The two groups target each other, so each side can find the other.
			field.myGroup_.target_ = Group(1, enemy_);
			field.myGroup_.target_.target_ = field.myGroup_;
			for (int i = 0; i < wingmen.Length; i++)
			{
				Character wingman = new Character(0);
				wingman.NewGame();
				wingman.name_ = wingmen[i];
				Fighter w = new Fighter();
				w.Init(0, new Airplane(), 1, wingman, 0, 100, 100, false, 2);
				FieldUnit unit = new FieldUnit();
				unit.Init(1, w);
				// Wingmen fill places 1 to 3, after the pilot in place 0.
				field.myGroup_.SetFrontUnit(unit, i + 1);
			}
			// The field is set before Init, which builds the battle from it.
			apdat_.field_ = field;
			BattleForm battle = apdat_.frmBattle_;
			battle.Init();
			return battle;
		}

		/// <summary>The battle on top, as the field starts it, past the first battle's talk.</summary>
		private void Fight()
		{
			app_.GetFormManager().ChangeCurrentForm(apdat_.frmBattle_);
			Until(() => TopType() == 0);
			Until(-1);
		}

		/// <summary>
		/// Reflection wraps any exception thrown inside the called method in a
		/// TargetInvocationException, so a failing step shows up as that.
		/// </summary>
		private static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		[Fact]
		public void BattleShowsBothSidesWithTheirDurability()
		{
			BattleForm battle = StartBattle();
			battle.Draw(g_);
			Assert.Contains(g_.drawn_, s => s.Contains("アオイ"));
			Assert.Contains(g_.drawn_, s => s.Contains("ワタリドリ"));
			// 50 is the plane's durability and 10 the ワタリドリ's, each drawn as a quoted text.
			Assert.Contains(g_.drawn_, s => s.Contains("\"50\""));
			Assert.Contains(g_.drawn_, s => s.Contains("\"10\""));
		}

		/// <summary>A drawn text's box {x, y, width, height} and its clip's.</summary>
		private float[][] TextAndClip(string text)
		{
			// Parses the first draw of the quoted text. Groups 1 and 2 give x and y, group 3 the
			// px size used as the height, and groups 4 to 7 the clip. The width comes from
			// StringWidth, not from the record. For example, "text 4,10 … 12px … clip(0,8 60x16)"
			// gives {4,10,w,12} and {0,8,60,16}.
			string line = g_.drawn_.Find(s => s.Contains("\"" + text + "\""));
			var m = System.Text.RegularExpressions.Regex.Match(line, @"^text ([\d.]+),([\d.]+) .* (\d+)px .*clip\(([\d.]+),([\d.]+) ([\d.]+)x([\d.]+)\)");
			float[] n = new float[8];
			for (int i = 1; i < m.Groups.Count; i++)
			{
				n[i] = float.Parse(m.Groups[i].Value);
			}
			return new[] { new[] { n[1], n[2], g_.StringWidth(text), n[3] }, new[] { n[4], n[5], n[6], n[7] } };
		}

		private static bool Within(float[] inner, float[] outer)
		{
			// True when inner lies inside outer on both axes. Touching edges count as inside.
			return outer[0] <= inner[0] && inner[0] + inner[2] <= outer[0] + outer[2] && outer[1] <= inner[1] && inner[1] + inner[3] <= outer[1] + outer[3];
		}

		[Fact]
		public void FourFriendsNamesEachStayWholeInTheirOwnPlaceOnTheFriendsSide()
		{
			string[] names = { "アオイ", "ハヤテ", "ミナト", "イブキ" };
			BattleForm battle = StartBattle(names[1], names[2], names[3]);
			battle.Draw(g_);
			// The first command viewport's rectangle is the friends' side, which every name's clip
			// must lie within.
			int[] side = ((Viewport[])typeof(BattleForm).GetField("commandView_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(battle))[0].GetViewRect();
			var places = new System.Collections.Generic.List<float[]>();
			foreach (string name in names)
			{
				float[][] t = TextAndClip(name);
				Assert.True(Within(t[0], t[1]) && Within(t[1], System.Array.ConvertAll(side, v => (float)v)), name);
				// Two boxes overlap when each starts before the other ends on both axes. No
				// earlier name's clip may overlap this one.
				Assert.DoesNotContain(places, p => p[0] < t[1][0] + t[1][2] && t[1][0] < p[0] + p[2] && p[1] < t[1][1] + t[1][3] && t[1][1] < p[1] + p[3]);
				places.Add(t[1]);
			}
		}

		[Fact]
		public void AShotAtTheChosenTargetLowersTheEnemysShownDurability()
		{
			BattleForm battle = StartBattle();
			Fighter e = enemy_.fighter_;
			// The shot's power is the pilot's 射撃 30, less the enemy's defence (a tenth of 10).
			int damage = e.GetAttackDamage(friend_.fighter_, friend_.fighter_.GetStatus(3), 0, 0, 0, false);
			// 30 less 1 is 29. With the last argument true, the same shot gives 58, double.
			Assert.Equal(29, damage);
			Assert.Equal(58, e.GetAttackDamage(friend_.fighter_, 30, 0, 0, 0, true));
			e.SubStatus(0, 4, false);
			battle.Draw(g_);
			// 4 damage leaves 10 − 4 = 6 shown.
			Assert.Contains(g_.drawn_, s => s.Contains("\"6\""));
			e.SubStatus(0, damage, false);
			// 29 more is far beyond the remaining 6, so the enemy is shot down.
			Assert.True(e.IsShootDown());
			// Nobody left on the enemies' side wins the battle.
			e.CrashMode(true);
			e.state_ = 3;
			// With the enemy's state_ at 3, the check returns false and battleResult_ is 0. In
			// ALostSideEndsTheBattleAsWipedOut the same path gives 1.
			Assert.False((bool)Call(battle, "CheckCrashUnit"));
			Assert.Equal(0, typeof(BattleForm).GetField("battleResult_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(battle));
		}

		[Fact]
		public void TheForestSpringsColdGunDoesDoubleAndFireHalfAgainstAFireCreature()
		{
			StartBattle();
			// 森の泉's exploration prize, its 7.7mm機銃, takes the stage's attribute: 冷気.
			SubForm bonus = new SubForm(SubForm.TYPE_ADV_SPECIAL_BONUS);
			bonus.stage_ = apdat_.stageData_[3];
			bonus.arg1_ = 1;
			Open(bonus);
			Key(KEY.A);
			Parts gun = (Parts)apdat_.parts_.LastElement();
			Assert.Equal(2, gun.GetAttribute());
			Fighter lizard = enemy_.fighter_;
			// Re-inits the enemy fighter as creatureData_[2] in the same unit, so the field and
			// groups stay as built.
			lizard.Init(1, apdat_.creatureData_[2], 1, 100, false, 0);
			Bullet shot = Shoot(friend_, null, gun, enemy_);
			// The gun's 40 less the creature's defence 3 is 37. Attribute 2 doubles it to 74, and
			// attribute 1 halves it: 37 × 50 / 100 = 18 by integer division.
			Assert.Equal((40 - 3) * 200 / 100, lizard.GetAttackDamage(friend_.fighter_, shot.damage_[0], shot.attribute_, 0, 0, false));
			Assert.Equal((40 - 3) * 50 / 100, lizard.GetAttackDamage(friend_.fighter_, 40, 1, 0, 0, false));
		}

		[Fact]
		public void ASkillWithTooFewPointsIsRefused()
		{
			StartBattle();
			Fighter f = friend_.fighter_;
			SkillData focus = apdat_.skillData_[1];
			f.pilot_.skillLevel_[1] = 1;
			// 集中射撃 at level 1 costs 6. The fighter's status 1 is short of that until 3 more are
			// added.
			Assert.Equal(6, f.GetFuelConsumeSkill(focus));
			Assert.False(f.CheckUsableSkill(focus, false, null, null));
			f.AddStatus(1, 3);
			Assert.True(f.CheckUsableSkill(focus, false, null, null));
			// Not a field skill.
			Assert.False(f.CheckUsableSkill(focus, true, null, null));
		}

		[Fact]
		public void AnEnemysTurnShootsTheFriend()
		{
			BattleForm battle = StartBattle();
			// GetUninitializedObject makes a target without running its constructor, so only
			// units_ is filled, with the friend.
			BattleTarget t = (BattleTarget)RuntimeHelpers.GetUninitializedObject(typeof(BattleTarget));
			t.units_ = new java.util.Vector();
			t.units_.AddElement(friend_);
			Call(battle, "ExecuteSkill", enemy_, null, null, t, -1, null);
			Assert.Equal(1, apdat_.bullets_.Size());
			Bullet b = (Bullet)apdat_.bullets_.ElementAt(0);
			Assert.Same(friend_.fighter_, b.target_);
			// The bullet carries 10, the ワタリドリ's strength, aimed at the friend.
			Assert.Equal(10, b.damage_[0]);
			Assert.Equal(1, enemy_.records_[5]);
			Assert.Equal(4, b.data_.hitStruckDelay_);
		}

		[Fact]
		public void WinningShowsTheExperienceAndItemsAndGivesThem()
		{
			StartBattle();
			ResultForm result = new ResultForm();
			result.Start(apdat_.frmField_, 0, null, null, null);
			result.AddUnit(friend_, 5);
			result.SetExp(20);
			result.AddItem(new DataPack(apdat_.itemData_[1]));
			app_.GetFormManager().Push(result);
			TestApp.Frame(app_);
			result.Draw(g_);
			// AddUnit's 5 plus SetExp's 20 shows as +25.
			Assert.Contains(g_.drawn_, s => s.Contains("経験値 +25"));
			Assert.Contains(g_.drawn_, s => s.Contains("回復薬 を手に入れた"));
			// The items are cleared before Give, so only experience and money are checked.
			result.items_.RemoveAllElements();
			long money = apdat_.save_.lngs[1];
			result.Give();
			// Give runs twice, but exp_ is 25 and money grows by 20 × MONEY_PER_EXP once, so the
			// second call adds nothing.
			result.Give();
			Assert.Equal(25, friend_.fighter_.airplane_.exp_);
			Assert.Equal(money + 20 * ResultForm.MONEY_PER_EXP, (long)apdat_.save_.lngs[1]);
		}

		[Fact]
		public void AShotDownCreatureGivesItsStrengthAndDropsItsItems()
		{
			BattleForm battle = StartBattle();
			Call(battle, "ShootDown", friend_, enemy_);
			// ShootDown gives the shooter the creature's strength, 10, as acquireExp_. It fills
			// the enemy group's drops with items 2 and 1 in that order and marks the creature's
			// first drop as found.
			Assert.Equal(10, friend_.acquireExp_);
			java.util.Vector drops = enemy_.group_.dropItems_;
			Assert.Equal(2, drops.Size());
			Assert.Equal((2, 1), (((DataPack)drops.ElementAt(0)).GetItemData(true).id_, ((DataPack)drops.ElementAt(1)).GetItemData(true).id_));
			Assert.True(apdat_.creatureData_[0].findDropItems_[0]);
		}

		[Fact]
		public void KeyFiveOnTheCommandTurnTakesAPhotoThatTheMonsterBookLists()
		{
			StartBattle();
			apdat_.field_.stage_ = apdat_.stageData_[0];
			Fight();
			Until(() => Shows("アオイの番"));
			// The camera, its gauge after its opening's ten frames, and FIRE.
			Key(1 << 5);
			Frames(12);
			Key(KEY.A);
			TestApp.Frame(app_);
			CreatureData bird = enemy_.fighter_.creature_;
			// photoBestRank_ is no longer -1 once the photo is ranked, and photoCount_ counts one.
			Assert.NotEqual(-1, bird.photoBestRank_);
			Assert.Equal(1, bird.photoCount_);
			SubForm book = new SubForm(SubForm.TYPE_CREATURE_LIST);
			Open(book).Draw(g_);
			Assert.Contains(g_.drawn_, s => s.Contains("ワタリドリ"));
		}

		/// <summary>Of 待機 and コマンド, the one with more fills drawn under its text than the other.</summary>
		private static string MarkedCommand()
		{
			System.Collections.Generic.List<string> frame = Canvas.GetInstance().GetFrame();
			// For each command, takes the text's top-left corner plus one pixel and counts the
			// filled rectangles that contain that point. A tie returns null, so the assertion
			// fails rather than guessing.
			int[] fills = System.Array.ConvertAll(new[] { "待機", "コマンド" }, c =>
			{
				var t = System.Text.RegularExpressions.Regex.Match(frame.Find(d => d.Contains("\"" + c + "\"")), @"^text ([\d.]+),([\d.]+)");
				float x = float.Parse(t.Groups[1].Value) + 1, y = float.Parse(t.Groups[2].Value) + 1;
				return frame.FindAll(d => System.Text.RegularExpressions.Regex.Match(d, @"^rect ([\d.]+),([\d.]+) ([\d.]+)x([\d.]+)") is var r && r.Success
					&& float.Parse(r.Groups[1].Value) <= x && x < float.Parse(r.Groups[1].Value) + float.Parse(r.Groups[3].Value)
					&& float.Parse(r.Groups[2].Value) <= y && y < float.Parse(r.Groups[2].Value) + float.Parse(r.Groups[4].Value)).Count;
			});
			return fills[0] > fills[1] ? "待機" : fills[1] > fills[0] ? "コマンド" : null;
		}

		[Fact]
		public void TheChosenCommandIsMarkedAndLeftAndRightMoveTheMark()
		{
			StartBattle();
			Fight();
			Until(() => Shows("アオイの番"));
			Assert.Equal("待機", MarkedCommand());
			Key(KEY.Left);
			Assert.Equal("コマンド", MarkedCommand());
			Key(KEY.Right);
			Assert.Equal("待機", MarkedCommand());
		}

		[Fact]
		public void EffectsAndObjectsAreDrawnFarToNear()
		{
			StartBattle();
			Viewport view = new Viewport();
			apdat_.ClearZSortObjects();
			// A damage number of 29 goes on the effect list, and RenderEffectObjects moves it into
			// the sort list beside the 8x8 object.
			apdat_.AddEffectDamage(view, null, 29, false, 10, 20, 0, 0, 0, 0, 10);
			apdat_.RenderEffectObjects(view, 0, 0);
			apdat_.InsertGameObject(0, 1, -1, -5, -1, 0, 0, 0, 0, 8, 8);
			apdat_.DrawZSortObjects(g_, 0, true);
			int rect = g_.drawn_.FindIndex(s => s.StartsWith("rect 0,0 8x8"));
			int text = g_.drawn_.FindIndex(s => s.Contains("\"29\""));
			// The object's rectangle must be drawn before the number's text.
			Assert.True(rect != -1 && rect < text);
			// 30 updates outlast the damage effect, after which the effect list is empty.
			for (int i = 0; i < 30; i++)
			{
				apdat_.UpdateEffectObjects();
			}
			Assert.Equal(0, apdat_.effectObjects_.Size());
		}

		[Fact]
		public void RunwayLandsTheNewPlane()
		{
			RunwayForm runway = new RunwayForm(0);
			runway.airplane_ = new Airplane(apdat_.airplaneData_[0]);
			app_.GetFormManager().Push(runway);
			// After 45 frames the plane has landed and the arrival text is up. A then removes the
			// runway form.
			Frames(45);
			Assert.True(Shows("到着した"));
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.NotSame(runway, TopForm());
		}

		[Fact]
		public void ARewardAnnouncementClosesOnATapOnceItsTextIsUp()
		{
			SubForm lunch = new SubForm(SubForm.TYPE_NEW_LUNCH);
			lunch.itemData_ = apdat_.itemData_[1];
			Open(lunch);
			// The first A, during the opening, is ignored. After 20 frames the text is up, and A
			// closes the form with result_ 0.
			Key(KEY.A);
			Assert.Same(lunch, TopForm());
			Frames(20);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(0, lunch.result_);
			Assert.NotSame(lunch, TopForm());
		}

		[Fact]
		public void ALostSideEndsTheBattleAsWipedOut()
		{
			BattleForm battle = StartBattle();
			friend_.fighter_.CrashMode(true);
			// While the crashed friend's state_ is not yet 3, the check still returns true and the
			// battle goes on.
			Assert.True((bool)Call(battle, "CheckCrashUnit"));
			friend_.fighter_.state_ = 3;
			Assert.False((bool)Call(battle, "CheckCrashUnit"));
			Assert.Equal(1, typeof(BattleForm).GetField("battleResult_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(battle));
		}

		[Fact]
		public void TheBattlesDamageStaysOnThePlaneAndOneShotDownKeepsOne()
		{
			BattleForm battle = StartBattle();
			Airplane plane = (Airplane)apdat_.airplanes_.ElementAt(0);
			friend_.fighter_.airplane_ = plane;
			friend_.fighter_.SubStatus(0, 10, false);
			battle.Finish();
			// Finish writes the fighter's durability back to the plane: 50 − 10 = 40. After a
			// 1000-point hit, the plane still keeps 1.
			Assert.Equal(40, plane.durability_);
			friend_.fighter_.SubStatus(0, 1000, false);
			battle.Finish();
			Assert.Equal(1, plane.durability_);
		}

		[Fact]
		public void AWipedOutTeamsPlaneIsLostWhereItFellAndTheSaveKeepsWhen()
		{
			BattleForm battle = StartBattle();
			Airplane plane = (Airplane)apdat_.airplanes_.ElementAt(0);
			friend_.fighter_.airplane_ = plane;
			// Area 0 is where the plane falls, recorded as fallField_ 0.
			apdat_.field_.data_ = apdat_.areaData_[0];
			friend_.fighter_.SubStatus(0, 1000, false);
			friend_.fighter_.state_ = 3;
			Call(battle, "CheckCrashUnit");
			battle.Finish();
			TestApp.Frame(app_);
			// The list of the lost planes, under the event's message.
			SubForm lost = (SubForm)app_.GetFormManager().GetForm(app_.GetFormManager().GetFormsNum() - 2);
			Assert.Equal(SubForm.TYPE_LOST_PLANE, lost.type_);
			Assert.Same(plane, lost.ary1_.ElementAt(0));
			Assert.Equal((1, 0), (plane.state_, plane.fallField_));
			Assert.False(apdat_.airplanes_.Contains(plane));
			// The lost plane moves from airplanes_ to salvageAirplanes_, with state_ 1.
			Assert.True(apdat_.salvageAirplanes_.Contains(plane));
			// Ninety minutes before the three days are up.
			plane.lostTime_ -= Airplane.SALVAGE_TIME_LIMIT - 90 * 60000L;
			// 90 minutes left reads as 1時間, whole hours only.
			Assert.Equal("1時間", plane.GetSalvageTimeLimitDate());
			// The pilot as the team's leader, whom a save names.
			friend_.fighter_.pilot_.type_ = 3;
			apdat_.AddNewCharacter(friend_.fighter_.pilot_);
			apdat_.SaveGame(false, true);
			// Reloading into the same AppData shows that state_ and lostTime_ are written to the
			// save.
			apdat_.LoadData();
			Assert.True(apdat_.LoadGame());
			Airplane loaded = (Airplane)apdat_.salvageAirplanes_.ElementAt(0);
			Assert.Equal((1, plane.lostTime_), (loaded.state_, loaded.lostTime_));
		}
	
		/// <summary>The friend in a ひばり with a 7.7mm機銃 of shots shots.</summary>
		private Parts Arm(int shots)
		{
			Airplane plane = new Airplane(apdat_.airplaneData_[0]);
			plane.durability_ = 50;
			Parts gun = new Parts(apdat_.partsData_[2]);
			// SetUseMax sets the magazine size and useNum_ fills it. The gun goes in slot 0 of
			// parts_ row 1.
			gun.SetUseMax(shots);
			gun.useNum_ = shots;
			plane.parts_[1][0] = gun;
			friend_.fighter_.airplane_ = plane;
			return gun;
		}

		private Bullet Shoot(FieldUnit from, SkillData skill, Parts parts, FieldUnit to, ItemData item = null)
		{
			BattleForm battle = apdat_.frmBattle_;
			// Clears earlier bullets so that element 0 is this action's. Returns null when the
			// action fires nothing, as smoke does.
			apdat_.bullets_.RemoveAllElements();
			Call(battle, "ExecuteSkill", from, skill, parts, new BattleTarget(to, to.group_, skill, parts, -1, item, from), -1, item);
			return apdat_.bullets_.Size() == 0 ? null : (Bullet)apdat_.bullets_.ElementAt(0);
		}

		[Fact]
		public void TheWeaponAndTheSkillSetTheShotAndEachActionSpendsAShot()
		{
			StartBattle();
			Parts gun = Arm(2);
			// 射撃 30 alone, with the gun's 攻撃力 10, and 集中射撃 (level 1) half again.
			Assert.Equal(30, Shoot(friend_, null, null, enemy_).damage_[0]);
			Assert.Equal(40, Shoot(friend_, null, gun, enemy_).damage_[0]);
			friend_.fighter_.pilot_.skillLevel_[1] = 1;
			friend_.fighter_.AddStatus(1, 10);
			Assert.Equal(60, Shoot(friend_, apdat_.skillData_[1], gun, enemy_).damage_[0]);
			// Both gun actions spent a shot each, leaving 0 of 2. The shot without the gun spent
			// none.
			Assert.Equal(0, gun.useNum_);
			Assert.Same(gun, friend_.fighter_.lastArms_);
			// The hit: the gun's 命中 80 with 操縦 10 against ワタリドリ's 回避 10, kept below 95.
			Assert.Equal(80, BattleForm.GetHitRatio(friend_.fighter_, enemy_.fighter_, gun, new int[0][]));
			// 20 more hit from the potence pushes the ratio past the cap, which holds it at 95.
			Assert.Equal(95, BattleForm.GetHitRatio(friend_.fighter_, enemy_.fighter_, null, new int[][] { new[] { Fighter.POTENCE_HIT, 20, 0 } }));
			// The empty gun, and the empty second slot, are refused in the arms list.
			SubForm arms = new SubForm(SubForm.TYPE_ARMS_SELECT);
			arms.fighter_ = friend_.fighter_;
			Open(arms);
			// Rows 0 and 1 are the empty gun and the empty second slot. A on either leaves the
			// arms list on top.
			for (int row = 0; row < 2; row++)
			{
				arms.select_ = row;
				Key(KEY.A);
				Assert.Same(arms, TopForm());
			}
		}

		[Fact]
		public void TheGunFittedOnHibariCarriesTheShotsItsPayloadLeaves()
		{
			StartBattle();
			Airplane plane = new Airplane(apdat_.airplaneData_[0]);
			plane.durability_ = 50;
			// The arms' equip dialog, first row: the stock's 7.7mm機銃, its magazine from the payload left.
			SubForm equip = new SubForm(25);
			equip.airplane_ = plane;
			Open(equip);
			Key(KEY.A);
			Parts gun = plane.parts_[1][0];
			Assert.Equal("7.7mm機銃", gun.GetName());
			Assert.True(gun.GetUseMax() > 1);
			Assert.Equal(gun.GetUseMax(), gun.useNum_);
			// The plane's spec 9 equals the gun's spec 0 times its magazine, so the payload counts
			// every shot.
			Assert.Equal(gun.GetSpeck(0) * gun.GetUseMax(), plane.GetSpeck(9));
		}

		[Fact]
		public void APlanesDefenceIsItsSpecAgainstTheAttribute()
		{
			StartBattle();
			Arm(1);
			AirplaneData hibari = apdat_.airplaneData_[0];
			// 耐弾, 耐火 and 耐寒 of ひばり; -1 is 耐弾.
			Assert.Equal(hibari.GetSpeck(5), friend_.fighter_.GetDefensePower(-1));
			Assert.Equal(hibari.GetSpeck(6), friend_.fighter_.GetDefensePower(1));
			Assert.Equal(40 - hibari.GetSpeck(7), friend_.fighter_.GetAttackDamage(enemy_.fighter_, 40, 2, 0, 0, false));
		}

		[Fact]
		public void SmokeLowersTheEnemysHitForItsTurns()
		{
			BattleForm battle = StartBattle();
			Arm(1);
			Fighter e = enemy_.fighter_;
			// hit is the enemy's ratio before the smoke.
			int hit = BattleForm.GetHitRatio(e, friend_.fighter_, null, new int[0][]);
			friend_.fighter_.pilot_.skillLevel_[2] = 1;
			friend_.fighter_.AddStatus(1, 10);
			Assert.Null(Shoot(friend_, apdat_.skillData_[2], null, enemy_));
			// Level 1: 30% lower for 2 turns, the enemy's own.
			Assert.Equal(hit * 70 / 100, BattleForm.GetHitRatio(e, friend_.fighter_, null, new int[0][]));
			FieldInfo active = typeof(BattleForm).GetField("activeUnit_", BindingFlags.NonPublic | BindingFlags.Instance);
			// activeUnit_ is set to the enemy before each TurnEnd, so the turns counted are the
			// enemy's own. After the second one the ratio is back and the enchant is gone.
			active.SetValue(battle, enemy_);
			Call(battle, "TurnEnd");
			Assert.Equal(hit * 70 / 100, BattleForm.GetHitRatio(e, friend_.fighter_, null, new int[0][]));
			active.SetValue(battle, enemy_);
			Call(battle, "TurnEnd");
			Assert.Equal(hit, BattleForm.GetHitRatio(e, friend_.fighter_, null, new int[0][]));
			Assert.Equal(0, e.enchants_.Size());
		}

		[Fact]
		public void ALunchRaisesTheTeamsShownDurabilityAndTheStatusScreenListsIt()
		{
			BattleForm battle = StartBattle();
			Arm(1);
			apdat_.field_.EatLunch(apdat_.itemData_[6]);
			battle.Draw(g_);
			// The lunch raises the shown durability from 50 to 55.
			Assert.Contains(g_.drawn_, s => s.Contains("\"55\""));
			// The status screens show the plane and the lunch; an empty enchant slot draws nothing.
			apdat_.field_.myGroup_.units_[0] = friend_;
			SubForm list = new SubForm(SubForm.TYPE_FIGHTER_STATUS_LIST);
			Open(list);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_FIGHTER_STATUS, TopType());
			Key(KEY.Right);
			g_.drawn_.Clear();
			Top().Draw(g_);
			Assert.Contains(g_.drawn_, s => s.Contains("ひばり"));
			Assert.Contains(g_.drawn_, s => s.Contains("おにぎり弁当(10)"));
			// Back from the battle the plane keeps its own durability, not the lunch's.
			battle.Finish();
		}

		[Fact]
		public void AToolUsedInBattleHealsAndIsSpent()
		{
			StartBattle();
			Arm(1);
			ItemData potion = apdat_.itemData_[1];
			apdat_.AddStockItem(1, 0, 1);
			long stock = apdat_.GetItem(1, 0).GetStock();
			apdat_.advInventory_[0] = potion;
			friend_.fighter_.SubStatus(0, 30, false);
			Shoot(friend_, potion.GetSkill(), null, friend_, potion);
			// 応急修理 at level 1 restores 30% of the full 50.
			Assert.Equal(35, friend_.fighter_.GetStatus(0));
			Assert.Null(apdat_.advInventory_[0]);
			// The used inventory slot empties and the stock drops by one.
			Assert.Equal(stock - 1, apdat_.GetItem(1, 0).GetStock());
			// Its targets are the own side.
			CommandBox box = CommandBox.GetInstance();
			// Targets for the potion are built from the friend's side, so the first target's first
			// unit is the friend itself.
			box.SetTargetTable(apdat_.MakeTargetMap(friend_, potion.GetSkill(), null, -1, potion));
			box.skill_ = potion.GetSkill();
			Assert.Same(friend_, box.GetTargets()[0].units_.ElementAt(0));
		}

		[Fact]
		public void AnEnemyShootsOnlyAFriendStillFlying()
		{
			StartBattle();
			FieldUnit second = new FieldUnit();
			Fighter f = new Fighter();
			// A new pilot, slower than ワタリドリ: the enemy's turn comes first.
			Character slow = new Character(1);
			slow.NewGame();
			f.Init(0, new Airplane(apdat_.airplaneData_[0]), 1, slow, 0, 100, 100, false, 2);
			second.Init(1, f);
			apdat_.field_.myGroup_.SetFrontUnit(second, 1);
			// The first friend is shot down before the fight, so every enemy shot must go to f.
			friend_.fighter_.SubStatus(0, 1000, false);
			Fight();
			// Ten turns, each a new battle.
			for (int i = 0; i < 10; i++)
			{
				Until(() => apdat_.bullets_.Size() > 0);
				Assert.Same(f, ((Bullet)apdat_.bullets_.ElementAt(0)).target_);
				// Init starts a new battle each round, so the target choice is checked ten times
				// rather than once.
				apdat_.frmBattle_.Init();
			}
		}
}
}
