/*
 * Animates a tutorial pointer sprite that shows a drag along a list of points. While Playing, a
 * small state machine loops through several phases. The pointer fades and slides in from an offset
 * to the first point and switches to the down sprite. It then follows the points with its trail
 * shown, and finally slides out from the last point and fades away. A pause of _stateDelay
 * separates each phase. Any assignment to Playing restarts the loop at entry, and so does every
 * frame in which a popup or the options ring is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialPointerPath : MonoBehaviour {

    #region Movement

    [SerializeField]
    [Header("Animation")]
    private float _timePerNode = 0.5f;

    [SerializeField]
    private AnimationCurve _lerpCurve;

    [SerializeField]
    private float _stateDelay = 0.5f;

    [SerializeField]
    private AnimationCurve _entryCurve;

    [SerializeField]
    private float _entryTime = 0.8f;

    #endregion

    #region Positioning

    [SerializeField, Header("Positioning")]
    private Vector2 _pointerOffset;

    [SerializeField]
    private float _zDepth;

    [SerializeField]
    private Vector2 _entryOffset;

    #endregion

    #region Graphics/Colour

    [SerializeField, Header("Graphics")]
    private Sprite _pointerUp;

    [SerializeField]
    private Sprite _pointerDown;

    [SerializeField, Header("Colouring")]
    private Color _hiddenColor;

    [SerializeField]
    private Color _shownColor;

    #endregion

    #region Rendering

    [SerializeField, Header("Rendering")]
    private SpriteRenderer _spriteRenderer;

    [SerializeField]
    private TrailRenderer _trailRenderer;

    #endregion

    #region States

    /// <summary>
    /// Delay is a pause between phases, and _nextState names the phase it leads to.
    /// </summary>
    private enum PointerState {
        Entry,
        Path,
        Exit,
        Delay,
    }

    private PointerState _nextState = PointerState.Delay;
    private PointerState _currentState;

    #endregion

    private float _ticker;

    private List<Vector3> _points = new List<Vector3>();

    private bool _playing;
    public bool Playing {
        get {
            return _playing;
        }
        set {
            _playing = value;
            Reset();
        }
    }

    private void Reset() {
        _ticker = 0;
        StartEntry();
    }

    private int TotalNodes { get { return _points.Count; } }

    /// <summary>
    /// Five points at 0.5 s per node give 4 × 0.5 = 2 s for the whole path.
    /// </summary>
    private float TotalTime { get { return (TotalNodes - 1) * _timePerNode; } }

    #region Loading new points

    /// <summary>
    /// Keeps the caller's list itself, so a later call to the Transform overloads clears and
    /// refills that same list.
    /// </summary>
    public void LoadNewPoints(List<Vector3> points) {
        _points = points;
    }

    /// <summary>
    /// Copies the positions at call time; later movement of the transforms is not followed.
    /// </summary>
    public void LoadNewPoints(List<Transform> points) {
        _points.Clear();
        for (int i = 0; i < points.Count; i++) {
            _points.Add(points[i].position);
        }
    }

    public void LoadNewPoints(Transform[] points) {
        LoadNewPoints(new List<Transform>(points));
    }

    public void LoadNewNodes(List<GridElement> nodes) {
        List<Transform> transforms = new List<Transform>();
        for (int i = 0; i < nodes.Count; i++) {
            transforms.Add(nodes[i].transform);
        }
        LoadNewPoints(transforms);
    }

    #endregion

    #region Positioning the pointer

    private void SetPosition(Vector2 newPos) {
        SetPosition((Vector3)newPos);
    }

    private void SetPosition(Vector3 newPos) {
        // The point's z is replaced by _zDepth, and only x and y get the offset.
        transform.position = new Vector3(newPos.x + _pointerOffset.x,
            newPos.y + _pointerOffset.y, _zDepth);
    }


    #endregion

    private void Update() {
        if (!Playing) return;
        // Resetting every frame holds the pointer at the start of entry until the popup or ring
        // closes.
        if (UserInterface.System.PopupMachine.IsPopupActive || OptionsSpawn.RingOpen) {
            Reset();
            return;
        }

        switch (_currentState) {
            case PointerState.Entry:
                HandleEntry();
                break;
            case PointerState.Path:
                HandlePath();
                break;
            case PointerState.Exit:
                HandleEntry(true);
                break;
            case PointerState.Delay:
                HandleDelay();
                break;
        }
    }

    #region States

    /// <summary>
    /// Entry starts hidden and leads to Path, while exit starts shown and leads back to Entry. The
    /// trail is off for both.
    /// </summary>
    private void StartEntry(bool isExit = false) {
        _trailRenderer.gameObject.SetActive(false);
        _currentState = isExit ? PointerState.Exit : PointerState.Entry;
        _nextState = isExit ? PointerState.Entry : PointerState.Path;
        _ticker = 0;

        //Set up the way it looks
        _spriteRenderer.sprite = _pointerUp;
        _spriteRenderer.color = isExit ? _shownColor : _hiddenColor;
    }

    private void HandleEntry(bool isExit = false) {
        bool isDone = false;

        // Entry moves toward the first point, and exit moves away from the last.
        Vector3 basePos = !isExit ? _points[0] : _points[Mathf.Max(_points.Count - 1, 0)];
        Vector3 entryPoint = basePos + (Vector3)_entryOffset;

        _ticker += Time.deltaTime;
        if (_ticker >= _entryTime) {
            // Clamping keeps the ratio just under 1, e.g. 0.85 s elapsed against an _entryTime of
            // 0.8 s becomes 0.8 − ε.
            _ticker = _entryTime - Mathf.Epsilon;
            isDone = true;
        }

        float lerpTime = _ticker / _entryTime;

        if (isExit) {
            // Reversing the ratio runs the same curve backwards, sliding out toward the offset and
            // fading to hidden.
            lerpTime = 1 - lerpTime;
        }

        lerpTime = _entryCurve.Evaluate(lerpTime);

        SetPosition(Vector3.Lerp(entryPoint, basePos, lerpTime));

        _spriteRenderer.color = Color.Lerp(_hiddenColor, _shownColor, lerpTime);

        if (!isDone) return;

        // Entry ends on the down sprite at full colour, and exit ends fully hidden.
        if (!isExit) {
            _spriteRenderer.sprite = _pointerDown;
            _spriteRenderer.color = _shownColor;
        } else {
            _spriteRenderer.color = _hiddenColor;
        }

        StartDelay(_nextState);
    }

    private void StartPath() {
        // The trail is shown only while the pointer follows the path.
        _trailRenderer.gameObject.SetActive(true);
        _currentState = PointerState.Path;
        _nextState = PointerState.Exit;
        _ticker = 0;
    }

    private void HandlePath() {
        bool isDone = false;

        _ticker += Time.deltaTime;
        if (_ticker >= TotalTime) {
            _ticker = TotalTime - Mathf.Epsilon;
            isDone = true;
        }

        float lerpTime = _ticker / TotalTime;

        lerpTime = _lerpCurve.Evaluate(lerpTime); //Push time along curve

        // With five points and a curved ratio of 0.6, 0.6 × 4 = 2.4 selects segment 2, 40% of the
        // way to point 3.
        float subNodeLerpTime = (lerpTime * (TotalNodes-1)) % 1; //New lerp time for every node
        int nodeIndex = Mathf.FloorToInt(lerpTime * (TotalNodes - 1));

        // If the curve returns 1 or more, the index runs past the last segment, so the pointer is
        // put on the last point.
        if (nodeIndex < _points.Count - 1) {
            SetPosition(Vector3.Lerp(_points[nodeIndex],
                _points[nodeIndex + 1], subNodeLerpTime));
        } else {
            SetPosition(_points[_points.Count - 1]);
        }

        if (!isDone) return;

        StartDelay(_nextState);
    }
    /// <summary>
    /// Every phase ends here, so a pause always comes before the next phase.
    /// </summary>
    private void StartDelay(PointerState toState) {
        _currentState = PointerState.Delay;
        _nextState = toState;
        _ticker = 0;
    }

    private void HandleDelay() {
        _ticker += Time.deltaTime;
        if (_ticker < _stateDelay) return; //Still going
        switch (_nextState) { //Done
            case PointerState.Path:
                StartPath();
                break;
            case PointerState.Entry:
                StartEntry();
                break;
            case PointerState.Exit:
                StartEntry(true);
                break;
            // Any other target restarts at entry.
            default:
                StartEntry();
                break;
        }
    }

    #endregion
}
