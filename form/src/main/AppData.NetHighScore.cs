using data;

namespace main
{
	public partial class AppData
	{
		// The system save's long that keeps the score last registered on the game server.
		public const int SYSL_NET_HIGH_SCORE = 7;

		public long GetNetHighScore()
		{
			return sysSave_.lngs[SYSL_NET_HIGH_SCORE];
		}

		public void SetNetHighScore(long score)
		{
			sysSave_.lngs[SYSL_NET_HIGH_SCORE] = (bririlin.unity.util.SecureLong)score;
			SaveSystem();
		}
	}
}
