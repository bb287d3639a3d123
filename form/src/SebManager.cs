/// <summary>Indices of the sprites in the common resources (resCom_ unless noted).</summary>
public static class SebManager
{
	public const int TYPE_LOGOUT = 1;
	public const int TYPE_RANK = 3;
	public const int TYPE_APB_FIELD = 4;
	public const int TYPE_GAUGE_PIECE = 5;
	/// <summary>In resGame_.</summary>
	public const int TYPE_BORDER_BLUE = 6;
	public const int TYPE_BORDER_GOLD = 7;
	public const int TYPE_PUT = 8;
	public const int TYPE_GAME_CLEAR = 11;
	/// <summary>In resField_.</summary>
	public const int TYPE_RANK_ADDITIONAL = 13;
	public const int TYPE_ALERT = 42;
	public const int TYPE_SELECT = 44;
}
