using System;
using System.IO;
using System.Reflection;
using bririlin.unity.input.constant;
using bririlin.unity.surface;
using bririlin.unity.ui;
using data;
using form;
using main;
using surface;
using Xunit;

namespace Tests
{
	/// <summary>The start as the player runs it, with a new game.</summary>
	public class BaseScreenTests : GameTest
	{

		public BaseScreenTests()
		{
		}

		[Fact]
		public void NewGameShowsTheBaseHeaderUnderTheTerms()
		{
			apdat_.save_.lngs[1] = 1234;
			TestApp.Frame(app_);
			Assert.Same(apdat_.frmGame_, app_.GetFormManager().GetForm(0));
			Assert.Equal(SubForm.TYPE_KIYAKU, ((SubForm)app_.GetFormManager().GetTopForm()).type_);
			var frame = Canvas.GetInstance().GetFrame();
			Assert.Contains("rect 0,0 320x17 #000000", frame);
			// The four digits of the money from x 12, then the medal block (63 wide) and the point block (53 wide).
			string[] digits = { "1", "2", "3", "4" };
			for (int i = 0; i < digits.Length; i++)
			{
				Assert.Contains("image " + (12 + 8 * i) + ",1 8x12 num" + digits[i] + ".png [0,0 8x12]", frame);
			}
			Assert.Contains("image 204,1 63x15 blank.png [0,0 63x15]", frame);
			Assert.Contains("image 267,1 53x15 blank.png [0,0 53x15]", frame);
		}

		[Fact]
		public void TapOnThePadsFireAreaActsAsFire()
		{
			GamePad.GetInstance().SetMode(GamePad.MODE_FULL);
			TestApp.Frame(app_);
			Assert.Equal(new[] { 0, 240, 320, 480 }, new[] { GameView.GetInstance().GetY(), GameView.GetInstance().GetHeight(),
				GamePad.GetInstance().GetWidth(), GamePad.GetInstance().GetHeight() });
			SurfaceManagerBase surfaces = Canvas.GetInstance().GetSurfaceManager();
			// The select button sits 121, 41 pad units into the strip under the view (pad ratio 75).
			float[] pos = { 120, 300 };
			surfaces.OnTouch(new MotionEvent(MotionEvent.ACTION_DOWN, new[] { 0 }, pos, null));
			surfaces.OnTouch(new MotionEvent(MotionEvent.ACTION_UP, new[] { 0 }, pos, null));
			// The key the next update sees, as the player's "key FIRE" gives it.
			Canvas.GetInstance().DecideKeyState();
			Assert.True(Canvas.GetInstance().CheckKeyPulse(KEY.A));
		}

		[Fact]
		public void ReservedAutoSaveIsMadeOnceWhenTheBaseIsOnTop()
		{
			AddLeader();
			app_.GetFormManager().ChangeCurrentForm(apdat_.frmGame_);
			apdat_.frmGame_.ReserveAutoSave = true;
			TestApp.Frame(app_);
			Assert.False(apdat_.frmGame_.ReserveAutoSave);
			// Its dialog shows ゲームセーブ中 while the save is made, and closes.
			Assert.Equal(form.SubForm.TYPE_AUTO_SAVE, ((form.SubForm)app_.GetFormManager().GetTopForm()).type_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("ゲームセーブ中"));
			TestApp.Frame(app_);
			Assert.True(apdat_.showSave_);
			Assert.Same(apdat_.frmGame_, app_.GetFormManager().GetTopForm());
			apdat_.showSave_ = false;
			TestApp.Frame(app_);
			Assert.False(apdat_.showSave_);
			Assert.True(apdat_.LoadGame());
			Assert.Equal("ソラ", apdat_.GetLeader().name_);
		}

		[Fact]
		public void ColouredTextTakesDecimalAndHexColours()
		{
			Graphics g = Canvas.GetInstance().BeginPaint();
			g.DrawString2("a<co=255,0,0>b</co><co=3c64c8>c</co>", 0, 0);
			Canvas.GetInstance().EndPaint();
			string line = Canvas.GetInstance().GetFrame().Find(d => d.StartsWith("text"));
			Assert.Contains("#ff0000", line);
			Assert.Contains("#3c64c8", line);
		}

		[Fact]
		public void NumbersAnchorAndStripsTileCutAtTheirWidth()
		{
			Graphics g = Canvas.GetInstance().BeginPaint();
			Assert.Equal(100 - 4 * 8, apdat_.DrawMoney(g, 100, 50, 1234, Graphics.RIGHT));
			// The record box: 10-wide caps and the middle frame repeated over 40, cut at its end.
			apdat_.DrawRirekiBox(g, 0, 80, 60);
			Canvas.GetInstance().EndPaint();
			var frame = Canvas.GetInstance().GetFrame();
			Assert.Contains("image 68,50 8x12 num1.png [0,0 8x12]", frame);
			Assert.Contains("image 92,50 8x12 num4.png [0,0 8x12]", frame);
			Assert.Contains("image 42,80 16x16 blank.png [0,0 16x16] clip(10,80 40x16)", frame);
			Assert.DoesNotContain("image 58,80 16x16 blank.png [0,0 16x16] clip(10,80 40x16)", frame);
		}
	}
}
