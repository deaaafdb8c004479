// Part of the Unity engine stand-in: Animator, AnimatorStateInfo, RuntimeAnimatorController and StateMachineBehaviour. The animator records the parameters and states set on it; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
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

	// Without a controller graph, the game's transitions come from Resources/AnimatorTransitions.txt: each line
	// "Parameter State" means that setting that trigger (or that bool to true, or that integer to a value other
	// than 0) moves the animator into State at its next update (after Update and coroutines, before LateUpdate).
	// A line holding a state alone names the state that an animator's clips end in when no parameter is set.
	// Transitions take no time. The behaviours the game asks for with GetBehaviour are told of every state entered.
	public class Animator : Behaviour
	{
		static Dictionary<string, string> s_Transitions;
		static readonly List<Animator> s_Pending = new List<Animator>();

		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		Dictionary<string, int> m_Integers = new Dictionary<string, int>();
		HashSet<string> m_Triggers = new HashSet<string>();
		List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
		string m_State;
		string m_NextState;
		string m_PendingState;
		string m_PendingTrigger;

		Animator()
		{
		}

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void SetTrigger(string name)
		{
			m_Triggers.Add(name);
			Request(name, true);
		}

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
			Request(name, value);
		}

		public bool GetBool(string name)
		{
			bool value;
			return m_Bools.TryGetValue(name, out value) && value;
		}

		public void SetInteger(string name, int value)
		{
			m_Integers[name] = value;
			Request(name, value != 0);
		}

		// Whether a trigger has been set and not yet used by a transition.
		public bool IsTriggerSet(string name)
		{
			return m_Triggers.Contains(name);
		}

		// Enters the named state at once, telling the behaviours.
		public void Play(string stateName)
		{
			m_NextState = null;
			Enter(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// With no state entered and none requested, the blank clips run on into the file's end state, if any.
			if (m_State == null && m_PendingState == null)
				Request("", true);
			return new AnimatorStateInfo(m_State);
		}

		// The state the last transition led into.
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_NextState);
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			foreach (StateMachineBehaviour behaviour in m_Behaviours)
			{
				if (behaviour is T)
					return (T)behaviour;
			}
			if (typeof(T).IsAbstract)
				return null;
			T made = (T)System.Activator.CreateInstance(typeof(T), true);
			m_Behaviours.Add(made);
			return made;
		}

		void Request(string parameter, bool set)
		{
			string state;
			if (!set || !Transitions().TryGetValue(parameter, out state))
				return;
			m_PendingState = state;
			m_PendingTrigger = parameter;
			if (!s_Pending.Contains(this))
				s_Pending.Add(this);
		}

		void Enter(string stateName)
		{
			m_State = stateName;
			AnimatorStateInfo info = new AnimatorStateInfo(m_State);
			foreach (StateMachineBehaviour behaviour in m_Behaviours.ToArray())
				behaviour.OnStateEnter(this, info, 0);
		}

		// The animation update of a frame: animators that are active and enabled take their requested transition.
		internal static void UpdateAll()
		{
			foreach (Animator animator in s_Pending.ToArray())
			{
				if (!Alive(animator))
				{
					s_Pending.Remove(animator);
					continue;
				}
				if (!animator.isActiveAndEnabled)
					continue;
				s_Pending.Remove(animator);
				string state = animator.m_PendingState;
				animator.m_Triggers.Remove(animator.m_PendingTrigger);
				animator.m_PendingState = null;
				animator.m_PendingTrigger = null;
				animator.m_NextState = state;
				animator.Enter(state);
			}
		}

		internal static void Reset()
		{
			s_Pending.Clear();
			s_Transitions = null;
		}

		static Dictionary<string, string> Transitions()
		{
			if (s_Transitions != null)
				return s_Transitions;
			s_Transitions = new Dictionary<string, string>();
			TextAsset file = Resources.Load<TextAsset>("AnimatorTransitions");
			if (file == null)
				return s_Transitions;
			foreach (string line in file.text.Split('\n'))
			{
				string[] parts = line.Trim().Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0 || parts[0].StartsWith("#"))
					continue;
				string parameter = parts.Length == 2 ? parts[0] : "";
				if (!s_Transitions.ContainsKey(parameter))
					s_Transitions.Add(parameter, parts[parts.Length - 1]);
			}
			return s_Transitions;
		}
	}
}
