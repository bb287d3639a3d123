#define UNITY_UI
using UnityEngine;
using System;
using System.Collections.Generic;
using Type = System.UInt16;//#Unityの時はUInt16、#javaの時はchar
using bririlin.unity.ui;
using bririlin.unity.graphics;
using bririlin.unity.graph;

namespace form {
public partial class SubForm : MyFormBase, java.lang.JRunnable {

	/**
	 * 動的描画()
	 */
	bool DynamicRender(bririlin.unity.ui.Graphics g, bririlin.unity.graphics.Offscreen offscreen) {
		if (!offscreen.IsEmpty) {
			if (!Active()) {
				return false;
			}
		}
		if (type_ == 27 || type_ == TYPE_BELL_STAGE || type_ == TYPE_CHALLENGE_AREA) {
			// ストーリー、ベル
			// ミニマップ
			data.StageData stage = apdat_.stageData_[list1_[page_]];
			// Each mini-map cell is treated as 7 wide and 6 high, and these constants position and
			// size the map in the panel.
			int mapWidth = 7;
			int mapHeight = 6;
			int miniMapX = 183;
			// The map width comes from rows times cell height plus 4, so a challenge area gives
			// 14*6+4 = 88 and the other types give 5*6+4 = 34.
			int minimapWidth = (type_ == TYPE_CHALLENGE_AREA ? 14 : 5) * mapHeight + 4;
			// Integer division truncates toward zero, so -7/2 is -3 and the x origin is -1; the y
			// origin is -6+3 = -3.
			int miniMapOx = -mapWidth / 2 + 2;
			int miniMapOy = -mapHeight + 3;
			// The scale returned by the mini-map draw is kept in minimapScale_ for later use.
			minimapScale_ = DrawMiniMap(g, 0, 0, miniMapX, minimapWidth, miniMapOx, miniMapOy, stage, clist1_[page_]);
		} else if (type_ == TYPE_RATING_UP || type_ == TYPE_ENDING) {
			// レーティングアップ枠
			int resEvent = 4;
			int topY = 73;
			int topX = 0;
			int topY2 = 0;
			int xsize = 178;
			// The height includes topY, so 80+73 = 153, and the outline drawn at the end spans
			// from the panel top down to the bottom of the frame drawn at topY.
			int ysize = 80 + topY;
			resEvents_[resEvent].seb[0].DrawFrame(g, topX, topY2 + topY, resEvents_[resEvent].img, 0);
			int ox = topX + xsize / 2;
			// The characters' base point is the horizontal centre, 89, and 153-19 = 134 down.
			int oy = topY2 + ysize - 19;

			if (ary2_ != null) {
				for (int i1 = 0; i1 < ary2_.Size(); i1++){
					int[] ary = (int[])(ary2_.ElementAt(i1));
					// Entries with a negative fourth value are skipped, and halving it makes the
					// effect advance one frame every two counts.
					if (ary[3] >= 0) {
						apdat_.resEffect_.DrawSeb(g, topX + xsize / 2 + ary[1], topY2 + ary[2], 208 + ary[0], ary[3] / 2);
					}
				}
			}
			// Each qlist1_ row holds a kind, a character index or -1, x and y offsets, a lift
			// subtracted from y, an option, an expression and an animation counter.
			for (int i = 0; i < qlist1_.Length; i++) {
				int[] intArray = qlist1_[i];
				int x = ox + intArray[2];
				int y = oy + intArray[3] - intArray[4];
				int type = intArray[0];
				int option = intArray[5];
				int a = intArray[7];
				int expr = intArray[6];
				data.Character clothes = null;
				if (intArray[1] != -1) {
					clothes = apdat_.characters_[intArray[1]];
				}
				if (type == 0) {
					if (option == 0) {
						// nomal
						apdat_.DrawHuman(g, x, y, 2, apdat_.GetBodyFrame(2, a), clothes, 0, 0);
					} else if (option == 1) {
						// wakuwaku
						apdat_.DrawHuman(g, x, y, 5, apdat_.GetBodyFrame(5,a), clothes, 0, 0);
					}
				} else if (type == 1) {
					if (option == 0) {
						// The frame a/11%2 flips every 11 counts, so a=11 gives 1 and a=22 gives
						// 0; expression 3 selects pose 0 instead of 2.
						apdat_.DrawResident(g, x, y, expr == 3 ? 0 : 2, a / 11 % 2, clothes);
					} else if (option == 1) {
						// For option 1 the sprite is picked by character id, and ids not listed
						// here draw nothing.
						if (clothes.id_ == 0) {
							apdat_.resGame_.DrawSeb(g, x, y, 70, (a / 3) % 2);
						} else if (clothes.id_ == 20) {
							resEvents_[resEvent].DrawSeb(g, x, y, 5, 7 + a / 3 % 2);
						} else if (clothes.id_ == 21) {
							resEvents_[resEvent].DrawSeb(g, x, y, 3, 2 + a / 3 % 2);
						} else if (clothes.id_ == 27) {
							apdat_.DrawHuman(g, x, y, 3, apdat_.GetBodyFrame(3, a), clothes, 0, 0);
						}else if (clothes.id_ == 28) {
							apdat_.DrawResident(g, x, y, 0, apdat_.GetResidentBodyFrame(0, a), clothes);
						} else if (clothes.id_ == 7) {
							apdat_.DrawResident(g, x, y, 0, apdat_.GetResidentBodyFrame(0, a), clothes);
						}
					}
				} else if (type == 2) {
					//口
					if (option == 0) {
						// Option 0 alternates mouth frames 0 and 1 every 11 counts, and option 1
						// alternates frames 2 and 3 every 3 counts.
						resEvents_[resEvent].DrawSeb(g, x, y, 7, a / 11 % 2);
					} else if (option == 1) {
						resEvents_[resEvent].DrawSeb(g, x, y, 7, 2 + a / 3 % 2);
					}
				}
			}
			if (ary1_ != null) {
				for (int i = 0; i < ary1_.Size(); i++){
					int[] ary = (int[])(ary1_.ElementAt(i));
					// Each ary1_ entry holds an x, a y and a frame for sprite 7, placed relative
					// to the panel origin.
					apdat_.resGame_.DrawSeb(g, topX + ary[0], topY2 + ary[1], 7, ary[2]);
				}
			}
			// 吹き出し
			for (int j = 0; j < qlist2_.Length; j++) {
				int[] cdat = qlist2_[j];
				// Bubbles sit 13 below the panel bottom, at 166, and kind 1 sits 8 lower.
				int chatY = topY2 + ysize + 13;
				if (cdat[0] == 1) {
					chatY += 8;
				}
				// This raises the bubble by 1 pixel for 30 counts out of every 60, and the counter
				// is advanced here, so each render call also moves the bubble animation along.
				chatY -= cdat[2]/30%2;
				cdat[2]++;
				resEvents_[resEvent].DrawSeb(g, topX + xsize/2, chatY, 1 + cdat[0], cdat[1]);
			}
			g.SetColor(68, 19, 21);g.DrawRect2(topX, topY2, xsize, ysize);
		} else if (type_ == TYPE_ACQUIRE_DECORATION) {
			data.DecorationData d = this.decoration_;
			int resEvent = 4;
			bririlin.unity.ui.ResourceManager re = this.resEvents_[resEvent];
			int topX = 0;
			int topY = 0;
			int xsize = 178;
			int ysize = 80;
			// This branch uses a fixed 178x80 panel at the origin.
			g.DrawImage(this.offscreen_.Image, topX,topY, 0,0, xsize, ysize);//背面はopen時に格納
			re.seb[0].DrawFrame(g, (float)topX, (float)topY, this.resEvents_[resEvent].img, 0);
			int ox = topX + xsize / 2;
			int oy = topY + ysize - 22;
			// 装飾品
			for (int i = 0; i < qlist1_.Length; i++) {
				int[] intArray = qlist1_[i];
				int x = ox + intArray[2];
				int y = oy + intArray[3] - intArray[4];
				int option = intArray[5];
				int a = intArray[7];
				int expr = intArray[6];
				data.Character clothes = null;
				if (intArray[1] != -1) {
					clothes = apdat_.characters_[intArray[1]];
				}
				// Here a row's role is fixed by its index i rather than by its first value: 0 is a
				// resident, 1 and 2 are humans, 3 is a mouth, 4 is a human with an item, and 5 and
				// 6 are event sprites.
				if (i == 0) {
					if (option == 0) {
						apdat_.DrawResident(g, x, y, 2, a / 11 % 2, clothes);
					} else if (option == 1) {
						apdat_.resGame_.DrawSeb(g, x, y, 70, a / 3 % 2);
					}
				}
				if (i == 1 || i == 2) {
					//泣 体
					if (intArray[1] != -1) {
						if (option == 0) {
							// normal
							apdat_.DrawHuman(g, x, y, 2, apdat_.GetBodyFrame(2, a), clothes, 0, 0);
						} else if (option == 1) {
							// wakuwaku
							apdat_.DrawHuman(g, x, y, 5, apdat_.GetBodyFrame(5, a), clothes, 0, 0);
						}
					}
				}
				if (i == 3) {
					//口
					if (option == 0) {
						re.DrawSeb(g, x, y, 7, a / 11 % 2);
					} else if (option == 1) {
						re.DrawSeb(g, x, y, 7, 2 + a / 3 % 2);
					}
				}
				if (i == 6) {
					// すごい
					if (option == 0) {
						apdat_.DrawResident(g, x, y, 0, a / 11 % 2, clothes);
					} else if (option == 1 || option == 2) {
						re.DrawSeb(g, x, y, 5, a / 3 % 4);
					} else if (option == 3) {
						// The frame is 6 while a<10, 5 while a is 10 to 19, and 6 again from 20
						// on.
						int expression = (a < 10 ? 6 : (a < 20 ? 5 : 6));
						re.DrawSeb(g, x, y - 1, 5, expression);
					} else if (option == 4) {
						re.DrawSeb(g, x, y, 5, a / 4 % 4);
					} else if (option == 5) {
						re.DrawSeb(g, x, y, 5, 7 + a / 4 % 2);
					}
				}
				if (i == 5) {
					// 弊社
					if (option == 0) {
						re.DrawSeb(g, x, y, 3, a / 11 % 2);
					} else if (option == 1) {
						re.DrawSeb(g, x, y, 3, 2 + a / 3 % 2);
					}
				}
				if (i == 4) {
					// セルフォン
					int bodyType = 0;
					if (option == 0) {
						bodyType = 2;
					} else if (option == 1) {
						bodyType = 5;
					}
					int bodyFrame = apdat_.GetBodyFrame(bodyType, a);
					apdat_.DrawHuman(g, x, y, bodyType, bodyFrame, clothes, 0, 0);
					// A positive eleventh value selects item frame value-1, drawn above the
					// character's head.
					if (intArray[10] > 0) {
						int[][] res = apdat_.resBody_.seb[bodyType].GetSprites(bodyFrame);
						// The item is anchored to the first body sprite whose second field is 0,
						// at that sprite's x plus half its fifth field, and 15 pixels above its
						// lower edge shifted by the head offset.
						for (int j = 0; j < res.Length; j++) {
							if (res[j][1] != 0) {
								continue;
							}
							int xoff = res[j][6] + res[j][4] / 2;
							int yoff = res[j][7] + res[j][5] + clothes.GetHeadOffset();
							re.DrawSeb(g, x + xoff, y + yoff -15, 10, intArray[10] - 1);
							break;
						}
					}
				}
			}
			// 一時オブジェクト
			if (ary1_ != null) {
				for (int i = 0; i < ary1_.Size(); i++){
					int[] ary = (int[])(ary1_.ElementAt(i));
					apdat_.resGame_.DrawSeb(g, topX + ary[0], topY + ary[1], 7, ary[2]);
				}
			}
			// 神殿なら、演出あり
			if (mode_ == 1) {
				// The decoration appears 5 frames after frame_ starts, rising by an eased amount
				// of up to 10 while fading in.
				if (-5 + frame_ >= 0) {
					int x = topX + xsize/2;
					int y = topY + ysize/2 - 12;
					int fr = -5 + frame_;
					y -= Graph.Easing(0, 10, 5, fr, 80);
					int alpha = (int) Graph.Easing(0, 255, (float) 3, fr, 80);
					// Blending is switched on only while the decoration is partly transparent, and
					// it is reset right after the draw so later sprites draw normally.
					if (alpha < 255) {
						g.SetRenderMode(1, alpha, 255 - alpha);
					}
					// The decoration is drawn at one rank above acquireRank_, with its own
					// animation trailing fr by 5.
					this.apdat_.DrawDecoration(g, x , y, d, d.acquireRank_+1, false, fr - 5);
					if (alpha < 255) {
						g.SetRenderMode();
					}
				}
			}
			// 女神ちゃん吹き出し
			for (int j = 0; j < qlist2_.Length; j++) {
				int[] cdat = qlist2_[j];
				int chatY = topY + ysize + 13;
				if (cdat[0] == 1) {
					chatY += 8;
				}
				chatY -= cdat[2]/30%2;
				cdat[2]++;
				re.DrawSeb(g, topX + xsize/2, chatY, 1 + cdat[0], cdat[1]);
			}
			g.SetColor(68, 19, 21);g.DrawRect2(topX, topY, xsize, ysize);
		} else if (type_ == TYPE_TECHNOLOGY_LVUP) {
			// Integer division gives 88 as the centre x.
			int topX = 177 / 2;
			int topY = 73;
			data.FloorData fdat = apdat_.floorData_[3];
			apdat_.resHangar_.DrawSeb(g, topX - 95, topY - 71 - 80, 1, 0);
			apdat_.resHangar_.DrawSeb(g, topX - 95, topY - 71, 1, 0);
			// The floor animation steps every 10 loop counts and wraps at the sprite's frame
			// count.
			int f = (loopCounter_ / 10 % this.apdat_.resHangar_.seb[fdat.seb_].GetMaxFrame());
			apdat_.resHangar_.DrawSeb(g, topX, topY, fdat.seb_, f);
			f = topY - 3;
			// The characters hold their first pose for 10 frames, so frame_ 4 gives 0 and frame_
			// 25 gives 15.
			int wf = main.AppData.ClampMin(frame_ - 10, 0);
			resEvents_[6].DrawSeb(g, topX-40, f, 0, wf/10%2);
			apdat_.DrawResident(g, topX, f, 2, apdat_.GetResidentBodyFrame(0, wf), apdat_.characters_[7]);
			apdat_.DrawHuman(g, topX+40, f, 6, apdat_.GetBodyFrame(6, wf), apdat_.GetLeader(), 0, 0);
			int alpha = (int) Graph.Easing(0, 255, (float) 3, frame_, 0);
			int y = f-35;
			y -= Graph.Easing(0, 15, 8, frame_, 80);
			g.SetRenderMode(1, alpha, 255 - alpha);
			apdat_.resCom_.DrawSebAnchor(g, topX, y, 9, technology_.icon_, 2);
			g.SetRenderMode();
			// Effect 131 plays at half speed from frame_ 10 and stops after its last frame, so
			// frame_ 14 shows frame 2.
			if (frame_ >= 10) {
				f = (frame_-10)/2;
				if (f < apdat_.resEffect_.seb[131].GetMaxFrame()) {
					apdat_.resEffect_.DrawSeb(g, topX, y+8, 131, f);
				}
			}
			// The shine starts from frame_ 20.
			if (frame_ > 19) {
				apdat_.DrawSebShine(g, topX, y-4 - Graph.Easing(0,3,3,frame_-19,80), apdat_.resCom_.seb[11], 0, loopCounter_);
			}
			if (ary1_ != null) {
				for (int i = 0; i < ary1_.Size(); i++){
					int[] ary = (int[])(ary1_.ElementAt(i));
					apdat_.resGame_.DrawSeb(g, ary[0]-20, ary[1], 7, ary[2]);
				}
			}
		}
		// True is also returned for types that match no branch, even though nothing is drawn.
		return true;
	}

	/**
	 * 静的描画()
	 */
	bool StaticRender(bririlin.unity.ui.Graphics g, bririlin.unity.graphics.Offscreen offscreen) {
		// Static rendering draws nothing and always reports success.
		return true;
	}

	//------------------------------------------
	// オブジェクト class
	//------------------------------------------
	public class MyObjectManager {
		public List<MyObject> list_ = new List<MyObject>();

		public void ZSort(){
			// This is a bubble sort by ascending depth, and since it swaps only on strictly
			// greater depth, objects with equal depth keep their insertion order.
			for (int i = 0; i < list_.Count-1; i++) {
				for (int j = list_.Count-1; j > i; j--) {
					if (list_[j-1].depth > list_[j].depth) {
						MyObject tmpObj = list_[j];
						list_[j] = list_[j-1];
						list_[j-1] = tmpObj;
					}
				}
			}
		}

		public void CheckAndKill() {
			// Walking backwards keeps RemoveAt from shifting entries that are still to be checked.
			for (int i = list_.Count-1; i >= 0; i--) {
				if (list_[i].kill) {
					list_.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// The first match in list order is returned, or null when nothing matches.
		/// </summary>
		public MyObject Search(int type){
			for (int i = 0; i < list_.Count; i++) {
				if (list_[i].type == type) {
					return list_[i];
				}
			}
			return null;
		}

		public MyObject Search(int type, int id){
			for (int i = 0; i < list_.Count; i++) {
				if (list_[i].type == type && list_[i].id == id) {
					return list_[i];
				}
			}
			return null;
		}

		/// <summary>
		/// An empty array is returned when nothing matches.
		/// </summary>
		public MyObject[] SearchAll(int type){
			List<MyObject> ret = new List<MyObject>();
			for (int i = 0; i < list_.Count; i++) {
				if (list_[i].type == type) {
					ret.Add(list_[i]);
				}
			}
			return ret.ToArray();
		}

		public MyObject[] SearchAll(int type, int id){
			List<MyObject> ret = new List<MyObject>();
			for (int i = 0; i < list_.Count; i++) {
				if (list_[i].type == type && list_[i].id == id) {
					ret.Add(list_[i]);
				}
			}
			return ret.ToArray();
		}

		public MyObject Add(MyObject obj) {
			list_.Add(obj);
			return obj;
		}

		public MyObject Add(int type, int id, float x, float y, float h = 0, int layer = 0, int depthOffset = 0, bririlin.unity.ui.Seb seb = null, int frame = 0, int wait = -1) {
			MyObject obj = new MyObject();
			obj.type = type;
			obj.id = id;
			obj.x = x;
			obj.y = y;
			obj.h = h;
			obj.layer = layer;
			obj.depthOffset = depthOffset;
			// The layer outweighs y while y*200+depthOffset stays under 200000; for example, layer
			// 1, y 10.5 and offset 3 give 200000+2103 = 202103.
			obj.depth = layer * 1000L * 200L + (int)(y * 200 + depthOffset);
			obj.seb = seb;
			obj.frame = frame;
			obj.wait = wait;
			return Add(obj);
		}

		/// <summary>
		/// Only the first occurrence is removed.
		/// </summary>
		public void Remove(MyObject obj) {
			list_.Remove(obj);
		}

		public void Clear() {
			list_.Clear();
		}
	}

	public class MyObject {
		public int type;
		public int id;
		public int sebId = -1;
		public int dir = -1;
		public float x;
		public float y;
		public float h;
		public float vx;
		public float vy;
		public float vh;
		public float speed;
		public bririlin.unity.ui.Seb seb;
		public int state;
		public int frame;
		public int wait;
		public int count;
		/// <summary>
		/// Each object has ten integer and ten float scratch slots.
		/// </summary>
		public int[] args = new int[10];
		public float[] argsf = new float[10];

		public int alpha = 255;
		public long depth;
		public int depthOffset;
		public int layer;
		public float angle;
		public game.DataPack data;
		public object obj;
		public bool kill;

		/// <summary>
		/// This stays false until the first Update, so the starting frame is never advanced on that
		/// first call.
		/// </summary>
		private bool updated;
		public MyObject() {
		}

		public void Update() {
			// Objects marked for removal are frozen until CheckAndKill drops them.
			if (kill) {
				return;
			}
			x += vx;
			y += vy;
			h += vh;
			// Depth is recomputed after moving, so the next ZSort reflects the new y.
			depth = layer * 1000L * 200L + (int)(y * 200 + depthOffset);
			if (updated) {
				if (seb != null) {
					// A negative wait, the default from Add, turns animation off; otherwise the
					// frame advances when count is a multiple of wait+1, so wait 2 steps at counts
					// 3, 6, 9 and so on.
					if (count >= 0 && wait >= 0) {
						if (count % (wait + 1) == 0) {
							frame++;
							// One-shot animations remove themselves once they pass their last
							// frame.
							if (frame >= seb.GetMaxFrame()) {
								kill = true;
							}
						}
					}
				}
			}
			// Type -99 is a sound trigger: it plays sound id once count reaches 0, so a starting
			// count of -3 sounds on the fourth Update, then marks itself killed.
			if (type == -99) {
				if (count >= 0) {
					// SE再生
					main.AppData a = main.AppData.GetInstance();
					a.PlaySe(id);
					kill = true;
				}
			}
			count++;
			updated = true;
		}
	}
}
}
