// Part of the Unity engine stand-in: Debug, printing to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message, Object context = null)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message, Object context = null)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine("Exception: " + exception);
		}
	}
}
