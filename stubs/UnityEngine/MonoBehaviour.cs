// Part of the Unity engine stand-in: MonoBehaviour (coroutines and InvokeRepeating; the lifecycle messages are sent by the frame loop in EngineLoop.cs).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// A null routine gives null in this stub, unlike Unity, which throws a
			// NullReferenceException.
			if (routine == null)
				return null;
			if (destroyed || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			coroutine.Resume();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this)
				routine.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Engine.coroutines.ToArray())
			{
				if (c.owner == this && c.root == routine)
					c.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}
	}
}
