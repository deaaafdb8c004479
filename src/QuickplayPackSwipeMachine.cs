/*
 * Animator state behaviour that tells its linked QuickplayPackControl the transition ended when a
 * state is entered. It does nothing until SetControl is called.
 */
using UnityEngine;

public class QuickplayPackSwipeMachine : StateMachineBehaviour 
{
	private QuickplayPackControl _control;
	
	public void SetControl(QuickplayPackControl control)
	{
		_control = control;
	}

	public void TransitionEnded()
	{
		if (_control == null)
		{
			return;
		}
		_control.TransitionEnded();
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		TransitionEnded();
	}
}
