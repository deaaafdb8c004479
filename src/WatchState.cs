/*
 * A UI state that loads the "AppleWatch" scene with "WatchUi". It holds the models and starting
 * index until BeginState passes them to WatchControl.Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UserInterface.System;

public class WatchState : UiState
{
    private List<WatchModelData> _models;
    private int _index;

    public WatchState(List<WatchModelData> models, int startingIndex)
    {
        _models = models;
        _index = startingIndex;
    }

    public override string SceneToLoad
    {
        get { return "AppleWatch"; }
    }

    protected override string UiToLoad
    {
        get { return "WatchUi"; }
    }

    public override void BeginState()
    {
        base.BeginState();
        GetControl<WatchControl>().Init(_models, _index);
    }
}
