/// <summary>
/// Named sound-effect numbers, 0 to 3.
/// </summary>
public static class EnumSe
{
	public const int MENU_SELECT = 0;
	public const int OPENED = 1;
	public const int PARTS_DECIDE = 2;
	public const int SHERIFF = 3;
}
