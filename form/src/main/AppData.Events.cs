using bririlin.unity.form;
using bririlin.unity.ui;
using data;
using form;
using game;
using game.@field;
using java.lang;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		/// <summary>The form the last stopped script waits on; its lines go on once the form has ended.</summary>
		public FormBase scriptWaitForm_;

		/// <summary>The event's script, when its terms hold; it counts as run in eventNum_.</summary>
		public FormBase ExecEvent(int id, string args = null, int[] argi = null)
		{
			if (id >= eventData_.Length || eventData_[id] == null || !CheckTermScript(eventData_[id].termsScript_)) {
				return null;
			}
			EndEvent(id);
			return ExecuteScript(eventData_[id].execsScript_, false, args, argi, 0);
		}

		public void EndEvent(int id)
		{
			eventNum_[id]++;
		}

		public FormBase ExecuteScript(int[][] script)
		{
			return ExecuteScript(script, false, null, null, 0);
		}

		/// <summary>
		/// Runs the lines from start; a line that hands back a form stops the script, which is kept in
		/// popupScriptBuffer_ as {owner (GetDelayId), next line, args, argi, script} and goes on in
		/// UpdateScript once that form has ended. A nested script goes on before the one that ran it.
		/// </summary>
		public FormBase ExecuteScript(int[][] script, bool popup, string args, int[] argi, int start)
		{
			if (script == null) {
				return null;
			}
			int at = popupScriptBuffer_.Size();
			for (int i = start; i < script.Length; i++) {
				FormBase f = ExecuteScript(script[i], popup, args, argi, script);
				if (f != null) {
					if (i + 1 < script.Length) {
						popupScriptBuffer_.InsertElementAt(new object[] { new int[] { GetDelayId(script) }, new JInteger(i + 1), args, argi == null ? new int[0] : argi, script }, at);
					}
					scriptWaitForm_ = f;
					return f;
				}
			}
			return null;
		}

		/// <summary>
		/// Each step: the buffered script goes on once the form it waits on has ended (a loaded one at
		/// once); on the base screen the delayed events whose time has come run.
		/// </summary>
		public void UpdateScript()
		{
			if (scriptWaitForm_ != null && !scriptWaitForm_.IsAlive()) {
				scriptWaitForm_ = null;
			}
			while (popupScriptBuffer_.Size() > 0 && scriptWaitForm_ == null) {
				object[] data = (object[])popupScriptBuffer_.LastElement();
				popupScriptBuffer_.RemoveElementAt(popupScriptBuffer_.Size() - 1);
				int[][] script = data.Length > 4 ? (int[][])data[4] : GetOwnerScript(((int[])data[0])[0]);
				ExecuteScript(script, false, (string)data[2], (int[])data[3], ((JInteger)data[1]).IntValue());
			}
			if (scriptWaitForm_ == null && FormManager.GetInstance().GetTopForm() == frmGame_) {
				for (int i = delayEvents_.Size() - 1; i >= 0; i--) {
					DelayEvent de = (DelayEvent)delayEvents_.ElementAt(i);
					if (de.time_ <= GetTimeMillis()) {
						delayEvents_.RemoveElementAt(i);
						ExecuteScript(GetOwnerScript(de.delayId_), false, de.args_, de.argi_, de.line_);
					}
				}
			}
		}

		/// <summary>The character's fighter among the player's units on the field; null off the field.</summary>
		public Fighter GetFieldFighter(Character chara)
		{
			if (field_ == null) {
				return null;
			}
			foreach (FieldUnit unit in field_.myGroup_.units_) {
				if (unit != null && unit.fighter_.pilot_ == chara) {
					return unit.fighter_;
				}
			}
			return null;
		}

		// A script with no owner in the tables (-1) is not found again after a load.
		private int[][] GetOwnerScript(int delayId)
		{
			return delayId == -1 ? null : GetDelayScript(delayId);
		}
	}
}
