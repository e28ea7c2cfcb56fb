// Stands in for Unity 4's engine API: audio sources, clips and listener, and the legacy Animation component (state only, silent, nothing moves).
using System.Collections.Generic;
using System.Linq;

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
		public void Pause() { playing = false; }
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState : TrackedReference
	{
		internal AnimationClip clip;
		internal AnimationState() { }
		public string name { get; internal set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		internal float speed = 1f;
		internal int layer;
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	// Keeps the states of its clips; a playing state's time advances each frame, and one that does not loop stops at its end.
	public sealed class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		List<AnimationState> queue = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
		}
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			var s = Find(animation);
			if (s == null) return false;
			foreach (var o in states)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0; }
			queue.Clear();
			s.enabled = true;
			s.time = 0;
			return true;
		}
		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			var s = Find(animation);
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !states.Any(x => x.enabled)) Play(animation, mode);
			else this.queue.Add(s);
			return s;
		}
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue, mode); }

		AnimationState Find(string animation)
		{
			var s = this[animation];
			if (s == null) Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
			return s;
		}
		void Update()
		{
			foreach (var s in states.Where(x => x.enabled).ToArray())
			{
				s.time += Time.deltaTime * s.speed;
				if (s.time < s.length || s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever) continue;
				s.enabled = false;
				s.time = 0;
				if (queue.Count > 0 && !states.Any(x => x.enabled))
				{
					queue[0].enabled = true;
					queue[0].time = 0;
					queue.RemoveAt(0);
				}
			}
		}
		internal override void AfterClone()
		{
			states = states.Select(s => s.Copy()).ToList();
			queue = new List<AnimationState>();
		}
	}
}
