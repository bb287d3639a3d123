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

		/// <summary>
		/// The play points by PLAYPOINTTEXTS row, {count, points}: the percent explored and the goals
		/// reached, as GetPlayPoint counts them; the rows it does not count stay 0.
		/// </summary>
		public long[][] GetPlayPointDetails()
		{
			long[][] details = java.util.JTool.MakeArray<long[][]>(PLAYPOINTTEXTS.Length, PLAYPOINT_DETAIL_NUM);
			foreach (StageData stage in stageData_)
			{
				if (stage != null)
				{
					details[0][0] += stage.achieveRatio_ / 100;
					details[1][0] += stage.clearCnt_;
				}
			}
			details[0][1] = details[0][0];
			details[1][1] = details[1][0] * 100;
			return details;
		}
	}
}
