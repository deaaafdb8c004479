// Part of the Unity engine stand-in: the frame loop that the host and tests drive, with the scene registry and lifecycle messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Runs one frame: Start for new behaviours, Update, Invokes, coroutines, animator transitions, LateUpdate and OnGUI,
		// end-of-frame coroutines, destroys and a pending scene load. Time advances by Time.deltaTime.
		public static void Step()
		{
			Engine.Step();
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++)
				Engine.Step();
		}

		public static void RunSeconds(float seconds)
		{
			Run((int)Math.Ceiling(seconds / Time.deltaTime - 0.001));
		}

		// Destroys every object (DontDestroyOnLoad ones too), stops coroutines and invokes,
		// resets Time and Input, and reloads PlayerPrefs.
		public static void Reset()
		{
			Engine.Reset();
		}
	}

	internal static class Engine
	{
		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float rate;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool inFrame;

		// Registry

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static GameObject[] SceneObjects()
		{
			return objects.ToArray();
		}

		internal static void ComponentAdded(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null)
				return;
			behaviours.Add(behaviour);
			if (behaviour.gameObject.activeInHierarchy)
				Activate(behaviour);
		}

		// Adds a finished clone (built as a template) to the scene and wakes it.
		internal static void AddToScene(GameObject root)
		{
			List<GameObject> tree = Tree(root);
			foreach (GameObject go in tree)
			{
				go.template = false;
				objects.Add(go);
				foreach (Component c in go.components)
				{
					MonoBehaviour behaviour = c as MonoBehaviour;
					if (behaviour != null)
						behaviours.Add(behaviour);
				}
			}
			if (root.activeInHierarchy)
				ActiveChanged(root, true);
		}

		static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			AddTree(root, tree);
			return tree;
		}

		static void AddTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				AddTree(child.gameObject, tree);
		}

		// Lifecycle

		static void Activate(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Send(behaviour, "Awake");
			}
			Enable(behaviour);
		}

		static void Enable(MonoBehaviour b)
		{
			if (b.destroyed || !b.enabled || b.enabledCalled || !b.gameObject.activeInHierarchy)
				return;
			b.enabledCalled = true;
			Send(b, "OnEnable");
		}

		static void Disable(MonoBehaviour b)
		{
			if (!b.enabledCalled)
				return;
			b.enabledCalled = false;
			Send(b, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (GameObject g in Tree(go))
			{
				if (g.destroyed || g.template)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour behaviour = c as MonoBehaviour;
					if (behaviour == null || behaviour.destroyed)
						continue;
					if (nowActive)
					{
						if (g.activeInHierarchy)
							Activate(behaviour);
					}
					else if (behaviour.enabledCalled)
					{
						StopCoroutines(behaviour);
						Disable(behaviour);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour behaviour = b as MonoBehaviour;
			if (behaviour == null || behaviour.destroyed || behaviour.gameObject.template)
				return;
			if (!behaviour.enabled)
				Disable(behaviour);
			else if (behaviour.awoken)
				Enable(behaviour);
		}

		// A parameterless method of that name, declared on the behaviour's own type or one of its bases.
		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
				if (found != null)
					break;
			}
			methods[key] = found;
			return found;
		}

		static object Send(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = FindMethod(behaviour.GetType(), message);
			if (method == null)
				return null;
			try
			{
				return method.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// Frame

		internal static void Step()
		{
			// Unlike a Unity frame, this one has no FixedUpdate, physics step or rendering; the
			// frame is only the passes below, in this order.
			Time.BeginFrame();
			inFrame = true;
			try
			{
				// Behaviours run in the order they were added to the list, and there is no script
				// execution order setting as there is in Unity.
				MonoBehaviour[] current = behaviours.ToArray();
				foreach (MonoBehaviour b in current)
				{
					if (!b.destroyed && b.enabledCalled && !b.started)
					{
						b.started = true;
						IEnumerator routine = Send(b, "Start") as IEnumerator;
						if (routine != null && !b.destroyed)
							b.StartCoroutine(routine);
					}
				}
				SendMouseEvents();
				current = behaviours.ToArray();
				foreach (MonoBehaviour b in current)
				{
					if (!b.destroyed && b.enabledCalled && b.started)
						Send(b, "Update");
				}
				RunInvokes();
				foreach (Coroutine c in coroutines.ToArray())
				{
					if (c.Ready())
						c.Resume();
				}
				Animator.UpdateAll();
				foreach (MonoBehaviour b in current)
				{
					if (!b.destroyed && b.enabledCalled && b.started)
					{
						// Here OnGUI is sent once per frame, straight after the same behaviour's
						// LateUpdate. Unity calls OnGUI only after all LateUpdates, and may call
						// it several times a frame, once per GUI event.
						Send(b, "LateUpdate");
						Send(b, "OnGUI");
					}
				}
				foreach (Coroutine c in coroutines.ToArray())
				{
					if (c.ReadyAtEndOfFrame())
						c.Resume();
				}
				coroutines.RemoveAll(c => c.done);
				ProcessDestroys();
				SceneManagement.SceneManager.FinishPendingLoad();
				ProcessDestroys();
			}
			finally
			{
				inFrame = false;
				Input.EndFrame();
			}
		}

		static GameObject pressed;

		// Unity sends OnMouseDown to the collider under the pointer as the button goes down, and OnMouseUp to the same
		// one as it goes up.
		static void SendMouseEvents()
		{
			// As in Unity, only the left button is handled, but OnMouseEnter, OnMouseOver,
			// OnMouseExit, OnMouseDrag and OnMouseUpAsButton are never sent here.
			GameObject target = null;
			string message = null;
			if (Input.GetMouseButtonDown(0))
			{
				target = pressed = Collider.UnderPointer();
				message = "OnMouseDown";
			}
			else if (Input.GetMouseButtonUp(0))
			{
				target = pressed;
				pressed = null;
				message = "OnMouseUp";
			}
			if (Object.Alive(target))
			{
				foreach (Component c in target.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && b.enabledCalled)
						Send(b, message);
				}
			}
		}

		// Coroutines and Invoke

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines)
			{
				if (ReferenceEquals(c.owner, owner))
					c.Stop();
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, rate = rate });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e) || Time.time + 0.00001f < e.time)
					continue;
				e.time += e.rate;
				Send(e.owner, e.method);
			}
		}

		// Destroy

		internal static void ScheduleDestroy(Object target)
		{
			destroyQueue.Add(target);
		}

		static void ProcessDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object target = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(target);
			}
		}

		static void DestroyNow(Object target)
		{
			if (!Object.Alive(target))
				return;
			GameObject go = target as GameObject;
			if (go != null)
			{
				List<GameObject> tree = Tree(go);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null)
							Disable(b);
					}
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.awoken && !b.destroyed)
							Send(b, "OnDestroy");
					}
				}
				go.transform.DetachFromParent();
				HashSet<GameObject> gone = new HashSet<GameObject>(tree, ReferenceEqualityComparer.Instance);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
						Forget(c);
				}
				objects.RemoveAll(o => gone.Contains(o));
				return;
			}
			Component component = target as Component;
			// Unity refuses to destroy a Transform, or a component that another one requires, and
			// logs an error instead; here any component, a Transform included, is taken off its
			// object.
			if (component != null)
			{
				MonoBehaviour b = component as MonoBehaviour;
				if (b != null)
				{
					Disable(b);
					if (b.awoken)
						Send(b, "OnDestroy");
				}
				RemoveSame(component.gameObject.components, component);
				Forget(component);
				return;
			}
			target.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null)
				return;
			RemoveSame(behaviours, b);
			StopCoroutines(b);
			invokes.RemoveAll(e => ReferenceEquals(e.owner, b));
		}

		// By reference: a destroyed object equals every other destroyed one (and null).
		static void RemoveSame<T>(List<T> list, T item) where T : class
		{
			int index = list.FindIndex(x => ReferenceEquals(x, item));
			if (index >= 0)
				list.RemoveAt(index);
		}

		// A scene load destroys every root not kept by DontDestroyOnLoad; a reset destroys the kept ones too.
		internal static void DestroyRoots(bool kept)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null && (kept || !go.keptOnLoad))
					DestroyNow(go);
			}
		}

		internal static void Reset()
		{
			DestroyRoots(true);
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			pressed = null;
			inFrame = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			Resources.ClearCache();
			Animator.Reset();
			SceneManagement.SceneManager.Reset();
		}
	}
}
