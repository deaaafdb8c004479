/*
 * A tap shorter than 0.3 seconds on the group's collider fans the added markers out along z, holds
 * them for 2 seconds, then returns them to their cached world positions. Taps are ignored while
 * this runs. Positions are cached before expanding, so the markers go back to where they were.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MarkerGroup : MonoBehaviour {

	[HideInInspector]
	private List <Transform> markers = new List<Transform>();
	private const float TapDuration = 0.3f;
	private const float ExpandTime = 0.4f;
	private const float ChillTime = 2;
	private const float ExpandedZDist = 0.6f;

	private float _onTouchDown;

	bool expanding;
	public static AnimationCurve _expandMotion;
	public static AnimationCurve ExpandMotion {
		get {
			// Built once and shared by every group. Keys sit at (i, i*i) for i 0 to 9, and only
			// (0,0) and (1,1) span the 0 to 1 time used here.
			if(_expandMotion == null) {
				Keyframe[] keyFrames = new Keyframe[10];
				for (int i = 0; i < keyFrames.Length; i++) {
					keyFrames[i] = new Keyframe(i, i * i);
				}

				_expandMotion = new AnimationCurve(keyFrames);
			}
			return _expandMotion;
		}
	}

	List<Vector3> _cachedPos;

	void Start() {
		GetComponent<Collider>().enabled = true;
	}

	public void AddMarkers(Transform marker) {
		markers.Add(marker);
	}

	void OnMouseDown(){
		_onTouchDown = Time.time;
	}
	
	void OnMouseUp(){
		if (Time.time - _onTouchDown < TapDuration && !expanding){
			// Positions are cached on the first tap, and again once markers were added since, so
			// every marker has its resting spot.
			if (_cachedPos == null || _cachedPos.Count != markers.Count) {
				CacheMarkerPositions();
			}
			Debug.Log("Expanding icons");
			StartCoroutine(ExpandIcons());
		}
	}

	void CacheMarkerPositions() {
		_cachedPos = new List<Vector3>();
		for(int i = 0; i < markers.Count; i++) {
			_cachedPos.Add(markers[i].position);
		}
	}

	IEnumerator ExpandIcons()	{
		expanding = true;
		float startTime = Time.time;
		float t = 0.0f;
		
		Vector3[] destinations = new Vector3[markers.Count];
		for(int i = 0; i < destinations.Length; i++) {
			Vector3 dest = transform.position;
			// Marker i goes (i+1)*0.6 ahead of the group, so the third one goes 1.8 ahead.
			dest.z += (i + 1) * ExpandedZDist;
			destinations[i] = dest;
		}
		
		while (t < 1.0f){
			t = (Time.time - startTime) / ExpandTime;
			float p = ExpandMotion.Evaluate(t);
			
			for(int i = 0; i < markers.Count; i++) {
				markers[i].position = Vector3.Lerp(_cachedPos[i], destinations[i], p);
			}
			
			yield return null;
		}
		
		yield return new WaitForSeconds(ChillTime);
		
		startTime = Time.time;
		
		// The return leg runs t from 1 back to 0 over the same 0.4 seconds, reusing the outward
		// lerp in reverse.
		while (t > 0.0f){
			t = 1.0f - (Time.time - startTime) / ExpandTime;
			float p = ExpandMotion.Evaluate(t);
			
			for(int i = 0; i < markers.Count; i++) {
				markers[i].position = Vector3.Lerp(_cachedPos[i], destinations[i], p);
			}
			
			yield return null;
		}
		
		expanding = false;
	}
}
