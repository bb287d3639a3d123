/*
 * The shape of Java's Runnable: one Run method with no arguments.
 */
namespace java.lang
{
	public interface JRunnable
	{
		void Run();
	}
}
