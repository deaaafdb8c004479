/*
 * Saves an alpha review, with star rating, feedback text and the gender and age group read from
 * PlayerPrefs, as a Parse "AlphaReviews" object.
 */
using Parse;
using UnityEngine;

public static class AlphaRateAnalytics {
    public static void SendAlphaFeedback(int stars, string feedback) {

        SendAfterConnected(() => {
            SendFeedback(stars, feedback);
        });

    }

    private static void SendFeedback(int stars, string feedback) {
        ParseObject o = new ParseObject("AlphaReviews");
        o["starRating"] = stars;
        o["feedback"] = feedback;
		o["gender"] = PlayerPrefs.GetString("Analytics-Gender");
		o["ageGroup"] = PlayerPrefs.GetString("Analytics-AgeGroup");
        o.SaveAsync();
    }

    private static void SendAfterConnected(System.Action action) {
		// If the server is unreachable the action is skipped, so the review is dropped, not
		// queued.
		if (Reachability.IsServerReachable) {
			if (action != null) action();
		}
    }

}
