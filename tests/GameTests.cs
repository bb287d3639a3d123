/*
 * Starts the real game with its own save folder, runs two frames and checks that the game form is
 * at the bottom of the stack, with id 2, and that the surfaces are GameView then GamePad; finally
 * always puts the test app back for the other tests.
 */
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
                // Two frames give the start-up time to set up the game form and its surfaces.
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
    }
}
