/// <summary>
/// Popup that loads the RoadblockLosePopup UI and exposes the lost level's data to it.
/// </summary>
public class RoadblockLosePopup : UserInterface.System.Popup
{
    public RoadblockLosePopup(LevelData levelData)
    {
        Data = levelData;
    }
    
    protected override string UiToLoad
    {
        get { return "RoadblockLosePopup"; }
    }

    public LevelData Data { get; private set; }
}
