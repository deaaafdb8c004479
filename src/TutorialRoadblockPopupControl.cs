/*
 * Animated popup control that adds nothing to the behaviour of its base class.
 */
using UnityEngine;

public class TutorialRoadblockPopupControl : AnimatedPopupControl
{
}
