// Stand-in for the device's native plugin (the IME text panel and message boxes of the OS).
// The host answers for the player through ask_: it is given a prompt and returns the player's
// answer, or null when the player gives none.
using System;

namespace bririlin.unity.native
{
    public static class BririlinPlugin
    {
        public static Func<string, string> ask_ = prompt => null;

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
    }
}
