using System;
using ParseModule;
using UserInterface.System;

/// <summary>
/// Shown when a goblin level is won. The win counts towards the roadblock, and going on returns to
/// the roadblock on the map.
/// </summary>
public class RoadblockWinPopupControl : AnimatedPopupControl
{
    public override void BeginPopup()
    {
        base.BeginPopup();

        GameState state = StateMachine.State as GameState;
        if (state != null)
        {
            CountWin(state.LevelData);
        }
    }

    /// <summary>
    /// Only the next level of a roadblock not yet cleared counts, so replaying a level adds
    /// nothing.
    /// </summary>
    private static void CountWin(LevelData level)
    {
        ParseModule.LocalData.GameState gameState = GameStateController.GameState;
        if (level.map < gameState.RoadblocksCompleted || level.level != gameState.RbQuestsCompleted)
        {
            return;
        }

        gameState.RbQuestsCompleted++;
        gameState.RbQuestCompletedTime = DateTime.UtcNow;
        UserController.Save(null, false, false);
    }

    public void Continue()
    {
        RoadblockWinPopup popup = GetPopup<RoadblockWinPopup>();
        Close();
        popup.CallCallback();
    }
}
