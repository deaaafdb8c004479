using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the lines: the player presses on an animal's start tile (or on a tile of its line) and
/// drags through neighbouring tiles to its home. Each tile is asked through its node whether the
/// line may enter; lines cannot cross except over bridges. Going back over the line takes it back,
/// pressing the start again redraws it, and each release that changed a line counts one move.
/// </summary>
public class GridInput : MonoBehaviour
{
	private static GridInput _instance;

	public static GridInput Instance
	{
		get { return _instance != null ? _instance : (_instance = FindObjectOfType(typeof(GridInput)) as GridInput); }
	}

	public GridCursor gridCursor;

	// The line being drawn and its animal's sprite id.
	public int activeLineId = -1;
	public int activeSpriteId;
	// The line a shared home gives back while it is taken back.
	public int backTrackId = -1;
	public bool collectablePossible;
	public bool delayRestart;
	public bool touchDown;

	public bool inputStopped { get; private set; }

	// The tiles of each line from its start tile on, and the tile the line being drawn ends on.
	private readonly Dictionary<int, List<GridElement>> _lines = new Dictionary<int, List<GridElement>>();
	private GridElement _head;
	// Tiles the finger passed in one frame, entered one after another.
	private readonly Queue<GridElement> _que = new Queue<GridElement>();
	private bool _lineChanged;

	private void Awake()
	{
		if (gridCursor == null)
		{
			gridCursor = new GameObject("GridCursor").AddComponent<GridCursor>();
			gridCursor.transform.parent = transform;
		}
	}

	private void Update()
	{
		if (inputStopped || Camera.main == null || Puzzle.Instance == null)
			return;

		if (touchDown && !Input.GetMouseButton(0))
		{
			EndMouse(true);
			return;
		}

		Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (Input.GetMouseButtonDown(0))
			Press(world);
		else if (touchDown)
			Drag(world);
	}

	public void StopInput(bool stop)
	{
		inputStopped = stop;
	}

	// Keeps the screen from turning while a line is held; the stand-in screen never turns.
	public void LockOrientation(bool lockOrientation)
	{
	}

	public void ClearQue()
	{
		_que.Clear();
	}

	public void SetCollectableFalse()
	{
		collectablePossible = false;
	}

	// The animal of the line being drawn walks into its home.
	public void CompleteEndPointAnimalMovement(GridElement element)
	{
		GridPathObjects.Instance.QueueMovement(activeLineId, element, true);
	}

	// Releases the line as the finger would, without counting a move.
	public void SimulateEndMouse()
	{
		EndMouse(false);
	}

	// Wipes every line back to its start tile.
	public void ResetToStartPoints()
	{
		foreach (int line in new List<int>(_lines.Keys))
		{
			CutBack(line, 0);
		}
		_head = null;
		activeLineId = -1;
		Puzzle.Instance.TriggerEmptyChanged();
	}

	// Takes the line of the start tile back to its start.
	public void GoblinBacktrackLine(GridElement startElement)
	{
		int line = startElement.node.GetCurrentLineID();
		if (!_lines.ContainsKey(line))
			return;
		CutBack(line, 0);
		if (line == activeLineId)
			_head = startElement;
		Puzzle.Instance.TriggerEmptyChanged();
	}

	// Draws a hint: the whole line from its start tile to its home, clearing other lines off its
	// tiles (a bridge or a shared home takes both), as one move.
	public void DrawHintPath(List<GridElement> hintPath)
	{
		GridElement start = hintPath[0];
		int line = start.node.GetCurrentLineID();

		for (int i = 1; i < hintPath.Count; i++)
		{
			if (hintPath[i].node is GridBridgeElement || hintPath[i].node is GridMultiEndElement)
				continue;
			foreach (KeyValuePair<int, List<GridElement>> other in _lines)
			{
				int index = other.Value.IndexOf(hintPath[i]);
				if (other.Key != line && index > 0)
				{
					CutBack(other.Key, index - 1);
					break;
				}
			}
		}

		BeginLine(line, start);
		CutBack(line, 0);
		_head = start;
		// The hint holds its line as a finger would, so a hint that completes the puzzle has its
		// move counted there, before the result is taken.
		touchDown = true;
		for (int i = 1; i < hintPath.Count; i++)
		{
			Advance(hintPath[i]);
		}
		Puzzle.Instance.TriggerEmptyChanged();
		if (Puzzle.Instance.GameFinished)
			SimulateEndMouse();
		else
			Puzzle.Instance.SimulateTurnHelp();
	}

	private void Press(Vector3 world)
	{
		GridElement element = ElementAt(world);
		if (element == null)
			return;

		int line = LineOf(element);
		if (line < 0)
			return;

		if (!Puzzle.Instance.PuzzleActive)
		{
			if (Puzzle.Instance.GameFinished)
				return;
			Puzzle.Instance.StartPuzzle();
		}

		touchDown = true;
		BeginLine(line, element);
		// Pressing the start tile redraws the line; pressing a tile of the line goes on from there.
		List<GridElement> path = _lines[line];
		if (element.node.CheckSourcePointReset(element))
			CutBack(line, Mathf.Max(path.IndexOf(element), 0));
		_head = path[path.Count - 1];
		GridPathObjects.Instance.SetPosition(line, _head);
		gridCursor.MoveMouseCursor(world);
		AudioPool.Instance.PlayGrowLoop(line);
		Puzzle.Instance.TriggerEmptyChanged();
	}

	private void Drag(Vector3 world)
	{
		gridCursor.MoveMouseCursor(world);
		GridElement element = ElementAt(world);
		if (element == null || element == _head || _head == null)
			return;

		// Tiles passed in a straight run are entered one after another.
		IntVector2 from = _head.node.GridPosition;
		IntVector2 to = element.node.GridPosition;
		if (from.x != to.x && from.y != to.y)
			return;
		int stepX = System.Math.Sign(to.x - from.x);
		int stepY = System.Math.Sign(to.y - from.y);
		IntVector2 position = from;
		while (position.x != to.x || position.y != to.y)
		{
			position = new IntVector2(position.x + stepX, position.y + stepY);
			_que.Enqueue(Grid.Get(position));
		}

		bool changed = false;
		while (_que.Count > 0)
		{
			if (!MoveTo(_que.Dequeue()))
			{
				_que.Clear();
				break;
			}
			changed = true;
		}
		if (changed)
			Puzzle.Instance.TriggerEmptyChanged();
	}

	// One step of the line being drawn onto a neighbouring tile; false when the step is refused.
	private bool MoveTo(GridElement target)
	{
		List<GridElement> path = _lines[activeLineId];
		int index = path.IndexOf(target);

		if (_head.node.LeftTileLogic(target))
			return false;

		// Back over the line: the line is taken back to that tile.
		if (index >= 0)
		{
			CutBack(activeLineId, index);
			_head = target;
			GridPathObjects.Instance.SetPosition(activeLineId, target);
			return true;
		}

		if (target.node.CheckContinuePolling(_head))
			return false;
		if (target.node.CheckOtherCollision(_head))
			return false;
		if (!target.node.CheckValidInput(_head))
			return false;

		Advance(target);
		return true;
	}

	private void Advance(GridElement target)
	{
		GridElement last = _head;
		last.node.ExitElement(target, last);
		_lines[activeLineId].Add(target);
		_head = target;
		_lineChanged = true;

		// A home walks the animal in itself.
		if (!(target.node is GridEndElement) && !(target.node is GridMultiEndElement))
			GridPathObjects.Instance.QueueMovement(activeLineId, target);
		target.node.EnterElement(last);
	}

	private void BeginLine(int line, GridElement element)
	{
		if (!_lines.ContainsKey(line))
		{
			_lines[line] = new List<GridElement>();
			_lines[line].Add(StartOf(line, element));
		}
		activeLineId = line;
		activeSpriteId = _lines[line][0].node.SpriteId;
		_head = _lines[line][_lines[line].Count - 1];
	}

	// Takes the line back so that the tile at index is its last; each tile taken off is given
	// back to the tile before it.
	private void CutBack(int line, int index)
	{
		List<GridElement> path = _lines[line];
		if (path.Count <= index + 1)
			return;

		int previousLine = activeLineId;
		activeLineId = line;

		GridElement firstRemoved = path[index + 1];
		for (int i = path.Count - 1; i > index; i--)
		{
			path[i].node.BacktrackElement(path[i - 1]);
			path.RemoveAt(i);
		}

		GridElement keep = path[index];
		if (index == 0)
		{
			keep.node.ResetElement();
		}
		else
		{
			// The kept tile becomes the line's end again: entered, not yet left.
			GridElement before = path[index - 1];
			keep.node.ClearOutput(firstRemoved);
			keep.node.BacktrackElement(before);
			keep.node.SetInput(before);
			keep.node.EnterElement(before);
		}
		GridPathObjects.Instance.SetPosition(line, keep);
		_lineChanged = true;
		backTrackId = -1;

		activeLineId = previousLine;
	}

	private void EndMouse(bool countMove)
	{
		touchDown = false;
		_que.Clear();
		gridCursor.EndMouseCursor();
		if (AudioPool.Instance)
			AudioPool.Instance.StopGrowLoop();
		if (_lineChanged && countMove)
			Puzzle.Instance.CompletedTurn();
		_lineChanged = false;
		backTrackId = -1;
		// A tutorial's pointer moves on to the line that a hint would show next.
		if (!Puzzle.Instance.GameFinished)
			TutorialSequencer.NewPointer();
	}

	// The line a pressed tile belongs to: a start tile's own line, or the line drawn over it.
	private int LineOf(GridElement element)
	{
		if (element.node is GridStartElement)
			return element.node.GetCurrentLineID();
		foreach (KeyValuePair<int, List<GridElement>> line in _lines)
		{
			if (line.Value.IndexOf(element) > 0)
				return line.Key;
		}
		return -1;
	}

	private static GridElement StartOf(int line, GridElement element)
	{
		if (element.node is GridStartElement)
			return element;
		IntVector2 size = Grid.GridSize;
		for (int x = 0; x < size.x; x++)
		{
			for (int y = 0; y < size.y; y++)
			{
				GridElement tile = Grid.Get(x, y);
				if (tile.node is GridStartElement && tile.node.GetCurrentLineID() == line)
					return tile;
			}
		}
		return null;
	}

	// The tile whose collider holds the point.
	private static GridElement ElementAt(Vector3 world)
	{
		IntVector2 size = Grid.GridSize;
		for (int x = 0; x < size.x; x++)
		{
			for (int y = 0; y < size.y; y++)
			{
				GridElement tile = Grid.Get(x, y);
				BoxCollider box = tile.GetComponent<BoxCollider>();
				Vector3 position = tile.transform.position;
				if (Mathf.Abs(world.x - position.x) <= box.size.x * 0.5f && Mathf.Abs(world.y - position.y) <= box.size.y * 0.5f)
					return tile;
			}
		}
		return null;
	}
}
