/*
 * A popup that loads the "AnimalStoreIntroPopup" UI and, when Callback is called, runs the action
 * given to its constructor, skipping a null action.
 */
using UserInterface.System;

public class AnimalStoreIntroPopup : Popup
{
    private System.Action _callback;

    public AnimalStoreIntroPopup(System.Action callback)
    {
        _callback = callback;
    }

    protected override string UiToLoad
    {
        get
        {
            return "AnimalStoreIntroPopup";
        }
    }

    public void Callback()
    {
        if (_callback != null)
        {
            _callback();
        }
    }
}
