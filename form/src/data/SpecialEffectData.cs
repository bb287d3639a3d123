namespace data
{
	/// <summary>A special effect a plane or a part can carry; it raises a plane spec or a part spec.</summary>
	public class SpecialEffectData : BaseData
	{
		public int airplaneSpeck_ = -1;
		public int partsSpeck_ = -1;
	}
}
