/// <summary>
/// Named background-music numbers.
/// </summary>
public static class EnumBgm
{
	public const int LOBBY = 5;
	public const int SUCCESS = 50;
}
