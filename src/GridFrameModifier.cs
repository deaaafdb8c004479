/*
 * Sets every frame renderer to the style a FrameType picks, via a scene instance found once and
 * then cached.
 */
using UnityEngine;

public class GridFrameModifier : MonoBehaviour
{
	public enum FrameType
	{
		Standard,
		Roadblock
	}

	[SerializeField]
	private SpriteRenderer[] _frames;

	[SerializeField]
	private Sprite[] _frameStyles;

	private static GridFrameModifier _instance;

	public static GridFrameModifier Instance
	{
		get
		{
			if (_instance != null)
			{
				return _instance;
			}
			_instance = FindObjectOfType<GridFrameModifier>();
			return _instance;
		}
	}

	public void ChangeStyle(FrameType newType)
	{
		// Out-of-range types fall back to the last style: Roadblock (1) with only one style uses
		// index 0.
		int styleIndex = Mathf.Clamp((int)newType, 0, _frameStyles.Length - 1);
		for (int i = 0; i < _frames.Length; i++)
		{
			_frames[i].sprite = _frameStyles[styleIndex];
		}
	}
}
