using System.IO;
using System.Linq;
using bririlin.unity.ui;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the framework as the player does, and runs its frames.</summary>
    public static class TestApp
    {
        public static BririlinApp Start()
        {
            BririlinApp app = new BririlinApp();
            app.Awake();
            return app;
        }

        /// <summary>
        /// The game as the player starts it: its own resource folder and a new empty save folder,
        /// so a new game starts. Restore puts the two folders back.
        /// </summary>
        public static main.GameMain StartGame()
        {
            UnityEngine.Resources.root_ = UnityEngine.Resources.DEFAULT_ROOT;
            UnityEngine.Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bririlin-tests-" + Path.GetRandomFileName());
            // The pad is made once per process; a new start needs a new pad on its own canvas.
            typeof(surface.GamePad).GetField("instance_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            main.GameMain app = new main.GameMain();
            app.Awake();
            return app;
        }

        public static void Restore()
        {
            // A dialog's worker thread still running would go on with the next test's game.
            bririlin.unity.form.FormManagerBase forms = IApplication.GetCurrentApp().GetFormManager();
            for (int wait = 0; wait < 200 && System.Linq.Enumerable.Range(0, forms.GetFormsNum()).Any(i => (forms.GetForm(i) as form.SubForm)?.thState_ == 1); wait++)
            {
                System.Threading.Thread.Sleep(10);
            }
            UnityEngine.Resources.root_ = UnityEngine.Resources.DEFAULT_ROOT;
            UnityEngine.Application.persistentDataPath = SAVES;
        }

        private static readonly string SAVES = UnityEngine.Application.persistentDataPath;

        public static void Frame(BririlinApp app)
        {
            app.Update();
            app.OnRenderObject();
        }

        /// <summary>A free loopback port for the server's stand-in.</summary>
        public static int FreePort()
        {
            System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Another game on this machine: the service and the friends as its save holds them (null: a new game).</summary>
        public static void Player(byte[] save)
        {
            typeof(system.BririlinService).GetField("instance_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            typeof(system.friend.MyFriend).GetField("instance_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            if (save != null)
            {
                system.BririlinService.GetInstance().ReadGame(save);
            }
        }

        /// <summary>A new empty resource folder for UnityEngine.Resources.</summary>
        public static string Resources()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bririlin-tests-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "Data"));
            UnityEngine.Resources.root_ = dir;
            return dir;
        }
    }

    /// <summary>A test of a new game as the player starts it, driven by keys; Dispose puts the folders back.</summary>
    public abstract class GameTest : System.IDisposable
    {
        protected readonly main.GameMain app_;
        protected readonly main.AppData apdat_;

        protected GameTest()
        {
            app_ = TestApp.StartGame();
            apdat_ = main.AppData.GetInstance();
        }

        /// <summary>The team's leader, ソラ, as the leader's creation adds it.</summary>
        protected data.Character AddLeader()
        {
            data.Character leader = new data.Character(0);
            leader.type_ = 3;
            leader.name_ = "ソラ";
            apdat_.AddNewCharacter(leader);
            return leader;
        }

        public virtual void Dispose()
        {
            TestApp.Restore();
        }

        /// <summary>A key pressed and let go, as the player's "key" gives it, and a frame.</summary>
        protected void Key(int key)
        {
            Canvas canvas = Canvas.GetInstance();
            app_.PostInput(() => canvas.KeyClick(key));
            TestApp.Frame(app_);
        }

        protected form.SubForm Top()
        {
            return app_.GetFormManager().GetTopForm() as form.SubForm;
        }

        protected object TopForm()
        {
            return app_.GetFormManager().GetTopForm();
        }
    }
}
