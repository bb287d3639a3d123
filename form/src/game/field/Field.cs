using System;
using data;

namespace game.field
{
	/// <summary>The field map of one stage or quest, with the player's group on it.</summary>
	public class Field
	{
		/// <summary>The width and height of a map cell on the screen.</summary>
		public const int CELL_SIZE = 30;

		public AreaData data_;
		public StageData stage_;
		public Quest quest_;
		public int landform_;
		public FieldChip[][] mapchips_;
		public FieldGroup myGroup_;
		public int defeatEnemies_;
		private int turn_;

		/// <summary>A quest's field: the map of the quest's stage, with the quest kept.</summary>
		public void Init(AreaData area, Quest quest)
		{
			Init(area, quest.GetStage());
			quest_ = quest;
		}

		public void Init(AreaData area, StageData stage)
		{
			data_ = area;
			stage_ = stage;
			quest_ = null;
			landform_ = area.baseLandform_;
			defeatEnemies_ = 0;
			turn_ = 0;
			stage.UpdateMap();
			int[][][] map = stage.GetMap();
			mapchips_ = new FieldChip[map.Length][];
			for (int y = 0; y < map.Length; y++)
			{
				mapchips_[y] = new FieldChip[map[y].Length];
				for (int x = 0; x < map[y].Length; x++)
				{
					// Cells without ground have no chip.
					if (map[y][x][1] == -1)
					{
						continue;
					}
					mapchips_[y][x] = new FieldChip();
					if (map[y][x][2] >= 100)
					{
						mapchips_[y][x].eventId_ = map[y][x][2];
					}
				}
			}
			// The team that departs: each member of battleTeam_ in its plane, as a unit of the player's group.
			main.AppData apdat = main.AppData.GetInstance();
			myGroup_ = new FieldGroup();
			myGroup_.Init(this, new FieldUnit[apdat.battleTeam_.Length], 0);
			for (int k = 0; k < apdat.battleTeam_.Length; k++)
			{
				SetTeamUnit(k);
			}
		}

		/// <summary>The lunch taken at departure stays on each of the team as an enchant for the trip, its value the lunch's.</summary>
		public void EatLunch(ItemData lunch)
		{
			foreach (FieldUnit unit in myGroup_.units_)
			{
				if (unit != null)
				{
					Fighter.Enchant e = new Fighter.Enchant();
					e.itemId_ = lunch.id_;
					e.value_ = lunch.lunchPotentValue_;
					unit.fighter_.AddEnchant(e);
				}
			}
		}

		/// <summary>The member in battleTeam_[slot] in its plane, as the unit in that front slot of the player's group.</summary>
		public void SetTeamUnit(int slot)
		{
			Character chara = main.AppData.GetInstance().battleTeam_[slot];
			if (chara == null || chara.plane_ == null)
			{
				return;
			}
			// A plane departs with its arms loaded, as a mercenary's joins (AppData.Scripts).
			chara.plane_.AdjustAllMagazines();
			Fighter fighter = new Fighter();
			fighter.Init(2, chara.plane_, 1, chara, 0, 100, 100, false, 0);
			fighter.SetShapeParts();
			fighter.SetPosition(0f, 0f, 3000f);
			FieldUnit unit = new FieldUnit();
			unit.Init(0, fighter);
			myGroup_.SetFrontUnit(unit, slot);
			unit.Ready();
		}

		public int GetTurn()
		{
			return turn_;
		}

		/// <summary>A move of the group takes a turn.</summary>
		public void NextTurn()
		{
			turn_++;
		}

		/// <summary>The stage image sprites of the map's chips.</summary>
		public int[] GetUsingSebList()
		{
			int[][][] map = stage_.GetMap();
			java.util.Vector vec = new java.util.Vector();
			for (int y = 0; y < map.Length; y++)
			{
				for (int x = 0; x < map[y].Length; x++)
				{
					if (mapchips_[y][x] != null)
					{
						vec.AddElement(new java.lang.JInteger(map[y][x][0]));
					}
				}
			}
			return main.Util.IntegerVectorToIntAry(vec);
		}

		public CreatureData[] GetUsingCreatureList()
		{
			// The creatures that live on the field's landform.
			java.util.Vector vec = new java.util.Vector();
			foreach (CreatureData creature in main.AppData.GetInstance().creatureData_)
			{
				if (creature != null && creature.GetHabitatRatio(landform_) > 0)
				{
					vec.AddElement(creature);
				}
			}
			CreatureData[] list = new CreatureData[vec.Size()];
			for (int i = 0; i < list.Length; i++)
			{
				list[i] = (CreatureData)vec.ElementAt(i);
			}
			return list;
		}

		public int GetGroundArea()
		{
			// What lies under the sky: 1 the water on the sea (landform 8), else 0 the land.
			return landform_ == 8 ? 1 : 0;
		}

		public void BlinkStarlitSky()
		{
			// None of the data's landforms has a starlit sky to blink.
		}

		/// <summary>Screen position {x, y} of map cell (x, y).</summary>
		public static int[] GetCellPosition(int x, int y)
		{
			return new int[] { x * CELL_SIZE, y * CELL_SIZE };
		}
	}
}
