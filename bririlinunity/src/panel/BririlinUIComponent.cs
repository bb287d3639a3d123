/*
 * Holds the components of an input panel and shows them through one native dialog call. A panel
 * subclass adds a Label, a TextBox and two Buttons, then calls Show. Show passes their text, the
 * text box's input mode and maximum length, and both button labels to the native plugin. The
 * entered text is written back into the TextBox, and ComponentAction is called for whichever
 * button the returned result selects.
 */
using System;
using bririlin.unity.util;

namespace bririlin.unity.panel
{
	public class Component
	{
	}

    public class Button : Component
    {
        public string label_;

        public Button(string text) : base()
        {
            label_ = Language.TranslateSoftLabel(Language.TranslateText(text));
        }

        public int GetWidth()
        {
            return 60; // temporary
        }

        public int GetHeight()
        {
            return 12; // temporary
        }

        public void SetLocation(int x, int y)
        {
        }

        public void SetEnabled(bool enable)
        {
        }
    }
    
    public abstract class FepPanel
	{
		public const int SOFT_KEY_1 = 0;
		public const int SOFT_KEY_2 = 1;
		
		public const int BUTTON_PRESSED = 1;
		public const int SELECTION_CHANGED = 2;
		public const int TEXT_CHANGED = 3;
		
        private Label label_;
        private TextBox text_;
        private Button btn1_;
        private Button btn2_;
		
		public FepPanel()
		{
		}

        public abstract void ComponentAction(Component c, int type, int param);

		public void SetLayoutManager(object obj)
		{
		}
		
		public void SetComponentListener(object obj)
		{
		}
	
		public void SetSoftLabel(int key, string text)
		{
		}
		
		public int GetWidth()
		{
			return 240; // temporary
		}
	
		public int GetHeight()
		{
			return 240; // temporary
		}

        /// <summary>
        /// Keeps one Label and one TextBox, the latest added of each; the first Button becomes
        /// btn1_ and every later one replaces btn2_.
        /// </summary>
        public void Add(Component component)
        {
            if (component is Label) {
                label_ = (Label) component;
            }
            if (component is TextBox) {
                text_ = (TextBox) component;
            }
            if (component is Button) {
                if (btn1_ == null)
                    btn1_ = (Button) component;
                else
                    btn2_ = (Button) component;
            }
        }

        /// <summary>
        /// The Label, the TextBox and both buttons must have been added first, as each is
        /// dereferenced. A non-null first entry of the native result selects btn1_, otherwise
        /// btn2_; the second entry replaces the text box text.
        /// </summary>
        public void Show()
        {
            string[] ret = native.BririlinPlugin.ShowFepPanel(label_.text_, text_.text_, text_.mode_,
                btn1_.label_, btn2_.label_, text_.maxLength_);
            text_.text_ = ret[1];

            if (ret[0] != null) {
                ComponentAction(btn1_, BUTTON_PRESSED, 0);
            } else {
                ComponentAction(btn2_, BUTTON_PRESSED, 0);
            }
        }

        /// <summary>
        /// Counts each character for which IsSimpleChara holds as 1 and every other character as 2;
        /// for example, one 0x41 and one 0x3042 give 3.
        /// </summary>
        protected int GetStringLength(string s)
        {
            int length = 0;
            for (int i = 0; i < java.lang.StringEx.Length(s); i ++) {
                if (IsSimpleChara(java.lang.StringEx.CharAt(s, i)))
                    length ++;
                else
                    length += 2;
            }
            return length;
        }

        private bool IsSimpleChara(char c)
        {
            // True for 0x20 to 0x7E and for 0xFF61 to 0xFF9F; 0xFF60 itself is excluded by the
            // strict comparison.
            return (0x20 <= c && c < 0x7F) || (0xFF60 < c && c <= 0xFF9F);
        }

        public class Display
        {
            public static void SetCurrent(FepPanel panel)
            {
            }

            public static void SetCurrent(bririlin.unity.ui.Canvas canvas)
            {
            }
        }
    }
    
	public class Label : Component
	{
        public string text_;

        public Label() : base()
        {
            text_ = "";
        }

        public Label(string text) : base()
        {
            text_ = Language.TranslateText(text);
        }

        public int GetWidth()
        {
            return 240; // temporary
        }

        public int GetHeight()
        {
            return 12; // temporary
        }

        public void SetLocation(int x, int y)
        {
        }

        public void SetText(string text)
        {
        }
    }
    
	public class TextBox : Component
	{
		public const int DISPLAY_ANY      = 0;
		public const int DISPLAY_PASSWORD = 0;
		public const int NUMBER           = 0;
		public const int ALPHA            = 1;
		public const int KANA             = 2;

        public string text_;
        public int columns_;
        public int mode_;
        public int maxLength_;

		public TextBox(string text, int columns, int rows, int mode) : base()
		{
			text_     = StringUtil.Replace(text, "\b", "");
			columns_ = columns;
            // The starting input mode is KANA whatever mode is passed in; only SetInputMode
            // changes it, and Show hands it to the native dialog.
            mode_ = KANA;
		}
		
		public int GetWidth()
		{
            return 240; // temporary
		}

		public int GetHeight()
		{
            return 12; // temporary
        }

		public void SetLocation(int x, int y)
		{
		}
		
		public void SetInputMode(int mode)
		{
			mode_ = mode;
		}

		public void SetMaxLength(int length)
		{
			maxLength_ = length;
		}

		public String GetText()
		{
            return text_;
        }
    }
}
