using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

/// <summary>
/// Options ring with sound and music toggles. RingOpen is shared so other objects, such as the
/// tutorial pointer, can see the ring.
/// </summary>
public class OptionsSpawn : MonoBehaviour {

    public static bool RingOpen { get; private set; }

    [SerializeField]
    private Animator _ringAnimation;

    [SerializeField]
    private Toggle _soundToggle;

    [SerializeField]
    private Toggle _musicToggle;

    [SerializeField]
    private bool _inGame;

    // Whether input was already stopped, by something else, when the ring opened.
    private bool _inputAlreadyStopped;

    public void OpenRing(bool open = true) { //Button
        _ringAnimation.SetBool("Open", open);
        if (_inGame) {
            if (StateMachine.State.GetType() == typeof(GameState)) { //In game
                if (GridInput.Instance != null) {
                    // Opening the ring while input is already stopped leaves it alone, and so
                    // does the closing after it. Otherwise closing the ring would turn input back
                    // on that something else had stopped.
                    if (open && !RingOpen) _inputAlreadyStopped = GridInput.Instance.inputStopped;
                    if (!_inputAlreadyStopped) GridInput.Instance.StopInput(open); //avoid accidentally unpausing
                }
            }
        }
        // RingOpen is static, so with several instances it holds whichever one called last.
        RingOpen = open;
    }

    public void ToggleRing() { //Button
        bool isOpen = !_ringAnimation.GetBool("Open");
        OpenRing(isOpen);
    }

    public void BackToMainMenu() {
        StateMachine.LoadNewState(new SplashState());
    }

    private void Start() {
        // The toggles show the muted state, so on means muted. With no AudioPool both read false.
        _soundToggle.isOn = SoundOff;
        _musicToggle.isOn = MusicOff;
    }

    public bool SoundOff {
        get {
            if (AudioPool.Instance == null) return false;
            return AudioPool.Instance.EffectsMuted;
        }
        set {
            if (AudioPool.Instance == null) return;
            AudioPool.Instance.EffectsMuted = value;
        }
    }

    public bool MusicOff {
        get {
            if (AudioPool.Instance == null) return false;
            return AudioPool.Instance.MusicMuted;
        }
        set {
            if (AudioPool.Instance == null) return;
            AudioPool.Instance.MusicMuted = value;
        }
    }

    private void OnDestroy() {
        // Clears the static flag so it does not outlive this object into the next scene.
        RingOpen = false;
    }
}
