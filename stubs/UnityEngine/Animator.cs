// Part of the Unity engine stand-in: Animator, AnimatorStateInfo, RuntimeAnimatorController and StateMachineBehaviour. The animator records the parameters and states set on it; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		// The behaviours the controller's states carry; a blank placeholder carries none.
		internal List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

		RuntimeAnimatorController()
		{
		}
	}

	public abstract class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

	}

	public struct AnimatorStateInfo
	{
		string m_Name;

		internal AnimatorStateInfo(string name)
		{
			m_Name = name;
		}

		public bool IsName(string name)
		{
			return m_Name != null && m_Name == name;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		Dictionary<string, int> m_Integers = new Dictionary<string, int>();
		HashSet<string> m_Triggers = new HashSet<string>();
		string m_State;

		Animator()
		{
		}

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void SetTrigger(string name)
		{
			m_Triggers.Add(name);
		}

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool value;
			return m_Bools.TryGetValue(name, out value) && value;
		}

		public void SetInteger(string name, int value)
		{
			m_Integers[name] = value;
		}

		// Whether a trigger has been set and not yet reset.
		public bool IsTriggerSet(string name)
		{
			return m_Triggers.Contains(name);
		}

		// Enters the named state at once, telling the controller's behaviours.
		public void Play(string stateName)
		{
			m_State = stateName;
			if (runtimeAnimatorController == null)
				return;
			AnimatorStateInfo info = new AnimatorStateInfo(m_State);
			foreach (StateMachineBehaviour behaviour in runtimeAnimatorController.behaviours.ToArray())
				behaviour.OnStateEnter(this, info, 0);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_State);
		}

		// No transition is ever under way, so there is no next state.
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(null);
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			if (runtimeAnimatorController == null)
				return null;
			foreach (StateMachineBehaviour behaviour in runtimeAnimatorController.behaviours)
			{
				if (behaviour is T)
					return (T)behaviour;
			}
			return null;
		}
	}
}
