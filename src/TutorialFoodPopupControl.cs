/*
 * Animated popup control with an inspector-assigned object array and no added behaviour.
 */
using UnityEngine;

public class TutorialFoodPopupControl : AnimatedPopupControl
{
	[SerializeField]
	private GameObject[] _animalRows;
}
