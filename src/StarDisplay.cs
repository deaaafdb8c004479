using UnityEngine;

/// <summary>
/// A row of up to three stars: shows a number of them, with their reveal animation or at once.
/// </summary>
public class StarDisplay : MonoBehaviour
{
	private const string _ANIMATOR_TAG = "Stars";

	[SerializeField]
	private Animator _starAnimator;

	[SerializeField]
	private GameObject[] _stars;

	public void ShowStars(int amount, bool animate = true)
	{
		int shown = Mathf.Clamp(amount, 0, 3);
		if (_starAnimator != null && animate)
			_starAnimator.SetInteger(_ANIMATOR_TAG, shown);
		for (int i = 0; i < _stars.Length; i++)
			_stars[i].SetActive(i < shown);
	}

	public void Empty()
	{
		ShowStars(0, false);
	}
}
