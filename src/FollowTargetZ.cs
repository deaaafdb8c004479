/*
 * Keeps this object's z at the offset from the target it had at Awake, leaving x and y unchanged.
 */
using UnityEngine;

public class FollowTargetZ : MonoBehaviour {

	public Transform target;
	private float offset;

	void Awake () {
		offset = transform.position.z - target.transform.position.z;
	}

	void Update () {
		if(target.transform.position.z + offset == transform.position.z) return;
		var pos = transform.position;
		pos.z = target.transform.position.z + offset;
		transform.position = pos;
	}
}
