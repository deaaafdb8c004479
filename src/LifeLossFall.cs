using UnityEngine;

/// <summary>
/// The heart that drops away when a life is lost: it falls and fades over its lerp time, and
/// WaitTime is how long callers wait for it.
/// </summary>
public class LifeLossFall : LerpBehaviour
{
	[SerializeField]
	private float _waitTime = 1f;

	[SerializeField]
	private Vector2 _fallOffset = new Vector2(0, -200);

	[SerializeField]
	private CanvasGroup _group;

	private Vector2 _start;

	public float WaitTime
	{
		get { return _waitTime; }
	}

	public void StartLerp()
	{
		_start = transform.localPosition;
		LerpStart();
	}

	protected override void LerpUpdate(float progress)
	{
		transform.localPosition = _start + _fallOffset * progress;
		if (_group != null)
			_group.alpha = 1f - progress;
	}
}
