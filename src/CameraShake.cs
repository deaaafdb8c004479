/*
 * Jitters a transform around a stored rest position on every frame while shaking is on, and two
 * coroutines ease the jitter size in and out. StartShake records the current local position as the
 * rest point, turns shaking on and eases shakeAmount from zero up to the requested amount over the
 * given time. EndShake eases shakeAmount from its current value back to zero, then restores the
 * rest position and turns shaking off. OverridePosition moves the rest point that the jitter
 * centres on.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour {
    public Transform camTransform;
    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.015f;
 
    public AnimationCurve rampCurve;
    
    public AnimationCurve decreaseCurve;
    private bool shake = false;

    public Vector3 originalPos;

    public  void StartShake(float time, float amount){
        // Update offsets localPosition from it, so it is the local position too.
        originalPos = camTransform.localPosition;
        StartCoroutine(StartShakeCycle(time,amount));
        shake = true;
    }

    public void EndShake(float time){
        StartCoroutine(EndShakeCycle(time));
    }

    void Awake()
    {
        if (camTransform == null) {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }
    
    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    public void OverridePosition(Vector3 pos){
        originalPos = pos;
    }

    void Update(){
        // insideUnitSphere returns a random offset no longer than 1, so the camera strays at most
        // shakeAmount units from originalPos.
        if (shake) camTransform.localPosition = originalPos + UnityEngine.Random.insideUnitSphere * shakeAmount;
    }

    public IEnumerator StartShakeCycle(float time, float amount){
        // The progress index grows by deltaTime/time each frame, so the ramp ends after about time
        // seconds. For time 0.05 at 60 fps the rate is 20, which gives about 0.33 per frame, so
        // the ramp takes three frames.
        var degradeRate = 1 / time;
        var index = 0.0f;

        index = 0.0f;

        float startShake = amount;

        while (index < 1) {
            index += degradeRate * Time.deltaTime;

            if (rampCurve != null) {
                shakeAmount = Mathf.Lerp(0, startShake, rampCurve.Evaluate(index));

            }
            else {
                shakeAmount = Mathf.Lerp(0, startShake, index);
            }
            yield return null;
        }
    }
    
    
    public IEnumerator EndShakeCycle(float time){
        var degradeRate = 1 / time;
        var index = 0.0f;


        index = 0.0f;
        float start = shakeAmount;
        while (index < 1) {
            index += degradeRate * Time.deltaTime;

            if (decreaseCurve != null) {
                shakeAmount = Mathf.Lerp(start, 0, decreaseCurve.Evaluate(index));

            }

            else {
                shakeAmount = Mathf.Lerp(start, 0, index);
            }
            yield return null;
        }
        // The rest position is restored only after the ramp-down finishes, so the last random
        // offset does not stay on the camera.
        camTransform.localPosition = originalPos;
        shake = false;

    }
}
