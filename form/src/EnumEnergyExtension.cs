/// <summary>Indices in the limits of the energy status.</summary>
public static class EnumEnergyExtension
{
	public const int FUEL = 1;
}
