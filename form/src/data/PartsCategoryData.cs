namespace data
{
	/// <summary>A parts category and the specs its parts show.</summary>
	public class PartsCategoryData : BaseData
	{
		public int[] specks_;
	}
}
