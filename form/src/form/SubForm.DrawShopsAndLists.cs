/*
 * Draws one frame of a SubForm screen, choosing a layout from type_: the item, plane, weapon and
 * pawn shops, the medal shop, the repair result, parts fitting, area and stage pickers, the
 * airplane list, the quest list and quest detail, and a rescue banner. Any other type is passed on
 * to _draw3. Most branches first call DrawWindow and reuse its int array r for every later
 * position; r[9] serves as the left inner edge, r[7] as the right inner edge, r[6] as the list top
 * and r[8] as the bottom. Rows are drawn from scrollValue_ onward, select_ is highlighted, and
 * each tappable area is registered with GameView.AddTouch, usually as TOUCH_LIST_SELECT|i so a tap
 * maps back to a row index. Drawing also changes state: it sets read_ flags on the data it shows,
 * fills list5_, and can clear the NEW_LUNCH save flag.
 */
using System;
using java.io;
using java.util;
using java.lang;

using bririlin.common;
using bririlin.common.cfg;
using bririlin.unity.ui;
using bririlin.unity.surface;
using bririlin.unity.graph;
using bririlin.unity.util;
using bririlin.unity.io;
using bririlin.unity.system;

using data;
using game;
using game.room;
using system;
using main;
using surface;
using system.billing;
using system.billing.ui;
using system.coin;

namespace form {
	/// <summary>サブフォーム</summary>
	public partial class SubForm : MyFormBase, JRunnable {
		/// <summary>
		/// Renders the screen for the current type_ and frame; it returns nothing, and apart from
		/// the repair screen (which returns early) every branch draws into g and registers its
		/// touch regions.
		/// </summary>
		private void _draw2a(Graphics g) {
			// The font is captured once so later branches can measure string widths with it when
			// centring the empty-list message and the quest title.
			Font font = g.GetFont();
			// The shop branch covers the raw literals 21 and 99 as well as the named shop types;
			// only TYPE_PAWN_SHOP switches the screen into selling mode.
			if(type_==21 || type_==TYPE_TOWN_SHOP || type_==TYPE_PLANE_SHOP || type_==TYPE_WEAPON_SHOP || type_==99 || type_==TYPE_PAWN_SHOP || type_==TYPE_TOOL_SHOP) {
				//道具屋,飛行機屋,兵器屋
				int cx = 218;
				// The window's vertical anchor comes from the constant TYPE_BUILD_FINISH, used
				// here only as a coordinate, plus 20.
				int cy = TYPE_BUILD_FINISH;
				cy += 20;
				// This title stays for type 21 and for any shop type the chain below does not
				// match.
				string title = "パンプキン商会";
				if(type_==TYPE_TOWN_SHOP) {
					title = (town_.name_)+" 掘り出し物";
				}
				else if(type_==TYPE_PLANE_SHOP) {
					title = "飛行機ディーラー";
				}
				else if(type_==TYPE_WEAPON_SHOP) {
					title = "兵器屋";
				}
				else if(type_==99) {
					title = "カスタムショップ";
				}
				else if(type_==TYPE_TOOL_SHOP) {
					title = "道具屋";
				}
				else if(type_==TYPE_PAWN_SHOP) {
					title = "持ち物の売却";
				}
				// sales changes the column headers, drops the red "cannot afford" colouring, puts
				// a touch option on plane rows and picks the empty-list message.
				bool sales		= type_==TYPE_PAWN_SHOP;
				// Each page has its own Vector of DataPack rows, so page_ selects both the row
				// list and its filter code in list1_.
				Vector aryList	= aryList_[page_];
				// The filter code packs a category and an index as category*1000+index; for
				// example 2005 gives category 2 (airplane type names) and index 5, while -1 gives
				// category 0 and index -1, which the header shows as "all".
				int category = list1_[page_]/1000;
				int tool = list1_[page_]%1000;
				int[] r;
				if(type_==TYPE_PLANE_SHOP) {
					// The plane shop passes mode_ and a count of 2 where other shops pass page_
					// and the page count, so its header tabs switch between two display modes
					// instead of filters.
					r = DrawWindow(g, cx, cy, title, 24/3, 72/3, 63/3, 4, mode_, 2);
				}
				else {
					r		= DrawWindow(g, cx, cy, title, 24/3, 72/3, 63/3, 4, page_, list1_.Length);
				}
				int px		= r[9]+10;
				// py is the baseline of the column header row, just above the first list row at
				// r[6].
				int py		= GetBoxHeaderY(r[6]);
				int rowH	= 22;
				// The scroll bar is told 5 visible rows, which must match rows below or the bar
				// and the drawn rows disagree.
				DrawScroll(g, r, aryList.Size(), 5, 0, TOUCH_LIST_SELECT);

				g.SetColor(TYPE_NEW_FIELD, 100, 200);
				// In spec mode the header shows one 28 px column per main spec instead of price
				// and stock labels.
				if(type_==TYPE_PLANE_SHOP && mode_==1) {
					int speckW = 28;
					int sx = r[7]-6;
					int ox = sx;
					for(int i=0; i<data.AirplaneData.MAINSPECKS.Length; i++) {
						// MAINSPECKS is walked backwards while sx moves left, so the last spec
						// lands in the rightmost column; the rows below use the same start and
						// step so values line up under these headers.
						int specknum = data.AirplaneData.MAINSPECKS[data.AirplaneData.MAINSPECKS.Length-1-i];
						// Speed and delta headers are drawn as icons, every other spec as its name
						// text.
						if(specknum==data.AirplaneData.SPECK_SPEED || specknum==data.AirplaneData.SPECK_DELTA) {
							apdat_.resCom_.DrawSebAnchor(g, sx-speckW/2, py-1, TYPE_RECRUIT_LIST, data.AirplaneData.SPECKICONS[specknum], Graphics.HCENTER);
						}
						else {
							g.SetColor(TYPE_NEW_FIELD, 100, 200);
							g.DrawString(data.AirplaneData.SPECKNAMES[specknum], sx-speckW/2, py, Graphics.HCENTER);
						}
						// Every second column gets a light background band running the height of
						// the list area.
						if(i%2==1) {
							g.SetColor(209, 247, 255);
							g.FillRect(sx-speckW, r[6]+4, speckW, r[11]-30);
						}
						sx -= speckW;
					}
				}
				else {
					// Selling header: sale price and owned count, plus a badge when the purchase
					// ratio is above 100.
					if(sales) {
						g.DrawString("売価", r[7]-10, py, Graphics.RIGHT);
						g.DrawString("所有", r[7]-TYPE_LOTTERY_SELECT+9, py, Graphics.RIGHT);
						if(apdat_.GetRevisePurchaseRatio() > 100) {
							apdat_.resCom_.DrawSebAnchor(g, r[7]-10, py+13, TYPE_TARGET_SELECT, 2, Graphics.RIGHT);
						}
					}
					else if(type_==TYPE_TOWN_SHOP) {
						// The town shop shows the player's current money instead of a price label,
						// in a normal colour when zero or more and red when negative.
						apdat_.resField_.DrawSebAnchor(g, r[7], py-3, 40, Graphics.RIGHT);
						if((long)apdat_.save_.lngs[(int)SAVE.YEN]>=0) {
							g.SetColor(Graphics.GetColorOfRGB(252, 254, 254));
						}
						else {
							g.SetColor(Graphics.GetColorOfRGB(0xff, 0x00, 0x00));
						}
						g.DrawString(YEN((long)apdat_.save_.lngs[(int)SAVE.YEN]), r[7]-6, py, Graphics.RIGHT);
						// A badge is drawn under the header whenever the price ratio is above 100.
						if(apdat_.GetRevisePriceRatio() > 100) {
							apdat_.resCom_.DrawSebAnchor(g, r[7]-10, py+13, TYPE_TARGET_SELECT, 3, Graphics.RIGHT);
						}
					}
					else {
						g.DrawString("価格", r[7]-10, py, Graphics.RIGHT);
						if(apdat_.GetRevisePriceRatio() > 100) {
							apdat_.resCom_.DrawSebAnchor(g, r[7]-10, py+13, TYPE_TARGET_SELECT, 3, Graphics.RIGHT);
						}
						// Plane, weapon and type 99 shops hide the stock column header.
						if(type_!=TYPE_PLANE_SHOP && type_!=TYPE_WEAPON_SHOP && type_!=99) {
							g.DrawString("在庫", r[7]-TYPE_LOTTERY_SELECT+9, py, Graphics.RIGHT);
						}
					}
					// The filter label is taken from a different name table depending on the
					// decoded category; a category outside 0 to 2 with an index other than -1
					// leaves it empty.
					string hstr = string.Empty;
					if(tool==-1) {
						hstr = "全て";
					}
					else if(category==0) {
						hstr = data.ItemData.CATEGORYNAMES[tool];
					}
					else if(category==1) {
						hstr = apdat_.partsCategoryData_[tool].name_;
					}
					else if(category==2) {
						hstr = data.AirplaneData.TYPENAMES[tool];
					}
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString(hstr, px, py, Graphics.LEFT|Graphics.BOTTOM);
					g.SetColor(30, 30, 30);
					g.DrawString(aryList.Size()+"種類", px+TYPE_SE_BOOK+12, py, Graphics.RIGHT);
				}

				// Only the five rows from scrollValue_ are drawn and the loop stops at the list
				// end; with 12 rows and scrollValue_ 10 it draws rows 10 and 11.
				int rows	= 5;
				py		= r[6]+10;
				for(int i=scrollValue_; i<scrollValue_+rows; i++) {
					if(i>=aryList.Size()) break;
					DataPack pack = (DataPack)aryList.ElementAt(i);
					// The selected row gets the selection text colour and a filled background band
					// from px+20 to the right margin.
					bool sel = select_==i;
					int color = sel?AppData.COLOR_SELECT_TEXT:Graphics.GetColorOfRGB(30, 30, 30);
					
					//項目
					if(sel) {
						int sx = px+20;
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect(sx-1, py-1, r[7]-10-sx+2, 14);
					}
						// A pack of type -1 is the "sell" entry; it shows owned count over
						// capacity, planes or stored items depending on the shop.
						if(pack.type_==-1) {
							apdat_.resGame_.DrawSeb(g, px-4, py-1, 12);
							g.SetColor(color);
						if(type_==TYPE_PLANE_SHOP) {
							g.DrawString("飛行機の売却", px+20, py);
							g.DrawString(apdat_.airplanes_.Size()+"/"+apdat_.GetAirplaneMax()+"機", r[7]-10, py, Graphics.RIGHT);
						}
						else {
							g.DrawString("持ち物の売却", px+20, py);
							g.DrawString(apdat_.GetStoreItemNum()+"/"+apdat_.GetStoreItemMax()+"個", r[7]-10, py, Graphics.RIGHT);
						}
							// TOUCH_LIST_SELECT|i puts the row index in the low bits of the touch
							// code so the tap handler can recover which row was hit.
							GameView.AddTouch(g, 12, px-1, py-1, r[7]-10-px+2, 14, TOUCH_LIST_SELECT|i);
						}
						else {
							// The price is computed before the type checks because both the price
							// column and the affordability colour use it.
							long price = GetPrice(pack);
							bool _new=false;
							bool uniqueItem = false;
							// Showing an item marks its data read_; new_ is read separately, so
							// the new badge is still drawn this frame.
							if(pack.type_==DataPack.TYPE_ITEM || pack.type_==DataPack.TYPE_NEW_ITEM) {
								data.ItemData itemData = pack.GetItemData(true);
								itemData.read_ = true;
								_new = itemData.new_;
								apdat_.DrawIcon(g, px, py-3, itemData, false);
								uniqueItem = itemData.IsUnique();
								GameView.AddTouch(g, 12, px-1, py-1, r[7]-10-px+2, 14, TOUCH_LIST_SELECT|i, TouchOption.Create(16));
							}
							else if(pack.type_==DataPack.TYPE_PLANE || pack.type_==DataPack.TYPE_SALVAGE_PLANE) {
								data.AirplaneData planeData = pack.GetPlaneData(true);
								planeData.read_ = true;
								_new = planeData.new_;
								apdat_.resCom_.DrawSeb(g, px, py-1, TYPE_ADD_FLOOR, planeData.type_);
								if(sales) {
									GameView.AddTouch(g, 12, px-1, py-1, r[7]-10-px+2, 14, TOUCH_LIST_SELECT|i, TouchOption.Create(16));
								}
								else {
									GameView.AddTouch(g, 12, px-1, py-1, r[7]-10-px+2, 14, TOUCH_LIST_SELECT|i);
								}
							}
							else if(pack.type_==DataPack.TYPE_PARTS || pack.type_==DataPack.TYPE_PARTSDATA) {
								// TYPE_PARTS wraps an owned Parts instance and TYPE_PARTSDATA only
								// catalog data, so the icon overload and the data source are
								// chosen from whichever exists.
								game.Parts parts = pack.type_==DataPack.TYPE_PARTS?pack.GetParts():null;
								data.PartsData partsData = parts!=null?parts.GetData():pack.GetPartsData();
								partsData.read_ = true;
								_new = partsData.new_;
								if(parts!=null) apdat_.DrawIcon(g, px, py-2, parts, false, true, true, true, (game.Airplane)null);
								else apdat_.DrawIcon(g, px, py-2, partsData, false, (game.Airplane)null);
								GameView.AddTouch(g, 12, px-1, py-1, r[7]-10-px+2, 14, TOUCH_LIST_SELECT|i, TouchOption.Create(16));
							}
							g.SetColor(color);
							// In spec mode each row prints its spec values in the same
							// right-to-left columns as the header, replacing name and price.
							if(type_==TYPE_PLANE_SHOP && mode_==1) {
								data.AirplaneData plane = pack.GetPlaneData(true);
								int speckW = 28;
								int sx = r[7]-6;
								int ox = sx;
								for(int j=0; j<data.AirplaneData.MAINSPECKS.Length; j++) {
									int specknum = data.AirplaneData.MAINSPECKS[data.AirplaneData.MAINSPECKS.Length-1-j];
									g.DrawString(plane.GetSpeck(specknum), sx-speckW/2, py, Graphics.HCENTER);
									sx -= speckW;
								}
							}
							else {
								// For owned planes the name comes from the plane data, not from
								// the pack.
								string name = pack.GetName();
								if(pack.type_==DataPack.TYPE_PLANE) {
									name = pack.GetPlaneData(true).GetName();
								}
								g.DrawString(name, px+20, py, Graphics.LEFT|Graphics.BOTTOM);
								// Town shop rows with level zero or less show a status instead of
								// a price: "restocking" when the item's TS_REK slot is 1,
								// otherwise "sold out".
								if(type_==TYPE_TOWN_SHOP && pack.opt_[DataPack.OPT_LEVEL]<=0) {
									int itemIndex = pack.opt_[DataPack.OPT_ID];
									int itemMax = town_.GetItemMax(itemIndex);
									if(town_.items_[itemIndex][TS_REK]==1) {
										g.SetColor(255, 0, 0);
										g.DrawString("入荷中", r[7]-10, py, Graphics.RIGHT);
									}
									else {
										g.SetColor(255, 0, 0);
										g.DrawString("売り切れ", r[7]-10, py, Graphics.RIGHT);
									}
								}
								else if(price>0) {
									g.SetColor(color);
									if(!sales) {
										if(!apdat_.CheckMoney(price)) {
											g.SetColor(255, 0, 0);
										}
									}
									g.DrawString(YEN(price), r[7]-10, py, Graphics.RIGHT);

									// Items with a rank get a rank badge drawn after the name
									// area.
									if(pack.type_==DataPack.TYPE_ITEM || pack.type_==DataPack.TYPE_NEW_ITEM) {
										int rank = pack.GetItemData(true).GetRank();
										if(rank!=ITEM_RANK_NONE) {
											apdat_.resCom_.DrawSeb(g, px+20+TYPE_NEW_FIELD+10, py, TYPE_ARMS_SELECT, rank);
										}
									}
								}
								// The level number is drawn only when the pack level is positive
								// and the item is unique.
								if(pack.opt_[DataPack.OPT_LEVEL]>0 && uniqueItem) {
									apdat_.DrawNumImage(g, 35, pack.opt_[DataPack.OPT_LEVEL], r[7]-TYPE_NEW_FIELD, py+1, 0, Graphics.RIGHT);
								}
							}
							// The new badge is drawn after the row text so it lies on top of the
							// icon corner.
							if(_new) {
								apdat_.DrawNew(g, px-6, py-2, 0, 0.67f);
							}
							
							// Owned parts that are in work get an extra marker at the right edge.
							if(pack.type_==DataPack.TYPE_PARTS) {
								game.Parts parts = pack.GetParts();
								if(parts!=null && parts.IsWorking()) {
									apdat_.resGame_.DrawSeb(g, r[7]-15, py-2, TYPE_ESCAPE_SELECT, 5);
								}
							}
						}

					// The cursor triangle appears only while this form is the topmost one, so
					// covered forms show no cursor.
					if(sel && apdat_.IsTopForm(this)) {
						apdat_.resCom_.seb[2].Draw(g, px-10, py+6, apdat_.resCom_.img);//三角
					}
					py += rowH;
				}
				// With an empty list a resident figure and a message are centred on
				// TYPE_CARD_SELECT by subtracting half of the measured width h; the message reads
				// "sold out" when buying and "nothing to buy" when selling.
				if(aryList.Size()==0) {
					string str2;
					if(!sales) {
						str2 = "品切れです";
					}
					else {
						str2 = "買い取れる物がありません";
					}
					int ty = r[6]+r[11]/2-6-8;
					int h = font.StringWidth(str2)+20;
					apdat_.DrawResident(g, TYPE_CARD_SELECT-h/2+8, ty+12, 1, 1, chara_);

					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString(str2, TYPE_CARD_SELECT-h/2+20, ty);

					GameView.AddTouch(2, 22, TouchOption.Create(2));
				}

				py = r[8]-24;
				g.SetColor(AppData.COLOR_RULED_LINE);
				g.DrawLine(r[9]+2, py, r[7]-3, py, 1);
				py += 6;
				// The detail footer is skipped when select_ is past the list end, which also
				// covers an empty list.
				if(select_<aryList.Size()) {
					DataPack pack = (DataPack)aryList.ElementAt(select_);
					if(pack.type_==-1) {
						// For the sell entry only the plane shop shows a hint; other shops leave
						// the footer blank.
						if(type_==TYPE_PLANE_SHOP) {
							g.SetColor(TYPE_NEW_FIELD, 100, 200);
							g.DrawString("タッチで売却する飛行機を選びます", 120, MyFormBase.GetBoxFooterY(r[8]), Graphics.HCENTER);
						}
					}
					else if(pack.type_==DataPack.TYPE_ITEM || pack.type_==DataPack.TYPE_NEW_ITEM) {
						game.Item item = pack.GetItem();
						data.ItemData itemData = pack.GetItemData(true);
						// Categories 1 and 5 skip the owned count line.
						bool kakuno = itemData.category_==1 || itemData.category_==5;
						// An item instance's rank is preferred over the catalog rank when the pack
						// holds one.
						int r2 = item!=null?item.GetRank():itemData.GetRank();
						if(r2!=ITEM_RANK_NONE) {
							g.SetColor(TYPE_NEW_FIELD, 100, 200);
							g.DrawString("ランク", r[9]+10, py);
							apdat_.resCom_.DrawSeb(g, r[9]+10+36+10, py, TYPE_ARMS_SELECT, r2);
						}
						if(!kakuno) {
							g.SetColor(Graphics.GetColorOfRGB(TYPE_NEW_FIELD, 100, 200));
							g.DrawString("所有数", 130, py, Graphics.LEFT|Graphics.BOTTOM);
							int num = (int)itemData.GetStock();
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(itemData.GetNumText(num), r[7]-10, py, Graphics.RIGHT);
						}
						g.SetColor(TYPE_NEW_FIELD, 100, 200);
						g.DrawString2(itemData.explain_, 120, MyFormBase.GetBoxFooterY(r[8]), Graphics.HCENTER);
					}
					else if(pack.type_==DataPack.TYPE_PLANE || pack.type_==DataPack.TYPE_SALVAGE_PLANE) {
						game.Airplane plane = pack.type_==DataPack.TYPE_PLANE?pack.GetPlane():null;
						data.AirplaneData planeData = plane!=null?plane.GetData():pack.GetPlaneData();
						
						// Mode 0 shows strong and weak specs; each default spec goes to ios[0]
						// when above 100 and to ios[1] when below, so a value of exactly 100 is
						// listed in neither.
						if(mode_==0) {
							int sx1		= r[9]+5;
							int sx2		= r[7]-TYPE_ESCAPE_SELECT;
							int icoy	= sx1;
							Vector[] ios = new Vector[]{new Vector(), new Vector()};
							for(int j=0; j<data.AirplaneData.DEFSPECKS.Length; j++) {
								int speck = data.AirplaneData.DEFSPECKS[j];
								int value = plane!=null?plane.GetSpeck(speck):planeData.GetSpeck(speck);
								if(value>100) {
									ios[0].AddElement(new JInteger(speck));
								}
								if(value<100) {
									ios[1].AddElement(new JInteger(speck));
								}
							}
							g.SetColor(0, 200, 0);
							g.DrawString("得意", icoy, py);
							int spec_interval = 15;
							icoy += 26;
							// Strength icons start 26 px after the label and step 15 px; specs
							// without an icon (-1) still take their slot.
							for(int j=0; j<ios[0].Size(); j++) {
								int speck = ((JInteger)ios[0].ElementAt(j)).IntValue();
								int icon = data.AirplaneData.SPECKICONS[speck];
								if(icon!=-1) {
									apdat_.resCom_.DrawSeb(g, icoy, py-1, TYPE_RECRUIT_LIST, icon);
								}
								icoy += spec_interval;
							}

							// The weakness label starts at the footer midpoint, moves right 15 px
							// for each strength past three and left 15 px for each weakness past
							// three; with sx1 10, sx2 150, five strengths and four weaknesses it
							// lands at 80+30-15 = 95.
							icoy = sx1+(sx2-sx1)/2+AppData.ClampMin(ios[0].Size()-3, 0)*spec_interval;
							icoy -= AppData.ClampMin(ios[1].Size()-3, 0)*spec_interval;
							g.SetColor(255, 0, 0);
							g.DrawString("苦手", icoy, py);
							icoy += 26;
							for(int j=0; j<ios[1].Size(); j++) {
								int speck = ((JInteger)ios[1].ElementAt(j)).IntValue();
								int icon = data.AirplaneData.SPECKICONS[speck];
								if(icon!=-1) {
									apdat_.resCom_.DrawSeb(g, icoy, py-1, TYPE_RECRUIT_LIST, icon);
								}
								icoy += spec_interval;
							}
							// Downcast and climb compatibility icons sit at the right edge, both
							// scaled from the spec value through GetCompatiFromValue.
							apdat_.DrawWideAreaCompati(g, r[7]-5-20-21, py-2, true, data.AirplaneData.GetCompatiFromValue(plane!=null?plane.GetSpeck(data.AirplaneData.SPECK_DOWNCAST):planeData.GetSpeck(data.AirplaneData.SPECK_DOWNCAST)), 20);
							apdat_.DrawWideAreaCompati(g, r[7]-5-20, py-2, false, data.AirplaneData.GetCompatiFromValue(plane!=null?plane.GetSpeck(data.AirplaneData.SPECK_CLIMB):planeData.GetSpeck(data.AirplaneData.SPECK_CLIMB)), 20);
						}
						else {
							g.SetColor(TYPE_NEW_FIELD, 100, 200);
							g.DrawString(planeData.GetName(), r[9]+10, py);
							long price = GetPrice(pack);
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							if(!sales) {
								if(!apdat_.CheckMoney(price)) {
									g.SetColor(255, 0, 0);
								}
							}
							g.DrawString(YEN(price), r[7]-TYPE_ESCAPE_SELECT, py, Graphics.RIGHT);
							apdat_.DrawWideAreaCompati(g, r[7]-5-20-21, py-2, true, data.AirplaneData.GetCompatiFromValue(plane!=null?plane.GetSpeck(data.AirplaneData.SPECK_DOWNCAST):planeData.GetSpeck(data.AirplaneData.SPECK_DOWNCAST)), 20);
							apdat_.DrawWideAreaCompati(g, r[7]-5-20, py-2, false, data.AirplaneData.GetCompatiFromValue(plane!=null?plane.GetSpeck(data.AirplaneData.SPECK_CLIMB):planeData.GetSpeck(data.AirplaneData.SPECK_CLIMB)), 20);
						}
						g.SetColor(TYPE_NEW_FIELD, 100, 200);
						g.DrawString2(plane!=null?plane.GetExplain():planeData.GetExplain(), 120, MyFormBase.GetBoxFooterY(r[8]), Graphics.HCENTER);
					}
					else if(pack.type_==DataPack.TYPE_PARTS || pack.type_==DataPack.TYPE_PARTSDATA) {
						game.Parts parts = pack.type_==DataPack.TYPE_PARTS?pack.GetParts():null;
						data.PartsData partsData = parts!=null?parts.GetData():pack.GetPartsData();
						// DrawPartsInfo is given the owned instance when present so its stats come
						// from that instance rather than the catalog.
						if(parts!=null) DrawPartsInfo(g, r[9]+5, py, r[7]-r[9]-10, parts);
						else DrawPartsInfo(g, r[9]+5, py, r[7]-r[9]-10, partsData);
						g.SetColor(TYPE_NEW_FIELD, 100, 200);
						g.DrawString2(partsData.explain_, 120, MyFormBase.GetBoxFooterY(r[8]), Graphics.HCENTER);
					}
				}
				
				// The banner is drawn for every shop except the town shop.
				if(type_!=TYPE_TOWN_SHOP) {
					apdat_.DrawAbfaraBanner(g);
				}
			}
			else if(type_==TYPE_MEDAL_SHOP || type_==TYPE_MEDAL_SHOP2) {
				//ワイロ商会
				string title = "ワイロ商会";
				// The second medal shop type uses the character's name as title and lifts the
				// window by TYPE_CREATE_PC.
				int cy = 225;
				if(type_==TYPE_MEDAL_SHOP2) {
					title = chara_.name_;
					cy -= TYPE_CREATE_PC;
				}
				int[] r = DrawWindow(g, 222, cy, BririlinText.LT(title), 9, 21, 23, 0);
				//公式HP
				apdat_.resGame_.DrawSebAnchor(g, 120, r[0]+7+6, TYPE_FIGHTER_STATUS_LIST, 34);
				string str2 = BririlinText.LT("いらっしゃいませ");
				g.SetColor(255, 255, 255);
				g.DrawStringBold(str2, 120, r[0]+7, Graphics.GetColorOfRGB(29, TYPE_MARKET_NOTES, 255), Graphics.HCENTER);

				//リスト
				Vector aryList = aryList_[page_];
				// ox is the running top of the next row; rows are 26 px tall and 28 px apart.
				int ox = r[0]+26;
				int ichirow = 26;
				int row_interval = ichirow+2;

				// Modes 2 and 3 cross-fade between the category list and the item list: mode 2
				// shows categories on frame 0 and items from frame 1, mode 3 the reverse, with
				// mode 0 fixed on categories and mode 1 on items.
				if(mode_==0 || mode_==2 && frame_<1 || mode_==3 && frame_>=1) {
					int a = 255;
					if(mode_==2) {
						a = Graph.Easing(TYPE_ADVENTURE_RESULT, TYPE_ADVENTURE_RESULT, 1, frame_, -60);
					}
					if(mode_==3) {
						a = Graph.Easing(TYPE_ADVENTURE_RESULT, 255, 1, frame_-1, TYPE_NEW_FIELD);
					}
					// When the eased alpha is below full, additive blending is turned on and
					// restored after the loop so later drawing is not affected.
					if(a!=255) {
						g.SetRenderMode(Graphics.TRANS_ADD, a, 255-a);
					}
					for(int i=0; i<aryList.Size(); i++) {
						DataPack pack = (DataPack)aryList.ElementAt(i);
						data.ItemData itemData = pack.GetItemData();
						itemData.read_ = true;
						bool sel = select_==i;
						int fx		= r[9]+5;
						int fy		= ox;
						int fw		= r[10]-10;
						int fh		= ichirow;
						// A row is drawn in the highlighted style (type 1) when it is a medal shop
						// category whose group slot holds 1; the style picks the frame graphic and
						// bold name text.
						int type = itemData.IsMedalshopCategory() && itemData.data_[DataPack.DAT_MEDALSHOP_GROUP][0]==1?1:0;
						apdat_.resGame_.DrawSebAnchor(g, 120, fy, TYPE_ADVENTURE_PLAN, type*2+(sel?1:0), Graphics.HCENTER);
						int x2 = fx+5;
						int y2 = fy+(fh-12)/2;
						int color = Graphics.GetColorOfRGB(30, 30, 30);
						if(mode_==0) {
							// Rows are tappable only in mode 0, so nothing can be selected while a
							// fade is running.
							GameView.AddTouch(g, 3, fx, fy, fw, fh, TOUCH_LIST_SELECT|i);
						}
						apdat_.resGame_.DrawSebAnchor(g, x2+1, y2-6, TYPE_FIGHTER_STATUS, type);
						apdat_.DrawIcon(g, x2+5, y2-1, itemData, false);
						if(type==0) {
							g.SetColor(color);
							g.DrawString(itemData.GetName(), x2+30, y2);
						}
						else {
							g.SetColor(255, 255, 255);
							g.DrawStringBold(itemData.GetName(), x2+30, y2, Graphics.GetColorOfRGB(0x0, TYPE_EMPLOY, 221));
						}
						// Only leaf items show a medal price; the number style changes when the
						// player's medals fall short of the cost.
						if(!itemData.IsMedalshopCategory()) {
							int price = itemData.GetMedalCost();
							apdat_.resCom_.DrawSeb(g, r[7]-10-40, y2-3, TYPE_SALEPLANE_LIST);
							apdat_.DrawNumImage(g, apdat_.GetMedal()>=price?38:41, price, r[7]-10, y2, 0, Graphics.RIGHT);
						}
						bool _new = false;
						// A category row is new when any member of the page named by its group
						// (aryList_[group]) is new; the scan stops at the first new member.
						if(itemData.IsMedalshopCategory()) {
							Vector items = aryList_[itemData.data_[DataPack.DAT_MEDALSHOP_GROUP][0]];
							for(int j=0; j<items.Size() && !_new; j++) {
								DataPack item = (DataPack)items.ElementAt(j);
								if(item.type_==DataPack.TYPE_ITEM) {
									_new = item.GetItemData().new_;
								}
								else if(item.type_==DataPack.TYPE_BILLING) {
									_new = item.GetBillingItem().Check(BillingItem.FLAGS_NEW);
								}
							}
						}
						else {
							_new = itemData.new_;
						}
						if(_new) {
							apdat_.DrawNew(g, x2-6, y2-2, 0, 0.67f);
						}
						if(mode_==0 && sel && apdat_.IsTopForm(this)) {
							apdat_.resCom_.seb[2].Draw(g, x2-10, y2+6, apdat_.resCom_.img);//三角
						}
						ox += row_interval;
					}
					if(a!=255) {
						g.SetRenderMode();
					}
				}
				else if(mode_==1 || mode_==2 && frame_>=1 || mode_==3 && frame_<1) {
					int a = 255;
					if(mode_==2) {
						a = Graph.Easing(TYPE_ADVENTURE_RESULT, 255, 1, frame_-1, TYPE_NEW_FIELD);
					}
					if(mode_==3) {
						a = Graph.Easing(TYPE_ADVENTURE_RESULT, TYPE_ADVENTURE_RESULT, 1, frame_, -60);
					}
					if(a!=255) {
						g.SetRenderMode(Graphics.TRANS_ADD, a, 255-a);
					}
					// tokuten is true when the first row is an item in the MEDALSHOP_RANK_SP
					// group; such pages list all rows in one unscrolled column.
					bool tokuten = false;
					if(aryList.Size()>0) {
						DataPack pack = (DataPack)aryList.ElementAt(0);
						if(pack.type_==DataPack.TYPE_ITEM && pack.GetItemData(true).medalshopGroup_==DataPack.MEDALSHOP_RANK_SP) {
							tokuten = true;
						}
					}
					if(tokuten) {
						for(int i=0; i<aryList.Size(); i++) {
							DataPack pack = (DataPack)aryList.ElementAt(i);
							data.ItemData itemData = pack.GetItemData();
							itemData.read_ = true;
							bool sel = select_==i;
							int fx = r[9]+5;
							int fy		= ox;
							int fw		= r[10]-10;
							int fh		= ichirow;
							apdat_.resGame_.DrawSebAnchor(g, 120, fy, TYPE_ADVENTURE_PLAN, sel?1:0, Graphics.HCENTER);
							int x2 = fx+5;
							int y2 = fy+(fh-12)/2;
							int color = Graphics.GetColorOfRGB(30, 30, 30);
							if(mode_==1) {
								GameView.AddTouch(g, 3, fx, fy, fw, fh, TOUCH_LIST_SELECT|i);
							}
							apdat_.resGame_.DrawSebAnchor(g, x2+1, y2-6, TYPE_FIGHTER_STATUS, 0);
							apdat_.DrawIcon(g, x2+5, y2-1, itemData, false);
							g.SetColor(color);
							g.DrawString(itemData.GetName(), x2+30, y2);
							if(mode_==1 && sel && apdat_.IsTopForm(this)) {
								apdat_.resCom_.seb[2].Draw(g, x2-10, y2+6, apdat_.resCom_.img);//三角
							}
							ox += row_interval;
						}
					}
					else {
						// Other item pages use a scrolling panel whose height grows 20 px for each
						// visible row above seven.
						ox++;
						int h		= 34+(SHOW_MEDALSHOP_H-7)*20;

						FillRect3(g, r[3]+8, r[0]+23, 206, TYPE_PAINT_EXEC+h, Graphics.GetColorOfRGB(212, 216, 231), Graphics.GetColorOfRGB(TYPE_WAIRO_GIFT, TYPE_BUILD_CONFIRM, 206), Graphics.GetColorOfRGB(0xff, 0xff, 0xff));
						FillRect(g, r[3]+TYPE_BELL_EXEC, r[0]+25, TYPE_ANALYZE_FINISH, TYPE_CHOOSE_PARTS_SE+h, Graphics.GetColorOfRGB(221, 224, 228));

						// This touch region covers the scroll bar and carries the row count,
						// visible rows and base code so the handler can scroll.
						GameView.AddTouch(g, 13, r[7]+2, r[6]+1, 3, r[8]-r[6]-20, 262144, TouchOption.Create(new int[]{aryList.Size(), SHOW_MEDALSHOP_H, TOUCH_LIST_SELECT})); 
						ox -= 2;
						// A dotted separator is drawn above each visible row except the first; the
						// loop also breaks once i passes the list end.
						for(int i=scrollValue_; i<scrollValue_+SHOW_MEDALSHOP_H; i++) {
							if(scrollValue_<i) {
								DrawDotLine(g, r[3]+12, ox, r[1]-13, ox, Graphics.GetColorOfRGB(TYPE_KIYAKU, 198, 213));
							}
							if(i>=aryList.Size()) {
								break;
							}
							int x2		= r[3]+20;
							int y2		= ox+4;
							if(i==select_) {
								FillRect(g, r[3]+12, y2-2, 198, 16, Graphics.GetColorOfRGB(TYPE_PLANE_SORT_MENU, 229, 201));
							}
							DataPack pack = (DataPack)aryList.ElementAt(i);
							bool _new = false;
							bool mileageLock = false;

							if(pack.type_==DataPack.TYPE_ITEM) {
								data.ItemData item = pack.GetItemData();
								item.read_ = true;
								apdat_.DrawIcon(g, x2, y2-1, item, false);
								g.SetColor(TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST);
								g.DrawString(item.GetName(), x2+20, y2);
								if(!item.IsMedalshopCategory()) {
									int price = item.GetMedalCost();
									// The scale matrix is pushed only for the medal icon and
									// popped right after, so the price number is drawn unscaled.
									g.PushMatrix(Matrix.Scale(0.8f, 0.8f, 0f, 0f));
									apdat_.resCom_.DrawSeb(g, r[7]-10-40, y2-1, TYPE_SALEPLANE_LIST);
									g.PopMatrix();
									apdat_.DrawNumImage(g, apdat_.GetMedal()>=price?38:41, price, r[7]-10, y2, 0, Graphics.RIGHT);
								}
								_new = item.new_;
							}
							else {
								BillingItem item = pack.GetBillingItem();
								string type = item.GetProvisionType();
								// A "medal" billing item expects its name to contain a "|":
								// strs[0] is drawn before the provided medal amount and strs[1]
								// after it.
								if(type.Equals("medal")) {
									int x3 = Jp()?0:20;
									g.PushMatrix(Matrix.Scale(0.8f, 0.8f, 0f, 0f));
									apdat_.resCom_.DrawSeb(g, r[3]+20, y2-1, TYPE_SALEPLANE_LIST);
									g.PopMatrix();
									string[] strs = StringUtil.Split(item.GetName(), "|");
									int x4 = r[3]+20+18;
									int w5 = g.StringWidth(strs[0]);
									g.SetColor(TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST);
									g.DrawString(LF(",+40,"), strs[0], x4, y2, Graphics.LEFT);
									x4 += w5+25+2;
									apdat_.DrawNumImage(g, 38, item.GetProvisionValue(), x4+(Jp()?0:-35), y2, 0, Graphics.RIGHT);
									g.SetColor(TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST);
									g.DrawString(strs[1], x4+2, y2, Graphics.LEFT);
								}
								else {
									int typeicon = -1;
									// Monthly and yearly plans draw a half-scaled plan icon and
									// set mileageLock, which keeps the BOTTOM flag off their touch
									// option.
									if(item.id_==MyCoin.ID_COIN_PLAN_MONTHLY) {
										g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0f, 0f));
										apdat_.resCom_.DrawSeb(g, r[3]+20, y2, 206, 0);
										g.PopMatrix();
										mileageLock = true;
									}
									if(item.id_==MyCoin.ID_COIN_PLAN_YEARLY) {
										g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0f, 0f));
										apdat_.resCom_.DrawSeb(g, r[3]+20, y2, 206, 1);
										g.PopMatrix();
										mileageLock = true;
									}
									if(typeicon!=-1) {
										apdat_.resCom_.DrawSeb(g, r[3]+20, y2-1, 9, typeicon);
									}
									g.SetColor(TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST, TYPE_LVUP_TECHNOLOGY_LIST);
									g.DrawString(item.GetName(), r[3]+20+18, y2, Graphics.LEFT);
									if(item.id_==MyCoin.ID_COIN_PLAN_MONTHLY || item.id_==MyCoin.ID_COIN_PLAN_YEARLY) {
										// The plan arrow shifts one pixel every 10 loop counts,
										// alternating between 0 and 1.
										apdat_.resCom_.DrawSebAnchor(g, r[3]+TYPE_CARD_SELECT+loopCounter_/10%2, y2, 44, 1, Graphics.BOTTOM);
									}
								}
								// A non-zero billing state shows "sold out"; otherwise the store
								// price string is shown, or "on sale" when it is empty.
								if(item.GetState()!=0) {
									g.SetColor(255, 0, 0);
									g.DrawString(BririlinText.LT("売り切れ"), r[3]+TYPE_METHODLOAD, y2, Graphics.RIGHT);
								}
								else {
									g.SetColor(0xF8, 0xF8, 0xFB);
									if(StringEx.Length(item.GetPrice())>0) {
										g.DrawStringBold(item.GetPrice(), r[3]+TYPE_METHODLOAD, y2, Graphics.GetColorOfRGB(29, TYPE_TOWN_SHOP, TYPE_USE_TOOL_SELECT), Graphics.RIGHT);
									}
									else {
										g.DrawStringBold("販売中", r[3]+TYPE_METHODLOAD, y2, Graphics.GetColorOfRGB(29, TYPE_TOWN_SHOP, TYPE_USE_TOOL_SELECT), Graphics.RIGHT);
									}
								}
							}
							if(_new) {
								apdat_.DrawNew(g, x2-6, y2-2, 0, 0.67f);
							}
							// The touch area extends 40 px past the row on one side and 10 px
							// above and below, making the narrow rows easier to hit.
							TouchOption opt = TouchOption.Create().Margin(40, 0, 10, 10);
							if(!mileageLock) opt.Flag(Graphics.BOTTOM);
							GameView.AddTouch(g, 12, r[3]+12, ox, 198, 16, TOUCH_LIST_SELECT|i, opt);
							if(mode_==1) {
								if(i==select_) {
									apdat_.resCom_.seb[2].Draw(g, x2-10, y2+6, apdat_.resCom_.img);//三角
								}
							}
							ox += 20;
						}
					}
					if(a!=255) {
						g.SetRenderMode();
					}
				}

				// messageY serves as the box width (205) and messageYaxis as its top, placed 4 px
				// above the window's r[2] edge.
				int messageX = r[3]+8;
				int messageY = 205;
				int messageH = 37;
				int messageYaxis = r[2]-messageH-4;
				apdat_.DrawBox(g, messageX, messageYaxis, messageX+messageY, messageYaxis+messageH);
				// The default greeting is replaced in mode 1 by the selected row's explanation;
				// billing medals with an expiry date and subscription plans use fixed messages.
				string explain = BririlinText.LT("ﾌﾌﾌﾌ。\nどれにします");
				if(mode_==1 && select_<aryList.Size()) {
					DataPack pack = (DataPack)aryList.ElementAt(select_);
					if(pack.type_==DataPack.TYPE_ITEM) {
						explain = pack.GetItemData().explain_;
					}
					else if(pack.type_==DataPack.TYPE_BILLING) {
						BillingItem item = pack.GetBillingItem();
						explain = item.GetExplain();
						if(item.Check(BillingItem.FLAGS_MEDAL) && MyCoin.GetInstance().GetExpireDays()!=-1) {
							explain = "購入したメダルは\n有効期間６ヶ月です";
						}
						if(item.id_==MyCoin.ID_COIN_PLAN_MONTHLY || item.id_==MyCoin.ID_COIN_PLAN_YEARLY) {
							explain = "月額:お得な特典が盛りだくさん\n詳しくはタッチしてみてね";
						}
					}
				}
				// Explanations are hidden during the mode 2 and 3 transitions so stale text does
				// not flash.
				if(mode_==2 || mode_==3) {
					explain = null;
				}
				if(explain!=null) {
					TextLayout.Draw(g, explain, messageX+5, messageYaxis, messageY-20-10, messageH, Graphics.GetColorOfRGB(37, 35, TYPE_TARGET_SELECT), 4, 34);
				}
				// The clip keeps the character figure inside the message box; ClearClip must
				// follow or later drawing would be clipped too.
				g.SetClip(messageX+3, messageYaxis+3, messageY-6, messageH-6);
				if(type_==TYPE_MEDAL_SHOP) {
					apdat_.resBilling_.DrawSeb(g, messageX+messageY-12, messageYaxis+messageH+4, 0, 1);
				}
				else {
					apdat_.DrawResident(g, messageX+messageY-12, messageYaxis+messageH+4, 0, 0, apdat_.characters_[31]);
				}
				g.ClearClip();

				// Debug builds add two history buttons whose touch codes differ only in the lowest
				// bit.
				if(Config.DEBUG) {
					int px, py;

					px = r[3]-5;
					py = r[1]+5;
					int y3 = r[0]-20;
					int y4 = y3-24;
					apdat_.DrawBox(g, px, y4, py, y3);
					g.SetColor(0, 0, 0);
					int[] bounds = null;
					bounds = DrawCommand(g, "過去の購入履歴", px+(py-px)/2-TYPE_ESCAPE_SELECT, y4+6, 2, select2_==0, 1, false);
					GameView.AddTouch(g, 2, bounds[0], bounds[1], bounds[2], bounds[3], 786432, TouchOption.Create().Margin(30, 12, 20, 20).Keys(new int[]{SoftKey.INFO}));
					bounds = DrawCommand(g, "現在の購入状態", px+(py-px)/2+TYPE_ESCAPE_SELECT, y4+6, 2, select2_==1, 1, false);
					GameView.AddTouch(g, 2, bounds[0], bounds[1], bounds[2], bounds[3], 786433, TouchOption.Create().Margin(12, 30, 20, 20).Keys(new int[]{SoftKey.INFO}));
				}

				{
					// isMedal is true when mode 1 shows billing rows; then the history button
					// takes half of r[4] and a second button fills the rest, otherwise one button
					// 20 px wider is centred.
					bool isMedal = mode_==1 && aryList.Size()>0 && ((DataPack)aryList.ElementAt(0)).type_==DataPack.TYPE_BILLING;
					int w = r[4]/2;
					int x = r[3];
					int h = 24;
					// The buttons are centred vertically in the gap between the window bottom r[2]
					// and the screen bottom, after taking the graphics origin into account.
					int y = r[2]+(view_.GetGameHeight()-(g.GetOriginY())-r[2])/2-h/2;
					int y2 = y+6+1;
					if(!isMedal) {
						w += 20;
						x = TYPE_CARD_SELECT - w/2;
					}
					g.PushFont(10);
					apdat_.DrawRirekiBox(g, x, y, w);
					g.SetColor(0, 0, 0);
					g.DrawString("<pic=medal>メダルの購入履歴", x+w/2, y2, Graphics.HCENTER);
					GameView.AddTouch(g, 2, x+3, y+3, w-6, h-6, 1507328, TouchOption.Create(256).Keys(new int[]{SoftKey.BACK}));
					if(isMedal) {
						x += w-1;
						w = r[1]-x;
						apdat_.DrawRirekiBox(g, x, y, w);
						g.SetColor(TYPE_NEW_FIELD, TYPE_NEW_FIELD, 0);
						g.DrawString("届かない場合はコチラ", x+w/2, y2, Graphics.HCENTER);
						GameView.AddTouch(g, 2, x+3, y+3, w-6, h-6, 1507329, TouchOption.Create(256).Keys(new int[]{134217728}));
					}
					g.PopFont();
				}

				// A connecting indicator is overlaid while thState_ is non-zero.
				if(thState_!=0) {
					apdat_.DrawConnecting(g, TYPE_CARD_SELECT, TYPE_CARD_SELECT);
				}
			}
			else if(type_==TYPE_REPAIR_FINISH) {
				// The repair screen draws nothing at all unless this form is topmost.
				if(!apdat_.IsTopForm(this)) return;
				string title = "機体の修理";
				int height = 200;
				apdat_.DrawWindow(g, height, TYPE_PHOTO_BONUS, 0, title);

				apdat_.DrawBox(g, 25, TYPE_TARGET_SELECT, 212, TYPE_MARKET_RIREKI);
				// eventIds_[page_] selects the event resource set used for the backdrop and the
				// two side animations.
				int eventType = eventIds_[page_];
				int py = TYPE_CREATE_PC;
				resEvents_[eventType].seb[0].DrawFrame(g, 29, py+2, resEvents_[eventType].img, 0);
				// The airplane is clipped to the backdrop frame; the clip is cleared before the
				// effect and gauge are drawn.
				g.SetClip(30, py+2+1, 177, 78);
				int curoy = py+42;
				curoy += 24;
				int ox = TYPE_CARD_SELECT;
				int py2 = curoy+2;
				apdat_.DrawAirplane(g, ox, py2, 0, 2, airplane_, 0, (data.Character)null, 3, 100, true, 0, false);

				g.ClearClip();
				// The repair effect starts at frame 8 and advances one sprite frame every two
				// frames, so frame_ 14 shows sprite frame 3; it stops once the sprite runs out of
				// frames.
				if(mode_==0 && frame_>=8) {
					int i = (frame_-8)/2;
					if(i<apdat_.resEffect_.seb[TYPE_BELL_FIELD].GetMaxFrame()) {
						apdat_.resEffect_.DrawSeb(g, ox, py2-20, TYPE_BELL_FIELD, i);
					}
				}
				int anim = 0;
				// Only the finished state (mode 2) animates the side sprites, offset by 20 frames
				// and wrapped by their frame count.
				if(mode_==2) {
					anim = (20+frame_) % resEvents_[eventType].seb[2].GetMaxFrame();
				}
				resEvents_[eventType].DrawSeb(g, 60, py+TYPE_LVUP_TECHNOLOGY_CONFIRM, 2, anim);
				resEvents_[eventType].DrawSeb(g, 180, py+TYPE_LVUP_TECHNOLOGY_CONFIRM, 3, anim);
				//耐久度
				curoy = py+TYPE_POWERUP_CHARA_PLAN;
				int w2 = 50;
				g.SetColor(TYPE_NEW_FIELD, 100, 200);
				g.DrawString("耐久度", TYPE_CARD_SELECT-w2, curoy);
				// Durability uses a different number style below 30% of the maximum; with a
				// maximum of 250 the switch happens under 75.
				apdat_.DrawNumImage(g, airplane_.durability_<airplane_.GetDurabilityMax(true)*30/100?TYPE_MARKET_NOTES:TYPE_PHOTO_BONUS, airplane_.durability_, TYPE_CARD_SELECT+w2, curoy, 0, Graphics.RIGHT);
				curoy += 16;
				int glength = TYPE_CARD_SELECT;
				apdat_.DrawDurabilityGauge(g, TYPE_CARD_SELECT-glength/2, curoy, glength, airplane_);
				curoy += 16;
				if(mode_==2) {
					g.SetColor(37, 35, TYPE_TARGET_SELECT);
					g.DrawString("修理が完了しました!!", 120, py+TYPE_SALEPLANE_LIST-14, Graphics.HCENTER);
				}
				g.ClearClip();
				// switch1_ advances and draws the continue prompt sprite.
				if(switch1_) {
					apdat_.resCom_.seb[42].Frame();
					apdat_.resCom_.seb[42].Draw(g, 203, py+TYPE_SALEPLANE_LIST, apdat_.resCom_.img);
				}

				GameView.AddTouch(2);
			}
			else if(type_==24 || type_==25) {
				//パーツ装備
				int[] r = DrawWindow(g, 222, 208, "パーツの装着", 24/3, 72/3, 63/3, 4, page_, ary1_.Size());
				int px = r[9]+10;
				int py = GetBoxHeaderY(r[6]);
				// Each ary1_ entry is an object pair: a boxed slot number and the Vector of
				// candidate parts.
				object[] entry = (object[])ary1_.ElementAt(page_);
				game.Parts parts = DrawPartsTable(g, r, ((JInteger)entry[0]).IntValue(), (Vector)entry[1], tabs_[tab_], airplane_, true);
				px = r[9]+5;
				py = GetBoxFooterY(r[8]);
				// Parts the airplane cannot equip are cleared so the payload preview shows no
				// change for them.
				if(!airplane_.CheckEquipPossible(parts)) {
					parts = null;
				}
				// The payload bar compares current parts and arms weight against the charge spec;
				// type 25 passes mode 1.
				apdat_.DrawPayload(g, data.AirplaneData.SPECKNAMES[data.AirplaneData.SPECK_CHARGE], r[9], py, r[7]-36, airplane_.GetWeightParts(), airplane_.GetWeightArms(), airplane_.GetSpeck(8), parts_, parts, true, type_==25?1:0, true);
			}
			else if(type_==26 || type_==TYPE_BELL_FIELD) {
				// In mode 1 new touch regions are turned off for this frame, so rows drawn below
				// cannot be tapped.
				if(mode_==1) {
					view_.SetTouchRegistEnable(false);
				}
				string title = null;
				if(type_==26) {
					title = "どこに行きますか？";
				}
				else {
					title = "どこで鳴らしますか？";
				}
				int[] r = DrawWindow(g, 218, TYPE_TECHNOLOGY_LVUP, title, 24/3, 78/3, 63/3, 4);
				int px = r[9]+10;
				int py = GetBoxHeaderY(r[6]);
				g.SetColor(TYPE_NEW_FIELD, 100, 200);
				int selectx = int.MaxValue;
				int selecty = int.MaxValue;
				g.SetColor(TYPE_NEW_FIELD, 100, 200);

				//所持カード
				g.DrawString("手持ちのカード", r[9]+10, py);
				int ccardy = py;
				int ccw = 14;
				int cmargin = 5;
				apdat_.DrawBox(g, r[7]-ccw*4-12-cmargin*2, ccardy-5, r[7], ccardy+12+5);
				// Held cards are drawn from the last one backwards, moving left 14 px each, so the
				// last card in cards_ is rightmost.
				for(int i=0; i<apdat_.cards_.Size(); i++) {
					game.Card card = (game.Card)apdat_.cards_.ElementAt(apdat_.cards_.Size()-1-i);
					int ccardx = r[7]-cmargin-i*ccw;
					apdat_.DrawCardMini(g, ccardx, ccardy-1, card.type_, card.value_, 4);
				}

				//リスト
				int rowheight = 20;
				int row_interval = rowheight+9;
				int[] list = qlist1_[page_];

				DrawScroll(g, r, list.Length, 4, 0, TOUCH_LIST_SELECT);

				py = r[6]+10;
				for(int i=scrollValue_; i<scrollValue_+4; i++) {
					if(i>=list.Length) {
						break;
					}
					data.AreaData field = null;
					// A -1 entry yields no row drawing or touch but still takes its row height.
					if (list[i]!=-1) {
						field = apdat_.areaData_[list[i]];
					}
					int sx = px+32;
					int color = select_==i?AppData.COLOR_SELECT_TEXT:AppData.COLOR_FONT_BLACK;
					if(select_==i) {
						selectx = px-6;
						selecty = py+10;
					}
					if(field!=null) {
						int fx = r[9]+10;
						int fw = r[7]-10-fx;
						DrawFieldBar(g, fx, py, fw, field, select_==i);
						//free
						if(!field.IsChallenge()) {
							if(field.state_==2) {
								apdat_.resCom_.DrawSeb(g, fx+fw-30, py-3, TYPE_CHARA_COMMAND_MENU);
							}
							// An area counts as fully cleared when every stage's achieveRatio_ is
							// at least 10000, which displays as 100% since the ratio is divided by
							// 100 for display.
							bool allclear = true;
							for(int j=0; j<field.stages_.Length; j++) {
								data.StageData stage = apdat_.stageData_[field.stages_[j]];
								if(stage.achieveRatio_<10000) {
									allclear = false;
									break;
								}
							}
							if(allclear) {
								apdat_.resGame_.DrawSeb(g, fx+8, py+20, 42, 2);
							}
						}

						// A challenge area gets its overlay when the NEW_LUNCH save flag is 1 or
						// during the mode 1 animation.
						if(field.IsChallenge()) {
							if((int)apdat_.save_.ints[(int)SAVE.NEW_LUNCH]==1 || mode_ == 1) {
								int[] ss6 = apdat_.resGame_.seb[TYPE_POWERUP_CHARA_EXEC].GetSprite(0, 0);
								int cropsize = AppData.ClampMax(fw, ss6[4]);
								if(mode_==0) {
									g.DrawScaledImage(apdat_.resGame_.img[ss6[1]], fx, py, fw, ss6[5], ss6[2], ss6[3], cropsize, ss6[5]);
									g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0f, 0f));
									apdat_.resGame_.DrawSeb(g, fx+5, py+4.5f, TYPE_LUNCH_SELECT);
									g.PopMatrix();
									// term is the time since the saved TIME; at 10 hours or more
									// the NEW_LUNCH flag is cleared here during drawing, and the
									// label counts down from 10 hours, so 4 hours elapsed shows 6
									// remaining.
									long term = AppData.GetTimeMillis()-(long)apdat_.save_.lngs[(int)SAVE.TIME];
									if(term>=3600000L*10) {
										apdat_.save_.ints[(int)SAVE.NEW_LUNCH] = (SecureInt)0;
									}
									g.PushFont(10);
									int red = Graphics.GetColorOfRGB(255, 255, 255);
									g.SetColor(1, 1, 1);
									if(select_==i) {
										g.SetColor(AppData.COLOR_SELECT_BG);
									}
									g.DrawString("再開まで", fx+fw-45-30, py+5, Graphics.RIGHT);
									g.DrawString(AppData.GetTimeTextUnit(3600000L*10-term), fx+fw-45, py+5, Graphics.RIGHT);
									int cost = apdat_.GetChallengeMedal();
									apdat_.resCom_.DrawSebAnchor(g, fx+fw-22, py+1, TYPE_SALEPLANE_LIST, 4);
									apdat_.DrawNumImage(g, cost<=apdat_.GetMedal()?38:41, cost, fx+fw-3, py+4, 0, Graphics.RIGHT);
									g.PopFont();
								}
								else {
									// Mode 1 splits the banner in two: oy grows by half a pixel
									// per frame after frame 2 (frame 6 gives 2), the top half
									// moves up and the bottom half down, each clipped to its own
									// strip.
									for(int j=0; j<2; j++) {
										float oy = AppData.ClampMin((frame_-2)/2f, 0f);
										if(j==0) {
											oy = -oy;
										}
										float y2 = py;
										float h2 = ss6[5];
										if(j==0) {
											h2 = ss6[5]/2+oy;
										}
										else {
											y2 = py+ss6[5]-ss6[5]/2+oy;
											h2 = py+ss6[5]-y2;
										}
										if(j==0) {
											g.SetRenderMode(Graphics.TRANS_ADD, TYPE_DECORATION_INFO, TYPE_DECORATION_LIST);
											g.SetColor(0, 0, 0);
											// A blended dark fill and then a coloured fill cover
											// the top strip before its image part is drawn.
											if(h2+1>0) {
												g.FillRect(fx, y2, fw, h2+1);
											}
											g.SetRenderMode();
											g.SetColor(TYPE_CARD_SELECT, TYPE_CHOOSE_PARTS_SE, 18);
											if(h2+0.5f>0) {
												g.FillRect(fx, y2, fw, h2+0.5f);
											}
										}
										else if(j==1 && oy>=0.5f && h2>0) {
											g.SetColor(255, 250, TYPE_POWERUP_CHARA_PLAN);
											g.FillRect(fx, y2-0.5f, fw, h2);
										}
										if(h2<=0) {
											continue;
										}
										// Each ClipRect is paired with PopClip so the two halves
										// do not clip each other or later rows.
										g.ClipRect(fx, y2, fw, h2, true);
										g.DrawScaledImage(apdat_.resGame_.img[ss6[1]], fx, py+oy, fw, ss6[5], ss6[2], ss6[3], cropsize, ss6[5]);
										g.PushMatrix(Matrix.Scale(0.5f, 0.5f, 0f, 0f));
										apdat_.resGame_.DrawSeb(g, fx+5, py+4.5f+oy, TYPE_LUNCH_SELECT);
										g.PopMatrix();
										g.PopClip();
									}
								}
							}
						}
						
						GameView.AddTouch(g, 12, fx-1, py-1, fw+2, rowheight+2, TOUCH_LIST_SELECT|i);
					}
					py += row_interval;
				}
				// The cursor position is taken from the selected row inside the loop, so nothing
				// is drawn when that row is scrolled out.
				if(mode_==0 && apdat_.IsTopForm(this) && selectx!=int.MaxValue) {
					apdat_.resCom_.seb[2].Draw(g, selectx, selecty, apdat_.resCom_.img);
				}

				px = r[9]+5;
				py = GetBoxFooterY(r[8]);
				if(select_<list.Length && list[select_]!=-1) {
					data.AreaData field = apdat_.areaData_[list[select_]];
					data.TownData town = field.GetTown();
					// Town details are shown only for areas with a town whose state is non-zero
					// and never in the bell picker; otherwise a prompt to pick an area is drawn.
					if(town==null || town.state_==0 || type_==TYPE_BELL_FIELD) {
						g.SetColor(TYPE_NEW_FIELD, 100, 200);
						g.DrawString("エリアを選んでください", 120, py, Graphics.HCENTER);
					}
					else {
						apdat_.DrawResident(g, r[9]+8, py+14, 1, 1, apdat_.characters_[town.chara_]);
						// A town with a pending arrival notice shows a bobbing speech bubble
						// instead of its name, moving one pixel every six loop counts.
						if(town.arrivalNoticeMsg_) {
							int cx = r[9]+20;
							int cy = py-loopCounter_/6%2;
							apdat_.DrawSideFukidashi(g, cx, cy-3, TYPE_ATTRIBUTE_CHART-cx);
							g.SetColor(30, 30, 30);
							g.DrawString("掘り出し物アリ!!", cx+8, cy);
						}
						else {
							g.SetColor(30, 30, 30);
							g.DrawString(town.name_, r[9]+20, py);
						}

						g.SetColor(TYPE_NEW_FIELD, 100, 200);
						g.DrawString("発展度", 155, py);
						// Growth is stored in hundredths of a percent, so 4567 is shown as 45%.
						int growth = town.GetGrowth();
						g.SetColor(30, 30, 30);
						g.DrawString(growth/100+"%", r[7], py, Graphics.RIGHT);
					}
				}
			}
			else if(type_==27 || type_==TYPE_BELL_STAGE || type_==TYPE_CHALLENGE_AREA) {
				//ステージ選択
				string title = null;
				if(type_==27) {
					title = "どこに行きますか？";
				}
				else if(type_==TYPE_BELL_STAGE) {
					title = "どこで鳴らしますか？";
				}
				else if(type_==TYPE_CHALLENGE_AREA) {
					title = area_.name_;
				}
				if(type_==TYPE_CHALLENGE_AREA && mode_==1) {
					view_.SetTouchRegistEnable(false);
				}
				// The challenge area window sits 25 px lower than the other stage pickers.
				int wy = TYPE_BUILD_FINISH;
				if(type_==TYPE_CHALLENGE_AREA) {
					wy += 25;
				}
				int[] r = DrawWindow(g, 218, wy, title, 24/3, 24/3, 63/3, 0, page_, list1_.Length);
				int px = r[9]+10;
				int py = GetBoxHeaderY(r[6]);
				int x, y;
				data.TownData town = area_.GetTown();
				int barX = r[9]+2;
				int barW = r[7]-barX-4;
				int barH = 20;
				int barY = r[6]+7;
				DrawFieldBarImage(g, barX, barY, barW, area_, true);
				int nodeW = 19;
				int dotW = 7;
				int space = 5;
				int nodeNum = list1_.Length;
				// Challenge areas always lay out three nodes even if list1_ is shorter; the
				// missing nodes count as locked.
				if(type_==TYPE_CHALLENGE_AREA) {
					nodeNum = 3;
				}
				int stageNum = area_.stages_.Length;
				if(type_==TYPE_CHALLENGE_AREA) {
					stageNum = 3;
				}
				// The route spreads nodes and dot links across the bar: with barW 200 and four
				// stages, routeW is 91, the 89 px left over gives 89/12/3 = 2 dots per gap, and
				// totalW becomes 163, centred on TYPE_CARD_SELECT.
				int routeW = stageNum*nodeW+(stageNum-1)*space;
				int totalW = barW-20;
				totalW -= routeW;
				int dots = 0;
				if(stageNum>=2) {
					dots = totalW/(dotW+space)/(stageNum-1);
				}
				totalW = routeW+dots*(dotW+space)*(stageNum-1);
				int cursorX = 0;
				int cursorY = 0;
				int townX = int.MaxValue;
				int townY = int.MaxValue;
				int alpha = 255;
				// Each locked node and each dot leading to a locked node lowers alpha by fade, so
				// the route fades out after the first locked stage; with two dots fade is 85 and
				// the route is gone after three steps.
				int fade = 256/(dots+1);
				x = TYPE_CARD_SELECT-totalW/2;
				y = barY+barH-3;
				for(int i=0; i<nodeNum; i++) {
					data.StageData stage = null;
					if(i<list1_.Length) {
						stage = apdat_.stageData_[list1_[i]];
					}
					if(stage==null || stage.state_==0) {
						alpha -= fade;
					}
					if(alpha>0) {
						if(alpha!=255) {
							g.SetRenderMode(Graphics.TRANS_ADD, alpha, 255-alpha);
						}
						int nx = x+nodeW/2;
						apdat_.resGame_.DrawSeb(g, nx, y, 39, 0);
						if(stage!=null && stage.state_==2) {
							// The medal frame is achieveRatio_/100*2/100: 10000 gives 2, 5000
							// gives 1 and 4999 gives 0.
							int medal = stage.achieveRatio_/100*2/100;
							apdat_.resGame_.DrawSeb(g, nx, y-3, 42, medal);
						}
						// list5_ is allocated on first use and then reused; it stores each visible
						// node's centre x so the level labels below can be centred on it.
						if(list5_==null) {
							list5_ = new int[nodeNum];
						}
						list5_[i] = nx;
						// The town figure is placed at the node whose stage is the town's stage,
						// and only while the town's state is 1.
						if(town!=null && (object)town.GetStage()==(object)stage && town.state_==1) {
							townX = x+nodeW/2;
							townY = barY+barH/2;
						}
						if(i<list1_.Length) {
							// Node touch codes use 917504|i, a range separate from the list select
							// codes, and only for nodes backed by list1_.
							GameView.AddTouch(g, 3, x-4, barY-4, nodeW+8, barH+8, 917504|i, TouchOption.Create(16));
						}
						if(alpha!=255) {
							g.SetRenderMode();
						}
					}
					// The cursor follows page_ even when that node is faded out.
					if(page_==i) {
						cursorX = x+nodeW/2;
						cursorY = barY+barH/2;
					}
					x += nodeW+space;
					if(i+1<nodeNum) {
						data.StageData next = null;
						if(i+1<list1_.Length) {
							next = apdat_.stageData_[list1_[i+1]];
						}
						for(int j=0; j<dots; j++) {
							if(next==null || next.state_==0) {
								alpha -= fade;
							}
							if(alpha>0) {
								if(alpha!=255) {
									g.SetRenderMode(Graphics.TRANS_ADD, alpha, 255-alpha);
								}
								int dx = x+dotW/2;
								apdat_.resGame_.DrawSeb(g, dx, y, 39, 1);
								if(alpha!=255) {
									g.SetRenderMode();
								}
							}
							x += dotW+space;
						}
					}
				}
				if(mode_==0) {
					apdat_.resGame_.DrawSeb(g, cursorX, cursorY, 38, loopCounter_/2%apdat_.resGame_.seb[38].GetMaxFrame());
				}
				if(townX!=int.MaxValue) {
					int bx = townX+8;
					int by = townY-18;
					int bw = 16;
					int bh = 16;
					apdat_.DrawBox(g, bx, by, bx+bw, by+bh);
					g.SetClip(bx+2, by+2, bw-4, bh-4);
					apdat_.DrawResident(g, bx+bw/2, by+bh, 1, 3, apdat_.characters_[town.chara_]);
					g.ClearClip();
				}
				for(int i=0; i<list1_.Length; i++) {
					data.StageData stage = apdat_.stageData_[list1_[i]];
					if(stage.state_!=0) {
						if(stage.IsChallenge()) {
							// Label width is the prefix sprite width plus one plus digits times
							// digit width; challenge stages show stageNo_+1, so stage 11 shows
							// "12" with two digits.
							int lw = apdat_.resCom_.seb[TYPE_MARKET_RIREKI].GetBoundingRect(0)[2]+1+main.Util.GetNumFigures(stage.stageNo_+1)*apdat_.resCom_.seb[TYPE_CONTRACT_CONTINUE].GetBoundingRect(0)[2];
							int lx = list5_[i]-lw/2;
							apdat_.resCom_.DrawSeb(g, lx, barY-10+5, TYPE_MARKET_RIREKI, 0);
							lx += apdat_.resCom_.seb[TYPE_MARKET_RIREKI].GetBoundingRect(0)[2]+1;
							apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, stage.stageNo_+1, lx+1, barY-10+2, 0, 0);
						}
						else {
							int lw = apdat_.resCom_.seb[10].GetBoundingRect(0)[2]+1+main.Util.GetNumFigures(stage.GetLevel())*apdat_.resCom_.seb[TYPE_CONTRACT_CONTINUE].GetBoundingRect(0)[2];
							int lx = list5_[i]-lw/2;
							apdat_.resCom_.DrawSeb(g, lx, barY-10+4, 10, 0);
							lx += apdat_.resCom_.seb[10].GetBoundingRect(0)[2]+1;
							apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, stage.GetLevel(), lx+1, barY-10, 0, 0);
						}
					}
				}
				// The info box describes list1_[page_], so page_ doubles as the selected node
				// index.
				data.StageData selStage = apdat_.stageData_[list1_[page_]];
				int infoY = barY+barH+6;
				int infoBottom = r[8];
				apdat_.DrawBox(g, r[9], infoY, r[7], infoBottom);
				y = infoY;
				int bottom = r[8];
				r[8] = infoBottom;
				// The info box scrolls between two pages one at a time; scrollValue_ 0 shows the
				// summary and 1 the detailed stats.
				if(mode_==0) {
					DrawScroll(g, r, 2, 1, 0, TOUCH_LIST_SELECT);
				}
				r[8] = bottom;
				if(scrollValue_==0) {
					int midX = TYPE_SWEEP_ITEM;
					y += 10;
					if(selStage.new_) {
						apdat_.DrawNew(g, r[9]-4, y-8, 0, 0.67f);
					}
					if(type_!=TYPE_CHALLENGE_AREA) {
						g.SetColor(255, 255, 255);
						g.DrawStringBold(selStage.name_, 100, y, Graphics.GetColorOfRGB(0, TYPE_DECORATION_INFO, 0), Graphics.HCENTER);
						apdat_.resCom_.DrawSebAnchor(g, r[7]-10-25, y+4, 10, 0, Graphics.RIGHT);
						apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, selStage.GetLevel(), r[7]-10, y, 0, Graphics.RIGHT);
						y += 20;
					}
					int cellH = 6;
					int mapW = r[10]-20;
					int mapH = (type_==TYPE_CHALLENGE_AREA?14:5)*cellH+4;
					int mapX = r[9]+r[10]/2-mapW/2;
					int mapY = y;
					DrawMiniMapFrame(g, mapX, mapY, mapW, mapH);
					// The offscreen minimap is scaled by minimapScale_ percent: with 200 and mapW
					// 180 the source width is 90 px, shown at double size.
					g.DrawScaledImage(offscreen_.Image, mapX, mapY, mapW, mapH, 0, 0, mapW*100/minimapScale_, mapH*100/minimapScale_);
					// Mode 1 zooms in the TYPE_TEAM_REGIST glyphs one by one: glyph i starts at
					// frame 4+2i, shrinks from 5x toward 0.8x and fades out from frame 43+i, with
					// extra space after the third glyph.
					if(mode_==1) {
						int gap = 5;
						int max = apdat_.resGame_.seb[TYPE_TEAM_REGIST].GetMaxFrame();
						float scale = 0.8f;
						// The total width is summed first so the glyph row can be centred on the
						// map before any glyph is drawn.
						float w = gap;
						for(int i=0; i<max; i++) {
							w += apdat_.resGame_.seb[TYPE_TEAM_REGIST].GetBoundingRect(i)[2]*scale;
						}
						float lx = mapX+mapW/2-w/2f;
						for(int i=0; i<max; i++) {
							w = apdat_.resGame_.seb[TYPE_TEAM_REGIST].GetBoundingRect(i)[2]*scale;
							int t = frame_-4-i*2;
							if(t<0) {
								break;
							}
							alpha = Graph.Easing(255, 0, 3, frame_-43-i, 0);
							if(alpha>0) {
								float zoom = Graph.Easing(5f, scale, 5f, (float)t, 80f);
								g.PushMatrix(Matrix.Scale(zoom, zoom, 0f, 0f));
								g.SetColor(255, 255, 255, alpha);
								apdat_.resGame_.DrawSebAnchor(g, lx+w/2f, mapY+mapH/2, TYPE_TEAM_REGIST, i, Graphics.HCENTER|Graphics.VCENTER);
								g.PopMatrix();
							}
							lx += w;
							if(i==2) {
								lx += gap;
							}
						}
					}
					if(mode_==0) {
						apdat_.resCom_.DrawSebAnchor(g, mapX+1, mapY+mapH-1, TYPE_PUPIL_MANAGER, selStage.stageNo_+1, TYPE_ADVENTURE_RESULT);
					}
					if(type_==TYPE_CHALLENGE_AREA) {
						if(mode_==0) {
							y = infoBottom-22;
							g.SetColor(TYPE_NEW_FIELD, 100, 200);
							g.DrawString("出発地点", r[9]+10, y);
							// The start point comes from list3_[page_] indexing that stage's start
							// list; arrows to change it appear only when there is more than one
							// start.
							int startIndex = list3_[page_];
							int[] start = clist2_[page_][startIndex];
							int selW = TYPE_LVUP_TECHNOLOGY_CONFIRM;
							int selX = r[7]-20-selW;
							string pos = "("+start[1]+","+start[2]+")";
							g.SetColor(30, 30, 30);
							if(clist2_[page_].Length<=1) {
								g.DrawString(pos, selX+selW/2, y, Graphics.HCENTER);
							}
							else {
								DrawSelect(g, pos, selX, y, selW, 2, false, false);
								GameView.AddTouch(g, 26, selX+10-loopCounter_/5%2, y+5, apdat_.resCom_.seb[44], 0, 0, TouchOption.Create(4).Keys(new int[]{SoftKey.INFO}));
								GameView.AddTouch(g, 27, selX+selW-10+loopCounter_/5%2, y+5, apdat_.resCom_.seb[44], 1, 0, TouchOption.Create(4).Keys(new int[]{SoftKey.BACK}));
							}
						}
					}
					else {
						y = infoBottom-35;
						g.SetColor(TYPE_NEW_FIELD, 100, 200);
						g.DrawString("探索率", px, y);
						g.SetColor(30, 30, 30);
						g.DrawString(selStage.achieveRatio_/100+"%", midX-5, y, Graphics.RIGHT);
						g.SetColor(TYPE_NEW_FIELD, 100, 200);
						g.DrawString("最短ｸﾘｱ", midX+10, y);
						// highscoreTurn_ of -1 means no clear yet, shown as "not yet" in red.
						if(selStage.highscoreTurn_==-1) {
							g.SetColor(255, 0, 0);
							g.DrawString("未", r[7]-10, y, Graphics.RIGHT);
						}
						else {
							g.SetColor(30, 30, 30);
							g.DrawString((long)selStage.highscoreTurn_, r[7]-10, y, Graphics.RIGHT);
						}
						y += 16;
						if(type_==27) {
							g.SetColor(TYPE_NEW_FIELD, 100, 200);
							g.DrawString("ｽﾀﾐﾅ消費", px, y);
							// The stamina cost number style depends on whether the saved
							// STAMINA_NUM covers the cost.
							apdat_.DrawNumImage(g, selStage.GetStaminaCost()<=(int)apdat_.save_.ints[(int)SAVE.STAMINA_NUM]?TYPE_COMPOSE_EXECUTE:TYPE_CHALLENGE_AREA, selStage.GetStaminaCost(), midX-5, y+1, 0, Graphics.RIGHT);
							g.SetColor(TYPE_NEW_FIELD, 100, 200);
							g.DrawString("出発費用", midX+10, y);
							long cost = selStage.GetDepartCost();
							g.SetColor(30, 30, 30);
							if(!apdat_.CheckMoney(cost)) {
								g.SetColor(255, 0, 0);
							}
							// A depart cost of zero or less is shown as "--"; an amount CheckMoney
							// rejects is drawn in red.
							g.DrawString(cost<=0?"--":YEN(cost), r[7]-10, y, Graphics.RIGHT);
						}
						else if(type_==TYPE_BELL_STAGE) {
							apdat_.resGame_.DrawSeb(g, r[9]+10+9, y+13, TYPE_DUMMY1);
							g.SetColor(TYPE_NEW_FIELD, 100, 200);
							g.DrawString("ベル", r[9]+10+25, y);
							g.SetColor(30, 30, 30);
							if(selStage.bellUseNum_==0) {
								g.DrawString("--", midX-5, y, Graphics.RIGHT);
							}
							else {
								apdat_.DrawNumImage(g, 35, selStage.bellUseNum_, midX-5, y+1, 0, Graphics.RIGHT);
							}
							apdat_.resCom_.DrawSeb(g, midX+10+8, y+12, TYPE_BUILD_FINISH, 1);
							g.SetColor(TYPE_NEW_FIELD, 100, 200);
							g.DrawString("宝箱", midX+10+25, y);
							int[] casket = selStage.GetCasketInfo();
							g.SetColor(30, 30, 30);
							g.DrawString(casket[3]+"個", r[7]-10, y, Graphics.RIGHT);
						}
					}
				}
				else {
					int midX = TYPE_SWEEP_ITEM;
					if(type_==TYPE_CHALLENGE_AREA) {
						TextLayout.Draw(g, area_.explain_, r[9]+5, y+12, r[10]-10, 28, Graphics.GetColorOfRGB(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO), 4, 34);
					}
					else {
						TextLayout.Draw(g, selStage.explain_, r[9]+5, y+12, r[10]-10, 28, Graphics.GetColorOfRGB(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO), 4, 34);
					}
					x = r[9]+10;
					y = infoBottom-35-20;
					if(type_==TYPE_CHALLENGE_AREA) {
						g.SetColor(TYPE_NEW_FIELD, 100, 200);
						g.DrawString("探索率", px, y);
						g.SetColor(30, 30, 30);
						g.DrawString(selStage.achieveRatio_/100+"%", midX-5, y, Graphics.RIGHT);
					}
					else {
						apdat_.resGame_.DrawSeb(g, x+9, y+12, TYPE_DUMMY1);
						g.SetColor(TYPE_NEW_FIELD, 100, 200);
						g.DrawString("ベル", r[9]+10+25, y);
						g.SetColor(30, 30, 30);
						if(selStage.bellUseNum_==0) {
							g.DrawString("--", midX-5, y, Graphics.RIGHT);
						}
						else {
							apdat_.DrawNumImage(g, 35, selStage.bellUseNum_, midX-5, y+1, 0, Graphics.RIGHT);
						}
					}
					apdat_.resCom_.DrawSeb(g, midX+10+8, y+11, TYPE_BUILD_FINISH, 1);
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("宝箱", midX+10+25, y);
					int[] casket = selStage.GetCasketInfo();
					g.SetColor(30, 30, 30);
					g.DrawString(casket[3]+"個", r[7]-10, y, Graphics.RIGHT);
					y += 20;
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("挑戦回数", r[9]+10, y);
					g.SetColor(30, 30, 30);
					// Try and clear counts of zero or less show "--" instead of the number.
					g.DrawString(selStage.tryCnt_<=0?"--":string.Empty+selStage.tryCnt_, midX-5, y, Graphics.RIGHT);
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("ﾀｲﾑﾘﾐｯﾄ", midX+10, y);
					g.SetColor(30, 30, 30);
					g.DrawString(selStage.timeLimit_+" ﾀｰﾝ", r[7]-10, y, Graphics.RIGHT);
					y += 16;
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("ｺﾞｰﾙ回数", r[9]+10, y);
					g.SetColor(30, 30, 30);
					g.DrawString(selStage.clearCnt_<=0?"--":string.Empty+selStage.clearCnt_, midX-5, y, Graphics.RIGHT);
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("報酬", midX+10, y);
					g.SetColor(30, 30, 30);
					g.DrawString(YEN(selStage.GetPrizeGold()), r[7]-10, y, Graphics.RIGHT);
				}
				px = r[9]+5;
				py = GetBoxFooterY(r[8]);
				// Stage and challenge pickers offer a proceed command in mode 0; an escape-type
				// quest of TYPE_ESCAPE2 relabels it as "depart".
				if(type_==27 || type_==TYPE_CHALLENGE_AREA) {
					if(mode_==0) {
						string command = "次へ進む";
						if(quest_!=null && quest_.questType_==data.QuestData.TYPE_ESCAPE2) {
							command = "出発する";
						}
						g.SetColor(TYPE_NEW_FIELD, 100, 200);
						int[] bounds = DrawCommand(g, command, TYPE_PUPIL_SELECT, py, 2, true, 10, true);
						// The guide figure depends on the area: two fixed characters for challenge
						// areas, an animated sprite when flag 4 is set, otherwise a single
						// resident.
						if(area_.IsChallenge()) {
							apdat_.DrawResident(g, r[9]+5, py+15, 2, loopCounter_/11%2, apdat_.characters_[21]);
							apdat_.DrawResident(g, r[9]+5+20, py+15, 2, loopCounter_/11%2, apdat_.characters_[20]);
						}
						else if(apdat_.Check(4L)) {
							apdat_.resGame_.DrawSeb(g, r[9]+15, py+15-1, 41, loopCounter_/6%2);
						}
						else {
							apdat_.DrawResident(g, r[9]+5, py+15, 2, loopCounter_/11%2, apdat_.characters_[5]);
						}
						int count = 0;
						// Sortie pilots are drawn from the last slot backwards, 18 px apart from
						// the right edge; null slots are skipped and take no space.
						for(int i=apdat_.sortiePilots_.Length-1; i>=0; i--) {
							data.Character pilot = apdat_.sortiePilots_[i];
							if(pilot==null) {
								continue;
							}
							x = r[7]-5-count*18;
							apdat_.DrawHuman(g, x, py+15, 3, apdat_.GetBodyFrame(3, loopCounter_), pilot, 0, 0, -1);
							count++;
						}
						GameView.AddTouch(g, 2, bounds[0], bounds[1], bounds[2], bounds[3]);
					}
				}
				else {
					apdat_.DrawResident(g, r[9]+5, py+15, 2, loopCounter_/11%2, apdat_.characters_[19]);
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("費用", r[9]+30, py);
					long cost = selStage.GetBellCost();
					g.SetColor(30, 30, 30);
					if(!apdat_.CheckMoney(cost)) {
						g.SetColor(255, 0, 0);
					}
					g.DrawString(cost<=0?"--":YEN(cost), 120, py, Graphics.RIGHT);
					g.SetColor(30, 30, 30);
					// The bell command is greyed and gets no touch region unless the stage state
					// is 2.
					if(selStage.state_!=2) {
						g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
					}
					int[] bounds = DrawCommand(g, "実行する", TYPE_RECEIVED_INSTALLBONUS, py, 2, true, 5, true);
					if(selStage.state_==2) {
						GameView.AddTouch(g, 2, bounds[0], bounds[1], bounds[2], bounds[3]);
					}
				}
			}
			else if(type_==28 || type_==29 || type_==TYPE_SALEPLANE_LIST) {
				//搭乗機を選びましょう・飛行機一覧
				string title = "飛行機の一覧";
				if(type_==29) {
					title = "搭乗機を選びましょう";
				}
				int ah = 198;
				int[] r = DrawWindow(g, 228, ah, title, 24/3, 72/3, 63/3, 4, page_, tabs_.Length);
				int px = r[9]+10;
				int py = GetBoxHeaderY(r[6]);
				int mx = r[7]-10;
				// tabs_[page_] maps the page to a column layout: 0 overview, 1 performance, 2
				// compatibility, 3 weapons, 4 custom parts, 5 traits, 6 purchase overview.
				int tab = tabs_[page_];

				DrawScroll(g, r, list1_.Length, 6, 0, TOUCH_LIST_SELECT);
				
				py = GetBoxHeaderY(r[6]);
				px = r[9]+40;
				g.SetColor(TYPE_NEW_FIELD, 100, 200);
				if(tab==0) {//概略
					g.DrawString("機体名", px, py);

					for(int i=0; i<data.AirplaneData.COMPATI_SPECKS.Length; i++) {
						int speckn = data.AirplaneData.COMPATI_SPECKS[i];
						int speckm = data.AirplaneData.SPECKICONS[speckn];
						// Compatibility icons are placed right to left 18 px apart, leaving 42 px
						// at the right for the durability column.
						int x = r[7]-42-(data.AirplaneData.COMPATI_SPECKS.Length-i-1)*18-1;
						apdat_.resCom_.DrawSebAnchor(g, x, py-1, TYPE_RECRUIT_LIST, speckm, Graphics.RIGHT);
					}
					g.DrawString("耐久度", r[7]-10+12, py, Graphics.RIGHT);
				}
				else if(tab==6) {//買取概略
					g.DrawString("機体名", px, py);
					g.DrawString("買取額", r[7]-10, py, Graphics.RIGHT);
				}
				else if(tab==1) {//性能
					int speckW = 28;
					for(int i=0; i<data.AirplaneData.MAINSPECKS.Length; i++) {
						int x = r[7]-6-(data.AirplaneData.MAINSPECKS.Length-1-i)*speckW;
						int specknum = data.AirplaneData.MAINSPECKS[i];
						int speckicon = data.AirplaneData.SPECKICONS[specknum];
						if(specknum==data.AirplaneData.SPECK_SPEED || specknum==data.AirplaneData.SPECK_DELTA) {
							apdat_.resCom_.DrawSebAnchor(g, x-speckW/2, py-1, TYPE_RECRUIT_LIST, speckicon, Graphics.HCENTER);
						}
						else {
							g.SetColor(TYPE_NEW_FIELD, 100, 200);
							g.DrawString(data.AirplaneData.SPECKNAMES[specknum], x-speckW/2, py, Graphics.HCENTER);
						}
						// Performance columns are shaded at even indices; here MAINSPECKS is
						// walked forward, unlike the reversed walk in the plane shop.
						if(i%2==0) {
							g.SetColor(209, 247, 255);
							g.FillRect(x-speckW, r[6]+4, speckW, r[11]-9);
						}
					}
				}
				else if(tab==2) {//相性
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					int speckW = 24;
					for(int i=0; i<data.AirplaneData.DEFSPECKSHOWS.Length; i++) {
						int specknum = data.AirplaneData.DEFSPECKSHOWS[i];
						int x = r[7]-6-(data.AirplaneData.DEFSPECKSHOWS.Length-1-i)*speckW;
						int icon = data.AirplaneData.SPECKICONS[specknum];
						if(icon!=-1) {
							apdat_.resCom_.DrawSebAnchor(g, x-speckW/2, py-1, TYPE_RECRUIT_LIST, icon, Graphics.HCENTER);
						}
						if(i%2==0) {
							g.SetColor(209, 247, 255);
							g.FillRect(x-speckW, r[6]+4, speckW, r[11]-9);
						}
					}
				}
				else if(tab==3) {
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("装備中の兵器ﾊﾟｰﾂ", px+(r[7]-10-px)/2, py, Graphics.HCENTER);
				}
				else if(tab==4) {//搭載ﾊﾟｰﾂ
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("装備中のｶｽﾀﾑﾊﾟｰﾂ", px, py);
					g.DrawString("積載量", r[7]-10, py, Graphics.RIGHT);
				}
				else if(tab==5) {
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("発生している機体特性", px+(r[7]-10-px)/2, py, Graphics.HCENTER);
				}

				py = r[6]+9;
				// An empty list shows only the "nothing to buy" message; no rows or row touches
				// are drawn.
				if(list1_.Length==0) {
					string str2 = "買い取れる物がありません";
					int ty = r[6]+r[11]/2-6-8;
					int h = g.GetFont().StringWidth(str2)+20;
					apdat_.DrawResident(g, TYPE_CARD_SELECT-h/2+8, ty+12, 1, 1, apdat_.characters_[12]);

					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString(str2, TYPE_CARD_SELECT-h/2+20, ty);
				}
				else {

				for(int i=scrollValue_; i<scrollValue_+6; i++) {
					if(i>=list1_.Length) {
						break;
					}
					game.Airplane plane = null;
					// List entries encode the source: -1 is the "release" row, values under 100
					// index airplanes_, and 100 or more index salvageAirplanes_ modulo 100, so 103
					// means salvage plane 3.
					int ix = list1_[i];
					if(ix!=-1) {
						if(ix<100) {
							plane = (game.Airplane)apdat_.airplanes_.ElementAt(ix);
						}
						else {
							plane = (game.Airplane)apdat_.salvageAirplanes_.ElementAt(ix%100);
						}
					}
					g.SetClip(r[9], py+5-10, 38, 20);
					int imagew = 24;
					int imageh = 18;
					int zoom = 100;
					if(plane!=null) {
						int[] o2 = Fighter.GetRenderRect(plane.GetShapePattern(1), 2, 1.0f, 0f, false);
						if(o2[2]*zoom/100>=imagew) zoom = imagew*100/o2[2];
						if(o2[3]*zoom/100>=imageh) zoom = imageh*100/o2[3];
						// A plane in state 1 is shown with a crash label in a red frame instead of
						// its icon.
						if(plane.state_==1) {
							int cx = r[9]+7+imagew/2+2;
							g.SetColor(255, 0, 0);
							apdat_.DrawArcRect(g, cx-15, py-2, 29, 15, 1);
							g.SetColor(255, 0, 0);
							g.DrawString("墜落", cx, py, Graphics.HCENTER);
						}
						else {
							apdat_.DrawIcon(g, r[9]+7, py-3, plane, true, true, true, imagew, imageh);
						}
					}
					g.ClearClip();
					data.Character villager = null;
					// When picking a mount, the pilot comes from qlist1_ pairs of character and
					// plane index that point at this plane; other lists use the plane's last
					// pilot.
					if(type_==29) {
						for(int j=0; j<qlist1_.Length; j++) {
							if(qlist1_[j][0]!=-1 && qlist1_[j][1]!=-1 && (object)plane == apdat_.airplanes_.ElementAt(qlist1_[j][1])) {
								villager = apdat_.characters_[qlist1_[j][0]];
							}
						}
					}
					else {
						villager = plane.
							GetLastPilot();
					}
					if(villager!=null) {
						apdat_.DrawHuman(g, r[9], py+9, 24, 0, villager, 0, 0, -1);
					}
					if(tab!=3 && tab!=4 && tab!=5) {
						int width = r[7]-10;
						if(tab==5) {
							width = px+30;
						}
						if(select_==i) {
							g.SetColor(AppData.COLOR_SELECT_BG);
							g.FillRect(px-1, py-1, width-px+2, 14);
						}
					}
					GameView.AddTouch(g, 12, px-1, py-1, r[7]-10-px+2, 14, TOUCH_LIST_SELECT|i);


					// In the mount picker the currently chosen airplane_ gets an extra outline so
					// it stays visible when another row is selected.
					if(type_==29 && plane!=null && airplane_==plane) {
						int width = r[7]-10;
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.DrawRect2(px-3, py-3, width-px+6, 18);
					}

					int col = select_==i?AppData.COLOR_SELECT_TEXT:AppData.COLOR_FONT_BLACK;
					g.SetColor(col);
					if(plane==null) {
						g.DrawString("[搭乗機の解除]", px, py);
					}
					else {
						if(tab==0) {
							g.DrawText(plane.GetName(), px, py, 95, 0);
							for(int j=0; j<data.AirplaneData.COMPATI_SPECKS.Length; j++) {
								int speckn = data.AirplaneData.COMPATI_SPECKS[j];
								int x = r[7]-42-(data.AirplaneData.COMPATI_SPECKS.Length-j-1)*18-1;
								apdat_.resCom_.DrawSebAnchor(g, x, py-1, TYPE_FLOOR_BUILD, data.AirplaneData.GetCompatiFromValue(plane.GetSpeck(speckn)), Graphics.RIGHT);
							}
							apdat_.DrawDurabilityGauge(g, r[7]-10-25, py, 25, plane, true);
						}
						else if(tab==6) {//買取概略
							g.DrawText(plane.GetName(), px, py, 95, 0);
							g.DrawString(YEN(plane.GetPurchasePrice()), r[7]-10, py, Graphics.RIGHT);
						}
						else if(tab==1) {
							if(plane!=null) {
								int speckW = 28;
								for(int j=0; j<data.AirplaneData.MAINSPECKS.Length; j++) {
									int x = r[7]-6-(data.AirplaneData.MAINSPECKS.Length-1-j)*speckW;
									int specknum = data.AirplaneData.MAINSPECKS[j];
									g.SetColor(col);
									g.DrawString(plane.GetSpeck(specknum), x-speckW/2, py, Graphics.HCENTER);
								}
							}
						}
						else if(tab==2) {
							for(int j=0; j<data.AirplaneData.DEFSPECKSHOWS.Length; j++) {
								int specknum = data.AirplaneData.DEFSPECKSHOWS[j];
								int x = r[7]-6-(data.AirplaneData.DEFSPECKSHOWS.Length-1-j)*24;
								// Compatibility is shown as the distance from 100: 120 is drawn as
								// 20 in green, 85 as 15 in red, and 100 as 0 in the row colour.
								int tokuten = plane.GetSpeck(specknum)-100;
								g.SetColor(col);
								if(tokuten<0) {
									g.SetColor(255, 0, 0);
								}
								else if(tokuten>0) {
									g.SetColor(0, 220, 0);
								}
								g.DrawString(JMath.Abs(tokuten), x-10, py, Graphics.HCENTER);
							}
						}
						else if(tab==3) {
							if(plane!=null) {
								for(int j=0; j<3; j++) {
									int sizex = TYPE_SKILL_CHARA;
									// The three weapon slots parts_[1][0..2] are laid out right to
									// left, with empty slots drawn in a paler frame.
									int x = r[7]-10-(2-j)*(sizex+4)-sizex;
									game.Parts parts = null;
									if(plane!=null) parts = plane.parts_[1][j];
									int ax = x;
									int ay = py-2;
									if(parts!=null) {
										g.SetColor(221, 212, TYPE_TOWN_INFO);
									}
									else {
										g.SetColor(224, 222, 219);
									}
									g.DrawRect2(ax+1, ay, sizex-1, 16);
									if(parts!=null) {
										g.SetColor(TYPE_BUY_BILLING_ITEM, TYPE_PARTS_LIST, TYPE_POWERUP_CHARA_EXEC);
									}
									else {
										g.SetColor(TYPE_WAIRO_GIFT, TYPE_CREATURE_BOOK, TYPE_COMPOSE_PARTS_SELECT);
									}
									g.FillRect(ax+1, ay, sizex-1, 1);
									apdat_.DrawIconMagazine(g, ax, ay, parts, true, true, true, null);
									if(parts!=null) {
										apdat_.DrawNumImage(g, TYPE_LOGIN, parts.GetSpeck(12), x+sizex-3, py+1, 0, Graphics.RIGHT);
									}
								}
							}
						}
						else if(tab==4) {
							if(plane!=null) {
								// The number of custom part icons equals the equipment spec, each
								// 15 px apart from parts_[0].
								int mparts = plane.GetSpeck(
										data.AirplaneData.SPECK_EQUIPMENT);
								int sizex = 16;
								int width = sizex-1;
								for(int j=0; j<mparts; j++) {
									int x = px+j*width;
									apdat_.DrawIcon(g, x, py-2, plane.parts_[0][j], true, true, true, true, (game.Airplane)null);
								}
								// The payload gauge starts after six icon widths no matter how
								// many parts are drawn, so the gauges line up across rows.
								int gx = px+6*width+4;
								apdat_.DrawPayloadGauge(g, gx, py-1, r[7]-10-gx, 
										plane.GetWeightParts(), plane.GetWeightArms(), plane.GetSpeck(
												data.AirplaneData.SPECK_CHARGE), true, 1);
							}
						}
						else if(tab==5) {
							if(plane!=null) {
								DrawSpecialEffect(g, r[7]-10-31-TYPE_BELL_STAGE, py-1, plane, 5, 2);
							}
						}
						// Planes in a workshop task show that task's progress ratio over the icon.
						if(plane!=null && plane.IsWorking()) {
							//開発中
							HangarFloor floor = plane.GetWorkshop();

							apdat_.DrawNumImage(g, 29, "", floor.laboTask_.GetProgressRatio(), ":", r[9]+6, py+6, 0f, 0);
						}
					}

					// The cursor is drawn when the selected entry is above -10, which includes the
					// -1 release row.
					if(apdat_.IsTopForm(this) && select_==i && list1_.Length>0 && list1_[select_]>-10) {
						apdat_.resCom_.seb[2].Draw(g, r[9]-2, py+6, apdat_.resCom_.img);
					}
					py += 21;
				}

				}

				py = MyFormBase.GetBoxFooterY(r[8]);
				game.Airplane selPlane = null;
				// The footer decodes the selected entry with the same under/over 100 rule as the
				// rows.
				if(list1_.Length>0 && select_<list1_.Length && list1_[select_]!=-1) {
					if(list1_[select_]<100) {
						selPlane = (game.Airplane)apdat_.airplanes_.ElementAt(list1_[select_]);
					}
					else {
						selPlane = (game.Airplane)apdat_.salvageAirplanes_.ElementAt(list1_[select_]%100);
					}
				}
				// A crashed plane's footer shows the time left and the salvage cost, red when
				// CheckMoney rejects it.
				if(selPlane!=null && selPlane.state_==1) {
					//回収費
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("あと", r[9]+10, py);
					string dateStr = selPlane.GetSalvageTimeLimitDate();
					g.SetColor(30, 30, 30);
					g.DrawString(dateStr, r[9]+TYPE_NEW_FIELD, py, Graphics.RIGHT);
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("回収費用", 110, py);
					g.SetColor(30, 30, 30);
					if(!apdat_.CheckMoney(selPlane.GetSalvageCost())) {
						g.SetColor(255, 0, 0);
					}
					g.DrawString(YEN(selPlane.GetSalvageCost()), r[7]-10, py, Graphics.RIGHT);
				}
				else if(tab==0 || tab==6) {
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("搭載兵器", r[9], py);

					for(int i=0; i<3; i++) {
						int sizex = 50;
						int x = r[7]-(2-i)*(sizex+3)-sizex;
						game.Parts parts = null;
						if(selPlane!=null) parts = selPlane.parts_[1][i];
						int ax = x;
						int ay = py-2;
						if(parts!=null) {
							g.SetRenderMode(Graphics.TRANS_ADD, 200, TYPE_ESCAPE_SELECT);
							g.SetColor(242, 235, TYPE_RECEIVED_MARKET);
							g.FillRect(x, py-2, sizex, 16);
							g.SetRenderMode();
						}
						if(parts!=null) {
							g.SetColor(221, 212, TYPE_TOWN_INFO);
						}
						else {
							g.SetColor(224, 222, 219);
						}
						g.DrawRect2(ax+1, ay, sizex-1, 16);
						if(parts!=null) {
							g.SetColor(TYPE_BUY_BILLING_ITEM, TYPE_PARTS_LIST, TYPE_POWERUP_CHARA_EXEC);
						}
						else {
							g.SetColor(TYPE_WAIRO_GIFT, TYPE_CREATURE_BOOK, TYPE_COMPOSE_PARTS_SELECT);
						}
						g.FillRect(ax+1, ay, sizex-1, 1);
						apdat_.DrawIconMagazine(g, ax, ay, parts, true, true, true, null);
						if(parts!=null) {
							apdat_.DrawNumImage(g, TYPE_LOGIN, parts.GetSpeck(12), x+sizex-3, py+1, 0, Graphics.RIGHT);
						}
					}
				}
				else {
					if(selPlane!=null) {
						apdat_.resCom_.DrawSeb(g, r[9]+10, py-1, TYPE_ADD_FLOOR, selPlane.GetPlaneType());
						g.SetColor(TYPE_NEW_FIELD, 100, 200);
						g.DrawString(selPlane.GetName(), r[9]+10+20, py);
					}
					if(tab==3) {
						if(selPlane!=null) {
							apdat_.DrawPayload(g, "", r[7]-TYPE_LVUP_TECHNOLOGY_CONFIRM, py, r[7], 
								selPlane.GetWeightParts(), selPlane.GetWeightArms(), selPlane.GetSpeck(
										data.AirplaneData.SPECK_CHARGE), null, null, true, 1, false);
						}
					}
					else {
						for(int i=0; i<3; i++) {
							int sizex = 22;
							int x = r[7]-(2-i)*(sizex+1)-sizex;
							game.Parts parts = null;
							if(selPlane!=null) parts = selPlane.parts_[1][i];
							int ax = x;
							int ay = py-2;
							apdat_.DrawIconMagazine(g, ax, ay, parts, true, true, true, null);
						}
					}
				}
			}
			else if(type_==30) {
				//依頼一覧
				int[] r = DrawWindow(g, 218, 223, "依頼の一覧", 24/3, 72/3, 63/3, 4);
				int px = r[9]+10;
				int py = GetBoxHeaderY(r[6]);
				Vector aryList = aryList_[page_];

				int tabWidth = TYPE_SKILL_CHARA;
				int tabSpace = tabWidth-1;
				// One tab per page of aryList_, each overlapping the next by one pixel; only
				// indices 0 to 2 have labels.
				for(int i=0; i<aryList_.Length; i++) {
					int bx = r[9]+i*tabSpace;
					int by = py-2;
					int bw = tabWidth;
					int bh = 19;
					string str = string.Empty;
					if(i==0) str = "受注";
					else if(i==1) str = "未解決";
					else if(i==2) str = "ｸﾘｱ済";
					g.SetColor(TYPE_BUY_PLANE_SELECT, TYPE_PLANE_COMMAND_MENU, TYPE_ANALYZE_FINISH);
					g.FillRect(bx, by, bw, bh);
					if(i==page_) {
						AppData.FillGradientRect(g, bx+1, by+1, bw-2, bh-2, 251, 213, TYPE_CREATE_FLOOR_SELECT, 248, 246, 223, 0);
					}
					else {
						g.SetColor(33, 38, 37);
						g.FillRect(bx+1, by+1, bw-2, bh-2);
						g.SetColor(TYPE_TOWN_SHOP, TYPE_SALE_PLANE_SELECT, TYPE_IMPROVE_CONFIRM);
						g.FillRect(bx+2, by+2, bw-3, bh-3);
						g.SetColor(TYPE_DYMMY2, TYPE_TARGET_SELECT, TYPE_TARGET_SELECT);
						g.FillRect(bx+3, by+3, bw-5, bh-4);
					}
					if(i==page_) {
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
					}
					else {
						g.SetColor(TYPE_AIRPLANE_BOOK, TYPE_AIRPLANE_BOOK, TYPE_AIRPLANE_BOOK);
					}
					g.DrawString(str, bx+bw/2, by+bh/2+1, Graphics.HCENTER|Graphics.VCENTER);
					// Tab touches are added only while the view reports no active touch for 12 or
					// 14.
					if(!view_.CheckTouch(12) && !view_.CheckTouch(14)) {
						GameView.AddTouch(g, 31, bx, by, bw, bh, 917504|i, TouchOption.Create(4));
					}
				}
				int tabX = r[9]+page_*tabSpace;
				if(apdat_.IsTopForm(this)) {
					// The tab arrows bob inward by draw_%20/5, cycling through 0 to 3 pixels.
					apdat_.resCom_.seb[44].DrawFrame(g, tabX+4-draw_%20/5+3, py+7, apdat_.resCom_.img, 0);
					apdat_.resCom_.seb[44].DrawFrame(g, tabX+tabWidth-4+draw_%20/5-3, py+7, apdat_.resCom_.img, 1);
				}

				g.SetColor(TYPE_NEW_FIELD, 100, 200);
				g.DrawString("全 "+Format(aryList.Size(), 2)+"件", r[7], py+3, Graphics.RIGHT);

				int selectx = int.MaxValue;
				int selecty = int.MaxValue;
				int rowheight = 28;
				int row_interval = rowheight+10;
				// Pages 0 and 1 hold Quest objects drawn as two-line cards four per screen; other
				// pages hold QuestData drawn as eight single-line rows.
				if(page_<2) {
					DrawScroll(g, r, aryList.Size(), 4, 0, TOUCH_LIST_SELECT);
					py = r[6]+10;
					for(int i=scrollValue_; i<scrollValue_+4; i++) {
						if(i>=aryList.Size()) {
							break;
						}
						int x2 = px-4;
						int y2 = py-4;
						int w2 = r[7]-10+4-x2;
						int h2 = py+rowheight+4-y2;
						g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						g.DrawRect2(x2, y2, w2, h2);
						g.SetColor(TYPE_ADVENTURE_RESULT, TYPE_ADVENTURE_RESULT, TYPE_ADVENTURE_RESULT);
						g.DrawRect2(x2+1, y2+1, w2-1, h2-1);
						game.Quest item = null;
						data.QuestData questData = null;
						if(page_==0 || page_==1) {
							item = (game.Quest)aryList.ElementAt(i);
							questData = item.data_;
						}
						else {
							questData = (data.QuestData)aryList.ElementAt(i);
						}
						g.SetColor(250, 250, 240);
						g.FillRect(x2+1, y2+1, w2-2, h2-2);
						if(item!=null) item.read_ = true;
						g.SetColor(255, 200, 100);
						g.FillRect(x2+1, y2+1, 20, h2-2);
						int ch = -1;
						if(item!=null) {
							ch = item.client_;
						}
						// The client is taken from the quest instance, otherwise from the quest
						// data; indices of 1000 or more get no figure.
						if(questData!=null && ch==-1) {
							if(page_==2) {
								ch = questData.completeClient_;
							}
							else {
								ch = questData.client_;
							}
						}
						if(ch!=-1 && ch<1000) {
							apdat_.DrawResident(g, px+6, py+rowheight+2, 2, 2, apdat_.characters_[ch]);
						}

						int fx = px+22;
						int color = select_==i?AppData.COLOR_SELECT_TEXT:AppData.COLOR_FONT_BLACK;
						if(select_==i) {
							g.SetColor(AppData.COLOR_SELECT_BG);
							int fx2 = fx+18;
							g.FillRect(fx2-1, py-1, r[7]-10-fx2+2, 14);
							selectx = r[7]-10+6;
							selecty = py+5;
						}
						GameView.AddTouch(g, 12, x2-1, y2-1, w2+2, h2+2, TOUCH_LIST_SELECT|i);
						// A null QuestData row is a catch-all entry that shows the saved SN_CREATE
						// count.
						if(questData==null) {
							//その他
							g.SetColor(color);
							g.DrawString("その他", fx, py);
							g.DrawString(apdat_.save_.ints[(int)SAVE.SN_CREATE]+"件", r[7]-10, py, Graphics.RIGHT);
						}
						if(item!=null) {
							int sy = py;
							apdat_.resCom_.DrawSeb(g, fx, sy-1, 9, item.GetIcon());
							g.SetColor(color);
							if(questData.Check(data.QuestData.FLAG_MINI)) {
								apdat_.resCom_.DrawSeb(g, fx+18+3, sy+13, TYPE_LOGIN_BONUS);
								g.DrawString(item.GetName(), fx+18+8, sy);
							}
							else {
								g.DrawString(item.GetName(), fx+18, sy);
							}
							sy += 16;
							int xxx = fx+18;
							// Mode 0 shows a type-specific second line; other modes show the prize
							// instead.
							if(mode_==0) {
								if(item.questType_==data.QuestData.TYPE_ESCAPE || item.questType_==data.QuestData.TYPE_ESCAPE2) {
									xxx = fx;
									apdat_.resCom_.DrawSeb(g, xxx, sy+4, 10, 0);
									apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, item.level_, xxx+17, sy, 0, 0);
									int cost = item.GetStaminaCost();
									apdat_.resCom_.DrawSeb(g, xxx+TYPE_ACQUIRE_SKILL, sy+4, TYPE_DYMMY);
									apdat_.DrawNumImage(g, cost<=(int)apdat_.save_.ints[(int)SAVE.STAMINA_NUM]?TYPE_COMPOSE_EXECUTE:TYPE_CHALLENGE_AREA, cost, xxx+TYPE_ACQUIRE_SKILL+24, sy+1, 0, 0);
								}
								else if(item.questType_==data.QuestData.TYPE_ESCAPE3) {
									data.Character chara = apdat_.characters_[item.GetChara()];
									if(chara.talk_!=-1) {
										apdat_.DrawResident(g, xxx+7, sy+12, 1, 2, chara);
									}
									else {
										apdat_.DrawHuman(g, xxx+7, sy+12, 1, 2, chara, 0, 0, -1);
									}
									xxx += 20;
									data.AreaData field = item.GetField();
									DrawFieldIcon(g, xxx, sy-3, field);
									g.SetColor(30, 30, 30);
									g.DrawString(field.name_, xxx+20, sy);
								}
								else if(item.questType_==data.QuestData.TYPE_ITEM) {
									data.ItemData itemData = apdat_.itemData_[item.questData_[data.QuestData.ARRAY_TARGET_NUM]];
									apdat_.resCom_.DrawSeb(g, xxx, sy-1, 9, itemData.icon_);
									g.SetColor(30, 30, 30);
									if(item.state_==1) {
										// Both branches give the same result: red when the
										// required count exceeds the stock, blue otherwise.
										if(item.questData_[data.QuestData.ARRAY_COUNT]>itemData.GetStock()) {
											g.SetColor(255, 0, 0);
										}
										else {
											g.SetColor(0, 0, 255);
										}
									}
									else {
										if(item.questData_[data.QuestData.ARRAY_COUNT]<=itemData.GetStock()) {
											g.SetColor(0, 0, 255);
										}
										else {
											g.SetColor(255, 0, 0);
										}
									}
									g.DrawString(itemData.GetNumText(itemData.GetStock())+"/"+item.questData_[data.QuestData.ARRAY_COUNT], xxx+TYPE_IMPROVE_FINISH,  sy, Graphics.RIGHT);
								}
								else if(item.questType_==data.QuestData.TYPE_MONEY) {
									// An invested money quest (state 2) shows its remaining time,
									// clamped at zero so an overdue quest shows zero rather than a
									// negative time.
									if(item.state_==2) {
										g.SetColor(TYPE_LOGIN_NEWS, TYPE_LOGIN_NEWS, TYPE_DECORATION_INFO);
										g.DrawString("あと", r[7]-TYPE_POWERUP_CHARA_PLAN, sy, Graphics.RIGHT);
										long remain = AppData.ClampMin(item.GetInvestTimeLength()-(AppData.GetTimeMillis()-item.investStartTime_), 0L);
										g.DrawString(AppData.GetTimeText(remain), r[7]-10, sy, Graphics.RIGHT);
									}
									else {
										apdat_.resCom_.DrawSeb(g, xxx, sy-1, 100);
										g.SetColor(30, 30, 30);
										if(!apdat_.CheckMoney(item.questData_[0])) {
											g.SetColor(255, 0, 0);
										}
										else {
											g.SetColor(0, 0, 255);
										}
										g.DrawString(YEN(item.questData_[0]), xxx+TYPE_IMPROVE_FINISH, sy, Graphics.RIGHT);
									}
								}
								// Unaccepted quests with a posting deadline show a countdown;
								// accepted ones that can be cleared show a clear mark.
								if(item.state_==0 && item.GetPostedRemainingTime()!=-1) {
									long remain = item.GetPostedRemainingTime();
									g.SetColor(TYPE_LOGIN_NEWS, TYPE_LOGIN_NEWS, TYPE_DECORATION_INFO);
									g.DrawString("あと", r[7]-50, sy, Graphics.RIGHT);
									g.DrawString(AppData.GetTimeTextUnit(remain), r[7]-10, sy, Graphics.RIGHT);
								}
								else if(item.state_==1 && item.CheckClear()) {
									apdat_.resGame_.DrawSebAnchor(g, r[7]-10, sy-1, 37, 0, Graphics.RIGHT);
								}
							}
							else {
								g.SetColor(TYPE_NEW_FIELD, 100, 200);
								g.DrawString("報酬", fx, sy);
								int px2 = fx+30-6;
								DrawQuestPrize(g, px2+10, sy, item, 1);
							}
							if(item.new_) {
								apdat_.DrawNew(g, px-6, py-5, 0, 0.67f);
							}
						}
						py += row_interval;
					}
				}
				else {
					int max = 8;
					DrawScroll(g, r, aryList.Size(), max, 0, TOUCH_LIST_SELECT);
					py = r[6]+9;
					for(int i=scrollValue_; i<scrollValue_+max; i++) {
						if(i>=aryList.Size()) {
							break;
						}
						data.QuestData item = (data.QuestData)aryList.ElementAt(i);
						int ch = -1;
						if(item!=null) {
							ch = item.completeClient_;
						}
						int x2 = px-4;
						int y2 = py-3;
						int w2 = r[7]-10+4-x2;
						int h2 = 18;
						g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
						g.DrawRect2(x2, y2, w2, h2);
						g.SetColor(TYPE_ADVENTURE_RESULT, TYPE_ADVENTURE_RESULT, TYPE_ADVENTURE_RESULT);
						g.DrawRect2(x2+1, y2+1, w2-1, h2-1);
						g.SetColor(250, 250, 240);
						g.FillRect(x2+1, y2+1, w2-2, h2-2);
						g.SetColor(255, 200, 100);
						g.FillRect(x2+1, y2+1, 20, h2-2);

						GameView.AddTouch(g, 12, x2-1, y2-1, w2+2, h2+2, TOUCH_LIST_SELECT|i);
						if(ch!=-1) {
							g.ClipRect(0, y2+1, 240, h2-2, true);
							apdat_.DrawResident(g, px+6, y2+h2-1, 1, 3, apdat_.characters_[ch]);
							g.PopClip();
						}

						int fx = px+22;
						if(item!=null) {
							apdat_.resCom_.DrawSeb(g, fx, py-1, 9, item.GetIcon());
						}
						int color = select_==i?AppData.COLOR_SELECT_TEXT:AppData.COLOR_FONT_BLACK;
						if(select_==i) {
							g.SetColor(AppData.COLOR_SELECT_BG);
							int fx2 = item==null?fx:fx+18;
							g.FillRect(fx2-1, py-1, r[7]-10-fx2+2, 14);
							selectx = r[7]-10+6;
							selecty = py+5;
						}
						if(item==null) {
							g.SetColor(color);
							g.DrawString("その他", fx+18, py);
							g.DrawString(apdat_.save_.ints[(int)SAVE.SN_CREATE]+"件", r[7]-10, py, Graphics.RIGHT);
						}
						else {
							int sy = py;
							g.SetColor(color);
							if(item.Check(data.QuestData.FLAG_MINI)) {
								apdat_.resCom_.DrawSeb(g, fx+18+3, sy+13, TYPE_LOGIN_BONUS);
								g.DrawString(item.GetName(), fx+18+8, sy);
							}
							else {
								g.DrawString(item.GetName(), fx+18, sy);
							}
						}

						py += 19;
					}
				}
				// The selection marker uses sprite 1 at the right end of the selected row, not the
				// left-pointing cursor the other lists use.
				if(apdat_.IsTopForm(this) && selectx!=int.MaxValue) {
					apdat_.resCom_.seb[1].Draw(g, selectx, selecty, apdat_.resCom_.img);//三角
				}

				px = r[9]+5;
				py = GetBoxFooterY(r[8]);
				g.SetColor(TYPE_NEW_FIELD, 100, 200);
				// The page 0 footer reports the first case that applies: no quests, then how many
				// unaccepted quests can be cleared, then the total count.
				if(page_==0) {
					//日数
					int ssize = 0;
					for(int i=0; i<aryList.Size(); i++) {
						game.Quest doneitem = (game.Quest)aryList.ElementAt(i);
						if(doneitem.state_==0) {
							if(doneitem.CheckClear()) ssize++;
						}
					}
					if(aryList.Size()==0) {
						g.DrawString("受注した依頼はありません", 120, py, Graphics.HCENTER);
					}
					else if(ssize>0) {
						g.DrawString(ssize+"件の依頼が解決可能です", 120, py, Graphics.HCENTER);
					}
					else {
						g.DrawString(aryList.Size()+"件の依頼を受注しています", 120, py, Graphics.HCENTER);
					}
				}
				else if(page_==1) {
					g.DrawString("引き受ける依頼を選びましょう", 120, py, Graphics.HCENTER);
				}
				else if(page_==2) {
					// Page 2 shows the completion date of the selected quest, or a fixed line when
					// select_ is past the list end.
					if(select_<aryList.Size()) {
					data.QuestData doneitem = (data.QuestData)aryList.ElementAt(select_);
					g.SetColor(TYPE_NEW_FIELD, 100, 200);
					g.DrawString("達成日", r[9], py);
					if(doneitem!=null) {
						g.SetColor(30, 30, 30);
						int[] c = apdat_.GetCalendar(doneitem.completeDate_, false);
						// Calendar fields 0 to 2 form the date and fields 4 to 6 the time, each
						// padded to two digits; field 3 is not shown.
						g.DrawString(c[0]+"/"+Format(c[1], 2)+"/"+Format(c[2], 2)+" "+Format(c[4], 2)+":"+Format(c[5], 2, '0')+":"+Format(c[6], 2, '0'), r[7], py, Graphics.RIGHT);
					}
					}
					else {
					g.DrawString("達成済みの依頼です", 120, py, Graphics.HCENTER);
					}
				}
			}
			else if(type_==31) {
				//依頼詳細
				string title = string.Empty;
				// arg1_ names the list the quest came from; any other value leaves the title
				// empty.
				if(arg1_==0) {
					title = "受注した依頼";
				}
				else if(arg1_==1) {
					title = "未解決の依頼";
				}
				else if(arg1_==2) {
					title = "クリア済み依頼";
				}
				int[] r = DrawWindow(g, 218, TYPE_BUILD_FINISH, title, 24/3, 72/3, 63/3, 4, page_, ary1_.Size());
				int px = r[9]+10;
				int py = GetBoxHeaderY(r[6]);
				game.Quest item = (game.Quest)ary1_.ElementAt(page_);
				item.read_ = true;
				apdat_.resCom_.DrawSeb(g, r[9], py-1, 9, item.GetIcon());
				g.SetColor(TYPE_NEW_FIELD, 100, 0);
				g.DrawString(data.QuestData.QUESTTYPENAMES[item.questType_], r[9]+18, py);
				// The title is centred on TYPE_ESTIMATE_BONUS; the mini flag adds 10 px to the
				// measured width and shifts the text right past its icon.
				int w5 = font.StringWidth(item.GetName());
				if(item.data_.Check(data.QuestData.FLAG_MINI)) {
					w5 += 10;
				}
				int fx = TYPE_ESTIMATE_BONUS-w5/2;
				if(item.data_.Check(data.QuestData.FLAG_MINI)) {
					apdat_.resCom_.DrawSeb(g, fx+3, py+12, TYPE_LOGIN_BONUS);
					fx += 10;
				}
				g.SetColor(TYPE_NEW_FIELD, 100, 200);
				g.DrawString(item.GetName(), fx, py);

				py = r[6]+6;
				int rows = 4;
				int max = 4;
				int space = 6;
				int x = r[9]+space;
				int y = py;
				int ww = r[10]-space*2;
				// The description box height is (4+12)*3+12+12 = 72 px, leaving room for three
				// text lines plus the client name row.
				int hh = (rows+12)*(max-1)+12+space*2;
				g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
				g.FillRect(x, y, ww, hh);
				g.SetColor(30, 30, 30);
				g.FillRect(x+1, y+1, ww-1, hh-1);
				g.SetColor(250, 245, 240);
				g.FillRect(x+1, y+1, ww-2, hh-2);
				TextLayout.Draw(g, item.GetExplain(), x+space, y-1, ww-space*2+1, hh-space*2, Graphics.GetColorOfRGB(30, 30, 30), rows, 32);

				g.SetColor(30, 30, 30);
				// The detail client falls back to the quest data's client when the instance's
				// client_ is -1.
				int client = item.client_!=-1?item.client_:item.data_.client_;
				g.DrawString(apdat_.characters_[client].name_, x+ww-space-22, y+space+(rows+12)*(max-1)+2, Graphics.RIGHT);
				apdat_.DrawResident(g, x+ww-space-8, y+space+(rows+12)*(max-1)+12+1+2, 1, 2, apdat_.characters_[client]);//角のY
				if(item.state_==0) {
					long remain = item.GetPostedRemainingTime();
					if(remain!=-1) {
						int by = y+space+(rows+12)*(max-1)+2;
						g.SetColor(TYPE_LOGIN_NEWS, TYPE_LOGIN_NEWS, TYPE_DECORATION_INFO);
						g.DrawString("あと", x+space, by);
						g.DrawString(AppData.GetTimeTextUnit(remain), x+space+TYPE_LOTTERY_SELECT, by, Graphics.RIGHT);
					}
				}

				int ix = px+36;
				int mx = r[7]-10;
				py = y+hh+6;
				g.SetColor(AppData.COLOR_LINE);
				g.DrawLine(r[9]+9, py+14, r[7]-9, py+14, 1);
				int ix2 = px+TYPE_EQUIP_SKILL;
				// Escape quests pull the value column 12 px left to leave room for the level badge
				// at mx.
				if(item.questType_==data.QuestData.TYPE_ESCAPE || item.questType_==data.QuestData.TYPE_ESCAPE2) {
					ix2 -= 12;
				}
				g.SetColor(TYPE_NEW_FIELD, 100, 200);
				if(item.questType_==data.QuestData.TYPE_ITEM) {
					//アイテム
					g.DrawString("依頼品", px, py);
					data.ItemData itemData = apdat_.itemData_[item.questData_[data.QuestData.ARRAY_TARGET_NUM]];
					string itemstr = itemData.name_;
					if(item.questData_[data.QuestData.ARRAY_COUNT]>1) {
						itemstr += " x "+itemData.GetNumText(item.questData_[data.QuestData.ARRAY_COUNT]);
					}
					apdat_.resCom_.DrawSeb(g, ix2, py-1, 9, itemData.icon_);//画像
					g.SetColor(30, 30, 30);
					// The requested item is blue when it can be handed over, red when accepted but
					// not yet clearable, otherwise dark.
					if(item.state_==1) {
						if(!item.CheckClear()) {
							g.SetColor(255, 0, 0);
						}
					}
					if(item.CheckClear()) {
						g.SetColor(0, 0, 255);
					}
					g.DrawString(itemstr, ix2+20, py);
				}
				else if(item.questType_==data.QuestData.TYPE_MONEY) {
					g.DrawString("費用", px, py);
					string itemstr = YEN(item.questData_[0]);
					apdat_.resCom_.DrawSeb(g, ix2, py-1, 100, 0);//画像
					g.SetColor(30, 30, 30);
					if(!item.CheckClear()) {
						g.SetColor(255, 0, 0);
					}
					g.DrawString(itemstr, ix2+20, py);
				}
				else if(item.questType_==data.QuestData.TYPE_ESCAPE || item.questType_==data.QuestData.TYPE_ESCAPE2) {
					//エリア
					g.DrawString("行先", px, py);
					data.AreaData field = item.GetField();
					DrawFieldIcon(g, ix2, py-3, field);
					g.SetColor(30, 30, 30);
					if(field.state_==0) {
						g.SetColor(255, 0, 0);
					}
					g.DrawString(field.name_, ix2+20, py);
				}
				else if(item.questType_==data.QuestData.TYPE_ESCAPE3) {
					//救出
					g.DrawString("遭難先", px, py);
					data.AreaData field = item.GetField();
					DrawFieldIcon(g, ix2, py-3, field);
					g.SetColor(30, 30, 30);
					g.DrawString(field.name_, ix2+20, py);
				}

				if(item.questType_==data.QuestData.TYPE_ESCAPE || item.questType_==data.QuestData.TYPE_ESCAPE2) {
					if(item.level_>0) {
						apdat_.resCom_.DrawSeb(g, mx-24-13, py+4, 10);
						apdat_.DrawNumImage(g, TYPE_CONTRACT_CONTINUE, item.level_, mx, py, 0, Graphics.RIGHT);
					}
				}

				py += 20;
				g.SetColor(AppData.COLOR_LINE);
				g.DrawLine(r[9]+9, py+14, r[7]-9, py+14, 1);
				g.SetColor(TYPE_NEW_FIELD, 100, 200);
				g.DrawString("報酬", px, py);
				DrawQuestPrize(g, ix2, py, item);

				int staminacost = item.GetStaminaCost();
				if(staminacost>0) {
					apdat_.resCom_.DrawSeb(g, mx-24-13, py+4, TYPE_DYMMY);
					apdat_.DrawNumImage(g, staminacost<=(int)apdat_.save_.ints[(int)SAVE.STAMINA_NUM]?TYPE_COMPOSE_EXECUTE:TYPE_CHALLENGE_AREA, staminacost, mx, py+1, 0, Graphics.RIGHT);
				}

				px = r[9]+5;
				py = GetBoxFooterY(r[8]);
				// The command depends on state: 0 offers start, fund or accept, 1 offers hand over
				// or cancel, 2 shows invest time left, 3 says the quest is done.
				if(item.state_==0) {
					//受注前
					if(item.questType_==data.QuestData.TYPE_ESCAPE || item.questType_==data.QuestData.TYPE_ESCAPE2) {
						g.SetColor(0, 0, 0);
						int[] bounds = DrawCommand(g, "開始する", TYPE_CARD_SELECT, py, 2, true, 10, true);
						GameView.AddTouch(g, 2, bounds[0], bounds[1], bounds[2], bounds[3]);
					}
					else if(item.questType_==data.QuestData.TYPE_MONEY) {
						//費用
						if(item.CheckClear()) {
							apdat_.resGame_.DrawSeb(g, r[9]+20, py-1, 37);
						}
						g.SetColor(0, 0, 0);
						if(!item.CheckClear()) {
							g.SetColor(255, 0, 0);
						}
						// When funding is possible a clear mark is drawn and the command moves to
						// TYPE_LOGIN_BONUS, otherwise it stays at TYPE_CARD_SELECT in red.
						int[] bounds = DrawCommand(g, "資金提供する", item.CheckClear()?TYPE_LOGIN_BONUS:TYPE_CARD_SELECT, py, 2, true, 10, true);
						GameView.AddTouch(g, 2, bounds[0], bounds[1], bounds[2], bounds[3]);
					}
					else {
						g.SetColor(0, 0, 0);
						if(item.CheckClear()) {
							apdat_.resGame_.DrawSeb(g, r[9]+20, py-1, 37);
							int[] bounds = DrawCommand(g, "依頼品を渡す", TYPE_LOGIN_BONUS, py, 2, true, 10, true);
							GameView.AddTouch(g, 2, bounds[0], bounds[1], bounds[2], bounds[3]);
						}
						else {
							// At the accepted-quest limit the accept command is greyed, but its
							// touch region is still added.
							if(apdat_.GetAcceptQuestMax()<=apdat_.GetAcceptQuestNum()) {
								g.SetColor(TYPE_DECORATION_INFO, TYPE_DECORATION_INFO, TYPE_DECORATION_INFO);
							}
							int[] bounds = DrawCommand(g, "引き受ける", TYPE_CARD_SELECT, py, 2, true, 10, true);
							GameView.AddTouch(g, 2, bounds[0], bounds[1], bounds[2], bounds[3]);
						}
					}
				}
				else if(item.state_==1) {//受注中
					if(item.CheckClear()) {
						apdat_.resGame_.DrawSeb(g, r[9]+20, py-1, 37);
						g.SetColor(0, 0, 0);
						int[] bounds = DrawCommand(g, "依頼品を渡す", TYPE_LOGIN_BONUS, py, 2, true, 10, true);
						GameView.AddTouch(g, 2, bounds[0], bounds[1], bounds[2], bounds[3]);
					}
					else {
						int[] bounds = DrawCommand(g, "キャンセルする", TYPE_CARD_SELECT, py, 2, true, 10, true, Graphics.GetColorOfRGB(255, 0, 0));
						GameView.AddTouch(g, 2, bounds[0], bounds[1], bounds[2], bounds[3]);
					}
				}
				else if(item.state_==2) {
					g.SetColor(30, 30, 30);
					long remain = AppData.ClampMin(item.GetInvestTimeLength()-(AppData.GetTimeMillis()-item.investStartTime_), 0L);
					g.DrawString2("完了まで <co=60,100,200>"+AppData.GetTimeText(remain)+"</co> 必要です", 120, py, Graphics.HCENTER);
				}
				else if(item.state_==3) {
					g.SetColor(30, 30, 30);
					g.DrawString("この依頼は達成済みです", 120, py, Graphics.HCENTER);
				}
			}
			else if(type_==32) {
				//救出(空)
				apdat_.resField_.DrawSeb(g, 120, 0, 16, arg1_);
				int cx = TYPE_CARD_SELECT;
				int cy = -7;
				// The text is drawn three times in black, offset right, down and diagonally, then
				// once in white, giving a dark outline.
				g.SetColor(0, 0, 0);
				g.DrawString(text_, cx+1, cy, Graphics.HCENTER);
				g.DrawString(text_, cx+1, cy+1, Graphics.HCENTER);
				g.DrawString(text_, cx, cy+1, Graphics.HCENTER);
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawString(text_, cx, cy, Graphics.HCENTER);
				apdat_.resCom_.seb[TYPE_IMPROVE_FINISH].Frame();
				apdat_.resCom_.DrawSeb(g, 210, 6, TYPE_IMPROVE_FINISH);
				GameView.AddTouch(2);
			}
			else {
				// Types not handled here are drawn by _draw3.
				_draw3(g);
			}
		}
	}
}
