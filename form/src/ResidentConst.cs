/// <summary>Postures of the figures and ids of the resident characters.</summary>
public static class ResidentConst
{
	public static class POSTURE
	{
		public const int STAND = 0;
		public const int SIT_ONE_FOOT = 1;
		public const int SIT = 2;
	}

	/// <summary>Indices in AppData.characters_.</summary>
	public static class SEB_ID
	{
		public const int AIKO_MECHANIC = 5;
		public const int OIKAWA = 7;
	}
}
