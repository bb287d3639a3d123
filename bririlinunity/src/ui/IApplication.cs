using System;
using System.Collections.Generic;
using System.Threading;
using bririlin.unity.form;
using bririlin.unity.native;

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
		protected float scaleRatio_ = float.NaN;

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

		/// <summary>Runs the method at the UI thread's next update, even when called on the UI thread.</summary>
		public void RunOnUpdate(ThreadStart method)
		{
			UiCall call = new UiCall();
			call.method_ = () => { method(); return null; };
			lock (uiCalls_)
			{
				uiCalls_.Enqueue(call);
			}
		}

		/// <summary>
		/// Runs the calls handed to the UI thread before this update; those that they hand on
		/// wait for the next one.
		/// </summary>
		protected void RunUiCalls()
		{
			int count;
			lock (uiCalls_)
			{
				count = uiCalls_.Count;
			}
			for (; count > 0; count--)
			{
				UiCall call;
				lock (uiCalls_)
				{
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

		/// <summary>
		/// Screen pixels per 100 canvas units. With fit, or while no ratio is set, it is the
		/// largest that shows the whole canvas on the screen.
		/// </summary>
		public float GetScaleRatio(bool fit)
		{
			if (!fit && !float.IsNaN(scaleRatio_))
			{
				return scaleRatio_;
			}
			Canvas canvas = Canvas.GetInstance();
			return Math.Min(UnityEngine.Screen.width * 100F / canvas.GetWidth(), UnityEngine.Screen.height * 100F / canvas.GetHeight());
		}

		/// <summary>NaN goes back to the ratio that fits the screen.</summary>
		public void SetScaleRatio(float ratio)
		{
			scaleRatio_ = ratio;
		}

		/// <summary>The canvas size the game is laid out for: width, height.</summary>
		public int[] GetViewport()
		{
			Canvas canvas = Canvas.GetInstance();
			return new int[] { canvas.GetWidth(), canvas.GetHeight() };
		}

		/// <summary>The screen's orientation, as UnityEngine.ScreenOrientation numbers it.</summary>
		public int GetOrientation()
		{
			return (int)UnityEngine.Screen.orientation;
		}

		/// <summary>The screen's height in pixels.</summary>
		public int GetHeight()
		{
			return UnityEngine.Screen.height;
		}

		/// <summary>Where the application keeps its files.</summary>
		public string GetDataPath()
		{
			return UnityEngine.Application.persistentDataPath;
		}

		/// <summary>The battery's charge in percent.</summary>
		public int GetBattery()
		{
			return BririlinPlugin.GetBatteryLevel();
		}

		public bool IsBatteryCharging()
		{
			return BririlinPlugin.IsBatteryCharging();
		}

		public static void Sleep(int millis)
		{
			Thread.Sleep(millis);
		}
	}
}
