using System;
using bririlin.unity.ui;

namespace system.form
{
	public class FriendForm
	{
		/// <summary>The pictures of the friends' screens.</summary>
		public static ResourceManager resFriend_;

		public static void LoadResource()
		{
			throw new NotImplementedException();
		}
	}
}
