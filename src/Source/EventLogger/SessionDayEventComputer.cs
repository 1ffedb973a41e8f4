/*
 * Logs one sessions-per-day event through TSPlugin for the given session count.
 */
using UnityEngine;

namespace Source.EventLogger 
{
	public class SessionDayEventComputer : IResultEventComputer 
	{
		public void LogEvent(int parameter)
		{
			// Only the values 1 to 4 have their own event, and any other value, including 0 or a
			// negative one, logs the 5pp event.
			if (parameter == 1)
			{
				TSPlugin.Instance.LogEvent("sessions-per-day-1", false);
			}
			else if (parameter == 2)
			{
				TSPlugin.Instance.LogEvent("sessions-per-day-2", false);
			}
			else if (parameter == 3)
			{
				TSPlugin.Instance.LogEvent("sessions-per-day-3", false);
			}
			else if (parameter == 4)
			{
				TSPlugin.Instance.LogEvent("sessions-per-day-4", false);
			}
			else 
			{
				TSPlugin.Instance.LogEvent("sessions-per-day-5pp", false);
			}
		}
	}
}
