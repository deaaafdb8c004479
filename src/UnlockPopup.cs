using UserInterface.System;

/// <summary>
/// Chest popup that reveals either a newly unlocked bestiary page or a downloaded quickplay pack.
/// </summary>
public class UnlockPopup : Popup
{
    private readonly BestiaryEntry _entry;

    public UnlockPopup(BestiaryEntry entry)
    {
        _entry = entry;
        IsPuzzle = false;
    }

    public UnlockPopup(int qpPackIndex)
    {
        QpPackIndex = qpPackIndex;
        IsPuzzle = true;
    }

    protected override string UiToLoad
    {
        get { return "UnlockPopup"; }
    }

    public bool IsPuzzle { get; private set; }

    public int QpPackIndex { get; private set; }

    public BestiaryEntry GetEntry()
    {
        return _entry;
    }
}
