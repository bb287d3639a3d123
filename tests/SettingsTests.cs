/*
 * Each dialog is pushed over the base screen and driven by keys or taps, then checked through its
 * fields and the drawn frame. Restart builds a new GameMain over the same save folder, so a test
 * can check that what a dialog wrote is read back on the next start.
 */
using System.Reflection;
using bririlin.unity.input.constant;
using form;
using main;
using Xunit;

namespace Tests
{
	/// <summary>Settings, how to play, saving and the talk window, on the game's start with a new game.</summary>
	public class SettingsTests : GameTest
	{
		public SettingsTests()
		{
			AddLeader();
			ShowTheBase();
		}

		/// <summary>A new start on the same save folder, as the player's next run.</summary>
		private void Restart()
		{
			string saves = UnityEngine.Application.persistentDataPath;
			// The pad is a static single instance; clearing it lets the new GameMain make its own
			// pad.
			typeof(surface.GamePad).GetField("instance_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			app_ = new GameMain();
			app_.Awake();
			apdat_ = AppData.GetInstance();
			// The new start must read the folder the earlier run wrote, or nothing could be read
			// back.
			Assert.Equal(saves, UnityEngine.Application.persistentDataPath);
		}

		[Fact]
		public void SettingChangedAndClosedReadsBackAfterANewStart()
		{
			SubForm settings = Open(new SubForm(8));
			Assert.True(Shows("画面の向き"));
			// A new system save starts the volumes at 6.
			Key(KEY.Left);
			Key(KEY.Left);
			Key(KEY.Down);
			Key(KEY.Down);
			Key(KEY.Right);
			// From 6, two Lefts on the first row give 4; two Downs reach the third setting, and
			// one Right sets it to 1.
			Assert.Equal(4, settings.GetTouchValue(SubForm.CONFIG_VALUES[0], 0));
			Assert.Equal(1, settings.GetTouchValue(SubForm.CONFIG_VALUES[2], 0));
			// The volume stops at its last value.
			Key(KEY.Up);
			Key(KEY.Up);
			// Two Ups go back to the first row; ten Rights from 4 would pass 6 by far, so reading
			// 6 shows the cap.
			for (int i = 0; i < 10; i++)
			{
				Key(KEY.Right);
			}
			Assert.Equal(6, settings.GetTouchValue(SubForm.CONFIG_VALUES[0], 0));
			Key(SOFT2);
			Assert.Same(apdat_.frmGame_, TopForm());
			// The values are read after SOFT2 closes the dialog and the game restarts, so closing
			// must have saved them.
			Restart();
			SubForm again = Open(new SubForm(8));
			Assert.Equal(6, again.GetTouchValue(SubForm.CONFIG_VALUES[0], 0));
			Assert.Equal(1, again.GetTouchValue(SubForm.CONFIG_VALUES[2], 0));
		}

		[Fact]
		public void TapOnASettingsChoiceSetsIt()
		{
			SubForm settings = Open(new SubForm(8));
			Tap(180, 115);
			Assert.Equal(1, settings.GetTouchValue(SubForm.CONFIG_VALUES[2], 0));
			Assert.Same(settings, TopForm());
		}

		[Fact]
		public void HowToPlayPagesThroughTheManualAndClosesOnTheLastPage()
		{
			SubForm manual = Open(new SubForm(9));
			int pages = apdat_.manualTexts_.Length;
			Assert.True(Shows("遊び方 1/" + pages));
			Key(KEY.A);
			// page_ counts from 0 while the header counts from 1, so page_ 1 shows "2/pages".
			Assert.Equal(1, manual.page_);
			Assert.True(Shows("遊び方 2/" + pages));
			Key(KEY.Left);
			Assert.Equal(0, manual.page_);
			// The second command opens the attribute table's page.
			Key(KEY.Down);
			Key(KEY.A);
			Assert.Equal("(attr)", apdat_.manualTexts_[manual.page_]);
			for (int n = 0; n < 50 && manual.page_ < pages - 1; n++)
			{
				Key(KEY.Right);
			}
			// One more Right on the last page must leave page_ there.
			Key(KEY.Right);
			Assert.Equal(pages - 1, manual.page_);
			Key(KEY.A);
			Assert.Same(apdat_.frmGame_, TopForm());
		}

		[Fact]
		public void TalkWindowShowsItsTextThenClosesOnOk()
		{
			SubForm talk = Open(SubForm.MakeTalkForm(0, new[] { "こんにちは", "よろしく" }, null));
			Key(KEY.A);
			// The first A ends the text instead of closing; only the second A closes.
			Assert.True(talk.textLay_.IsEnd());
			Assert.Same(talk, TopForm());
			Key(KEY.A);
			Assert.Same(apdat_.frmGame_, TopForm());
		}

		[Fact]
		public void EventPicturesTurnTheirPagesAndCloseAfterTheLast()
		{
			SubForm scene = Open(SubForm.MakeEvent("0&喜び\t1&悲しみ"));
			Assert.Equal(new[] { 0, 1 }, scene.eventIds_);
			Key(KEY.A);
			Key(KEY.A);
			Assert.Equal(1, scene.page_);
			Assert.True(Shows("悲しみ"));
			Key(KEY.A);
			Key(KEY.A);
			Assert.Same(apdat_.frmGame_, TopForm());
		}

		[Fact]
		public void NewsShowsItsIssueAndCountsIt()
		{
			SubForm news = Open(SubForm.MakeNews(0, null));
			Assert.True(Shows("創刊号"));
			Key(KEY.A);
			Assert.Same(apdat_.frmGame_, TopForm());
			Assert.Equal(1, (int)apdat_.save_.ints[SubForm.TYPE_PAINT_COLOR]);
		}

		[Fact]
		public void SaveDialogSavesAndTheNextStartLoadsIt()
		{
			apdat_.save_.lngs[1] = 4321;
			SubForm save = Open(new SubForm(10));
			TestApp.Frame(app_);
			Assert.Equal(2, save.saveState_);
			Assert.True(Shows("セーブしました"));
			Key(KEY.A);
			Assert.Same(apdat_.frmGame_, TopForm());
			// The system save holds the money as text, and a save to slot 1 must leave these two
			// fields as slot 0 set them.
			Assert.Equal("4321", (string)apdat_.sysSave_.strs[2]);
			string name = (string)apdat_.sysSave_.strs[1];
			apdat_.currentSaveSlot_ = 1;
			apdat_.OnSaveGame(false);
			apdat_.currentSaveSlot_ = 0;
			Assert.Equal((name, "4321"), ((string)apdat_.sysSave_.strs[1], (string)apdat_.sysSave_.strs[2]));
			Restart();
			Assert.Equal(4321L, (long)apdat_.save_.lngs[1]);
			Assert.Equal("ソラ", apdat_.GetLeader().name_);
		}
	}
}
