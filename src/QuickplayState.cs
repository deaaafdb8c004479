/*
 * The quickplay menu state. It loads the "Quickplay" scene with "QuickplayUi", starts the
 * quickplay menu music, and shows an intro popup on the first entry. Escape returns to the splash
 * state, and ResetSlideStatus raises OnStatusReset for listeners.
 */
using UnityEngine;
using UserInterface.System;

public class QuickplayState : UiState
{
    #region Delegates
    public delegate void StatusResetDelegate();
    #endregion
    #region Delegate Backers
    public event StatusResetDelegate OnStatusReset;
    #endregion

    #region Variables
    public override string SceneToLoad
    {
        get
        {
            return "Quickplay";
        }
    }

    protected override string UiToLoad
    {
        get
        {
            return "QuickplayUi";
        }
    }

    private const string _PPREF_LOADED_QUICKPLAY = "pprefHasLoadedQuickplayMode";
    #endregion

    public void ResetSlideStatus()
    {
        if (OnStatusReset != null)
        {
            OnStatusReset();
        }
    }

    public override void BeginState()
    {
        base.BeginState();
        AudioPool.Instance.ForceNewMusicTrack(Audio.GetClip("quickplayMenuMusic"), null, 0.7f, 0);

        // The PlayerPrefs key is written before the popup spawns, so the intro appears only while
        // that key is absent.
        if (!PlayerPrefs.HasKey(_PPREF_LOADED_QUICKPLAY))
        {
            PlayerPrefs.SetInt(_PPREF_LOADED_QUICKPLAY, 1);
            PopupMachine.Spawn(new QuickplayIntroPopup(), true);
        }
    }

    public override void Escape()
    {
        base.Escape();
        StateMachine.LoadNewState(new SplashState());
    }
}
