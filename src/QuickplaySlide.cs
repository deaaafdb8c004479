/*
 * Builds one slide for a quickplay pack from a Resources prefab and keeps its look in step with
 * the pack's status from QuickplayMediator. CreateSlide sets the pack index and owning state
 * before Init, which subscribes to the status-reset and language events and applies the current
 * status. OpenPack picks the action from the stored status: unwrap a closed pack with a timed
 * dissolve, buy a locked one, enter an open one, or offer a download. Every status change goes
 * through SetImmediateStatus, which also sets the button text and level count.
 */
using System.Collections;
using I2.Loc;
using ParseModule;
using Purchasing;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.System;

public class QuickplaySlide : MonoBehaviour
{
    private const string _SLIDE_RESOURCE = "QuickplaySlide";

    [Header("Loadable Images")]
    [SerializeField]
    private Image _backgroundImage;
    [SerializeField]
    private Image _iconImage;

    [Header("Pack Text")]
    [SerializeField]
    private Text _titleText;
    [SerializeField]
    private Text _descriptionTextClosed;
    [SerializeField]
    private Text _descriptionTextOpen;
    [SerializeField]
    private Text _unlocksAtText;
    [SerializeField]
    private Text _levelCountText;
    
    [Header("Button")]
    [SerializeField]
    private Button _button;
    [SerializeField]
    private Text _buttonText;
    
    [Header("Cover")]
    [SerializeField]
    private GameObject _cover;

    [Header("Lock Toggles")]
    [SerializeField]
    private GameObject _textLock;
    [SerializeField]
    private GameObject _background;
    [SerializeField]
    private GameObject _icon;
    [SerializeField]
    private GameObject _openDesc;
    [SerializeField]
    private GameObject _closedDesc;
    [SerializeField]
    private GameObject _ribbon;
    [SerializeField]
    private GameObject _unlockText;
    [SerializeField]
    private GameObject _unlockStar;
    
    [Header("Animation")]
    [SerializeField]
    private LerpDissolveMaterial _dissolve;
    [SerializeField]
    private float _dissolveTime;
    [SerializeField]
    private Animator _ribbonAnimation;
    [SerializeField]
    private GameObject _ribbonAnimatedVersion;
    [SerializeField]
    private LerpBetweenTransforms _particleLerp;
    [SerializeField]
    private GameObject _lerpParticles;
    [SerializeField]
    private Animator _buttonAnimator;
    
    public enum Status
    {
        Open,
        Closed,
        Locked,
        Unwrapping,
        NeedsDownload,
    }
    
    /// <summary>
    /// Index into QuickplayMediator's packs; it must be set before Init, because every lookup uses
    /// it.
    /// </summary>
    private int _packIndex;
    /// <summary>
    /// Holds the running dissolve so a new unwrap can stop it before starting over.
    /// </summary>
    private IEnumerator _dissolveCoroutine;
    /// <summary>
    /// Drives OpenPack. During the unwrap it is Unwrapping, which OpenPack treats like Open.
    /// </summary>
    private Status _currentStatus;
    private QuickplayState _mainState;
    /// <summary>
    /// These flags record which events were subscribed, so RemoveListeners unsubscribes only from
    /// those.
    /// </summary>
    private bool _localListening;
    private bool _resetListening;
    
    /// <summary>
    /// Returns null if the prefab can't be loaded or added. The fields are assigned before Init
    /// because AddListeners needs _mainState and InitStatus needs _packIndex.
    /// </summary>
    public static QuickplaySlide CreateSlide(int packIndex, Transform parent, QuickplayState mainState)
    {
        QuickplaySlide slidePrefab = Resources.Load<QuickplaySlide>(_SLIDE_RESOURCE);
        if(slidePrefab == null)
        {
            return null;
        }
        
        QuickplaySlide slide = MainCanvas.Add<QuickplaySlide>(slidePrefab, parent, _SLIDE_RESOURCE);
        if(slide == null)
        {
            return null;
        }
        slide._mainState = mainState;
        slide._packIndex = packIndex;
        slide.transform.SetAsLastSibling();
        slide.Init();
        return slide;
    }
    
    private void OnDestroy()
    {
        RemoveListeners();
    }
    
    private void Init()
    {
        AddListeners();
        InitStatus();
    }
    
    /// <summary>
    /// Also subscribed to the owning state's OnStatusReset, so a reset there re-reads the pack
    /// state and redraws the slide.
    /// </summary>
    private void InitStatus()
    {
        SetImmediateStatus(QuickplayMediator.GetPackState(_packIndex));
    }
    
    /// <summary>
    /// "covered" is true for every status except Open; the cover, ribbon and closed description show
    /// in all of those. Art is loaded only when the pack is Open.
    /// </summary>
    private void SetImmediateStatus(Status status)
    {
        bool covered = status != Status.Open;
        _textLock.SetActive(status == Status.Locked);
        _background.SetActive(!covered);
        _cover.SetActive(covered);
        _icon.SetActive(!covered);
        _openDesc.SetActive(!covered);
        _closedDesc.SetActive(covered);
        _ribbon.SetActive(covered);
        // The animated ribbon shows only during the unwrap. Each immediate status hides it, along
        // with the travelling particles below.
        _ribbonAnimatedVersion.SetActive(false);
        _currentStatus = status;
        SetStarUnlockTextActive(status == Status.Locked);
        if(!covered)
        {
            SetImages();
        }
        _buttonText.text = GetButtonText(status);
        // Only a closed pack wobbles its button, as a prompt to unwrap.
        _buttonAnimator.SetBool("Wobble", status == Status.Closed);

        _lerpParticles.SetActive(false);
        
        // This runs last because UpdateLevelText reads the _currentStatus set above.
        UpdateLevelText();
    }
    
    /// <summary>
    /// Open and Unwrapping share one label, and Locked shows the pack's cost instead of a localized
    /// label. Null or empty text, including from an unmatched status, becomes "-".
    /// </summary>
    private string GetButtonText(Status status)
    {
        string result = null;
        switch(status)
        {
            case Status.Closed:
                result = ScriptLocalization.Get("QPSLIDEBTN_Closed");
                break;
            case Status.Locked:
                result = QuickplayMediator.GetPackCost(_packIndex);
                break;
            case Status.Unwrapping:
                result = ScriptLocalization.Get("QPSLIDEBTN_Opened");
                break;
            case Status.Open:
                result = ScriptLocalization.Get("QPSLIDEBTN_Opened");
                break;
            case Status.NeedsDownload:
                result = ScriptLocalization.Get("QPSLIDEBTN_Download");
                break;
        }
        if(string.IsNullOrEmpty(result))
        {
            result = "-";
        }
        return result;
    }
    
    private void AnimateDissolve()
    {
        if(_dissolveCoroutine != null)
        {
            StopCoroutine(_dissolveCoroutine);
        }
        _dissolveCoroutine = AnimatedDissolve();
        StartCoroutine(_dissolveCoroutine);
    }
    
    /// <summary>
    /// _dissolveTime is split into 0.1 + 0.82 + 0.08, which sums to 1, after a fixed one-second
    /// lead. For example, with _dissolveTime 2 the waits are 1s, 0.2s, 1.64s and 0.16s, so the
    /// slide turns Open 3s after the start.
    /// </summary>
    private IEnumerator AnimatedDissolve()
    {
        AudioPool.Instance.PlaySound(Audio.GetClip("quickPlayUnlock"));
        
        // Resets every toggle to the covered layout before the individual objects are switched
        // below.
        SetImmediateStatus(Status.Closed);
        // Saved before any wait, so the pack counts as opened even if the slide is destroyed
        // mid-animation.
        QuickplayMediator.SavePackOpenLocally(_packIndex);
        // Overrides the Closed set just above, so a tap during the animation enters the pack
        // instead of unwrapping it again.
        _currentStatus = Status.Unwrapping;
        _buttonText.text = GetButtonText(Status.Unwrapping);
        _buttonAnimator.SetBool("Wobble", false);
        // Art loads here, ahead of the reveal, because SetImmediateStatus(Closed) skipped it while
        // covered.
        SetImages();
        _ribbon.SetActive(false);
        _ribbonAnimatedVersion.SetActive(true);
        _dissolve.Return();
        yield return new WaitForSeconds(1f);
        _background.SetActive(true);
        _icon.SetActive(true);
        _openDesc.SetActive(true);
        _dissolve.SetLerpTime(_dissolveTime);
        _dissolve.Animate();
        _lerpParticles.SetActive(true);
        _particleLerp.SetLerpTime(_dissolveTime);
        _particleLerp.Perform();
        yield return new WaitForSeconds(_dissolveTime * 0.1f);
        _closedDesc.SetActive(false);
        yield return new WaitForSeconds(_dissolveTime * 0.82f);
        // Stops the emission ahead of the final step, leaving the last 8% of the time for live
        // particles to fade out.
        _lerpParticles.GetComponent<ParticleSystem>().Stop(true);
        yield return new WaitForSeconds(_dissolveTime * 0.08f);
        // The final immediate status hides the cover and the closed layout, and sets the button
        // and level text for an open pack.
        SetImmediateStatus(Status.Open);
    }
    
    /// <summary>
    /// Fetches each sprite only while the slot is empty, so art is loaded at most once per slide
    /// and a sprite already on the prefab is kept.
    /// </summary>
    private void SetImages()
    {
        if(_iconImage.sprite == null)
        {
            _iconImage.sprite = QuickplayMediator.GetPackIcon(_packIndex);
        }

        if(_backgroundImage.sprite == null)
        {
            _backgroundImage.sprite = QuickplayMediator.GetPackSlideArt(_packIndex);
        }
    }
    
    /// <summary>
    /// Inspector context-menu entries that force a status or run the unwrap, so a slide can be
    /// tried in the editor.
    /// </summary>
    [ContextMenu("Set Open")]
    private void SetImmediateOpen()
    {
        SetImmediateStatus(Status.Open);
    }
    
    [ContextMenu("Set Closed")]
    private void SetImmediateClosed()
    {
        SetImmediateStatus(Status.Closed);
    }

    [ContextMenu("Set Download")]
    private void SetImmediateDownload()
    {
        SetImmediateStatus(Status.NeedsDownload);
    }
    
    [ContextMenu("Set Locked")]
    private void SetImmediateLocked()
    {
        SetImmediateStatus(Status.Locked);
    }
    
    [ContextMenu("Animate Cover")]
    private void DebugAnimateCover()
    {
        AnimateDissolve();
    }
    
    /// <summary>
    /// The text is filled at once and then refreshed on every language change. The reset hook is
    /// added only when an owning state exists.
    /// </summary>
    private void AddListeners()
    {
        if(_mainState != null)
        {
            _mainState.OnStatusReset += InitStatus;
            _resetListening = true;
        }
        UpdateText();
        LanguageGlobal.LanguageUpdatedEvent += UpdateText;
        _localListening = true;
    }
    
    /// <summary>
    /// Runs from OnDestroy and detaches only what AddListeners attached, so a slide that was never
    /// initialised detaches nothing.
    /// </summary>
    private void RemoveListeners()
    {
        if(_localListening)
        {
            LanguageGlobal.LanguageUpdatedEvent -= UpdateText;
        }
        if(_resetListening && _mainState != null)
        {
            _mainState.OnStatusReset -= InitStatus;
        }
    }
    
    /// <summary>
    /// Matches the language event's callback shape; the index is ignored.
    /// </summary>
    private void UpdateText(int index)
    {
        UpdateText();
    }
    
    /// <summary>
    /// Both lookups fall back to showing the raw key when localization returns null or empty. The
    /// open description copies the closed one, so they always match.
    /// </summary>
    private void UpdateText()
    {
        string key = QuickplayMediator.GetPackName(_packIndex);
        string value = ScriptLocalization.Get(key);
        if(value != null && value.Length > 0)
        {
            _titleText.text = value;
        }
        else
        {
            _titleText.text = key;
        }

        key = QuickplayMediator.GetPackDescription(_packIndex);
        value = ScriptLocalization.Get(key);

        if(value != null && value.Length > 0)
        {
            _descriptionTextClosed.text = value;
        }
        else
        {
            _descriptionTextClosed.text = key;
        }
        _descriptionTextOpen.text = _descriptionTextClosed.text;

        int starCost = QuickplayMediator.GetPackStarRequirement(_packIndex);
        // The unlock text field is optional; without it only the star visibility changes.
        if(_unlocksAtText != null)
        {
            _unlocksAtText.text = starCost.ToString();
        }

    }

    /// <summary>
    /// A locked pack whose star requirement is zero or less still hides the star and its text.
    /// </summary>
    private void SetStarUnlockTextActive(bool isActive)
    {
        if(isActive == true)
        {
            int starAmt = QuickplayMediator.GetPackStarRequirement(_packIndex);
            if(starAmt <= 0)
            {
                isActive = false;
            }
        }
        
        _unlockText.SetActive(isActive);
        _unlockStar.SetActive(isActive);
    }
    
    private void SetLevelText(int completed, int total)
    {
        if(_levelCountText == null)
        {
            return;
        }
        _levelCountText.text = string.Format("{0}/{1}", completed, total);
    }
    
    private void SetLevelText(int total)
    {
        if(_levelCountText == null)
        {
            return;
        }
        _levelCountText.text = total.ToString();
    }
    
    /// <summary>
    /// An open pack shows progress, for example 3 of 10 levels completed as "3/10". Every other
    /// status shows the pack size string from the mediator.
    /// </summary>
    private void UpdateLevelText()
    {
        if(_currentStatus == Status.Open)
        {
            SetLevelText(QuickplayMediator.TotalLevelsCompleted(_packIndex), QuickplayMediator.TotalLevelsAvailable(_packIndex));
        }
        else
        {
            _levelCountText.text = QuickplayMediator.GetPackSize(_packIndex);
        }
    }
    
    private void EnterPack()
    {
        StateMachine.LoadNewState(new QuickplayPackState(_packIndex));
    }
    
    private void UnwrapPack()
    {
        AchievementTriggers.UnlockQuickmas();
        AnimateDissolve();
    }
    
    /// <summary>
    /// Offline, only the store-offline message appears. Online, a successful purchase redraws from
    /// the pack's new state. Whatever the result, a required asset download then spawns a popup
    /// that sets the slide to Closed when it completes.
    /// </summary>
    private void PurchaseQuery()
    {
        if(Reachability.IsServerReachable)
        {
            QuickplayMediator.Purchase(_packIndex, (PurchaseResult result) =>
            {
                if(result == PurchaseResult.Success)
                {
                    SetImmediateStatus(QuickplayMediator.GetPackState(_packIndex));
                }
                if(ParseModule.AssetLibrary.IsDownloadRequired())
                {
                    PopupMachine.Spawn(new DownloadPopup(() => { SetImmediateStatus(Status.Closed); }), false);
                }
            });
        }
        else
        {
            Reachability.ShowStoreOffline();
        }
    }
    
    public void OpenPack()
    {
        switch(_currentStatus)
        {
            case Status.Closed:
                UnwrapPack();
                break;
            case Status.Locked:
                PurchaseQuery();
                break;
            case Status.Open:
                EnterPack();
                break;
            case Status.Unwrapping:
                EnterPack();
                break;
            // If a download is still required, it offers one and resets the store when done.
            // Otherwise it shows the connection popup.
            case Status.NeedsDownload:
                if(ParseModule.AssetLibrary.IsDownloadRequired())
                {
                    PopupMachine.Spawn(new DownloadPopup(QuickplayControl.ResetStore), false);
                }
                else
                {
                    ShowOffline();
                }
                break;
        }
    }

    public void ShowOffline()
    {
        PopupMachine.Spawn(new GenericTextPopup(ScriptLocalization.Get("CONNECTION_Title"), ScriptLocalization.Get("CONNECTION_Subtext"), ScriptLocalization.Get("CONNECTION_Okay")), true);
    }
}
