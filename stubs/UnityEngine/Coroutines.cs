// Part of the Unity engine stand-in: coroutines and the yield instructions (simulated time).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waitingFor;
		int yieldFrame;
		float waitUntilTime;
		bool atEndOfFrame;
		int endOfFrameNumber;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			root = routine;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			stack.Clear();
		}

		// true when the coroutine may run again now (normal phase of a frame)
		internal bool Ready()
		{
			if (done || atEndOfFrame)
				return false;
			if (Time.frameCount <= yieldFrame)
				return false;
			if (waitingFor == null)
				return true;
			WaitForSeconds seconds = waitingFor as WaitForSeconds;
			if (seconds != null)
				return Time.time >= waitUntilTime - 0.00001f;
			AsyncOperation operation = waitingFor as AsyncOperation;
			if (operation != null)
				return operation.isDone;
			Coroutine other = waitingFor as Coroutine;
			if (other != null)
				return other.done;
			return true;
		}

		// Coroutines that yielded this one go on in the same frame, once it has run in this frame's coroutine pass.
		void ResumeWaiters()
		{
			if (!Engine.inFrame)
				return;
			foreach (Coroutine c in Engine.coroutines.ToArray())
			{
				if (ReferenceEquals(c.waitingFor, this) && c.Ready())
					c.Resume();
			}
		}

		internal bool ReadyAtEndOfFrame()
		{
			return !done && atEndOfFrame && Time.frameCount >= endOfFrameNumber;
		}

		internal void Resume()
		{
			atEndOfFrame = false;
			waitingFor = null;
			while (!done)
			{
				if (!Object.Alive(owner))
				{
					Stop();
					return;
				}
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (done)
					return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						done = true;
						ResumeWaiters();
					}
					continue;
				}
				object current = top.Current;
				IEnumerator nested = current as IEnumerator;
				if (nested != null)
				{
					stack.Push(nested);
					continue;
				}
				yieldFrame = Time.frameCount;
				if (current is WaitForEndOfFrame)
				{
					atEndOfFrame = true;
					endOfFrameNumber = Engine.inFrame ? Time.frameCount : Time.frameCount + 1;
					return;
				}
				waitingFor = current as YieldInstruction;
				WaitForSeconds seconds = current as WaitForSeconds;
				if (seconds != null)
					waitUntilTime = Time.time + seconds.seconds;
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// Only isDone is kept here, whereas Unity's AsyncOperation also offers progress,
	/// allowSceneActivation, priority and a completed event.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;

		public bool isDone
		{
			get { return done; }
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object loaded;

		public Object asset
		{
			get { return loaded; }
		}
	}
}
