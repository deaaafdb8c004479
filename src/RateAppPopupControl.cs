/*
 * Rate prompt buttons that record the answer for analytics and in the ShowRatePopup preference: -1
 * after yes or no, 1 after later, while closing leaves it unchanged.
 */
using UnityEngine;

public class RateAppPopupControl : AnimatedPopupControl
{
    public void RateYes()
    {
        AnalyticsEventHandler.rateApp.FireEvent("Yes");
        PlayerPrefs.SetInt("ShowRatePopup", -1);
        Application.OpenURL(ParseModule.ConfigController.Config.StoreUrl);
        Close();
    }

    public void RateNo()
    {
        AnalyticsEventHandler.rateApp.FireEvent("No");
        PlayerPrefs.SetInt("ShowRatePopup", -1);
        Close();
    }

    public void RateLater()
    {
        // An unset preference reads as 0, so the first postponement reports Later and any later
        // one reports Later-Again.
        bool first = PlayerPrefs.GetInt("ShowRatePopup") == 0;
        AnalyticsEventHandler.rateApp.FireEvent(first ? "Later" : "Later-Again");
        PlayerPrefs.SetInt("ShowRatePopup", 1);
        Close();
    }

    public void RateClose()
    {
        AnalyticsEventHandler.rateApp.FireEvent("Closed");
        Close();
    }
}
