/*
 * UI state for the totem scene, preloading the store popups' resources. Exiting goes to the map.
 * The no-argument constructor marks the quest as incomplete, so the map opens without level data.
 * The LevelData constructor marks it complete, so the map opens with that data.
 */
using UserInterface;

public class TotemState : UserInterface.System.UiState
{
    private bool _questComplete;
    private LevelData _levelData;

    /// <summary>
    /// Leaves _levelData at its default, which ExitTotem never reads in this case.
    /// </summary>
    public TotemState()
    {
        _questComplete = false;
    }

    public TotemState(LevelData levelData)
    {
        _levelData = levelData;
        _questComplete = true;
    }

    public override string SceneToLoad
    {
        get { return "Totem"; }
    }

    protected override string UiToLoad
    {
        get { return "TotemUi"; }
    }

    protected override string[] GetAsyncPreloadResources()
    {
        return new []
        {
            "PurchaseSuccessPopup",
            "StorePopup",
            "StoreSlide"
        };
    }

    /// <summary>
    /// Leaving by escape goes through the control's BackToMap, and nothing happens if the control
    /// is missing.
    /// </summary>
    public override void Escape()
    {
        base.Escape();
        TotemControl control = GetControl<TotemControl>();
        if (control == null)
        {
            return;
        }
        control.BackToMap();
    }

    public void ExitTotem()
    {
        if (!_questComplete)
        {
            UserInterface.System.StateMachine.LoadNewState(new MapState(false));
            return;
        }
        
        UserInterface.System.StateMachine.LoadNewState(new MapState(_levelData, true));
    }
}
