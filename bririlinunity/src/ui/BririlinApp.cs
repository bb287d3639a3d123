using bririlin.unity.form;
using bririlin.unity.graphics;
using bririlin.unity.surface;

namespace bririlin.unity.ui
{
	/// <summary>
	/// The start class that the Unity scene holds. Awake makes the canvas with its surfaces and
	/// the form manager; each frame Update runs one step of the game loop and OnRenderObject
	/// draws the forms.
	/// </summary>
	public class BririlinApp : IApplication
	{
		public static int screenWidth_ = 320;
		public static int screenHeight_ = 240;

		protected FormManagerBase formManager_;

		private class BaseFormManager : FormManagerBase
		{
		}

		public override FormManagerBase GetFormManager()
		{
			return formManager_;
		}

		protected virtual FormManagerBase CreateFormManager()
		{
			return new BaseFormManager();
		}

		public virtual void Awake()
		{
			SurfaceManagerBase surfaceManager = new SurfaceManagerBase();
			surfaceManager.AddSurface(new SurfaceBase());
			new Canvas(screenWidth_, screenHeight_, surfaceManager);
			formManager_ = CreateFormManager();
		}

		public void Update()
		{
			RunUiCalls();
			formManager_.Execute();
		}

		public void OnRenderObject()
		{
			formManager_.OnDraw();
			MaterialManager.GetInstance().RemoveInvalidMaterials();
			totalFrames_++;
		}
	}
}
