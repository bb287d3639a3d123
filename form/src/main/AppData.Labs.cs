using form;
using game.room;

namespace main
{
	public partial class AppData
	{
		/// <summary>
		/// The finish dialog of the first lab whose work's time has passed, or null: the analysis, the
		/// customising, the reinforcement (41) or the technology, which reaches its new level here.
		/// </summary>
		public SubForm GetLaboFinishForm()
		{
			foreach (HangarFloor[] row in hangar_.floors_)
			{
				foreach (HangarFloor floor in row)
				{
					if (floor == null || floor.laboTask_ == null || floor.laboTask_.type_ == -1 || floor.laboTask_.GetRemainingTime() > 0)
					{
						continue;
					}
					LaboTask task = floor.laboTask_;
					SubForm f = new SubForm(task.type_ == 0 ? 41 : task.type_ == 1 ? SubForm.TYPE_IMPROVE_FINISH
						: task.type_ == 3 ? SubForm.TYPE_ANALYZE_FINISH : SubForm.TYPE_TECHNOLOGY_LVUP);
					f.floor_ = floor;
					if (task.type_ == 4)
					{
						f.technology_ = task.target_.GetTechnology();
						f.technology_.level_++;
						task.Stop();
					}
					return f;
				}
			}
			return null;
		}
	}
}
