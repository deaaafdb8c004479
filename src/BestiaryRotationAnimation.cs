/*
 * Keeps an Animator boolean in step with screen orientation. It applies the current orientation on
 * Start, then follows ResolutionDetector's change event until destroyed.
 */
using UnityEngine;

public class BestiaryRotationAnimation : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private string _animatorBool = "Portrait";

    private void Start()
    {
        if (_animator == null)
            _animator = GetComponent<Animator>();

        // Applied once here so the animator matches the orientation already in effect, not only
        // after the next change event.
        ResolutionChange(UserInterface.System.ResolutionDetector.Instance.CurrentResolution, UserInterface.System.ResolutionDetector.IsPortrait());
        UserInterface.System.ResolutionDetector.ResolutionChanged += ResolutionChange;
    }

    private void OnDestroy()
    {
        // The event is static, so without unsubscribing it would keep calling into a destroyed
        // component.
        UserInterface.System.ResolutionDetector.ResolutionChanged -= ResolutionChange;
    }

    private void ResolutionChange(IntVector2 newRes, bool isPortrait)
    {
        if (_animator == null)
            return;

        _animator.SetBool(_animatorBool, isPortrait);
    }
}
