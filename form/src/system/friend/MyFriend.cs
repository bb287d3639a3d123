using System;
using bririlin.unity.system;
using bririlin.unity.util;
using java.lang;
using system.friend.ui;

namespace system.friend
{
	/// <summary>
	/// The friend server: the player's registration (friSave_ strs[0] the team name registered,
	/// strs[1] the friend name) and the list of friends and requests.
	/// </summary>
	public class MyFriend
	{
		private static MyFriend instance_;

		public SaveData friSave_ = new SaveData(2, 0, 2, 0, 0);
		public java.util.Vector friendList_ = new java.util.Vector();

		public static MyFriend GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new MyFriend();
			}
			return instance_;
		}

		/// <summary>The player's id, the same on the friend and game servers.</summary>
		public string GetFriendID()
		{
			return BririlinService.GetInstance().GetFriendId();
		}

		public void SetFriendName(string name)
		{
			friSave_.strs[1] = name;
		}

		public bool CheckRegistFriend()
		{
			return friSave_.strs[0].Length() > 0;
		}

		/// <summary>The friend or request of the team with this friend id, or null.</summary>
		public Friend GetFriend(long friendId)
		{
			for (int i = 0; i < friendList_.Size(); i++)
			{
				Friend friend = (Friend)friendList_.ElementAt(i);
				if (JLong.ParseLong(friend.friendId_.Get()) == friendId)
				{
					return friend;
				}
			}
			return null;
		}

		/// <summary>Registers the team name with the friend server.</summary>
		public void CgiRegistFriend(string teamName, int value)
		{
			ReadFriends(BririlinService.GetInstance().Connect("friend/regist", "name=" + Uri.EscapeDataString(teamName) + "&value=" + value, ""));
			friSave_.strs[0] = teamName;
		}

		/// <summary>Sends a friend request to the team with this friend id.</summary>
		public void CgiApplyFriend(long friendId)
		{
			ReadFriends(BririlinService.GetInstance().Connect("friend/apply", "to=" + friendId, ""));
		}

		/// <summary>The registration and the friends, kept with the game save.</summary>
		public void Write(java.io.ByteArrayOutputStream output)
		{
			StreamUtil.Write(output, friSave_.ToByteArray(), true);
			StreamUtil.WriteInt(output, friendList_.Size());
			for (int i = 0; i < friendList_.Size(); i++)
			{
				Friend friend = (Friend)friendList_.ElementAt(i);
				StreamUtil.WriteString(output, friend.friendId_.Get());
				StreamUtil.WriteInt(output, friend.state_);
			}
		}

		/// <summary>Reads back what Write wrote; a save from before it keeps none.</summary>
		public void Read(java.io.ByteArrayInputStream input)
		{
			friendList_.RemoveAllElements();
			if (input.Available() == 0)
			{
				return;
			}
			friSave_ = new SaveData(StreamUtil.ReadBytes(input));
			for (int n = StreamUtil.ReadInt(input); n > 0; n--)
			{
				Friend friend = new Friend();
				friend.friendId_ = StreamUtil.ReadString(input);
				friend.state_ = StreamUtil.ReadInt(input);
				friendList_.AddElement(friend);
			}
		}

		/// <summary>The server's reply "friend id state" a line becomes friendList_.</summary>
		private void ReadFriends(byte[] reply)
		{
			friendList_.RemoveAllElements();
			foreach (string line in System.Text.Encoding.UTF8.GetString(reply).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] cells = line.Split(' ');
				Friend friend = new Friend();
				friend.friendId_ = cells[0];
				friend.state_ = JInteger.ParseInt(cells[1]);
				friendList_.AddElement(friend);
			}
		}
	}
}
