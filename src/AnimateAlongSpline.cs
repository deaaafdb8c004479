/*
 * Moves a transform along a Bezier spline in legs separated by random pauses, cross-fading a
 * spawned model between its "Run" and "Idle" clips. Start waits a frame, spawns the model from the
 * builder or uses otherObject, waits another frame, then caches the model's skinned mesh and
 * Animation component. Update does nothing until that Animation exists or while the mesh is off
 * screen. A positive timeOut counts the pause down. When it reaches zero, the selected leg routine
 * starts running again and sets timeOut to -1 to mark movement. index cycles through breakDown,
 * which the timed routine reads as leg durations and the precise routine reads as ascending spline
 * boundaries.
 */
using UnityEngine;
using System.Collections;

public class AnimateAlongSpline : MonoBehaviour
{
    public AnimalBuilder builder;
    public BezierSpline movement;
    public bool pingPong = false;

    public Transform mover;
    public bool useTimedStops;
    public float[] breakDown;
    public AnimationCurve AdditiveMotion;
    
    public GameObject otherObject;
    private SkinnedMeshRenderer mesh;
    private Animation anim;
    
    private Vector3 lastPosition;
    
    public float stopTimeMin = 2;
    public float stopTimeMax = 4;

    private float progression;

    private float variableTime;
    private float constantTime;
    public float timeOut;
    private int index;

    public float speed = 1f;

    public Cubemap _cubeMap;

    private IEnumerator Start()
    {
        yield return null;
        lastPosition = mover.position;
        if (AdditiveMotion == null)
        {
            // A flat curve at 1 leaves speed unscaled for the whole leg.
            AdditiveMotion = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
        }

        GameObject spawn;
        if (builder != null)
        {
            spawn = builder.SpawnAnimal(false);
        }
        else
        {
            spawn = otherObject;
        }

        yield return null;
        mesh = spawn.GetComponentInChildren<SkinnedMeshRenderer>();
        if (_cubeMap != null && mesh != null)
        {
            mesh.material.SetTexture("_ToonShade", _cubeMap);
            mesh.material.color = new Color(0.62f, 0.62f, 0.62f, 1f);
        }
        anim = spawn.GetComponent<Animation>();
    }

    private bool OnScreen()
    {
        if (mesh == null)
            return true;
        
        return mesh.isVisible;
    }

    void Update()
    {
        if (!anim)
            return;

        if (!OnScreen())
            return;

        if (timeOut > 0)
        {
            timeOut = Mathf.Max(timeOut - Time.deltaTime, 0);
            return;
        }

        if (useTimedStops)
        {
            UpdateTimed();
        }
        else
        {
            UpdatePrecise();
        }
    }

    void UpdateTimed()
    {
        // Update clamps the countdown to exactly 0, so this block runs once at the start of each
        // leg. The initial zero value of timeOut also starts the first leg.
        if (timeOut == 0)
        {
            timeOut = -1;
            anim.CrossFade("Run");
            constantTime = 0;
        }

        if (constantTime < breakDown[index])
        {
            // This is the distance to travel this frame: speed scaled by the curve, which is
            // sampled at seconds since the leg began.
            float deltaPos = Time.deltaTime*speed*AdditiveMotion.Evaluate(constantTime);
            constantTime += Time.deltaTime;
 
            // Dividing distance by the spline's velocity magnitude turns it into a parameter step,
            // which keeps world speed roughly even. For example, speed 1, deltaTime 0.02 and
            // velocity magnitude 10 advance the parameter by 0.002. The modulo wraps the mover
            // back to the spline start.
            variableTime += deltaPos / movement.GetVelocity(variableTime + deltaPos).magnitude;
            variableTime = variableTime % 1.0f;
            mover.position = GetPosAtTime(variableTime);
            RotateTowardDirection();
        }
        else
        {
            // The leg ended once its duration in breakDown[index] elapsed. The code picks a pause,
            // and the next leg uses the next entry, wrapping to 0.
            timeOut = Random.Range(stopTimeMin, stopTimeMax);
            index = (index + 1) % breakDown.Length;

            anim.CrossFade("Idle");
        }
    }
    
    void UpdatePrecise()
    {
        // In this mode variableTime is curve-scaled elapsed time within the leg, not a spline
        // parameter, so it restarts at 0.
        if (timeOut == 0)
        {
            timeOut = -1;
            anim.CrossFade("Run");
            variableTime = 0;
            constantTime = 0;
        }
        
        if (progression < 1)
        {
            constantTime += Time.deltaTime;
            // This value is read before this frame's increment. For example, variableTime 0.1,
            // speed 1 and breakDown {0.25, 0.6} at index 1 give 0.1 / 0.35 ≈ 0.286 of the leg.
            progression = (variableTime*speed) / BreakDownAmount();
            
            variableTime += Time.deltaTime * AdditiveMotion.Evaluate(constantTime);
            mover.position = GetPosAtTime(GetSplineProgression(progression));
            RotateTowardDirection();
        }
        else
        {
            timeOut = Random.Range(stopTimeMin, stopTimeMax);
            progression = 0;
            index = (index + 1) % breakDown.Length;
            anim.CrossFade("Idle");
        }
    }

    Vector3 GetPosAtTime(float time)
    {
        return movement.GetPoint(time);
    }

    /// <summary>
    /// Maps a fraction of the current leg onto the whole spline. It clamps to 1, scales by the leg
    /// span and offsets by the previous boundary. For example, t 0.5 at index 1 with {0.25, 0.6}
    /// gives 0.5 * 0.35 + 0.25 = 0.425.
    /// </summary>
    float GetSplineProgression(float t)
    {
        t = Mathf.Min(t, 1);
        if (index == 0)
        {
            return t * BreakDownAmount();
        }
        
        return (t * BreakDownAmount()) + breakDown[index - 1];
    }

    /// <summary>
    /// Leg 0 starts at parameter 0, so its span is the first boundary itself. Other spans are
    /// differences of consecutive boundaries.
    /// </summary>
    float BreakDownAmount()
    {
        if (index == 0)
        {
            return breakDown[index];
        }
        
        return breakDown[index] - breakDown[index-1];
    }

    private void RotateTowardDirection()
    {
        Vector3 direction = mover.position - lastPosition;
        
        // LookRotation needs a nonzero direction, so a frame without movement is skipped.
        // lastPosition then stays put until the mover moves.
        if (direction.magnitude == 0)
        {
            return;
        }

        Quaternion initial = mover.rotation;
        Quaternion newRot = Quaternion.Slerp(initial, Quaternion.LookRotation(direction), Time.deltaTime * 10);

        mover.rotation = newRot;
        lastPosition = mover.position;
    }
}
