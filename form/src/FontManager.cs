/// <summary>Number image styles and font sizes.</summary>
public static class FontManager
{
	public const int TITLE_SIZE = 30;
	public const int TYPE_DEFAULT = 35;
}
