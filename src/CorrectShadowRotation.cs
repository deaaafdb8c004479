/*
 * Each frame, rotates the configured shadow offset by the negative of the target's local z
 * rotation, so the offset turns against the object's spin.
 */
using UnityEngine;
using UnityEngine.UI;

public class CorrectShadowRotation : MonoBehaviour
{
	[SerializeField]
	private Vector2 _baseShadowRotation;

	[SerializeField]
	private Shadow _targetShadow;

	[SerializeField]
	private Transform _targetTransform;
	
	private void Update()
	{
		if (_targetShadow == null)
		{
			return;
		}

		if (_targetTransform == null)
		{
			// Falls back to this object's own transform when no target is assigned.
			_targetTransform = transform;
		}

		CorrectShadowVector(_targetTransform.localEulerAngles.z);
	}

	private void CorrectShadowVector(float degrees)
	{
		float sin = Mathf.Sin(-degrees * Mathf.Deg2Rad);
		float cos = Mathf.Cos(-degrees * Mathf.Deg2Rad);
		
		// With a base of (2, -2) and z = 90, sin is -1 and cos is 0, giving (-2, -2).
		_targetShadow.effectDistance = new Vector2(cos * _baseShadowRotation.x - sin * _baseShadowRotation.y, sin * _baseShadowRotation.x + cos * _baseShadowRotation.y);
	}
}
