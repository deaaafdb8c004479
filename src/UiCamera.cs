/*
 * Exposes this object's Camera through a static property set in Awake. The last instance to wake
 * overrides any earlier one.
 */
using UnityEngine;

public class UiCamera : MonoBehaviour
{
	public static Camera Camera { get; private set; }

	private void Awake()
	{
		Camera = GetComponent<Camera>();
	}
}
