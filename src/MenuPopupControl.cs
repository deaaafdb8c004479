/*
 * Drives the options menu. BeginPopup copies the current audio settings, language and social login
 * state into the controls, and UI callbacks write changes back to AudioPool and LanguageGlobal.
 * The account actions, link buttons and home button ignore presses while the popup animates, and
 * the account actions close the menu before opening a follow-up popup or state.
 */
using ParseModule;
using SocialModule;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class MenuPopupControl : AnimatedPopupControl
{
    [SerializeField, FormerlySerializedAs("_laguangeButtons")]
    private Transform[] _languageButtons;
    [SerializeField]
    private Transform _languageTick;

    [SerializeField]
    private Text _connectionText;
    [SerializeField]
    private Toggle _musicToggle;
    [SerializeField]
    private Toggle _effectsToggle;

    [SerializeField]
    private VersionDisplay _versionDisplay;
    [SerializeField]
    private UsernameDisplay _usernameDisplay;

    [SerializeField]
    private Slider _musicSlider;
    [SerializeField]
    private Slider _effectsSlider;

    [SerializeField]
    private Image _serviceImage;
    [SerializeField]
    private Sprite _androidServiceSprite;
    [SerializeField]
    private Sprite _iosServiceSprite;
    [SerializeField]
    private Sprite _amazonServiceSprite;

    public override void BeginPopup()
    {
        base.BeginPopup();

        UpdateConnectionText();
        SetServiceIcon();
        SetLanguageSelected(LanguageGlobal.GetCurrentId());

        // Without an audio pool the toggles and sliders keep their prefab values.
        if (AudioPool.Instance == null)
        {
            return;
        }

        _musicToggle.isOn = AudioPool.Instance.MusicMuted;
        _effectsToggle.isOn = AudioPool.Instance.EffectsMuted;
        _musicSlider.value = AudioPool.Instance.MusicVolume;
        _effectsSlider.value = AudioPool.Instance.EffectsVolume;
    }

    public void SetServiceIcon()
    {
        // The Android sprite is used whatever the platform.
        _serviceImage.sprite = _androidServiceSprite;
    }

    public void PressConnection()
    {
        if (SocialNetwork.Service.IsLoggedIn)
        {
            Disconnect();
        }
        else
        {
            Connect();
        }
    }

    private void Connect()
    {
        if (IsAnimating)
        {
            return;
        }

        // Closing first lets the connect popup take over from this menu.
        Close();

        UserInterface.System.PopupMachine.Spawn(new UserInterface.FacebookConnectPopup(), false);
    }

    private void Disconnect()
    {
        if (IsAnimating)
        {
            return;
        }

        Close();

        // The confirm callback logs out only after the player agrees, then reports the disconnect.
        UserInterface.System.Popup confirm = new FacebookDisconnectConfirmPopup(() =>
        {
            SocialConduit.Logout();

            UserInterface.System.PopupMachine.Spawn(new FacebookDisconnectedPopup(), true);
        });


        // Outside the splash state the confirm popup is handed to a new SplashState instead of
        // being spawned over the current state.
        if (UserInterface.System.StateMachine.State.GetType() != typeof(SplashState))
        {
            UserInterface.System.StateMachine.LoadNewState(new SplashState(confirm));
        }
        else
        {
            UserInterface.System.PopupMachine.Spawn(confirm, true);
        }
    }

    private void UpdateConnectionText()
    {
        // The label offers the opposite of the current state: Disconnect when logged in, Connect
        // otherwise.
        string key = SocialNetwork.Service.IsLoggedIn ? "OPTP_Disconnect" : "OPTP_Connect";

        _connectionText.text = I2.Loc.ScriptLocalization.Get(key);
    }

    public void GameServiceTap()
    {
        if (GameService.Service.IsLoggedIn)
        {
            GameService.Service.ShowAchievements();
        }
        else
        {
            // CheckGameService runs after the login callback whether or not the login succeeded.
            GameService.Service.Login((result, user) =>
            {
                UnityEngine.Debug.Log("Game Service Initialization result: " + result.Succeeded);

                UserController.CheckGameService(() =>
                {
                    UnityEngine.Debug.Log("Checked Game Service");
                });
            });
        }
    }

    public void DisableMusic(bool disable)
    {
        if (AudioPool.Instance == null)
        {
            return;
        }

        AudioPool.Instance.MusicMuted = disable;
    }

    public void DisableSfx(bool disable)
    {
        if (AudioPool.Instance == null)
        {
            return;
        }

        AudioPool.Instance.EffectsMuted = disable;
    }

    public void SetMusic(float amount)
    {
        if (AudioPool.Instance == null)
        {
            return;
        }

        AudioPool.Instance.MusicVolume = amount;
    }

    public void SetSfx(float amount)
    {
        if (AudioPool.Instance == null)
        {
            return;
        }

        AudioPool.Instance.EffectsVolume = amount;
    }

    private void SetLanguageSelected(int index)
    {
        // Moves the tick under the chosen button with its local layout kept; the index must lie
        // within _languageButtons.
        _languageTick.SetParent(_languageButtons[index], false);
    }

    public void SelectLanguage(int index)
    {
        SetLanguageSelected(index);

        // The language changes before the texts are refreshed, so they are re-read in the new
        // language.
        LanguageGlobal.Change(index);

        UpdateConnectionText();

        if (_versionDisplay != null)
        {
            _versionDisplay.Reset();
        }

        if (_usernameDisplay != null)
        {
            _usernameDisplay.Reset();
        }
    }

    public void TermsOfService()
    {
        if (IsAnimating)
        {
            return;
        }

        Application.OpenURL("http://www.studio.example/terms.php");
    }

    public void PrivacyPolicy()
    {
        if (IsAnimating)
        {
            return;
        }

        Application.OpenURL("http://www.studio.example/privacy.php");
    }

    public void Support()
    {
        if (IsAnimating)
        {
            return;
        }

        Application.OpenURL("https://support.studio.example/hc/");
    }

    public void Credits()
    {
        UserInterface.System.PopupMachine.Spawn(new CreditsPopup(), true);
    }

    public void BackHome()
    {
        if (IsAnimating)
        {
            return;
        }

        Close();

        UserInterface.System.StateMachine.LoadNewState(new SplashState());
    }

    public void RestorePurchases()
    {
        // The success popup appears only from the restore callback; when the biller is not ready,
        // a failure popup is shown at once.
        if (Purchasing.Biller.State == Purchasing.BillerState.Ready)
        {
            Purchasing.Restore.RestorePurchases(() =>
            {
                UserInterface.System.PopupMachine.Spawn(new GenericTextPopup(I2.Loc.ScriptLocalization.Get("RESTORE_SuccessTitle"), I2.Loc.ScriptLocalization.Get("RESTORE_SuccessSubtext"), I2.Loc.ScriptLocalization.Get("RESTORE_SuccessButton")), true);
            });
        }
        else
        {
            UserInterface.System.PopupMachine.Spawn(new GenericTextPopup(I2.Loc.ScriptLocalization.Get("RESTORE_FailTitle"), I2.Loc.ScriptLocalization.Get("RESTORE_FailSubtext"), I2.Loc.ScriptLocalization.Get("RESTORE_FailButton")), true);
        }
    }
}
