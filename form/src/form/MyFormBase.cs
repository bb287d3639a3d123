using System.Collections.Generic;
using System.Globalization;
using bririlin.unity.form;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using surface;

namespace form
{
	/// <summary>
	/// A screen of this game: it reaches the game data, the canvas, the game view and the form
	/// manager, and opens and closes forms and message dialogs above itself.
	/// </summary>
	public class MyFormBase : FormBase
	{
		public AppData apdat_;
		public Canvas canvas_;
		public GameView view_;
		public FormManager formMan_;
		/// <summary>The dialog whose answer this form waits for.</summary>
		public SubForm dialog_;
		public int loopCounter_;

		private readonly Dictionary<int, int> touchValues_ = new Dictionary<int, int>();

		public MyFormBase(int id)
			: base(id)
		{
			apdat_ = AppData.GetInstance();
			canvas_ = Canvas.GetInstance();
			view_ = GameView.GetInstance();
			formMan_ = FormManager.GetInstance();
		}

		public override bool Update()
		{
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			return true;
		}

		/// <summary>Opens the form just above this one.</summary>
		public bool Push(FormBase form)
		{
			return formMan_.Push(this, form);
		}

		public bool Push(string message)
		{
			return Push(SubForm.MakeDialog(message));
		}

		/// <summary>Asks with the buttons (separated by tabs); the answer comes back in dialog_.</summary>
		public bool Push(string message, string buttons)
		{
			dialog_ = SubForm.MakeDialog(message, buttons);
			return Push(dialog_);
		}

		public bool Pop()
		{
			return formMan_.Pop(this);
		}

		public void SetSoftLabel(string left, string right)
		{
			SetSoftLabel(left, right, null, null);
		}

		/// <summary>The labels show at once while this form is on top, otherwise when it comes up.</summary>
		public void SetSoftLabel(string left, string right, string label3, string label4)
		{
			leftSoftLabel_ = left;
			rightSoftLabel_ = right;
			softLabel3_ = label3;
			softLabel4_ = label4;
			if (formManager_ != null && formManager_.GetTopForm() == this)
			{
				canvas_.SetSoftLabel(left, right, label3, label4);
			}
		}

		/// <summary>
		/// The value that a touch of the kind (the high 16 bits of type) reads or sets, such as the
		/// row a list's cursor is on; index is the touched row.
		/// </summary>
		public virtual int GetTouchValue(int type, int index)
		{
			int value;
			touchValues_.TryGetValue(type & unchecked((int)0xffff0000), out value);
			return value;
		}

		public virtual void SetTouchValue(int type, int value)
		{
			touchValues_[type & unchecked((int)0xffff0000)] = value;
		}

		public static string LT(string text)
		{
			return Language.TranslateText(text);
		}

		/// <summary>args holds the values for &lt;0&gt;, &lt;1&gt;... separated by tabs.</summary>
		public static string LT(string text, object args)
		{
			return StringUtil.Replace(LT(text), args == null ? null : args.ToString());
		}

		public static bool Jp()
		{
			return Language.Japanese();
		}

		public static string Comma(long value)
		{
			return value.ToString("#,0", CultureInfo.InvariantCulture);
		}

		public static string YEN(long value)
		{
			return Comma(value) + "円";
		}

		public static string Format(long value, int length)
		{
			return Format(value, length, ' ');
		}

		/// <summary>The number right-aligned in length characters, filled with pad.</summary>
		public static string Format(long value, int length, char pad)
		{
			return value.ToString(CultureInfo.InvariantCulture).PadLeft(length, pad);
		}

		/// <summary>The y of the line above a window's box, given the box's top.</summary>
		public static int GetBoxHeaderY(int boxTop)
		{
			return boxTop - 18;
		}

		/// <summary>The y of the line below a window's box, given the box's bottom.</summary>
		public static int GetBoxFooterY(int boxBottom)
		{
			return boxBottom + 5;
		}
	}
}
