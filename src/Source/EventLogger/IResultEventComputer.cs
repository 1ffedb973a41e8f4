/*
 * Contract for logging an event from a single integer parameter.
 */
namespace Source.EventLogger
{
	public interface IResultEventComputer
	{
		void LogEvent(int parameter);
	}
}
