using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Recycles a fixed ring of clouds: ones that pass behind the camera respawn past the furthest one,
/// so the set never grows after SetUp.
/// </summary>
public class CloudBox : MonoBehaviour {

	public GameObject[] cloudPrefabs;

	List<Cloud> _clouds = new List<Cloud>();

	public float cloudZoneWidth = 2.3f;
	public float cloudZoneLength = 6;
	public float spacing = 2.5f;
	public float speed = 0.2f;

	public Transform cam;
	public float cameraOffset;
	private int index;

	/// <summary>
	/// index marks the nearest cloud in the ring; Closest and Furthest wrap it, e.g. index -1
	/// with 4 clouds gives Closest 3 and Furthest 2.
	/// </summary>
	private int Closest { get { return Mod(index, _clouds.Count); } }
	private int Furthest { get { return Mod(index + (_clouds.Count-1), _clouds.Count); } }

	public static CloudBox Instance;

	public bool autoSpawn;
	private float _cutoff;

	void Awake() {
		Instance = this;
		if(autoSpawn) SetUp(-1);
	}

	/// <summary>
	/// A cutoff of -1 leaves forward respawns in Update uncapped; pass a z to cap how far clouds
	/// reach.
	/// </summary>
	public void SetUp(float cutoff = -1) {
		_cutoff = cutoff;
		// One cloud per spacing step: length 6 and spacing 2.5 give clouds at 0, 2.5 and 5.
		for(float z = 0; z < cloudZoneLength; z += spacing) {
			var cloudPrefab = cloudPrefabs[Random.Range(0, cloudPrefabs.Length)];
			var instance = Instantiate(cloudPrefab);
			instance.transform.parent = transform;
			var cloud = instance.GetComponent<Cloud>();
			_clouds.Add(cloud);
			cloud.RandomSpawn(cloudZoneWidth, cam.transform.position.z + z);
		}
	}

	void Update() {

		for(var i = 0; i < _clouds.Count; i++) {
			_clouds[i].transform.position -= new Vector3(0, 0, Time.deltaTime * speed);

			// out of bounds
			if(_clouds[i].transform.position.z < cam.transform.position.z - 2) {
				float newZDist = Mathf.Max(_clouds[Furthest].transform.position.z + spacing, cam.transform.position.z + cloudZoneLength);
				// Past the cutoff this cloud waits; the remaining clouds still move this frame.
				if(_cutoff >= 0 && newZDist > _cutoff) continue;
				_clouds[i].RandomSpawn(cloudZoneWidth, newZDist);
				index += 1;
			} else if(_clouds[i].transform.position.z > cam.transform.position.z + cloudZoneLength + 2) {
				float newZDist = Mathf.Min(_clouds[Closest].transform.position.z - spacing, cam.transform.position.z);
				_clouds[i].RandomSpawn(cloudZoneWidth, newZDist);
				index -= 1;
			}
		}
	}

	/// <summary>
	/// C# % keeps the sign of x, so negative indexes are folded into 0..divisor-1; divisor must be
	/// nonzero.
	/// </summary>
	int Mod(int x, int divisor) {
		int val = x % divisor;
		if(val < 0) val = divisor + val;
		return val;
	}
}
