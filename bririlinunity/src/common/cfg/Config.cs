namespace bririlin.common.cfg
{
	/// <summary>
	/// Build settings and the draw counters that FormManagerBase resets each frame when
	/// COUNT_ENABLE is set.
	/// </summary>
	public static class Config
	{
		/// <summary>The debug build: started with the environment variable BRIRILIN_DEBUG=1.</summary>
		public static bool DEBUG = System.Environment.GetEnvironmentVariable("BRIRILIN_DEBUG") == "1";
		public static bool PRINT = true;
		public static bool COUNT_ENABLE = false;

		/// <summary>The debug key commands of the dialogs.</summary>
		public static bool DEBUG_CMD = false;
		/// <summary>The play-point build: started with the environment variable BRIRILIN_PTW=1.</summary>
		public static bool PTW = System.Environment.GetEnvironmentVariable("BRIRILIN_PTW") == "1";
		/// <summary>The trial build: the online ranking is off and the credits say so.</summary>
		public static bool TRIAL_VERSION = true;
		public static bool ADMOB_ENABLE = false;
		public static bool UNITY_EDITOR = false;
		/// <summary>Toggled from the debug menu.</summary>
		public static bool FPS_UNLIMITED = false;
		/// <summary>The kind of build: 0 the docomo handset, 2 Android.</summary>
		public static int APPLI_TYPE = 2;
		/// <summary>
		/// The product id that the game server and the policy page know the game by. It is given
		/// by the server's operator and is not part of this source.
		/// </summary>
		public static int PID;

		public static int checkCount_;
		public static int drawImageCount_;
		public static int drawStringCount_;
		public static int drawShapeCount_;
		public static int drawImageArea_;
		public static int drawSourceImageArea_;

		/// <summary>
		/// The sound formats of the handset builds that the Unity build ships as Ogg Vorbis.
		/// </summary>
		private static readonly string[] OGG_EXTENSIONS = { ".mld", ".mmf", ".spf", ".mid", ".wav", ".jet" };

		/// <summary>
		/// Gives the name under which the Unity build ships a resource: a handset sound file
		/// such as "bgm01.mld" is "bgm01.ogg".
		/// </summary>
		public static string ConvertExtension(string file)
		{
			foreach (string ext in OGG_EXTENSIONS)
			{
				if (file.EndsWith(ext))
				{
					return file.Substring(0, file.Length - ext.Length) + ".ogg";
				}
			}
			return file;
		}
	}
}
