/*
 * Rotates the object each frame by the serialized per-second Euler angles times frame time.
 */
using UnityEngine;

public class AutoRotation : MonoBehaviour
{
	[Header("Rotation Per Second")]
	[SerializeField]
	private Vector3 _amount;

	private Transform _transform;

	private void Start()
	{
		_transform = base.transform;
	}

	private void Update()
	{
		_transform.Rotate(_amount * Time.deltaTime);
	}
}
