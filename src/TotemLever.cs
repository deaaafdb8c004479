using System;
using ParseModule;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The totem's lever, worked through the screen's slider: pulling it all the way spends a spin
/// token and starts the machine, then the lever springs back.
/// </summary>
public class TotemLever : MonoBehaviour
{
    public static event Action<int> SpinsUpdatedEvent;

    private const float _PULLED = 1f;

    private Slider _slider;

    public void Init(Slider slider)
    {
        _slider = slider;
        _slider.value = 0f;
    }

    private void Update()
    {
        if (_slider == null || _slider.value < _PULLED)
        {
            return;
        }

        _slider.value = 0f;
        Pull();
    }

    /// <summary>
    /// Without a token, or while the machine still turns, the pull does nothing.
    /// </summary>
    private void Pull()
    {
        if (TotemMachine.Instance == null || TotemMachine.Instance.spinning)
        {
            return;
        }

        if (GameStateController.GameState.SpinTokens <= 0)
        {
            return;
        }

        GameStateController.GameState.SpinTokens--;
        if (SpinsUpdatedEvent != null)
        {
            SpinsUpdatedEvent(GameStateController.GameState.SpinTokens);
        }

        TotemMachine.Instance.Spin();
    }
}
