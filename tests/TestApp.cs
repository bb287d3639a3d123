using System.IO;
using bririlin.unity.ui;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the framework as the player does, and runs its frames.</summary>
    public static class TestApp
    {
        public static BririlinApp Start()
        {
            BririlinApp app = new BririlinApp();
            app.Awake();
            return app;
        }

        public static void Frame(BririlinApp app)
        {
            app.Update();
            app.OnRenderObject();
        }

        /// <summary>A new empty resource folder for UnityEngine.Resources.</summary>
        public static string Resources()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bririlin-tests-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "Data"));
            UnityEngine.Resources.root_ = dir;
            return dir;
        }
    }
}
