namespace data
{
	/// <summary>A bullet kind: its sounds and the effects of its hit.</summary>
	public class BulletData : BaseData
	{
		public int shotSe_ = -1;
		public int hitExplodeSe_ = -1;
		public int hitStruckSe_ = -1;
		public int[] hitExplodeEffect_;
		public int[] hitStruckEffect_;
		public int hitStruckDelay_;
		public bool hitStruckPierce_;
		public float baseAngle_;
	}
}
