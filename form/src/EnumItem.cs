/// <summary>Ids of the items that stand for money, mile points and medals.</summary>
public static class EnumItem
{
	public const int MONEY = 10;
	public const int POINT = 0;
	public const int MEDAL = 20;
}
