using System;
using data;

namespace game.field
{
	/// <summary>The field map of one stage or quest, with the player's group on it.</summary>
	public class Field
	{
		public AreaData data_;
		public StageData stage_;
		public Quest quest_;
		public int landform_;
		public FieldChip[][] mapchips_;
		public FieldGroup myGroup_;
		public int defeatEnemies_;
		private int turn_;

		public void Init(AreaData area, Quest quest)
		{
			throw new NotImplementedException();
		}

		public void Init(AreaData area, StageData stage)
		{
			throw new NotImplementedException();
		}

		public int GetTurn()
		{
			return turn_;
		}

		/// <summary>The stage image sprites the map chips use; -1 marks an unused entry.</summary>
		public int[] GetUsingSebList()
		{
			throw new NotImplementedException();
		}

		public CreatureData[] GetUsingCreatureList()
		{
			throw new NotImplementedException();
		}

		public int GetGroundArea()
		{
			throw new NotImplementedException();
		}

		public void BlinkStarlitSky()
		{
			throw new NotImplementedException();
		}

		/// <summary>Screen position {x, y} of map cell (x, y).</summary>
		public static int[] GetCellPosition(int x, int y)
		{
			throw new NotImplementedException();
		}
	}
}
