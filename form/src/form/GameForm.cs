using bririlin.unity.graphics;
using bririlin.unity.input.constant;
using bririlin.unity.surface;
using bririlin.unity.ui;
using data;
using game.room;
using main;
using surface;

namespace form
{
	/// <summary>The base screen that the other screens open over.</summary>
	public class GameForm : MyFormBase
	{
		/// <summary>The top of the view under the title bar.</summary>
		public const int VIEW_Y = 17;

		// The touch on the base: it acts as FIRE, which opens the main menu.
		private const int TOUCH_BASE = 1;

		/// <summary>Asks for an automatic save.</summary>
		public bool ReserveAutoSave;

		public GameForm()
			: base(2)
		{
		}

		public override bool Init()
		{
			base.Init();
			// The base offers no soft key: FIRE or a touch opens the main menu.
			SetSoftLabel("", "");
			apdat_.PlaceRoomObjects();
			ResetOffscreen();
			// The base's music, which the jingles over it go back to.
			apdat_.PlayBgm(EnumBgm.LOBBY);
			return true;
		}

		/// <summary>A reserved auto save is made once the base is on top again (its dialog shows ゲームセーブ中); FIRE opens the main menu, the debug key the debug menu.</summary>
		public override bool Update()
		{
			base.Update();
			// Back on top, the base's music again (a form over it may have played its own).
			apdat_.PlayBgm(EnumBgm.LOBBY);
			if (ReserveAutoSave)
			{
				ReserveAutoSave = false;
				return Push(new SubForm(SubForm.TYPE_AUTO_SAVE));
			}
			// A new day's news and login bonus.
			SubForm news = apdat_.GetLoginForm();
			if (news != null)
			{
				return Push(news);
			}
			apdat_.UpdateStamina();
			if (apdat_.AwardDecoration() != null)
			{
				return true;
			}
			// The pupils' earnings that the start read from the server show as 活動報告 (their counts as they rise), once the read is done.
			int[] login = apdat_.pupilLoginInfo_;
			if (apdat_.GetPupil() != null && !apdat_.pupilLoginReading_ && (login[2] > 0 || login[3] > 0 || login[4] > 0
				|| login[0] > (int)apdat_.save_.ints[SubForm.TYPE_ARMS_SELECT] || login[1] > (int)apdat_.save_.ints[SubForm.TYPE_TARGET_SELECT]))
			{
				return Push(new SubForm(SubForm.TYPE_LOGIN));
			}
			// A mercenary whose sorties have run out asks for its contract's renewal.
			foreach (Character merc in apdat_.GetMercenaries())
			{
				if (merc.GetSortieRemain() <= 0)
				{
					SubForm expired = new SubForm(SubForm.TYPE_MERCENARY_EXPIRED);
					expired.chara_ = merc;
					return Push(expired);
				}
			}
			// A lab's work whose time has passed shows its finish.
			SubForm labo = apdat_.GetLaboFinishForm();
			if (labo != null)
			{
				return Push(labo);
			}
			if (canvas_.CheckKeyPulse(KEY.A))
			{
				return Push(new SubForm(2));
			}
			// The debug build's debug button on the pad opens the debug menu.
			if (bririlin.common.cfg.Config.DEBUG && canvas_.CheckKeyPulse(GamePad.KEY_DEBUG))
			{
				return Push(new DebugForm());
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			int w = view_.GetGameWidth();
			int h = view_.GetGameHeight() - VIEW_Y;
			if (apdat_.imgOffScreen_ == null)
			{
				apdat_.imgOffScreen_ = Image.CreateImage(w, h, Image.Format.Default, Image.Filter.Default);
				Offscreen.Render(apdat_.imgOffScreen_, DrawRooms);
			}
			g.DrawImage(apdat_.imgOffScreen_, 0, VIEW_Y);
			// Like the medal's touch, the base takes taps only while no form lies over it.
			if (apdat_.IsTopForm(this))
				GameView.AddTouch(g, TOUCH_BASE, 0, VIEW_Y, w, h, 0, TouchOption.Create().Keys(new int[] { KEY.A }));

			// The title bar: the money on the left, the medals and points on the right.
			g.SetColor(0, 0, 0);
			g.FillRect(0, 0, w, VIEW_Y);
			int x = apdat_.DrawMoney(g, 12, 1, (long)apdat_.save_.lngs[1], Graphics.LEFT);
			apdat_.resCom_.DrawSeb(g, x - 8, 0, 24, 0);
			DrawMedalPoint(g);
			Character leader = apdat_.GetLeader();
			// A new game has its leader only once the leader's creation above this screen is done.
			if (leader != null)
			{
				g.SetColor(AppData.COLOR_FONT_BLACK);
				g.DrawString(leader.name_, 4, VIEW_Y + 2);
			}
		}

		/// <summary>The base is drawn under the dialogs opened over it.</summary>
		public override bool CheckMainWindow()
		{
			return true;
		}

		public void DrawMedalPoint(Graphics g)
		{
			apdat_.DrawMedalPoint(g, 1);
		}

		/// <summary>The objects in the index-th room of model kind; the game keeps the rooms' objects in pubObjects_.</summary>
		public RoomObject[] GetRoomObjects(int kind, int index)
		{
			System.Collections.Generic.List<RoomObject> objects = new System.Collections.Generic.List<RoomObject>();
			for (int i = 0; i < apdat_.pubObjects_.Size(); i++)
			{
				RoomObject o = (RoomObject)apdat_.pubObjects_.ElementAt(i);
				if (o.kind_ == kind && o.index_ == index)
				{
					objects.Add(o);
				}
			}
			return objects.ToArray();
		}

		/// <summary>The picture kept off screen is drawn anew.</summary>
		public void ResetOffscreen()
		{
			if (apdat_.imgOffScreen_ != null)
			{
				apdat_.imgOffScreen_.Dispose();
			}
			apdat_.imgOffScreen_ = null;
		}

		// The hangar's rooms, row 0 at the bottom, each as the build confirmation shows one: the
		// room frame (sheet 37) and the floor's model standing on its bottom centre, and its people
		// standing beside it, a resident as the rooms' views draw one, a member as a figure.
		private bool DrawRooms(Graphics g, Offscreen offscreen)
		{
			HangarFloor[][] floors = apdat_.hangar_.floors_;
			int[] counts = new int[apdat_.floorData_.Length];
			for (int row = 0; row < floors.Length; row++)
			{
				for (int col = 0; col < floors[row].Length; col++)
				{
					HangarFloor floor = floors[row][col];
					if (floor == null)
					{
						continue;
					}
					int w = view_.GetGameWidth() / floors[row].Length;
					int x = col * w + w / 2;
					int y = (floors.Length - row) * (view_.GetGameHeight() - VIEW_Y) / floors.Length;
					apdat_.resHangar_.DrawSeb(g, x, y, 37, floor.xi_);
					if (floor.GetData() != null)
					{
						apdat_.resHangar_.DrawSeb(g, x, y, floor.GetData().seb_, 0);
						RoomObject[] people = GetRoomObjects(floor.modelId_, counts[floor.modelId_]++);
						for (int i = 0; i < people.Length; i++)
						{
							Character chara = people[i].GetChara();
							if (chara.talk_ != -1)
							{
								apdat_.DrawResident(g, x + 16 + i * 16, y, ResidentConst.POSTURE.STAND, 0, chara);
							}
							else
							{
								apdat_.DrawHuman(g, x + 16 + i * 16, y, 2, 0, chara);
							}
						}
					}
				}
			}
			return true;
		}
	}
}
