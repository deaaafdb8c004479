using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UserInterface.System;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Does Unity's part: sets up the first scene's objects and those of each scene that loads, runs
/// frames and presses buttons. Each line on standard input names a public method of an active control
/// ("PlayNow", "SplashControl.PlayNow", "Select 2"), which is called as its button would, or moves the
/// pointer: "Tap NAME" presses and lets go over the named object, "Drag NAME NAME ..." presses over
/// the first, moves over each next one a frame each and lets go. Then the frames run again.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;

		Scenes.Register();
		// A fixed seed, so that a run with the same input replays the same (levels are turned at random).
		Random.InitState(0);
		// The first scene holds the server check, the audio pool and the launch object.
		new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
		Object.Instantiate(Resources.Load<GameObject>("AudioPool"));
		new GameObject("Init", typeof(InitState));

		EngineLoop.Run(frames);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
			{
				continue;
			}

			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words[0] == "Tap" || words[0] == "Drag")
			{
				GameObject[] targets = words.Skip(1).Select(GameObject.Find).ToArray();
				if (targets.Length == 0 || targets.Contains(null))
				{
					Console.WriteLine("Host: no active object for " + line.Trim());
				}
				else
				{
					Console.WriteLine("Host: " + line.Trim());
					Drag(targets);
				}
			}
			else
			{
				Press(words);
			}
			EngineLoop.Run(frames);
		}
	}

	/// <summary>
	/// Calls the named method on the front-most active control that has it, with the words after the
	/// name as its arguments.
	/// </summary>
	public static void Press(string[] words)
	{
		string[] name = words[0].Split('.');
		string typeName = name.Length > 1 ? name[0] : null;
		string methodName = name[name.Length - 1];
		string[] arguments = words.Skip(1).ToArray();

		foreach (MonoBehaviour control in Object.FindObjectsOfType<MonoBehaviour>().Reverse())
		{
			if (!control.isActiveAndEnabled || !Interactable(control.transform) || (typeName != null && control.GetType().Name != typeName))
			{
				continue;
			}

			MethodInfo method = control.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m =>
				m.Name == methodName && m.GetParameters().Length == arguments.Length && m.DeclaringType.Assembly != typeof(Object).Assembly);

			if (method == null)
			{
				continue;
			}

			object[] values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
				? Enum.Parse(p.ParameterType, arguments[i])
				: Convert.ChangeType(arguments[i], p.ParameterType)).ToArray();

			Console.WriteLine("Host: " + control.GetType().Name + "." + method.Name + "(" + string.Join(", ", arguments) + ")");
			try
			{
				method.Invoke(control, values);
			}
			catch (TargetInvocationException e)
			{
				// As in Unity, an exception in a button's handler is logged and the game goes on.
				Debug.LogException(e.InnerException);
			}
			return;
		}

		Console.WriteLine("Host: no active control has " + string.Join(" ", words));
	}

	// A control under a canvas group that takes no input can't be pressed.
	private static bool Interactable(Transform transform)
	{
		for (; transform != null; transform = transform.parent)
		{
			CanvasGroup group = transform.GetComponent<CanvasGroup>();
			if (group != null && !group.interactable)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Presses the pointer over the first object, moves it over each next one a frame each, and lets
	/// go; one object is a tap.
	/// </summary>
	public static void Drag(IList<GameObject> path)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(path[0].transform.position);
		Input.SetMouseButton(0, true);
		EngineLoop.Step();
		for (int i = 1; i < path.Count; i++)
		{
			Input.mousePosition = Camera.main.WorldToScreenPoint(path[i].transform.position);
			EngineLoop.Step();
		}
		Input.SetMouseButton(0, false);
		EngineLoop.Step();
	}
}
