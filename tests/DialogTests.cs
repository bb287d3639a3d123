using System;
using System.Collections.Generic;
using bririlin.unity.input.constant;
using bririlin.unity.native;
using bririlin.unity.surface;
using bririlin.unity.ui;
using data;
using form;
using main;
using Xunit;

namespace Tests
{
	/// <summary>The dialogs' frame, run on the game's start with its data and a new game.</summary>
	public class DialogTests : GameTest
	{
		private const int SOFT2 = 4194304;

		private readonly Queue<string> answers_ = new Queue<string>();

		public DialogTests()
		{
			BririlinPlugin.ask_ = prompt => answers_.Count > 0 ? answers_.Dequeue() : null;
		}

		public override void Dispose()
		{
			BririlinPlugin.ask_ = prompt => null;
			base.Dispose();
		}

		private void Tap(float x, float y)
		{
			SurfaceManagerBase surfaces = Canvas.GetInstance().GetSurfaceManager();
			float[] pos = { x, y };
			app_.PostInput(() => surfaces.OnTouch(new MotionEvent(MotionEvent.ACTION_DOWN, new[] { 0 }, pos, null)));
			app_.PostInput(() => surfaces.OnTouch(new MotionEvent(MotionEvent.ACTION_UP, new[] { 0 }, pos, null)));
			TestApp.Frame(app_);
		}

		private SubForm Open(SubForm dialog)
		{
			app_.GetFormManager().Push(dialog);
			TestApp.Frame(app_);
			TestApp.Frame(app_);
			return dialog;
		}

		[Fact]
		public void MessageDialogReturnsTheChosenButton()
		{
			SubForm dialog = Open(SubForm.MakeDialog("続けますか？", SubForm.BUTTONSTR_HAI_IIE));
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("いいえ"));
			Key(KEY.Right);
			Key(KEY.Right);
			Assert.Equal(0, dialog.select_);
			Key(KEY.Left);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal(1, dialog.result_);
			Assert.Equal(SubForm.TYPE_KIYAKU, ((SubForm)app_.GetFormManager().GetTopForm()).type_);
		}

		[Fact]
		public void ATapOnTheLabelOfNoAnswersNo()
		{
			SubForm dialog = Open(SubForm.MakeDialog("続けますか？", SubForm.BUTTONSTR_HAI_IIE));
			// "text X,Y "いいえ" …": a tap inside the drawn label.
			string[] xy = Canvas.GetInstance().GetFrame().Find(d => d.Contains("\"いいえ\"")).Trim().Split(' ')[1].Split(',');
			Tap(float.Parse(xy[0]) + 10, float.Parse(xy[1]) + 6);
			TestApp.Frame(app_);
			Assert.Equal(1, dialog.result_);
			Assert.Equal(SubForm.TYPE_KIYAKU, ((SubForm)app_.GetFormManager().GetTopForm()).type_);
		}

		[Fact]
		public void TapOnAButtonChoosesIt()
		{
			SubForm dialog = Open(SubForm.MakeNoMymenu("保存しました"));
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("保存しました"));
			Tap(120, 150);
			TestApp.Frame(app_);
			TestApp.Frame(app_);
			Assert.Equal(14, dialog.type_);
			Assert.Equal(0, dialog.result_);
			Assert.Equal(SubForm.TYPE_KIYAKU, ((SubForm)app_.GetFormManager().GetTopForm()).type_);
		}

		[Fact]
		public void TermsThenLeaderCreationRefusesAnEmptyNameAndStartsWithTheTypedOne()
		{
			TestApp.Frame(app_);
			SubForm terms = (SubForm)app_.GetFormManager().GetTopForm();
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("同意してスタート"));
			BririlinPlugin.opened_.Clear();
			Tap(160, 90);
			TestApp.Frame(app_);
			TestApp.Frame(app_);
			Assert.Contains(BririlinPlugin.opened_, url => url.Contains("kiyaku"));
			Assert.Same(terms, app_.GetFormManager().GetTopForm());
			Key(KEY.A);
			TestApp.Frame(app_);
			SubForm create = (SubForm)app_.GetFormManager().GetTopForm();
			Assert.Equal(SubForm.TYPE_CREATE_PC, create.type_);
			Assert.Equal(0, create.arg1_);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("リーダーの作成"));

			answers_.Enqueue("");
			Key(KEY.A);
			Assert.Equal("", create.chara_.name_);
			Key(KEY.Up);
			Key(KEY.A);
			Assert.Equal(0, create.page_);

			Key(KEY.Down);
			answers_.Enqueue("ソラ");
			Key(KEY.A);
			Assert.Equal("ソラ", create.chara_.name_);
			Assert.Equal("ソラ", create.chara_.omit_);
			Key(KEY.Up);
			Key(KEY.Up);
			int job = create.qlist1_[2][(create.clist1_[0][4][1] + 1) % create.qlist1_[2].Length];
			Key(KEY.Right);
			Key(KEY.Down);
			Key(KEY.A);
			Assert.Equal(1, create.page_);

			Key(KEY.Up);
			Key(KEY.A);
			Assert.Equal(1, create.page_);
			Key(KEY.Down);
			Key(KEY.Down);
			short power = create.chara_.status_[0];
			for (int i = 0; i < SubForm.CREATEPC_POINTS; i++)
			{
				Key(KEY.Right);
			}
			Assert.Equal(0, create.value1_);
			Assert.Equal(SubForm.CREATEPC_POINTS, create.clist1_[1][1][2]);
			Assert.Contains(Canvas.GetInstance().GetFrame(), d => d.Contains("ゲームを開始する"));
			Key(KEY.Up);
			Key(KEY.Up);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal("ソラ", create.chara_.name_);
			Assert.Equal(job, create.chara_.job_);
			Assert.Equal(1, create.chara_.jobRank_[job]);
			Assert.Equal(power + SubForm.CREATEPC_POINTS, create.chara_.status_[0]);
			Assert.Contains(create.chara_, apdat_.characters_);
			Assert.Same(apdat_.frmGame_, app_.GetFormManager().GetTopForm());
			// The base shows the leader at once, in the first 格納庫.
			Assert.Contains(apdat_.frmGame_.GetRoomObjects(1, 0), o => o.GetChara() == create.chara_);
		}

		[Fact]
		public void CreationBackGoesToThePreviousPageAndRandomRollsAgain()
		{
			TestApp.Frame(app_);
			Key(KEY.A);
			TestApp.Frame(app_);
			SubForm create = (SubForm)app_.GetFormManager().GetTopForm();
			Key(KEY.Up);
			Key(KEY.A);
			Assert.Equal(1, create.page_);
			Key(KEY.Down);
			Key(KEY.Right);
			Assert.Equal(SubForm.CREATEPC_POINTS - 1, create.value1_);
			Key(KEY.Up);
			Key(KEY.A);
			Assert.Equal(SubForm.CREATEPC_POINTS, create.value1_);
			Assert.Equal(0, create.clist1_[1][1][2]);
			foreach (int[] row in create.clist1_[1])
			{
				Assert.InRange(row[0] == 4 ? create.chara_.status_[row[1]] : SubForm.CREATEPC_STATUS_BASE, SubForm.CREATEPC_STATUS_BASE, SubForm.CREATEPC_STATUS_BASE + SubForm.CREATEPC_STATUS_ROLL - 1);
			}
			Key(SOFT2);
			Assert.Equal(0, create.page_);
			Assert.Equal(5, create.select_);
		}

		// The x, y of the first drawing of the kind ("text", "rect", "image") whose line holds s, as the frame prints it.
		private static float[] At(string kind, string s)
		{
			string line = Canvas.GetInstance().GetFrame().Find(d => d.TrimStart().StartsWith(kind + " ") && d.Contains(s));
			Assert.True(line != null, kind + " " + s + " in\n" + string.Join("\n", Canvas.GetInstance().GetFrame()));
			string[] xy = line.Trim().Split(' ')[1].Split(',');
			return new[] { float.Parse(xy[0]), float.Parse(xy[1]) };
		}

		[Fact]
		public void TheTitlesOfAShopThePostingsChoicesAndThePaintsAreInsideTheView()
		{
			Open(new SubForm(SubForm.TYPE_TOOL_SHOP));
			Assert.InRange(At("text", "\"道具屋\"")[1], 0, 240 - 12);
			SubForm require = Open(new SubForm(SubForm.TYPE_MERCENARY_REQUIRE));
			// 費用's three choices.
			Key(KEY.Down);
			Key(KEY.A);
			Assert.Equal(1, require.mode_);
			Assert.InRange(At("text", "\"傭兵募集\"")[1], 0, 240 - 12);
			// The paints' window, whose height a town's window shares.
			SubForm paint = new SubForm(SubForm.TYPE_PAINT_COLOR);
			paint.airplane_ = (game.Airplane)apdat_.airplanes_.ElementAt(0);
			Open(paint);
			Assert.InRange(At("text", "\"カラーの選択\"")[1], 0, 240 - 12);
		}

		[Fact]
		public void TheManualsTextsAndPictureLieInsideTheBoxUnderThem()
		{
			SubForm manual = Open(new SubForm(9));
			Key(KEY.A);
			// The box of a page: from x 37 and its top to x 203, y 202.
			float top = At("rect", "37,")[1];
			float[] text = At("text", "\"出撃");
			Assert.InRange(text[0], 37, 37 + 16);
			Assert.InRange(text[1], top, 202);
			while (manual.page_ < apdat_.manualTexts_.Length - 1)
			{
				Key(KEY.Right);
			}
			Assert.InRange(At("text", "このゲームについて")[1], At("rect", "37,")[1], 202);
			// The hangar's picture in its frame.
			string frame = Canvas.GetInstance().GetFrame().Find(d => d.TrimStart().StartsWith("frame ") && !d.Contains(" 37,"));
			Assert.InRange(float.Parse(frame.Trim().Split(' ')[1].Split(',')[0]), 37, 203);
		}

		[Fact]
		public void TheLeadersFigureStandsInsideTheCreationWindow()
		{
			TestApp.Frame(app_);
			Key(KEY.A);
			TestApp.Frame(app_);
			// The window is the first rectangle of its line colour; the pad's images (clipped to the whole screen) are not the view's.
			float[] window = At("rect", "#787878");
			string size = Canvas.GetInstance().GetFrame().Find(d => d.Contains("rect " + window[0] + "," + window[1] + " ")).Trim().Split(' ')[2];
			float bottom = window[1] + float.Parse(size.Split('x')[1]);
			foreach (string d in Canvas.GetInstance().GetFrame().FindAll(d => d.StartsWith("image ") && !d.Contains("clip(0,0 320x480)")))
			{
				string[] xy = d.Trim().Split(' ')[1].Split(',');
				if (float.Parse(xy[0]) > window[0] && float.Parse(xy[1]) > window[1])
				{
					Assert.True(float.Parse(xy[1]) + 16 <= bottom, d);
				}
			}
		}
	}
}
