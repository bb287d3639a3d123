/// <summary>Commands of the town menu.</summary>
public static class EnumTownCommand
{
	public const int INN = 0;
	public const int REFUEL = 1;
	public const int LEAVE = 4;
}
