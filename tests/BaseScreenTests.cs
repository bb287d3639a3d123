using bririlin.unity.ui;
using form;
using surface;
using Xunit;

namespace Tests
{
	/// <summary>The start as the player runs it, with a new game.</summary>
	public class BaseScreenTests : GameTest
	{
		[Fact]
		public void TapOnThePadsFireAreaActsAsFire()
		{
			GamePad.GetInstance().SetMode(GamePad.MODE_FULL);
			TestApp.Frame(app_);
			// The select button sits 121, 41 pad units into the strip under the view (pad ratio 75).
			// FIRE on the terms opens the leader's creation.
			Tap(120, 300);
			TestApp.Frame(app_);
			Assert.Equal(SubForm.TYPE_CREATE_PC, TopType());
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
			Assert.Equal(SubForm.TYPE_AUTO_SAVE, TopType());
			Assert.True(Shows("ゲームセーブ中"));
			TestApp.Frame(app_);
			Assert.True(apdat_.showSave_);
			Assert.Same(apdat_.frmGame_, TopForm());
			apdat_.showSave_ = false;
			TestApp.Frame(app_);
			Assert.False(apdat_.showSave_);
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
