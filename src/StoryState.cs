/*
 * UI state for the story scene. It hides the ad banner on entry and keeps an action to run when
 * the story asks through CallCallback.
 */
using System;
using UnityEngine;
using UserInterface.System;

public class StoryState : UiState
{
    private Action _callback;

    public StoryState(Action callback)
    {
        _callback = callback;
    }

    public override string SceneToLoad
    {
        get { return "Story"; }
    }

    protected override string UiToLoad
    {
        get { return "StoryUi"; }
    }

    /// <summary>
    /// Does nothing when the state was built with a null callback.
    /// </summary>
    public void CallCallback()
    {
        if (_callback != null)
        {
            _callback();
        }
    }

    /// <summary>
    /// The banner is hidden before the base state begins loading.
    /// </summary>
    public override void BeginState()
    {
        Ads.AdVendor.Banner.Hide();
        base.BeginState();
    }
}
