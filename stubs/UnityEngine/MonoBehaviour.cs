// Part of the Unity engine stand-in: MonoBehaviour (coroutines and Invoke; the lifecycle messages are sent by the frame loop in EngineLoop.cs).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutineNamed(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)method.Invoke(this, value == null ? null : new object[] { value });
			return StartCoroutineNamed(routine, methodName);
		}

		Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (destroyed || gameObject == null || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine, methodName);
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
			if (routine == null)
				return;
			foreach (Coroutine c in Engine.coroutines.ToArray())
			{
				if (c.owner == this && c.root == routine)
					c.Stop();
			}
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines.ToArray())
			{
				if (c.owner == this && c.methodName == methodName)
					c.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvokes(this, methodName);
		}

		public bool IsInvoking()
		{
			return Engine.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.IsInvoking(this, methodName);
		}

	}
}
