/*
 * Confirms quitting to the map or retrying the level. For retries it tracks lives to label the
 * okay button. A confirmed quit first plays a life-loss fall, during which Close and further
 * confirms are ignored, and then navigates and closes. A ForceClose that arrives mid-animation is
 * deferred until BeginPostAnimation.
 */
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

using System.Collections;

/// <summary>
/// Handles logic for the confirmation of a quit option from either game or map screen.
/// </summary>
public class QuitConfirmationPopupControl : AnimatedPopupControl
{
    private const string _OKAY_TAG = "QUIT_Okay";
    private const string _NO_LIVES_TAG = "QUEST_Lives";

    private bool _isRetry;
    private LevelData _data;

    [SerializeField]
    private LifeLossFall _lifeFall;

    [SerializeField]
    private Text _okayText;

    private bool _attached;
    private bool _isLifeFalling;

    private bool _handlePreClose;

    /// <summary>
    /// Overrides begin popup and obtaines the providev data.
    /// </summary>
    public override void BeginPopup()
    {
        base.BeginPopup();
        var popup = GetPopup<QuitConfirmationPopup>();
        if (popup == null) return;

        _isRetry = popup.IsRetry;
        // Only retries listen to life changes, since the okay label depends on lives only when
        // replaying.
        if (_isRetry)
        {
            Subscribe();
        }
        _data = popup.Data;

        AudioPool.Instance.PlayGoblinLaughSound();
    }

    /// <summary>
    /// Attaches event handlers to life tracker.
    /// </summary>
    private void Subscribe()
    {
        // The _attached guard prevents a second subscription, and the immediate call sets the
        // label from the current lives without waiting for an event.
        if (_attached) return;

        LifeTracker.LifeUpdatedEvent += LifeUpdatedEvent;
        LifeUpdatedEvent(LifeTracker.Instance.Life, LifeTracker.Instance.GetRemaining());

        _attached = true;
    }

    private void LifeUpdatedEvent(int newLife, System.TimeSpan newTime)
    {
        // Zero or fewer lives switch the label to the no-lives text.
        _okayText.text = I2.Loc.ScriptLocalization.Get(newLife < 1 ? _NO_LIVES_TAG : _OKAY_TAG);
    }

    /// <summary>
    /// Dettaches event handlers when destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (_attached)
        {
            LifeTracker.LifeUpdatedEvent -= LifeUpdatedEvent;
        }
    }

    /// <summary>
    /// Quits out of the game when confirmed.
    /// </summary>
    public void ConfirmQuit()
    {
        if (IsAnimating) return;
        if (_isLifeFalling) return;

        AudioPool.Instance.PlaySound(Audio.GetClip("loseLife"));

        // A retry with no lives shows the life popup instead of the fall animation, and this popup
        // stays open.
        if (_isRetry && LifeTracker.Instance.Life < 1)
        {
            Puzzle.Instance.HaltGoblinTimer();
            UserInterface.System.PopupMachine.Spawn(new LifePopup(false), true);
            return;
        }

        Puzzle.Instance.HaltGoblinTimer();
        StartCoroutine(ConfirmQuitCoroutine(() => {
            if (!_isRetry)
            {
                // Back to map!
                LevelEndNavigation.MapReturn(_data, true);
            }
            else
            {
                // Go again!
                Puzzle.Instance.HaltGoblinTimer();
                int levelNumber = MapConstants.GlobalPuzzleNumber(_data.map, _data.quest, _data.level);
                AnalyticsEventHandler.levelReset.FireEvent(levelNumber);
                LevelAnalytics.SaveRetryHit(levelNumber);
                UserInterface.System.StateMachine.LoadNewState(new GameState(_data));
            }

            Close();
        }));
    }

    private IEnumerator ConfirmQuitCoroutine(System.Action callback)
    {
        _isLifeFalling = true;
        _lifeFall.StartLerp();

        yield return new WaitForSeconds(_lifeFall.WaitTime);

        // The flag is cleared before the callback because the callback calls Close, which is
        // ignored while _isLifeFalling is true.
        _isLifeFalling = false;
        if (callback != null)
        {
            callback();
        }
    }

    public override void BeginPostAnimation()
    {
        base.BeginPostAnimation();
        // A ForceClose that arrived during the animation is carried out here once the animation
        // has finished.
        if (_handlePreClose)
        {
            Close();
        }
    }

    public override void Close()
    {
        if (_isLifeFalling) return;
        base.Close();
    }

    public void ForceClose()
    {
        // While animating, the close is only recorded in _handlePreClose for BeginPostAnimation to
        // act on.
        if (IsAnimating)
        {
            _handlePreClose = true;
            return;
        }
        Close();
    }
}
