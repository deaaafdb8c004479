/*
 * Expands the RectTransform past its anchors by the current sprite's border widths, so the sliced
 * border sits outside the rect's area. As an ILayoutSelfController it is driven by the layout
 * system, which calls the horizontal and vertical passes. Each pass edits only its own axis and
 * keeps the other axis of each offset. Nothing changes if the Image, the RectTransform or the
 * sprite is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Automatically correct the size of an image based off the border dimensions.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class AutoBorderSize : UIBehaviour, ILayoutSelfController
{
	private Image _image;
	private RectTransform _rect;

	/// <summary>
	/// Cached on first access. This works in edit mode too, where the component also runs.
	/// </summary>
	private Image MainImage
	{
		get
		{
			if (_image == null)
			{
				_image = GetComponent<Image>();
			}

			return _image;
		}
	}

	private RectTransform MainRect
	{
		get
		{
			if (_rect == null)
			{
				_rect = GetComponent<RectTransform>();
			}

			return _rect;
		}
	}

	public void SetLayoutHorizontal()
	{
		if (MainImage == null || MainRect == null || MainImage.sprite == null)
		{
			return;
		}

		// Sprite border is (left, bottom, right, top). For a border of (10, 20, 30, 40), the
		// horizontal pass gives offsetMin.x of -10 and offsetMax.x of 30.
		MainRect.offsetMax = new Vector2(MainImage.sprite.border.z, MainRect.offsetMax.y);

		MainRect.offsetMin = new Vector2(-MainImage.sprite.border.x, MainRect.offsetMin.y);
	}

	public void SetLayoutVertical()
	{
		if (MainImage == null || MainRect == null || MainImage.sprite == null)
		{
			return;
		}

		MainRect.offsetMax = new Vector2(MainRect.offsetMax.x, MainImage.sprite.border.w);

		MainRect.offsetMin = new Vector2(MainRect.offsetMin.x, -MainImage.sprite.border.y);
	}
}
