/*
 * Every frame, enables the scroll bar only when the scroll rect is at least as wide as its
 * container, comparing widths alone.
 */
using UnityEngine;

public class BestiaryScrollVisibility : MonoBehaviour
{
    [SerializeField]
    private RectTransform _scrollContainer;

    [SerializeField]
    private RectTransform _scrollRect;

    [SerializeField]
    private GameObject _scrollBar;

    private void Update()
    {
        bool needsScrolling = _scrollRect.rect.size.x >= _scrollContainer.rect.size.x;
        _scrollBar.SetActive(needsScrolling);
    }
}
