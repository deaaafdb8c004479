/*
 * Fires an Animator trigger again and again at intervals drawn at random around a base time. The
 * first interval can optionally use its own base time and spread. Update adds up elapsed time, and
 * when the drawn interval is reached it fires the trigger and draws the next interval.
 */
using UnityEngine;

public class RepeatAnimationTrigger : MonoBehaviour
{
	[SerializeField] [Header("Animation Data")]
	private Animator _animator;

	[SerializeField]
	private string _triggerString;

	[SerializeField] [Header("Timing Data")]
	private float _triggerTime;

	[SerializeField]
	private float _randomVariation;

	[SerializeField] [Header("Initial Timing")]
	private bool _useDifferentInitialTiming;

	[SerializeField]
	private float _initialTriggerTime;

	[SerializeField]
	private float _initialRandomVariation;

	private float _ticker;
	private float _nextTime;

	private bool _initialUsed;

	private void Start()
	{
		// When no separate initial timing is set, the flag starts true, so even the first Reset
		// uses the regular timing.
		_initialUsed = !_useDifferentInitialTiming;

		if (_animator == null)
		{
			_animator = GetComponent<Animator>();
		}

		Reset();
	}

	private void Reset()
	{
		_ticker = 0.0f;

		if (_initialUsed)
		{
			// With a trigger time of 5 and a variation of 1, the next fire falls anywhere from 4
			// to 6 seconds.
			_nextTime = _triggerTime + Random.Range(-_randomVariation, _randomVariation);
		}
		else
		{
			_nextTime = _initialTriggerTime + Random.Range(-_initialRandomVariation, _initialRandomVariation);
		}

		_initialUsed = true;
	}

	private void Trigger()
	{
		if (_animator == null)
		{
			return;
		}

		_animator.SetTrigger(_triggerString);
	}

	private void Update()
	{
		_ticker += Time.deltaTime;

		if (_ticker >= _nextTime)
		{
			Trigger();

			// The ticker goes back to zero, so any time past the threshold is dropped instead of
			// carried into the next interval.
			Reset();
		}
	}
}
