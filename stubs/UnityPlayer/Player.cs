// Stand-in for the Unity player: it does the host's part and no more. It creates the start
// class that the scene would hold, calls Awake and Start, then for each frame Update and
// OnRenderObject, feeds the game the key presses of an input script and prints what each
// frame drew when it differs from the frame before, and each sound that the frame started or
// stopped ("sound play bgm01.ogg loop").
//
//   UnityPlayer [--start CLASS] [--resources DIR] [SCRIPT]
//
// The script (a file, or standard input) has one command a line:
//   key NAME      press and release a key (UP DOWN LEFT RIGHT FIRE SOFT1-SOFT4 NUM0-NUM9, or a number)
//   hold NAME     press a key and keep it down; release NAME lets it go
//   tap X Y       touch the screen at pixel X, Y and let go (the screen is UnityEngine.Screen's size)
//   wait N        run N frames (60 a second)
//   screen        print the last frame in full
//   hide / show   send the application to the back or bring it to the front
//   quit          ask the game to end (the game shows its quit confirmation)
// When the game shows a dialog or a text panel, the next line of the script is the answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using bririlin.unity.native;
using bririlin.unity.surface;
using bririlin.unity.ui;

namespace UnityPlayer
{
    public static class Player
    {
        private static readonly Dictionary<string, int> KEYS = new Dictionary<string, int>
        {
            { "LEFT", 65536 }, { "UP", 131072 }, { "RIGHT", 262144 }, { "DOWN", 524288 },
            { "FIRE", 1048576 }, { "SOFT1", 2097152 }, { "SOFT2", 4194304 }, { "SOFT3", 8388608 },
            { "SOFT4", 16777216 },
        };

        private static int frame_;
        private static List<string> shown_ = new List<string>();

        public static int Main(string[] args)
        {
            string start = "main.GameMain";
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--start") start = args[++i];
                else if (args[i] == "--resources") UnityEngine.Resources.root_ = args[++i];
                else script = args[i];
            }
            for (int n = 0; n <= 9; n++)
            {
                KEYS["NUM" + n] = 1 << n;
            }
            TextReader input = script == null ? Console.In : new StreamReader(script);
            BririlinPlugin.ask_ = prompt =>
            {
                string answer = input.ReadLine();
                Console.WriteLine("? " + prompt + " -> " + (answer ?? "(none)"));
                return answer;
            };

            Type type = Directory.GetFiles(AppContext.BaseDirectory, "*.dll")
                .Select(f => Assembly.LoadFrom(f).GetType(start)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                Console.Error.WriteLine("no start class " + start);
                return 2;
            }
            IApplication app = (IApplication)Activator.CreateInstance(type);
            Call(app, "Awake");
            Call(app, "Start");
            Frame(app);

            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0].StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                Canvas canvas = Canvas.GetInstance();
                switch (w[0])
                {
                case "key":
                    int key = Key(w[1]);
                    app.PostInput(() => canvas.KeyClick(key));
                    Frame(app);
                    break;
                case "hold":
                    int held = Key(w[1]);
                    app.PostInput(() => canvas.KeyDown(held, false));
                    Frame(app);
                    break;
                case "release":
                    int released = Key(w[1]);
                    app.PostInput(() => canvas.KeyUp(released));
                    Frame(app);
                    break;
                case "tap":
                    float[] pos = { float.Parse(w[1]), float.Parse(w[2]) };
                    SurfaceManagerBase surfaces = canvas.GetSurfaceManager();
                    app.PostInput(() => surfaces.OnTouch(new MotionEvent(MotionEvent.ACTION_DOWN, new[] { 0 }, pos, null)));
                    app.PostInput(() => surfaces.OnTouch(new MotionEvent(MotionEvent.ACTION_UP, new[] { 0 }, pos, null)));
                    Frame(app);
                    break;
                case "wait":
                    for (int n = int.Parse(w[1]); n > 0; n--) Frame(app);
                    break;
                case "screen":
                    Print(canvas.GetFrame());
                    break;
                case "hide":
                case "show":
                    app.SetVisible(w[0] == "show");
                    Frame(app);
                    break;
                case "quit":
                    app.GetFormManager().ShowTerminationDialog();
                    Frame(app);
                    Frame(app);
                    break;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
                }
                if (app.GetFormManager().GetFormsNum() == 0 && w[0] == "quit")
                {
                    Console.WriteLine("the game has ended");
                    break;
                }
            }
            return 0;
        }

        private static int Key(string name)
        {
            int value;
            return KEYS.TryGetValue(name.ToUpperInvariant(), out value) ? value : int.Parse(name);
        }

        private static void Call(object app, string name)
        {
            MethodInfo m = app.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m != null)
            {
                m.Invoke(app, null);
            }
        }

        private static void Frame(IApplication app)
        {
            // Frames come at a device's pace (the game's target frame rate, 60 a second unless it
            // sets another), so that its worker threads (connections, loading) take as many frames
            // as they would on one.
            System.Threading.Thread.Sleep(1000 / UnityEngine.Application.targetFrameRate);
            frame_++;
            Call(app, "Update");
            Call(app, "OnRenderObject");
            List<string> drawn = Canvas.GetInstance().GetFrame();
            if (!drawn.SequenceEqual(shown_))
            {
                Console.WriteLine("frame " + frame_ + ":");
                Print(drawn);
                shown_ = drawn;
            }
            lock (UnityEngine.AudioSource.played_)
            {
                foreach (string played in UnityEngine.AudioSource.played_)
                {
                    Console.WriteLine("sound " + played);
                }
                UnityEngine.AudioSource.played_.Clear();
            }
        }

        private static void Print(List<string> drawn)
        {
            foreach (string d in drawn)
            {
                Console.WriteLine("  " + d);
            }
        }
    }
}
