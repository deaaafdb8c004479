/*
 * Animates a glow sprite that rises and fades in cycles. Each cycle picks a random rise speed and
 * duration, moves the sprite up from its original position and blends its colour from the start to
 * the end colour, then snaps back.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseSuccessTotemLight : MonoBehaviour
{
    [SerializeField]
    private RectTransform _transform;
    [SerializeField]
    private Image _image;

    [SerializeField]
    private float _yPerMin;
    [SerializeField]
    private float _yPerMax;

    [SerializeField]
    private float _timeMin;
    [SerializeField]
    private float _timeMax;

    [SerializeField]
    private Color _startColor;
    [SerializeField]
    private Color _endColor;

    private float _ticker;
    private Vector2 _startPos;
    private float _endTime;
    private float _yPer;

    private void Start()
    {
        if(_transform == null)
        {
            _transform = transform as RectTransform;
        }

        if(_image == null)
        {
            _image = GetComponent<Image>();
        }

        Restart(true);
    }

    void Restart(bool isNew = false)
    {
        if(isNew)
        {
            // The start position is captured only once, so later cycles all begin from the same
            // place.
            _startPos = _transform.anchoredPosition;
        }

        _yPer = UnityEngine.Random.Range(_yPerMin, _yPerMax);
        _endTime = UnityEngine.Random.Range(_timeMin, _timeMax);

        // The first cycle starts at a random point, so several lights stay out of step; later
        // cycles start at zero.
        _ticker = isNew ? UnityEngine.Random.Range(0f, _endTime) : 0f;
    }

    private void Update()
    {
        // With _yPer 20 and _endTime 2, at ticker 1 the sprite is 20 units above start and halfway
        // through the colour blend.
        float yOff = _yPer * _ticker + _startPos.y;
        _transform.anchoredPosition = new Vector2(_transform.anchoredPosition.x, yOff);

        float progress = _ticker / _endTime;
        _image.color = Color.Lerp(_startColor, _endColor, progress);

        _ticker += Time.deltaTime;

        if(_ticker >= _endTime)
        {
            Restart();
        }
    }

    [ContextMenu("Find Assignments")]
    void FindValues()
    {
        _transform = transform as RectTransform;
        _image = GetComponent<Image>();
    }
}
