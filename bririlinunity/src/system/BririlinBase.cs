using System.Collections.Generic;
using System.Threading;
using bririlin.unity.ui;

namespace bririlin.unity.system
{
	/// <summary>
	/// The framework's services. The game loop updates it every step, and runs the save it
	/// reserves: reserveSave 1 saves the game, 2 saves the game and its auto save.
	/// </summary>
	public class BririlinBase
	{
		private static BririlinBase instance_;
		private static readonly Queue<ThreadStart> asyncConnects_ = new Queue<ThreadStart>();

		public int reserveSave;
		public bool reserveSaveEnable = true;

		public static BririlinBase GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new BririlinBase();
			}
			return instance_;
		}

		/// <summary>Queues the completion of a connection made on another thread, to be run on the game loop.</summary>
		public static void PostAsyncConnect(ThreadStart completion)
		{
			lock (asyncConnects_)
			{
				asyncConnects_.Enqueue(completion);
			}
		}

		/// <summary>Runs the completions of the connections that have finished.</summary>
		public static void ExecuteAsyncConnects()
		{
			while (true)
			{
				ThreadStart completion;
				lock (asyncConnects_)
				{
					if (asyncConnects_.Count == 0)
					{
						return;
					}
					completion = asyncConnects_.Dequeue();
				}
				completion();
			}
		}

		public void Update()
		{
			ExecuteAsyncConnects();
		}

		public void Save()
		{
			SaveRecorder.GetInstance().SaveGame(false, true);
		}

		public void SaveAll()
		{
			SaveRecorder.GetInstance().SaveGame(false, true);
			SaveRecorder.GetInstance().SaveGame(true, true);
		}

		/// <summary>No reserved save starts while a save is being written.</summary>
		public void OnSaveGameBegin()
		{
			reserveSaveEnable = false;
		}

		public void OnSaveGameEnd()
		{
			reserveSaveEnable = true;
		}
	}
}
