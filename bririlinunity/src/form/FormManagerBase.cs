/*
 * Runs a stack of forms as a game loop. The vector formStack_ holds forms from bottom (index 0) to
 * top, and each form carries a formProcMode_ that moves through the MODE_ constants. Execute runs
 * passes that finish and initialise forms, update only the top form, then open a slot where other
 * threads may change the stack; OnDraw paints the surfaces and sends the top form back for its
 * next update. Push, Pop and ChangeCurrentForm, when called from another thread, first park the
 * loop thread through BeginSynchronize and release it with EndSynchronize. A separate thread
 * running Run paints a loading form until the loop clears it, and saves reserved on BririlinBase
 * are run after each pass.
 */
using System;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.ui;
using bririlin.unity.surface;
using java.io;
using bririlin.unity.system;

namespace bririlin.unity.form
{
	/**
	 * FormManagerクラスは、Formの管理を行い、Formの起動やイベントの発行処理を行うクラスです。<br>
	 *
	 */
	public class FormManagerBase
		: JRunnable
	{
		/// <summary>
		/// Form lifecycle: a pushed form starts in INIT, ExecuteInitAndFinish moves it to PREUPDATE
		/// once Init returns true, the loop moves the top form to UPDATE and then to DRAW once
		/// Update returns true, and OnDraw sets it back to PREUPDATE; FINISH marks a form that
		/// leaves the stack once its Finish returns true.
		/// </summary>
		internal const int MODE_INIT = 0;
		internal const int MODE_PREUPDATE = 1;
		internal const int MODE_UPDATE = 2;
		internal const int MODE_DRAW = 3;
		internal const int MODE_FINISH = 4;

		/** 実行を再開するかを保持 */
		protected bool resume_;
		/** 描画の必要があるかを保持 */
		protected bool drawskip_;
		/** 読み込みフォーム */
		protected FormBase loadingForm_ = null;
		/** 印刷フォーム */
		protected FormBase printForm_ = null;
		/** スレッド */
		protected JThread th_ = null;

		/** フォームスタック */
		protected Vector formStack_ = new Vector();
		/** 再描画リクエスト */
		protected bool drawall_ = true;
		/** ソフトラベルの更新を行うか */
		protected bool softlabel_ = true;
		/** 現在実行中のフォーム */
		protected FormBase currentForm_ = null;
		/** 終了ダイヤログの表示 */
		protected bool showTerminationDialog_ = false;
		/** 終了を行うかを保持 */
		protected bool termination_ = false;
		/** ポーズリクエスト */
		protected bool pause_ = false;
		/** タッチポーズリクエスト */
		protected bool pauseToast_ = false;
		/** surfaceの変更 */
		protected bool surfaceChanged_ = false;
		/** 自動GCの最終時刻 */
		protected long lastGcTime_;
		/** gc実行回数 */
		protected long execGcTime_ = 0;
		/** フォームの同期 */
		protected bool requestSynchronize_ = false;
		/** フォームの同期（内部） */
		protected bool synchronizing_ = false;
		/** メインスレッド */
		protected JThread thread_;
		/** サービス（ネット、センサー等の非同期処理）を実行中 */
		protected bool serviceUpdate_ = false;
		/** 最終キーガードの状態（状態変化検出用） */
		protected bool lastKeyguard_ = false;
        /** 最終の可視状態（状態変化検出用） */
        protected bool lastVisibleActivity_ = true;

        /** 終了イベントを通知済み */
        protected bool notifiedExitEvent_ = false;

		/// <summary>
		/// Index 0 is the bottom form and GetFormsNum() - 1 is the top form.
		/// </summary>
		public FormBase GetForm(int index)
		{
			return (FormBase)formStack_.ElementAt(index);
		}

		/// <summary>
		/// Returns -1 when the form is not on the stack.
		/// </summary>
		public int GetFormIndex(FormBase form)
		{
			return formStack_.IndexOf(form);
		}

		protected FormManagerBase()
		{
		}

		/**
		 * アクティブなフォームを指定します。<br>
		 * @param form アクティブにしたいフォーム
		 * @return フォーム起動成功時はtrue、失敗時はfalse
		 */
		public bool ChangeCurrentForm(FormBase form)
		{
			// Once termination has begun, the call reports success without touching the stack.
			if (termination_)
			{
				return true;
			}
			// The handshake is used only when the loop thread is known and the caller is another
			// thread. The loop thread must not call BeginSynchronize, because only it sets
			// synchronizing_, so it would spin forever waiting for itself.
			bool activeThread = false;
			if (thread_ != null && thread_ != JThread.CurrentThread())
			{
				activeThread = true;
			}

			if (activeThread)
			{
				BeginSynchronize();
			}
			try
			{
				int index = formStack_.IndexOf(form);
				if (index != -1)
				{
					formStack_.RemoveElementAt(index);
				}
				// Every form left on the stack is marked FINISH, so the next ExecuteInitAndFinish
				// finishes and removes them. Example: with [A, B, C], ChangeCurrentForm(B) gives
				// [A, C, B], with A and C finishing and B keeping its mode.
				for (int i = 0; i < formStack_.Size(); i++)
				{
					FormBase currentform = (FormBase)formStack_.ElementAt(i);
					currentform.formProcMode_ = MODE_FINISH;
				}

				// A new form goes through Push, which sets it to INIT. A form already on the stack
				// is appended at the top again with its current mode, so it is not initialised a
				// second time.
				if (index == -1)
				{
                    Push(form);
				}
				else
				{
					// レイヤー順を変えない方が良いと判断
					// フォームスタックに追加
					formStack_.AddElement(form);
					Canvas canvas = Canvas.GetInstance();
					canvas.SetSoftLabel(form.leftSoftLabel_, form.rightSoftLabel_, form.softLabel3_, form.softLabel4_);
				}

                return true;
            }
			finally
			{
				if (activeThread)
				{
					EndSynchronize();
				}
			}
		}

		/**
		 * フォームを起動（スタックにプッシュ）します。<br>
		 * @param form 起動するフォーム
		 * @return フォーム起動成功時はtrue、失敗時はfalse
		 */
		public bool Push(FormBase form)
		{
			return Push(null, form);
		}

		public bool Push(FormBase position, FormBase form)
		{
			return Push(position, form, false);
		}

        /// <summary>
        /// フォームを起動（スタックに挿入）します
        /// </summary>
        /// <param name="position"></param>
        /// <param name="form"></param>
        /// <param name="before">trueならpositionの前にformを挿入、falseならpositingの後にformを挿入</param>
        /// <returns></returns>
		public bool Push(FormBase position, FormBase form, bool before)
		{
			// Same early success and thread handshake as ChangeCurrentForm.
			if (termination_)
			{
				return true;
			}
			bool activeThread = false;
			if (thread_ != null && thread_ != JThread.CurrentThread())
			{
				activeThread = true;
			}

			if (activeThread)
			{
				BeginSynchronize();
			}
			try
			{
				// A form already on the stack is taken out and reinserted with its mode kept; only
				// a form that was not found is reset to INIT below.
				int index = formStack_.IndexOf(form);
				if (index != -1)
				{
					formStack_.RemoveElementAt(index);
				}
                int positionIndex = -1;
                // position counts only while it is running, meaning neither INIT nor FINISH.
                // Otherwise positionIndex stays -1, and the form goes to the bottom when before is
                // true or to the top when it is false.
                if (position != null && position.formProcMode_ != MODE_INIT && position.formProcMode_ != MODE_FINISH)
                {
                    positionIndex = formStack_.IndexOf(position);
                }

				if (index == -1)
				{
					form.formProcMode_ = MODE_INIT;
				}
                // push
                if (before)
                {
                    if (positionIndex == -1)
                    {
                        positionIndex = 0;
                    }
                    // Example: with [A, B, C] and a running B, before=true inserts at 1 and gives
                    // [A, form, B, C], while before=false inserts at 2 and gives [A, B, form, C].
                    formStack_.InsertElementAt(form, positionIndex);
                }
                else if (positionIndex != -1)
                {
                    formStack_.InsertElementAt(form, positionIndex + 1);
                }
                else
                {
                    formStack_.AddElement(form);
                }
				// Requests a full repaint, so the lower forms are drawn again on the next frame,
				// not only the top one.
				DrawAllForms();
				// one は表示ラベル削除
				if (formStack_.Size() == 1 || ((FormBase)formStack_.FirstElement()).formProcMode_ == MODE_FINISH)
				{
					Canvas canvas = Canvas.GetInstance();
					canvas.SetSoftLabel("", "", null, null);
				}

				// The stack cannot be empty here, so GetTopForm returns a form, and the soft
				// labels end as that top form's labels, which belong to the new form only when it
				// landed on top.
				FormBase currentForm = GetTopForm();
				Canvas c = Canvas.GetInstance();
				c.SetSoftLabel(currentForm.leftSoftLabel_, currentForm.rightSoftLabel_,
					currentForm.softLabel3_, currentForm.softLabel4_);

                form.formManager_ = this;
			}
			finally
			{
				if (activeThread)
				{
					EndSynchronize();
				}
			}

            return true;
		}

		/**
		 * アクティブなフォームを終了します。<br>
		 *
		 * @return 終了成功時はtrue、失敗時はfalse
		 */
		public bool Pop()
		{
			return Pop(null);
		}

		/**
		 * 指定したフォームを終了します。<br>
		 * @param form 終了させたいフォーム
		 * @return 終了成功時はtrue、失敗時はfalse
		 */
		public bool Pop(FormBase form)
		{
			// An empty stack returns success at once, before any handshake.
			if (formStack_.Size() == 0)
			{
				return true;
			}

			bool activeThread = false;
			if (thread_ != null && thread_ != JThread.CurrentThread())
			{
				activeThread = true;
			}

			if (activeThread)
			{
				BeginSynchronize();
			}

			try
			{
				// With no form given, the top form is the one that is ended.
				if (form == null)
				{
					form = (FormBase)formStack_.LastElement();
				}
				// The form stays on the stack until ExecuteInitAndFinish runs its Finish; marking
				// it is all that happens here.
				form.formProcMode_ = MODE_FINISH;
				DrawAllForms();
                // With more than one form, the highest form that is not finishing supplies the
                // soft labels. If that form has already drawn (DRAW), it is put back to PREUPDATE
                // so the loop updates it on the next pass; a form in INIT, PREUPDATE or UPDATE
                // keeps its mode.
                if (formStack_.Size() > 1)
                {
				    Canvas canvas = Canvas.GetInstance();
                    for (int i = formStack_.Size() - 1; i >= 0; i--)
				    {
					    form = (FormBase) formStack_.ElementAt(i);
					    if (form.formProcMode_ != MODE_FINISH)
					    {
						    canvas.SetSoftLabel(form.leftSoftLabel_, form.rightSoftLabel_, form.softLabel3_, form.softLabel4_);
						    if (form.formProcMode_ != MODE_DRAW)
						    {
							    // updateやfinishが呼び出されていた場合
							    break;
						    }
						    form.formProcMode_ = MODE_PREUPDATE;
						    break;
					    }
				    }
                }
			}
			finally
			{
				if (activeThread)
				{
					EndSynchronize();
				}
			}

            return true;
		}

		/**
		 * 初期化処理と終了処理の実行<br>
		 *
		 */
		private void ExecuteInitAndFinish()
		{
            // Runs every pending Finish and then every pending Init in one call. currentForm_
            // points at the form being called, so GetCurrentForm returns it, and it is cleared in
            // finally even when the call throws.
            Canvas canvas = Canvas.GetInstance();
            IApplication app = IApplication.GetCurrentApp();
            SurfaceManagerBase stManager = canvas.GetSurfaceManager();

            // 終了処理
			for (int i = formStack_.Size() - 1; i >= 0; i--)
			{
				// The walk goes from top to bottom, so RemoveElementAt(i) only shifts forms that
				// have already been visited.
				FormBase form = (FormBase) formStack_.ElementAt(i);
				if (form.formProcMode_ == MODE_FINISH)
				{
					try
					{
						currentForm_ = form;
						// A form leaves the stack only when Finish returns true and the form is
						// still in FINISH. When Finish returns false, the form stays marked and
						// Finish is called again on the next call.
						if (form.Finish())
						{
							// 終了
							if (form.formProcMode_ == MODE_FINISH)
							{
								formStack_.RemoveElementAt(i);
							}
						}
					}
					finally
					{
						currentForm_ = null;
					}
                    // After each finished form, the touch components of game surfaces and the key
                    // buffer are cleared, so input aimed at the old form does not reach the next
                    // one.
                    if (stManager != null)
                    {
                        // タッチ情報の残り
                        Vector<SurfaceBase> surfaceList = stManager.GetSurfaceList();
                        for (int j = 0; j < surfaceList.Size(); j++)
                        {
                            SurfaceBase surface = surfaceList.ElementAt(j);
                            if (surface.IsGameSurface())
                            {
                                surface.ClearTouchComponent();
                            }
                        }
                    }
                    // キーの残り
                    canvas.ClearKeyBuffer();
                }
			}

			// Init runs bottom to top after all removals, so a form pushed during a Finish call is
			// also initialised in this call.
			for (int i = 0; i < formStack_.Size(); i++)
			{
				FormBase form = (FormBase) formStack_.ElementAt(i);
				if (form.formProcMode_ == MODE_INIT)
				{
					try
					{
						currentForm_ = form;
						// Init returning true moves the form to PREUPDATE unless Init itself
						// changed its mode. Returning false leaves the form in INIT, so Init runs
						// again next time.
						if (form.Init())
						{
							// 終了
							if (form.formProcMode_ == MODE_INIT)
							{
								form.formProcMode_ = MODE_PREUPDATE;
							}
						}
					}
					finally
					{
						currentForm_ = null;
				}
                    if (stManager != null)
                    {
                        // タッチ情報の残り
                        Vector<SurfaceBase> surfaceList = stManager.GetSurfaceList();
                        for (int j = 0; j < surfaceList.Size(); j++)
                        {
                            SurfaceBase surface = surfaceList.ElementAt(j);
                            if (surface.IsGameSurface())
                            {
                                surface.ClearTouchComponent();
                            }
                        }
                    }
                    // キーの残り
                    canvas.ClearKeyBuffer();
                }
			}
		}

		/**
		 * ゲームループを実行します。<br>
		 *
		 */
		public bool Execute()
		{
            // Runs passes until one returns true. _execute returns false after the top form's
            // Update, or when a service update replaced the top form, so the next pass follows at
            // once with no OnDraw from this method in between.
            bool result;
            do
            {
                result = _execute();
            } while (!result);
            return true;
        }
		private bool _execute()
		{
            // The base object may be null; every use below checks for that.
            BririlinBase kairobase = BririlinBase.GetInstance();

            try
			{
                // Recorded on each pass so that Push, Pop and ChangeCurrentForm can tell callers
                // on other threads apart from the loop thread.
                thread_ = JThread.CurrentThread();

				Canvas canvas = Canvas.GetInstance();
                IApplication app = IApplication.GetCurrentApp();
                // An empty stack or a terminating application ends the pass at once; termination
                // also drops every form without calling Finish.
                if (formStack_.Size() == 0)
				{
                    return true;
				}

                // アプリ停止検出
                if (app.IsTermination())
                {
                    formStack_.RemoveAllElements();
                    return true;
                }

                SoundPlayer spsnd = SoundPlayer.GetInstance();
                SaveRecorder ptsaveu = SaveRecorder.GetInstance();

                // keyguard状態検査
                bool keyguard = false;
                // 実行中か検査
                bool isVisibeApp = app.Visibe();
                // Events are raised only when a SaveRecorder exists. Hidden is raised only on the
                // change from visible to hidden, because the last state is compared before it is
                // stored.
                if (ptsaveu != null)
				{
					if (keyguard != lastKeyguard_)
					{
						if (keyguard)
						{
                            ProcessEvent(AppEventType.Sleep);
                        }
					}
					if (isVisibeApp != lastVisibleActivity_ && !isVisibeApp)
					{
                        ProcessEvent(AppEventType.Hidden);
                    }
                }
                lastKeyguard_ = keyguard;
                lastVisibleActivity_ = isVisibeApp;
                // While the app is hidden, sound is suspended and the pass sleeps 100 ms and ends,
                // so no form runs; sound resumes on the first visible pass.
                if (keyguard || !isVisibeApp)
				{
					// 一時停止する
					spsnd.Suspend();
                    IApplication.Sleep(100);
					return true;
				}
				spsnd.Resume();

                SurfaceManagerBase stManager = canvas.GetSurfaceManager();

                // 領域確保（ロックにしたい）
                if (ptsaveu != null)
                {
                    // The recorder is locked here and unlocked with Unlock(true) only where the
                    // pass reaches its end.
                    ptsaveu.Lock();
				}

				// resume状態だった場合は、resumeを呼ぶ
				if (resume_)
				{
					FormBase form = (FormBase) formStack_.LastElement();
					try
					{
						currentForm_ = form;
						if (form.Resume())
						{
							resume_ = false;
						}
					}
					finally
					{
						currentForm_ = null;
					}
				}
                // First run of pending Finish and Init, so forms pushed or popped since the last
                // pass are settled before the dialog and events.
                ExecuteInitAndFinish();

				// 読み込みフォームの処理
				if (loadingForm_ != null)
				{
					// Clearing the loading form also ends the Run loop, which polls loadingForm_.
					SetLoadingForm(null);
				}

				// 終了要求を行った場合
				if (app.IsTermination())
				{
					formStack_.RemoveAllElements();
                    return true;
                }

				// 終了ダイヤログの表示
				if (showTerminationDialog_)
				{
					// If the dialog confirms, Exit is sent, every form is marked FINISH and the
					// pass ends. RemoveAllForms sends Exit again, and notifiedExitEvent_ drops
					// that second one.
					showTerminationDialog_ = false;
					if (DoTerminationDialog())
					{
                        ProcessEvent(AppEventType.Exit);
                        termination_ = true;
                        RemoveAllForms();
                        return true;
                    }
				}

                // DoEvents runs only when the stack is empty or the top form waits in PREUPDATE,
                // so events are not processed while a form sits in INIT, UPDATE, DRAW or FINISH.
                if (stManager != null)
                {
                    bool eventskip = true;
                    if (formStack_.Size() > 0)
                    {
                        FormBase form = (FormBase)formStack_.LastElement();
                        if (form.formProcMode_ != MODE_PREUPDATE)
                        {
                            eventskip = false;
                        }
                    }
                    if (eventskip)
                    {
                        // キータイピング等の時間を確保
                        stManager.DoEvents();
                    }
                }

                // Second run, for forms changed by the dialog or by DoEvents.
                ExecuteInitAndFinish();

                // While paused, only the key state is settled; no form is updated, and the pass
                // goes on to its end.
                if (pause_)
                {
                    PreUpdate();
                }
                // pause状態でない場合
                else
				{
                    // serviceUpdate_ limits the base Update to one call per cycle of passes: it
                    // stays true across passes that return false and is cleared only at the end of
                    // a full pass.
                    if (!serviceUpdate_)
                    {
                        serviceUpdate_ = true;

                        // サービスの処理
                        FormBase form = GetTopForm();
                        if (kairobase != null)
                        {
                            kairobase.Update();
                        }
                        // If the service work changed the top form, the pass is rerun so the new
                        // form is handled first.
                        if (form != GetTopForm())
                        {
                            return false;
                        }
                    }

					// Every form below the top has its count of successive updates reset to 0.
					for (int i = 0; i < formStack_.Size() - 1; i++)
					{
						FormBase form = (FormBase) formStack_.ElementAt(i);
						form.continuousUpdate_ = 0;
					}

					// 一番上のフォームの更新
					if (formStack_.Size() > 0)
					{
						FormBase form = (FormBase) formStack_.LastElement();
						// A form in PREUPDATE gets PreUpdate and moves to UPDATE in the same pass.
						if (form.formProcMode_ == MODE_PREUPDATE)
						{
							// プレアップデート
							PreUpdate();
							form.formProcMode_ = MODE_UPDATE;
						}
						if (form.formProcMode_ == MODE_UPDATE)
						{
							try
							{
								currentForm_ = form;
								// Update returning true moves the form to DRAW unless Update
								// changed its mode. Returning false keeps the form in UPDATE, so
								// it runs again on the next pass.
								if (form.Update())
								{
									// 更新成功
									if (form.formProcMode_ == MODE_UPDATE)
									{
										form.formProcMode_ = MODE_DRAW;
									}
								}
							}
							finally
							{
								currentForm_ = null;
							}
							//formの更新回数カウント
                            form.continuousUpdate_++;
                            // Returning false makes Execute start another pass. There, a form in
                            // DRAW skips both checks above and the pass reaches its end, while a
                            // form still in UPDATE is updated again.
                            return false;
                        }
					}
                }

				// 実行終了
				if (ptsaveu != null)
				{
                    ptsaveu.Unlock(true);
                }

                Updated();
                serviceUpdate_ = false;

                // 同期処理/スレッド切り替え
                while (requestSynchronize_)
				{
					// A BeginSynchronize on another thread waits for this flag. While the request
					// stands, the loop thread sleeps in 1 ms steps, and another thread can change
					// the stack.
					synchronizing_ = true;
					// ここにいる間は画面描画を行わない
					while (requestSynchronize_)
					{
						try
						{
							JThread.Sleep(1L);
						}
						catch (Exception)
						{
						}
					}
					// After release, the loop thread yields and sleeps 10 ms; the outer while
					// picks up any new request that arrived meanwhile.
					synchronizing_ = false;
					try
					{
						// 同期完了後に、他スレッドでの描画処理やバックライト呼び出しが入らないようにする
						JThread.Yield();
						JThread.Sleep(10L);
					}
					catch (Exception)
					{
					}
				}

                if (app.IsTermination())
                {
                    formStack_.RemoveAllElements();
                }

                return true;
			}
			catch (Exception e)
			{
                // Before the exception is rethrown, saving is forced on so that the finally block
                // below still runs a pending save.
                if (kairobase != null)
                {
                    // エラー保存しない
                    if (!kairobase.reserveSaveEnable)
                    {
                        // エラー保存を強制的に有効にします
                        kairobase.reserveSaveEnable = true;
                    }

                }

				throw e;
			}
			finally
			{
				// 時間のかかる処理は、直後のフレームで行う
                if (kairobase != null && kairobase.reserveSaveEnable)
                {
                    // reserveSave 1 runs Save and 2 runs SaveAll; any other value does nothing.
                    // The value is cleared before the attempts, so after three failed tries, each
                    // followed by a GC and a 500 ms sleep, the request is dropped.
                    if (kairobase.reserveSave != 0)
                    {
                        int reserveSave = kairobase.reserveSave;
                        kairobase.reserveSave = 0;
                        // 3回までやって見る
                        for (int i = 0; i < 3; i++)
                        {
                            // リトライする
                            try
                            {
                                if (reserveSave == 1)
                                {
                                    kairobase.Save();
                                }
                                else if (reserveSave == 2)
                                {
                                    kairobase.SaveAll();
                                }
                                break;
                            }
                            catch (Exception)
                            {
                                JSystem.Gc();
                                JThread.Sleep(500L);
                            }
                        }
                    }
                }
            }
        }

        /**
		 * 描画を行います。<br>
		 * 呼び出し頻度は指定したフレームレートによって異なります。<br>
		 *
		 */
        public virtual void OnDraw()
        {
            // Runs apart from the update passes; an empty stack draws nothing and leaves every
            // flag as it is.
            Canvas canvas = Canvas.GetInstance();
            SurfaceManagerBase stManager = canvas.GetSurfaceManager();

            if (formStack_.Size() == 0)
			{
				return;
			}

			PreDraw();

			// Example: with checkCount_ at int.MaxValue - 1, the sum is int.MaxValue and the
			// remainder is 0, so the counter wraps to 0 without overflowing.
			if (Config.COUNT_ENABLE)
			{
                Config.drawImageCount_ = 0;
                Config.drawStringCount_ = 0;
                Config.drawShapeCount_ = 0;
                Config.drawImageArea_ = 0;
                Config.drawSourceImageArea_ = 0;
                // オーバーフロー対策
                Config.checkCount_ = (Config.checkCount_ + 1) % int.MaxValue;
            }
            if (stManager != null)
            {
                // Touch components are cleared every frame and registered again while the surfaces
                // draw, between BeginTouchRegist and EndTouchRegist.
                stManager.ClearTouchComponent();
            }

            // 描画強制スキップ
            if (!drawskip_)
			{
                if (stManager != null)
                {
                    stManager.AdjustSurfaceLayout();
                }
                // When BeginPaint returns no Graphics, nothing is painted, and surfaceChanged_
                // stays set for a later frame.
                Graphics g = canvas.BeginPaint();
                if (g != null)
                {
                    if (surfaceChanged_)
                    {
                        DrawAllForms();
                        surfaceChanged_ = false;
                    }
                    if (stManager != null)
                    {
                        stManager.BeginTouchRegist(g);
                    }
                    if (stManager != null)
                    {
                        stManager.Draw(g);
                    }

                    // The print form is drawn over the surfaces, before component drawing.
                    if (printForm_ != null)
                    {
                        DrawPrintForm(g);
                    }

                    if (stManager != null)
                    {
                        stManager.EndTouchRegist(g);
                    }
                    if (stManager != null)
                    {
                        stManager.DrawComponents(g);
                    }

                    canvas.EndPaint();
                }
			}

            // After a draw, the top form goes back to PREUPDATE so it updates on the next step,
            // its count of updates without a draw from 0; forms still initialising or finishing keep their mode.
            if (formStack_.Size() > 0)
			{
                FormBase form = (FormBase)formStack_.LastElement();
                if (form.formProcMode_ != MODE_INIT && form.formProcMode_ != MODE_FINISH)
				{
					form.formProcMode_ = MODE_PREUPDATE;
					form.continuousUpdate_ = 0;
				}
			}

			// A DrawSkip request holds for one OnDraw call only.
			drawskip_ = false;

            Drawn();

            // ----- ここから ---------
            // ここでremoveAllFormsを行うのは
            // ゲーム終了処理とonFormManager呼び出ししていないイベント対応
            // wqw-ls03で着信後にメールを開く時に発生
            if (IApplication.GetCurrentApp().IsTermination())
            {
                formStack_.RemoveAllElements();
            }
			// ----- ここまで ---------
		}

        /// <summary>
        /// 終了前にダイヤログを出す場合はオーバーライド
        /// </summary>
        /// <returns>終了させる場合はtrue、アプリを続行する場合はfalse</returns>
        protected virtual bool DoTerminationDialog()
        {
            // The default confirmation ends the game only when Show returns 4; any other result
            // keeps it running.
            Dialog terminateDialog = new Dialog(3, "確認");
            terminateDialog.SetText("ゲームを終了します");
            if (terminateDialog.Show() == 4)
            {
                return true;
            }
            return false;
        }

		/**
		 * ゲームを再開する時に呼び出す<br>
		 * pause状態なら、再度ゲームループが動き出す。<br>
		 *
		 */
		public virtual void Resume()
		{
			// The top form's Resume runs on the next pass. Leftover touch and key input is dropped
			// so that it does not reach the resumed form.
			resume_ = true;

            Canvas canvas = Canvas.GetInstance();
            SurfaceManagerBase stManager = canvas.GetSurfaceManager();
            if (stManager != null)
            {
                stManager.ClearTouchComponent();
            }
            canvas.ClearKeyBuffer();
		}

		/**
		 * 全フォームの再描画を要求します。<br>
		 *
		 */
		public void DrawAllForms()
		{
			DrawAllForms(false);
		}

        public void DrawAllForms(bool flush)
        {
			drawall_ = true;
		}

		/**
		 * 画面描画をスキップさせます。<br>
		 *
		 */
		public void DrawSkip()
		{
			// The next OnDraw skips painting and then clears the flag.
			drawskip_ = true;
		}

		/**
		 * 画面描画スキップの状態検査<br>
		 * @return trueならスキップ要求ありで、次のループでは描画しない。
		 */
		public bool IsDrawSkip()
		{
			return drawskip_;
		}

		/**
		 * ゲームループの処理前に実行される
		 * @nowrap
		 */
		protected virtual void PreUpdate()
		{
            // Runs before the top form's Update, and on its own while paused.
            Canvas canvas = Canvas.GetInstance();
			// キー描画状態初期化
			canvas.DecideKeyState();
		}

		/**
		 * ゲームループの最後に実行される
		 * @nowrap
		 */
		protected virtual void Updated()
		{
            Canvas canvas = Canvas.GetInstance();
			// softlabel_ set to false skips one soft-label update, as MoveToTop and MoveToDown
			// request; it is set back to true on every pass.
			if (softlabel_)
			{
				canvas.UpdateSoftLabel();
			}
			softlabel_ = true;

            Canvas.BackLight(true);
		}

		/**
		 * 描画処理前に呼ばれるメソッド<br>
		 *
		 */
		protected virtual void PreDraw()
		{
		}

		/**
		 * 描画終了時に呼ばれるメソッド。<br>
		 *
		 */
		protected virtual void Drawn()
		{
		}

		public int GetFormsNum()
		{
			return formStack_.Size();
		}

		/**
		 * 最上位フォームを取得します<br>
		 * @return フォーム
		 */
		public FormBase GetTopForm()
		{
			// フォームサイズが0ならnull
			if (formStack_.Size() == 0)
			{
				return null;
			}
			return (FormBase)formStack_.LastElement();
		}

		/**
		 * 最下位フォームを取得します。<br/>
		 * @return フォーム
		 */
		public FormBase GetDownForm()
		{
			// フォームサイズが0ならnull
			if (formStack_.Size() == 0)
			{
				return null;
			}
			return (FormBase)formStack_.FirstElement();
		}

        /// <summary>
        /// 全フォームを終了させます<br/>
        /// </summary>
        /// <returns>常にtrueを返します</returns>
		public bool RemoveAllForms()
		{
            // Sends Exit first, at most once through notifiedExitEvent_, then only marks the
            // forms; they leave the stack as ExecuteInitAndFinish finishes them.
            ProcessEvent(AppEventType.Exit);

			for (int i = 0; i < formStack_.Size(); i++)
			{
				FormBase form = (FormBase)formStack_.ElementAt(i);
				form.formProcMode_ = MODE_FINISH;
			}

			return true;
		}

		/**
		 * 現在アクティブなフォームを取得します
		 * @return フォーム
		 */
		public FormBase GetCurrentForm()
		{
			// During a form's Init, Finish, Resume, Update or Draw, this is that form. Outside
			// those calls it falls back to the top form, or to null on an empty stack.
			if (currentForm_ == null)
			{
				return GetTopForm();
			}
			return currentForm_;
		}

		/**
		 * 指定したフォームを最前面にもっていきます。<br>
		 * @param form 指定フォーム
		 */
		public void MoveToTop(FormBase form)
		{
			// The form keeps its mode. The next draw is skipped, a full repaint is requested, and
			// the next soft-label update is held back so the labels set here stay.
			formStack_.RemoveElement(form);
            formStack_.AddElement(form);
			Canvas canvas = Canvas.GetInstance();
			canvas.SetSoftLabel(form.leftSoftLabel_, form.rightSoftLabel_, form.softLabel3_, form.softLabel4_);
			DrawSkip();
			DrawAllForms();
			softlabel_ = false;
		}

		/**
		 * 指定したフォームを最背面にもっていきます。<br>
		 * @param form 指定フォーム
		 */
		public void MoveToDown(FormBase form)
		{
			formStack_.RemoveElement(form);
			formStack_.InsertElementAt(form, 0);
			Canvas canvas = Canvas.GetInstance();
			// The soft labels come from whichever form is now on top, which is the moved form only
			// when it is the only one.
			form = (FormBase) formStack_.LastElement();
			canvas.SetSoftLabel(form.leftSoftLabel_, form.rightSoftLabel_, form.softLabel3_, form.softLabel4_);
			DrawSkip();
			DrawAllForms();
			softlabel_ = false;
		}
        

		/**
		 * ロードフォームを設定します。<br>
		 *
		 * @param form ロード用フォーム
		 */
		public void SetLoadingForm(FormBase form)
		{
			// The old loading form is finished here only when no loading thread is running; a
			// running Run finishes the form it captured itself.
			if (th_ == null)
			{
				if (loadingForm_ != null)
				{
					try
					{
						loadingForm_.Finish();
					}
					catch (Exception)
					{
					}
				}
			}
			loadingForm_ = form;
			if (loadingForm_ == null)
			{
				return;
			}
			try
			{
				// Errors from Init are ignored, as are those from Finish above.
				loadingForm_.Init();
			}
			catch (Exception)
			{
			}
		}

        /// <summary>
        /// 印刷フォームを設定します。<br/>
        /// </summary>
        /// <param name="form">印刷フォーム</param>
        public void SetPrintForm(FormBase form)
        {
            // Unlike the loading form, exceptions from Finish and Init pass through here.
            if (printForm_ != null)
            {
                printForm_.Finish();
            }
            printForm_ = form;
            if (printForm_ != null)
            {
                printForm_.Init();
            }
        }

		/**
		 * ロード用のスレッドを開始させます。<br>
		 *
		 */
		public void StartLoading()
		{
			// The thread runs Run, which draws loadingForm_ until it becomes null.
			th_ = new JThread(this);
			th_.Start();
		}

		public void Run()
		{
			// The form present at start is captured so it can be finished after the loop, even
			// though loadingForm_ is null by then. Errors in a frame are ignored, and each frame
			// drawn is followed by a 50 ms sleep.
			FormBase currentLoadingForm = loadingForm_;
			while (loadingForm_ != null)
			{
				try
				{
					Canvas canvas = Canvas.GetInstance();
					Graphics g = canvas.BeginPaint();
					loadingForm_.Draw(g);
					if (printForm_ != null)
					{
						DrawPrintForm(g);
					}
					canvas.EndPaint();
					JThread.Sleep(50L);
				}
				catch (Exception)
				{
				}
			}
			try
			{
				if (currentLoadingForm != null)
				{
					currentLoadingForm.Finish();
				}
			}
			catch (Exception)
			{
			}


			// Clearing th_ lets SetLoadingForm finish old loading forms itself again.
			th_ = null;
		}
		/**
		 * 印刷物を作成します。
		 * @param g
		 */
		private void DrawPrintForm(Graphics g)
		{
			// The origin and clip are reset, so the print form draws in full-screen coordinates
			// whatever state the surfaces left.
			g.SetOrigin(0, 0);
			g.ClearClip();
			try
			{
				printForm_.Draw(g);
			}
			catch (Exception)
			{

			}

		}

		/**
		 * 指定したフォームが有効かどうか検査する。<br>
		 * 
		 * @param form 有効かチェックしたいフォーム
		 * @return 有効ならtrue、無効ならfalse
		 */
		public bool CheckUsable(FormBase form)
		{
			// Only FINISH counts as unusable; a form still in INIT is usable.
			if (form.formProcMode_ == MODE_FINISH)
			{
				return false;
			}

			return true;
		}

        public void Draw(Graphics g)
        {
            try
            {
                // Forms are drawn bottom to top. A lower form is drawn only on a full-repaint
                // request or when CheckMainWindow is true, while the top form is drawn every time;
                // forms in INIT or FINISH are skipped.
                for (int i = 0; i < formStack_.Size(); i++)
                {
                    FormBase form = (FormBase)formStack_.ElementAt(i);
                    if (drawall_ || i == formStack_.Size() - 1 || form.CheckMainWindow())
                    {
                        // formをすべて描画. 
                        try
                        {
                            currentForm_ = form;
                            if (form.formProcMode_ != MODE_INIT
                                && form.formProcMode_ != MODE_FINISH)
                            {
                                form.Draw(g);
                            }
                        }
                        finally
                        {
                            currentForm_ = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops the remaining forms of this call and is logged only when
                // Config.PRINT is set.
                if (Config.PRINT)
                {
                    bririlin.unity.util.Log.Info(e);
                }
            }
            // One Draw call uses up the full-repaint request.
            drawall_ = false;
        }

		/**
		 * 終了ダイヤログを表示するリクエストを出します。ダイヤログ表示のスレッドセーフを確保しています。<br>
		 * 
		 */
		public void ShowTerminationDialog()
		{
			// The loop thread shows the dialog on its next pass.
			showTerminationDialog_ = true;
		}

		/// <summary>
		/// 終了ダイヤログが表示されているかチェック。<br>
		/// @return 表示されていればtrue、されていなければfalse
		/// </summary>
		public bool CheckShowTerminationDialog()
		{
			return showTerminationDialog_;
		}

		/// <summary>
		/// 画面を閉じられた時に一時停止するときに設定。
		/// </summary>
		public void SetPause(bool b)
		{
			// pauseToast_ is set on the first pause and is not cleared here.
			pause_ = b;
			if (pause_)
			{
				if (!pauseToast_)
				{
					pauseToast_ = true;
                }
			}
		}

		/// <summary>
		/// 一時停止ならtrue
		/// </summary>
		public bool IsPause()
		{
			return pause_;
		}

		/// <summary>
		/// surfaceが変更されたことを通知します。
		/// </summary>
		public void SurfaceChanged()
		{
			// OnDraw turns this into a full repaint on its next painted frame.
			surfaceChanged_ = true;
		}

		/// <summary>
		/// 同期処理の内容、ただしスレッドセーフ以外は保証しない<br>
		/// メインスレッド以外から呼び出さないこと。<br>
		/// メインスレッド以外から、SurfaceManagerやFormManager等を操作する際に、<br>
		/// デッドロック対策で用意しています。
		/// </summary>
		private void BeginSynchronize()
		{
			// Waits until no other request is pending and the loop is not parked, then posts a
			// request and waits until the loop thread acknowledges it by setting synchronizing_.
			// From then on, the loop thread sleeps until EndSynchronize.
			while (requestSynchronize_ || synchronizing_)
			{
				try
				{
					JThread.Sleep(1L);
				}
				catch (Exception)
				{
				}
			}
            synchronizing_ = false;
            requestSynchronize_ = true;
			while (!synchronizing_)
			{
				try
				{
					JThread.Sleep(1L);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// 同期処理の終了
		/// </summary>
		private void EndSynchronize()
		{
			// Must follow every BeginSynchronize, or the loop thread stays parked.
			requestSynchronize_ = false;
		}

        internal void ProcessEvent(AppEvent evt)
        {
            // Exit reaches the forms at most once for the lifetime of this manager.
            if (evt.Type == AppEventType.Exit)
            {
                if (notifiedExitEvent_)
                {
                    return;
                }
                notifiedExitEvent_ = true;
            }
            // 逆順でformsへイベントを渡す
            for (int i = formStack_.Size() - 1; i >= 0; i--)
            {
                // Forms are offered the event from top to bottom, and the first live form whose
                // ProcessEvent returns true stops the walk.
                FormBase form = (FormBase)formStack_.ElementAt(i);
                if (form != null && form.IsAlive() && form.ProcessEvent(evt))
                {
                    // 一度処理済みのイベントは以降のFormに通知しない
                    break;
                }
            }
        }

        internal static void ProcessEvent(AppEventType type, params object[] args)
        {
            // Without a current app or form manager, the event is dropped.
            IApplication app = IApplication.GetCurrentApp();
            if (app == null)
            {
                return;
            }
            FormManagerBase formmanager = app.GetFormManager();
            if (formmanager == null)
            {
                return;
            }
            formmanager.ProcessEvent(new AppEvent(type, args));
        }
	}
}
