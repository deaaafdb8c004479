using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the animal (PathObject) of each line: spawns them on their start tiles the frame after the
/// level is laid out, walks them along their lines and plays their celebration at home.
/// </summary>
public class GridPathObjects : MonoBehaviour
{
	private static GridPathObjects _instance;

	public static GridPathObjects Instance
	{
		get { return _instance != null ? _instance : (_instance = FindObjectOfType(typeof(GridPathObjects)) as GridPathObjects); }
	}

	private struct StartPoint
	{
		public int lineId;
		public GridElement element;
		public int spriteId;
	}

	private readonly List<StartPoint> _toSpawn = new List<StartPoint>();
	private readonly Dictionary<int, PathObject> _pathObjects = new Dictionary<int, PathObject>();

	public void AddStartPoint(int lineId, GridElement element, int spriteId)
	{
		_toSpawn.Add(new StartPoint { lineId = lineId, element = element, spriteId = spriteId });
	}

	private void Update()
	{
		// One animal a frame.
		if (_toSpawn.Count == 0)
			return;
		StartPoint point = _toSpawn[0];
		_toSpawn.RemoveAt(0);
		Spawn(point);
	}

	private void Spawn(StartPoint point)
	{
		PathObject pathObject = new GameObject("PathObject_" + point.lineId).AddComponent<PathObject>();
		pathObject.transform.parent = transform;
		pathObject.Init(point.spriteId, point.element.transform, point.element, transform, Grid.GridSize.x - 1, point.lineId);
		// The start tile is the first step, so the next one has a tile to come from.
		pathObject.QueueMovement(point.element);
		_pathObjects[point.lineId] = pathObject;
	}

	public void QueueMovement(int lineId, GridElement element, bool movementComplete = false)
	{
		PathObject pathObject;
		if (_pathObjects.TryGetValue(lineId, out pathObject))
			pathObject.QueueMovement(element, movementComplete);
	}

	// Puts the animal of the line straight onto the tile, as when its line is cut back.
	public void SetPosition(int lineId, GridElement element)
	{
		PathObject pathObject;
		if (_pathObjects.TryGetValue(lineId, out pathObject))
			pathObject.SetNewPosition(element);
	}

	public bool CheckAnyWalking()
	{
		foreach (PathObject pathObject in _pathObjects.Values)
		{
			if (pathObject.walking)
				return true;
		}
		return false;
	}

	// Plays the celebration of the line's animal and returns its length, 0 without an animal.
	public float PlayAnimationLength(int lineId)
	{
		PathObject pathObject;
		if (!_pathObjects.TryGetValue(lineId, out pathObject))
			return 0;
		pathObject.PlayCelebrationAnimation();
		return pathObject.ReturnCelebrationLength();
	}
}
