using bririlin.unity.ui;
using bririlin.unity.util;

namespace system.form
{
	public class FriendForm
	{
		/// <summary>The pictures of the friends' screens.</summary>
		public static ResourceManager resFriend_;

		/// <summary>Loads the pictures once, from the archive "friend".</summary>
		public static void LoadResource()
		{
			if (resFriend_ != null)
			{
				return;
			}
			resFriend_ = new ResourceManager();
			resFriend_.Load(new JarInflater("friend"));
		}
	}
}
