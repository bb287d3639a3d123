/*
 * Drives FormManagerBase through TestApp.Frame and checks the lifecycle calls that each LogForm
 * appends to a shared log, one frame at a time. LogForm records every call and can return false a
 * set number of times or consume events. The log is locked on every access because the loading
 * form draws on its own thread. The tests cover push, pop, replace and reorder, the quit prompt,
 * the loading form, retries of false results, pause, placing by position, and pushes from another
 * thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using bririlin.unity.form;
using bririlin.unity.native;
using bririlin.unity.ui;
using Xunit;

namespace Tests
{
    /// <summary>Logs its calls as "name.Call"; Init, Update and Finish return false while fail_ lasts.</summary>
    public class LogForm : FormBase
    {
        /// <summary>
        /// How many more Init, Update or Finish calls return false; each call lowers it by one.
        /// </summary>
        public int fail_;
        public bool consume_;
        private readonly string name_;
        private readonly List<string> log_;

        public LogForm(string name, List<string> log) : base(0)
        {
            name_ = name;
            log_ = log;
            leftSoftLabel_ = name;
        }

        private void Add(string call)
        {
            lock (log_) log_.Add(name_ + "." + call);
        }

        private bool Ok(string call)
        {
            Add(call);
            // With fail_ at 1 the first call sees 1 and returns false, and the next sees 0 and
            // returns true; with 2, two calls fail.
            return fail_-- <= 0;
        }

        public override bool Init() => Ok("Init");
        public override bool Update() => Ok("Update");
        public override bool Finish() => Ok("Finish");
        public override void Draw(Graphics g) => Add("Draw");

        public override bool ProcessEvent(AppEvent evt)
        {
            // The event is logged by its type name; consume_ decides whether the manager treats it
            // as handled.
            Add(evt.Type.ToString());
            return consume_;
        }
    }

    public class FormStackTests
    {
        private readonly List<string> log_ = new List<string>();
        private readonly BririlinApp app_ = TestApp.Start();
        private FormManagerBase Fm => app_.GetFormManager();

        private LogForm Form(string name) => new LogForm(name, log_);

        /// <summary>
        /// One frame runs, and its calls are returned and cleared, so each assertion sees only that
        /// frame.
        /// </summary>
        private string[] Frame()
        {
            TestApp.Frame(app_);
            lock (log_)
            {
                string[] calls = log_.ToArray();
                log_.Clear();
                return calls;
            }
        }

        private bool Logged(string call)
        {
            lock (log_) return log_.Contains(call);
        }

        [Fact]
        public void StackRunsEachFormThroughItsLifecycle()
        {
            LogForm a = Form("a"), b = Form("b"), c = Form("c");
            Fm.Push(a);
            Assert.Equal(new[] { "a.Init", "a.Update", "a.Draw" }, Frame());
            Fm.Push(b);
            // Only the top form updates, but every form is drawn from the bottom up.
            Assert.Equal(new[] { "b.Init", "b.Update", "a.Draw", "b.Draw" }, Frame());
            // The soft key label comes from the top form's leftSoftLabel_.
            Assert.Equal("b", Canvas.GetInstance().GetSoftLabel(0));
            Assert.Equal(new[] { "b.Update", "b.Draw" }, Frame());
            Fm.Pop();
            // The popped form finishes before the one beneath updates in the same frame.
            Assert.Equal(new[] { "b.Finish", "a.Update", "a.Draw" }, Frame());
            Assert.Equal("a", Canvas.GetInstance().GetSoftLabel(0));
            Fm.ChangeCurrentForm(c);
            // Replacing the current form finishes the old one before the new one starts.
            Assert.Equal(new[] { "a.Finish", "c.Init", "c.Update", "c.Draw" }, Frame());
            Fm.Push(a);
            Frame();
            Fm.MoveToTop(c);
            Assert.Same(c, Fm.GetTopForm());
            Fm.MoveToDown(c);
            Assert.Same(a, Fm.GetTopForm());
            Assert.Equal(new[] { "a.Update" }, Frame());
        }

        [Fact]
        public void QuitConfirmationFinishesAllFormsOnYes()
        {
            LogForm a = Form("a"), b = Form("b");
            // b consumes events, so only b gets the Exit event.
            b.consume_ = true;
            Fm.Push(a);
            Fm.Push(b);
            Frame();
            string prompt = null;
            // ask_ answers the quit prompt in place of the platform dialog; "no" leaves the stack
            // as it was.
            BririlinPlugin.ask_ = p => { prompt = p; return "no"; };
            Fm.ShowTerminationDialog();
            Assert.Equal(new[] { "b.Update", "b.Draw" }, Frame());
            Assert.Contains("ゲームを終了します", prompt);
            BririlinPlugin.ask_ = p => "yes";
            Fm.ShowTerminationDialog();
            // On "yes" the top form gets Exit, then every form finishes from top to bottom over
            // the next two frames, leaving an empty stack.
            Assert.Equal(new[] { "b.Exit", "b.Finish", "a.Finish" }, Frame().Concat(Frame()));
            Assert.Equal(0, Fm.GetFormsNum());
        }

        [Fact]
        public void LoadingFormIsDrawnOnItsThreadUntilTheNextStep()
        {
            // The loading form runs on its own thread, so its Draw is waited for rather than read
            // after a frame.
            Fm.SetLoadingForm(Form("l"));
            Fm.StartLoading();
            Assert.True(SpinWait.SpinUntil(() => Logged("l.Draw"), 2000));
            // Pushing a form and running a frame ends loading, and the loading form then finishes
            // exactly once.
            Fm.Push(new FormBase(0));
            TestApp.Frame(app_);
            Assert.True(SpinWait.SpinUntil(() => Logged("l.Finish"), 2000));
            // The wait gives the loading thread time to log any late call, so the checks below
            // would see a Draw after Finish.
            Thread.Sleep(100);
            lock (log_)
            {
                Assert.Equal("l.Init", log_.First());
                Assert.Equal("l.Finish", log_.Last());
                Assert.Single(log_, "l.Finish");
            }
        }

        [Fact]
        public void FalseResultsAreRetriedAndPauseStopsUpdates()
        {
            LogForm a = Form("a");
            a.fail_ = 1;
            Fm.Push(a);
            // A false Init is retried in the same frame, and the form then updates and draws.
            Assert.Equal(new[] { "a.Init", "a.Init", "a.Update", "a.Draw" }, Frame());
            a.fail_ = 1;
            Assert.Equal(new[] { "a.Update", "a.Update", "a.Draw" }, Frame());
            // While paused only Draw runs.
            Fm.SetPause(true);
            Assert.Equal(new[] { "a.Draw" }, Frame());
            Fm.SetPause(false);
            Fm.Pop();
            a.fail_ = 2;
            // Both Finish tries in this frame fail, so the form stays for one more frame and
            // leaves when Finish returns true.
            Assert.Equal(new[] { "a.Finish", "a.Finish" }, Frame());
            Assert.Equal(1, Fm.GetFormsNum());
            Frame();
            Assert.Equal(0, Fm.GetFormsNum());
        }

        [Fact]
        public void PushPlacesTheFormByPosition()
        {
            LogForm a = Form("a"), b = Form("b"), c = Form("c"), d = Form("d"), e = Form("e");
            Fm.Push(a);
            Frame();
            // With a position form, Push puts the new form just above it, or just below when the
            // third argument is true.
            Fm.Push(a, b);
            Fm.Push(a, c, true);
            // c is still initialising, so it is no position: top, or bottom with before.
            Fm.Push(c, d);
            Fm.Push(c, e, true);
            // Read from index 0 at the bottom up to the top: e, c, a, b, d.
            Assert.Equal(new FormBase[] { e, c, a, b, d }, Enumerable.Range(0, Fm.GetFormsNum()).Select(Fm.GetForm));
        }

        [Fact]
        public void PushFromAnotherThreadWaitsForTheLoop()
        {
            LogForm a = Form("a"), b = Form("b");
            Fm.Push(a);
            Frame();
            // A push from another thread does not finish until a frame of the loop handles it.
            Task push = Task.Run(() => Fm.Push(b));
            Thread.Sleep(100);
            Assert.False(push.IsCompleted);
            for (int i = 0; i < 100 && !push.IsCompleted; i++)
            {
                Frame();
            }
            Assert.True(push.IsCompleted);
            Assert.Same(b, Fm.GetTopForm());
        }
    }
}
