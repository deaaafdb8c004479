using UnityEngine;

/// <summary>
/// Turns mouse or touch presses into swipes using speed, distance and angle limits, and reports
/// left and right swipes to the pack control.
/// </summary>
public class QuickplayPackSwipe : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Control to alert of swipe.")]
    private QuickplayPackControl _control;
    /// <summary>
    /// Angle in degrees that the player can be off an ideal path to determine a swipe.
    /// </summary>
    private float _angleRange = 30;
    /// <summary>
    /// Minimum distance the finger needs to move before the game determins a swipe.
    /// </summary>
    private float _minSwipeDist = 25;
    /// <summary>
    /// Minimum pixels per second swiping for selection of a swipe input to work.
    /// </summary>
    private float _minVelocity = 500;
    /// <summary>
    /// Vector of the start position.
    /// </summary>
    private Vector2 _startPosition;
    /// <summary>
    /// Time that the left click was pressed.
    /// </summary>
    private float _swipeStartTime;
    /// <summary>
    /// X-axis.
    /// </summary>
    private readonly Vector2 _xAxis = new Vector2(1.0f, 0.0f);
    /// <summary>
    /// Y-axis.
    /// </summary>
    private readonly Vector2 _yAxis = new Vector2(0.0f, 1.0f);
    /// <summary>
    /// Checks updates for swipes.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Begin a tracked swipe.
            _startPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            _swipeStartTime = Time.time;
        }

        if (Input.GetMouseButtonUp(0))
        {
            bool swiped = false;

            float dt = Time.time - _swipeStartTime;
            Vector2 endPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            
            Vector2 direction = endPosition - _startPosition;
            float magnitude = direction.magnitude;
            
            // dt can be 0 when press and release fall in the same frame. Then velocity is
            // infinite, or NaN with no movement, which fails the check below.
            float velocity = magnitude / dt;

            // The player made enough motion to swipe and fast enough.
            if (velocity > _minVelocity && direction.magnitude > _minSwipeDist)
            {
                // Normalize the direction.
                direction.Normalize();

                float xDot = Vector2.Dot(direction, _xAxis);

                // Can use dot to determine angle.
                xDot = Mathf.Acos(xDot) * Mathf.Rad2Deg;

                // Right swipe
                if (xDot < _angleRange)
                {
                    // A rightward finger motion pages backward and a leftward one pages forward,
                    // like dragging the pages.
                    OnSwipeRight();
                    swiped = true;
                }
                // Left swipe
                else if (180 - xDot < _angleRange)
                {
                    OnSwipeLeft();
                    swiped = true;
                }
                else
                {
                    // Can use dot to determine angle.
                    float yDot = Vector2.Dot(direction, _yAxis);
                    // Checked only when the swipe is neither left nor right. Diagonals near 45
                    // degrees match no direction and count as a tap.
                    yDot = Mathf.Acos(yDot) * Mathf.Rad2Deg;

                    // Top swipe
                    if (yDot < _angleRange)
                    {
                        OnSwipeTop();
                        swiped = true;
                    }
                    // Bottom swipe
                    else if (180 - yDot < _angleRange)
                    {
                        OnSwipeBottom();
                        swiped = true;
                    }
                }
            }

            // No swipe was found, indicating a tap. Use this as touch on top.
            if (!swiped)
            {
                OnSwipeTop();
            }
        }
    }

    /// <summary>
    /// Swipe performed to the left.
    /// </summary>
    private void OnSwipeLeft()
    {
        _control.SwipeLeft();
    }

    /// <summary>
    /// Swipe performed to the right.
    /// </summary>
    private void OnSwipeRight()
    {
        _control.SwipeRight();
    }

    /// <summary>
    /// Swipe performed to the top.
    /// </summary>
    private void OnSwipeTop()
    {
    }

    /// <summary>
    /// Swipe performed to the bottom.
    /// </summary>
    private void OnSwipeBottom()
    {
    }
}
