using System;
using bririlin.unity.input.constant;
using bririlin.unity.ui;
using data;
using game;
using game.field;
using main;

namespace form
{
	/// <summary>The field map that the team moves on.</summary>
	public class FieldForm : MyFormBase
	{
		/// <summary>The top of the view under the title bar.</summary>
		public const int VIEW_Y = 17;
		// Every fourth turn taken on plain ground meets an enemy.
		public const int ENCOUNTER_TURNS = 4;

		public FieldGroup myGroup_;
		/// <summary>Set when a battle ends, so the field goes on from it.</summary>
		public bool returnFromBattle_;
		/// <summary>The group's cell on the map.</summary>
		public int x_;
		public int y_;
		/// <summary>How the expedition ended (-1 not yet): 0 the goal, 1 wiped out, 2 retreated.</summary>
		public int result_ = -1;
		private int resultStep_;
		/// <summary>The sides of challengeOtherTeams_ met so far.</summary>
		private int otherTeams_;
		/// <summary>The side of the other teams that CONTACT shows, fought when it closes.</summary>
		private Character[] contactSide_;

		public FieldForm()
			: base(3)
		{
		}

		public override bool Init()
		{
			base.Init();
			SetSoftLabel(AppData.softLabels_[5], AppData.softLabels_[Command.RETURN]);
			if (returnFromBattle_)
			{
				return true;
			}
			Field field = apdat_.field_;
			myGroup_ = field.myGroup_;
			// The units' status boxes, as the battle makes them: a pilot who joins on the field (opcode 13) takes one.
			if (apdat_.statusBox_ == null)
			{
				apdat_.statusBox_ = new StatusBox[apdat_.battleTeam_.Length];
				for (int i = 0; i < apdat_.statusBox_.Length; i++)
				{
					apdat_.statusBox_[i] = new StatusBox();
				}
			}
			result_ = -1;
			resultStep_ = 0;
			otherTeams_ = 0;
			int[][][] map = field.stage_.GetMap();
			// The challenge starts from the chosen start point: a map event reached before, or (-1) the stage's start.
			int start = field.data_.IsChallenge() && apdat_.challengeStart_ != -1 ? 100 + apdat_.challengeStart_ : 1;
			for (int y = 0; y < map.Length; y++)
			{
				for (int x = 0; x < map[y].Length; x++)
				{
					if (map[y][x][2] == start)
					{
						x_ = x;
						y_ = y;
					}
				}
			}
			Look();
			return true;
		}

		/// <summary>The cells next to the group are seen.</summary>
		private void Look()
		{
			Look(1);
		}

		private void Look(int range)
		{
			StageData stage = apdat_.field_.stage_;
			for (int y = y_ - range; y <= y_ + range; y++)
			{
				for (int x = x_ - range; x <= x_ + range; x++)
				{
					if (y >= 0 && y < stage.mapchips_.Length && x >= 0 && x < stage.mapchips_[y].Length)
					{
						stage.visibleMapChips_[y][x] = 1;
					}
				}
			}
		}

		public override bool Update()
		{
			base.Update();
			if (returnFromBattle_)
			{
				returnFromBattle_ = false;
				if (myGroup_.GetMainUnit() == null)
				{
					ChangeResult(1);
				}
			}
			if (dialog_ != null)
			{
				SubForm d = dialog_;
				dialog_ = null;
				if (d.type_ == SubForm.TYPE_USE_INVENTORY_SELECT && d.result_ >= 0)
				{
					UseTool(d.result_);
				}
				if (d.type_ == SubForm.TYPE_SKILL_CHARA && d.result_ >= 0)
				{
					// The skill costs its FP, or a use of those it counts.
					Fighter f = d.fighter_;
					if (d.skill_.fuels_[0] > 0)
					{
						f.SubStatus(1, f.GetFuelConsumeSkill(d.skill_), false);
					}
					else if (d.skill_.countsMax_[0] > 0 && f.unit_.skillUseNum_ != null)
					{
						f.unit_.skillUseNum_[d.skill_.id_]--;
					}
					UseSkill(f.unit_, d.skill_, f.pilot_.skillLevel_[d.skill_.id_]);
				}
				if (d.type_ == SubForm.TYPE_CONTACT)
				{
					return StartBattle(contactSide_);
				}
				if (d.type_ == SubForm.TYPE_ESCAPE_SELECT && d.result_ >= 0)
				{
					// The chosen unit goes back to town; with nobody left the expedition ends.
					FieldUnit unit = d.fighters_[d.result_].unit_;
					myGroup_.units_[Array.IndexOf(myGroup_.units_, unit)] = null;
					if (myGroup_.GetMainUnit() == null)
					{
						ChangeResult(2);
					}
				}
			}
			if (result_ != -1)
			{
				return UpdateResult();
			}
			int dx = canvas_.CheckKeyRepeat(KEY.Left) ? -1 : canvas_.CheckKeyRepeat(KEY.Right) ? 1 : 0;
			int dy = dx != 0 ? 0 : canvas_.CheckKeyRepeat(KEY.Up) ? -1 : canvas_.CheckKeyRepeat(KEY.Down) ? 1 : 0;
			if (dx != 0 || dy != 0)
			{
				return Move(x_ + dx, y_ + dy);
			}
			if (apdat_.IsPushSoftLabel(Command.RETURN))
			{
				SubForm f = new SubForm(SubForm.TYPE_ESCAPE_SELECT);
				f.fighters_ = GetFieldFighters();
				dialog_ = f;
				return Push(f);
			}
			if (apdat_.IsPushSoftLabel(5))
			{
				SubForm f = new SubForm(SubForm.TYPE_FIGHTER_STATUS_LIST);
				return Push(f);
			}
			// FIRE opens the trip's tools; key 1 who uses a skill.
			if (canvas_.CheckKeyPulse(KEY.A))
			{
				dialog_ = new SubForm(SubForm.TYPE_USE_INVENTORY_SELECT);
				return Push(dialog_);
			}
			if (canvas_.CheckKeyPulse(1 << 1))
			{
				dialog_ = new SubForm(SubForm.TYPE_SKILL_CHARA);
				dialog_.fighters_ = GetFieldFighters();
				return Push(dialog_);
			}
			return true;
		}

		/// <summary>A tool of the trip used on the field by the leader's unit at level 1; the tool is spent.</summary>
		private void UseTool(int slot)
		{
			ItemData item = apdat_.advInventory_[slot];
			UseSkill(myGroup_.GetMainUnit(), item.GetSkill(), 1);
			apdat_.advInventory_[slot] = null;
			apdat_.SubStockItem(item.id_, 1);
		}

		/// <summary>A skill used on the field by the unit at a level: it reaches the group as in battle (a repair heals, an enchant stays for its turns), 偵察 sees farther.</summary>
		private void UseSkill(FieldUnit user, SkillData skill, int level)
		{
			BattleTarget target = new BattleTarget(null, myGroup_, skill, null, -1, null, user);
			int[][] potences = Fighter.Enchant.GetPotences(skill.enchantPotence_, level);
			for (int i = 0; i < target.units_.Size(); i++)
			{
				Fighter f = ((FieldUnit)target.units_.ElementAt(i)).fighter_;
				f.Recover(potences);
				if (skill.IsTurnEnchant())
				{
					Fighter.Enchant e = new Fighter.Enchant();
					e.skillId_ = skill.id_;
					e.level_ = level;
					e.turn_ = skill.GetEnchantTurn(level - 1, true);
					f.AddEnchant(e);
				}
			}
			if (!skill.IsEnchant())
			{
				// A skill with no potences scouts: the cells two around are seen.
				Look(SCOUT_RANGE);
			}
		}

		// The cells around the group that 偵察 sees.
		private const int SCOUT_RANGE = 2;

		/// <summary>The fighters of the units on the field, in their slots' order.</summary>
		private Fighter[] GetFieldFighters()
		{
			java.util.Vector vec = new java.util.Vector();
			foreach (FieldUnit unit in myGroup_.units_)
			{
				if (unit != null && unit.IsExistField())
				{
					vec.AddElement(unit.fighter_);
				}
			}
			Fighter[] fighters = new Fighter[vec.Size()];
			for (int i = 0; i < fighters.Length; i++)
			{
				fighters[i] = (Fighter)vec.ElementAt(i);
			}
			return fighters;
		}

		/// <summary>
		/// The group steps onto a cell: ground takes a turn and may meet an enemy, an event runs
		/// at its chip, the stage's exit (3) is its town and the goal (7) ends the expedition.
		/// </summary>
		public bool Move(int x, int y)
		{
			Field field = apdat_.field_;
			StageData stage = field.stage_;
			if (y < 0 || y >= stage.mapchips_.Length || x < 0 || x >= stage.mapchips_[y].Length)
			{
				return true;
			}
			int[] chip = stage.mapchips_[y][x];
			if (chip[2] == 3)
			{
				TownData town = stage.GetTown();
				if (town == null)
				{
					return true;
				}
				SubForm f = new SubForm(SubForm.TYPE_TOWN);
				f.area_ = field.data_;
				f.stage_ = stage;
				f.town_ = town;
				return Push(f);
			}
			if (field.mapchips_[y][x] == null)
			{
				return true;
			}
			x_ = x;
			y_ = y;
			field.NextTurn();
			Look();
			if (chip[2] == 7)
			{
				stage.clearCnt_++;
				ChangeResult(0);
				// The stage's clear event (what it opens), with the leader's name.
				apdat_.ExecEvent(AppData.EVENT_STAGE_CLEAR + stage.id_, apdat_.GetLeader().name_);
				return true;
			}
			if (chip[2] >= 100)
			{
				MapEventData ev = apdat_.mapEventData_[chip[2] - 100];
				if (ev.state_ != 2)
				{
					ev.ChangeState(2);
					// The master of the place (type 2) is fought; the other events run their script.
					if (ev.type_ == 2)
					{
						return StartBattle(ev);
					}
					apdat_.ExecuteScript(ev.execsScript_);
				}
				return true;
			}
			// Only where creatures live (or other teams of the challenge fly) is an enemy met.
			bool otherTeams = field.data_.IsChallenge() && otherTeams_ < apdat_.challengeOtherTeams_.Length;
			if ((field.GetUsingCreatureList().Length > 0 || otherTeams) && field.GetTurn() % ENCOUNTER_TURNS == 0)
			{
				return StartBattle((MapEventData)null);
			}
			return true;
		}

		/// <summary>A creature of the field meets the group (the event's master when given) and the battle starts.</summary>
		private bool StartBattle(MapEventData ev)
		{
			Field field = apdat_.field_;
			// In the challenge the other teams fetched are met first, a side at a time.
			if (ev == null && field.data_.IsChallenge() && otherTeams_ < apdat_.challengeOtherTeams_.Length)
			{
				return Contact(apdat_.challengeOtherTeams_[otherTeams_++]);
			}
			CreatureData[] creatures = field.GetUsingCreatureList();
			int[] ratios = new int[creatures.Length];
			for (int i = 0; i < creatures.Length; i++)
			{
				ratios[i] = creatures[i].GetHabitatRatio(field.landform_);
			}
			CreatureData creature = creatures[Util.RandomChoice(ratios)];
			Fighter fighter = new Fighter();
			fighter.Init(1, creature, field.stage_.GetLevel(), 100, ev != null, 0);
			FieldUnit unit = new FieldUnit();
			unit.Init(2, fighter);
			FieldGroup enemy = new FieldGroup();
			enemy.Init(field, new FieldUnit[] { unit }, 1);
			enemy.battleScriptEvent_ = ev;
			enemy.dropExp_ = creature.strength_;
			enemy.target_ = myGroup_;
			myGroup_.target_ = enemy;
			unit.Ready();
			apdat_.frmBattle_.groups_ = new FieldGroup[] { myGroup_, enemy };
			returnFromBattle_ = false;
			return formMan_.ChangeCurrentForm(apdat_.frmBattle_);
		}

		/// <summary>A side of other teams' pilots meets the group: CONTACT shows its teams (members 0-1 and 2-3) and its first pilot's plane.</summary>
		private bool Contact(Character[] side)
		{
			OtherTeam team = new OtherTeam();
			team.members_ = side;
			team.teamName_ = new string[2];
			for (int i = side.Length - 1; i >= 0; i--)
			{
				if (side[i] != null)
				{
					team.teamName_[i / 2] = side[i].belongTeam_;
				}
				if (side[i] != null && side[i].plane_ != null)
				{
					Fighter fighter = new Fighter();
					fighter.Init(1, side[i].plane_, 1, side[i], 0, 100, 100, false, 0);
					team.unit_ = new FieldUnit();
					team.unit_.Init(0, fighter);
				}
			}
			apdat_.challengeContact_ = team;
			contactSide_ = side;
			dialog_ = new SubForm(SubForm.TYPE_CONTACT);
			dialog_.object_ = team;
			return Push(dialog_);
		}

		/// <summary>A side of other teams' pilots in their planes meets the group and the battle starts.</summary>
		private bool StartBattle(Character[] side)
		{
			FieldUnit[] units = new FieldUnit[side.Length];
			FieldGroup enemy = new FieldGroup();
			for (int i = 0; i < side.Length; i++)
			{
				if (side[i] != null && side[i].plane_ != null)
				{
					Fighter fighter = new Fighter();
					fighter.Init(1, side[i].plane_, 1, side[i], 0, 100, 100, false, 0);
					fighter.SetShapeParts();
					units[i] = new FieldUnit();
					units[i].Init(0, fighter);
					units[i].Ready();
					// A pilot beaten gives its level in experience.
					enemy.dropExp_ += side[i].level_;
				}
			}
			enemy.Init(apdat_.field_, units, 1);
			enemy.target_ = myGroup_;
			myGroup_.target_ = enemy;
			apdat_.frmBattle_.groups_ = new FieldGroup[] { myGroup_, enemy };
			returnFromBattle_ = false;
			return formMan_.ChangeCurrentForm(apdat_.frmBattle_);
		}

		/// <summary>Ends the expedition: 0 the goal, 1 wiped out, 2 retreated. The tools loaded for it come back to the stock (a use takes its own away).</summary>
		public void ChangeResult(int result)
		{
			for (int i = 0; result_ == -1 && i < apdat_.advInventoryRecord_.Length; i++)
			{
				if (apdat_.advInventoryRecord_[i] != -1)
				{
					apdat_.AddStockItem(apdat_.advInventoryRecord_[i], 0, 1);
				}
			}
			result_ = result;
			resultStep_ = 0;
		}

		/// <summary>The banner of a failed expedition, then the expedition's result, then the base.</summary>
		private bool UpdateResult()
		{
			resultStep_++;
			if (resultStep_ == 1 && result_ != 0)
			{
				SubForm banner = new SubForm(32, 0, VIEW_Y + 80);
				banner.arg1_ = result_ == 1 ? 1 : 0;
				banner.text_ = result_ == 1 ? "全滅しました…" : "撤退しました";
				return Push(banner);
			}
			if (resultStep_ <= 2)
			{
				SubForm f = new SubForm(SubForm.TYPE_ADVENTURE_RESULT);
				f.object_ = myGroup_;
				f.arg1_ = result_ == 0 ? 0 : 1;
				if (result_ != 0)
				{
					// Nothing is won; the counters show the trip's turns and keep what the save holds.
					StageData stage = apdat_.field_.stage_;
					f.qlist2_ = new int[][] {
						new int[] { apdat_.field_.GetTurn(), 0, 0, 1, 0, 0, 0 },
						new int[] { (int)apdat_.save_.ints[EnumISave.ADVENTURE_STAR.num_], 0, 0, 1, 0, 0, 0 },
						new int[] { stage.achieveRatio_, 0, 0, 1, 0, 0, 0 },
						new int[] { 0, 0, 0, 1, 0, 0, 0 },
					};
				}
				resultStep_ = 2;
				return Push(f);
			}
			// Another team's helper who flew with us: its rating and a friend request.
			Character helper = apdat_.battleTeam_[apdat_.battleTeam_.Length - 1];
			for (int i = 0; resultStep_ == 3 && helper != null && helper.belongTeamId_ != -1 && i < myGroup_.unitList_.Size(); i++)
			{
				FieldUnit unit = (FieldUnit)myGroup_.unitList_.ElementAt(i);
				if (unit.fighter_ != null && unit.fighter_.pilot_ == helper)
				{
					SubForm consort = new SubForm(SubForm.TYPE_CONSORT_RESULT);
					consort.unit_ = unit;
					return Push(consort);
				}
			}
			return formMan_.ChangeCurrentForm(apdat_.frmGame_);
		}

		public override void Draw(Graphics g)
		{
			int w = view_.GetGameWidth();
			Field field = apdat_.field_;
			StageData stage = field.stage_;
			g.SetColor(40, 60, 100);
			g.FillRect(0, VIEW_Y, w, view_.GetGameHeight() - VIEW_Y);
			int ox = (w - stage.mapchips_[0].Length * Field.CELL_SIZE) / 2;
			int oy = VIEW_Y + 30;
			for (int y = 0; y < stage.mapchips_.Length; y++)
			{
				for (int x = 0; x < stage.mapchips_[y].Length; x++)
				{
					int[] pos = Field.GetCellPosition(x, y);
					if (stage.visibleMapChips_[y][x] > 0 && stage.mapchips_[y][x][1] != -1)
					{
						apdat_.resMapChip_.DrawSeb(g, ox + pos[0], oy + pos[1], 0, stage.mapchips_[y][x][0]);
					}
				}
			}
			int[] at = Field.GetCellPosition(x_, y_);
			// The group's mark on the map, as the mini maps mark it.
			apdat_.resMapChip_.DrawSeb(g, ox + at[0], oy + at[1], 0, 204);
			g.SetColor(0, 0, 0);
			g.FillRect(0, 0, w, VIEW_Y);
			apdat_.DrawMoney(g, 12, 1, (long)apdat_.save_.lngs[1], Graphics.LEFT);
			g.SetColor(255, 255, 255);
			g.DrawString(stage.name_, w - 4, 2, Graphics.RIGHT);
			g.DrawString(field.GetTurn() + "ﾀｰﾝ", 4, oy + stage.mapchips_.Length * Field.CELL_SIZE + 8);
			DrawPopupMessage(g, w);
		}

		// Frames a popup message (what a map event gave) stays on the field.
		private const int POPUP_FRAMES = 90;
		private int popupFrame_;

		/// <summary>The oldest popup message at the foot of the view, then the next.</summary>
		private void DrawPopupMessage(Graphics g, int w)
		{
			if (apdat_.popupMessages_.Size() == 0)
			{
				return;
			}
			object[] message = (object[])apdat_.popupMessages_.FirstElement();
			g.SetColor(0, 0, 0);
			g.FillRect(0, view_.GetGameHeight() - 24, w, 20);
			TextLayout.Draw(g, (string)message[1], 0, view_.GetGameHeight() - 20, w, 14, Graphics.GetColorOfRGB(255, 255, 255), 0, Graphics.HCENTER);
			if (++popupFrame_ >= POPUP_FRAMES)
			{
				popupFrame_ = 0;
				apdat_.popupMessages_.RemoveElementAt(0);
			}
		}

		/// <summary>The scale a unit is drawn at on the field.</summary>
		public static float GetUnitScale(Fighter token)
		{
			return 1f;
		}
	}
}
