// Part of the Unity engine stand-in: AudioSource. It holds its settings and knows whether it is playing; no sound is made.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		bool m_Playing;
		float m_StartedAt;

		AudioSource()
		{
		}

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		// A clip plays for its length (at the pitch's speed), or until stopped when looping.
		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Clip == null)
					return false;
				if (loop)
					return true;
				float elapsed = (Time.time - m_StartedAt) * Mathf.Abs(pitch);
				return elapsed < m_Clip.length;
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_StartedAt = Time.time;
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}
}
