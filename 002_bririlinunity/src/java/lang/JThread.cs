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

		private JRunnable runnable_;
		private Thread thread_;

		public JThread(JRunnable runnable)
		{
			runnable_ = runnable;
		}

		public void Start()
		{
			thread_ = new Thread(() => {
				current_ = this;
				runnable_.Run();
			});
			thread_.IsBackground = true;
			thread_.Start();
		}

		public static JThread CurrentThread()
		{
			if (current_ == null)
			{
				current_ = new JThread(null);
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
