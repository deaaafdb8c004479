// Part of the Unity engine stand-in: Animator, AnimatorStateInfo, RuntimeAnimatorController and StateMachineBehaviour. The animator keeps its bools, integers and the state it is in; nothing is drawn.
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
		readonly string stateName;

		internal AnimatorStateInfo(string stateName)
		{
			this.stateName = stateName;
		}

		public bool IsName(string name)
		{
			return stateName == name;
		}
	}

	// Without a controller graph, the game's transitions come from Resources/AnimatorTransitions.txt: each line
	// "Parameter State" means that setting that trigger (or that bool to true, or that integer to a value other
	// than 0) moves the animator into State at its next update (after Update and coroutines, before LateUpdate).
	// A line holding a state alone names the state that an animator's clips end in when no parameter is set.
	// Transitions take no time. The behaviours the game asks for with GetBehaviour are told of every state entered.
	public class Animator : Behaviour
	{
		static Dictionary<string, string> transitions;
		static readonly List<Animator> pending = new List<Animator>();

		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, int> integers = new Dictionary<string, int>();
		List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		string state;
		string nextState;
		string pendingState;

		Animator()
		{
		}

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void SetTrigger(string name)
		{
			Request(name, true);
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			Request(name, value);
		}

		public bool GetBool(string name)
		{
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
			Request(name, value != 0);
		}

		public int GetInteger(string name)
		{
			int value;
			return integers.TryGetValue(name, out value) ? value : 0;
		}

		// Enters the named state at once, telling the behaviours.
		public void Play(string stateName)
		{
			nextState = null;
			Enter(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// With no state entered and none requested, the blank clips run on into the file's end state, if any.
			if (state == null && pendingState == null)
				Request("", true);
			return new AnimatorStateInfo(state);
		}

		// The state the last transition led into.
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(nextState);
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			foreach (StateMachineBehaviour behaviour in behaviours)
			{
				if (behaviour is T)
					return (T)behaviour;
			}
			T made = (T)System.Activator.CreateInstance(typeof(T), true);
			behaviours.Add(made);
			return made;
		}

		void Request(string parameter, bool set)
		{
			string target;
			if (!set || !Transitions().TryGetValue(parameter, out target))
				return;
			pendingState = target;
			if (!pending.Contains(this))
				pending.Add(this);
		}

		void Enter(string stateName)
		{
			state = stateName;
			AnimatorStateInfo info = new AnimatorStateInfo(state);
			foreach (StateMachineBehaviour behaviour in behaviours.ToArray())
				behaviour.OnStateEnter(this, info, 0);
		}

		// The animation update of a frame: animators that are active and enabled take their requested transition.
		internal static void UpdateAll()
		{
			foreach (Animator animator in pending.ToArray())
			{
				if (!Alive(animator))
				{
					pending.Remove(animator);
					continue;
				}
				if (!animator.isActiveAndEnabled)
					continue;
				pending.Remove(animator);
				string target = animator.pendingState;
				animator.pendingState = null;
				animator.nextState = target;
				animator.Enter(target);
			}
		}

		internal static void Reset()
		{
			pending.Clear();
			transitions = null;
		}

		static Dictionary<string, string> Transitions()
		{
			if (transitions != null)
				return transitions;
			transitions = new Dictionary<string, string>();
			TextAsset file = Resources.Load<TextAsset>("AnimatorTransitions");
			if (file == null)
				return transitions;
			foreach (string line in file.text.Split('\n'))
			{
				string[] parts = line.Trim().Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0 || parts[0].StartsWith("#"))
					continue;
				string parameter = parts.Length == 2 ? parts[0] : "";
				if (!transitions.ContainsKey(parameter))
					transitions.Add(parameter, parts[parts.Length - 1]);
			}
			return transitions;
		}
	}
}
