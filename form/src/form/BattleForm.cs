using System;

using bririlin.unity.graphics;
using bririlin.unity.ui;
using bririlin.unity.util;
using game;
using game.field;
using main;
using java.util;

namespace form {
/// <summary>
/// The battle screen (form id 4). AppData.AllInit creates it once per session; each battle
/// starts it again through Init, and __update runs its frames.
/// </summary>
public partial class BattleForm : MyFormBase {
	// These values double as frame counts, offsets, fps, SE ids, skill and category ids and
	// percentages in __update, so each one must keep the value given here.
	private const int SCR_EFFECT = 10;
	private const int SCR_THROW_CARD = 11;
	private const int SCR_LEAVE = 12;
	private const int SCR_STATE = 15;
	private const int SCR_PROCESS_BATTLE_SCRIPT = 20;
	private const int SCR_BATTLE_MODE = 25;
	private const int SCR_FUKIDASHI = 30;
	private const int SCR_USE_CARD = 40;

	public const int VIEW_X = 0;
	public const int VIEW_Y = 0;
	public const int VIEW_W = 240;
	private const int CMDBOX_HEIGHT = 60;
	public const int VIEW_H = 240-VIEW_Y-CMDBOX_HEIGHT;
	// The enemy view is the right strip of the battle view; the friends fill the rest.
	private const int BORDERRIGHT_WIDTH = 120;
	private const int FRIENDVIEW_LEFT = VIEW_X;
	private const int FRIENDVIEW_RIGHT = VIEW_X+VIEW_W-BORDERRIGHT_WIDTH;

	private int state_;
	private int frame_;
	private int battleFrame_;
	private int battleResult_ = -1;
	private int battleResultFrame_;
	private int errLine_;
	private int debugKeyCount_;
	private int fastMode_ = -1;
	private int fpsTotal_;
	private int fpsCount_;

	private CommandBox cmdBox_;
	private Card card_;
	private FieldUnit activeUnit_;
	private BattleTarget battleTarget_;
	private Field field_;
	public FieldGroup[] groups_;
	private Viewport[] commandView_;
	private Vector script_ = new Vector();
	private Vector reinforseMoveUnits_ = new Vector();
	private Vector reinforseStandUnits_ = new Vector();
	private bool startMoveUnit_;
	private bool showTurnObjects_;
	private bool pauseTurnObjects_;

	private string noticeText_;
	private int noticeFrame_;
	private Viewport viewChange_;
	private bool viewChangeFadeIn_;
	private int viewChangeFadeInFrame_;
	private int viewChangeFadeInLength_;

	private Image imgBuffer_;
	private Offscreen offscreen_;
	private Offscreen offEnemy_;
	private Offscreen offLeft_;

	private bool TouchCardReset;
	private int TouchRecovery = -1;
	private bool SpecialButtonEnable;

	private int photoMode_;
	private int photoFrame_;
	private FieldUnit photoUnit_;
	private data.ItemData photoItem_;
	private int photoItemIndex_ = -1;
	private long photoTargetBeginTime_;
	private long photoTargetOnKeyTime_ = -1;
	private int photoTargetInterval_;
	private int photoTargetMargin_;
	private int[] photoTargetGauge_;
	private int photoTarget_;
	private int photoRank_ = -1;
	private int photoPointAdd_;
	private int photoPointAddMax_;
	private float photoSpeed_;
	private float photoY_;
	private bool photoFin_;

	// The kinds of script entries, beside the SCR_ ones above: object[]{kind, args...}.
	private const int SCR_MESSAGE = 0;
	private const int SCR_MESSAGE_WAIT = 1;
	private const int SCR_CLEAR_MESSAGE = 2;
	private const int SCR_WAIT = 3;
	private const int SCR_EVENT = 4;
	private const int SCR_FOCUS = 5;
	private const int SCR_TURN_OBJECT_WAIT = 6;
	private const int SCR_TURN_END = 7;

	// The units still to act this turn, fastest first.
	private Vector turnOrder_ = new Vector();
	// Per unit hit this action: {unit, log {kind, value, critical, attribute ratio, weak}}.
	private Vector passiveLog_ = new Vector();
	private int turnObjectFrame_;

	public BattleForm() : base(4) {
		cmdBox_ = CommandBox.GetInstance();
	}

	public override bool Init() {
		field_ = apdat_.field_;
		groups_ = new FieldGroup[]{field_.myGroup_, field_.myGroup_.target_};
		apdat_.bullets_.RemoveAllElements();
		apdat_.effectEvents_.RemoveAllElements();
		apdat_.viewportList_.RemoveAllElements();
		apdat_.ClearEffectObjects();
		apdat_.ClearEffect3D();
		apdat_.ClearVapour();
		script_.RemoveAllElements();
		reinforseMoveUnits_.RemoveAllElements();
		reinforseStandUnits_.RemoveAllElements();
		passiveLog_.RemoveAllElements();
		cmdBox_.ClearMessage();
		cmdBox_.SetMode(0);
		battleFrame_ = 0;
		battleResult_ = -1;
		activeUnit_ = null;
		card_ = null;
		dialog_ = null;
		viewChange_ = null;
		noticeText_ = null;
		photoMode_ = 0;
		showTurnObjects_ = true;
		pauseTurnObjects_ = false;
		// View 0 the friends' side, 1 the enemies' (it slides in from the right in state 1).
		commandView_ = new Viewport[2];
		for(int i=0;i<commandView_.Length;i++) {
			commandView_[i] = new Viewport();
			commandView_[i].Init(groups_[i].units_, 0, 0, 100, 100, i==1, 0, 0, 0, i);
			commandView_[i].field_ = field_;
			apdat_.viewportList_.AddElement(commandView_[i]);
		}
		int[] left = GetLayoutLeft();
		commandView_[0].SetViewportRect(left[0], left[1], left[2], left[3]);
		commandView_[1].SetViewportRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H);
		commandView_[1].camera_[0] = -BORDERRIGHT_WIDTH;
		if(apdat_.statusBox_==null) {
			apdat_.statusBox_ = new StatusBox[apdat_.battleTeam_.Length];
		}
		for(int i=0;i<apdat_.statusBox_.Length;i++) {
			if(apdat_.statusBox_[i]==null) {
				apdat_.statusBox_[i] = new StatusBox();
			}
			apdat_.statusBox_[i].SetUnit(i<groups_[0].units_.Length ? groups_[0].units_[i] : null);
		}
		for(int g=0;g<groups_.Length;g++) {
			for(int i=0;i<groups_[g].units_.Length;i++) {
				FieldUnit u = groups_[g].units_[i];
				if(u==null) {
					continue;
				}
				int[] pos = GetBattleMapUnitPosition(u);
				u.fighter_.SetPosition(pos[0], pos[1], pos[2]);
				u.fighter_.SetDirection(u.fighter_.GetBaseRotate());
				if(u.skillUseNum_==null) {
					u.skillUseNum_ = new int[apdat_.skillData_.Length];
					for(int k=0;u.fighter_.pilot_!=null && k<u.skillUseNum_.Length;k++) {
						if(apdat_.skillData_[k]!=null) {
							u.skillUseNum_[k] = apdat_.skillData_[k].GetCountMax(u.fighter_.pilot_.skillLevel_[k]);
						}
					}
				}
			}
		}
		UpdateTurnOrder();
		ChangeState(0);
		return true;
		}

	/// <summary>Runs the frame; a repeated pass of one step (continuousUpdate_ above 0) skips the input.</summary>
	public override bool Update() {
		return __update(continuousUpdate_);
	}

	public override void Draw(Graphics g) {
		g.SetColor(0, 0, 0);
		g.FillRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H);
		for(int i=0;i<commandView_.Length;i++) {
			if(commandView_[i].visible_) {
				RenderView(g, i);
			}
		}
		// The friends' boxes two to a row at the top, each cut to its place; the enemies' names and durability at their feet.
		int boxW = (FRIENDVIEW_RIGHT-FRIENDVIEW_LEFT)/2;
		for(int i=0;i<apdat_.statusBox_.Length;i++) {
			g.ClipRect(FRIENDVIEW_LEFT+(i%2)*boxW, VIEW_Y+(i/2)*StatusBox.HEIGHT, boxW, StatusBox.HEIGHT, true);
			apdat_.statusBox_[i].Draw(g, FRIENDVIEW_LEFT+4+(i%2)*boxW, VIEW_Y+4+(i/2)*StatusBox.HEIGHT);
			g.PopClip();
		}
		if(commandView_[1].visible_) {
			int[] r = commandView_[1].GetViewRect();
			g.PushClip(r[0], r[1], r[2], r[3]);
			for(int i=0;i<groups_[1].units_.Length;i++) {
				FieldUnit u = groups_[1].units_[i];
				if(u==null || u.fighter_.state_==3) {
					continue;
				}
				Fighter f = u.fighter_;
				int x = r[0]+(int)(f.x_-commandView_[1].camera_[0]);
				g.SetColor(255, 255, 255);
				g.DrawString(f.GetName(), x, r[1]+(int)f.y_+18, Graphics.HCENTER);
				g.DrawString(""+f.GetStatus(0), x+StatusBox.BAR_WIDTH/2, r[1]+(int)f.y_+34, Graphics.RIGHT);
				StatusBox.DrawStatusBar(g, x-StatusBox.BAR_WIDTH/2, r[1]+(int)f.y_+44, f.GetStatus(0), f.GetStatusLimit(0)[1], f.GetStatusLimit(0)[1], 0);
			}
			g.PopClip();
		}
		if(activeUnit_!=null && state_==3) {
			g.SetColor(255, 255, 0);
			g.DrawString(StringUtil.Replace("<0>の番", activeUnit_.GetName()), VIEW_X+VIEW_W-4, VIEW_Y+VIEW_H-14, Graphics.RIGHT);
		}
		cmdBox_.Draw(g, VIEW_X, VIEW_Y+VIEW_H, VIEW_W, CMDBOX_HEIGHT);
		}

	public override bool Finish() {
		if(offscreen_!=null) offscreen_.Dispose();
		offscreen_ = null;
		if(offEnemy_!=null) offEnemy_.Dispose();
		offEnemy_ = null;
		if(offLeft_!=null) offLeft_.Dispose();
		offLeft_ = null;
		if(imgBuffer_!=null) imgBuffer_.Dispose();
		imgBuffer_ = null;
		// The battle's damage stays on the team's planes (an enchant's extra durability, a lunch's, goes first); one shot down keeps 1.
		foreach(FieldUnit unit in groups_[0].units_) {
			if(unit!=null && apdat_.airplanes_.Contains(unit.fighter_.airplane_)) {
				unit.fighter_.airplane_.durability_ = Math.Max(Math.Min(unit.fighter_.GetStatus(0), unit.fighter_.airplane_.durability_), 1);
			}
		}
		// A wiped-out team leaves its planes where they fell; the base shows them lost.
		if(battleResult_==1) {
			Vector lost = apdat_.LoseAirplanes(groups_[0], field_.data_.id_);
			if(lost.Size()>0) {
				SubForm f = new SubForm(SubForm.TYPE_LOST_PLANE);
				f.ary1_ = lost;
				formMan_.Push(f);
			}
		}
		return true;
	}

	/// <summary>Enters a battle state; frame_ counts the frames spent in it.</summary>
	private void ChangeState(int state) {
		state_ = state;
		frame_ = 0;
	}

	/// <summary>Sets the outcome: 0 win, 1 wiped out, 2 retreat, 3 escort failed, 4 time up.</summary>
	public void ChangeResult(int result) {
		battleResult_ = result;
		battleResultFrame_ = 0;
	}

	/// <summary>Photo steps: 0 opening, 1 timing gauge (the key press time is awaited), 2 photo slides in.</summary>
	private void SetPhotoMode(int mode) {
		photoMode_ = mode;
		photoFrame_ = 0;
		if(mode==1) {
			photoTargetBeginTime_ = AppData.GetTimeMillis();
			photoTargetOnKeyTime_ = -1;
		}
	}

	private void StartPhoto() {
		photoUnit_ = null;
		for(int i=groups_[1].units_.Length-1;i>=0;i--) {
			FieldUnit u = groups_[1].units_[i];
			if(u!=null && u.fighter_.creature_!=null && u.fighter_.IsExistFront()) {
				photoUnit_ = u;
			}
		}
		if(photoUnit_==null) {
			return;
		}
		// A cycle of 1000ms and 200ms of margin over ten slots, the best rank (stored +1) in the middle.
		photoTargetInterval_ = 1000;
		photoTargetMargin_ = 200;
		photoTargetGauge_ = new int[]{1, 2, 3, 4, 5, 5, 4, 3, 2, 1};
		photoItem_ = null;
		photoItemIndex_ = -1;
		photoY_ = 0;
		photoFin_ = false;
		cmdBox_.SetMode(0);
		SetPhotoMode(0);
		ChangeState(8);
	}

	private bool Active() {
		return apdat_.IsTopForm(this);
	}

	/// <summary>The battle view as {x, y, width, height}.</summary>
	private int[] GetViewScreen() {
		return new int[]{VIEW_X, VIEW_Y, VIEW_W, VIEW_H};
	}

	private int[] GetLayoutMethod() {
		return GetViewScreen();
	}

	private int[] GetLayoutEnemy() {
		return new int[]{VIEW_X+VIEW_W-BORDERRIGHT_WIDTH, VIEW_Y, BORDERRIGHT_WIDTH, VIEW_H};
	}

	private int[] GetLayoutLeft() {
		return new int[]{FRIENDVIEW_LEFT, VIEW_Y, FRIENDVIEW_RIGHT-FRIENDVIEW_LEFT, VIEW_H};
	}

	private bool DynamicRender(Graphics g, Offscreen offscreen) {
		RenderView(g, 0);
		RenderView(g, 1);
		return true;
	}

	private bool DynamicRenderEnemy(Graphics g, Offscreen offscreen) {
		RenderView(g, 1);
		return true;
	}

	private bool DynamicRenderLeft(Graphics g, Offscreen offscreen) {
		RenderView(g, 0);
		return true;
	}

	/// <summary>One side's view: the sky, its fighters, the shots, vapour and effects in it, far to near.</summary>
	private void RenderView(Graphics g, int side) {
		Viewport view = commandView_[side];
		int[] r = view.GetViewRect();
		int ox = r[0]-(int) view.camera_[0];
		int oy = r[1]-(int) view.camera_[2];
		apdat_.ClearZSortObjects(0);
		apdat_.RenderZBackGround(view, field_, loopCounter_);
		for(int i=0;i<groups_[side].units_.Length;i++) {
			FieldUnit u = groups_[side].units_[i];
			if(u!=null && u.fighter_.state_!=3) {
				u.fighter_.Render(ox, oy);
			}
		}
		for(int i=0;i<apdat_.bullets_.Size();i++) {
			Bullet b = (Bullet) apdat_.bullets_.ElementAt(i);
			if(b.view_==view) {
				b.Render(ox, oy);
			}
		}
		apdat_.RenderVapour(view, ox, oy);
		apdat_.RenderEffectObjects(view, ox, oy);
		apdat_.DrawEffect3D(view, ox, oy);
		apdat_.DrawZSortObjects(g, 0, true);
	}

	private bool Key() {
		// The camera: key 5 on the leader's command turn aims at the first enemy flying (the photo game, state 8); FIRE shoots.
		if(SpecialButtonEnable && IsCmdBoxEnable() && canvas_.CheckKeyPulse(1<<5)) {
			StartPhoto();
		}
		else if(state_==8 && photoMode_==1 && canvas_.CheckKeyPulse(1048576)) {
			photoTargetOnKeyTime_ = AppData.GetTimeMillis();
		}
		// A command chosen through the dialogs (155, 51, 53) comes back in the command box.
		if(dialog_!=null && Active()) {
			SubForm d = dialog_;
			dialog_ = null;
			if(d.result_!=-1 && cmdBox_.target_!=null && state_==3) {
				int value = -1;
				if(card_!=null) {
					value = card_.value_;
					apdat_.cards_.RemoveElement(card_);
				}
				BattleTarget t = cmdBox_.target_;
				cmdBox_.target_ = null;
				ExecuteSkill(activeUnit_, cmdBox_.skill_, cmdBox_.parts_, t, value, cmdBox_.item_);
			}
			card_ = null;
		}
		return true;
		}

	private void Script() {
		if(viewChange_!=null) {
			viewChange_ = null;
			viewChangeFadeIn_ = true;
			viewChangeFadeInFrame_ = 0;
			viewChangeFadeInLength_ = SCR_EFFECT;
			return;
		}
		// The shots are over: the action ends.
		if(apdat_.bullets_.Size()==0 && !cmdBox_.IsMessageWait()) {
			ChangeState(4);
		}
		}

	private void ExecFieldScript() {
		object[] scr = (object[]) script_.FirstElement();
		int kind = (int) scr[0];
		bool done = true;
		if(kind==SCR_MESSAGE) {
			cmdBox_.AddScriptMessage((string) scr[1]);
			cmdBox_.AddScriptMessageWait((int) scr[2]);
		}
		else if(kind==SCR_MESSAGE_WAIT) {
			done = !cmdBox_.IsMessageWait();
		}
		else if(kind==SCR_CLEAR_MESSAGE) {
			cmdBox_.ClearMessage();
		}
		else if(kind==SCR_WAIT) {
			int[] count = (int[]) scr[1];
			done = --count[0]<=0;
		}
		else if(kind==SCR_EVENT) {
			int[][] sc = GetBattleEventScript((int) scr[1]);
			if(sc!=null) {
				apdat_.ExecuteScript(sc, false, null, null, 0);
			}
		}
		else if(kind==SCR_FOCUS) {
			Focus();
		}
		else if(kind==SCR_TURN_OBJECT_WAIT) {
			done = turnObjectFrame_>=SCR_EFFECT || !showTurnObjects_;
		}
		else if(kind==SCR_TURN_END) {
			TurnEnd();
		}
		else if(kind==SCR_STATE) {
			ChangeState((int) scr[1]);
		}
		else if(kind==SCR_THROW_CARD) {
			int[] pos = (int[]) scr[1];
			apdat_.AddEffectObject(commandView_[0], null, SCR_THROW_CARD, pos[2], pos[3], 0, 10000);
			if(card_!=null) {
				apdat_.cards_.RemoveElement(card_);
				card_ = null;
			}
		}
		if(done) {
			script_.RemoveElement(scr);
		}
		}

	/// <summary>The next unit of the turn acts: a friend waits for the player's command, an enemy attacks at once.</summary>
	private void Focus() {
		FieldUnit u = null;
		while(u==null) {
			if(turnOrder_.Size()==0) {
				UpdateTurnOrder();
				if(turnOrder_.Size()==0) {
					return;
				}
			}
			u = (FieldUnit) turnOrder_.FirstElement();
			turnOrder_.RemoveElementAt(0);
			if(!u.fighter_.IsExistFront()) {
				u = null;
			}
		}
		activeUnit_ = u;
		turnObjectFrame_ = 0;
		if(u.GetGroupType()==0) {
			cmdBox_.SetMode(2);
			ChangeState(3);
			return;
		}
		cmdBox_.SetMode(0);
		// An enemy shoots one of the friends still flying, at random.
		Vector living = new Vector();
		for(int i=0;i<groups_[0].units_.Length;i++) {
			FieldUnit f = groups_[0].units_[i];
			if(f!=null && f.fighter_.IsExistFront()) {
				living.AddElement(f);
			}
		}
		if(living.Size()>0) {
			FieldUnit f = (FieldUnit) living.ElementAt(Util.Random(living.Size()));
			ExecuteSkill(u, null, null, new BattleTarget(f, groups_[0], null, null, -1, null, u), -1, null);
		}
	}

	/// <summary>The acting unit's enchants lose a turn, and those run out are removed.</summary>
	private void TurnEnd() {
		if(activeUnit_!=null) {
			Fighter f = activeUnit_.fighter_;
			for(int i=f.enchants_.Size()-1;i>=0;i--) {
				Fighter.Enchant e = (Fighter.Enchant) f.enchants_.ElementAt(i);
				if(e.turn_!=-1 && --e.turn_<=0) {
					apdat_.DelEnchant(f, e);
				}
			}
		}
		passiveLog_.RemoveAllElements();
		activeUnit_ = null;
		cmdBox_.SetMode(0);
	}

	private bool IsAllDown(FieldGroup group) {
		for(int i=0;i<group.units_.Length;i++) {
			if(group.units_[i]!=null && group.units_[i].fighter_.state_==0) {
				return false;
			}
		}
		return true;
	}

	private bool IsCmdBoxEnable() {
		return state_==3 && script_.Size()==0 && battleResult_==-1 && activeUnit_!=null && activeUnit_.GetGroupType()==0;
		}

	private bool CheckCrashUnit() {
		for(int g=0;g<groups_.Length;g++) {
			for(int i=0;i<groups_[g].units_.Length;i++) {
				if(groups_[g].units_[i]!=null && groups_[g].units_[i].fighter_.state_==2) {
					return true;
				}
			}
		}
		// No one is still falling: a side with no one left decides the battle.
		if(battleResult_==-1) {
			if(IsAllDown(groups_[1])) {
				ChangeResult(0);
			}
			else if(IsAllDown(groups_[0])) {
				ChangeResult(1);
			}
		}
		return false;
		}

	private void AddScriptMessage(string text, int wait) {
		script_.AddElement(new object[]{SCR_MESSAGE, text, wait});
		}

	private void AddScriptMessageWait() {
		script_.AddElement(new object[]{SCR_MESSAGE_WAIT});
		}

	private void AddScriptClearMessage() {
		script_.AddElement(new object[]{SCR_CLEAR_MESSAGE});
		}

	private void AddScriptWait(int frames) {
		script_.AddElement(new object[]{SCR_WAIT, new int[]{frames}});
		}

	private void AddScriptEvent(int timing) {
		script_.AddElement(new object[]{SCR_EVENT, timing});
		}

	private void AddScriptFocus() {
		script_.AddElement(new object[]{SCR_FOCUS});
		}

	private void AddScriptTurnObjectWait() {
		script_.AddElement(new object[]{SCR_TURN_OBJECT_WAIT});
		}

	private void AddScriptTurnEnd() {
		script_.AddElement(new object[]{SCR_TURN_END});
		}

	private void AddScriptState(int state) {
		script_.AddElement(new object[]{SCR_STATE, state});
		}

	private void AddScriptThrowCard(int fromX, int fromY, int toX, int toY) {
		script_.AddElement(new object[]{SCR_THROW_CARD, new int[]{fromX, fromY, toX, toY}});
		}

	private int[][] GetBattleEventScript(int timing) {
		// Timing 0 is the start of the battle: the boss script of the quest or the map event.
		FieldGroup e = groups_[1];
		if(timing!=0) {
			return null;
		}
		if(e.battleScriptQuest_!=null) {
			return e.battleScriptQuest_.data_.bossScript_;
		}
		if(e.battleScriptEvent_!=null) {
			return e.battleScriptEvent_.battleScript_;
		}
		return null;
		}

	private void ExecuteSkill(FieldUnit unit, data.SkillData skill, Parts parts, BattleTarget target, int value, data.ItemData item) {
		battleTarget_ = target;
		if(unit==null) {
			// A card's skill (10, 11) restores durability or FP of the friends it reaches, ten per point of its value.
			int status = skill.id_==SCR_EFFECT ? 0 : 1;
			for(int i=0;i<target.units_.Size();i++) {
				Fighter f = ((FieldUnit) target.units_.ElementAt(i)).fighter_;
				f.AddStatus(status, value*10);
				f.UpdateStatus(false);
			}
			cmdBox_.AddScriptMessage(StringUtil.Replace("<0>!!", skill.name_));
			return;
		}
		Fighter from = unit.fighter_;
		unit.records_[5]++;
		// A tool's skill costs the tool (its slot of the trip's tools and one of the stock), not FP.
		if(item!=null) {
			int slot = Array.IndexOf(apdat_.advInventory_, item);
			if(slot!=-1) {
				apdat_.advInventory_[slot] = null;
			}
			apdat_.SubStockItem(item.id_, 1);
		}
		else if(skill!=null) {
			if(skill.fuels_[0]>0) {
				from.SubStatus(1, from.GetFuelConsumeSkill(skill), false);
			}
			else if(skill.countsMax_[0]>0) {
				unit.skillUseNum_[skill.id_]--;
			}
		}
		// A weapon spends a shot an action.
		if(parts!=null) {
			parts.useNum_ = AppData.ClampMin(parts.useNum_-1, 0);
		}
		int level = skill==null || item!=null || from.pilot_==null ? 1 : from.pilot_.skillLevel_[skill.id_];
		from.SetActionInfo(skill, level, parts, item, from.GetUseAuraLevel(0), null, parts!=null ? parts.GetCategoryId() : -1, 1);
		string action = item!=null ? item.name_ : skill!=null ? skill.name_ : parts!=null ? parts.GetName() : from.creature_!=null ? from.creature_.GetActionText(0) : "攻撃";
		cmdBox_.AddScriptMessage(StringUtil.Replace("<0>の<1>!!", from.GetName()+"\t"+action));
		int[][] potences = skill==null ? new int[0][] : Fighter.Enchant.GetPotences(skill.enchantPotence_, level);
		// A skill of turns puts its enchant on each target; one that restores heals them; the others shoot.
		if((skill!=null && skill.IsTurnEnchant()) || (skill!=null && skill.IsForFriend())) {
			for(int i=0;i<target.units_.Size();i++) {
				FieldUnit tu = (FieldUnit) target.units_.ElementAt(i);
				Fighter tgt = tu.fighter_;
				if(skill.IsTurnEnchant()) {
					Fighter.Enchant e = new Fighter.Enchant();
					e.skillId_ = skill.id_;
					e.level_ = level;
					e.turn_ = skill.GetEnchantTurn(level-1, true);
					apdat_.DelEnchant(tgt, skill.id_);
					tgt.AddEnchant(e);
					cmdBox_.AddScriptMessage(StringUtil.Replace("<0>に<1>!!", tu.GetName()+"\t"+skill.name_));
				}
				if(skill.IsForFriend()) {
					cmdBox_.AddScriptMessage(StringUtil.Replace("<0>の耐久が<co=0,112,192><1></co>回復した", tu.GetName()+"\t"+tgt.Recover(potences)));
				}
			}
			AddScriptWait(SCR_EFFECT);
			ChangeState(6);
			return;
		}
		for(int i=0;i<target.units_.Size();i++) {
			FieldUnit tu = (FieldUnit) target.units_.ElementAt(i);
			Fighter tgt = tu.fighter_;
			if(!tgt.IsExistFront()) {
				continue;
			}
			Bullet b = new Bullet();
			b.from_ = from;
			b.target_ = tgt;
			b.targets_ = new Fighter[]{tgt};
			bool hit = Util.Random(100) < GetHitRatio(from, tgt, parts, potences);
			b.hit_ = new bool[]{hit};
			b.critical_ = new bool[]{hit && Util.Random(20)==0};
			b.damage_ = new int[]{GetShotPower(from, parts, potences, value)};
			b.attackTechnique_ = new int[]{from.GetStatus(2)};
			b.influence_ = new int[]{100};
			b.badEnchantRatio_ = new int[tgt.badEnchantRatio_.Length];
			b.attribute_ = parts!=null ? parts.GetAttribute() : from.creature_!=null ? from.creature_.attribute_ : 0;
			// A shot of attribute n flies as bullet n.
			b.data_ = apdat_.GetBulletData(b.attribute_);
			b.parts_ = parts;
			b.view_ = GetRenderView(tu);
			int[] pos = GetEffectPosition(tu);
			b.x_ = pos[0];
			b.y_ = pos[1];
			b.baseH_ = b.h_ = pos[2];
			b.depth_ = pos[3];
			b.hitPoint_ = new float[]{pos[0], pos[1], pos[2]};
			b.hitStruckOffset_ = new float[][]{new float[]{pos[0], pos[1], pos[2], pos[3]}};
			b.speed_ = 10f;
			// The shot comes in from the shooter's side.
			b.move_ = new float[]{unit.GetGroupType()==0 ? b.speed_ : -b.speed_, 0, 0};
			b.hitFrame_ = 10+i*4;
			b.ChangeState(2);
			apdat_.bullets_.AddElement(b);
		}
		ChangeState(6);
		}

	/// <summary>The hit in percent: the weapon's 命中 (a creature's BASE_HIT) plus the shooter's 操縦 less the target's 回避, revised by the skill's and the shooter's enchants' hit potences, kept within 5-95%.</summary>
	public static int GetHitRatio(Fighter from, Fighter tgt, Parts parts, int[][] potences) {
		int hit = (parts!=null ? parts.GetSpeck(14) : Fighter.BASE_HIT)+from.GetStatus(2)-tgt.GetStatus(4);
		return AppData.Clamp(from.RevisePotence(Fighter.POTENCE_HIT, RevisePotence(potences, Fighter.POTENCE_HIT, hit)), 5, 95);
		}

	/// <summary>The shot's power: the shooter's 射撃 and the weapon's 攻撃力, revised by the skill's and the shooter's enchants' attack potences, plus the value of the card it was chosen with.</summary>
	public static int GetShotPower(Fighter from, Parts parts, int[][] potences, int value) {
		int power = from.GetStatus(3)+(parts!=null ? parts.GetSpeck(12) : 0);
		return from.RevisePotence(Fighter.POTENCE_ATTACK, RevisePotence(potences, Fighter.POTENCE_ATTACK, power))+AppData.ClampMin(value, 0);
		}

	/// <summary>A value revised by the entries of one potence id: plus their number, then their percent.</summary>
	private static int RevisePotence(int[][] potences, int id, int value) {
		int percent = 0;
		foreach(int[] p in potences) {
			if(p[0]==id) {
				value += p[1];
				percent += p[2];
			}
		}
		return value+value*percent/100;
		}

	private int GetCardAuraGaugeUp(Card card) {
		// A card fills the aura gauge ten per point of its value.
		return card.value_*10;
		}

	private void UnitActionIdle() {
		cmdBox_.AddScriptMessage(StringUtil.Replace("<0>は待機した", activeUnit_.GetName()));
		AddScriptWait(SCR_EFFECT);
		AddScriptTurnEnd();
		AddScriptState(2);
		ChangeState(4);
		}

	private void ShootDown(FieldUnit from, FieldUnit target) {
		from.records_[8]++;
		if(target.GetGroupType()==1) {
			field_.defeatEnemies_++;
			// A shot-down enemy gives its shooter the enemy's strength in experience, and drops the items of its list (eggs and seeds, below 0, aside).
			data.CreatureData creature = target.fighter_.creature_;
			if(creature!=null) {
				from.acquireExp_ += creature.strength_;
				for(int i=0;i<creature.dropItemList_.Length;i++) {
					if(creature.dropItemList_[i]>=0) {
						target.group_.dropItems_.AddElement(new DataPack(new Item(apdat_.itemData_[creature.dropItemList_[i]])));
						creature.findDropItems_[i] = true;
					}
				}
			}
		}
		}

	private void AddPassiveUnitLog(FieldUnit unit, int kind, int value) {
		AddPassiveUnitLog(unit, kind, value, false, 100);
		}

	private void AddPassiveUnitLog(FieldUnit unit, int kind, int value, bool critical, int attributeRatio) {
		// log[4] marks a hit that barely hurt.
		passiveLog_.AddElement(new object[]{unit, new int[]{kind, value, critical?1:0, attributeRatio, kind==0 && value<=1 ? 1 : 0}});
		}

	private Vector GetPassiveUnitLog(FieldUnit unit) {
		Vector v = new Vector();
		for(int i=0;i<passiveLog_.Size();i++) {
			object[] e = (object[]) passiveLog_.ElementAt(i);
			if(e[0]==unit) {
				v.AddElement(e[1]);
			}
		}
		return v;
		}

	private int GetTotalDamage(FieldUnit unit) {
		int total = 0;
		Vector v = GetPassiveUnitLog(unit);
		for(int i=0;i<v.Size();i++) {
			int[] log = (int[]) v.ElementAt(i);
			if(log[0]==0) {
				total += log[1];
			}
		}
		return total;
		}

	private int[] GetBattleMapUnitPosition(FieldUnit unit) {
		// {x, y, h} in the side's view: slots down the view, the friends at the left, the enemies at the right.
		int slot = Array.IndexOf(unit.group_.units_, unit);
		if(unit.GetGroupType()==0) {
			return new int[]{30+(slot%2)*30, 50+slot*36, 0};
		}
		return new int[]{BORDERRIGHT_WIDTH/2-(slot%2)*24, 50+slot*36, 0};
		}

	private int[] GetBattleMapUnitOffset(FieldUnit unit) {
		return new int[]{0, 0};
		}

	private int[] GetEffectPosition(FieldUnit unit) {
		Fighter f = unit.fighter_;
		return new int[]{(int) f.x_, (int) f.y_, (int) f.h_, f.GetDepth()+100};
		}

	private Viewport GetEffectView(FieldUnit unit) {
		return GetRenderView(unit);
		}

	private Viewport GetRenderView(FieldUnit unit) {
		return commandView_[unit.GetGroupType()];
		}

	private Fighter GetRenderFighter(FieldUnit unit) {
		return unit.fighter_;
		}

	private void UpdateTurnOrder() {
		// Every unit still flying acts once a turn, the highest 操縦 first.
		turnOrder_.RemoveAllElements();
		for(int g=0;g<groups_.Length;g++) {
			for(int i=0;i<groups_[g].units_.Length;i++) {
				FieldUnit u = groups_[g].units_[i];
				if(u==null || !u.fighter_.IsExistFront()) {
					continue;
				}
				int k = 0;
				while(k<turnOrder_.Size() && ((FieldUnit) turnOrder_.ElementAt(k)).fighter_.GetStatus(2)>=u.fighter_.GetStatus(2)) {
					k++;
				}
				turnOrder_.InsertElementAt(u, k);
			}
		}
		}

	private void UpdateTurnObjects() {
		turnObjectFrame_++;
		}

	private void UpdateAura() {
		// An aura shown for SCR_FUKIDASHI frames is spent.
		for(int g=0;g<groups_.Length;g++) {
			for(int i=0;i<groups_[g].units_.Length;i++) {
				FieldUnit u = groups_[g].units_[i];
				data.Character pilot = u==null ? null : u.fighter_.pilot_;
				if(pilot!=null && pilot.useAuraType_!=-1 && pilot.useAuraFrame_>=SCR_FUKIDASHI) {
					pilot.useAuraType_ = -1;
					pilot.useAuraFrame_ = 0;
				}
			}
		}
		}

	private void UpdateViewportPosition() {
		// The friends' view scrolls only while the enemies' one slides in.
		commandView_[0].scrollSpeed_ = 0;
		}
}
}
