/*
 * Checks when SaveRecorder runs saves and how it locks. A save with nothing holding it back runs
 * at once, while others wait for the app's frame loop and run in a set order. The lock counts
 * nested calls and blocks other threads. Recorder logs each OnSaveGame call as auto or manual,
 * adds " busy" when BririlinBase's reserveSaveEnable is false during the call, and can be made to
 * throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using bririlin.unity.form;
using bririlin.unity.system;
using bririlin.unity.ui;
using Xunit;

namespace Tests
{
    public class SaveTests
    {
        private class Recorder : SaveRecorder
        {
            public readonly List<string> log_ = new List<string>();
            public bool fail_;

            public Recorder() : base(true)
            {
            }

            public override void OnSaveGame(bool auto)
            {
                log_.Add((auto ? "auto" : "manual") + (BririlinBase.GetInstance().reserveSaveEnable ? "" : " busy"));
                if (fail_)
                {
                    throw new IOException("disk full");
                }
            }
        }

        private class Broken : FormBase
        {
            public Broken() : base(0)
            {
            }

            public override bool Update() => throw new InvalidOperationException();
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a freshly started app and
        /// its own Recorder.
        /// </summary>
        private readonly BririlinApp app_ = TestApp.Start();
        private readonly Recorder recorder_ = new Recorder();

        [Fact]
        public void SavesNowOrWhenTheLoopUnlocks()
        {
            recorder_.SaveGame();
            // The first SaveGame runs at once, with reserveSaveEnable false during the call and
            // true again after it.
            Assert.Equal(new[] { "manual busy" }, recorder_.log_);
            Assert.True(BririlinBase.GetInstance().reserveSaveEnable);
            // These two saves are held rather than run. On the next frame with a form on the stack
            // they run manual first, then auto, even though auto was asked for first.
            recorder_.SaveGame(true, false);
            recorder_.SaveGame(false, false);
            Assert.Single(recorder_.log_);
            app_.GetFormManager().Push(new FormBase(0));
            TestApp.Frame(app_);
            Assert.Equal(new[] { "manual busy", "manual busy", "auto busy" }, recorder_.log_);
        }

        [Fact]
        public void LockWaitsForTheHoldersLastUnlock()
        {
            bool got = false;
            recorder_.Lock();
            recorder_.Lock();
            Thread other = new Thread(() => { recorder_.Lock(); got = true; recorder_.Unlock(); });
            other.Start();
            // Lock counts its holder's calls. After one of two Unlocks, the other thread is still
            // waiting 100 ms later, and only the second Unlock lets it in.
            recorder_.Unlock();
            Thread.Sleep(100);
            Assert.False(got);
            recorder_.Unlock();
            Assert.True(other.Join(2000));
            Assert.True(got);

            // A save that throws still lets another thread take the lock once OnSaveGameEnd has
            // been called.
            recorder_.fail_ = true;
            Assert.Throws<IOException>(() => recorder_.SaveGame());
            BririlinBase.GetInstance().OnSaveGameEnd();
            other = new Thread(() => { recorder_.Lock(); recorder_.Unlock(); });
            other.Start();
            Assert.True(other.Join(2000));
        }

        [Fact]
        public void ReservedSavesRunAfterTheStepEvenWhenItFails()
        {
            BririlinBase kb = BririlinBase.GetInstance();
            FormManagerBase fm = app_.GetFormManager();
            fm.Push(new FormBase(0));
            // A reserveSave of 2 yields a manual save and then an auto save on the next frame.
            kb.reserveSave = 2;
            TestApp.Frame(app_);
            Assert.Equal(new[] { "manual busy", "auto busy" }, recorder_.log_);

            // Here a save is begun by hand and reserveSave is 1, so the Broken form's throw aborts
            // the frame. The reserved manual save then runs on Unlock(true), and reserveSaveEnable
            // is true again.
            kb.OnSaveGameBegin();
            kb.reserveSave = 1;
            fm.Push(new Broken());
            Assert.Throws<InvalidOperationException>(() => TestApp.Frame(app_));
            recorder_.Unlock(true);
            Assert.Equal("manual busy", recorder_.log_[2]);
            Assert.True(kb.reserveSaveEnable);
        }
    }
}
