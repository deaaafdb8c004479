/*
 * Runs the totem screen UI. It links the lever to the slider, hides buttons while the machine
 * spins and restores them afterwards, and keeps the continue button and buy pulse in step with the
 * spin-token count. Tutorial completion is stored as a PlayerPrefs key. An idle timer in Update
 * shows the tutorial overlay again after a stretch without slider movement, but only while tokens
 * remain and no popup is open. Start subscribes to TokensUpdateEvent and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UserInterface.Store;
using UserInterface.System;
using ParseModule;
using SocialModule;

public class TotemControl : UiControl
{
    #region VARIABLES

    /// <summary>
    /// Only whether this key exists is checked; its stored value is never read.
    /// </summary>
    private const string _TUT_PREF = "TotemTutorialComplete";

    [SerializeField]
    private Slider _totemSlider;
    [SerializeField]
    private LerpCanvasGroup _tutorialOverlay;
    [SerializeField]
    private LerpCanvasGroup _continueButton;
    [SerializeField]
    private LerpCanvasGroup _optionsMenu;
    [SerializeField]
    private Animator _buyAnimator;
    [SerializeField]
    private RuntimeAnimatorController _normAnim;
    [SerializeField]
    private RuntimeAnimatorController _pulseAnim;

    // Private vars
    private float _ticker;
    private bool _tutorialComplete = true;
    /// <summary>
    /// 8 seconds before the first reshow. Update raises it to 10 after that.
    /// </summary>
    private float _tickerMax = 8f; // Max ticker time before first popup

    #endregion

    #region PRIVATE METHODS

    private void ReadTutorialStatus()
    {
        // On load, the overlay shows instantly only when the key is absent.
        _tutorialComplete = PlayerPrefs.HasKey(_TUT_PREF);
        SetTutorialStatus(!_tutorialComplete, isInstant: true);
    }

    private void SetTutorialStatus(bool isActive = false, bool isInstant = false)
    {
        // With no tokens left the overlay is always hidden, whatever the caller asked.
        if (GameStateController.GameState.SpinTokens <= 0)
        {
            isActive = false;
        }

        if (!isInstant)
        {
            _tutorialOverlay.SetVisible(isActive);
        }
        else
        {
            _tutorialOverlay.SetVisibleInstant(isActive);
        }
    }

    private void SetBuyPulse(bool pulse)
    {
        _buyAnimator.runtimeAnimatorController = pulse ? _pulseAnim : _normAnim;
    }

    #endregion

    #region PUBLIC METHODS

    public void BackToMap()
    {
        // Leaving is ignored while the machine is spinning.
        if (TotemMachine.Instance.spinning)
        {
            return;
        }

        TotemState state = StateMachine.State as TotemState;
        if (state == null)
        {
            return;
        }
        state.ExitTotem();
    }

    public void OpenStore()
    {
        StorePopup.SpawnTotemStore();
    }

    #endregion

    #region UNITY

    private void Start()
    {
        // Buttons hide at the start of each spin and return at its end.
        TotemMachine.SetStartActions(HideButtons);
        TotemMachine.SetEndActions(ShowButtons);
        _continueButton.SetVisibleInstant(false);

        AudioPool.Instance.PlayNewMusic(Audio.GetClip("totemMusic"), null, 0.7f);

        ReadTutorialStatus();

        TotemLever lever = FindObjectOfType<TotemLever>();
        // Without a lever, Start returns before syncing the continue button and before subscribing
        // to token updates.
        if (lever == null)
        {
            Debug.LogError("Could not find totem lever to link slider!", this);
            return;
        }
        lever.Init(_totemSlider);

        // The continue button appears only when no spin tokens remain.
        _continueButton.SetVisible(GameStateController.GameState.SpinTokens <= 0);
        TokenUpdated(GameStateController.GameState.SpinTokens);

        GameStateController.TokensUpdateEvent += TokenUpdated;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        GameStateController.TokensUpdateEvent -= TokenUpdated;
    }

    private void TokenUpdated(int tokens)
    {
        // Does nothing while the continue button is hidden, which includes during a spin.
        // ShowButtons recomputes both settings when the spin ends.
        if (!_continueButton.GetVisible())
        {
            return;
        }
        _continueButton.SetVisible(tokens <= 0);

        SetBuyPulse(tokens <= 0);
    }

    #endregion

    #region LISTENERS

    public void SliderMoved()
    {
        // Any slider movement restarts the idle timer, even when the overlay is hidden.
        _ticker = 0;
        if (!_tutorialOverlay.GetVisible())
        {
            return;
        }

        // The first movement made while the overlay is visible records the tutorial as done.
        if (!_tutorialComplete)
        {
            PlayerPrefs.SetInt(_TUT_PREF, 1);
            _tutorialComplete = true;
        }

        // The default arguments fade the overlay out.
        SetTutorialStatus();
    }

    public void HideButtons()
    {
        _optionsMenu.SetVisible(false);
        _continueButton.SetVisible(false);
        SetBuyPulse(false);
    }

    public void ShowButtons()
    {
        _ticker = 0;
        _optionsMenu.SetVisible(true);
        _continueButton.SetVisible(GameStateController.GameState.SpinTokens <= 0);
        SetBuyPulse(GameStateController.GameState.SpinTokens <= 0);
    }

    public void OpenOptions()
    {
        PopupMachine.Spawn(new MenuPopup());
    }

    #endregion

    #region UPDATE METHODS

    private void Update()
    {
        // The timer pauses without resetting while the overlay is up, no tokens remain, or a popup
        // is open.
        if (_tutorialOverlay.GetVisible() || GameStateController.GameState.SpinTokens <= 0 || PopupMachine.IsPopupActive)
        {
            return;
        }

        _ticker += Time.deltaTime;

        // At 60 frames per second, the first reshow comes after about 480 frames.
        if (_ticker <= _tickerMax)
        {
            return;
        }

        _ticker = 0;
        _tickerMax = 10;
        _tutorialOverlay.SetVisible(true);
    }

    #endregion
}
