using UserInterface;
using UserInterface.System;

/// <summary>
/// Shown when a goblin level is lost: play it again, or go back to the map.
/// </summary>
public class RoadblockLosePopupControl : AnimatedPopupControl
{
    public void Retry()
    {
        RoadblockLosePopup popup = GetPopup<RoadblockLosePopup>();
        Close();
        StateMachine.LoadNewState(new GameState(popup.Data));
    }

    public void BackToMap()
    {
        Close();
        StateMachine.LoadNewState(new MapState(false));
    }
}
