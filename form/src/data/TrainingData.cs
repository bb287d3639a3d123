namespace data
{
	/// <summary>A training a pilot can do in the hangar.</summary>
	public class TrainingData : BaseData
	{
		// The statuses shown on the training screen; filled from the data files.
		public static int[] EFFIDSTATUS;

		public int animation_;
		public int cost_;
		public int energy_;
		public string execText_;
		// What the training adds to each status (by status id); a negative value takes away.
		public int[] status_;
		// resGame_'s sheet of the marks beside a status: frame 0 up, 1 down.
		public const int EFFECT_SEB = 19;

		/// <summary>The sprite (seb, frame) marking how the training changes a status, or null.</summary>
		public int[] GetEffectSebFrameStatus(int status)
		{
			if (status_[status] == 0)
			{
				return null;
			}
			return new int[] { EFFECT_SEB, status_[status] > 0 ? 0 : 1 };
		}
	}
}
