// Stand-in for the Unity engine: Resources.Load reads plain files from the game's resource folder.
// The folder is set with Resources.root_; by default it is the game's resource folder that its build
// copies beside the program.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes;

        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }
    }

    public static class Resources
    {
        public static readonly string DEFAULT_ROOT = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The game's own resource folder, which its build copies beside the program, unless set.</summary>
        public static string root_ = DEFAULT_ROOT;

        /// <summary>
        /// Loads the file at the path, or, as Unity does for paths without an extension, the one
        /// file whose name is the path plus an extension. Null when there is none.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(root_, path);
            if (!File.Exists(file))
            {
                string dir = Path.GetDirectoryName(file);
                if (!Directory.Exists(dir))
                {
                    return null;
                }
                string[] found = Directory.GetFiles(dir, Path.GetFileName(file) + ".*");
                if (found.Length == 0)
                {
                    return null;
                }
                file = found[0];
            }
            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }

        public static void UnloadAsset(Object asset)
        {
            Object.Destroy(asset);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer,
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unityplayer");
        /// <summary>The frames a second the player runs at.</summary>
        public static int targetFrameRate = 60;

        /// <summary>
        /// Writes the screen as a PNG file. Nothing is rendered, so the picture is blank. A
        /// relative name is taken from the working folder, or on Android and iOS from
        /// persistentDataPath.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            if (!Path.IsPathRooted(filename) && (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer))
            {
                filename = Path.Combine(persistentDataPath, filename);
            }
            File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        }
    }
}
