using System;
using java.io;

namespace game
{
	/// <summary>An event waiting to run later, kept in the save.</summary>
	public class DelayEvent
	{
		public void Serialize(ByteArrayOutputStream bout)
		{
			throw new NotImplementedException();
		}
	}
}
