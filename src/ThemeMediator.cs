using System;
using ParseModule;

/// <summary>
/// Picks the seasonal look of the game. The Christmas theme runs through December on the device's
/// clock, once its content (the Christmas goblin) has been downloaded; otherwise the default art
/// is used.
/// </summary>
public static class ThemeMediator
{
    /// <summary>
    /// Index 0 is the default theme; the names match the themed asset suffixes.
    /// </summary>
    public enum Theme
    {
        Default,
        Christmas
    }

    private const int _CHRISTMAS_MONTH = 12;
    private const string _CHRISTMAS_BUNDLE = "animalskin_goblin_christmas";

    public static Theme Current
    {
        get
        {
            bool christmas = DateTime.Now.Month == _CHRISTMAS_MONTH && AssetLibrary.BundleExists(_CHRISTMAS_BUNDLE);
            return christmas ? Theme.Christmas : Theme.Default;
        }
    }
}
