using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's analytics events. Every firing goes to one sink: it is logged, kept in Fired and
/// raised through EventFired, with the event's name and its arguments.
/// </summary>
public static class AnalyticsEventHandler
{
	public class AnalyticsEvent
	{
		public readonly string name;

		public AnalyticsEvent(string name)
		{
			this.name = name;
		}

		protected void Record(params object[] args)
		{
			var fired = new FiredEvent(name, args);
			Fired.Add(fired);
			Debug.Log("Analytics: " + fired);
			if (EventFired != null)
				EventFired(fired);
		}
	}

	public class AnalyticsEvent<T> : AnalyticsEvent
	{
		public AnalyticsEvent(string name) : base(name) { }

		public void FireEvent(T arg) { Record(arg); }
	}

	public class AnalyticsEvent<T1, T2> : AnalyticsEvent
	{
		public AnalyticsEvent(string name) : base(name) { }

		public void FireEvent(T1 arg1, T2 arg2) { Record(arg1, arg2); }
	}

	public class AnalyticsEvent<T1, T2, T3> : AnalyticsEvent
	{
		public AnalyticsEvent(string name) : base(name) { }

		public void FireEvent(T1 arg1, T2 arg2, T3 arg3) { Record(arg1, arg2, arg3); }
	}

	public class FiredEvent
	{
		public readonly string name;
		public readonly object[] args;
		public readonly DateTime time;

		public FiredEvent(string name, object[] args)
		{
			this.name = name;
			this.args = args;
			time = DateTime.UtcNow;
		}

		public override string ToString()
		{
			return name + " (" + string.Join(", ", args) + ")";
		}
	}

	public static readonly List<FiredEvent> Fired = new List<FiredEvent>();

	public static event Action<FiredEvent> EventFired;

	/// <summary>Step of a first play session.</summary>
	public static readonly AnalyticsEvent<string> firstPlay = new AnalyticsEvent<string>("First Play");
	/// <summary>Button name.</summary>
	public static readonly AnalyticsEvent<string> buttonPress = new AnalyticsEvent<string>("Button Press");
	/// <summary>The player's answer to the rating request.</summary>
	public static readonly AnalyticsEvent<string> rateApp = new AnalyticsEvent<string>("Rate App");
	/// <summary>What was bought with virtual currency.</summary>
	public static readonly AnalyticsEvent<string> virtualPurchase = new AnalyticsEvent<string>("Virtual Purchase");
	/// <summary>Global puzzle number (from 0) of a level restarted from the game.</summary>
	public static readonly AnalyticsEvent<int> levelReset = new AnalyticsEvent<int>("Level Reset");
	/// <summary>Global puzzle number (from 0) of a level replayed from its win popup.</summary>
	public static readonly AnalyticsEvent<int> levelRetry = new AnalyticsEvent<int>("Level Retry");
	/// <summary>Global puzzle number (from 0) of a level where a hint was used.</summary>
	public static readonly AnalyticsEvent<int> levelHint = new AnalyticsEvent<int>("Level Hint");
	/// <summary>Level number (from 1) started.</summary>
	public static readonly AnalyticsEvent<int> levelAttempted = new AnalyticsEvent<int>("Level Attempted");
	/// <summary>Level number (from 1) failed.</summary>
	public static readonly AnalyticsEvent<int> levelFailed = new AnalyticsEvent<int>("Level Failed");
	/// <summary>Level number (from 1) finished for the first time.</summary>
	public static readonly AnalyticsEvent<int> initialComplete = new AnalyticsEvent<int>("Initial Complete");
	/// <summary>Stars earned, attempts made, level number (from 1).</summary>
	public static readonly AnalyticsEvent<int, int, int> newStarRating = new AnalyticsEvent<int, int, int>("New Star Rating");
	/// <summary>Pack and level of a quickplay level's first attempt.</summary>
	public static readonly AnalyticsEvent<int, int> quickPlayInitialLevelAttempt = new AnalyticsEvent<int, int>("Quickplay Initial Level Attempt");
	/// <summary>Grid width of a quickplay level started.</summary>
	public static readonly AnalyticsEvent<int> quickPlayReportLevelSize = new AnalyticsEvent<int>("Quickplay Level Size");
	/// <summary>Pack, level and stars of a quickplay level finished.</summary>
	public static readonly AnalyticsEvent<int, int, int> quickPlayLevelFinish = new AnalyticsEvent<int, int, int>("Quickplay Level Finish");
	/// <summary>Pack and level of a quickplay level finished on its first attempt.</summary>
	public static readonly AnalyticsEvent<int, int> quickPlayInitialLevelComplete = new AnalyticsEvent<int, int>("Quickplay Initial Level Complete");
}
