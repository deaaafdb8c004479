/*
 * Drives a legacy Animation component. Start plays the idle clip. PlaySpecial cross-fades to
 * "Home" and starts a coroutine that waits until nothing is playing, then fades back to "Idle". A
 * repeat call stops and restarts that coroutine.
 */
using System.Collections;
using UnityEngine;

public class BestiaryAnimalAnimator : MonoBehaviour
{
	private Animation		_animator;
	private IEnumerator		_resume;

	private void Start()
	{
		_animator = GetComponent<Animation>();
		PlayStand();
	}
	
	public void PlayStand()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play("Idle");
	}
	
	public void PlaySpecial()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade("Home");
		if(_resume != null)
		{
			StopCoroutine(_resume);
		}
		_resume = ResumeIdle(_animator);
		StartCoroutine(_resume);
	}
	
	private IEnumerator ResumeIdle(Animation anim)
	{
		while(anim.isPlaying)
		{
			yield return null;
		}
		anim.CrossFade("Idle");
	}
}
