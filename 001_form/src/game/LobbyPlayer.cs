using System;
using java.io;

namespace game
{
	/// <summary>A team waiting in the co-op lobby: its server record (friend id and number), name and members.</summary>
	public class LobbyPlayer
	{
		public int friendId_;
		public int number_;
		public string teamName_;
		public data.Character[] members_;

		public void Serialize(ByteArrayOutputStream bout)
		{
			throw new NotImplementedException();
		}
	}
}
