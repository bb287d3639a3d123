/*
 * Draws the touch pad around the game view and turns touches on it into key input. Draw runs each
 * frame. It paints the background bands in surface pixels, then switches to the surface scale
 * ratio and calls AddTouch for each button. AddTouch both paints a button and registers its touch
 * rectangle with the base surface. Touches on those rectangles come back through OnTouchEvent,
 * which maps each component id to canvas key presses, mode changes or debug actions and starts a
 * press effect. The static TEXTURES and COMPONENTS tables drive all geometry, and images_ is
 * filled by the static Load and read by every draw call.
 */
namespace surface
{
    using ad=bririlin.unity.ad;
	using cfg=bririlin.common.cfg;
	using native=bririlin.unity.native;

    using Canvas = bririlin.unity.ui.Canvas;
    using Font = bririlin.unity.ui.Font;
    using Graphics = bririlin.unity.ui.Graphics;
    using IApplication = bririlin.unity.ui.IApplication;
    using Image = bririlin.unity.ui.Image;
    using TextLayout = bririlin.unity.ui.TextLayout;
    using TouchOption = bririlin.unity.surface.TouchOption;
	using SurfaceBase = bririlin.unity.surface.SurfaceBase;
	using TouchComponent = bririlin.unity.surface.TouchComponent;
	using TouchEvent = bririlin.unity.surface.TouchEvent;
    using JCalendar = java.util.JCalendar;
    using JDate = java.util.JDate;
	using Language = bririlin.unity.util.Language;
	using JarInflater = bririlin.unity.util.JarInflater;
	using Log = bririlin.unity.util.Log;
	using SecureInt = bririlin.unity.util.SecureInt;

    using Thread = java.lang.JThread;
    using JInteger = java.lang.JInteger;
    using StringEx = java.lang.StringEx;
    using System;
    using System.IO;
    using UnityEngine;

    using JavaSystem = java.lang.JSystem;
    using AppData = main.AppData;
    using FormBase = bririlin.unity.form.FormBase;
    using FormManager = form.FormManager;
    using SubForm = form.SubForm;
    using SpForm = form.SpForm;

	/// <summary>
	/// Only one instance is created, through GetInstance. The mode_, optionPage_, layoutMode_ and
	/// hide_ fields choose which buttons Draw lays out.
	/// </summary>
	public class GamePad : SurfaceBase
	{
		// image type
		internal const int TEX_BG_SHOW = 0;
		/// <summary>
		/// Each TEX_ value is a row index into TEXTURES. The battery levels are consecutive rows,
		/// so DrawBattery adds a level from 0 to 13 to TEX_BATTERY0, and DrawWatch adds a digit to
		/// TEX_0 in the same way.
		/// </summary>
		internal const int TEX_BG_HIDE1 = 1;
		internal const int TEX_BG_HIDE2_TOP = 2;
		internal const int TEX_BG_HIDE2_BOTTOM = 3;
		internal const int TEX_BUTTON = 4;
		internal const int TEX_BUTTON_L = 5;
		internal const int TEX_BUTTON_H = 6;
		internal const int TEX_SBUTTON = 7;
		internal const int TEX_SBUTTON_L = 8;
		internal const int TEX_SBUTTON_H = 9;
		internal const int TEX_UP_L = 10;
		internal const int TEX_DOWN_L = 11;
		internal const int TEX_LEFT_L = 12;
		internal const int TEX_RIGHT_L = 13;
        internal const int TEX_SELECT_L = 14;
		internal const int TEX_BRIRILIN1 = 15;
		internal const int TEX_BRIRILIN2 = 16;
        internal const int TEX_COPYLIGHT = 17;
        internal const int TEX_COPYLIGHT_EN = 18;
        internal const int TEX_PAD_ON = 19;
        internal const int TEX_PAD_OFF = 20;
        internal const int TEX_SOFT1_FRAME = 21;
        internal const int TEX_SOFT2_FRAME = 22;
        internal const int TEX_AM = 23;
        internal const int TEX_PM = 24;
        internal const int TEX_0 = 25;
        internal const int TEX_1 = 26;
        internal const int TEX_2 = 27;
        internal const int TEX_3 = 28;
        internal const int TEX_4 = 29;
        internal const int TEX_5 = 30;
        internal const int TEX_6 = 31;
        internal const int TEX_7 = 32;
        internal const int TEX_8 = 33;
        internal const int TEX_9 = 34;
        internal const int TEX_COLON = 35;
        internal const int TEX_BATTERY0 = 36;
        internal const int TEX_BATTERY1 = 37;
        internal const int TEX_BATTERY2 = 38;
        internal const int TEX_BATTERY3 = 39;
        internal const int TEX_BATTERY4 = 40;
        internal const int TEX_BATTERY5 = 41;
        internal const int TEX_BATTERY6 = 42;
        internal const int TEX_BATTERY7 = 43;
        internal const int TEX_BATTERY8 = 44;
        internal const int TEX_BATTERY9 = 45;
        internal const int TEX_BATTERY10 = 46;
        internal const int TEX_BATTERY11 = 47;
        internal const int TEX_BATTERY12 = 48;
        internal const int TEX_BATTERY13 = 49;
        internal const int TEX_BATTERY_CHARGE = 50;

		// texture info
		internal const int T_IMG = 0;
		/// <summary>
		/// Columns of a TEXTURES row. T_IMG picks the sheet in images_ and IMAGE_WIDTH. T_X and T_Y
		/// are added to the drawing position. T_U, T_V, T_W and T_H are the source rectangle in
		/// reference units, and T_W and T_H are also the default drawn size.
		/// </summary>
		internal const int T_X = 1;
		internal const int T_Y = 2;
		internal const int T_U = 3;
		internal const int T_V = 4;
		internal const int T_W = 5;
		internal const int T_H = 6;

		// component id;
		internal const int ID_SOFT1 = 0;
		/// <summary>
		/// Each ID_ value is both a row index into COMPONENTS and the component id given to
		/// AddTouchComponent, which OnTouchEvent switches on.
		/// </summary>
		internal const int ID_SOFT2 = 1;
        internal const int ID_SOFT3 = 2;
        internal const int ID_SOFT4 = 3;
        internal const int ID_SOFTM = 4;
		internal const int ID_WEB = 5;
		internal const int ID_UP = 6;
		internal const int ID_DOWN = 7;
		internal const int ID_LEFT = 8;
		internal const int ID_RIGHT = 9;
		internal const int ID_SELECT = 10;
		internal const int ID_DEBUG = 11;
        internal const int ID_SKIP = 12;
        internal const int ID_DIALOG = 13;
        internal const int ID_HITTEST = 14;
        internal const int ID_SLOW = 15;
        internal const int ID_OPTION = 16;
        internal const int ID_LAYOUT = 17;
        internal const int ID_PAUSE = 18;
        internal const int ID_CAPTCHA = 19;
        internal const int ID_HIDE = 20;
        internal const int ID_TEXTRECT = 21;
        internal const int ID_PAD_ON = 22;
        internal const int ID_PAD_OFF = 23;

		// component info
		internal const int C_L = 0;
		/// <summary>
		/// Columns of a COMPONENTS row. C_L, C_R, C_T and C_B widen the touch rectangle on each
		/// side; negative values shrink it. C_TEX is the normal texture, C_TEX_ON the pressed
		/// texture, which also sizes the hit area, and C_TEX_HIDE the texture for a disabled
		/// button. A value of -1 means none.
		/// </summary>
		internal const int C_R = 1;
		internal const int C_T = 2;
		internal const int C_B = 3;
		internal const int C_TEX = 4;
		internal const int C_TEX_ON = 5;
		internal const int C_TEX_HIDE = 6;

        // mode
        public const int MODE_FULL = 0;
        /// <summary>
        /// Selects the layout in Draw. FULL paints the full pad with direction keys, PLAIN paints
        /// only soft keys in the bottom band, and OVERLAP paints framed soft keys over the bottom
        /// corners with no background.
        /// </summary>
        public const int MODE_PLAIN = 1;
        public const int MODE_OVERLAP = 2;

        // touch event type
        internal const int EVT_PRESS = 0;
        /// <summary>
        /// Values compared with TouchEvent.type in OnTouchEvent.
        /// </summary>
        internal const int EVT_CLICK = 5;
        internal const int EVT_RELEASE = 6;
        internal const int EVT_CANCEL = 10;
        internal const int EVT_DRAG = 13;

        // key value
        internal const int KEY_DEBUG = 1;
        /// <summary>
        /// Single-bit key values, such as 65536 = 2^16. They travel as the touch component's value
        /// and are handed to the canvas KeyDown, KeyUp and KeyClick calls.
        /// </summary>
        internal const int KEY_SKIP = 16;
        internal const int KEY_DIALOG = 64;
        internal const int KEY_SLOW = 1024;
        internal const int KEY_LEFT = 65536;
        internal const int KEY_UP = 131072;
        internal const int KEY_RIGHT = 262144;
        internal const int KEY_DOWN = 524288;
        internal const int KEY_SELECT = 1048576;
        internal const int KEY_SOFT1 = 2097152;
        internal const int KEY_SOFT2 = 4194304;
        internal const int KEY_SOFT3 = 8388608;
        internal const int KEY_SOFT4 = 16777216;

		/// <summary>
		/// Sheet files read from the jar by Load. A sheet's position here is the T_IMG value used
		/// by TEXTURES.
		/// </summary>
		internal static readonly string[] FILENAMES = new string[] {
			"keypad01.png",
			"keypad02.png",
			"battery.png",
		};
		/// <summary>
		/// Reference width of each sheet for which the TEXTURES coordinates are written. The real
		/// loaded width divided by this gives the scale applied to source rectangles, so a
		/// 768-pixel keypad01 gives 768 / 512 = 1.5.
		/// </summary>
		internal static readonly int[] IMAGE_WIDTH = new int[] {
			512, 512, 128
		};

		/// <summary>
		/// Rows follow the T_ column order and are indexed by the TEX_ constants, so the order of
		/// rows must stay in step with those constants.
		/// </summary>
		internal static readonly int[][] TEXTURES = new int[][] {
			new int[] { 0, 0, 0, 0, 0, 320, 160 },
			new int[] { 1, 0, 0, 0, 0, 320, 65 },
			new int[] { 1, 0, 0, 0, 67, 320, 50 },
			new int[] { 1, 0, 0, 0, 118, 320, 90 },
			new int[] { 0, 0, 0, 1, 161, 73, 37 },
			new int[] { 0, -5, -7, 75, 161, 81, 47 },
			new int[] { 0, -1, 1, 237, 161, 73, 34 },
			new int[] { 0, 0, 0, 0, 198, 38, 20 },
			new int[] { 0, -5, -2, 320, 230, 41, 22 },
			new int[] { 0, -1, 0, 237, 196, 37, 17 },
			new int[] { 0, 0, 0, 322, 1, 109, 57 },
			new int[] { 0, 0, 0, 322, 59, 109, 57 },
			new int[] { 0, 0, 0, 322, 117, 56, 109 },
			new int[] { 0, 0, 0, 379, 117, 56, 109 },
			new int[] { 0, 0, 0, 157, 161, 78, 78 },
            new int[] { 0, 0, 0, 432, 13, 21, 19 },
            new int[] { 0, 0, 0, 454, 13, 20, 19 },
            new int[] { 0, 0, 0, 432, 0, 52, 12 },
            new int[] { 0, 0, 0, 432, 53, 52, 12 },
            new int[] { 0, 0, 0, 432, 65, 22, 12 },
            new int[] { 0, 0, 0, 453, 65, 22, 12 },
            new int[] { 1, -1, 0, 320, 0, 85, 46 },
            new int[] { 1, 1, 0, 320, 46, 85, 46 },
            new int[] { 2, 0, 0, 106, 1, 10, 5 },
            new int[] { 2, 0, 0, 106, 7, 10, 5 },
            new int[] { 2, 0, 0, 2, 1, 8, 10 },
            new int[] { 2, 0, 0, 12, 1, 8, 10 },
            new int[] { 2, 0, 0, 22, 1, 8, 10 },
            new int[] { 2, 0, 0, 32, 1, 8, 10 },
            new int[] { 2, 0, 0, 42, 1, 8, 10 },
            new int[] { 2, 0, 0, 52, 1, 8, 10 },
            new int[] { 2, 0, 0, 62, 1, 8, 10 },
            new int[] { 2, 0, 0, 72, 1, 8, 10 },
            new int[] { 2, 0, 0, 82, 1, 8, 10 },
            new int[] { 2, 0, 0, 92, 1, 8, 10 },
            new int[] { 2, 0, 0, 102, 1, 3, 10 },
            new int[] { 2, 0, 0, 0, 15, 21, 11 },
            new int[] { 2, 0, 0, 21, 15, 21, 11 },
            new int[] { 2, 0, 0, 42, 15, 21, 11 },
            new int[] { 2, 0, 0, 63, 15, 21, 11 },
            new int[] { 2, 0, 0, 84, 15, 21, 11 },
            new int[] { 2, 0, 0, 0, 27, 21, 11 },
            new int[] { 2, 0, 0, 21, 27, 21, 11 },
            new int[] { 2, 0, 0, 42, 27, 21, 11 },
            new int[] { 2, 0, 0, 63, 27, 21, 11 },
            new int[] { 2, 0, 0, 84, 27, 21, 11 },
            new int[] { 2, 0, 0, 0, 39, 21, 11 },
            new int[] { 2, 0, 0, 21, 39, 21, 11 },
            new int[] { 2, 0, 0, 42, 39, 21, 11 },
            new int[] { 2, 0, 0, 63, 39, 21, 11 },
            new int[] { 2, 0, 0, 84, 39, 21, 11 }
		};

		/// <summary>
		/// Rows follow the C_ column order and are indexed by the ID_ constants. The constructor
		/// can overwrite two entries at run time.
		/// </summary>
		internal static readonly int[][] COMPONENTS = new int[][] {
			new int[] { 10, -7, 10, 10, TEX_BUTTON, TEX_BUTTON_L, TEX_BUTTON_H },
			new int[] { -6, 10, 10, 10, TEX_BUTTON, TEX_BUTTON_L, TEX_BUTTON_H },
			new int[] { 10, -7, 10, 10, TEX_BUTTON, TEX_BUTTON_L, TEX_BUTTON_H },
			new int[] { -6, 10, 10, 10, TEX_BUTTON, TEX_BUTTON_L, TEX_BUTTON_H },
			new int[] { 10, 10, 10, 10, TEX_BUTTON, TEX_BUTTON_L, TEX_BUTTON_H },
			new int[] { 10, -7, 10, 10, TEX_BUTTON, TEX_BUTTON_L, TEX_BUTTON_H },
			new int[] { 25, 29, 0, -9, TEX_UP_L, 10, -1 },
			new int[] { 27, 27, -5, 20, TEX_DOWN_L, 11, -1 },
			new int[] { 30, -8, 27, 27, TEX_LEFT_L, 12, -1 },
			new int[] { -7, 30, 25, 26, TEX_RIGHT_L, 13, -1 },
            new int[] { -16, -15, -16, -15, TEX_SELECT_L, 14, -1 },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
            new int[] { 1, 1, 0, 0, TEX_SBUTTON, TEX_SBUTTON_L, TEX_SBUTTON_H },
		};
		
		/// <summary>
		/// Read only by the constructor, where it helps pick SIZE_PLAIN.
		/// </summary>
		public static bool FULLMODE_ENABLE = false;
		
		/// <summary>
		/// Bottom-band height in design units that Draw requires below the canvas when ads are
		/// enabled before it counts the space as within the safety range.
		/// </summary>
		public static int SIZE_FULL = 160;

        /// <summary>
        /// Overwritten by the constructor with 65 or 90.
        /// </summary>
        public static int SIZE_PLAIN = 90;

        public static int SIZE_PLAIN_MIN = 40;

        /// <summary>
        /// If the left soft label matches any of these, ignoring case, Draw shows the animated
        /// ID_WEB button in place of the plain left soft key.
        /// </summary>
        internal static readonly string[] WEB_NAMES = new string[] {
			"ｻｲﾄ",
			"site",
			"web",
		};

		/// <summary>
		/// Created lazily by GetInstance and never reset in this class.
		/// </summary>
		internal static GamePad instance_;

		internal IApplication app_;

		internal Canvas canvas_;

		internal TouchEffectManager effMan_;

        /// <summary>
        /// Static and shared by every draw call. It stays null until Load runs, and an entry stays
        /// null when its file is absent from the jar.
        /// </summary>
        internal static Image[] images_;

        internal Font font_;
		
		/// <summary>
		/// Number of debug button pages that ID_OPTION cycles through.
		/// </summary>
		internal int optionPageMax_ = 2;
		
		/// <summary>
		/// Flipped by the ID_HITTEST button. This class only toggles it and never reads it.
		/// </summary>
		internal bool visibleTouchRange_;

        /// <summary>
        /// Time at which the ID_WEB button was pressed. Zero means there is no press in progress,
        /// or the long press has already fired.
        /// </summary>
        internal long webTouchBegin_;

		/// <summary>
		/// Toggled by holding a pad on/off button for over a second in debug builds. When set, Draw
		/// omits the debug buttons.
		/// </summary>
		internal bool hideDebugButton_;
		
		/// <summary>
		/// Press time for the pad on/off long press, with zero meaning none, in the same way as
		/// webTouchBegin_.
		/// </summary>
		internal long padTouchBegin_;

		/// <summary>
		/// Current debug button page, kept between 0 and optionPageMax_ - 1 by the modulo in
		/// OnTouchEvent.
		/// </summary>
		internal int optionPage_;

		/// <summary>
		/// Either 0 or 1, toggled by ID_LAYOUT and passed to SetLayoutMode.
		/// </summary>
		internal int layoutMode_;

        /// <summary>
        /// When true, PLAIN mode replaces the debug buttons with an invisible strip whose tap
        /// clears this flag again.
        /// </summary>
        internal bool hide_;

        /// <summary>
        /// Starts as MODE_PLAIN. It is changed through SetMode, including by the pad on/off
        /// buttons, which also persist the choice.
        /// </summary>
        internal int mode_;

		/// <summary>
		/// Runs once through GetInstance. It caches the application, canvas and effect manager,
		/// derives the surface scale ratio and may patch the shared COMPONENTS table.
		/// </summary>
		private GamePad() : base()
		{
			app_ = IApplication.GetCurrentApp();
			canvas_ = Canvas.GetInstance();
            effMan_ = TouchEffectManager.GetInstance();
            // The ratio is the canvas height for 240 units expressed against 320 units. With an
            // app scale of 200 the canvas height is 480, so SetScaleRatio gets 480 * 100 / 320 =
            // 150.
            float scale = app_.GetScaleRatio(true);
            float canvasHeight = (240F * scale) / 100F;
            float height = 320F;
            SetScaleRatio((canvasHeight * 100) / height);
            // 90 is chosen only when full mode is allowed and ads are off; otherwise the value is
            // 65.
            SIZE_PLAIN = (!FULLMODE_ENABLE || bririlin.common.cfg.Config.ADMOB_ENABLE) ? 65 : 90;

            font_ = new Font();
            font_.SetSize(14);
            
            mode_ = MODE_PLAIN;

            // Only the first character of the release string is parsed as an integer. A
            // non-numeric first character would make ParseInt fail here, inside the constructor.
            int release = JInteger.ParseInt(StringEx.SubstringJ(native.BririlinPlugin.GetRelease(), 0, 1));
            if (release == 3)
            {
                // This removes the outer padding of the left and right direction keys. It writes
                // into the static table, so the change affects every later layout.
                COMPONENTS[8][C_L] = 0;
                COMPONENTS[9][C_R] = 0;
            }
		}

		/// <summary>
		/// Must run before drawing, because every image lookup goes through images_. Any exception,
		/// including a missing first sheet, is swallowed, leaving the remaining entries null and
		/// the widths unchanged.
		/// </summary>
		public static void Load(JarInflater jar)
		{
			try
			{
				images_ = new Image[FILENAMES.Length];
				for (int i = 0; i < images_.Length; i++)
				{
					// A size of -1 marks an entry missing from the jar; its slot stays null.
					if (jar.GetSize(FILENAMES[i]) != -1)
					{
						images_[i] = Image.Load(jar.GetData(FILENAMES[i]));
					}
				}

                // If the first sheet is not one of the four listed widths, the reference widths of
                // sheets 0 and 1 are replaced. The scale computed in DrawScaledImage then uses
                // those values instead of 512.
                int width = images_[0].GetWidth();
                if (width != 384 && width != 512 && width != 576 && width != 768)
                {
                    IMAGE_WIDTH[TEX_BG_SHOW] = 484;
                    IMAGE_WIDTH[TEX_BG_HIDE1] = 405;
                }
			}
			catch (Exception) 
			{
			}
		}

		/// <summary>
		/// Lazily creates the instance. It has no locking, so the first call is expected from a
		/// single thread.
		/// </summary>
		public static GamePad GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new GamePad();
			}
			return instance_;
		}

        public int GetMode()
        {
            return mode_;
        }

        public void SetMode(int mode)
        {
            mode_ = mode;
        }

		public override bool IsGameSurface()
		{
			return false;
		}

		/// <summary>
		/// Shorthand for an enabled button whose touch value is 0.
		/// </summary>
		private void AddTouch(Graphics g, float x, float y, int id)
		{
            AddTouch(g, x, y, id, 0, true);
		}

        /// <summary>
        /// Shorthand for an enabled button with the given touch value.
        /// </summary>
        private void AddTouch(Graphics g, float x, float y, int id, int value)
        {
            AddTouch(g, x, y, id, value, true);
        }

        /// <summary>
        /// Paints one button and, when it is enabled and has a pressed texture, registers its hit
        /// rectangle with the touch value. The graphics origin is folded into x and y, and the
        /// origin is reset to zero so the registered rectangle and paint position are absolute. The
        /// finally block restores the caller's origin even if drawing throws.
        /// </summary>
        private void AddTouch(Graphics g, float x, float y, int id, int value, bool enable)
        {
            int[] component = COMPONENTS[id];
			int[] textureInfo = TEXTURES[component[C_TEX]];
			int tex = component[C_TEX];

            int originX = 0 ;
            int originY = 0;
			if (g != null)
			{
				originX = g.GetOriginX();
				originY = g.GetOriginY();
				x += originX;
				y += originY;
				g.SetOrigin(0, 0);
			}

            try
            {
                if (g != null)
                {
                    // The direction keys and select have no separate normal texture here; the pad
                    // background already shows them. Only their pressed overlay is drawn, while
                    // the first touch is on them.
                    switch (id)
                    {
                        case ID_UP:
                        case ID_DOWN:
                        case ID_LEFT:
                        case ID_RIGHT:
                        case ID_SELECT:
                            if (enable && CheckFirstTouch(id) && component[C_TEX_ON] != -1)
                            {
                                DrawImage(g, x, y, component[C_TEX_ON]);
                            }
                            break;
                        default:
                            if (enable)
                            {
                                Boolean gb;
                                // Draws the normal face first, then the pressed overlay on top
                                // while the component holds the first touch.
                                DrawImage(g, x, y, tex);
                                if (CheckFirstTouch(id) && component[C_TEX_ON] != -1)
                                {
                                    DrawImage(g, x, y, component[C_TEX_ON]);
                                }
                                string label = null;
                                // Labels use the form text|r,g,b|r,g,b[,a]. The second field is
                                // the text colour and the third an optional background fill. Empty
                                // fields keep the defaults of black text and no fill.
                                if (id == ID_SOFT1 || id == ID_WEB)
                                {
                                    label = canvas_.GetSoftLabelL();
                                }
                                else if (id == ID_SOFT2)
                                {
                                    label = canvas_.GetSoftLabelR();
                                }
                                else if (id == ID_SOFT3)
                                {
                                    label = canvas_.GetSoftLabel(2);
                                }
                                else if (id == ID_SOFT4)
                                {
                                    label = canvas_.GetSoftLabel(3);
                                }
                                else if (id == ID_DEBUG)
                                {
                                    label = "debug|200,0,0";
                                }
                                else if (id == ID_SKIP)
                                {
                                    label = "skip||0,255,0,64";
                                }
                                else if (id == ID_DIALOG)
                                {
                                    label = "dialog||0,255,0,64";
                                }
                                else if (id == ID_HITTEST)
                                {
                                    label = "hittest";
                                }
                                else if (id == ID_SLOW)
                                {
                                    label = "slow|128,0,128|0,255,0,64";
                                }
                                else if (id == ID_OPTION)
                                {
                                    // With optionPage_ 0 and optionPageMax_ 2 this gives 1 / 2 in
                                    // white on a half-transparent red fill.
                                    label = (optionPage_ + 1) + " / " + optionPageMax_ + "|255,255,255|200,0,0,128";
                                }
                                else if (id == ID_LAYOUT)
                                {
                                    label = "layout";
                                }
                                else if (id == ID_PAUSE)
                                {
                                    gb = form.FormManager.GetInstance().IsPause();
                                    label = gb ? "play" : "pause";
                                }
                                else if (id == ID_CAPTCHA)
                                {
                                    label = "captcha";
                                }
                                else if (id == ID_HIDE)
                                {
                                    label = "hide";
                                }
                                else if (id == ID_TEXTRECT)
                                {
                                    label = "text";
                                }
                                else if (id == ID_SOFTM)
                                {
                                    label = canvas_.GetSoftLabel(2);
                                    if (label == null)
                                    {
                                        label = canvas_.GetSoftLabel(3);
                                    }
                                }
                                // The pad on/off buttons draw an icon in place of a label, offset
                                // 10 right and 4 down inside the button.
                                if (id == ID_PAD_ON)
                                {
                                    DrawImage(g, x + 10, y + 4, TEX_PAD_ON);
                                }
                                else if (id == ID_PAD_OFF)
                                {
                                    DrawImage(g, x + 10, y + 4, TEX_PAD_OFF);
                                }
                                if (label != null)
                                {
                                    // For example, slow|128,0,128|0,255,0,64 gives the text slow,
                                    // purple text and a green fill with alpha 64.
                                    string[] strs = label.Split('|');
                                    label = strs[0];

                                    int color = Graphics.GetColorOfRGB(0, 0, 0);
                                    // Treats a blank or missing second field as no colour, so
                                    // black text remains.
                                    if (1 < strs.Length && strs[1].Trim().Length > 0)
                                    {
                                        string[] rgb = strs[1].Split(',');
                                        color = Graphics.GetColorOfRGB(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
                                    }
                                    if (2 < strs.Length && strs[2].Trim().Length > 0)
                                    {
                                        // The fill is skipped while the button shows its pressed
                                        // texture, so the pressed image is not covered. With four
                                        // numbers the fourth is used as alpha.
                                        if (!CheckFirstTouch(id) || component[C_TEX_ON] == -1)
                                        {
                                            string[] rgbt = strs[2].Split(',');
                                            if (3 < rgbt.Length)
                                            {
                                                g.SetColor(int.Parse(rgbt[0]), int.Parse(rgbt[1]), int.Parse(rgbt[2]), int.Parse(rgbt[3]));
                                            }
                                            else
                                            {
                                                g.SetColor(int.Parse(rgbt[0]), int.Parse(rgbt[1]), int.Parse(rgbt[2]));
                                            }
                                            // The fill is inset by one unit on the top and left
                                            // and shrinks by 3 in each size, keeping it inside the
                                            // button border.
                                            g.FillRect(x + textureInfo[T_X] + 1, y + textureInfo[T_Y] + 1, textureInfo[T_W] - 3, textureInfo[T_H] - 3);
                                        }
                                    }

                                    // Centre of the texture box, shifted up and left by one. For
                                    // TEX_BUTTON (width 73, height 37, no offset) this is x +
                                    // 35.5, y + 17.5.
                                    float dx = x + (textureInfo[T_W] + textureInfo[T_X]) / 2F - 1;
                                    float dy = y + (textureInfo[T_H] + textureInfo[T_Y]) / 2F - 1;
                                    // The web button alternates between its two images every 400
                                    // ms of wall time. Linear filtering is forced on for that draw
                                    // and then restored. The label is moved 12 units right to make
                                    // room for the image.
                                    if (id == ID_WEB)
                                    {
                                        bool bilinear = canvas_.IsLinearFilterEnable();
                                        canvas_.SetLinearFilterEnable(true);
                                        DrawImage(g, dx - 27, dy - 10, JavaSystem.CurrentTimeMillis() % 800 < 400 ? TEX_BRIRILIN1 : TEX_BRIRILIN2);
                                        canvas_.SetLinearFilterEnable(bilinear);
                                        dx += 12;
                                    }

                                    // Small buttons draw their label at size 8. The font is pushed
                                    // and popped only around the string, leaving the graphics font
                                    // as it was.
                                    if (tex == TEX_SBUTTON)
                                    {
                                        Font qq = g.GetFont();
                                        qq.SetSize(8);
                                        g.PushFont(qq);
                                    }

                                    g.SetColor(color);
                                    g.DrawString(Language.TranslateSoftLabel(label), dx, dy, TEX_9);

                                    if (tex == TEX_SBUTTON)
                                    {
                                        g.PopFont();
                                    }
                                }
                            }
                            else
                            {
                                // As written, this condition holds only for ID_SOFTM in MODE_FULL,
                                // and in that case nothing is drawn for the disabled button.
                                if (!(id == ID_SOFT1 || id == ID_SOFT2 || id == ID_SOFT3 || id == ID_SOFT4) && id == ID_SOFTM && id != ID_PAD_ON && id != ID_PAD_OFF && mode_ == MODE_FULL)
                                {
                                    break;
                                }
                                // A disabled button draws its hidden texture only if it has one.
                                // For the third, fourth and middle soft keys there must also be a
                                // label for the slot.
                                bool draw = component[C_TEX_HIDE] != -1;
                                if (draw)
                                {
                                    if (id == ID_SOFT3)
                                    {
                                        draw = canvas_.GetSoftLabel(2) != null;
                                    }
                                    else if (id == ID_SOFT4)
                                    {
                                        draw = canvas_.GetSoftLabel(3) != null;
                                    }
                                    else if (id == ID_SOFTM)
                                    {
                                        draw = canvas_.GetSoftLabel(2) != null || canvas_.GetSoftLabel(3) != null;
                                    }
                                }
                                if (draw)
                                {
                                    DrawImage(g, x, y, component[C_TEX_HIDE]);
                                }
                            }
                            break;
                    }
                }

                // Disabled buttons and buttons without a pressed texture are painted but get no
                // touch rectangle.
                if (enable && component[C_TEX_ON] != -1)
                {
                    textureInfo = TEXTURES[component[C_TEX_ON]];

                    // The hit area is the pressed texture widened by the padding. For ID_UP
                    // (texture 109 by 57, padding 25, 29, 0, -9) it is 163 wide and 48 high,
                    // starting 25 left of x.
                    float w = textureInfo[T_W] + component[C_L] + component[C_R] - textureInfo[T_X];
                    float h = textureInfo[T_H] + component[C_T] + component[C_B] - textureInfo[T_Y];
                    float dx = x - component[C_L] + textureInfo[T_X];
                    float dy = y - component[C_T] + textureInfo[T_Y];
                    TouchOption to = null;
                    // Direction keys, the dialog key, and skip in full mode get
                    // TouchOption.Create(1); every other button uses the default option. Flag 2 is
                    // added in every mode except overlap.
                    if (id == ID_UP || id == ID_DOWN || id == ID_LEFT || id == ID_RIGHT || id == ID_DIALOG)
                    {
                        to = TouchOption.Create(1);
                    }
					if (id == ID_SKIP && mode_ == MODE_FULL)
                    {
                        to = TouchOption.Create(1);
                    }
                    if (to == null)
                    {
                        to = TouchOption.Create();
                    }
                    if (mode_ != MODE_OVERLAP)
                    {
						to.Flag(to.flag | 2);
                    }
                    string rightsoft = canvas_.GetSoftLabelR();
                    FormBase topForm = FormManager.GetInstance().GetTopForm();
                    // In overlap mode, when the right soft label equals AppData.softLabels_[3] and
                    // the top form id is 5 or 6, the right key's area grows 10 left and 30 up.
                    // When the top form id is 8 the area loses 30 units on its left in any mode.
                    if (mode_ == MODE_OVERLAP && id == ID_SOFT2 && rightsoft.Equals(AppData.softLabels_[3]))
                    {
                        if (topForm.GetId() == 6 || topForm.GetId() == 5)
                        {
                            dx -= 10;
                            w += 10;
                            dy -= 30;
                            h += 30;
                        }
                    }
					if (id == ID_SOFT2 && rightsoft.Equals(AppData.softLabels_[3]) && topForm.GetId() == 8)
                    {
                        dx += 30;
                        w -= 30;
                    }
                    // Coordinates are truncated to int. SetPaint stores the paint position that
                    // OnTouchEvent later uses to place the press effect.
                    TouchComponent tc = AddTouchComponent(id, (int)dx, (int)dy, (int)w, (int)h, value, to);
                    if (tc != null)
                    {
                        tc.SetPaint((int)x, (int)y);
                    }
                }
            }
            finally
            {
                if (g != null)
                {
                    g.SetOrigin(originX, originY);
                }
            }
		}

        /// <summary>
        /// Maps a touch on a registered component to input. Holdable keys press on PRESS and
        /// release on RELEASE or CANCEL. Most buttons act on CLICK. Long presses on the web and pad
        /// buttons are timed through DRAG events. After the switch, any click on a painted button
        /// with a pressed texture, other than the pad on/off buttons, spawns a press effect.
        /// </summary>
        protected override void OnTouchEvent(TouchEvent evt)
		{
			TouchComponent tc = evt.component;
            FormManager fm = FormManager.GetInstance();
			int id = evt.component.id;
			int type = evt.type;
			switch (id) {
				case ID_UP:
				case ID_DOWN:
				case ID_LEFT:
				case ID_RIGHT:
					// A direction key is held from press until release or cancel, with the key
					// value stored in the component.
					if (type == EVT_PRESS)
					{
						canvas_.KeyDown(tc.value, true);
					}
					if (type == EVT_RELEASE || type == EVT_CANCEL)
					{
						canvas_.KeyUp(tc.value);
					}
					break;
				case ID_SKIP:
					// By operator precedence this reads PRESS, or DRAG while the key is not
					// already down and this component has the first touch. Sliding back onto the
					// button re-presses it without repeating KeyDown.
					if (type == EVT_PRESS || type == EVT_DRAG
                        && !canvas_.CheckKeyState(tc.value) && CheckFirstTouch(id))
					{						
						canvas_.KeyDown(tc.value, true);
					}
					if (type == EVT_RELEASE || type == EVT_CANCEL)
					{
						canvas_.KeyUp(tc.value);
					}
					break;
                case ID_DIALOG:
                    if (type == EVT_PRESS || type == EVT_DRAG && !canvas_.CheckKeyState(tc.value) && CheckFirstTouch(id))
                    {						
						canvas_.KeyDown(tc.value, true);
                    }
                    if (type == EVT_RELEASE || type == EVT_CANCEL)
                    {
                        canvas_.KeyUp(tc.value);
                    }
                    break;
                case ID_HITTEST:
                    if (type == EVT_CLICK)
                    {
                        // Toggled on each click.
                        visibleTouchRange_ = visibleTouchRange_ ? false : true;
                    }
                    break;
                case ID_SLOW:
                    if (type == EVT_PRESS || type == EVT_DRAG
                        && !canvas_.CheckKeyState(tc.value) && CheckFirstTouch(id))
                    {						
						canvas_.KeyDown(tc.value, true);
                    }
                    if (type == EVT_RELEASE || type == EVT_CANCEL)
                    {
                        canvas_.KeyUp(tc.value);
                    }
                    break;
                case ID_PAD_ON:
                case ID_PAD_OFF:
                    // Only in debug builds without PTW: holding a pad on/off button past one
                    // second while dragging toggles the debug buttons. Touch components are then
                    // cleared so the next Draw rebuilds them, and the break skips the click
                    // handling for that event.
                    if (cfg.Config.DEBUG && !cfg.Config.PTW)
                    {
                        if (type == EVT_PRESS)
                        {
                            padTouchBegin_ = JavaSystem.CurrentTimeMillis();
                        }
                        if (type == EVT_DRAG 
                            && padTouchBegin_ > 0 
                            && CheckFirstTouch(id)
                            && JavaSystem.CurrentTimeMillis() - padTouchBegin_ > 1000)
                        {
                            padTouchBegin_ = 0;
                            hideDebugButton_ = !hideDebugButton_;
                            ClearTouchComponent();
                            break;
                        }
                        else if (type == EVT_RELEASE)
                        {
                            padTouchBegin_ = 0;
                        }
                    }
                    // A click switches to full mode for ID_PAD_ON and plain mode for ID_PAD_OFF.
                    // It stores the choice in system save slot 19. A save failure is ignored and
                    // the mode still changes.
                    if (type == EVT_CLICK)
                    {
                        AppData data = AppData.GetInstance();
                        int mode = id == ID_PAD_ON ? MODE_FULL : MODE_PLAIN;
                        SetMode(mode);
                        data.sysSave_.ints[19] = (SecureInt)mode;
                        try
                        {
                            data.SaveSystem();
                        }
                        catch (Exception)
                        {

                        }
                    }
                    break;
				case ID_WEB:
                    if (type == EVT_CLICK)
                    {
                        canvas_.KeyClick(tc.value);
                    }
					// Holding the web button for more than 5 seconds while the top form id is 1
					// pushes an SpForm. Resetting webTouchBegin_ to 0 makes it fire at most once
					// per press. A plain click still sends the left soft key.
					FormBase topForm = fm.GetTopForm();
                    if (type == EVT_PRESS)
					{
						webTouchBegin_ = JavaSystem.CurrentTimeMillis();
					}
                    if (type == EVT_DRAG 
                        && webTouchBegin_ > 0
                        && CheckFirstTouch(id)
                        && topForm.GetId() == 1
                        && JavaSystem.CurrentTimeMillis() - webTouchBegin_ > 5000)
                    {
                        webTouchBegin_ = 0;
                        fm.Push(new SpForm());
                    }
					if (type == EVT_CANCEL || type == EVT_RELEASE)
                    {
                        webTouchBegin_ = 0;
                    }
                    break;
                case ID_OPTION:
                    if (type == EVT_CLICK)
                    {
                        // Cycles 0, 1, 0 with the default two pages.
                        optionPage_ = (optionPage_ + 1) % optionPageMax_;
                    }
                    break;
				case ID_LAYOUT:
                    if (type == EVT_CLICK)
                    {
						// Flips between 0 and 1 and applies the new mode at once.
						layoutMode_ = (layoutMode_ + 1) % 2;
						SetLayoutMode(layoutMode_);
                    }
                    break;
                case ID_PAUSE:
                    // Acts on press rather than click, and clears running touch effects so they do
                    // not stay frozen on screen.
                    if (type == EVT_PRESS)
                    {
                        fm.SetPause(!fm.IsPause());
                        TouchEffectManager.GetInstance().Clear();
                    }
                    break;
                case ID_CAPTCHA:
                    if(type == EVT_CLICK)
                    {
                        // Screenshot: the game is paused, one more frame is allowed to render, and
                        // a background thread captures and saves the image. Pause is then cleared
                        // again if the game was running before.
                        GameView view = GameView.GetInstance();
                        TouchEffectManager.GetInstance().Clear();
						// If the game was running, stopFrame is one past the current frame, so the
						// capture waits for a frame drawn after the pause.
						int stopFrame = IApplication.GetCurrentApp().GetTotalFrames();
						Boolean pause = fm.IsPause();
						if (!pause)
						{
							stopFrame++;
							fm.SetPause(true);
						}
                        // The thread repeatedly asks the UI thread whether the total frame count
                        // has reached stopFrame. Once it has, the same UI call captures the screen
                        // and returns true, which ends the loop.
                        Thread th = new Thread(new System.Threading.ThreadStart(delegate() 
						{
							string path = "temporary_screenshot.png";
							if (cfg.Config.UNITY_EDITOR)
							{
								path = app_.GetDataPath() + "/" + path;
							}
							while (true)
							{
								bool b = (bool)IApplication.GetCurrentApp().RunOnUiThread(new IApplication.UIMethod(delegate()
								{
									if (IApplication.GetCurrentApp().GetTotalFrames() < stopFrame)
									{
										return false;
									}
									Application.CaptureScreenshot(path);
									return true;
								}), true);
								if (b)
								{
									break;
								}
							}

                            // Outside the editor on Android and iOS, Unity writes a relative
                            // screenshot name under persistentDataPath, so the path being polled
                            // is adjusted to match.
                            if (!cfg.Config.UNITY_EDITOR)
                            {
                                switch (Application.platform)
                                {
                                    case RuntimePlatform.Android:
                                    case RuntimePlatform.IPhonePlayer:
                                        path = Application.persistentDataPath + "/" + path;
                                        break;
                                }
                            }
                                        
							// Polls every 10 ms for the file. Once it exists, the read, crop and
							// save run on the UI thread, and the temporary file is deleted right
							// after reading.
							while (true)
							{
								if (System.IO.File.Exists(path))
								{
									IApplication.GetCurrentApp().RunOnUiThread(new System.Threading.ThreadStart(() =>
									{
                                        byte[] rawData = File.ReadAllBytes(path);
                                        File.Delete(path);

                                        float scale = app_.GetScaleRatio(false);
                                        Image src = Image.Load(rawData);
                                        try
                                        {
                                            // The first two sizes are the view size divided by the
                                            // scale ratio. With a 480 by 640 view at scale 200
                                            // they are 240 and 319; the view rectangle follows
                                            // with its height reduced by one.
                                            src.Resize((int)((view.GetWidth() * 100 / scale) + 0.1F),
                                                    (int)((view.GetHeight() * 100 / scale - 1) + 0.1F),
                                                    view.GetX(),
                                                    view.GetY(),
                                                    view.GetWidth(),
                                                    view.GetHeight() - 1);
                                            native.BririlinPlugin.SaveToSd("png", ((Texture2D)src.GetImage()).EncodeToPNG());
                                        }
                                        catch(Exception e)
                                        {
                                            Log.Info(e);
                                        }
                                        finally
                                        {
                                            // The loaded image is disposed whether saving succeeds
                                            // or throws; the exception is only logged.
                                            if (src != null)
                                            {
                                                src.Dispose();
                                            }
                                            src = null;
                                        }
									}), true);
									break;
								}
								Thread.Sleep(10L);
							}
							// Restores the running state only if this handler set the pause.
							if (!pause)
							{
								fm.SetPause(false);
							}
                        }));
                        th.Start();
                    }
                    break;
                case ID_HIDE:
                    if (type == EVT_CLICK)
                    {
                        // Toggles the hide strip state and requests a garbage collection.
                        hide_ = !hide_;
                        JavaSystem.Gc();
                    }
                    break;
                case ID_TEXTRECT:
                    if (type == EVT_CLICK)
                    {
                        bririlin.unity.ui.TextLayout.SetRenderRectVisible(!bririlin.unity.ui.TextLayout.GetRenderRectVisible());
                    }
                    break;
                default:
                    // Soft keys, the middle soft key and the debug button all send their stored
                    // value as a click.
                    if (type == EVT_CLICK)
                    {
                        canvas_.KeyClick(tc.value);
                    }
                    break;
            }
            // An unset paint position is int.MaxValue, so components registered without SetPaint,
            // such as the hide strip, get no effect.
            if (type == EVT_CLICK && tc.paintX != int.MaxValue && COMPONENTS[id][C_TEX_ON] != -1 && id != ID_PAD_ON && id != ID_PAD_OFF)
            {
                int[] info = TEXTURES[COMPONENTS[id][C_TEX_ON]];
				Image image = images_[info[T_IMG]];
                float scale;
                // The effect gets the sheet and, in reference units, the drawn size plus the
                // source rectangle scaled to real pixels. For TEX_BUTTON_L on a 768-pixel sheet
                // that is 81 by 47 drawn from (112.5, 241.5, 121.5, 70.5).
                scale = (float)image.GetWidth() / (float)IMAGE_WIDTH[info[T_IMG]];
                object[] p = new object[] {
					images_[info[T_IMG]],
                    new float[] { 
						info[T_W], info[T_H],
                        info[T_U] * scale, info[T_V] * scale, info[T_W] * scale, info[T_H] * scale,
                    }
				}; 

                // The effect is placed at the stored paint position plus the texture offset, the
                // same place the pressed texture was drawn.
                effMan_.AddEffect(this, 0, tc.paintX + info[T_X], tc.paintY + info[T_Y], tc, p);
            }
		}

		/// <summary>
		/// Rebuilds the whole pad every frame. Backgrounds are drawn at scale 100 in surface
		/// pixels. Buttons are placed after switching to the surface ratio, in units where
		/// realWidth and realHeight measure the surface. Any exception ends drawing for the frame
		/// silently, and the finally block restores scale, render rect and font.
		/// </summary>
		public override void Draw(Graphics g)
		{
            SurfaceBase view = SurfaceManager.view_;
            FormManager fm = FormManager.GetInstance();

            Font font = g.GetFont();
            try
            {
                // Clips to this surface's bounds; the finally block clears the render rect.
                g.SetRenderRect(GetX(), GetY(), GetWidth(), GetHeight());
                g.Scale(100);
                g.SetFont(font_);

                // With ads on, the check is whether the screen left after the ad and the canvas
                // holds SIZE_FULL units at the surface ratio. With ratio 225 at least 160 * 225 /
                // 100 = 360 pixels must remain.
                bool withinSafetyrange = true;
                if (cfg.Config.ADMOB_ENABLE)
                {
                    Canvas canvas = Canvas.GetInstance();
                    IApplication app = IApplication.GetCurrentApp();

                    int screenHeight = app.GetHeight() - ad.AdMobView.GetAdHeight();
                    float scale = app.GetScaleRatio(false);
                    int canvasHeight = (int)((240 * scale) / 100);
					withinSafetyrange = (screenHeight - canvasHeight) >= (SIZE_FULL * GetScaleRatio() / 100F);
                }

                bool useWeb = false;
                string label = canvas_.GetSoftLabelL();
                for (int i = 0; i < WEB_NAMES.Length; i++)
                {
                    if (StringEx.EqualsIgnoreCase(WEB_NAMES[i], label))
                    {
                        useWeb = true;
                        break;
                    }
                }

                // Surface size converted to layout units. A 720-pixel width at ratio 225 gives
                // 320.
                int realWidth = (int)(GetWidth() * 100 / GetScaleRatio());
                int realHeight = (int)(GetHeight() * 100 / GetScaleRatio());

                // Pixel height of the bands above and below the game view inside this surface.
                // Either can be zero or negative when the view reaches the edge.
                int topHeight = view.GetY() - GetY();
                int bottomHeight = (GetY() + GetHeight()) - (view.GetY() + view.GetHeight());

                // If the top band is at least as tall as the texture it is stretched to fill.
                // Otherwise the texture keeps its height and is moved up so its bottom edge meets
                // the view's top.
                if (topHeight > 0)
                {
                    int texturehHideH = TEXTURES[TEX_BG_HIDE2_TOP][T_H];
                    if (texturehHideH <= topHeight)
                    {
                        DrawScaledImage(g, 0, 0, GetWidth(), topHeight, TEX_BG_HIDE2_TOP);
                    }
                    else
                    {
                        DrawScaledImage(g, 0, topHeight - texturehHideH, GetWidth(), texturehHideH, TEX_BG_HIDE2_TOP);
                    }
                }
                                
                // The full background is stretched over the bottom band, starting half a pixel
                // higher to close any seam with the view.
                if (mode_ == MODE_FULL)
                {
                    DrawScaledImage(g, 0, GetHeight() - bottomHeight - 0.5F, GetWidth(), bottomHeight, TEX_BG_SHOW);
                }
                else if (mode_ == MODE_PLAIN && bottomHeight > 0)
                {
                    // In plain mode the bottom texture starts one pixel above the band. It
                    // stretches when the band is taller than the texture and otherwise keeps the
                    // texture height, with the overflow outside the render rect.
                    int textureH = TEXTURES[TEX_BG_HIDE2_BOTTOM][T_H];
                    int top = GetHeight() - bottomHeight;
                    if (textureH <= bottomHeight)
                    {
                        DrawScaledImage(g, 0, top - 1, GetWidth(), bottomHeight + 1, TEX_BG_HIDE2_BOTTOM);
                    }
                    else
                    {
                        DrawScaledImage(g, 0, top - 1, GetWidth(), textureH + 1, TEX_BG_HIDE2_BOTTOM);
                    }
                }

                // From here on coordinates are layout units, so the band heights are converted as
                // well.
                g.Scale(GetScaleRatio());
                topHeight = (int)(topHeight * 100 / GetScaleRatio());
                bottomHeight = (int)(bottomHeight * 100 / GetScaleRatio());

                if (mode_ == MODE_FULL)
                {
                    // The origin is the top of the bottom band, and all coordinates below are
                    // relative to it.
                    g.SetOrigin(0, realHeight - bottomHeight);
                AddTouch(g, 104, 0, ID_UP, KEY_UP);
                AddTouch(g, 106, 107, ID_DOWN, KEY_DOWN);
                AddTouch(g, 79, 27, ID_LEFT, KEY_LEFT);
                AddTouch(g, 186, 25, ID_RIGHT, KEY_RIGHT);
                AddTouch(g, 121, 41, ID_SELECT, KEY_SELECT);
                // The inner DEBUG tests always pass here. Dialog and hit test are added only when
                // PTW is off.
                if (cfg.Config.DEBUG && !hideDebugButton_)
                {
                    if (cfg.Config.DEBUG)
                    {
                        AddTouch(g, 5, 80, ID_DEBUG, 1);
                    }
                    if (cfg.Config.DEBUG)
                    {
                        AddTouch(g, 243, 110, ID_SKIP, KEY_SKIP);
                    }
                    if (!cfg.Config.PTW)
                    {
                        AddTouch(g, 243, 90, ID_DIALOG, KEY_DIALOG);
                    }
                    if (!cfg.Config.PTW)
                    {
                        AddTouch(g, 243, 64, ID_HITTEST);
                    }
                }
                if (useWeb)
                {
                    AddTouch(g, 5, 7, ID_WEB, KEY_SOFT1);
                    AddTouch(g, 243, 7, ID_SOFT2, KEY_SOFT2, StringEx.Length(canvas_.GetSoftLabelR()) > 0);
                    if (Language.Japanese())
                    {
                        DrawImage(g, 15, 48, TEX_COPYLIGHT);
                    }
                    else
                    {
                        DrawImage(g, 15, 48, TEX_COPYLIGHT_EN);
                    }
                }
                else
                {
                    AddTouch(g, 5, 7, ID_SOFT1, KEY_SOFT1, StringEx.Length(canvas_.GetSoftLabelL()) > 0);
                    AddTouch(g, 243, 7, ID_SOFT2, KEY_SOFT2, StringEx.Length(canvas_.GetSoftLabelR()) > 0);
                }
                // The watch's x is its right reference; DrawWatch draws leftwards from it.
                DrawWatch(g, 320, 143);
                DrawBattery(g, 292, 142);
                // The switch back to plain mode is offered only when the band is within the safety
                // range.
                if (withinSafetyrange)
                {
                    AddTouch(g, 5, bottomHeight - 28, ID_PAD_OFF, 0);
                }
                }
                else if (mode_ == MODE_PLAIN)
                {
                    g.SetOrigin(0, realHeight - bottomHeight);

                    // Debug builds raise the soft keys by 3 units, leaving room for the row of
                    // small debug buttons at the bottom of the band.
                    int iTop = 7;
                    if (cfg.Config.DEBUG)
                    {
                        iTop = 4;
                    }
                    
                    if (useWeb)
                    {
                        AddTouch(g, 5, iTop, ID_WEB, KEY_SOFT1);
                        AddTouch(g, 243, iTop, ID_SOFT2, KEY_SOFT2, StringEx.Length(canvas_.GetSoftLabelR()) > 0);
                        if (Language.Japanese())
                        {
                            DrawImage(g, 15, 48, TEX_COPYLIGHT);
                        }
                        else
                        {
                            DrawImage(g, 15, 48, TEX_COPYLIGHT_EN);
                        }
                    }
                    else
                    {
                        AddTouch(g, 5, iTop, ID_SOFT1, KEY_SOFT1, StringEx.Length(canvas_.GetSoftLabelL()) > 0);
                        AddTouch(g, 243, iTop, ID_SOFT2, KEY_SOFT2, StringEx.Length(canvas_.GetSoftLabelR()) > 0);
                    }
                
                    string soft3 = canvas_.GetSoftLabel(2);
                    string soft4 = canvas_.GetSoftLabel(3);
                    // With both extra labels present they take the second and third of four equal
                    // slots. At width 320 the slots centre at 121 and 198.5, so the buttons start
                    // at 85 and 162.5, since 73 / 2 is 36 in integer division.
                    if (soft3 != null && soft4 != null)
                    {
                        float[] area = GetDivisionArea(5, realWidth - 5, 0, 1, 4);
                        AddTouch(g, area[2] - TEXTURES[TEX_BUTTON][T_W] / 2, iTop, ID_SOFT3, KEY_SOFT3, soft3.Length > 0);
                        area = GetDivisionArea(5, realWidth - 5, 0, 2, 4);
                        AddTouch(g, area[2] - TEXTURES[TEX_BUTTON][T_W] / 2, iTop, ID_SOFT4, KEY_SOFT4, soft4.Length > 0);
                    }
                    else if (soft3 != null || soft4 != null)
                    {
                        // With only one extra label, a single middle button is centred on the
                        // surface. It sends the key of whichever label exists.
                        if (soft3 != null)
                        {
                            AddTouch(g, realWidth / 2 - TEXTURES[TEX_BUTTON][T_W] / 2, iTop, ID_SOFTM, KEY_SOFT3, soft3.Length > 0);
                        }
                        else if (soft4 != null)
                        {
                            AddTouch(g, realWidth / 2 - TEXTURES[TEX_BUTTON][T_W] / 2, iTop, ID_SOFTM, KEY_SOFT4, soft4.Length > 0);
                        }
                    }
                    
                    // While hidden, only an invisible 35-unit-high strip near the band's bottom is
                    // registered; tapping it shows the buttons again.
                    if (hide_)
                    {
                        AddTouchComponent(ID_HIDE, 0, g.GetOriginY() + bottomHeight - 30, GetWidth(), 35, 0, null);
                    }
                    else if (!withinSafetyrange || cfg.Config.DEBUG)
                    {
                        // Outside debug builds this branch draws nothing, even when the band is
                        // outside the safety range.
                        if (cfg.Config.DEBUG && !hideDebugButton_)
                        {
                            // Seven slots, where -1 leaves a slot empty. Slot 0 always holds the
                            // page switch, and the rest depend on optionPage_ and PTW.
                            int[] buttons = new int[7];
                            for (int i = 0; i < buttons.Length; i++)
                            {
                                buttons[i] = -1;
                            }
                            buttons[0] = ID_OPTION;
                            if (optionPage_ == 0)
                            {
                                if (!cfg.Config.PTW)
                                {
                                    buttons[1] = ID_HITTEST;
                                }
                                if (!cfg.Config.PTW)
                                {
                                    buttons[2] = ID_LAYOUT;
                                }
                                if (!cfg.Config.PTW)
                                {
                                    buttons[3] = ID_DEBUG;
                                }
                                buttons[4] = ID_SKIP;
                                buttons[5] = ID_SLOW;
                                if (!cfg.Config.PTW)
                                {
                                    buttons[6] = ID_HIDE;
                                }
                            }
                            else if (optionPage_ == 1)
                            {
                                if (!cfg.Config.PTW)
                                {
                                    buttons[1] = ID_CAPTCHA;
                                }
                                buttons[2] = ID_PAUSE;
                                buttons[4] = ID_SKIP;
                                if (!cfg.Config.PTW)
                                {
                                    buttons[5] = ID_TEXTRECT;
                                }
                                if (!cfg.Config.PTW)
                                {
                                    buttons[6] = ID_PAD_ON;
                                }
                            }
                            for (int i = 0; i < buttons.Length; i++)
                            {
                                if (buttons[i] == -1)
                                {
                                    continue;
                                }
                                // Divides the width minus a margin of 3 into seven slots. Slot 0
                                // is left-aligned, slot 3 right-aligned and the others centred. At
                                // width 320, slot 3 spans 137 to 182, so its button starts at 144.
                                float[] area = GetDivisionArea(3, realWidth - 3, 0, i, 7);
                                int buttonId = buttons[i];
                                float x = area[2] - TEXTURES[TEX_SBUTTON][T_W] / 2;
                                if (i == 0)
                                {
                                    x = area[0];
                                }
                                else if (i == 3)
                                {
                                    x = area[1] - TEXTURES[TEX_SBUTTON][T_W];
                                }
                                // Places small buttons 21 units above the band's bottom, just
                                // fitting their 20-unit height.
                                int y = bottomHeight - 21;
                                // Only slow, skip and debug carry a key value; the other buttons
                                // are registered with value 0.
                                int flag = -1;
                                if (buttonId == ID_SLOW)
                                {
                                    flag = KEY_SLOW;
                                }
                                if (buttonId == ID_SKIP)
                                {
                                    flag = KEY_SKIP;
                                }
                                if (buttonId == ID_DEBUG)
                                {
                                    flag = KEY_DEBUG;
                                }
                                if (flag == -1)
                                {
                                    AddTouch(g, x, y, buttonId);
                                }
                                else
                                {
                                    AddTouch(g, x, y, buttonId, flag);
                                }
                            }
                        }
                    }
                }
                else if (mode_ == MODE_OVERLAP)
                {
                    // Overlap mode draws no background. Both soft key frames sit on the bottom
                    // corners, the right one 85 units from the right edge, and the keys are inset
                    // inside the frames.
                    int iOrigin = 0;
                    int iMod = realWidth - 85;
                    int iTop = realHeight - 46;

                    DrawImage(g, iOrigin, iTop, TEX_SOFT1_FRAME);
                    DrawImage(g, iMod, iTop, TEX_SOFT2_FRAME);
                    iOrigin += 3;
                    iMod += 9;
                    iTop += 7;

                    if (useWeb)
                    {
                        AddTouch(g, iOrigin, iTop, ID_WEB, KEY_SOFT1);
                        AddTouch(g, iMod, iTop, ID_SOFT2, KEY_SOFT2, StringEx.Length(canvas_.GetSoftLabelR()) > 0);
                        if (Language.Japanese())
                        {
                            DrawImage(g, iOrigin + 10, iTop - 20, TEX_COPYLIGHT);
                        }
                        else
                        {
                            DrawImage(g, iOrigin + 10, iTop - 20, TEX_COPYLIGHT_EN);
                        }
                    }
                    else
                    {
                        AddTouch(g, iOrigin, iTop, ID_SOFT1, KEY_SOFT1, StringEx.Length(canvas_.GetSoftLabelL()) > 0);
                        AddTouch(g, iMod, iTop, ID_SOFT2, KEY_SOFT2, StringEx.Length(canvas_.GetSoftLabelR()) > 0);
                    }

                    // In debug builds a skip button sits 30 units above the right soft key.
                    if (cfg.Config.DEBUG)
                    {
                        AddTouch(g, iMod, iTop - 30, ID_SKIP, KEY_SKIP);
                    }

                    FormBase topForm = fm.GetTopForm();
                    // The watch and battery are shown only when the top form has id 6 and reports
                    // IsMenu. The cast assumes a form with that id is a SubForm.
                    if (topForm.GetId() == 6 && ((SubForm)topForm).IsMenu())
                    {
                        DrawWatch(g, realWidth + 2, iTop - 20 + 1);
                        DrawBattery(g, realWidth + 2 - 28, iTop - 20);
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // Restores scale 100, the clip and the caller's font whatever happened above.
                g.Scale(100);
                g.ClearRenderRect();
                g.SetFont(font);
            }
		}

		/// <summary>
		/// Static cache for DrawWatch: a reused calendar and the start and end of the minute it was
		/// last set to.
		/// </summary>
		private static JCalendar drawWatch_calendar;
        private static long drawWatch_rangeMin;
        private static long drawWatch_rangeMax;

        /// <summary>
        /// Draws hh:mm as digit images right-aligned to x. The hour has no leading zero and the
        /// minutes always have two digits; in 12-hour form an AM or PM mark goes to the left.
        /// </summary>
        internal void DrawWatch(Graphics g, float x, float y)
        {
            if (drawWatch_calendar == null)
            {
                drawWatch_calendar = JCalendar.GetInstance();
            }
			JCalendar calendar = drawWatch_calendar;

            long timeMillis = AppData.GetTimeMillis();
            // The calendar is reset only when the time leaves the cached minute. At 12:34:56.789
            // the range becomes 12:34:00.000 up to, but not including, 12:35:00.000.
            if (timeMillis < drawWatch_rangeMin || drawWatch_rangeMax <= timeMillis)
            {
                calendar.SetTimeInMillis(timeMillis);
                int ss = calendar.Get(JCalendar.SECOND);
                int ms = calendar.Get(JCalendar.MILLISECOND);
                drawWatch_rangeMin = timeMillis - ss * 1000 - ms;
                drawWatch_rangeMax = drawWatch_rangeMin + 60 * 1000;
            }
            int hourOfDay = calendar.Get(JCalendar.HOUR_OF_DAY);
            int minute = calendar.Get(JCalendar.MINUTE);

            JCalendar nowCalendar = JCalendar.GetInstance();
            nowCalendar.SetTime(new JDate());
			// This holds the device clock's current hour as a number string. AM/PM form is
			// therefore used only while that hour is exactly 12, and then hours 12 and 0 both show
			// as 0.
			string isHourFormat = ((int)nowCalendar.Get(JCalendar.HOUR_OF_DAY)).ToString();
            if (isHourFormat == null || isHourFormat.Equals("12"))
            {
                if (hourOfDay < 12)
                {
                    DrawImage(g, x - 81, y, TEX_AM);
                }
                else
                {
                    DrawImage(g, x - 81, y + 5, TEX_PM);
                }
                hourOfDay = hourOfDay % 12;
            }

            // Draws the ones digit at x - 61, then the tens digit 9 units further left only if it
            // is non-zero. Hour 9 shows as 9 and hour 0 as 0.
            for (int i = 0; i < 2; i++)
            {
                int index = hourOfDay % 10;
                DrawImage(g, x - 63 + 2 - 9 * i, y, TEX_0 + index);
                hourOfDay /= 10;
                if (hourOfDay <= 0)
                {
                    break;
                }
            }
            DrawImage(g, x - 54 + 2, y, TEX_COLON);
            // Both minute digits are always drawn, so minute 7 shows as 07.
            for (int i = 0; i < 2; i++)
            {
                int index = minute % 10;
                DrawImage(g, x - 40 + 2 - 9 * i, y, TEX_0 + index);
                minute /= 10;
            }
        }

        /// <summary>
        /// Draws the charging icon while charging; otherwise one of 14 level images.
        /// </summary>
        internal void DrawBattery(Graphics g, float x, float y)
        {
            int MAX = 14;
            if (app_.IsBatteryCharging())
            {
                DrawImage(g, x, y, TEX_BATTERY_CHARGE);
            }
            else
            {
                // A percentage maps to 14 steps, clamped to 13. 50 gives 7 and 100 gives 14, which
                // is drawn as 13.
                int battery = app_.GetBattery() * MAX / 100;
                if (battery >= MAX)
                {
                    battery = MAX - 1;
                }
                DrawImage(g, x, y, TEX_BATTERY0 + battery);
            }
        }

		/// <summary>
		/// Draws a texture at its own size.
		/// </summary>
		private void DrawImage(Graphics g, float x, float y, int imgId)
		{
            int[] info = TEXTURES[imgId];
            DrawScaledImage(g, x, y, info[T_W], info[T_H], imgId);
		}

		/// <summary>
		/// Draws a texture stretched to w by h, shifted by its T_X and T_Y offset. The source
		/// rectangle is scaled from reference units to real pixels and rounded. For TEX_BUTTON on a
		/// 768-pixel sheet, (1, 161, 73, 37) becomes (2, 242, 110, 56).
		/// </summary>
		private void DrawScaledImage(Graphics g, float x, float y, float w, float h, int imgId)
		{
			int[] info = TEXTURES[imgId];
			Image image = images_[info[T_IMG]];
			float scale = (float)image.GetWidth() / (float)IMAGE_WIDTH[info[T_IMG]];
			g.DrawScaledImage(image, x + info[T_X], y + info[T_Y], 
			                  w, h,
			                  (int)(info[T_U] * scale + 0.5F), (int)(info[T_V] * scale + 0.5F),
			                  (int)(info[T_W] * scale + 0.5F), (int)(info[T_H] * scale + 0.5F));
		}

		/// <summary>
		/// Intentionally does nothing for this surface.
		/// </summary>
		public override void RotateClear()
		{
		}

        /// <summary>
        /// One shared result buffer; each call overwrites it, so callers read the values before
        /// calling again.
        /// </summary>
        private float[] getEvenlyDivisionArea_tmp_ = new float[3];
        /// <summary>
        /// Splits left to right into max equal slots separated by padding and returns the slot's
        /// left edge, right edge and centre. Edges are offsets truncated after adding 0.1. With 5
        /// to 315 and 4 slots, slot 1 is 82 to 160 with centre 121.
        /// </summary>
        private float[] GetDivisionArea(float left, float right, float padding, int index, int max)
        {
            // The index is passed through AppData.ClampMax with max - 1; with max 1 the whole
            // range is returned.
            index = AppData.ClampMax(index, max - 1);
            if (max == 1)
            {
                getEvenlyDivisionArea_tmp_[0] = left;
                getEvenlyDivisionArea_tmp_[1] = right;
            }
            else
            {
                float buttonW = (right - left - padding * (max - 1)) / max;
                getEvenlyDivisionArea_tmp_[0] = left + (int)(index * (buttonW + padding) + 0.1F);
                getEvenlyDivisionArea_tmp_[1] = left + (int)(index * (buttonW + padding) + buttonW + 0.1F);
            }
            getEvenlyDivisionArea_tmp_[2] = getEvenlyDivisionArea_tmp_[0] + (getEvenlyDivisionArea_tmp_[1] - getEvenlyDivisionArea_tmp_[0]) / 2;
            return getEvenlyDivisionArea_tmp_;
        }
		
		/// <summary>
		/// Mode 0 turns layout mode off on the surface manager and passes NaN to the app's
		/// SetScaleRatio. Mode 1 turns it on without touching the scale. Other values do nothing.
		/// </summary>
		public void SetLayoutMode(int mode)
		{
			SurfaceManager sm = (SurfaceManager)Canvas.GetInstance().GetSurfaceManager();
			if (mode == 0)
			{
				sm.SetLayoutMode(false);
				app_.SetScaleRatio(float.NaN);
			}
			else if (mode == 1)
			{
				sm.SetLayoutMode(true);
			}
		}

		public int GetLayoutMode()
		{
			return layoutMode_;
		}

		public void SetOptionPage(int page)
		{
			optionPage_ = page;
		}

		public int GetOptionPage()
		{
			return optionPage_;
		}

	}
}
