// Part of the Unity engine stand-in: legacy Animation, AnimationState, AnimationClip and QueueMode. Clips are blank (of length 0), so a clip that is played ends at once; nothing is drawn.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueueMode
	{
		CompleteOthers = 0
	}

	public class AnimationClip : Object
	{
		AnimationClip()
		{
		}

		public float length { get { return 0f; } }
	}

	public class AnimationState
	{
		internal AnimationState(string name, AnimationClip clip)
		{
			this.name = name;
			this.clip = clip;
		}

		public string name { get; }
		public AnimationClip clip { get; }
		public float length { get { return clip.length; } }
		public float time { get; set; }
		public float normalizedTime { get; set; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		Animation()
		{
		}

		public AnimationClip clip { get; set; }

		public bool isPlaying
		{
			get { return false; }
		}

		// A blank animation holds every clip that is asked for by name: a missing state is added with
		// a blank clip of that name.
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState state in states)
				{
					if (state.name == name)
						return state;
				}
				AnimationClip blank = (AnimationClip)System.Activator.CreateInstance(typeof(AnimationClip), true);
				blank.name = name;
				AnimationState added = new AnimationState(name, blank);
				states.Add(added);
				return added;
			}
		}

		public AnimationClip GetClip(string name)
		{
			return this[name].clip;
		}

		public void Play()
		{
		}

		public void Play(string animation)
		{
		}

		public void CrossFade(string animation)
		{
		}

		public void CrossFade(string animation, float fadeLength)
		{
		}

		public void PlayQueued(string animation, QueueMode queue)
		{
		}

		public void Stop()
		{
		}

		// Applies the current pose; there is nothing to draw.
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return states.GetEnumerator();
		}
	}
}
