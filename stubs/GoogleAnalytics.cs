// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3, EventHitBuilder): it keeps and
// prints each hit.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public readonly List<string> hits = new List<string> ();

	public void StartSession () => Hit ("session start");

	public void LogScreen (string title) => Hit ("screen " + title);

	public void LogEvent (EventHitBuilder builder) => Hit ("event " + builder.category + " / " + builder.action + " / " + builder.label + " / " + builder.value);

	void Hit (string hit)
	{
		hits.Add (hit);
		Debug.Log ("Analytics: " + hit);
	}
}

public class EventHitBuilder
{
	internal string category, action, label;
	internal long value;

	public EventHitBuilder SetEventCategory (string eventCategory)
	{
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction (string eventAction)
	{
		action = eventAction;
		return this;
	}

	public EventHitBuilder SetEventLabel (string eventLabel)
	{
		label = eventLabel;
		return this;
	}

	public EventHitBuilder SetEventValue (long eventValue)
	{
		value = eventValue;
		return this;
	}

	/// <summary>The built hit, or null without a category and an action.</summary>
	public EventHitBuilder Validate () => category == null || action == null ? null : this;
}
