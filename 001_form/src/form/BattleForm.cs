using System;

using bririlin.unity.graphics;
using bririlin.unity.ui;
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

	public BattleForm() : base(4) {
		cmdBox_ = CommandBox.GetInstance();
	}

	public override bool Init() {
		throw new NotImplementedException();
	}

	/// <summary>Runs the frame; a repeated pass of one step (continuousUpdate_ above 0) skips the input.</summary>
	public override bool Update() {
		return __update(continuousUpdate_);
	}

	public override void Draw(Graphics g) {
		throw new NotImplementedException();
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
		throw new NotImplementedException();
	}

	private bool DynamicRenderEnemy(Graphics g, Offscreen offscreen) {
		throw new NotImplementedException();
	}

	private bool DynamicRenderLeft(Graphics g, Offscreen offscreen) {
		throw new NotImplementedException();
	}

	private bool Key() {
		throw new NotImplementedException();
	}

	private void Script() {
		throw new NotImplementedException();
	}

	private void ExecFieldScript() {
		throw new NotImplementedException();
	}

	private bool IsCmdBoxEnable() {
		throw new NotImplementedException();
	}

	private bool CheckCrashUnit() {
		throw new NotImplementedException();
	}

	private void AddScriptMessage(string text, int wait) {
		throw new NotImplementedException();
	}

	private void AddScriptMessageWait() {
		throw new NotImplementedException();
	}

	private void AddScriptClearMessage() {
		throw new NotImplementedException();
	}

	private void AddScriptWait(int frames) {
		throw new NotImplementedException();
	}

	private void AddScriptEvent(int timing) {
		throw new NotImplementedException();
	}

	private void AddScriptFocus() {
		throw new NotImplementedException();
	}

	private void AddScriptTurnObjectWait() {
		throw new NotImplementedException();
	}

	private void AddScriptTurnEnd() {
		throw new NotImplementedException();
	}

	private void AddScriptState(int state) {
		throw new NotImplementedException();
	}

	private void AddScriptThrowCard(int fromX, int fromY, int toX, int toY) {
		throw new NotImplementedException();
	}

	private int[][] GetBattleEventScript(int timing) {
		throw new NotImplementedException();
	}

	private void ExecuteSkill(FieldUnit unit, data.SkillData skill, Parts parts, BattleTarget target, int value, data.ItemData item) {
		throw new NotImplementedException();
	}

	private int GetCardAuraGaugeUp(Card card) {
		throw new NotImplementedException();
	}

	private void UnitActionIdle() {
		throw new NotImplementedException();
	}

	private void ShootDown(FieldUnit from, FieldUnit target) {
		throw new NotImplementedException();
	}

	private void AddPassiveUnitLog(FieldUnit unit, int kind, int value) {
		throw new NotImplementedException();
	}

	private void AddPassiveUnitLog(FieldUnit unit, int kind, int value, bool critical, int attributeRatio) {
		throw new NotImplementedException();
	}

	private Vector GetPassiveUnitLog(FieldUnit unit) {
		throw new NotImplementedException();
	}

	private int GetTotalDamage(FieldUnit unit) {
		throw new NotImplementedException();
	}

	private int[] GetBattleMapUnitPosition(FieldUnit unit) {
		throw new NotImplementedException();
	}

	private int[] GetBattleMapUnitOffset(FieldUnit unit) {
		throw new NotImplementedException();
	}

	private int[] GetEffectPosition(FieldUnit unit) {
		throw new NotImplementedException();
	}

	private Viewport GetEffectView(FieldUnit unit) {
		throw new NotImplementedException();
	}

	private Viewport GetRenderView(FieldUnit unit) {
		throw new NotImplementedException();
	}

	private Fighter GetRenderFighter(FieldUnit unit) {
		throw new NotImplementedException();
	}

	private void UpdateTurnOrder() {
		throw new NotImplementedException();
	}

	private void UpdateTurnObjects() {
		throw new NotImplementedException();
	}

	private void UpdateAura() {
		throw new NotImplementedException();
	}

	private void UpdateViewportPosition() {
		throw new NotImplementedException();
	}
}
}
