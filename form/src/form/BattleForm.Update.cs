/*
 * Advances a battle screen by one simulation step and returns whether the frame finished normally.
 * Each call first resets per-frame script arguments and bumps counters. It then handles any card
 * command from the command box and ticks status boxes, effects, aura gauges and units. Next it
 * runs a state machine on state_: intro, reinforcements, turn flow, command input, turn end,
 * bullet resolution and photo mode. Most states first drain script_ through ExecFieldScript before
 * acting on their own. Finally it scrolls leftover visuals, reads keys and, once battleResult_ is
 * set, runs the win or lose script and leaves for a ResultForm or the game form.
 */
using System;

using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.graph;
using bririlin.unity.graphics;
using bririlin.unity.ui;
using bririlin.unity.util;
using form;
using game;
using game.field;
using main;
using java.lang;
using java.util;

namespace form {
public partial class BattleForm : MyFormBase {
	/// <summary>
	/// Input is read only when frameCount is 0, both for the command box and for Key(). Extra calls
	/// with a nonzero frameCount therefore advance the simulation without consuming input.
	/// </summary>
	private bool __update(int frameCount) {
		errLine_ = 1;
		// These three arguments are set back to -1 at the start of every step, so any value read
		// later in this step must have been written during this same step.
		apdat_.scriptArgCharacter_ = -1;
		apdat_.scriptArgVisitMoney_ = -1;
		apdat_.scriptArgVisitSatisfaction_ = -1;
		// The modulo wraps the counter before it can overflow. With frame_ at int.MaxValue-1 the
		// sum is int.MaxValue, and the modulo turns it into 0.
		frame_ = (frame_ + 1) % int.MaxValue;
		loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
		// デバッグ戦闘勝利機能

		if (Config.DEBUG && !Config.PTW) {
			// Presses are only counted here; nothing shown resets debugKeyCount_. The third
			// counted frame forces result 0 while the battle is undecided and in state 1 to 3.
			// Result 0 takes the victory path further down.
			if (canvas_.CheckKeyState(1)) {
				debugKeyCount_++;
			}
			if(debugKeyCount_ >= 3 && battleResult_ == -1)
			{
				if(state_==1 || state_==2 || state_==3)
				{
					ChangeResult(0);
				}
			}
		}
		// ビューチャンジ
		if (viewChange_ != null) {
			// While a view change is pending, only Script() runs and the step returns at once.
			// Effects, units and states are all frozen for those frames.
			Script();
			return true;
		}

		//ビュー切り替えフェードイン
		if (viewChangeFadeIn_) {
			viewChangeFadeInFrame_++;
			if (viewChangeFadeInFrame_ >= viewChangeFadeInLength_) {
				viewChangeFadeIn_ = false;
			}
		}

		// 支援AI表示文字更新

		if (noticeText_ != null) {
			// noticeFrame_ counts up to 10 and then holds. The notice text is dropped once the
			// counter reaches SCR_EFFECT.
			if (noticeFrame_ < 10) {
				noticeFrame_++;
			}
			if (noticeFrame_ >= SCR_EFFECT) {
				noticeText_ = null;
			}
		}

		// カード更新

		int[] cd = cmdBox_.Update((frameCount == 0) && IsCmdBoxEnable());
		if (cd != null && state_ == 3) {
			if (cd[0] == 6) {
				card_ = (Card) apdat_.cards_.ElementAt(cd[1]);
				// Card types 0 and 1 open a dialog and return right away with Push's result. For
				// each type, event 148 or 149 runs only the first time, guarded by
				// CheckAlreadyEvent.
				if(card_.type_==0) {
					if (!apdat_.CheckAlreadyEvent(148)) {
						apdat_.ExecEvent(148);
					}
					dialog_ = new SubForm(53);
					dialog_.fighter_ = activeUnit_.fighter_;
					dialog_.card_ = card_;
					return base.Push(dialog_);
				}
				else if(card_.type_==1) {
					if(!apdat_.CheckAlreadyEvent(149)) {
						apdat_.ExecEvent(149);
					}
					dialog_ = new SubForm(51, 0, 40);
					dialog_.fighter_ = activeUnit_.fighter_;
					dialog_.card_ = card_;
					return base.Push(dialog_);
				}
				else if(card_.type_==2 || card_.type_==3) {
					if(card_.type_==2 && !apdat_.CheckAlreadyEvent(150)) {
						apdat_.ExecEvent(150);//スクリプト再生
						AddScriptWait(1);
					}
					// _Bオーラゲージ増
					int auraUp = GetCardAuraGaugeUp(card_);
					if(auraUp>0) {
						apdat_.AddAuraGauge(activeUnit_.fighter_.pilot_,auraUp,false,card_);
					}							
					// The combo level is taken from element 1 of GetCardComboLevel. It is stored
					// on the card and added to card_.value_ as the skill strength passed at the
					// ExecuteSkill call.
					card_.comboLevel_ = apdat_.GetCardComboLevel(card_.type_,card_.value_)[1];
					int effectScrId = SCR_EFFECT;
					if(card_.type_==3) {
						effectScrId = SCR_THROW_CARD;
					}
					data.SkillData baseSkill = apdat_.skillData_[effectScrId];
					// The target is built on groups_[0], and its first unit is used only to place
					// the end point of the throw animation.
					BattleTarget t = new BattleTarget(null, groups_[0], baseSkill, null, -1, null, activeUnit_);
					FieldUnit tgtUnit = (FieldUnit) t.units_.FirstElement();
					int[] tgtPos = GetBattleMapUnitPosition(tgtUnit);
					int[] tgtOffset = GetBattleMapUnitOffset(tgtUnit);
					// The throw starts 16 pixels right of the card's paint position. It ends at
					// the horizontal middle of the friend view; for example, with FRIENDVIEW_LEFT
					// 0 and FRIENDVIEW_RIGHT 200 it ends at x 100. The y end is position element 1
					// minus element 2, plus offset element 1.
					AddScriptThrowCard(card_.paintX_+16,card_.paintY_+SCR_BATTLE_MODE,FRIENDVIEW_LEFT+(FRIENDVIEW_RIGHT-FRIENDVIEW_LEFT)/2,tgtPos[1]-tgtPos[2]+tgtOffset[1]);
					ExecuteSkill( null, baseSkill, null, t, card_.value_+card_.comboLevel_, null );
					// State 4 waits for the queued script to drain, then queues the turn end.
					ChangeState(4);
				}
			} // 「待機」
			else if(cd[0]==7) {
				card_ = null;
				UnitActionIdle();
			}
			else if(cd[0]==8) {
				dialog_ = new SubForm(155, 0, 40);
				dialog_.fighter_ = activeUnit_.fighter_;
				card_ = null;
				return base.Push(dialog_);
			}
		}

		// ステータスボックス(複数)更新
		for(int i=0;i<apdat_.statusBox_.Length;i++) {
			apdat_.statusBox_[i].Update();
		}

		// ビュー更新

		if(state_ == 5) {
			for(int i=0;i<apdat_.viewportList_.Size();i++)
			{
				
				Viewport view = (Viewport) apdat_.viewportList_.ElementAt(i);
				view.BeginUpdate();
			}
		} else {
			for(int i=0;i<commandView_.Length;i++) {
				commandView_[i].BeginUpdate();
			}
		}

		// 攻撃エフェクト更新
		
		apdat_.UpdateEffect();
		apdat_.UpdateEffect3D();
		apdat_.UpdateEffectObjects();

		// The loop runs backwards so that RemoveElementAt does not skip the next element. frame_
		// is tested before it is increased. An event that starts at 0 is seen with 0, then 1, then
		// 2, and is removed on its third step.
		for(int i=apdat_.effectEvents_.Size()-1;i>=0;i--) {
			Effect.Event ev = (Effect.Event) apdat_.effectEvents_.ElementAt(i);
			bool del = false;
			if(ev.frame_ >= 2) {
				del = true;
			}
			ev.frame_++;
			if(del) {
				apdat_.effectEvents_.RemoveElementAt(i);
			}
		}

		// _Bオーラゲージ更新
		apdat_.UpdateAuraGauge();

		// _Bオーラフレーム更新
		for(int i=0;i<groups_.Length;i++) {
			FieldGroup gr = groups_[i];
			for(int j=0;j<gr.units_.Length;j++) {
				FieldUnit u = gr.units_[j];
				if(u==null) {
					continue;
				}
				data.Character pilot = u.fighter_.pilot_;
				if(pilot!=null && pilot.useAuraType_!=-1) {
					pilot.useAuraFrame_++;
				}
			}
		}

		// battleFrame_ counts every step that gets past the view-change check; state 0 reads it.
		battleFrame_++;
		
		// ユニット更新

		if(state_==5) {
			for (int i=0;i<groups_.Length;i++) {
				for (int j=0;j<groups_[i].units_.Length;j++) {
					FieldUnit u = groups_[i].units_[j];
					if(u==null) {
						continue;
					}
					
					// Vertical bobbing is updated only when the base rotation and the current
					// rotation differ by a multiple of 180. Differences of 0 or 180 pass; a
					// difference of 90 does not.
					if((u.fighter_.GetBaseRotate()-u.fighter_.rotate_)%180==0) {
						u.fighter_.UpdateUpDown();
					}
					u.fighter_.Update();
					
					
					//蜃気楼関係
					if(u.fighter_.IsVapour()) {
						u.fighter_.AddVapour();
					}
				}
			}
		}
		else if(activeUnit_!=null && activeUnit_.GetGroupType()==0) {
			activeUnit_.fighter_.UpdateUpDown();
			activeUnit_.fighter_.Update();
			
			//蜃気楼関係
			
			if(activeUnit_.fighter_.IsVapour()) {
				activeUnit_.fighter_.AddVapour();
			}
		}

		apdat_.UpdateVapour();

		apdat_.field_.BlinkStarlitSky();

		//low fps

		if(fastMode_==-1) {
			fpsTotal_ += formMan_.GetFps();
			fpsCount_++;
		}

		// The intro waits 16 battle frames. It then frees the captured image and queues the group
		// announcement, event script 0 if one exists, and a message clear. It shows and resizes
		// the command views, enters state 1 and creates the three offscreens. offEnemy_ and
		// offLeft_ are disposed again on the victory path.
		if(state_==0) {
			if(battleFrame_>=16) {
				if(imgBuffer_!=null) {
					imgBuffer_.Dispose();
				}
				imgBuffer_ = null;
				AddScriptMessage(groups_[1].GetGroupName()+"があらわれた!", 32);
				AddScriptMessageWait();
				if(GetBattleEventScript(0)!=null) {
					AddScriptWait(5);
					AddScriptEvent(0);
				}
				AddScriptClearMessage();
				commandView_[0].SetVisible(true);
				commandView_[1].SetViewportRect(VIEW_X+VIEW_W-BORDERRIGHT_WIDTH, VIEW_Y, BORDERRIGHT_WIDTH, VIEW_H);
				ChangeState(1);
				offscreen_ = Offscreen.CreateOffscreen(new Offscreen.RenderMethod(DynamicRender), null, new Offscreen.GetLayoutMethod(GetLayoutMethod), 0);
				offEnemy_ = Offscreen.CreateOffscreen(new Offscreen.RenderMethod(DynamicRenderEnemy), null, new Offscreen.GetLayoutMethod(GetLayoutEnemy), -1);
				offLeft_ = Offscreen.CreateOffscreen(new Offscreen.RenderMethod(DynamicRenderLeft), null, new Offscreen.GetLayoutMethod(GetLayoutLeft), -1);
			}
		}
		else if(state_==1) {
			if(!startMoveUnit_) {
				// The camera x eases toward 0 by a fifth per step. ClampMax limits only positive
				// steps to 9. For example, -100 moves by 9 to -91, while -20 moves by 4 to -16. A
				// positive offset moves back by a full fifth. Once the absolute value is below 1,
				// it snaps to 0.
				float move = AppData.ClampMax(-commandView_[1].camera_[0]/5f, 9f);
				commandView_[1].camera_[0] += move;
				if(JMath.Abs(commandView_[1].camera_[0]) < 1f) {
					commandView_[1].camera_[0] = 0f;
				}
			}
			if(script_.Size()>0) {
				ExecFieldScript();
			}
			else if(frame_>=35) {
				if(!apdat_.CheckAlreadyEvent(168)) {
					apdat_.ExecEvent(168);
				}
				ChangeState(2);
				if(fastMode_==-1 && fpsCount_>0) {
					fastMode_ = 0;
				}
			}
		}
		else if(state_==7) {
			if(script_.Size()>0) {
				ExecFieldScript();
			}
			// The lists are worked one after another. Standing entries start counting only after
			// every move entry is gone, and the turn order is rebuilt only when both lists and the
			// script are empty. Entries are removed backwards, and element 1 of each entry is its
			// counter.
			if(reinforseMoveUnits_.Size()>0) {
				for(int i=reinforseMoveUnits_.Size()-1;i>=0;i--) {
					int[] mu = (int[]) reinforseMoveUnits_.ElementAt(i);
					if(++mu[1] >= SCR_PROCESS_BATTLE_SCRIPT) {
						reinforseMoveUnits_.RemoveElementAt(i);
					}
				}
			}
			else if(reinforseStandUnits_.Size()>0) {
				for(int i=reinforseStandUnits_.Size()-1;i>=0;i--) {
					int[] su = (int[]) reinforseStandUnits_.ElementAt(i);
					if(++su[1] >= 10) {
						reinforseStandUnits_.RemoveElementAt(i);
					}
				}
			}
			else if(script_.Size()==0) {
				UpdateTurnOrder();
				ChangeState(2);
			}
		}
		else if(state_==2) {
			// When nothing is queued and the battle is undecided, this state queues a turn-object
			// wait and a focus step. ExecFieldScript runs them on the following steps.
			if(showTurnObjects_ && !pauseTurnObjects_) {
				UpdateTurnObjects();
			}
			if(script_.Size()>0) {
				ExecFieldScript();
			}
			else if(battleResult_==-1) {
				AddScriptTurnObjectWait();
				AddScriptFocus();
			}
		}
		else if(state_==3) {
			if(showTurnObjects_ && !pauseTurnObjects_) {
				UpdateTurnObjects();
			}
			if(script_.Size()>0) {
				ExecFieldScript();
			}
			else if(IsCmdBoxEnable() && Active()) {
				// The reset and recovery prompts open a yes/no medal dialog, with the cost taken
				// from apdat_. 8009 and 8010 tell the two prompts apart. For recovery, value2_
				// carries the index into groups_[0].units_ of the unit to revive.
				if(TouchCardReset) {
					int cost = apdat_.GetCardResetCost();
					dialog_ = SubForm.MakeMedalDialogYesNo(LT("<0>を<co=60,100,200><1>枚</co>使って\nカードをリセットします", "青空ﾒﾀﾞﾙ\t"+cost), cost, 8009);
					base.Push(dialog_);
				}
				else if(TouchRecovery!=-1) {
					int cost = apdat_.GetRecoveryCost();
					dialog_ = SubForm.MakeMedalDialogYesNo(LT("<0>を<co=60,100,200><1>枚</co>使って\n"+groups_[0].units_[TouchRecovery].GetNameP()+"を復活させます", "青空ﾒﾀﾞﾙ\t"+cost), cost, 8010);
					dialog_.value2_ = TouchRecovery;
					base.Push(dialog_);
				}
				else {
					SpecialButtonEnable = true;
				}
			}
		}
		else if(state_==4) {
			if(script_.Size()>0) {
				ExecFieldScript();
			}
			else if(!CheckCrashUnit() && battleResult_==-1) {
				AddScriptTurnEnd();
				AddScriptState(2);
			}
		}
		else if(state_==5 || state_==6) {

			//update bullet

			//いわゆる弾の移動更新処理

			for(int i=0;i<apdat_.bullets_.Size();i++) {
				Bullet b = (Bullet) apdat_.bullets_.ElementAt(i);
				b.Update();
				b.Move();

				data.BulletData bulletData = b.data_;
				if(state_==6 && b.state_==2) {
					b.hitFrame_--;

					//弾発射音を再生

					int shotFrame = AppData.ClampMin((int) (70/b.speed_)+2,0);
					if(!b.isPlayedShotSe_ && b.hitFrame_<=shotFrame && bulletData.shotSe_!=-1) {
						b.isPlayedShotSe_ = true;
						apdat_.PlaySe(bulletData.shotSe_);
					}
					// Once fewer than 70/speed frames remain, the bullet is moved back along its
					// move vector by hitFrame_ steps, and its height is copied into baseH_. It
					// then switches to state 1 to fly the rest of the way.
					if(b.hitFrame_<(70f/b.speed_)) {
						float[] v = b.GetMoveVector();
						b.x_ -= v[0]*b.hitFrame_;
						b.y_ -= v[1]*b.hitFrame_;
						b.baseH_ = b.h_ -= v[2]*b.hitFrame_;
						b.ChangeState(1);
					}
				}
				if(b.state_==1) {

					// The post-decrement makes the impact block run exactly once, on the step
					// where hitFrame_ goes from 0 to -1. It keeps falling after that.
					if(b.hitFrame_--==0) {
						//命中演出に入る弾丸
						//弾丸毎の処理
						bool hit = false;
						// The bullet counts as a hit if any target marked in hit_ is still in
						// state 0.
						for(int j=0;j<b.hit_.Length;j++) {
							if(b.hit_[j] && b.targets_[j].state_==0) {
								hit = true;
							}
						}
						for(int j=0;j<b.targets_.Length;j++) {
							Fighter target = b.targets_[j];

							// 高速移動によるかすめ
							
							if(target.defenseMode_==1 && target.defenseEffectFrame_==-1) {
								target.defenseEffectFrame_ = 0;
								int[] bingo = GetEffectPosition(target.unit_);
								Fighter fig = GetRenderFighter(target.unit_);
								if(fig==null) {
									fig = target;
								}
								for(int k=0;k<target.enchants_.Size();k++) {
									Fighter.Enchant ench = (Fighter.Enchant) target.enchants_.ElementAt(k);
									if(ench.skillId_==-1) {
										continue;
									}
									data.SkillData sk = apdat_.skillData_[ench.skillId_];
									if(data.SkillData.CheckContainsPotence(sk.enchantPotence_,49)) {
										ench.value_--;
										if(ench.value_<=0) {
											apdat_.DelEnchant(target,sk.id_);
										}
										cmdBox_.AddScriptMessage(StringUtil.Replace("<0>が発動!!",ench.GetName()));
										break;
									}
								}
								target.SetVapour(false);
								target.unit_.SetFukidashi(-1);
								apdat_.AddEffectObject(GetRenderView(target.unit_), target, 148, bingo[0], bingo[1], bingo[2], bingo[3], state_==5?0:4);
								fig.SetSilhouette(Graphics.GetColorOfRGB(255,255,255), 7, new int[]{255, 0});
								apdat_.PlaySe(6);
								for(int k=0;k<apdat_.bullets_.Size();k++) {
									Bullet bu = (Bullet) apdat_.bullets_.ElementAt(k);
									if(bu.IsTarget(target)) {
										bu.from_.unit_.records_[1]++;//記録
										target.unit_.records_[4]++;//記録
									}
								}
							}

							// 不意打ち
							
							if(target.defenseMode_==2 && target.defenseEffectFrame_==-1) {
								target.defenseEffectFrame_ = 0;
								if(target.unit_.GetGroupType()==0) {
									cmdBox_.AddScriptMessage(StringUtil.Replace("<0>は不意をつかれた!!",target.GetName()));
								}
								else if(target.unit_.GetGroupType()==1) {
									cmdBox_.AddScriptMessage(StringUtil.Replace("<0>の不意をついた!!",target.GetName()));
								}
								int[] bingo = GetEffectPosition(target.unit_);
								apdat_.AddEffectObject(GetEffectView(target.unit_), target, 346, bingo[0], bingo[1], bingo[2], bingo[3], state_==5?0:4);
								apdat_.PlaySe(7);
							}
							
						}
						// While the main target is in defense mode 1, the rest of this bullet's
						// step is skipped and the loop moves on to the next bullet.
						if(b.target_.defenseMode_==1)
						{
							continue;
						}
						if(hit) {

							// まず攻撃目標に向かって攻撃演出

							int x;
							int y;
							int z;
							int h;
							if (state_ == 5) {
							x = (int) b.hitPoint_[0];
							y = (int) b.hitPoint_[1];
							z = (int) b.hitPoint_[2];
							// In state 5 the explosion layer is hit-point y times 200 plus the
							// bullet depth. For example, y 30 and depth 5 give 6005. State 6 reads
							// a precomputed layer instead.
							h = (int) b.hitPoint_[1]*200+b.depth_;
							}
							else {
							x = (int) b.hitStruckOffset_[0][0];
							y = (int) b.hitStruckOffset_[0][1];
							z = (int) b.hitStruckOffset_[0][2];
							h = (int) b.hitStruckOffset_[0][3];
							}

							if (bulletData.hitExplodeSe_ != -1) {
								apdat_.PlaySe(bulletData.hitExplodeSe_);
							}

							if(bulletData.hitExplodeEffect_.Length>0) {
								apdat_.AddEffectObject(b.view_, b.target_, 
								bulletData.hitExplodeEffect_, x, y, z, h, 4, new float[]{b.rotate_, b.data_.baseAngle_});
							}
							b.ChangeState(3);
						}
						else if(state_==6) {
							//miss
							FieldUnit tgtUnit = b.target_.unit_;
							float[] pos = b.hitStruckOffset_[0];
							if(b.target_.state_==0) {
								apdat_.AddEffectMiss(GetRenderView(tgtUnit), GetRenderFighter(tgtUnit), (int) pos[0], (int) pos[1], (int) pos[2], (int) pos[3]);
								b.from_.unit_.records_[1]++;//記録
								tgtUnit.records_[4]++;//記録
							}
						}
					}

					// A state 6 bullet retires once hitFrame_ falls below -(70/speed)-1. For speed
					// 10 the bound is -8.
					if(state_==6 && b.hitFrame_<-(70f/b.speed_)-1) {
						b.ChangeState(4);
					}
				}

				// State 3 holds the bullet until frame_, which goes up in the else branch, equals
				// hitStruckDelay_. Piercing bullets then return to state 1, and all others retire.
				// Every target is settled in that single step.
				if(b.state_ == 3) {
					if(b.frame_==b.data_.hitStruckDelay_) {
						if(b.data_.hitStruckPierce_) {
							b.ChangeState(1);
						}
						else {
							b.ChangeState(4);
						}
						for(int j=0;j<b.hit_.Length;j++) {
							
							if(!b.hit_[j]) {
								if(state_==6 && b.targets_[j].IsExistFront()) {
									FieldUnit nolmTgtUnit = b.targets_[j].unit_;
									Viewport view1 = GetRenderView(nolmTgtUnit);
									float[] pos = b.hitStruckOffset_[j];
									apdat_.AddEffectMiss(view1, GetRenderFighter(nolmTgtUnit), (int) pos[0], (int) pos[1], (int) pos[2], (int) pos[3]);
									b.from_.unit_.records_[1]++;//記録
									nolmTgtUnit.records_[4]++;//記録
								}
							}
							else {
								Fighter tgt = b.targets_[j];

								//今まさに撃破していないユニットのみヒット演出が流される

								if(tgt.IsExistFront() && tgt.defenseMode_!=1) {
									Fighter fig = GetRenderFighter(tgt.unit_);
									if(fig==null) {
										fig = tgt;
									}
									FieldUnit tgtUnit = tgt.unit_;

									int[][] hitInfo = b.GetHitInfo(tgt);
									int shockScale = 0;
									int shockRatio = 100;
									// For a normal target, shockRatio is 200 minus the attribute
									// damage ratio; for example, a ratio of 150 gives 50. For an
									// aircraft it comes from the defense table indexed by
									// attribute, and stays at 100 if the attribute is past the
									// table's end.
									if(tgt.airplane_==null) {
										shockScale = tgt.GetDefensePower(b.attribute_);
										shockRatio = tgt.GetAttributeDamageRatio(b.attribute_);
										shockRatio = 200-shockRatio;
									}
									else {
										shockScale = tgt.GetDefensePower(-1);
										if(b.attribute_<data.AttributeData.AIRPLANE_DEFENSE_SPECK.Length) {
											int speckId = data.AttributeData.AIRPLANE_DEFENSE_SPECK[b.attribute_];
											shockRatio = tgt.airplane_.GetSpeck(speckId);
										}
									}
									// 被弾SE演出
									
									int seId = -1;
									if(b.data_.hitStruckSe_!=-1) {
										seId = b.data_.hitStruckSe_;
									} else if(hitInfo[0][2]!=-1) {
										seId = hitInfo[0][2];
									}
									float x;
									float y;
									float z;
									int h;
									// State 5 places the impact relative to the drawn fighter and
									// uses that fighter's depth. State 6 uses the bullet's stored
									// offsets directly.
									if(state_==5) {
										x = fig.x_ + b.hitStruckOffset_[j][0];
										y = fig.y_ + b.hitStruckOffset_[j][1];
										z = fig.h_ + b.hitStruckOffset_[j][2];
										h = fig.GetDepth();
									}
									else {
										x = b.hitStruckOffset_[j][0];
										y = b.hitStruckOffset_[j][1];
										z = b.hitStruckOffset_[j][2];
										h = (int) b.hitStruckOffset_[j][3];
									}
									Viewport view = GetRenderView(tgtUnit);

									// The impact point lives on fig only while this hit is
									// processed. It is read by the target-skill effect below and
									// cleared after the shock motion.
									fig.enchantPotenceImpactPoint_ = new int[]{(int) x, (int) y, (int) z};	//影響点引渡し

									// 被弾エフェクト
									if(b.data_.hitStruckEffect_.Length>0) {
										apdat_.AddEffectObject(view, fig, b.data_.hitStruckEffect_, (int) x, (int) y, (int) z, h+200, 0, new float[]{b.rotate_, b.data_.baseAngle_});
									}
									else {
										// Without a bullet effect, one effect is added per
										// hit-info row, skipping rows set to -1. Each row sits 10
										// layers lower than the last and waits hitInfo[k][1]
										// frames.
										for(int k=0;k<hitInfo.Length;k++) {
											if(hitInfo[k][0]==-1) {
												continue;
											}
											Effect e = apdat_.AddEffectObject(view, fig, hitInfo[k][0], (int) x, (int) y, (int) z, h+200-k*10, 0, new float[]{b.rotate_, b.data_.baseAngle_}, 100, hitInfo[k][1]);
											e.wait_ = hitInfo[k][1];
										}
									}

									//ダメージ処理
									
									tgt.SetActionInfo(null, -1, null, null, -1, b.from_, b.GetArmsCategory(), 3);
									int damage = tgt.GetAttackDamage(b.from_, b.damage_[j], b.attribute_, b.attackTechnique_[j], b.armsBonus_, b.critical_[j]);

									// The percentage is 100 - damage*100/(base/2), clamped to
									// 0..100. For example, base 80 and damage 20 give 100-2000/40
									// = 50, and damage 40 or more gives 0. Unless the creature id
									// is 231 or the parts category equals SCR_EFFECT, it is then
									// capped at 90, or 95 for aircraft. Values of 90 or more
									// replace the struck sound with SCR_FUKIDASHI, and sound 9 is
									// played first if it was chosen.
									int whichWeaponToDef = 100; //100%
									if(b.damage_[j]/2 > 0) whichWeaponToDef = AppData.Clamp(100-damage*100/(b.damage_[j] / 2), 0, 100);
									if(tgt==null || tgt.creature_==null || tgt.creature_.id_!=231) {
										if(b.parts_==null || b.parts_.GetCategoryId()!=SCR_EFFECT) {
											int communication = 90;
											if(tgt.airplane_!=null) {
												communication = 95;
											}
											whichWeaponToDef = AppData.ClampMax(whichWeaponToDef, communication);
										}
									}
								
									if(whichWeaponToDef>=90) {							
										if(seId==9) {
											apdat_.PlaySe(seId);
										}
										seId = SCR_FUKIDASHI;
									}
									if(seId!=-1) {
										apdat_.PlaySe(seId);
									}
									// Positive damage is scaled by the target's influence percent,
									// with a floor of 1. For example, 50 at 30% gives 15, and 2 at
									// 30% gives 0, which is raised to 1.
									if(damage>0) {
										damage = AppData.ClampMin( (damage * b.influence_[j])/100 , 1);
									}

									//被ダメージ演出

									tgt.hitCount_++;
									// 攻撃被弾時にダメージを吸収するエンチャントの効果
									if(tgt.enchantPotence_[54].GetNumber()>0) {
										int needMaxValue = Int32.MinValue;
										Fighter.Enchant needMaxEnchant = null;
										for(int k=tgt.enchants_.Size()-1;k>=0;k--) {
											Fighter.Enchant ench = (Fighter.Enchant) tgt.enchants_.ElementAt(k);
											int[][][][] p = null;
											if(ench.skillId_!=-1) {
												p = apdat_.skillData_[ench.skillId_].enchantPotence_;
											}
											else if(ench.itemId_!=-1) {
												p = apdat_.itemData_[ench.itemId_].lunchPotence_;
											}
											if(data.SkillData.CheckContainsPotence(p,54)) {
												int needValue = -AppData.ClampMin(damage-ench.value_, 0);
												if(ench.turn_!=-1) {
													needValue++;
												}
												if(needMaxValue < needValue) {
													needMaxValue = needValue;
													needMaxEnchant = ench;
												}
											}
										}
										if(needMaxEnchant != null) {
											int select = AppData.ClampMax(needMaxEnchant.value_, damage);
											needMaxEnchant.value_ -= select;
											damage -= select;
											data.SkillData sk = null;
											data.ItemData item = null;
											if(needMaxEnchant.skillId_!=-1) {
												sk = apdat_.skillData_[needMaxEnchant.skillId_];
											}
											else if(needMaxEnchant.itemId_!=-1) {
												item = apdat_.itemData_[needMaxEnchant.itemId_];
											}
											if(needMaxEnchant.value_<=0) {
												apdat_.DelEnchant(tgt, needMaxEnchant);
												if (sk != null) {
													cmdBox_.AddScriptMessage(StringUtil.Replace("<0>が消えた!!", sk.name_));
												} else {
													cmdBox_.AddScriptMessage(StringUtil.Replace("<0>の効果が消えた!!", item.name_));
												}
											}
											else if(tgt.hitCount_==1) {
												if(sk!=null) {
													cmdBox_.AddScriptMessage(StringUtil.Replace("<0>が発動!!",sk.name_));
												}
												else {
													cmdBox_.AddScriptMessage(StringUtil.Replace("<0>の効果発生!!",item.name_));
												}
											}
											int[] bingo = GetEffectPosition(tgt.unit_);
											apdat_.AddEffectObject(GetRenderView(tgt.unit_), tgt, 313, (int) x, (int) y, (int) z, bingo[3], 4);
										}
									}

									// 被ダメージログ

									AddPassiveUnitLog(tgtUnit, 0, damage, b.critical_[j], tgt.GetAttributeDamageRatio(b.attribute_));

									// The shooter's counter 0 counts hits, counter 2 counts
									// criticals and counter 7 sums damage. The target's counter 3
									// counts times hit.
									b.from_.unit_.records_[0]++;//記録
									if(b.critical_[j]) {
										b.from_.unit_.records_[2]++;//記録
									}
									b.from_.unit_.records_[7]+=damage;//記録
									tgt.unit_.records_[3]++;//記録
									
									if(damage>0) {
										if(tgt.GetBadEnchant()!=8 && tgt.defenseMode_!=2) {
											// Weights for the speech bubble go into prob, indexed
											// by AppData.FUKIDASHI constants. On the first hit, an
											// enemy-side target with a percentage of 90 or more
											// gets FUKIDASHI_KARUI at 1000. shockRatio of 125 or
											// more, 75 or more, or less picks one of three bubbles
											// at 100.
											int[] prob = new int[AppData.FUKIDASHI_END];
											if(tgt.hitCount_==1) {
												if(whichWeaponToDef>=90) {
													if(tgt.unit_.GetGroupType()==1) {
														prob[AppData.FUKIDASHI_KARUI] = 1000;
													}
												}
												if(shockRatio >= 125) {//痛
													prob[AppData.FUKIDASHI_ITE] = 100;
												} else if(shockRatio >= 75) {//いてて
													prob[AppData.FUKIDASHI_ITETE] = 100;
												} else {//ぎゃあ
													prob[AppData.FUKIDASHI_GYAA] = 100;
												}
											}

											// 今のHP率 から 減らした後の残りHP率が計算される

											int hpBefore = (tgt.GetStatus(0)*100)/tgt.GetStatusLimit(0)[1];
											int hpAfter = ((tgt.GetStatus(0)-damage)*100)/tgt.GetStatusLimit(0)[1];

											// For aircraft the HP percentages are set aside. If
											// the damage would reach 0, hpAfter is taken from the
											// aircraft's durability plus that overflow; for
											// example, durability 50 of 100 with an overflow of
											// -20 gives 30.
											if(tgt.airplane_!=null) {
												if(hpBefore>0 && hpAfter<=0) {
													prob[AppData.FUKIDASHI_MAZUI] = 300;
												}
												hpAfter = hpBefore = 100;
												if(tgt.GetStatus(0)>0) {
													hpBefore = 100;
												}
												int statusTotalAfter = tgt.GetStatus(0)-damage;
												if(statusTotalAfter<=0) {
													// 撃破した場合を想定して段数計算
													hpAfter = ((tgt.airplane_.durability_+statusTotalAfter)*100)/tgt.airplane_.GetDurabilityMax(false);
												}
											}
											if(hpAfter<=SCR_FUKIDASHI && hpBefore<SCR_FUKIDASHI) {//まずい
												prob[AppData.FUKIDASHI_YABAI] = 300;
											}

											//優先順位を計算
											//どの吹き出しが出る可能性が高いか再計算

											int highPro = 0;
											for(int k=0;k<prob.Length;k++) {
												if(highPro < prob[k]) {
													highPro = prob[k];
												}
											}
											int noFuk = Graph.Easing(CMDBOX_HEIGHT, 100, 100, highPro-100, 0);//出ない確率
											if(Util.Random(100) < noFuk) {

												//出る可能性が最も高い以外を低くする

												for(int k=0;k<prob.Length;k++) {
													if(prob[k] < highPro/2) {
														prob[k] = 0;
													}
												}
												int r = Util.RandomChoice(prob);

												//吹き出しを設定
												if(r!=-1) {
													tgt.unit_.SetFukidashi(r);

													// For FUKIDASHI_KARUI, the target's passive log is
													// scanned for an entry with fields 0, 4 and 3 equal
													// to 0, 1 and greater than 110; a match adds the
													// extra message. Event 480 fires the first time
													// only.
													if(r==AppData.FUKIDASHI_KARUI) {
														java.util.Vector lv = GetPassiveUnitLog(tgt.unit_);
														string mes = null;
														for(int k=0;k<lv.Size();k++) {
															int[] log = (int[]) lv.ElementAt(k);
															if(log[0]==0 && log[4]==1 && log[3]>110) {
																mes = "<co=255,0,0>しかし、威力が足りなかった…</co>";
																
															}
														}
														if(mes!=null) {
															cmdBox_.AddScriptMessage(mes);
														}
														if(!apdat_.CheckAlreadyEvent(480)) {
															apdat_.ExecEvent(480, tgt.GetNameP());
														}
													}
												}
											}
										}
										// The status and the accumulated damage change only when
										// damage is positive. A hit fully absorbed by an enchant
										// still plays sounds, logs and shock motion.
										fig.SetSilhouette(b.GetAttributeColor());
										tgt.SubStatus(0, damage, false);
										
										apdat_.AddEffectDamage(view, fig, damage, b.critical_[j], (int) x, (int) y, (int) z+10, 20000+h, Util.Random(10)-5, 0, 10);
										tgtUnit.accumulatedDamage_ += damage;

										if(state_==5) {
											//ダメージ時シェイク
											int shake = b.GetShakeScale();
											if(shake>0) {
												view.SetShake(shake);
											}
										}
										// In state 6 the shake is capped at 1, and the status box
										// is jolted along with the fighter.
										if(state_==6) {
											//ダメージ時シェイク
											int shake = AppData.ClampMax(b.GetShakeScale(), 1);
											fig.Shake(shake);
											StatusBox box = fig.unit_.GetStatusBox();
											if(box!=null) {
												box.Shock(shake);
											}
										}
										// badEnchantRatioNum_ counts the hits that added to the
										// per-kind bad-enchant ratios.
										tgt.badEnchantRatioNum_++;
										for(int k=0;k<tgt.badEnchantRatio_.Length;k++) {
											tgt.badEnchantRatio_[k] += tgt.GetEnchantRatio(k, 0, b.badEnchantRatio_[k], b.from_);
										}
									}
									if(battleTarget_.skill_!=null && battleTarget_.skill_.seTarget_!=-1) {
										apdat_.PlaySe(battleTarget_.skill_.seTarget_);
									}
									if(battleTarget_.skill_!=null && battleTarget_.skill_.effectTarget_!=-1) {
										data.SkillData skillEffect = battleTarget_.skill_;
										int[] effectPos = GetEffectPosition(tgtUnit);
										// When the skill has flag 8, the effect goes to the stored
										// impact point. Only x, y and z are copied; element 3 of
										// GetEffectPosition is kept as it is.
										if(skillEffect.Check(8)) {
											JSystem.Arraycopy(fig.enchantPotenceImpactPoint_,0,effectPos,0,3);
										}
										Effect ee = apdat_.AddEffectObject(view, fig, battleTarget_.skill_.effectTarget_, effectPos[0], effectPos[1], effectPos[2], effectPos[3]);
										ee.arg_ = battleTarget_.skill_;
									}
									//被弾モーション
									if(b.shockVector_!=null) {
										fig.Shock(b.shockVector_[0], b.shockVector_[1], b.shockVector_[2]);
									}
									// The action info is stamped twice: kind 3 before the damage
									// is computed, and kind 2 with the aura level afterwards.
									tgt.SetActionInfo(null, -1, null, null, tgt.GetUseAuraLevel(2), b.from_, b.GetArmsCategory(), 2);
									fig.enchantPotenceImpactPoint_ = null;//影響点消し

									// 撃破
									if(tgt.GetDurability()<=0) {
										tgt.CrashMode(state_==5);
										ShootDown(b.from_.unit_, tgtUnit);
										AddPassiveUnitLog(tgtUnit, 3, 0);
										int totalDamage = GetTotalDamage(tgtUnit);
										cmdBox_.AddScriptMessage(StringUtil.Replace("<0>に<co=255,0,0><1></co>のダメージ", tgtUnit.GetName()+"\t"+totalDamage));
										cmdBox_.AddScriptMessageWait(SCR_EFFECT);
										if(tgtUnit.type_==2) {
											cmdBox_.AddScriptMessage(StringUtil.Replace("<0>を撃破!!", tgtUnit.GetNameP()));
										}
										else {
											cmdBox_.AddScriptMessage(StringUtil.Replace("<co=0,112,192><0></co>は<co=255,0,0>墜落</co>した…", tgtUnit.GetNameP()));
										}
									}
								}
							}
						}
					}
					else {
						b.frame_++;
					}
				}
			}
			// The sweep runs backwards so that removing retired bullets does not skip the next
			// one.
			for(int i=apdat_.bullets_.Size()-1;i>=0;i--) {
				Bullet bullet = (Bullet) apdat_.bullets_.ElementAt(i);
				if(bullet.state_==4) {
					apdat_.bullets_.RemoveElementAt(i);
				}
			}

			if (script_.Size()>0) {
				ExecFieldScript();
			} else {
				Script();
			}
			// Visible views that do not follow a target drift by their camera speed every step.
			for(int i=0;i<apdat_.viewportList_.Size();i++) {
				Viewport view = (Viewport) apdat_.viewportList_.ElementAt(i);
				if(view.visible_ && !view.isCameraFollow_) {
					view.AddCamera(view.cameraSpeed_[0], view.cameraSpeed_[1], view.cameraSpeed_[2]);
				}
			}
		}
		else if(state_==8) {
			photoFrame_++;
			// The photo state runs at its own target FPS. Soft label 39 cancels it and returns to
			// command input.
			formMan_.SetTargetFps(SCR_FUKIDASHI);
			if(apdat_.IsPushSoftLabel(39)) {
				cmdBox_.SetMode(2);
				ChangeState(3);
			}
			else if(photoMode_==0) {
				if(photoFrame_>10) {
					SetPhotoMode(1);
				}
			}
			else if(photoMode_==1) {
				if(photoTargetOnKeyTime_ != -1) {
					// The key time is placed inside the repeating cycle of interval plus margin,
					// then mapped onto the gauge. For example, interval 1000, margin 200, length
					// 10 and elapsed 2300 give cc 1100, then (1100-100)*10/1000 = 10, which is
					// clamped to 9. A rank of -1 means no score.
					long cc = (photoTargetOnKeyTime_ - photoTargetBeginTime_) % (photoTargetInterval_ + photoTargetMargin_);
					int ptf = (int) (((cc - (photoTargetMargin_/2))* photoTargetGauge_.Length) / photoTargetInterval_);
					data.CreatureData pt = photoUnit_.fighter_.creature_;
					photoTarget_ = AppData.Clamp(ptf, 0, photoTargetGauge_.Length-1);
					photoRank_ = photoTargetGauge_[photoTarget_]-1;
					photoPointAdd_ = 0;
					if(photoRank_!=-1) {
						// Points are the rank table value plus enchant 73's flat number, then plus
						// its percent. For example, 20+5 = 25, and 20% of that gives 30. The
						// result is capped at the room left on the creature's gauge.
						photoPointAdd_ = data.CreatureData.PHOTORANKPOINT[photoRank_]+activeUnit_.fighter_.enchantPotence_[73].GetNumber();
						photoPointAdd_ = photoPointAdd_+(photoPointAdd_*activeUnit_.fighter_.enchantPotence_[73].GetPercent()/100);
						photoPointAdd_ = AppData.ClampMax(photoPointAdd_, pt.GetPhotoPointMax()-pt.photoPoint_);//念のため写魂ゲージ上限以上に増えないように
					}
					photoPointAddMax_ = photoPointAdd_;
					apdat_.PlaySe(8);
					if(photoRank_!=-1) {
						// The best record is replaced on ties as well, and the first ever shot
						// sets photoNew_. Save slot 126 counts scored shots, and slot 124 collects
						// points.
						if(photoRank_>=pt.photoBestRank_) {
							if(pt.photoBestRank_==-1) {
								pt.photoNew_ = true;
							}
							pt.photoBestChara_ = activeUnit_.fighter_.pilot_.id_;
							pt.photoBestRank_ = photoRank_;
							pt.photoBestStage_ = field_.stage_.id_;
						}
						pt.photoCount_++;
						apdat_.save_.ints[126]++;
					}
					if(photoPointAdd_>0) {
						apdat_.save_.ints[124] = (SecureInt)((int) apdat_.save_.ints[124] + photoPointAdd_);
						apdat_.UpdatePhotoBonus();
					}
					SetPhotoMode(2);
				}
			}
			else if(photoMode_==2) {
				// state is the frame count 8 after the mode began, and photoSpeed_ follows three
				// eased segments. When there is no rank, the shot finishes at 45. Otherwise, from
				// 47 on, one point per step moves into the creature's gauge. For example, 10
				// points fill during steps 47 to 56 and finish at 57.
				int state = photoFrame_-8;
				if(state>=0) {
					if(state==0) {
						photoSpeed_ = 4f;
					}
					if(5<=state && state<SCR_STATE) {
						photoSpeed_ = Graph.Easing(4, SCR_USE_CARD, 10, state-5, -80);
					}
					if(SCR_EFFECT<=state) {
						photoSpeed_ = Graph.Easing(SCR_USE_CARD, 0, 5, state-SCR_EFFECT, 80);
					}
				}
				photoY_ += photoSpeed_;
				data.CreatureData pt = photoUnit_.fighter_.creature_;
				if(state==45) {
					apdat_.PlaySe(SCR_LEAVE);
				}
				if(photoRank_==-1) {
					if(state==45) {
						photoFin_ = true;
					}
				}
				else if(state>46) {
					if(photoPointAdd_>0) {
						photoPointAdd_--;
						pt.photoPoint_ = AppData.ClampMax(pt.photoPoint_+1, pt.GetPhotoPointMax());
					}
					else {
						photoFin_ = true;
					}
				}

				// タッチで終了
				
				if(photoFin_ && canvas_.CheckKeyPulse(1048576)) {
					if(photoRank_==-1) {
						if(!apdat_.CheckAlreadyEvent(532)) {
							apdat_.ExecEvent(532);
						}
					}
					else {
						if(!apdat_.CheckAlreadyEvent(531)) {
							apdat_.ExecEvent(531);
						}

					}
					if(photoItemIndex_!=-1) {
						apdat_.advInventory_[photoItemIndex_] = null;
						// 撮影により破棄
						apdat_.SubStockItem(photoItem_.id_, 1);
					}
					AddScriptTurnEnd();
					AddScriptState(2);
					ChangeState(4);
				}
			}
		}
			
		// 演出Loop

		for(int g=0;g<groups_.Length;g++) {
			for(int u=0;u<groups_[g].units_.Length;u++) {
				FieldUnit unit = groups_[g].units_[u];
				if(unit==null) {
					continue;
				}
				unit.frame_++;
				Fighter token = unit.token_;
				if(token.state_==0 || (token.state_==1 && token.IsLoopAttackAnimation())) {	
					token.frame_++;
				}
				
				unit.UpdateFukidashi();

				if(state_ != 5) {
					Fighter fig = unit.fighter_;
					if(fig.state_ == 2) {
						fig.Crash();
					}
				}
				if(unit.fighter_.defenseEffectFrame_ != -1) {
					unit.fighter_.defenseEffectFrame_++;
				}
			}
		}

		// オーラ色更新
		
		UpdateAura();

		// Outside state 5, vapour entries scroll with the command view. Entries whose field 11 is
		// not -1 are skipped. An entry with field 10 set moves only one pixel in the scroll
		// direction and then clears the flag. For example, with move 6 it moves 1 and then 6 on
		// later steps. Field 4 always moves by the full amount.
		if(state_ != 5) {
				int move = commandView_[0].scrollSpeed_;

			for(int i=0;i<apdat_.vapourList_.Size();i++) {
				int[] data = (int[]) apdat_.vapourList_.ElementAt(i);
				if(data[11]!=-1) {continue;}
				if(data[10]==1) {
					if(move!=0) {
						data[0] -= move/JMath.Abs(move);
					}
					data[10] = 0;
				}
				else {
					data[0] -= move;
				}
				data[4] -= move;
				
			}
		}

		if(state_==5) {
			for(int i=0;i<apdat_.viewportList_.Size();i++) {
				
				Viewport view = (Viewport) apdat_.viewportList_.ElementAt(i);
				view.EndUpdate();
			}
		}
		else {
			// Effects attached to group type 0 fighters are shifted against the scroll, so they
			// stay with their units.
			for (int i = 0; i < apdat_.effectObjects_.Size(); i++) {
				Effect eo = (Effect) apdat_.effectObjects_.ElementAt(i);
				if(eo.fighter_!=null && eo.fighter_.unit_.GetGroupType()==0) {
					eo.Move(-commandView_[0].scrollSpeed_, 0, 0, 8);
				}
			}

			for(int i=0;i<commandView_.Length;i++) {
				commandView_[i].EndUpdate();
			}
		}

		// キー入力

		bool fin = true;
		// fin stays true on catch-up steps; only Key() can report otherwise.
		if(frameCount == 0) {
			fin = Key();
		}

		UpdateViewportPosition();

		// Results 1 to 4 wait 2 steps and push the result banner on the first one. The banner is
		// centred vertically as scr[1] + (scr[3] - SCR_PROCESS_BATTLE_SCRIPT)/2. Result 0 waits
		// SCR_FUKIDASHI steps.
		if(battleResult_!=-1) {
			battleResultFrame_++;
			int waitFrame = SCR_FUKIDASHI;
			if(battleResult_==1 || battleResult_==2 || battleResult_==3 || battleResult_==4) {
				waitFrame = 2;
				if(battleResultFrame_==1) {
					int[] scrRec = GetViewScreen();
					SubForm sf = new SubForm(32,0,scrRec[1]+(scrRec[3]-SCR_PROCESS_BATTLE_SCRIPT)/2);
					if(battleResult_ == 1) {
						sf.arg1_ = 1;
						sf.text_ = "全滅しました…";
					} else if(battleResult_ == 2) {
						sf.arg1_ = 0;
						sf.text_ = "撤退しました";
					} else if(battleResult_ == 3) {
						sf.arg1_ = 1;
						sf.text_ = "護衛失敗しました…";
					} else if(battleResult_ == 4) {
						sf.arg1_ = 1;
						sf.text_ = "時間切れ…";
					}
					base.Push(sf);
				}
			}
			// One step before the wait ends, the boss win or lose script runs, with quest data
			// checked before event data. Save slot 6 gets 1000 plus the main enemy's creature id;
			// for example, id 42 stores 1042.
			if(battleResultFrame_==waitFrame-1) {
				FieldGroup eGroup = groups_[1];
				int[][] bsc = null;
				if(eGroup.battleScriptQuest_!=null) {
					if(battleResult_==0) {
						bsc = eGroup.battleScriptQuest_.data_.bossWinScript_;
					}
					else {
						bsc = eGroup.battleScriptQuest_.data_.bossLoseScript_;
					}
				}
				else if(eGroup.battleScriptEvent_!=null) {
					if(battleResult_==0) {
						bsc = eGroup.battleScriptEvent_.winScript_;
					}
					else {
						bsc = eGroup.battleScriptEvent_.loseScript_;
					}
				}
				if(bsc!=null && bsc.Length>0) {
					FieldUnit mainEnemy = eGroup.GetMainUnit();
					string name = null;
					if(mainEnemy!=null) {
						apdat_.save_.ints[6] = (SecureInt)(1000 + mainEnemy.fighter_.creature_.id_);
						name = mainEnemy.fighter_.GetNameLong();
					}
					apdat_.ExecuteScript(bsc, false, name, null, 0);
				}
			}
			if(battleResultFrame_>=waitFrame) {
				// Setting the counter to 100 keeps the script step above from running again.
				battleResultFrame_ = 100;
				if(battleResult_==0) {
					FieldGroup ally = groups_[0];
					FieldGroup enemy = groups_[1];
					FormBase ffield_ = apdat_.frmField_;
					apdat_.frmField_.returnFromBattle_ = true;
					Field field = apdat_.field_;
					if(offEnemy_!=null) offEnemy_.Dispose();
					offEnemy_ = null;
					if(offLeft_!=null) offLeft_.Dispose();
					offLeft_ = null;
					ResultForm result = new ResultForm();
					// Inside this branch battleResult_ is 0, so the mode 0 Start call is the one
					// taken.
					if(battleResult_ == 0) {
						result.Start(ffield_, 0, field.data_, field.stage_, field.quest_);
					}
					if(battleResult_ == 1) {
						result.Start(ffield_, 1, field.data_, field.stage_, field.quest_);
					}
					if(battleResult_==  2) {
						result.Start(ffield_, 2, field.data_, field.stage_, field.quest_);
					}
					if(battleResult_ == 3) {
						result.Start(ffield_, 5, field.data_, field.stage_, field.quest_);
					}
					if(battleResult_ == 4) {
						result.Start(ffield_, 6, field.data_, field.stage_, field.quest_);
					}
					// _Bバトルチーム加算
					data.Character[] pilots = apdat_.battleTeam_;
					int indexMax;
					// Challenge stages count the first two team slots, and other stages count
					// three. Only pilots in state 2 are credited. A pilot is matched to the last
					// ally unit with the same pilot reference; with no match, the pilot gets 0
					// exp.
					if(field.stage_.IsChallenge()) {
						indexMax = 2;
					}
					else {
						indexMax = 3;
					}
					for(int i=0;i<indexMax;i++) {
						if(pilots[i]!=null) {
							if(pilots[i].state_!=2) {
								continue;
							}
							FieldUnit expUnit = null;
							for(int j=0;j<ally.unitList_.Size();j++) {
								FieldUnit u = (FieldUnit) ally.unitList_.ElementAt(j);

								
								if(pilots[i]==u.fighter_.pilot_) {
									expUnit = u;
								}
							}
							if(expUnit!=null) {
								result.AddUnit(expUnit, expUnit.acquireExp_);
							}
							else {
								result.AddPilot(pilots[i], 0);
							}
						}
					}
					// ドロップ経験値
					if(battleResult_ == 0) {
						result.SetExp(enemy.dropExp_);
						// ドロップアイテム
						for(int i=0;i<enemy.dropItems_.Size();i++) {
							DataPack pack = (DataPack) enemy.dropItems_.ElementAt(i);
							result.AddItem(pack);
							if(pack.type_==10) {
								pack.GetItemData(true).isCollectRandomQuest_ = true;
							}
						}
						// ボスドロップ
						int itemId = -1;
						int itemCount = 0;
						if(enemy.battleScriptQuest_!=null && enemy.battleScriptQuest_.data_.dropItem_!=-1) {
							itemId = enemy.battleScriptQuest_.data_.dropItem_;
							itemCount = enemy.battleScriptQuest_.data_.dropItemNum_;
						}
						else if(enemy.battleScriptEvent_!=null && enemy.battleScriptEvent_.item_!=-1) {
							itemId = enemy.battleScriptEvent_.item_;
							itemCount = enemy.battleScriptEvent_.itemNum_;
						}
						// Room for normal drops is 4 minus the boss drop count, floored at 0. For
						// example, 1 boss item leaves 3 slots.
						indexMax = 4-itemCount;
						if(indexMax<=0) {
							indexMax = 0;
						}
						// 上限アイテム数に入りきらないアイテムは消滅(ランダムソート→優先度順)
						
						java.util.Vector reward = result.items_;
						// A random shuffle comes before a bubble sort that swaps only on strictly
						// lower rank. Equal ranks therefore keep a random order. For example,
						// ranks [0,1000,3] become [1000,3,0]. Type 0 ranks 1000, type 10 uses the
						// item rank, and others rank 0.
						for(int i=0;i<reward.Size();i++) {
							Util.ArrayChange(reward, i, Util.Random(reward.Size()));
						}
						int[] rank = new int[reward.Size()];
						for(int i=0;i<reward.Size();i++) {
							DataPack d = (DataPack) reward.ElementAt(i);
							if(d.type_==0) {
								rank[i] = 1000;
							}
							else if(d.type_==10) {
								rank[i] = d.GetItem().GetRank();
							}
						}
						for(int i=0;i<reward.Size()-1;i++) {
							for(int j=reward.Size()-1;j>i;j--) {
								if(rank[j-1]<rank[j]) {
									Util.ArrayChange(reward, j-1, j);
									Util.ArrayChange(rank, j-1, j);
								}
							}
						}
						// 最大アイテム数上限設定
						while(reward.Size()>indexMax) {
							reward.RemoveElementAt(reward.Size()-1);
						}
						
						// Boss drops are added after trimming, so the cap never removes them.
						if(itemId!=-1) {
							for(int i=0;i<itemCount;i++) {
								DataPack pack = apdat_.UnpackElements(itemId, 0, field_.stage_.GetAttribute());
								result.AddItem(pack, true);
							}
						}
					}
					return base.Push(result);
				}
				else {
					// Every result other than 0 goes straight back to the game form without a
					// ResultForm.
					return formMan_.ChangeCurrentForm(apdat_.frmGame_);
				}
			}
		}

		return fin;
	}
}
}
