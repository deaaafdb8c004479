/*
 * Popup that loads the RoadblockWinPopup UI and holds an action supplied at construction, which
 * runs when CallCallback is invoked.
 */
using System;
using UserInterface.System;
using UnityEngine;

public class RoadblockWinPopup : Popup
{
    private Action _callback;
    
    public RoadblockWinPopup(Action callback)
    {
        _callback = callback;
    }
    
    protected override string UiToLoad
    {
        get { return "RoadblockWinPopup"; }
    }

    public void CallCallback()
    {
        // With no action, an error is logged and the map state is loaded, so the player still
        // leaves the popup.
        if (_callback == null)
        {
            Debug.LogError("No callback specified for roadblock win popup - returning to map as contingency");
            
            UserInterface.System.StateMachine.LoadNewState(new UserInterface.MapState(false));
            return;
        }
        
        _callback();
    }
}
