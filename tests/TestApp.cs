using System.IO;
using System.Linq;
using bririlin.unity.input.constant;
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

    /// <summary>A new game with its leader at the base, whose sorties find no server: a failed connection's worker ends before the folders are put back.</summary>
    public abstract class DepartureTest : GameTest
    {
        protected DepartureTest()
        {
            AddLeader().NewGame();
            ShowTheBase();
        }

        public override void Dispose()
        {
            System.Threading.Thread.Sleep(500);
            base.Dispose();
        }
    }

    /// <summary>A test of a new game as the player starts it, driven by keys; Dispose puts the folders back.</summary>
    public abstract class GameTest : System.IDisposable
    {
        /// <summary>The pad's soft keys (GamePad.KEY_SOFT1, KEY_SOFT2).</summary>
        protected const int SOFT1 = 2097152;
        protected const int SOFT2 = 4194304;

        protected main.GameMain app_;
        protected main.AppData apdat_;

        /// <summary>The player's answers to the text panels and message boxes, in turn (none left: cancelled).</summary>
        protected readonly System.Collections.Generic.Queue<string> answers_ = new System.Collections.Generic.Queue<string>();

        protected GameTest()
        {
            bririlin.unity.native.BririlinPlugin.ask_ = prompt => answers_.Count > 0 ? answers_.Dequeue() : null;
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

        /// <summary>The base screen on top, drawn once.</summary>
        protected void ShowTheBase()
        {
            app_.GetFormManager().ChangeCurrentForm(apdat_.frmGame_);
            TestApp.Frame(app_);
        }

        public virtual void Dispose()
        {
            bririlin.unity.native.BririlinPlugin.ask_ = prompt => null;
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

        protected int TopType()
        {
            return TopForm() is form.SubForm f ? f.type_ : -1;
        }

        /// <summary>A creation's name row: the name given at the text panel, then 次へ (UP, FIRE).</summary>
        protected void EnterNameAndGoOn(string name)
        {
            answers_.Enqueue(name);
            Key(KEY.A);
            Key(KEY.Up);
            Key(KEY.A);
        }

        /// <summary>A touch at the screen point, let go at once, as the player's "tap" gives it, and a frame.</summary>
        protected void Tap(float x, float y)
        {
            bririlin.unity.surface.SurfaceManagerBase surfaces = Canvas.GetInstance().GetSurfaceManager();
            float[] pos = { x, y };
            app_.PostInput(() => surfaces.OnTouch(new bririlin.unity.surface.MotionEvent(bririlin.unity.surface.MotionEvent.ACTION_DOWN, new[] { 0 }, pos, null)));
            app_.PostInput(() => surfaces.OnTouch(new bririlin.unity.surface.MotionEvent(bririlin.unity.surface.MotionEvent.ACTION_UP, new[] { 0 }, pos, null)));
            TestApp.Frame(app_);
        }

        /// <summary>The dialog pushed over the top, and two frames.</summary>
        protected form.SubForm Open(form.SubForm dialog)
        {
            app_.GetFormManager().Push(dialog);
            TestApp.Frame(app_);
            TestApp.Frame(app_);
            return dialog;
        }

        protected void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                TestApp.Frame(app_);
            }
        }

        /// <summary>Presses A on event talk over the dialog until a dialog of type is on top.</summary>
        protected void Until(int type)
        {
            for (int i = 0; i < 40 && TopType() != type; i++)
            {
                Key(KEY.A);
            }
            Xunit.Assert.Equal(type, TopType());
        }

        /// <summary>Frames (with time for a worker) until the condition holds.</summary>
        protected void Until(System.Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                System.Threading.Thread.Sleep(10);
                TestApp.Frame(app_);
            }
        }

        protected bool Shows(string text)
        {
            return Canvas.GetInstance().GetFrame().Exists(d => d.Contains(text));
        }

        /// <summary>From the base: the main menu's 探検に出発, the area and the stage open 探検準備.</summary>
        protected void OpenPlan()
        {
            Key(KEY.A);
            Key(KEY.A);
            Key(KEY.A);
            Key(KEY.A);
            TestApp.Frame(app_);
            Xunit.Assert.Equal(form.SubForm.TYPE_ADVENTURE_PLAN, TopType());
        }

        /// <summary>探検準備 from its 出発する row: the leader as the first slot's pilot, then 出発する.</summary>
        protected void ChooseTheLeaderAndDepart()
        {
            Key(KEY.Up);
            Key(KEY.Up);
            Key(KEY.A);
            Key(KEY.Down);
            Key(KEY.Down);
            Key(KEY.A);
        }

        /// <summary>No server: the helpers end in the connection error, and the sortie goes on to the field without one.</summary>
        protected void ToTheField()
        {
            Until(() => TopForm() is form.SubForm s && s.type_ == 1);
            Key(KEY.A);
            Until(() => TopForm() == apdat_.frmField_);
        }
    }
}
