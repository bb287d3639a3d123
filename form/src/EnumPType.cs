/// <summary>Kinds of a DataPack (its type_).</summary>
public static class EnumPType
{
	public const int PARTS = 0;
	public const int PLANE = 2;
	public const int ITEM = 10;
}
