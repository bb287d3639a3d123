// Stand-in for the Unity engine: the device's screen, a portrait one that shows the 320x240
// canvas at its own size with room below it.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3,
    }

    public static class Screen
    {
        public static int width = 320;
        public static int height = 480;

        public static ScreenOrientation orientation
        {
            get { return width > height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait; }
        }
    }
}
