/*
 * Sets the static goblin path to this object's spline when Init receives the map after the current
 * progress map.
 */
using UnityEngine;
using UserInterface.System;

public class GoblinPath : MonoBehaviour {
	public static BezierSpline path;

	public void Init(int map)
	{
		if(StateMachine.State == null)
		{
			return;
		}
		
		if(map == StorageMediator.Progress.map+1)
		{
			path = GetComponent<BezierSpline>(); 
		}
	}
}
