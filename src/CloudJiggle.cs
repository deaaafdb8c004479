/*
 * Keeps an object wandering near its starting local position: once within 0.05 of its target, it
 * picks a random point within 0.2 in the local x-y plane and eases there along the curve.
 */
using UnityEngine;

public class CloudJiggle : MonoBehaviour {

	private float speed = 20;
	private float radius = 0.2f;

	Vector3 initialPos;
	Vector3 targetPos;
	Vector3 lastPos;

	float startTime;
	float moveTime;

	public AnimationCurve curve;

	void Start() {
		initialPos = transform.localPosition;
		targetPos = initialPos;
		lastPos = initialPos;
	}

	void Update() {

		if(Vector3.Distance(transform.localPosition, targetPos) < 0.05f) {
			Vector3 offset = Random.insideUnitCircle * radius;
			targetPos = offset + initialPos;

			// Duration scales with distance, so a target 0.1 away takes 2 seconds.
			moveTime = speed * Vector3.Distance(targetPos, transform.localPosition);
			startTime = Time.time;

			lastPos = transform.localPosition;
		} else {
			var t = (Time.time - startTime)/moveTime;
			t = curve.Evaluate(t);
			transform.localPosition = Vector3.Slerp(lastPos, targetPos, t);
		}
	}
}
