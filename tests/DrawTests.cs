/*
 * Calls the game's gauge and text helpers on a fresh Graphics and matches the commands it records
 * in drawn_. The records are strings such as "rect x,y wxh #colour", "text x,y \"…\"" and "image
 * x,y wxh".
 */
using Xunit;
using Graphics = bririlin.unity.ui.Graphics;

namespace Tests
{
	/// <summary>The drawing helpers' rules, drawn with the started game's resources.</summary>
	public class DrawTests : GameTest
	{
		private readonly Graphics g_ = new Graphics();

		[Fact]
		public void GaugesFillInProportionAndStopAtTheirMaximum()
		{
			// 50 of 200 over a width of 100 fills 100 * 50 / 200 = 25 pixels.
			apdat_.DrawGauge(g_, 10, 20, 100, 50, 200, 0);
			apdat_.DrawExpGauge(g_, 0, 0, 80, 150, 200, 100);
			// 9 against a maximum of 3 fills only the full width of 40, and RIGHT anchors it at
			// 100, so the rect starts at 100 - 40 = 60.
			apdat_.DrawPhotoGauge(g_, 100, 0, 40, 9, 3, Graphics.RIGHT);
			Assert.Contains(g_.drawn_, s => s.StartsWith("rect 10,20 25x3"));
			Assert.Contains(g_.drawn_, s => s.StartsWith("rect 0,0 40x3"));
			Assert.Contains(g_.drawn_, s => s.StartsWith("rect 60,0 40x4 #"));
			// The payload gauge: the parts' weight, then the arms' after it, of the payload.
			apdat_.DrawPayloadGauge(g_, 0, 50, 100, 20, 30, 100, true, 0);
			// Over a width of 100 with a payload of 100, parts weight 20 draws 20 pixels and arms
			// weight 30 draws 30 pixels starting right after, at x 20.
			Assert.Contains("rect 0,50 20x4 #3cb43c", g_.drawn_);
			Assert.Contains("rect 20,50 30x4 #f0a028", g_.drawn_);
		}

		[Fact]
		public void TextDrawsItsColourAndPictureTags()
		{
			// The colour tag's 0,112,192 is written as #0070c0 on the tagged run "1機"; the tags
			// themselves are never drawn as text.
			g_.DrawString("レア飛行機を<co=0,112,192>1機</co>", 0, 0, Graphics.LEFT);
			// Centred at 120, the 12-pixel picture plus eight 12-pixel characters spans 108
			// pixels, so it starts at 120 - 54 = 66 and the text follows at 66 + 12 = 78.
			g_.DrawString("<pic=medal>メダルの購入履歴", 120, 20, Graphics.HCENTER);
			Assert.Contains(g_.drawn_, s => s.Contains("\"1機\"#0070c0"));
			Assert.Contains(g_.drawn_, s => s.StartsWith("image 66,20 12x12"));
			Assert.Contains(g_.drawn_, s => s.StartsWith("text 78,20 \"メダルの購入履歴\""));
			Assert.DoesNotContain(g_.drawn_, s => s.Contains("<"));
		}

		[Fact]
		public void TextInABoxTakesItsAnchorWithinTheBox()
		{
			// With a box width, the anchor applies inside the box: centred text that is too wide
			// keeps the box's left edge 30 and is scaled down by the fit factor.
			g_.DrawText("ｶｽﾀﾏｲｽﾞ中", 30, 0, 44, Graphics.HCENTER);
			// Right-aligned in the box from 40 to 70, the 12-pixel-wide "12" starts at 70 - 12 =
			// 58.
			g_.DrawText("12", 40, 20, 30, Graphics.RIGHT);
			Assert.Contains(g_.drawn_, s => s.StartsWith("text 30,0 \"ｶｽﾀﾏｲｽﾞ中\" 12px fit0.81"));
			Assert.Contains(g_.drawn_, s => s.StartsWith("text 58,20 \"12\""));
		}
	}
}
