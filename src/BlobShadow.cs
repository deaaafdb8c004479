/*
 * Resets the object to its starting world rotation after each frame's updates.
 */
using UnityEngine;

public class BlobShadow : MonoBehaviour
{
	Quaternion initialRot;

	void Start()
    {
		initialRot = transform.rotation;
	}

	void LateUpdate()
    {
		transform.rotation = initialRot;
	}
}
