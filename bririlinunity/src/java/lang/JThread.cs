using System.Threading;

namespace java.lang
{
	/// <summary>
	/// java.lang.Thread over a system thread. CurrentThread returns one object per thread, so
	/// threads can be compared by reference.
	/// </summary>
	public class JThread
	{
		[System.ThreadStatic]
		private static JThread current_;

		private ThreadStart run_;
		private Thread thread_;

		public JThread(JRunnable runnable)
		{
			if (runnable != null)
			{
				run_ = runnable.Run;
			}
		}

		public JThread(ThreadStart run)
		{
			run_ = run;
		}

		public void Start()
		{
			thread_ = new Thread(() => {
				current_ = this;
				run_();
			});
			thread_.IsBackground = true;
			thread_.Start();
		}

		public static JThread CurrentThread()
		{
			if (current_ == null)
			{
				current_ = new JThread((JRunnable)null);
				current_.thread_ = Thread.CurrentThread;
			}
			return current_;
		}

		public static void Sleep(long millis)
		{
			Thread.Sleep((int)millis);
		}

		public static void Yield()
		{
			Thread.Yield();
		}
	}
}
