using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UserInterface.System;

using Object = UnityEngine.Object;

/// <summary>
/// Does Unity's part: sets up the first scene's objects, runs frames and presses buttons. Each line
/// on standard input names a public method of an active control ("PlayNow", "SplashControl.PlayNow",
/// "Select 2"), which is called as its button would, and then the frames run again.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;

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

			Press(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
			EngineLoop.Run(frames);
		}
	}

	/// <summary>
	/// Calls the named method on the front-most active control that has it, with the words after the
	/// name as its arguments.
	/// </summary>
	private static void Press(string[] words)
	{
		string[] name = words[0].Split('.');
		string typeName = name.Length > 1 ? name[0] : null;
		string methodName = name[name.Length - 1];
		string[] arguments = words.Skip(1).ToArray();

		foreach (MonoBehaviour control in Object.FindObjectsOfType<MonoBehaviour>().Reverse())
		{
			if (!control.isActiveAndEnabled || (typeName != null && control.GetType().Name != typeName))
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
}
