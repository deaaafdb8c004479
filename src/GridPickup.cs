using System.Collections;
using UnityEngine;

/// <summary>
/// A pickup object sitting on a grid tile for a limited time; its IGridPickup decides what it does.
/// </summary>
public class GridPickup : MonoBehaviour
{
	private IGridPickup _pickup;

	public void Init(GridElement element, IGridPickup pickup, float duration)
	{
		_pickup = pickup;
		transform.position = new Vector3(element.transform.position.x, element.transform.position.y, -1);
		_pickup.Init(this, duration);
	}

	public void StartTimer(float duration)
	{
		StartCoroutine(Timer(duration));
	}

	private IEnumerator Timer(float duration)
	{
		yield return new WaitForSeconds(duration);
		_pickup.DestroyPickup();
	}

	public void DestroyThisPickup()
	{
		Destroy(gameObject);
	}
}
