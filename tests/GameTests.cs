using System.Linq;
using bririlin.unity.surface;
using bririlin.unity.system;
using bririlin.unity.ui;
using main;
using surface;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        [Fact]
        public void PlayerStartsTheGameOnItsGameForm()
        {
            // Its own empty save folder, whatever the machine's holds.
            GameMain app = TestApp.StartGame();
            try
            {
                AppData apdat = AppData.GetInstance();
                TestApp.Frame(app);
                TestApp.Frame(app);
                Assert.Same(app, IApplication.GetCurrentApp());
                Assert.Same(apdat.frmGame_, app.GetFormManager().GetForm(0));
                Assert.Equal(2, apdat.frmGame_.GetId());
                var surfaces = Canvas.GetInstance().GetSurfaceManager().GetSurfaceList();
                Assert.Equal(new SurfaceBase[] { GameView.GetInstance(), GamePad.GetInstance() },
                    Enumerable.Range(0, surfaces.Size()).Select(surfaces.ElementAt));
            }
            finally
            {
                TestApp.Restore();
            }
        }

        [Fact]
        public void FlagsMoneyAndNumberRules()
        {
            AppData apdat = new AppData();
            apdat.save_ = new SaveData(0, 3, 0, 0, 0);
            long both = AppData.ITEM_TYPE_STORE | AppData.ITEM_TYPE_TOWN_SIGN;
            apdat.On(AppData.ITEM_TYPE_STORE);
            Assert.False(apdat.Check(both));
            apdat.On(AppData.ITEM_TYPE_TOWN_SIGN);
            Assert.True(apdat.Check(both));
            apdat.Off(AppData.ITEM_TYPE_STORE);
            Assert.False(apdat.Check(AppData.ITEM_TYPE_STORE));
            Assert.True(apdat.Check(AppData.ITEM_TYPE_TOWN_SIGN));

            apdat.AddMoney(100);
            apdat.SubMoney(30);
            Assert.Equal(70L, (long)apdat.save_.lngs[1]);
            apdat.SubMoney(250);
            Assert.Equal(0L, (long)apdat.save_.lngs[1]);
            Assert.True(apdat.CheckMoney(0) && !apdat.CheckMoney(1));

            Assert.Equal(new[] { 0, 3, 2 }, new[] { AppData.Clamp(-1, 0, 3), AppData.Clamp(5, 0, 3), AppData.Clamp(2, 0, 3) });
            Assert.Equal(new[] { 3, 2, 0, 2 }, new[] { AppData.ClampMax(5, 3), AppData.ClampMax(2, 3), AppData.ClampMin(-1, 0), AppData.ClampMin(2, 0) });
            Assert.Equal(new[] { "0", "999", "1,000", "-1,234,567" }, new[] { 0L, 999L, 1000L, -1234567L }.Select(AppData.CommaSeparate));
        }
    }
}
