/*
 * Logs one day-coins-per-run event through TSPlugin, choosing the bucket that contains the coin
 * count.
 */
using UnityEngine;

namespace Source.EventLogger 
{
	public class CoinDayEventComputer : IResultEventComputer 
	{
		public void LogEvent(int parameter)
		{
			// Buckets are 100 wide up to 500, and zero or negative counts fall in the first one.
			// For example, 250 logs the 201-300 event and 501 logs the 501pp event.
			if (parameter <= 100)
			{
				TSPlugin.Instance.LogEvent("day-coins-per-run-1-100", false);
			}
			else if (parameter > 100 && parameter <= 200)
			{
				TSPlugin.Instance.LogEvent("day-coins-per-run-101-200", false);
			}
			else if (parameter > 200 && parameter <= 300)
			{
				TSPlugin.Instance.LogEvent("day-coins-per-run-201-300", false);
			}
			else if (parameter > 300 && parameter <= 400)
			{
				TSPlugin.Instance.LogEvent("day-coins-per-run-301-400", false);
			}
			else if (parameter > 400 && parameter <= 500)
			{
				TSPlugin.Instance.LogEvent("day-coins-per-run-401-500", false);
			}
			else 
			{
				TSPlugin.Instance.LogEvent("day-coins-per-run-501pp", false);
			}
		}
	}
}
