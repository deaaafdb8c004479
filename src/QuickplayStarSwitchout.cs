/*
 * Swaps an Image's sprite to a configured sprite when Switchout is called, and can also set a
 * RectTransform's sizeDelta to a configured size.
 */
using UnityEngine.UI;
using UnityEngine;

public class QuickplayStarSwitchout : MonoBehaviour
{
    [SerializeField]
    private Image _target;
    [SerializeField]
    private Sprite _switchTo;
    [SerializeField]
    private bool _resize;
    [SerializeField]
    private Vector2 _newSize;
    [SerializeField]
    private RectTransform _targetTransform;

    public void Switchout()
    {
        // Inspector references are optional. Each one falls back to the component on this
        // GameObject, and the method stops quietly if none exists.
        if (_target == null)
        {
            _target = GetComponent<Image>();
        }
        
        if (_target == null)
        {
            return;
        }

        _target.sprite = _switchTo;

        // The sprite is always swapped; _newSize is applied only when _resize is set.
        if (!_resize)
        {
            return;
        }
        
        if (_targetTransform == null)
        {
            _targetTransform = GetComponent<RectTransform>();
        }
        
        if (_targetTransform == null)
        {
            return;
        }
        
        _targetTransform.sizeDelta = _newSize;
    }
}
