using UnityEngine;

/// <summary>
/// The game's analytics events. No analytics service is here, so each firing is logged with the
/// event's name and its arguments.
/// </summary>
public static class AnalyticsEventHandler
{
	public class AnalyticsEvent
	{
		private readonly string _name;

		public AnalyticsEvent(string name)
		{
			_name = name;
		}

		public void FireEvent(params object[] args)
		{
			Debug.Log("Analytics: " + _name + " (" + string.Join(", ", args) + ")");
		}
	}

	/// <summary>Step of a first play session.</summary>
	public static readonly AnalyticsEvent firstPlay = new AnalyticsEvent("First Play");
	/// <summary>Button name.</summary>
	public static readonly AnalyticsEvent buttonPress = new AnalyticsEvent("Button Press");
	/// <summary>The player's answer to the rating request.</summary>
	public static readonly AnalyticsEvent rateApp = new AnalyticsEvent("Rate App");
	/// <summary>What was bought with virtual currency.</summary>
	public static readonly AnalyticsEvent virtualPurchase = new AnalyticsEvent("Virtual Purchase");
	/// <summary>Global puzzle number (from 0) of a level restarted from the game.</summary>
	public static readonly AnalyticsEvent levelReset = new AnalyticsEvent("Level Reset");
	/// <summary>Global puzzle number (from 0) of a level replayed from its win popup.</summary>
	public static readonly AnalyticsEvent levelRetry = new AnalyticsEvent("Level Retry");
	/// <summary>Global puzzle number (from 0) of a level where a hint was used.</summary>
	public static readonly AnalyticsEvent levelHint = new AnalyticsEvent("Level Hint");
	/// <summary>Level number (from 1) started.</summary>
	public static readonly AnalyticsEvent levelAttempted = new AnalyticsEvent("Level Attempted");
	/// <summary>Level number (from 1) failed.</summary>
	public static readonly AnalyticsEvent levelFailed = new AnalyticsEvent("Level Failed");
	/// <summary>Level number (from 1) finished for the first time.</summary>
	public static readonly AnalyticsEvent initialComplete = new AnalyticsEvent("Initial Complete");
	/// <summary>Stars earned, attempts made, level number (from 1).</summary>
	public static readonly AnalyticsEvent newStarRating = new AnalyticsEvent("New Star Rating");
	/// <summary>Pack and level of a quickplay level's first attempt.</summary>
	public static readonly AnalyticsEvent quickPlayInitialLevelAttempt = new AnalyticsEvent("Quickplay Initial Level Attempt");
	/// <summary>Grid width of a quickplay level started.</summary>
	public static readonly AnalyticsEvent quickPlayReportLevelSize = new AnalyticsEvent("Quickplay Level Size");
	/// <summary>Pack, level and stars of a quickplay level finished.</summary>
	public static readonly AnalyticsEvent quickPlayLevelFinish = new AnalyticsEvent("Quickplay Level Finish");
	/// <summary>Pack and level of a quickplay level finished on its first attempt.</summary>
	public static readonly AnalyticsEvent quickPlayInitialLevelComplete = new AnalyticsEvent("Quickplay Initial Level Complete");
}
