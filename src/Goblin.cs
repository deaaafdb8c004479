/*
 * Animates a map goblin that waits while initialised and visible, then repeats a cycle. It waits a
 * random 6.5 to 9.5 seconds, plays a weighted-random point or dance action through an Animator
 * integer parameter with a laugh, and waits again once the animator's next state is Idle. Fall
 * triggers the fall animation and sounds, then moves the goblin forward and down along two curves.
 * After 3.5 seconds it runs the goblin along GoblinPath.path, which a GoblinPath must have set.
 * Start normalises the action weights once, so they sum to 1 for ChooseRandomAction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ParseModule;
using UserInterface.System;

public class Goblin : MonoBehaviour
{
	public Animator animator; 
	public SkinnedMeshRenderer smr;
	private const float JeerRate = 8;
	private const float JeerRateVariance = 1.5f;
	private float idleTime;
	public static Goblin Instance;
	public bool initialised;

	//Anim struct
	private struct Anim
	{
		public Anim(string parameter, int value, float freq = 1)
		{
			frequency = freq;
			this.parameter = parameter;
			this.value = value;
		}

		public void UpdateFrequency(float freq)
		{
			frequency = freq;
		}

		public string parameter;
		public int value;
		public float frequency;
	}

	private Anim playingAction;
	
	private List<Anim> actions = new List<Anim>()
	{
		new Anim("point",1,1),
		new Anim("dance",1,1),
		new Anim("point",2,1),
		new Anim("dance",2,1),
	};

	private bool isIdling = true;
	
	private void Start()
	{
		NormaliseAnimFrequencies();
		SetTimer();
	}

	/// <summary>
	/// Divides each weight by the total, so the four weights of 1 become 0.25 each. Anim is a
	/// struct, and the list indexer returns a copy, so each changed copy is written back.
	/// </summary>
	private void NormaliseAnimFrequencies()
	{
		float downScale = 0;

		for(int i = 0; i < actions.Count; i++)
		{
			downScale += actions[i].frequency;
		}
		
		for(int i = 0; i < actions.Count; i++)
		{
			Anim anim = actions[i];
			anim.frequency /= downScale;
			actions[i] = anim;
		}
	}
	
	private void Update ()
	{
		if(!initialised) return;
		
		if(!smr.isVisible) return;
		
		if (idleTime > 0)
		{
			idleTime -= Time.deltaTime;
		}
		else
		{
			if (isIdling)
			{
				// Chose random action, then set to true to play
				playingAction = ChooseRandomAction();
				// The chosen parameter stays set until the animator moves toward Idle. It is then
				// reset to 0 so the action does not repeat.
				animator.SetInteger(playingAction.parameter, playingAction.value);
				if(smr.isVisible)
				    AudioPool.Instance.PlayGoblinLaughSound();
				isIdling = false;
			}
			else if(animator.GetNextAnimatorStateInfo(0).IsName("Idle"))
			{
				animator.SetInteger(playingAction.parameter, 0);
				isIdling = true;
				SetTimer();
			}
		}
	}

	public void Fall()
	{
		animator.SetTrigger("fall");
		AudioPool.Instance.PlaySound(Audio.GetClip("goblinMapExplosion"));
        AudioPool.Instance.PlaySound(Audio.GetClip("logExplode"));
		AudioPool.Instance.PlayGoblinPainSound();
		animator.SetBool("idle",false);
		StartCoroutine(LerpForward());
		StartCoroutine(WaitThenAction(()=>StartCoroutine(RunToNextMap()),3.5f));
	}
	
	public AnimationCurve fallForwardMotion;
	public AnimationCurve fallVertdMotion;
	Vector3 _lastPos;
	
	private IEnumerator LerpForward()
	{
		yield return new WaitForSeconds(0.15f);
		// Starting height is kept so the vertical curve scales it. A curve value of 1 keeps the
		// height and 0 puts y at 0.
		float vertDist = transform.position.y;
		float startTime = Time.time;
		
		Vector3 initialPos = transform.position;
		Vector3 targetPos = transform.position + transform.forward * 2f;
		
		float t = 0;
		while (t < 1)
		{
			// The move lasts 0.8 seconds. The last frame can give t slightly above 1, which the
			// curves then evaluate past their end.
			t = (Time.time - startTime) / 0.8f;
			float fwdT = fallForwardMotion.Evaluate(t);
			
			Vector3 pos = Vector3.Lerp(initialPos,targetPos,fwdT);
			pos.y = (fallVertdMotion.Evaluate(t) * vertDist);
			
			transform.position = pos;
			yield return null;
		}
	}
	
	/// <summary>
	/// A custom coroutine that lerps between paths
	/// </summary>
	private IEnumerator RunToNextMap()
	{
		Quaternion startRot = transform.rotation;
		BezierSpline mapSpline = GoblinPath.path;
		float t = 0;

		int goblinSoundTrack = 0;
		
		while (t < 1)
		{
			// Dividing by the spline's velocity magnitude gives a roughly even world speed, and
			// 0.15 slows the run.
			t += Time.deltaTime / mapSpline.GetVelocity(t + Time.deltaTime).magnitude * 0.15f;
			
			// Because the lerp factor is t itself, the goblin trails the spline point early and
			// meets it as t nears 1.
			transform.position = Vector3.Lerp(transform.position, mapSpline.GetPoint(t), t);
			
			RotateTowardDirection();
			
			if(GoblinRunningPainSounds(t,goblinSoundTrack))
				goblinSoundTrack++;
			
			yield return null;
		}
		
		transform.rotation = startRot;
		animator.SetBool("idle",true);
	}

	/// <summary>
	/// Pain sounds play as t passes 0.2, 0.5 and 0.75 in turn. The caller increments track on true,
	/// so each threshold fires once.
	/// </summary>
	private bool GoblinRunningPainSounds(float t, int track)
	{
		if((t > 0.2f && track == 0) || (t > 0.5f && track == 1) || (t > 0.75f && track == 2))
		{
			AudioPool.Instance.PlayGoblinPainSound();
			return true;
		}

		return false;
	}
	
	private IEnumerator WaitThenAction(System.Action action,float time)
	{
		yield return new WaitForSeconds(time);
		action();
	}

	private void SetTimer()
	{
		idleTime = Random.Range(JeerRate - JeerRateVariance, JeerRate + JeerRateVariance);
	}

	/// <summary>
	/// Walks cumulative weight ranges to find where val falls. For example, with four weights of
	/// 0.25, val 0.6 lies in [0.5, 0.75) and returns the third action, point value 2. Values not
	/// covered by any range fall back to the first action.
	/// </summary>
	private Anim ChooseRandomAction()
	{
		float val = Random.Range(0.0f, 1f);
		float limit = 0;
		
		for(int i = 0; i < actions.Count; i++)
		{
			if(val >= limit && val < actions[i].frequency + limit)
			{
				return actions[i];
			}
			
			limit += actions[i].frequency;
		}
		
		if(actions.Count > 0)
		{
			return actions[0];
		}

		Debug.LogError("No Defined Animations on goblin");
		return new Anim();
	}
	
	private void RotateTowardDirection()
    {
        // _lastPos starts at the zero vector, so the first direction is measured from the origin.
        Vector3 direction = transform.position - _lastPos;
        
        if (direction.magnitude == 0)
        {
            return;
        }

        Quaternion initial = transform.rotation;
        Quaternion newRot = Quaternion.Slerp(initial, Quaternion.LookRotation(direction), Time.deltaTime * 7);

        transform.rotation = newRot;
        _lastPos = transform.position;
    }
}
