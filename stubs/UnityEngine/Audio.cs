// Plain stand-in of the Unity engine: audio sources, clips and the listener, which keep time and play nothing.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float seconds;

		public float length { get { return seconds; } }

		// Unity 4's signature, and the later one without _3D; the clip lasts lengthSamples / frequency seconds.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, seconds = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return Create(name, lengthSamples, channels, frequency, false, stream);
		}
	}

	public sealed class AudioListener : Behaviour
	{
		static bool paused;
		static float pausedAt, pausedFor;

		public static float volume { get; set; } = 1f;
		public static bool pause
		{
			get { return paused; }
			set
			{
				if (paused == value) return;
				if (value) pausedAt = Time.time; else pausedFor += Time.time - pausedAt;
				paused = value;
			}
		}

		// Game time with the paused stretches left out: sounds do not advance while the listener is paused.
		internal static float Clock { get { return (paused ? pausedAt : Time.time) - pausedFor; } }
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip sound;
		bool playing;
		float from, anchor, rate = 1f;

		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		// A new clip stops the one playing.
		public AudioClip clip { get { return sound; } set { if (!ReferenceEquals(sound, value)) playing = false; sound = value; } }
		public float pitch { get { return rate; } set { Rebase(); rate = value; } }

		float Position { get { return from + (AudioListener.Clock - anchor) * Math.Abs(rate); } }
		void Rebase() { from = Position; anchor = AudioListener.Clock; }

		// Playing from Play until Stop or, unless looping, until the clip's length has played at the pitch's rate.
		public bool isPlaying
		{
			get
			{
				if (!playing || !IsLive || sound == null) return false;
				if (!loop && Position >= sound.length) playing = false;
				return playing;
			}
		}

		public void Play()
		{
			if (!IsLive) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			playing = true;
			from = 0f;
			anchor = AudioListener.Clock;
		}
		public void Stop() { playing = false; }

		internal override void EngineAwake() { if (playOnAwake && sound != null && IsLive) Play(); }
	}
}
