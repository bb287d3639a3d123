// Stand-in for the device's native plugin (the IME text panel and message boxes of the OS, the
// browser, the SD card and the battery). The host answers for the player through ask_: it is
// given a prompt and returns the player's answer, or null when the player gives none. The device
// is a plugged-in one: its battery is full and charging.
using System;
using System.IO;

namespace bririlin.unity.native
{
    public static class BririlinPlugin
    {
        public static Func<string, string> ask_ = prompt => null;

        public static int batteryLevel_ = 100;
        public static bool charging_ = true;

        /// <summary>
        /// The text panel: [0] is non-null when the player pressed the first button, [1] is the
        /// text, cut to maxLength. With no answer the panel is cancelled and the text kept.
        /// </summary>
        public static string[] ShowFepPanel(string label, string text, int mode, string button1, string button2, int maxLength)
        {
            string answer = ask_("text " + label + " [" + button1 + "/" + button2 + "]: " + text);
            if (answer == null)
            {
                return new string[] { null, text };
            }
            if (maxLength > 0 && answer.Length > maxLength)
            {
                answer = answer.Substring(0, maxLength);
            }
            return new string[] { button1, answer };
        }

        /// <summary>A message box: 4 when the player answers yes, 8 otherwise.</summary>
        public static int ShowDialog(int type, string title, string text)
        {
            string answer = ask_("dialog " + title + ": " + text + " [yes/no]");
            return answer != null && answer.Trim() == "yes" ? 4 : 8;
        }

        /// <summary>The browser opens http and https pages only.</summary>
        public static bool OpenBrowser(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                return false;
            }
            return true;
        }

        /// <summary>The release of the device's OS, such as "6.8.0".</summary>
        public static string GetRelease()
        {
            return Environment.OSVersion.Version.ToString();
        }

        /// <summary>Saves the data as a new file, named by the time, under the data path.</summary>
        public static void SaveToSd(string ext, byte[] data)
        {
            string dir = UnityEngine.Application.persistentDataPath;
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + "." + ext), data);
        }

        /// <summary>The battery's charge in percent.</summary>
        public static int GetBatteryLevel()
        {
            return batteryLevel_;
        }

        public static bool IsBatteryCharging()
        {
            return charging_;
        }
    }
}
