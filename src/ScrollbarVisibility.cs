/*
 * Each frame, shows the scrollbar only when the scroll rect is at least as large as its container
 * along the chosen axis. Equal sizes count as showing it.
 */
using UnityEngine;

public class ScrollbarVisibility : MonoBehaviour
{
	[SerializeField]
	private RectTransform _scrollContainer;

	[SerializeField]
	private RectTransform _scrollRect;

	[SerializeField]
	private GameObject _scrollBar;

	[SerializeField]
	private bool _vertical;
	
	private void Update()
	{
		bool showScrollBar;

		if (!_vertical)
		{
			showScrollBar = _scrollRect.rect.size.x >= _scrollContainer.rect.size.x;
		}
		else
		{
			showScrollBar = _scrollRect.rect.size.y >= _scrollContainer.rect.size.y;
		}

		_scrollBar.SetActive(showScrollBar);
	}
}
