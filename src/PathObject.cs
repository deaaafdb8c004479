/*
 * Moves one line's animal model tile by tile across the grid. Init must run first: it spawns the
 * model through AnimalBuilder, caches its Animation and sets depth from the line id. QueueMovement
 * adds tiles to a queue. MoveIcon, started only when no step is active, handles one tile per run
 * by interpolating position and slerping rotation, then chains through CheckQueue until the queue
 * is empty. Bridges switch between walking over (raised y) and running under (fixed z) through
 * SetBridgeDepth. SetNewPosition teleports by clearing state and incrementing a step counter that
 * ends any running step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathObject : MonoBehaviour
{
	#region Variables

	/// <summary>
	/// Line id from Init. GetDepth subtracts it, so animals on different lines at the same y get
	/// different z.
	/// </summary>
	int _thisId;
	readonly Queue<GridElement> _pathQue = new Queue<GridElement>();

    public Transform thisTransform;
    AnimalBuilder builder;

    bool _movementActive;
	bool _walk;
	/// <summary>
	/// Seconds one tile takes at speed 1. MoveIcon divides it by the animal's speed, while
	/// FaceInward uses it unchanged.
	/// </summary>
	float _time = 0.5f;

	GridElement _lastTile;

	Animation _animation;

    /// <summary>
    /// Compared against both x and y in MoveIcon to detect edge tiles.
    /// </summary>
    int _gridBounds;
	bool _endPointReached;

	Transform _animal;
	Transform _shadow;

	float newDepth;
	float[] _lastRotation;
	float _initialDepth;
	GridElement _lastSquare;
	/// <summary>
	/// _runningUnder pins z while passing beneath a bridge. _depthPending asks MoveIcon to start
	/// the delayed depth restore. _bridgeClearElement is the tile past the bridge that must be
	/// reached before that restore applies.
	/// </summary>
	bool _runningUnder;
	bool _depthPending;
	GridElement _bridgeClearElement;
	/// <summary>
	/// SetNewPosition increments this. A MoveIcon run that captured an older value stops and leaves
	/// _lastTile alone.
	/// </summary>
	int _step;

    int _spriteId;

	#endregion

	#region Properties

	public bool walking { get; set; }

	#endregion

	#region Methods

	/// <summary>
	/// id picks the sprite and animal data, rotations included, while lineID sets depth; they are
	/// kept apart.
	/// </summary>
	public void Init(int id, Transform newPosition, GridElement element, Transform parent, int bounds, int lineID)
	{
		_spriteId = id;
		// This must be set before GetDepth runs below, because depth subtracts it.
		_thisId = lineID;

		newDepth = GetDepth(newPosition.position.y);
		_initialDepth = newDepth;

		_gridBounds = bounds;
		gameObject.transform.position = new Vector3(newPosition.position.x, newPosition.position.y, newDepth);

		// Create anchor point for the object
		GameObject shadow = (GameObject)GameObject.Instantiate(Resources.Load("Animal", typeof(GameObject)));
		_shadow = shadow.transform;

        // Animal mesh
        GameObject mesh = GameObject.Instantiate(ParseModule.AssetLibrary.Load<GameObject>("Animal_" + PathMediator.ReturnAnimalByID(id).id));

        // The loaded prefab carries the builder. SpawnAnimal creates the real model as its child,
        // and mesh is reassigned to that model, which is then moved under the shadow anchor. So
        // _animal and the Animation belong to the spawned model, not the prefab root.
        builder = mesh.GetComponent<AnimalBuilder>();
		mesh = builder.SpawnAnimal();
		_animal = mesh.transform;

		// Set animal shadow to be child of parent
		_shadow.transform.parent = parent;
		mesh.transform.parent = _shadow.transform;
		// Place shadow on puzzle object position
		_shadow.transform.localPosition = new Vector3(0, -0.2f, 0);
		// Set animal object placement
		_animal.transform.localPosition = new Vector3(0, 0, -0.15f);

		thisTransform = shadow.transform;

		// Create animation link in animal anchor point.
		_animation = mesh.GetComponent<Animation>();
		_animation.Play("Idle");
        builder.OnIdleBehaviour();

        // Establish idle animation variance
        _animation["Idle"].time = Random.Range(0, _animation["Idle"].length);

		// Default puzzle initlization vals
		_lastTile = null;

        if (builder.adjustStartRotation)
        {
            float[] newRot = PathMediator.ReturnAnimalByID(_spriteId).rightRot;
            _animal.transform.rotation = Quaternion.Euler(newRot[0], newRot[1], newRot[2]);
        }
    }

	float GetDepth(float y)
	{
		return (y * 20) - 80 - _thisId;
	}

    /// <summary>
    /// Returns the line id of the current Path Object
    /// </summary>
	public int GetId()
	{
		return _thisId;
	}

	public void QueueMovement(GridElement element)
	{
		_pathQue.Enqueue(element);
		CheckQueue();
	}

    public void QueueMovement(GridElement element, bool movementComplete)
    {
        _pathQue.Enqueue(element);
        CheckQueue();
        // Set after CheckQueue, yet still in time: MoveIcon runs its loop at least once and reads
        // this flag only after yielding. Each call overwrites it, so the latest call decides
        // whether the last queued tile is a home.
        _endPointReached = movementComplete;
    }

    void CheckQueue()
    {
        // Only one MoveIcon runs at a time. Each run calls this again at its end to chain to the
        // next queued tile.
        if (_pathQue.Count > 0 && !_movementActive)
            StartCoroutine(MoveIcon());
    }

    IEnumerator MoveIcon()
	{
		_movementActive = true;
		// If SetNewPosition increments _step mid-move, the loop below stops.
		int step = _step;

		GridElement element = _pathQue.Dequeue();

        Vector3 movePos = new Vector3();
        movePos = element.transform.position;

        // Entering from the side raises the target by 0.25 so the model walks over. Entering from
        // above or below runs underneath, and the tile beyond the bridge in the travel direction
        // is recorded so depth is restored only after reaching it.
        if (element.node.GetType() == typeof(GridBridgeElement))
        {
            if (GetTilePosition(_lastTile.node.GridPosition, element.node.GridPosition) == TilePosition.Left ||
                GetTilePosition(_lastTile.node.GridPosition, element.node.GridPosition) == TilePosition.Right)
            {
                movePos = new Vector3(element.gameObject.transform.position.x, element.gameObject.transform.position.y + 0.25f,
                    GetDepth(element.gameObject.transform.position.y));
            }
            // The arguments are reversed here, so Above means the bridge has the larger y and the
            // tile past it is at y + 1.
            TilePosition linePos = GetTilePosition(element.node.GridPosition, _lastTile.node.GridPosition);
            if (linePos == TilePosition.Above || linePos == TilePosition.Below)
            {
                GridElement _belowTile = Grid.Get(element.node.GridPosition.x, element.node.GridPosition.y + 1);
                GridElement _aboveTile = Grid.Get(element.node.GridPosition.x, element.node.GridPosition.y - 1);
                if (linePos == TilePosition.Above)
                {
                    SetBridgeDepth(false, _belowTile);
                }
                if (linePos == TilePosition.Below)
                {
                    SetBridgeDepth(false, _aboveTile);
                }
            }
        }

        // rate equals speed / _time per second: speed 2 gives 1 / (0.5 / 2) = 4, so the step lasts
        // a quarter second.
        float rate = 1.0f / (_time / PathMediator.ReturnAnimalByID(_spriteId).speed);
		float i = 0.0f;

		Vector3 startPoint = gameObject.transform.position;
		Vector3 endPoint = movePos;

		while (i < 1.0f && _movementActive && step == _step)
		{
			// Once the clear tile has been reached, this starts the 0.7 s depth restore.
			// CorrectDepthDelay clears _depthPending, so only one restore is started.
			if (_bridgeClearElement == null && _depthPending)
				StartCoroutine(CorrectDepthDelay());

			// Run starts once per walk, and only when this step actually changes position. _walk
			// resets when the queue empties.
			if (startPoint != endPoint && !_walk)
			{
				walking = true;
				_walk = true;
				_animation.CrossFade("Run", 0.2f);
                builder.OnRunBehaviour();
			}

			// With no previous tile, as on the first step after Init, the model neither moves nor
			// turns; the step only sets _lastTile.
			if (_lastTile != null)
			{
				// RunningUnder - keeps a fixed depth while passing under a bridge
				if (!_runningUnder)
				{
					transform.position = Vector3.Lerp(new Vector3(startPoint.x, startPoint.y, GetDepth(startPoint.y)),
					                                         new Vector3(endPoint.x, endPoint.y, GetDepth(endPoint.y)), i);
				}
				else
				{
					transform.position = Vector3.Lerp(new Vector3(startPoint.x, startPoint.y, -0.15f),
						new Vector3(endPoint.x, endPoint.y, -0.15f), i);
				}

				float[] angle = RotateAnimal(_lastTile.node.GridPosition, element.node.GridPosition);
				// Slerping from the current rotation with a growing t eases the turn toward the
				// target heading over the step.
				_animal.transform.rotation = Quaternion.Slerp(_animal.transform.rotation, Quaternion.Euler(angle[0], angle[1], angle[2]), i);

            }

			i += Time.deltaTime * rate;

			// Reaching the recorded tile past the bridge releases the depth restore on the next
			// frame.
			if (_bridgeClearElement != null && _bridgeClearElement == element)
				_bridgeClearElement = null;

			yield return null;
		}

        // A teleport ended this step; a step started since then goes on alone.
        if (step != _step && _movementActive)
            yield break;

        // With the queue empty the model returns to idle, and edge tiles turn it toward the grid
        // interior.
        if (_pathQue.Count == 0)
        {
            _animation.CrossFade("Idle", 0.2f);
            builder.OnIdleBehaviour();
            _walk = false;
            walking = false;

            if (element.node.GridPosition.x == _gridBounds)
            {
                StartCoroutine(FaceInward(0));
            }
            else if (element.node.GridPosition.x == 0)
            {
                StartCoroutine(FaceInward(1));
            }
            else if(element.node.GridPosition.y == 0 || element.node.GridPosition.y == _gridBounds)
            {
                StartCoroutine(FaceInward(0));
            }

            if (_endPointReached)
            {
                // Compares array references with the arrays RotateAnimal last stored. A vertical
                // arrival turns sideways before Home plays.
                if (_lastRotation == PathMediator.ReturnAnimalByID(_spriteId).upRot || _lastRotation == PathMediator.ReturnAnimalByID(_spriteId).downRot)
                {
                    StartCoroutine(FaceInward(0));
                }

                _animation.CrossFade("Home", 0.2f);
                builder.OnHomeBehaviour();
                _animation.PlayQueued("Idle", QueueMode.CompleteOthers);
            }
            
        }

        // The previous tile sets the heading and bridge direction for the next step; after a
        // teleport it is the tile teleported to.
        if (step == _step)
            _lastTile = element;

        // Clearing the flag before CheckQueue lets the next queued tile start a fresh run.
        _movementActive = false;
        CheckQueue();
	}

    /// <summary>
    /// Transfers the animal sprite from its current position to a new grid position, bypassing lerp
    /// </summary>
    /// <param name="element">Grid element to move to</param>
    public void SetNewPosition(GridElement element)
	{
		Vector3 targetPos = element.transform.position;
		builder.OnResetPositionBehaviour();

		// Pending moves and bridge state are dropped so the teleport starts fresh; a bridge
		// below sets its own.
		_pathQue.Clear();
		_depthPending = false;
		_bridgeClearElement = null;
		_endPointReached = false;
		_runningUnder = false;
		_lastTile = element;

		// The tile feeding this bridge plays the role _lastTile has in MoveIcon and decides over
		// or under.
		if (element.node.GetType() == typeof(GridBridgeElement))
		{
			if (GetTilePosition(element.node.GetTileInput(element).node.GridPosition, element.node.GridPosition) == TilePosition.Left ||
				GetTilePosition(element.node.GetTileInput(element).node.GridPosition, element.node.GridPosition) == TilePosition.Right)
			{
				targetPos = new Vector3(element.gameObject.transform.position.x, element.gameObject.transform.position.y + 0.25f,
				GetDepth(element.gameObject.transform.position.y));
			}
			TilePosition linePos = GetTilePosition(element.node.GridPosition, element.node.GetTileInput(element).node.GridPosition);
			if (linePos == TilePosition.Above || linePos == TilePosition.Below)
			{
				GridElement _belowTile = Grid.Get(element.node.GridPosition.x, element.node.GridPosition.y + 1);
				GridElement _aboveTile = Grid.Get(element.node.GridPosition.x, element.node.GridPosition.y - 1);
				if (linePos == TilePosition.Above)
				{
					SetBridgeDepth(false, _belowTile);
				}
				if (linePos == TilePosition.Below)
				{
					SetBridgeDepth(false, _aboveTile);

				}
			}
		}

		// Clearing this makes a running MoveIcon loop exit at its next frame check; the new step
		// count ends it even when a move queued in the same frame sets the flag again.
		if (_movementActive)
			_movementActive = false;
		_step++;

        if (element.node.GetType() == typeof(GridBridgeElement))
        {
			// _runningUnder is true only if the vertical-entry branch above called
			// SetBridgeDepth(false), since it was reset earlier.
			if (!_runningUnder)
			{
				gameObject.transform.position = new Vector3(element.gameObject.transform.position.x, element.gameObject.transform.position.y + 0.25f, GetDepth(targetPos.y));
			}
			else
			{
				gameObject.transform.position = new Vector3(element.gameObject.transform.position.x, element.gameObject.transform.position.y, -0.15f);
			}
        }
		else
		{
			gameObject.transform.position = new Vector3(element.gameObject.transform.position.x, element.gameObject.transform.position.y, GetDepth(targetPos.y));
		}
	}

	public static TilePosition GetTilePosition(IntVector2 currentTile, IntVector2 comparisonTile)
    {
		// Compares the first tile to the second: larger y is Above and smaller x is Right, so
		// (2,3) against (2,1) is Above. Equal or diagonal tiles fall through to Above.
		TilePosition position = TilePosition.Above;

        if (currentTile.x == comparisonTile.x && currentTile.y > comparisonTile.y)
        {
			position = TilePosition.Above;
        }
        else if (currentTile.x == comparisonTile.x && currentTile.y < comparisonTile.y)
        {
			position = TilePosition.Below;
        }
        else if (currentTile.y == comparisonTile.y && currentTile.x < comparisonTile.x)
        {
			position = TilePosition.Right;
        }
        else if (currentTile.y == comparisonTile.y && currentTile.x > comparisonTile.x)
        {
			position = TilePosition.Left;
        }

		return position;
    }

	float[] RotateAnimal(IntVector2 start, IntVector2 end)
	{
		// Called as (previous, next), so moving to a smaller y counts as Above and uses upRot.
		TilePosition position = GetTilePosition(start, end);

		float[] rotAmount = new float[3];

		switch (position)
		{
			case TilePosition.Above:
				rotAmount = PathMediator.ReturnAnimalByID(_spriteId).upRot;
				break;
			case TilePosition.Below:
				rotAmount = PathMediator.ReturnAnimalByID(_spriteId).downRot;
				break;
			case TilePosition.Left:
				rotAmount = PathMediator.ReturnAnimalByID(_spriteId).leftRot;
				break;
			case TilePosition.Right:
				rotAmount = PathMediator.ReturnAnimalByID(_spriteId).rightRot;
				break;
			default:
				break;
		}

		// Kept so MoveIcon can tell whether the last heading was vertical.
		_lastRotation = rotAmount;

		return rotAmount;
	}

	IEnumerator FaceInward(int direction)
	{
		// Turns over _time seconds regardless of animal speed. Direction 0 faces leftRot; any
		// other value faces rightRot.
		float rate = 1.0f / (_time);
		float i = 0.0f;

		// Face towards centre of grid
		while (i < 1.0f)
		{
			float[] angle;
			if (direction == 0)
			{
				angle = PathMediator.ReturnAnimalByID(_spriteId).leftRot;
				_animal.transform.rotation = Quaternion.Slerp(_animal.transform.rotation, Quaternion.Euler(angle[0], angle[1], angle[2]), i);
			}
			else
			{
				angle = PathMediator.ReturnAnimalByID(_spriteId).rightRot;
				_animal.transform.rotation = Quaternion.Slerp(_animal.transform.rotation, Quaternion.Euler(angle[0], angle[1], angle[2]), i);
			}

			i += Time.deltaTime * rate;
			yield return null;
		}
	}
	
	IEnumerator CorrectDepthDelay()
	{
		// Cleared before waiting, so MoveIcon does not start another delay while this one is
		// pending.
		_depthPending = false;

		yield return new WaitForSeconds(0.7f);

		// A bridge entered during the wait sets a new clear tile, which cancels this restore.
		if (_bridgeClearElement == null)
			SetBridgeDepth(true, null);
	}

	public void SetBridgeDepth(bool above, GridElement bridgeElement)
	{
		// Over: drops the pin and returns z to the normal depth curve for the current y. Under:
		// pins z and waits for bridgeElement before restoring.
		if (above)
		{
			_runningUnder = false;
			newDepth = _initialDepth;
			transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, GetDepth(gameObject.transform.position.y));
		}
		else
		{
			_depthPending = true;
			_runningUnder = true;
			_bridgeClearElement = bridgeElement;
		}
	}

    public void PlayCelebrationAnimation()
    {
        // Plays the same home sequence MoveIcon uses on reaching an end point, without the edge
        // turn.
        _animation.CrossFade("Home", 0.2f);
        builder.OnHomeBehaviour();
        _animation.PlayQueued("Idle", QueueMode.CompleteOthers);
    }

    public float ReturnCelebrationLength()
    {
        // Returns the Home clip's length in seconds, for callers timing the celebration.
        return _animation.GetClip("Home").length;
    }

	#endregion

	/// <summary>
	/// Named by y difference only: Above means the first tile passed to GetTilePosition has the
	/// larger y.
	/// </summary>
	public enum TilePosition
	{
		Above, Below, Right, Left
	}
}
