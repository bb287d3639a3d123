using java.io;

namespace game
{
	/// <summary>An event waiting to run later, kept in the save.</summary>
	public class DelayEvent
	{
		/// <summary>A delay event holds no values yet, so it writes nothing.</summary>
		public void Serialize(ByteArrayOutputStream bout)
		{
		}
	}
}
