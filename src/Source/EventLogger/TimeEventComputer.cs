/*
 * Logs one time-per-run event through TSPlugin, using 20-wide buckets up to 100.
 */
using UnityEngine;

namespace Source.EventLogger 
{
	public class TimeEventComputer : IResultEventComputer 
	{
		public void LogEvent(int parameter)
		{
			// Each bucket includes its top value, so 40 logs 21-40 and 41 logs 41-60, and anything
			// above 100 logs 101pp.
			if (parameter <= 20)
			{
				TSPlugin.Instance.LogEvent("time-per-run-1-20", false);
			}
			else if (parameter > 20 && parameter <= 40)
			{
				TSPlugin.Instance.LogEvent("time-per-run-21-40", false);
			}
			else if (parameter > 40 && parameter <= 60)
			{
				TSPlugin.Instance.LogEvent("time-per-run-41-60", false);
			}
			else if (parameter > 60 && parameter <= 80)
			{
				TSPlugin.Instance.LogEvent("time-per-run-61-80", false);
			}
			else if (parameter > 80 && parameter <= 100)
			{
				TSPlugin.Instance.LogEvent("time-per-run-81-100", false);
			}
			else 
			{
				TSPlugin.Instance.LogEvent("time-per-run-101pp", false);
			}
		}
	}
}
