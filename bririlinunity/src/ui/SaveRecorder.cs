/*
 * Coordinates game saves. Each constructed subclass becomes the shared instance, and SaveGame runs
 * the subclass's OnSaveGame on the UI thread between the game's begin and end hooks. A save
 * requested without immediate is only flagged, manual and auto separately, and runs when Unlock is
 * called with forced set. Lock and Unlock form a reentrant lock owned by a thread, which SaveGame
 * holds during the save.
 */
using System;
using System.Threading;
using java.lang;
using bririlin.unity.system;
using bririlin.unity.util;
using bririlin.common.cfg;
namespace bririlin.unity.ui{
public abstract class SaveRecorder
{
  protected static SaveRecorder objectInstance_;
  private bool existAutoSave_;
  private JThread lockThread_;
  private int lockThreadCount_;
  public abstract void OnSaveGame(bool auto);
  private long[] lastSaveTime_ = new long [2];
  private bool[] saveReserve_ = new bool [2];
  private object SaveGame_lock = new object();
  private readonly object lockState_ = new object();
  protected SaveRecorder(bool existAutoSave)
  {
    objectInstance_ = this;
    this.existAutoSave_ = existAutoSave;
  }

  public static SaveRecorder GetInstance()
  {
    return objectInstance_;
  }

  public void SaveGame()
  {
    SaveGame(false, true/*DEFAULT*/);
  }

  public void SaveGame(bool auto)
  {
    SaveGame(auto, true/*DEFAULT*/);
  }

  public void SaveGame(bool auto, bool immediate)
  {
    IApplication.GetCurrentApp().RunOnUiThread(() => {
        lock(SaveGame_lock) {
            if(!immediate) {
                // Index 0 is a manual save and 1 an auto save; repeated reservations of one kind
                // collapse into a single save.
                saveReserve_[auto ? 1 : 0] = true;
                return;
            }
            Lock();
            BririlinBase kb = BririlinBase.GetInstance();
            try {
                kb.OnSaveGameBegin();
                OnSaveGame(auto);
                kb.OnSaveGameEnd();
            }
            finally {
                Unlock();
            }
        }
    }, true);
  }

  /// <summary>
  /// Polls every 10 ms until the lock is free or already held by this thread. The owning thread may
  /// take it again, which raises the count.
  /// </summary>
  public void Lock()
  {
    JThread cur = JThread.CurrentThread();
    while (true)
    {
      lock(lockState_)
      {
        if (lockThreadCount_ <= 0 || lockThread_ == cur)
        {
          lockThread_ = cur;
          lockThreadCount_++;
          return;
        }
      }
      try
      {
        JThread.Sleep(10L);
      }
      catch (ThreadAbortException e) {
      }
    }
  }

  public void Unlock() 
  {
      Unlock(false);
  }

  public void Unlock(bool forced)
  {
    lock(lockState_)
    {
      lockThreadCount_--;
      if ((lockThreadCount_ <= 0) || (forced))
      {
        lockThreadCount_ = 0;
        lockThread_ = null;
      }
    }
    // A forced unlock releases the lock fully and then runs each reserved save once, clearing its
    // flag first. Failures are logged only when Config.PRINT is set.
    if (forced) {
      for(int i = 0; i < saveReserve_.Length; i++) {
        if(saveReserve_[i]) {
          try {
            saveReserve_[i] = false;
            SaveGame(i == 1, true);
          }
          catch(Exception e) {
            if(Config.PRINT) {
              Log.Info(e);
            }
          }
        }
      }
    }
  }
}
}
