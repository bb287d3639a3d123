namespace bririlin.unity.ui
{
	/// <summary>A run of layers start..last of a Seb frame that is drawn at one depth.</summary>
	public class DepthInfo
	{
		public int depth;
		public int start;
		internal int last_;

		public DepthInfo(int depth, int start, int last)
		{
			this.depth = depth;
			this.start = start;
			last_ = last;
		}

		public int GetLast()
		{
			return last_;
		}
	}
}
