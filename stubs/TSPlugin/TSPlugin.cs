// Stand-in for the analytics plugin: each event is written to the log and kept in a list.
using System.Collections.Generic;
using UnityEngine;

public class TSPlugin : MonoBehaviour
{
	public static TSPlugin Instance;
	public static readonly List<string> loggedEvents = new List<string>();

	protected void Awake()
	{
		Instance = this;
	}

	public void LogEvent(string eventName, bool timed = false)
	{
		Debug.Log("event " + eventName);
		loggedEvents.Add(eventName);
	}
}
