/// <summary>Status ids of a fighter.</summary>
public static class EnumFightStatus
{
	public const int ENERGY = 1;
}
