/*
 * Tests the base's rooms on a new game. The leader is added and the characters are padded to 32
 * residents before the base is shown. Most tests push the floor editor onto frmGame_ and move over
 * its grid of rooms by keys. They check the room kept in apdat_.hangar_.floors_ and the copy in
 * the editor's floorTable_, the money in save_.lngs[1], and the forms opened.
 */
using System;
using bririlin.unity.input.constant;
using bririlin.unity.ui;
using data;
using form;
using game.room;
using main;
using Xunit;

namespace Tests
{
	/// <summary>The base's rooms, on a new game with its leader and the base's residents.</summary>
	public class RoomTests : GameTest
	{
		public RoomTests()
		{
			AddLeader();
			// The builder (15) and the others are residents of the base (character ids up to 31).
			while (apdat_.characters_.Length < 32)
			{
				apdat_.AddNewCharacter(new Character(0) { name_ = "住人" });
			}
			ShowTheBase();
		}

		private SubForm OpenFloorEdit()
		{
			SubForm edit = new SubForm(SubForm.TYPE_FLOOR_EDIT);
			// The editor is pushed onto the game form, and one frame lets it lay out its table.
			apdat_.frmGame_.Push(edit);
			TestApp.Frame(app_);
			return edit;
		}

		// The rows of two: {plane room, heavy lab}, {research lab, slot to build on}, {expansion}.
		[Fact]
		public void ARoomBuiltOnTheClockIsDoneOnceItsTimeHasPassed()
		{
			SubForm edit = OpenFloorEdit();
			// Down and Right select the free slot in the second row.
			Key(KEY.Down);
			Key(KEY.Right);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_CREATE_FLOOR_SELECT, Top().type_);
			// After the 格納庫, the heavy lab (5000) is more than the money.
			Key(KEY.Right);
			Key(KEY.A);
			// Form 1 is the refusal, which is popped by hand before the cursor moves on to the
			// next model.
			Assert.Equal(1, Top().type_);
			Top().Pop();
			TestApp.Frame(app_);
			Key(KEY.Right);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_BUILD_CONFIRM, Top().type_);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Same(edit, Top());
			// The new room is model 4 in the hangar's first floor at index 3. Its state_ is 1
			// while it builds, and it takes its model's build time; the money left afterwards is
			// 1000.
			HangarFloor room = apdat_.hangar_.floors_[0][3];
			Assert.Equal(4, room.modelId_);
			Assert.Equal(1, room.state_);
			Assert.Equal(apdat_.floorData_[4].GetBuildTimeLength(0), room.buildTimeLength_);
			Assert.Equal(1000L, (long)apdat_.save_.lngs[1]);
			Frames(30);
			Assert.Same(edit, Top());
			// Moving the start back by the whole length makes the build time pass, so the next
			// frame finishes it.
			room.buildTimeBegin_ -= room.buildTimeLength_;
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_BUILD_FINISH, Top().type_);
			// A finished room returns to state_ 0 and opens the build-finish form.
			Assert.Equal(0, room.state_);
			Frames(20);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("建築完了"));
			Key(KEY.A);
			Assert.Same(edit, Top());
		}

		[Fact]
		public void AnExpansionIsRefusedWithoutTheMoneyAndMadeWithIt()
		{
			SubForm edit = OpenFloorEdit();
			long cost = apdat_.hangar_.GetExpandCost();
			// The expansion costs more than a new game's money, so the first try must be refused.
			Assert.True(cost > (long)apdat_.save_.lngs[1]);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.A);
			Assert.Equal(1, Top().type_);
			// The refusal leaves the table at three rows.
			Assert.Equal(3, edit.floorTable_.Length);
			Top().Pop();
			TestApp.Frame(app_);
			// Exactly the cost is added, so the check below can compare against the money held
			// just before the key press.
			apdat_.AddMoney(cost);
			long money = (long)apdat_.save_.lngs[1];
			Key(KEY.A);
			Assert.Same(edit, Top());
			Assert.Equal(money - cost, (long)apdat_.save_.lngs[1]);
			// The expansion slot is a slot to build on now, and a new one follows it.
			Assert.Equal(0, edit.floorTable_[2][0].modelId_);
			Assert.Equal(-1, edit.floorTable_[2][1].modelId_);
			Assert.Equal(2, apdat_.hangar_.floors_.Length);
		}

		[Fact]
		public void AnIdleLabsInfoOpensItsWorkUnderItsHelpOnce()
		{
			OpenFloorEdit();
			// Right from the plane room selects the lab, which the info shows as model 2.
			Key(KEY.Right);
			Key(KEY.A);
			SubForm info = Top();
			Assert.Equal(SubForm.TYPE_FLOOR_INFO, info.type_);
			Assert.Equal(2, info.floor_.modelId_);
			Key(KEY.Right);
			Key(KEY.A);
			// The customisation's list of this room, under its help.
			Assert.Equal(0, TopType());
			Until(34);
			Assert.Same(info.floor_, Top().floor_);
			Key(SOFT2);
			Assert.Same(info, Top());
			// From the info, A opens form 34 again with no help in between.
			Key(KEY.A);
			Assert.Equal(34, TopType());
		}

		[Fact]
		public void TheRoomsCarryTheirResidentsAndTheLeaderAndTheCallScriptTakesOneAway()
		{
			// GetRoomObjects takes a room and a floor: the leader is in room 1, character 5 in
			// room 2 and character 7 in room 3.
			Assert.Equal(new[] { apdat_.GetLeader() }, Array.ConvertAll(apdat_.frmGame_.GetRoomObjects(1, 0), o => o.GetChara()));
			Assert.Equal(new[] { apdat_.characters_[5] }, Array.ConvertAll(apdat_.frmGame_.GetRoomObjects(2, 0), o => o.GetChara()));
			Assert.Equal(new[] { apdat_.characters_[7] }, Array.ConvertAll(apdat_.frmGame_.GetRoomObjects(3, 0), o => o.GetChara()));
			Assert.Empty(apdat_.frmGame_.GetRoomObjects(2, 1));
			// Script command 22 with 2 and 5 takes character 5 out of room 2. After a frame, the
			// test expects two objects in pubObjects_.
			apdat_.ExecuteScript(new int[][] { new int[] { 22, 2, 5 } });
			TestApp.Frame(app_);
			Assert.Empty(apdat_.frmGame_.GetRoomObjects(2, 0));
			Assert.Equal(2, apdat_.pubObjects_.Size());
		}

		[Fact]
		public void ABuiltRoomsInfoRemovesIt()
		{
			SubForm edit = OpenFloorEdit();
			Key(KEY.Right);
			Key(KEY.A);
			Assert.Equal(SubForm.TYPE_FLOOR_INFO, Top().type_);
			HangarFloor lab = Top().floor_;
			Assert.Equal(2, lab.modelId_);
			// SOFT1 on the info of a built room opens its build form with the removal row.
			Key(SOFT1);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_FLOOR_BUILD, Top().type_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("部屋を撤去する"));
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Same(edit, Top());
			// The removed room becomes model 0 in both the hangar and the editor's table.
			Assert.Equal(0, apdat_.hangar_.floors_[0][1].modelId_);
			Assert.Equal(0, edit.floorTable_[0][1].modelId_);
			// The plane room, holding the plane, offers no removal.
			Key(KEY.Left);
			Key(KEY.A);
			// On the plane room, SOFT1 leaves the info on top, since a room holding the plane
			// offers no removal.
			Key(SOFT1);
			Assert.Equal(SubForm.TYPE_FLOOR_INFO, Top().type_);
		}

		[Fact]
		public void ARunningLabsInfoShowsItsSpeedUpWithTheMedalsIconAndAnAnalysisOfCopiesCostsLess()
		{
			HangarFloor research = apdat_.hangar_.floors_[0][2];
			// The research lab runs task 3 for MEDAL_TIME, and its info is then drawn once into a
			// recording Graphics.
			research.laboTask_.Init(3, new game.DataPack());
			research.laboTask_.timeLength_ = LaboTask.MEDAL_TIME;
			SubForm info = new SubForm(SubForm.TYPE_FLOOR_INFO) { floor_ = research };
			apdat_.frmGame_.Push(info);
			TestApp.Frame(app_);
			Graphics g = new Graphics();
			info.Draw(g);
			Assert.Contains(g.drawn_, d => d.Contains("\"ｽﾋﾟｰﾄﾞｱｯﾌﾟ\""));
			// The speed-up label is drawn as a plain string, with no inline <pic= tag.
			Assert.DoesNotContain(g.drawn_, d => d.Contains("<pic="));
			game.Item charm = apdat_.GetItem(11, 0);
			int index = apdat_.GetItemIndex(11, 0);
			// The copies are given as three item indices, with -1 for an empty one. A single copy
			// costs the full price, and a second copy brings it to 90 percent, so 1000 would
			// become 900.
			Assert.Equal(charm.GetAnalyzeCost(), charm.GetAnalyzeCost(new[] { index, -1, -1 }));
			Assert.Equal(charm.GetAnalyzeCost() * 90 / 100, charm.GetAnalyzeCost(new[] { index, index, -1 }));
		}
	}
}
