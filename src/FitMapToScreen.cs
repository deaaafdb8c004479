/*
 * Fits the camera to the screen's aspect ratio at start and whenever the screen size changes, then
 * raises OnScreenChanged. It sets the camera height from the aspect ratio and shifts z so the
 * view's ground framing holds.
 */
using UnityEngine;

public class FitMapToScreen : MonoBehaviour {

	const float _MINIMUM_PORTRAIT_ASPECT_RATIO = 0.75f;
	const float _MINIMUM_CAMERA_ASPECT = 0.63f;

	const float _WIDTH_BORDER = 0;
	const float _HEIGHT_BORDER = 0;

	Vector3 initialCameraPosition;
	public static System.Action OnScreenChanged;

	private float ScreenAspect {
		get {
			return (float)Screen.width / (float)Screen.height;
		}
	}
	private float CameraAspect {
		get {
			return (Screen.width * GetComponent<Camera>().rect.width) / Screen.height * GetComponent<Camera>().rect.height;
		}
	}

	void Start() {
		initialCameraPosition = transform.position;
		GetComponent<Camera>().rect = new Rect(0f, 0f, 1f, 1f);
		FitMap();
	}

	void OnDestroy() {
		// Clears the static event so its handlers do not outlive this camera.
		OnScreenChanged = null;
	}

	/// <summary>
	/// Starts at zero, so the first Update also refits and raises OnScreenChanged.
	/// </summary>
	Vector2 _previousScreenSize;

	Vector2 ScreenSize() {
		return new Vector2(Screen.width, Screen.height);
	}

	void Update() {
		if(_previousScreenSize != ScreenSize()) {
			FitMap();
			if(OnScreenChanged != null) OnScreenChanged();
			_previousScreenSize = ScreenSize();
		}
	}

	void FitMap() {
		ZoomCamera(ScreenAspect);
	}

	void ZoomCamera(float aspectRatio) {
		// At aspect 1.5 the ratio is 0.5, which halves the start height. Lerp clamps the ratio to
		// 1, so aspects at or below 0.75 keep the start height.
		float ratio = _MINIMUM_PORTRAIT_ASPECT_RATIO / aspectRatio;
		float y = transform.position.y;
		float destY = Mathf.Lerp(0, initialCameraPosition.y, ratio);
		float zDif = DetermineCamZ(y) - DetermineCamZ(destY);
		Vector3 p = transform.position;
		p.y = destY;
		p.z -= zDif;

		transform.position = p;
	}

	private float DetermineCamZ(float y) {
		// Height times the tangent of the bottom frustum edge's angle from vertical, so shifting z
		// by the difference keeps where that edge meets y 0.
		float camAngleRad = -(90 - transform.localEulerAngles.x - GetComponent<Camera>().fieldOfView/2) * Mathf.Deg2Rad;
		return Mathf.Tan(camAngleRad) * y;
	}
}
