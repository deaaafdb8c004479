/*
 * Moves a UI element along a repeating path: each cycle it rises from its rest position at a
 * random rate while swaying sideways on a sine wave of random width and speed. After a random
 * duration it jumps back to the rest position and draws new values. Start records the rest
 * position once, Restart draws each cycle's values, and Update advances the shared ticker every
 * frame.
 */
using System;
using UnityEngine;

public class BarBubbleWobble : MonoBehaviour
{
    [SerializeField]
    private RectTransform _transform;

    [SerializeField]
    private float _yPerMin;

    [SerializeField]
    private float _yPerMax;

    [SerializeField]
    private float _xDistMin;

    [SerializeField]
    private float _xDistMax;

    [SerializeField]
    private float _sinMin;

    [SerializeField]
    private float _sinMax;

    [SerializeField]
    private float _timeMin;

    [SerializeField]
    private float _timeMax;

    private float _ticker;
    private Vector2 _startPos;
    private float _endTime;

    private float _yPer;
    private float _xDist;
    private float _sinTime;

    private void Start()
    {
        if (_transform == null)
            _transform = transform as RectTransform;

        Restart(true);
    }

    private void Restart(bool isNew = false)
    {
        if (isNew)
            _startPos = _transform.anchoredPosition;

        _yPer = UnityEngine.Random.Range(_yPerMin, _yPerMax);
        _xDist = UnityEngine.Random.Range(_xDistMin, _xDistMax);
        _sinTime = UnityEngine.Random.Range(_sinMin, _sinMax);
        _endTime = UnityEngine.Random.Range(_timeMin, _timeMax);

        // The first cycle starts at a random point inside itself, so bubbles created together are
        // out of phase. Later cycles always start at zero.
        _ticker = isNew ? UnityEngine.Random.Range(0f, _endTime) : 0f;
    }

    private void Update()
    {
        // Height grows linearly with time. With _yPer 20 and a ticker of 1.5, the element sits 30
        // units above its start.
        float y = _yPer * _ticker + _startPos.y;
        float x = Mathf.Sin(_ticker * _sinTime) * _xDist + _startPos.x;

        _transform.anchoredPosition = new Vector2(x, y);

        _ticker += Time.deltaTime;
        if (_ticker >= _endTime)
            Restart();
    }
}
