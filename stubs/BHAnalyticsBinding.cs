// Stand-in for the analytics service's binding: each event is printed with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BH.BHPlugins
{
	public static class BHAnalyticsBinding
	{
		public static void init(string apiKey) { Debug.Log("Analytics: session started"); }
		public static void EndSession() { Debug.Log("Analytics: session ended"); }

		public static void UserLogEvent(string eventName, bool timed) { Debug.Log("Analytics: " + eventName + (timed ? " (timed)" : "")); }

		public static void UserLogEvent(string eventName, Dictionary<string, string> parameters)
		{
			Debug.Log("Analytics: " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
		}
	}
}
