/*
 * Turns the animal parent around its local Y axis as the pointer is dragged sideways. TapDown
 * records the starting pointer position and rotation. Each Update then maps the horizontal pointer
 * offset to an angle. Releasing the left mouse button resets everything through TapUp.
 */
using UnityEngine;

public class BestiaryAnimalRotator : MonoBehaviour
{
    #region Variables
    // Constants
    private const float _DRAG_THRESHOLD = 10f; // Threshold to drag
    private const float _WORKING_SCREEN_HEIGHT = 1136f; // Reference screen height
    private const float _FULL_ROTATION_PIXELS = 578f; // How many pixels in _WORKING is a full rotation
    private const float _FULL_ROTATION = 360f; // Angle of full rotation

    // Inspector variables
    [SerializeField]
    private Transform _animalParent;

    private bool _isDown;
    private Vector3 _initialPosition;
    private float _initialRotation;
    private bool _pastThreshold;
    #endregion
    
    public void TapDown()
    {
        _isDown = true;
        _initialPosition = Input.mousePosition;
        _initialRotation = _animalParent.localEulerAngles.y;
        _pastThreshold = false;
    }

    private void TapUp()
    {
        _isDown = false;
        _initialPosition = Vector3.zero;
        _initialRotation = 0;
        _pastThreshold = false;
    }

    private void Update()
    {
        if (!_isDown)
        {
            return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            TapUp();
            return;
        }

        if (Screen.height <= 0)
        {
            return;
        }

        Vector2 offset = _initialPosition - Input.mousePosition;
        // Scales the pixel offset to the 1136-pixel reference height, so on a screen 568 pixels
        // tall a 100-pixel drag counts as 200.
        float scaler = _WORKING_SCREEN_HEIGHT / Screen.height;
        offset *= scaler;

        // Nothing turns until the scaled horizontal offset first goes beyond 10. After that the
        // threshold is ignored until release, so moving back near the start still rotates.
        if (Mathf.Abs(offset.x) <= _DRAG_THRESHOLD && !_pastThreshold)
        {
            return;
        }

        _pastThreshold = true;

        // 578 scaled pixels make one full turn: an offset of 289 gives 0.5, times 360, a
        // 180-degree turn. The offset is start minus current, so dragging left gives a positive
        // angle.
        float percent = offset.x / _FULL_ROTATION_PIXELS;
        percent *= _FULL_ROTATION;

        _animalParent.localEulerAngles = new Vector3(_animalParent.localEulerAngles.x, _initialRotation + percent, _animalParent.localEulerAngles.z);
    }
}
