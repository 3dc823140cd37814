// Stand-in for the Unity engine's audio (AudioSource, AudioClip): a source plays its clip on the
// simulated clock, for the clip's length or, looping, until stopped; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Art placeholders have no length, so a clip that does not loop ends at once.
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		float mStartTime = float.NegativeInfinity;
		bool mStopped = true;

		public void Play ()
		{
			mStartTime = Time.time;
			mStopped = false;
		}

		public void Stop () { mStopped = true; }

		public void Pause () { mStopped = true; }

		public bool isPlaying {
			get { return !mStopped && clip != null && (loop || Time.time - mStartTime < clip.length); }
		}
	}
}
