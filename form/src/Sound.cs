/// <summary>Sound effect ids.</summary>
public static class Sound
{
	public const int SE_SEISYUN2 = 6;
}
