/*
 * Exposes the last awakened wall as Instance and moves it to a given z at x 0, y 1.2.
 */
using UnityEngine;

public class CloudWall : MonoBehaviour {

	public static CloudWall Instance;

	void Awake() {
		Instance = this;
	}

	public void Position(float z) {
		transform.position = new Vector3(0, 1.2f, z);
	}
}
