using UnityEngine;

/// <summary>
/// An extra part of an animal (a tail, a hat) that follows the animal's moods: it sets the trigger
/// of the same name on its animator when the animal gets home, idles, runs or is put back.
/// </summary>
public class AnimalSpecialBehaviour : MonoBehaviour
{
	[SerializeField]
	private Animator _animator;

	public void OnHome()
	{
		SetTrigger("Home");
	}

	public void OnIdle()
	{
		SetTrigger("Idle");
	}

	public void OnRun()
	{
		SetTrigger("Run");
	}

	public void OnResetPosition()
	{
		SetTrigger("Reset");
	}

	private void SetTrigger(string trigger)
	{
		if (_animator != null)
			_animator.SetTrigger(trigger);
	}
}
