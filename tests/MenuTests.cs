using System;
using bririlin.unity.input.constant;
using bririlin.unity.ui;
using data;
using form;
using main;
using Xunit;

namespace Tests
{
	/// <summary>The menus over the base screen, on a new game with its leader.</summary>
	public class MenuTests : GameTest
	{
		public MenuTests()
		{
			AddLeader();
			ShowTheBase();
		}

		[Fact]
		public void TapsOpenTheMenuAndARowAndATapBesideGoesBack()
		{
			Tap(100, 100);
			Assert.Equal(2, Top().type_);
			// The row "その他" is drawn at y 133, under "施設" and "依頼".
			Tap(40, 135);
			Assert.Equal(4, Top().type_);
			Tap(300, 200);
			Assert.Equal(2, Top().type_);
			Tap(300, 200);
			// The auto save's dialog closes on its next frame.
			TestApp.Frame(app_);
			Assert.Same(apdat_.frmGame_, app_.GetFormManager().GetTopForm());
		}

		[Fact]
		public void FireOpensTheMainMenuARowOpensItsDialogAndBackReturns()
		{
			Key(KEY.A);
			SubForm menu = Top();
			Assert.Equal(2, menu.type_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("探検に出発"));
			Key(KEY.Down);
			Key(KEY.Down);
			Assert.Equal(10, menu.menus_[menu.select_][0]);
			Key(KEY.A);
			Assert.Equal(5, Top().type_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("メンバーの一覧"));
			Key(KEY.A);
			Assert.Equal(18, Top().type_);
			Key(SOFT2);
			Assert.Equal(5, Top().type_);
			Key(SOFT2);
			Assert.Same(menu, Top());
			Key(SOFT2);
			// The auto save's dialog closes on its next frame.
			TestApp.Frame(app_);
			Assert.Same(apdat_.frmGame_, app_.GetFormManager().GetTopForm());
		}

		[Fact]
		public void ASortRowHandsItsKeyToTheOpener()
		{
			SubForm sort = Open(new SubForm(SubForm.TYPE_PLANE_SORT_MENU));
			Key(KEY.Down);
			Key(KEY.A);
			Assert.Equal(28, sort.result_);
			Assert.Same(apdat_.frmGame_, app_.GetFormManager().GetTopForm());
		}
	}
}
