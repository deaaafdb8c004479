/*
 * Shows a CanvasGroup in one chosen orientation and hides it in the other, setting alpha, raycast
 * blocking and interactivity together. It applies the current orientation on Start and updates on
 * each ResolutionDetector change until destroyed.
 */
using UnityEngine;

public class BestiaryRotationGroupHider : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup _group;

    [SerializeField]
    private Orientation _enableWhenIn;

    private enum Orientation
    {
        Portrait,
        Landscape,
    }

    private void Start()
    {
        if (_group == null)
                _group = GetComponent<CanvasGroup>();

        UpdateOrientation(UserInterface.System.ResolutionDetector.Instance.CurrentResolution, UserInterface.System.ResolutionDetector.IsPortrait());
        UserInterface.System.ResolutionDetector.ResolutionChanged += UpdateOrientation;
    }

    private void OnDestroy()
    {
        UserInterface.System.ResolutionDetector.ResolutionChanged -= UpdateOrientation;
    }

    private void UpdateOrientation(IntVector2 newRes, bool isPortrait)
    {
        if (_group == null)
            return;

        // For example, with _enableWhenIn set to Landscape, a portrait screen gives show false,
        // and the group becomes invisible and ignores input.
        bool show = isPortrait ? _enableWhenIn == Orientation.Portrait : _enableWhenIn == Orientation.Landscape;

        _group.alpha = show ? 1f : 0f;
        _group.blocksRaycasts = show;
        _group.interactable = show;
    }
}
