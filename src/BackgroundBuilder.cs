/*
 * Lays background tiles under the puzzle grid. Only elements whose identifier is Normal get a
 * tile, dark or light in a checkerboard. Each tile is placed half a unit further along z than its
 * grid point, under one shared parent object.
 */
using UnityEngine;

public class BackgroundBuilder : MonoBehaviour
{
	#region Variables

	private static BackgroundBuilder _instance;
	GameObject _parentObject;

	[SerializeField]
	GameObject[] NormalDarkPoints,
				 NormalLightPoints;

	#endregion

	#region Methods

	public static BackgroundBuilder Instance
	{
		get
		{
			if (_instance != null) return _instance;
			else
			{
				_instance = FindObjectOfType(typeof(BackgroundBuilder)) as BackgroundBuilder;
				return _instance;
			}
		}
	}

	public void BuildBackgroundGrid(GridElement[] elements)
	{
		for(int i = 0; i < elements.Length; i++)
		{
			switch (elements[i].node.BackgroundIdentifier)
			{
				case "Normal":
					SpawnNormalPoint(elements[i]);
					break;

				default:
					break;
			}
		}
	}

	public void SpawnBackgroundTile(Transform gridPoint, GameObject spawnObject)
	{
		// The shared parent is created on first use, and again if it has been destroyed.
		if (!_parentObject)
		{
			_parentObject = new GameObject("BackgroundGrid");
		}

		GameObject tileObject = GameObject.Instantiate(spawnObject, 
			new Vector3(gridPoint.gameObject.transform.position.x, gridPoint.transform.position.y, gridPoint.transform.position.z + 0.5f), 
			Quaternion.identity);

		tileObject.transform.parent = _parentObject.transform;
	}

	void SpawnNormalPoint(GridElement element)
	{
		// Even x+y gets a dark tile and odd a light one: (1,2) sums to 3, so it is light. The
		// prefab within each set is chosen at random.
		if((element.node.GridPosition.x + element.node.GridPosition.y) % 2 == 0)
		{
			SpawnBackgroundTile(element.transform, NormalDarkPoints[Random.Range(0, NormalDarkPoints.Length)]);
		}
		else
		{
			SpawnBackgroundTile(element.transform, NormalLightPoints[Random.Range(0, NormalLightPoints.Length)]);
		}
	}

	#endregion
}
