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
			ResetOffscreen();
			// The base's music, which the jingles over it go back to.
			apdat_.PlayBgm(EnumBgm.LOBBY);
			return true;
		}

		/// <summary>A reserved auto save is made once the base is on top again; FIRE opens the main menu, the debug key the debug menu.</summary>
		public override bool Update()
		{
			base.Update();
			if (ReserveAutoSave)
			{
				ReserveAutoSave = false;
				apdat_.AutoSave();
			}
			apdat_.UpdateStamina();
			if (apdat_.AwardDecoration() != null)
			{
				return true;
			}
			// The pupils' earnings that the start read from the server show as 活動報告 (their counts as they rise).
			int[] login = apdat_.pupilLoginInfo_;
			if (apdat_.GetPupil() != null && (login[2] > 0 || login[3] > 0 || login[4] > 0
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
			RoomObject[] objects = new RoomObject[apdat_.pubObjects_.Size()];
			for (int i = 0; i < objects.Length; i++)
			{
				objects[i] = (RoomObject)apdat_.pubObjects_.ElementAt(i);
			}
			return objects;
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
		// room frame (sheet 37) and the floor's model standing on its bottom centre.
		private bool DrawRooms(Graphics g, Offscreen offscreen)
		{
			HangarFloor[][] floors = apdat_.hangar_.floors_;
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
					}
				}
			}
			return true;
		}
	}
}
