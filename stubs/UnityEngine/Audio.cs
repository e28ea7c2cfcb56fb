// Stands in for Unity 4's engine API: audio sources, clips and listener, and the legacy Animation component (state only, silent, nothing moves).

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal float seconds;
		internal AudioClip() { }
		public float length { get { return seconds; } }
	}

	public sealed class AudioListener : Behaviour { }

	public sealed class AudioSource : Behaviour
	{
		bool playing;
		double playedAt;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		AudioSource() { }

		// Silent: a clip with a length plays for that long (in real time) unless it loops; one without plays until Stop.
		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null) return false;
				if (!loop && clip.length > 0 && (Engine.realtime - playedAt) * Mathf.Abs(pitch) >= clip.length) playing = false;
				return playing;
			}
		}
		public void Play() { playing = true; playedAt = Engine.realtime; }
		public void Stop() { playing = false; }
	}

	public enum PlayMode { }
	public enum QueueMode { }

	public sealed class AnimationState { AnimationState() { } }

	// Resources loads no clips and none is added, so no animation is ever found: as in Unity, the state is null,
	// Play returns false and each call warns.
	public sealed class Animation : Behaviour
	{
		public AnimationState this[string name] { get { return null; } }
		public bool Play(string animation) { return Missing(animation); }
		public bool Play(string animation, PlayMode mode) { return Missing(animation); }
		public void CrossFade(string animation) { Missing(animation); }
		public void CrossFade(string animation, float fadeLength) { Missing(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Missing(animation); }
		public AnimationState PlayQueued(string animation) { return Queued(animation); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return Queued(animation); }
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode) { return Queued(animation); }
		public AnimationState CrossFadeQueued(string animation) { return Queued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return Queued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return Queued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return Queued(animation); }

		static bool Missing(string animation)
		{
			Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
			return false;
		}
		static AnimationState Queued(string animation) { Missing(animation); return null; }
	}
}
