using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using bririlin.unity.system;
using form;
using main;
using system;
using system.friend;
using Xunit;

namespace Tests
{
	/// <summary>The client of the game server against the server's stand-in on a free loopback port.</summary>
	public class OnlineTests : GameTest
	{
		private readonly GameServer.Server server_;
		private readonly string giftFile_ = System.IO.Path.GetTempFileName();

		public OnlineTests()
		{
			// A started game with its leader, which the service's save goes with.
			apdat_.NewGame();
			data.Character leader = new data.Character(apdat_.characters_.Length) { type_ = 3, name_ = "ルイ", level_ = 2, state_ = 2 };
			apdat_.AddNewCharacter(leader);
			apdat_.battleTeam_[0] = leader;
			System.IO.File.WriteAllText(giftFile_, "SPRING\tmedal,300\n");
			int port = FreePort();
			server_ = new GameServer.Server(port, giftFile_);
			server_.Start();
			Environment.SetEnvironmentVariable("BRIRILIN_SERVER", "http://127.0.0.1:" + port + "/");
			Player(null);
		}

		public override void Dispose()
		{
			server_.Stop();
			Environment.SetEnvironmentVariable("BRIRILIN_SERVER", null);
			Player(null);
			bririlin.unity.io.Http.errorCode_ = 0;
			base.Dispose();
		}

		private static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>Another game on this machine: the service and the friends as its save holds them (null: a new game).</summary>
		private static void Player(byte[] save)
		{
			typeof(BririlinService).GetField("instance_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(MyFriend).GetField("instance_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			if (save != null)
			{
				BririlinService.GetInstance().ReadGame(save);
			}
		}

		private SubForm Run(int mode, Action<SubForm> set = null)
		{
			SubForm form = new SubForm(0);
			form.thMode_ = mode;
			set?.Invoke(form);
			form.Run();
			return form;
		}

		[Fact]
		public void TwoGamesFindEachOthersRecordAndBecomeFriends()
		{
			Assert.Equal(2, Run(3, f => f.text_ = "あおぞら").thState_);
			BririlinService ser = BririlinService.GetInstance();
			byte[] saveA = ser.WriteGame();
			int a = ser.GetFriendIdInt();
			GameDataRecord rec = new GameDataRecord(1);
			rec.Add("fv", 12L);
			rec.Add("bullets", 30L);
			rec.Add("is_alive", 1L);
			rec.Add("chara_code", (long)data.Character.UPLOAD_CODE);
			rec.Add("plane_code", 2L);
			rec.Add("d0", new byte[] { 1, 2, 3 });
			ser.ConnectGameData(rec);

			Player(null);
			Assert.Equal(2, Run(3, f => f.text_ = "ゆうやけ").thState_);
			int b = BririlinService.GetInstance().GetFriendIdInt();
			Assert.NotEqual(a, b);
			GameDataRecord[] found = BririlinService.GetInstance().ConnectGameDataSearch("friendid, number, fv, t_user.name"
				, "pid=" + bririlin.common.cfg.Config.PID + ", ban=0, is_alive=1, reg_friend=1, chara_code=" + data.Character.UPLOAD_CODE + ", plane_code=2"
				, null, "fv", 10, 5, 20, "30,30", 0);
			Assert.Single(found);
			Assert.Equal(new long[] { a, 1, 12 }, new[] { found[0].GetFriendId(), found[0].GetNumber(), found[0].GetValue("fv") });
			Assert.Equal(apdat_.GetTeamName("あおぞら"), found[0].GetString("t_user.name"));
			// Hiring a's pilot: what mode 5 adds to the owner's record.
			GameDataRecord pay = new GameDataRecord(a, 1);
			pay.Add("mercenary", "mercenary+1");
			pay.Add("gift_medal", "gift_medal+300");
			BririlinService.GetInstance().ConnectGameData(pay);
			BririlinService.GetInstance().ConnectGameData(pay);
			data.Character pilot = new data.Character(-1);
			pilot.belongTeamId_ = a;
			Run(7, f => f.chara_ = pilot);
			Assert.False(apdat_.CheckFriend(a));
			byte[] saveB = BririlinService.GetInstance().WriteGame();

			Player(saveA);
			GameDataRecord own = new GameDataRecord(1);
			own.Add("gift_medal");
			own.Add("mercenary");
			own.Add("d0");
			BririlinService.GetInstance().ConnectGameData(own);
			Assert.Equal(new long[] { 600, 2 }, new[] { own.GetValue("gift_medal"), own.GetValue("mercenary") });
			Assert.Equal(new byte[] { 1, 2, 3 }, own.GetData("d0"));
			pilot.belongTeamId_ = b;
			Run(7, f => f.chara_ = pilot);
			Assert.True(apdat_.CheckFriend(b));
		}

		[Fact]
		public void LobbyListsAPostedTeamAndThePosterSeesItsPartner()
		{
			data.StageData stage = new data.StageData { stageNo_ = 3 };
			Run(3, f => f.text_ = "あおぞら");
			Assert.Equal(2, Run(14, f => f.stage_ = stage).thState_);
			Run(16);
			byte[] saveA = BririlinService.GetInstance().WriteGame();
			int a = BririlinService.GetInstance().GetFriendIdInt();

			Player(null);
			Run(3, f => f.text_ = "ゆうやけ");
			object[] lobby = (object[])Run(14, f => f.stage_ = stage).thResult_;
			GameDataRecord[] list = (GameDataRecord[])lobby[0];
			Assert.Single(list);
			game.LobbyPlayer host = new game.LobbyPlayer(list[0]);
			Assert.Equal((a, apdat_.GetTeamName("あおぞら"), 0), (host.friendId_, host.teamName_, host.members_.Length));
			// Joining as the partner, as battle's start does.
			GameDataRecord join = new GameDataRecord(a, 0);
			join.Add("signal_state", 2L);
			join.Add("coop", (long)BririlinService.GetInstance().GetFriendIdInt());
			BririlinService.GetInstance().ConnectGameData("t_gamedata_chal", join);
			int b = BririlinService.GetInstance().GetFriendIdInt();

			Player(saveA);
			GameDataRecord coop = (GameDataRecord)Run(19).thResult_;
			Assert.Equal((b, apdat_.GetTeamName("ゆうやけ")), (coop.GetFriendId(), coop.GetString("t_user.name")));
		}

		[Fact]
		public void GiftCodeIsGivenOnce()
		{
			Assert.Equal("medal,300", Encoding.UTF8.GetString((byte[])Run(22, f => f.password_ = "SPRING").compensation_));
			Assert.Empty((byte[])Run(22, f => f.password_ = "SPRING").compensation_);
		}

		[Fact]
		public void ScoreRegistersAndTheRankingListsIt()
		{
			Run(3, f => f.text_ = "あおぞら");
			SubForm form = Run(9, f => f.valueL1_ = 1200);
			// RankForm's registration reply: "rank|total" for today, the week, the month and all time.
			Assert.Equal("1|1,1|1,1|1,1|1", Encoding.UTF8.GetString((byte[])form.thResult_));
			string[] lines = Encoding.UTF8.GetString(BririlinService.GetInstance().ConnectRanking("0", "3", "-1")).Split('\n');
			Assert.Equal("0,-1", lines[0]);
			string[] row = lines[1].Split('|');
			Assert.Equal(new[] { "1", "1200" }, new[] { row[0], row[1] });
			Assert.Equal(apdat_.GetTeamName("あおぞら"), Encoding.UTF8.GetString(Convert.FromBase64String(row[2])));
		}

		[Fact]
		public void WithoutTheServerTheWorkerReportsTheConnectionError()
		{
			server_.Stop();
			SubForm form = Run(22, f => f.password_ = "SPRING");
			Assert.Equal(3, form.thState_);
			Assert.Equal(-1, bririlin.unity.io.Http.GetErrorCode());
			Assert.Equal("通信に失敗しました", apdat_.GetHttpErrorText());
		}
	}
}
