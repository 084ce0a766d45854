// Stand-in for Unity Analytics: each custom event is printed as one log line.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
			Debug.Log("Analytics event \"" + customEventName + "\": " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
	}
}
