// Stands in for Unity's analytics service: an event is printed with its values instead of being sent.
using System;
using System.Collections.Generic;
namespace UnityEngine.Analytics {
	public static class Analytics {
		/// <summary>
		/// Unity's CustomEvent returns an AnalyticsResult; this one returns nothing.
		/// </summary>
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			List<string> values = new List<string>();
			foreach (KeyValuePair<string, object> data in eventData) {
				values.Add(data.Key + "=" + data.Value);
			}
			Console.WriteLine("Analytics event " + customEventName + ": " + string.Join(", ", values));
		}
	}
}
