	/// <summary>
	/// Marker component; CheckUIButton plays no tap sound for buttons that carry it.
	/// </summary>
	public class StopClickSound : UnityEngine.MonoBehaviour {

	}
