using bririlin.unity.util;

namespace system.friend.ui
{
	/// <summary>A friend, or a friend request not yet completed.</summary>
	public class Friend
	{
		public const int STATE_COMPLETED = 1;

		public SecureString friendId_;
		public SecureInt state_;
	}
}
