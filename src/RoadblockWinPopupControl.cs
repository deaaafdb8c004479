/// <summary>
/// Shown when a goblin level is won (GameState has counted the win); going on returns to the
/// roadblock on the map.
/// </summary>
public class RoadblockWinPopupControl : AnimatedPopupControl
{
    public void Continue()
    {
        if (IsAnimating) return;

        RoadblockWinPopup popup = GetPopup<RoadblockWinPopup>();
        Close();
        popup.CallCallback();
    }
}
