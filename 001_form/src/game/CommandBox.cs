using System;
using game.field;

namespace game
{
	/// <summary>The battle command box: the command menu, target and card choice, and the script message log.</summary>
	public class CommandBox
	{
		private static CommandBox instance_;

		public int mode_;
		public FieldUnit skillUnit_;
		public data.SkillData skill_;
		public Card skillCard_;
		public data.ItemData item_;
		private BattleTarget[][] targetTable_;

		public static CommandBox GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new CommandBox();
			}
			return instance_;
		}

		public void SetMode(int mode)
		{
			mode_ = mode;
		}

		/// <summary>The targets to choose from, by skill range.</summary>
		public void SetTargetTable(BattleTarget[][] targets)
		{
			targetTable_ = targets;
		}

		/// <summary>Runs one frame; returns {command, index} when a command was chosen, else null.</summary>
		public int[] Update(bool enable)
		{
			throw new NotImplementedException();
		}

		public void AddScriptMessage(string message)
		{
			throw new NotImplementedException();
		}

		public void AddScriptMessageWait(int frame)
		{
			throw new NotImplementedException();
		}
	}
}
