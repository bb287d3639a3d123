using System;
using System.Collections.Generic;
using System.Threading;
using bririlin.unity.form;

namespace bririlin.unity.ui
{
	/// <summary>
	/// The application that the Unity scene runs. Unity objects may only be touched on the thread
	/// that runs the scene (the UI thread); other threads hand their work to it with RunOnUiThread.
	/// </summary>
	public abstract class IApplication : UnityEngine.MonoBehaviour
	{
		public delegate object UIMethod();

		private static IApplication currentApp_;

		private class UiCall
		{
			public UIMethod method_;
			public object result_;
			public Exception error_;
			public ManualResetEventSlim done_;
		}

		private readonly Queue<UiCall> uiCalls_ = new Queue<UiCall>();
		private readonly Queue<ThreadStart> input_ = new Queue<ThreadStart>();
		protected Thread uiThread_;
		protected bool termination_;
		protected bool visible_ = true;
		protected int totalFrames_;

		protected IApplication()
		{
			currentApp_ = this;
			uiThread_ = Thread.CurrentThread;
		}

		public static IApplication GetCurrentApp()
		{
			return currentApp_;
		}

		public abstract FormManagerBase GetFormManager();

		/// <summary>
		/// Runs the method on the UI thread and, with wait, returns its result; called on the UI
		/// thread it runs at once. Without wait it is run at the UI thread's next frame, and null
		/// is returned.
		/// </summary>
		public object RunOnUiThread(UIMethod method, bool wait)
		{
			if (Thread.CurrentThread == uiThread_)
			{
				return method();
			}
			UiCall call = new UiCall();
			call.method_ = method;
			call.done_ = wait ? new ManualResetEventSlim() : null;
			lock (uiCalls_)
			{
				uiCalls_.Enqueue(call);
			}
			if (!wait)
			{
				return null;
			}
			call.done_.Wait();
			if (call.error_ != null)
			{
				throw call.error_;
			}
			return call.result_;
		}

		public void RunOnUiThread(ThreadStart method, bool wait)
		{
			RunOnUiThread(() => { method(); return null; }, wait);
		}

		/// <summary>Runs the calls that other threads handed to the UI thread.</summary>
		protected void RunUiCalls()
		{
			while (true)
			{
				UiCall call;
				lock (uiCalls_)
				{
					if (uiCalls_.Count == 0)
					{
						return;
					}
					call = uiCalls_.Dequeue();
				}
				try
				{
					call.result_ = call.method_();
				}
				catch (Exception e)
				{
					call.error_ = e;
				}
				if (call.done_ != null)
				{
					call.done_.Set();
				}
			}
		}

		/// <summary>Queues the player's input, to be run when the game loop takes its events.</summary>
		public void PostInput(ThreadStart input)
		{
			lock (input_)
			{
				input_.Enqueue(input);
			}
		}

		public void DoEvents()
		{
			while (true)
			{
				ThreadStart input;
				lock (input_)
				{
					if (input_.Count == 0)
					{
						return;
					}
					input = input_.Dequeue();
				}
				input();
			}
		}

		public bool IsTermination()
		{
			return termination_;
		}

		public void Terminate()
		{
			termination_ = true;
		}

		/// <summary>True while the application is in front.</summary>
		public bool Visibe()
		{
			return visible_;
		}

		public void SetVisible(bool visible)
		{
			visible_ = visible;
		}

		public int GetTotalFrames()
		{
			return totalFrames_;
		}

		public static void Sleep(int millis)
		{
			Thread.Sleep(millis);
		}
	}
}
