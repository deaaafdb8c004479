/*
 * Moves _target from _from to _to plus a fixed _offset; Perform snaps it to the start and runs the
 * lerp.
 */
using UnityEngine;

public class LerpBetweenTransforms : LerpBehaviour
{
    [SerializeField, Header("Positional Data")]
    private Transform _from;
    [SerializeField]
    private Transform _to;
    [SerializeField]
    private Transform _target;
    [SerializeField]
    private Vector3 _offset;

    protected override void LerpReset()
    {
        base.LerpReset();

        _target.position = _from.position + _offset;
    }

    public void Perform()
    {
        _target.position = _from.position + _offset;

        LerpStart();
    }

    protected override void LerpUpdate(float progress)
    {
        base.LerpUpdate(progress);

        // Both ends are read every frame, so moving either transform during the lerp bends the
        // path.
        _target.position = Vector3.Lerp(_from.position, _to.position, progress) + _offset;
    }
}
