// Stand-in for the GoogleAnalyticsV4 plug-in (not rebuilt): each hit is written with Debug.Log and kept in `sent`.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public List<string> sent = new List<string>();
	public void StartSession() => Send("session start");
	public void LogScreen(string title) => Send("screen " + title);
	public void LogEvent(EventHitBuilder builder) => Send($"event {builder.category} {builder.action} {builder.label} {builder.value}");

	/// <summary>
	/// Hits are only logged and kept in sent here, while the real plug-in sends them to Google
	/// Analytics.
	/// </summary>
	void Send(string hit)
	{
		Debug.Log("GA " + hit);
		sent.Add(hit);
	}
}

public class EventHitBuilder
{
	internal string action, category, label;
	internal long value;
	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
	public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }
	public EventHitBuilder Validate() => this;
}
