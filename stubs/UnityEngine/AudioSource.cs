// Part of the Unity engine stand-in: AudioSource. It holds its settings and knows whether it is playing; no sound is made.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool playing;

		AudioSource()
		{
		}

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		// Clips are blank (of length 0), so only a looping clip goes on playing until stopped.
		public bool isPlaying
		{
			get { return playing && clip != null && loop; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
