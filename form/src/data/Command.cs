/*
 * Numbers passed to IsPushSoftLabel to test which soft label was pushed.
 */
namespace data
{
	/// <summary>Soft-label commands.</summary>
	public class Command
	{
		public const int RETURN = 3;
		public const int MENU = 5;
		public const int REMOVE = 12;
		public const int RANDOM = 40;
	}
}
