// Part of the Unity engine stand-in: legacy Animation, AnimationState, AnimationClip and QueueMode. Clips are blank; states keep their time against Time.time and nothing is drawn.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 5
	}

	public class AnimationClip : Object
	{
		float m_Length;

		AnimationClip()
		{
		}

		public float length { get { return m_Length; } }
	}

	public class AnimationState
	{
		readonly string m_Name;
		readonly AnimationClip m_Clip;
		bool m_Playing;
		float m_Time;
		float m_StartedAt;

		internal AnimationState(string name, AnimationClip clip)
		{
			m_Name = name;
			m_Clip = clip;
		}

		public string name { get { return m_Name; } }
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }

		// Plays once: when the clip's end is reached the state stops and rewinds.
		public float time
		{
			get
			{
				if (!m_Playing)
					return m_Time;
				float t = m_Time + Mathf.Max(0f, Time.time - m_StartedAt);
				if (Time.time >= m_StartedAt && t >= length)
				{
					m_Playing = false;
					m_Time = 0f;
					return 0f;
				}
				return t;
			}
			set
			{
				m_Time = value;
				m_StartedAt = Time.time;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		// Reading the time first stops a state that has reached its end.
		internal bool playing
		{
			get
			{
				float t = time;
				return m_Playing;
			}
		}

		// Time at which the state, as now playing, reaches its end.
		internal float endsAt
		{
			get { return m_StartedAt + length - m_Time; }
		}

		internal void Start(float at)
		{
			m_Playing = true;
			m_StartedAt = at;
		}

		internal void Stop()
		{
			m_Playing = false;
			m_Time = 0f;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();

		Animation()
		{
		}

		public AnimationClip clip { get; set; }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in m_States)
				{
					if (state.playing)
						return true;
				}
				return false;
			}
		}

		// A blank animation holds every clip that is asked for by name: a missing state is added with
		// a blank clip of that name.
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState state in m_States)
				{
					if (state.name == name)
						return state;
				}
				AnimationClip blank = (AnimationClip)System.Activator.CreateInstance(typeof(AnimationClip), true);
				blank.name = name;
				AnimationState added = new AnimationState(name, blank);
				m_States.Add(added);
				return added;
			}
		}

		public AnimationClip GetClip(string name)
		{
			return this[name].clip;
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			AnimationState state = null;
			foreach (AnimationState s in m_States)
			{
				if (s.clip == clip)
					state = s;
			}
			if (state == null)
			{
				state = new AnimationState(clip.name, clip);
				m_States.Add(state);
			}
			PlayState(state);
			return true;
		}

		public bool Play(string animation)
		{
			PlayState(this[animation]);
			return true;
		}

		public void CrossFade(string animation)
		{
			PlayState(this[animation]);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			PlayState(this[animation]);
		}

		// CompleteOthers starts the state once every playing state has reached its end.
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			AnimationState state = this[animation];
			if (queue == QueueMode.PlayNow)
			{
				state.Stop();
				state.Start(Time.time);
				return state;
			}
			float at = Time.time;
			foreach (AnimationState s in m_States)
			{
				if (s != state && s.playing)
					at = Mathf.Max(at, s.endsAt);
			}
			state.Stop();
			state.Start(at);
			return state;
		}

		public void Stop()
		{
			foreach (AnimationState state in m_States)
				state.Stop();
		}

		// Applies the current pose; there is nothing to draw.
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return m_States.ToArray().GetEnumerator();
		}

		void PlayState(AnimationState state)
		{
			foreach (AnimationState s in m_States)
			{
				if (s != state)
					s.Stop();
			}
			if (!state.playing)
				state.Start(Time.time);
		}
	}
}
