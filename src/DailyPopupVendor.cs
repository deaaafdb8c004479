/*
 * Chooses one daily popup at random from the trackers allowed to show now, using a separate
 * first-run rule, and saves every tracker's last reveal time to disk. The tracker list is built on
 * first use, and saved times are restored by list position. A reveal is recorded and saved when
 * the caller invokes the second callback argument after showing the popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UserInterface.System;

public class DailyPopupVendor {
	static List<DailyPopupTracker> _dailyPopups;
	static List<DailyPopupTracker> DailyPopups {
		get {
			if (_dailyPopups == null) {
				LoadDailyPopups();
			}
			return _dailyPopups;
		}
	}

	static void LoadDailyPopups() {
		_dailyPopups = new List<DailyPopupTracker> {
			new SendLivesTracker(),
			new InviteFriendsTracker()
		};

		if (FileIO.FileExists("DailyPopups")) {
			SetLastRevealTimes(FileIO.Deserialize<List<DateTime>>(FileIO.ReadFromDisk<byte[]>("DailyPopups")));
		}
	}

	public static void GetDailyPopup(System.Action<Popup, System.Action> callback) {
		// PlayerPrefs.GetInt returns 0 for an absent key, so the first call takes the first-run
		// path and sets the flag at once.
		bool shouldShowFirstRun = (PlayerPrefs.GetInt("showDailyBefore") == 0);
		if (shouldShowFirstRun) {
			PlayerPrefs.SetInt("showDailyBefore", 1);
		}

		List<DailyPopupTracker> possiblePopups = new List<DailyPopupTracker>();
		// Grab available popups
		for (int i = 0; i < DailyPopups.Count; i++) {
			if (shouldShowFirstRun && DailyPopups[i].CanShowFirstRun()) {
				possiblePopups.Add(DailyPopups[i]);
			} else if (!shouldShowFirstRun && DailyPopups[i].CanShow()) {
				possiblePopups.Add(DailyPopups[i]);
			}
		}

		// No popups able to be displayed.  Early out
		if (possiblePopups.Count == 0) {
			if (callback != null) {
				callback(null, null);
			}
			return;
		}

		// Pick a random available popup to be displayed
		var popupId = UnityEngine.Random.Range(0, possiblePopups.Count);
		if (callback != null) {
			possiblePopups[popupId].CreatePopup((newPopup) => {
				if (callback != null) {
					callback(newPopup, () => {
						// The captured popupId stamps the same tracker that was chosen, then the
						// whole list of times is rewritten.
						possiblePopups[popupId].SetLastReveal();
						FileIO.WriteToDisk(FileIO.Serialize(GetLastRevealTimes()), "DailyPopups");
					});
				}
			});
		}
	}

	static List<DateTime> GetLastRevealTimes() {
		var lastRevealTimes = new List<DateTime>();
		for (var i = 0; i < DailyPopups.Count; i++) {
			lastRevealTimes.Add(DailyPopups[i].lastReveal);
		}

		return lastRevealTimes;
	}

	/// <summary>
	/// Times are matched to trackers by index, so the saved list needs at least one entry per
	/// tracker.
	/// </summary>
	static void SetLastRevealTimes(List<DateTime> revealTimes) {
		for (var i = 0; i < DailyPopups.Count; i++) {
			DailyPopups[i].lastReveal = revealTimes[i];
		}
	}
}
