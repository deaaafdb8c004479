/*
 * Queues per-level gameplay records in memory and sends them in batches through the
 * "RecordAnalytics" cloud call. A single random roll against the remote config's allocation
 * decides whether this session reports at all. At upload, each record is tagged with a label built
 * from its level and the gender and age group set by SetDemographicData. Each Save method appends
 * a record, then uploads once at least 20 are queued, no upload is in flight and the server is
 * reachable.
 */
using System;
using System.Collections.Generic;
using ParseModule;
using UnityEngine;

public static class LevelAnalytics {

    private const int CACHE_AMOUNT = 20;

    private static List<Dictionary<string, object>> cachedLevelAnalytics = new List<Dictionary<string, object>>();

    private static string _ageGroup = "Unset";
    private static string _gender = "Unset";

    private static bool _uploading;

    /// <summary>
    /// -1 means not yet rolled; after the roll, 1 or 0 holds the result for the rest of the
    /// session.
    /// </summary>
    private static int _shouldSubmit = -1;
    private static bool ShouldSubmit {
        get {
            if (_shouldSubmit == -1) {
                int analyticsAllocation = ParseModule.ConfigController.Config.AnalyticsAllocation;
                // Range(0, 100) yields 0 to 99, so an allocation of 30 reports in about 30% of
                // sessions, 0 never and 100 always.
                bool roll = UnityEngine.Random.Range(0, 100) < analyticsAllocation;
                _shouldSubmit = roll ? 1 : 0;
            }
            return _shouldSubmit == 1;
        }
    }

	public static void SetDemographicData(string gender, int age) {
		// A negative age leaves the previous age group in place, but gender is always replaced.
		// Age 18 falls in "18-24".
		if (age > -1) {
			if (age < 13) {
				_ageGroup = "-13";
			} else if (age < 18) { 
				_ageGroup = "13-17";
			} else if (age < 25) {
				_ageGroup = "18-24";
			} else if (age < 35) {
				_ageGroup = "25-34";
			} else if (age < 45) {
				_ageGroup = "35-44";
			} else if (age < 55) {
				_ageGroup = "45-54";
			} else { 
				_ageGroup = "55+";
			}
		}
		_gender = gender;

		Debug.Log(string.Format("Analytic Data - [Gender: {0} Age: {1} Age Group {2}]", _gender, age, _ageGroup));
	}
    
    public static void SaveLevelComplete(int level, float time, float score, int moves, int stars) {
        if (!ShouldSubmit) return;
        cachedLevelAnalytics.Add(new Dictionary<string, object> {
            {"Level", level},
            {"Time", time},
            {"Score", score},
            {"Moves", moves},
            {"Stars", stars}
        });
        UploadIfNeeded();
    }

    public static void SaveFail(int level) {
        if (!ShouldSubmit) return;
        cachedLevelAnalytics.Add(new Dictionary<string, object> {
            {"Level", level},
            {"Score", 0}
        });

        UploadIfNeeded();
    }

    public static void SaveRetryHit(int level) {
        if (!ShouldSubmit) return;
        cachedLevelAnalytics.Add(new Dictionary<string, object> {
            {"Level", level},
            {"Score", 0},
            {"Retry", 1}
        });

        UploadIfNeeded();
    }

    public static void SaveHintHit(int level) {
        if (!ShouldSubmit) return;
        cachedLevelAnalytics.Add(new Dictionary<string, object> {
            {"Level", level},
            {"Score", 0},
            {"Hints", 1}
        });
        UploadIfNeeded();
    }

    private static void UploadIfNeeded() {
        // All three conditions must hold; a queue that has passed 20 waits for the next Save call
        // after reachability returns.
        if (!_uploading && cachedLevelAnalytics.Count >= CACHE_AMOUNT && Reachability.IsServerReachable) {
            UploadCachedAnalytics();
        }
    }

    public static void UploadCachedAnalytics() {
        List<string> keys = new List<string>();

        foreach (var analytics in cachedLevelAnalytics) {

            // Level 3 with gender "f" and group "18-24" gives "Level 3 - f (18-24)".
            string analyticKey = string.Format("Level {0} - {1} ({2})",
                            analytics["Level"],
                            _gender,
                            _ageGroup);

            // A label set during an earlier, failed upload is kept and not rebuilt from the
            // current demographics.
            if (!analytics.ContainsKey("Analytic")) {
                analytics.Add("Analytic", analyticKey);
            }
            // The key list holds each distinct label once.
            if (!keys.Contains(analyticKey)) {
                keys.Add(analyticKey); 
            }
        }
        
        var options = new Dictionary<string, object> {
            {"analytics", keys},
            {"cachedCalls", cachedLevelAnalytics}
        };

        // The sent entries are removed only in the callback, once saved; entries added while the
        // call is in flight stay for the next upload, and a failed call keeps them all.
        int sent = cachedLevelAnalytics.Count;
        _uploading = true;
        Server.CloudCall("RecordAnalytics", options, delegate(ServerResult result) {
            _uploading = false;
            if (!result.isSuccessful) return;
            Debug.Log("LevelAnalytics : Analytics saved.");
            cachedLevelAnalytics.RemoveRange(0, sent);
        });
        
    }
}
