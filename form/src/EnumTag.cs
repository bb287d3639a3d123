/// <summary>Ids of the events the game runs by name.</summary>
public class EnumTag
{
	public static readonly EnumTag VFID_SALVAGE_FINISH = new EnumTag(550);
	public static readonly EnumTag VFID_HELP_LOTTERY = new EnumTag(551);
	public static readonly EnumTag VFID_ADVENTURE_TOWN_SELECT = new EnumTag(552);

	public readonly int num_;

	private EnumTag(int num)
	{
		num_ = num;
	}
}
