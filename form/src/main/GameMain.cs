using bririlin.unity.form;
using bririlin.unity.io;
using bririlin.unity.ui;
using bririlin.unity.util;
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
		// The archives under Data/ of resCom_, resGame_, ... as Awake lists them.
		private static readonly string[] RESOURCES = { "com", "game", "effect", "lottery", "battle", "billing", "body", "bullet",
			"deco", "field", "hangar", "head", "lobby", "mapchip", "pub", "resident", "runway", "stage" };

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
			ResourceManager[] res = { apdat.resCom_, apdat.resGame_, apdat.resEffect_, apdat.resLottery_, apdat.resBattle_,
				apdat.resBilling_, apdat.resBody_, apdat.resBullet_, apdat.resDeco_, apdat.resField_, apdat.resHangar_,
				apdat.resHead_, apdat.resLobby_, apdat.resMapChip_, apdat.resPub_, apdat.resResident_, apdat.resRunway_,
				apdat.resStage_ };
			for (int i = 0; i < res.Length; i++)
			{
				res[i].Load(RESOURCES[i]);
			}
			// The sound list; its sounds are files beside it, in Data/sound/.
			apdat.resSound_.Load("sound/sound");
			// The money's and the medal's icons, that texts draw for <pic=gold> and <pic=medal>.
			Graphics.SetPicture("gold", apdat.resCom_, 24);
			Graphics.SetPicture("medal", apdat.resCom_, SubForm.TYPE_SALEPLANE_LIST);
			GamePad.Load(new JarInflater("pad"));
			// The field's stage images, the lobby and the lottery read their resources as records 4, 23 and 24 of store 1, kept from the jars.
			RecordStore store = RecordStore.OpenRecordStore(1);
			store.WriteRecord(4, AssetReader.GetData("stage.jar"));
			store.WriteRecord(23, AssetReader.GetData("lobby.jar"));
			store.WriteRecord(24, AssetReader.GetData("lottery.jar"));
			store.CloseRecordStore();
			apdat.LoadData();
			formManager_.Push(apdat.frmGame_);
			// Without a saved game a new one starts with the terms, whose dialog goes on to the leader's creation.
			if (!apdat.LoadGame())
			{
				apdat.NewGame();
				formManager_.Push(new SubForm(SubForm.TYPE_KIYAKU));
			}
			else
			{
				apdat.StartPupilLogin();
			}
			// The pad switch keeps the pad's mode in the system save.
			GamePad.GetInstance().SetMode((int)apdat.sysSave_.ints[19]);
		}
	}
}
