/*
 * Shows one of two quick-scroll buttons once the main camera has moved more than 50 units along z
 * from its starting position. QuickScroll asks WorldMapTiler to recenter on current progress.
 * Start waits for the end of the first frame, records the camera's z, then polls every half
 * second. teleportArrow stores the shown state: 0 for none, 1 for down, -1 for up. Button objects
 * are toggled only when that state changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ParseModule;

public class CenterMapToPosition : MonoBehaviour
{
	private const float DistanceTillIndicator = 50f;
	private float initialCamZ;
	private int teleportArrow = 0;

	[SerializeField]
	private GameObject _quickScrollUp;
	
	[SerializeField]
	private GameObject _quickScrollDown;

	public bool ShowScrollUp
	{
		get
		{
			return _quickScrollUp.activeSelf;
		}
		set
		{
			_quickScrollUp.SetActive(value);
		}
	}

	public bool ShowScrollDown
	{
		get
		{
			return _quickScrollDown.activeSelf;
		}
		set
		{
			_quickScrollDown.SetActive(value);
		}
	}

	public void QuickScroll()
	{
		WorldMapTiler.Instance.CenterMapOnPosition();
	}

	Transform cam;

	private IEnumerator Start()
	{			
		yield return new WaitForEndOfFrame();

		cam = Camera.main.transform;

		initialCamZ = cam.position.z;
		InvokeRepeating("CheckForNavArrows", 0.5f, 0.5f);
	}

	private void CheckForNavArrows()
	{
		// Positive when the camera is further along z than at start. For example, start 0 and now
		// 60 give 60, which shows the scroll-down button. A difference of exactly ±50 matches no
		// branch and leaves the state unchanged.
		float currCamDiff = cam.position.z - initialCamZ;

		if(Mathf.Abs(currCamDiff) < DistanceTillIndicator)
		{
			if(teleportArrow != 0)
			{
				teleportArrow = 0;
				ShowScrollUp = false;
				ShowScrollDown = false;
			}
		}
		else if(currCamDiff > DistanceTillIndicator)
		{
			if(teleportArrow != 1)
			{
				teleportArrow = 1;
				ShowScrollDown = true;
				ShowScrollUp = false;
			}
		}
		else if(currCamDiff < -DistanceTillIndicator)
		{
			if(teleportArrow != -1)
			{
				teleportArrow = -1;
				ShowScrollUp = true;
				ShowScrollDown = false;
			}
		}
	}

	private IEnumerator Fade(Image button, float from, float to)
	{
		float startTime = Time.time;
		float processT = 0;

		while(processT < 1)
		{
			processT = (Time.time - startTime) / 0.5f;
			float val = Mathf.Lerp(from, to, processT);

			Color newAlpha = button.color;
			newAlpha.a = val;

			button.color = newAlpha;
			yield return null;
		}
	}
}
