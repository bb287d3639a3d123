/// <summary>
/// Constants of the game: save indices (IS_ in save ints, IS_S_ in system save ints, LS_ in save
/// longs), action array fields (BS_) and values (BE_, BA_), states and kinds.
/// </summary>
public static class AppDefine
{
	public const int LS_GOLD = 1;
	public const int LS_FLAG = 2;
	public const int LS_CARD_ENTRY_DATE = 13;
	// The day (days since 1970, local time) of the last start, for the day's news and login bonus.
	public const int LS_LOGIN_DAY = 20;

	public const int IS_POINT = 15;
	public const int IS_RANK = 24;
	public const int IS_AURA_GAUGE = 59;
	public const int IS_AURA_GAUGE_MAX = 60;
	public const int IS_DECORATION = 61;
	public const int IS_SOLDIER_SPEC = 62;
	public const int IS_GUEST_CHARA = 64;
	public const int IS_DEBUG_INFO = 103;
	public const int IS_CREATURE_PONT = 124;
	public const int IS_CREATURE_LAST_IMAGE = 126;

	public const int IS_S_FIELD = 20;
	public const int IS_S_CREATURE = 21;
	/// <summary>First of the emblem flags; each emblem's flag is at this plus its id.</summary>
	public const int IS_S_FLAG_WAPPEN_LAYOUT = 30;

	/// <summary>Index of the label in a debug menu row.</summary>
	public const int STR_KEY = 0;

	public const int STATE_NONE = 0;
	public const int STATE_ACTIVE = 2;

	public const int BS_TYPE = 6;
	public const int BS_SUB_TYPE = 7;
	public const int BS_TARGET = 9;
	public const int BE_WAIT = 0;
	public const int BE_ATTACK = 2;
	public const int BA_TIMING2 = 1;
	public const int BA_BLAST = 2;
	public const int BA_BEAM_TYPE = 3;
	public const int BA_LASERMARK = 4;
	public const int TARGET_ONE = 2;
	public const int E_A_MAX_BULLET_LASERMARK_SCRIPT = 60;

	public const int AREA_SKY = 2;
	public const int BCAMP_MY = 0;
	public const int ATTR_DRONE = 512;
	public const int BATTLEFIELD_DEPTH = 200;
	public const int BATTLEFIELD_DEPTH2 = 3000;

	public const int ITEM_TYPE_MEDAL9 = 9;
	public const int DECORATION_MAX = 2;
	public const int DIRECTION_DOWN = 0;
	public const int MS_GIRL_FRIEND_QUEST = 1;
	public const int PAINTCOLOR_NUM = 8;
	public const int SOUND_TYPE_TMP_MEDAL = 1;
	public const int BGM_WH02 = 4;
}
