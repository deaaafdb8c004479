/*
 * Scrolls a RawImage's texture sideways each frame by moving its UV rect's x offset _amount per
 * second, keeping y, width and height.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRawUVScroll : MonoBehaviour
{
    [SerializeField, Header("X Scroll Per Second")]
    private float _amount;
    private RawImage _rawImage;

    private void Start()
    {
        _rawImage = GetComponent<RawImage>();
    }

    private void Update()
    {
        // The offset wraps with % 2f, so 1.9 + 0.5 * 0.4 = 2.1 becomes 0.1; with a negative
        // _amount the result stays in (-2, 0].
        _rawImage.uvRect = new Rect(
            (_rawImage.uvRect.x + _amount * Time.deltaTime) % 2f,
            _rawImage.uvRect.y,
            _rawImage.uvRect.width,
            _rawImage.uvRect.height);
    }
}
