using UnityEngine;

/// <summary>
/// The stars under a level button of the quest popup.
/// </summary>
public class StarControl : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _stars;

	public void Display(int stars)
	{
		for (int i = 0; i < _stars.Length; i++)
			_stars[i].SetActive(i < stars);
	}

	public void Empty()
	{
		Display(0);
	}
}
