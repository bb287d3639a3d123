/*
 * Drives the SubForm dialogs of a new game with simulated keys, taps and queued text answers
 * through the GameTest helpers, then reads the dialogs' fields and the drawn frame. The message
 * dialog tests check cursor movement, the stored result and that the terms dialog (TYPE_KIYAKU) is
 * on top again after the dialog closes. The creation tests go from the terms to leader creation
 * (TYPE_CREATE_PC). There they cover name entry, job choice, spending status points, re-rolling,
 * going back a page and the game form taking over.
 */
using System;
using System.Collections.Generic;
using bririlin.unity.input.constant;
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
		[Fact]
		public void MessageDialogReturnsTheChosenButton()
		{
			SubForm dialog = Open(SubForm.MakeDialog("続けますか？", SubForm.BUTTONSTR_HAI_IIE));
			Assert.True(Shows("いいえ"));
			// Two Rights leave select_ at 0, so the cursor wraps among the two buttons. Left then
			// moves to the other button, and A records result_ 1.
			Key(KEY.Right);
			Key(KEY.Right);
			Assert.Equal(0, dialog.select_);
			Key(KEY.Left);
			Key(KEY.A);
			// One more frame lets the closed dialog leave the stack before the top form is
			// checked.
			TestApp.Frame(app_);
			Assert.Equal(1, dialog.result_);
			Assert.Equal(SubForm.TYPE_KIYAKU, TopType());
		}

		[Fact]
		public void ATapOnTheLabelOfNoAnswersNo()
		{
			SubForm dialog = Open(SubForm.MakeDialog("続けますか？", SubForm.BUTTONSTR_HAI_IIE));
			// "text X,Y "いいえ" …": a tap inside the drawn label.
			string[] xy = Canvas.GetInstance().GetFrame().Find(d => d.Contains("\"いいえ\"")).Trim().Split(' ')[1].Split(',');
			// The label's drawn position plus a small offset puts the tap inside the label's text.
			Tap(float.Parse(xy[0]) + 10, float.Parse(xy[1]) + 6);
			TestApp.Frame(app_);
			Assert.Equal(1, dialog.result_);
			Assert.Equal(SubForm.TYPE_KIYAKU, TopType());
		}

		[Fact]
		public void TermsThenLeaderCreationRefusesAnEmptyNameAndStartsWithTheTypedOne()
		{
			// The first frame of a new game puts the terms on top.
			TestApp.Frame(app_);
			SubForm terms = Top();
			Assert.True(Shows("同意してスタート"));
			// A tap on the terms' link leaves them on top.
			Tap(160, 90);
			Frames(2);
			Assert.Same(terms, TopForm());
			// A on the terms opens leader creation, with arg1_ 0.
			Key(KEY.A);
			TestApp.Frame(app_);
			SubForm create = Top();
			Assert.Equal(SubForm.TYPE_CREATE_PC, create.type_);
			Assert.Equal(0, create.arg1_);
			Assert.True(Shows("リーダーの作成"));

			// An empty name must not move creation past page 0.
			EnterNameAndGoOn("");
			Assert.Equal(("", 0), (create.chara_.name_, create.page_));

			Key(KEY.Down);
			// The queued answer is what the name prompt opened by A takes; it sets both name_ and
			// omit_.
			answers_.Enqueue("ソラ");
			Key(KEY.A);
			Assert.Equal("ソラ", create.chara_.name_);
			Assert.Equal("ソラ", create.chara_.omit_);
			Key(KEY.Up);
			Key(KEY.Up);
			// The expected job is the qlist1_[2] entry after the one that clist1_[0][4][1] points
			// at, wrapping with the modulo; the Right below steps to it.
			int job = create.qlist1_[2][(create.clist1_[0][4][1] + 1) % create.qlist1_[2].Length];
			Key(KEY.Right);
			Key(KEY.Down);
			Key(KEY.A);
			Assert.Equal(1, create.page_);

			// Up then A on page 1 re-rolls the statuses, as the next test shows, and stays on page
			// 1.
			Key(KEY.Up);
			Key(KEY.A);
			Assert.Equal(1, create.page_);
			Key(KEY.Down);
			Key(KEY.Down);
			// Power is read after the re-roll, so the final value must be exactly this plus every
			// point spent.
			short power = create.chara_.status_[0];
			for (int i = 0; i < SubForm.CREATEPC_POINTS; i++)
			{
				Key(KEY.Right);
			}
			// All points went to status 0: none are left in value1_, and clist1_[1][1][2] counts
			// them as spent.
			Assert.Equal(0, create.value1_);
			Assert.Equal(SubForm.CREATEPC_POINTS, create.clist1_[1][1][2]);
			Assert.True(Shows("ゲームを開始する"));
			Key(KEY.Up);
			Key(KEY.Up);
			Key(KEY.A);
			TestApp.Frame(app_);
			Assert.Equal("ソラ", create.chara_.name_);
			Assert.Equal(job, create.chara_.job_);
			Assert.Equal(1, create.chara_.jobRank_[job]);
			Assert.Equal(power + SubForm.CREATEPC_POINTS, create.chara_.status_[0]);
			Assert.Contains(create.chara_, apdat_.characters_);
			Assert.Same(apdat_.frmGame_, TopForm());
			// The base shows the leader at once, in the first 格納庫.
			Assert.Contains(apdat_.frmGame_.GetRoomObjects(1, 0), o => o.GetChara() == create.chara_);
		}

		[Fact]
		public void CreationBackGoesToThePreviousPageAndRandomRollsAgain()
		{
			TestApp.Frame(app_);
			Key(KEY.A);
			TestApp.Frame(app_);
			SubForm create = Top();
			// Up then A on the creation's first page moves to page 1, using the default name.
			Key(KEY.Up);
			Key(KEY.A);
			Assert.Equal(1, create.page_);
			Key(KEY.Down);
			Key(KEY.Right);
			Assert.Equal(SubForm.CREATEPC_POINTS - 1, create.value1_);
			// The re-roll refunds the one point already spent and clears its count.
			Key(KEY.Up);
			Key(KEY.A);
			Assert.Equal(SubForm.CREATEPC_POINTS, create.value1_);
			Assert.Equal(0, create.clist1_[1][1][2]);
			foreach (int[] row in create.clist1_[1])
			{
				// Only rows whose first value is 4 are checked against the character's status at
				// row[1]; every rolled value must lie from STATUS_BASE to STATUS_BASE +
				// STATUS_ROLL - 1.
				Assert.InRange(row[0] == 4 ? create.chara_.status_[row[1]] : SubForm.CREATEPC_STATUS_BASE, SubForm.CREATEPC_STATUS_BASE, SubForm.CREATEPC_STATUS_BASE + SubForm.CREATEPC_STATUS_ROLL - 1);
			}
			// SOFT2 goes back to page 0 with the cursor on entry 5.
			Key(SOFT2);
			Assert.Equal(0, create.page_);
			Assert.Equal(5, create.select_);
		}
	}
}
