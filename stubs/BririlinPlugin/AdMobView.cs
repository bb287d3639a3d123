// Stand-in for the ad service: no ad is shown, so the ad takes no room on the screen.
namespace bririlin.unity.ad
{
    public static class AdMobView
    {
        public static int GetAdHeight()
        {
            return 0;
        }
    }
}
