/// <summary>Indices of the save ints.</summary>
public class EnumISave
{
	public static readonly EnumISave TOWN_AHEAD_ID = new EnumISave(6);
	public static readonly EnumISave POINT = new EnumISave(15);
	public static readonly EnumISave STAR_RANK = new EnumISave(24);
	public static readonly EnumISave ADVENTURE_STAR = new EnumISave(40);

	/// <summary>
	/// The save-int index this instance names. The constructor is private, so the static fields
	/// above are the only instances.
	/// </summary>
	public readonly int num_;

	private EnumISave(int num)
	{
		num_ = num;
	}
}
