using ParseModule.LocalData;
using UserInterface.System;

/// <summary>
/// Shows one announcement from the server in the "AnnouncementPopup" UI.
/// </summary>
public class AnnouncementPopup : Popup
{
    private readonly Announcement _announcement;

    public AnnouncementPopup(Announcement announcement)
    {
        _announcement = announcement;
    }

    protected override string UiToLoad
    {
        get { return "AnnouncementPopup"; }
    }

    /// <summary>
    /// The control is given its announcement once it is spawned, which grants any reward.
    /// </summary>
    public override void Begin()
    {
        base.Begin();

        AnnouncementPopupControl control = GetControl<AnnouncementPopupControl>();
        if (control == null)
        {
            return;
        }

        control.Init(_announcement);
    }
}
