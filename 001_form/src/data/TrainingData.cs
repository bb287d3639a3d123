using System;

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

		/// <summary>The sprite (seb, frame) marking how the training changes a status, or null.</summary>
		public int[] GetEffectSebFrameStatus(int status)
		{
			throw new NotImplementedException();
		}
	}
}
