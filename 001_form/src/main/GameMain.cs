using bririlin.unity.form;
using bririlin.unity.ui;
using form;
using surface;

namespace main
{
	/// <summary>
	/// The start class of the game: the game view with the pad around it, the game's form
	/// manager and data, and the first screen.
	/// </summary>
	public class GameMain : BririlinApp
	{
		protected override FormManagerBase CreateFormManager()
		{
			return new FormManager();
		}

		public override void Awake()
		{
			SurfaceManager surfaceManager = new SurfaceManager();
			new Canvas(screenWidth_, screenHeight_, surfaceManager);
			GameView view = new GameView();
			SurfaceManager.view_ = view;
			surfaceManager.AddSurface(view);
			surfaceManager.AddSurface(GamePad.GetInstance());
			formManager_ = CreateFormManager();
			AppData apdat = new AppData();
			apdat.AllInit();
			formManager_.Push(apdat.frmGame_);
		}
	}
}
