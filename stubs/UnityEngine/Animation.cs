// Plain stand-in of the Unity engine: legacy animation (Animation, AnimationClip, AnimationState), whose states' time runs with game time and moves nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public sealed class AnimationClip : Object
	{
		public float length { get; internal set; }
		public WrapMode wrapMode { get; set; }
	}

	public static partial class StandIn
	{
		/// <summary>An animation clip of the given name and length, as the editor would have imported it.</summary>
		public static AnimationClip Clip(string name, float length, WrapMode wrapMode = WrapMode.Default)
		{
			return new AnimationClip { name = name, length = length, wrapMode = wrapMode };
		}
	}

	public sealed class AnimationState
	{
		internal readonly AnimationClip clip;
		internal bool playing;
		internal float endedAt = float.NegativeInfinity, stopAt = float.PositiveInfinity;
		float from, anchor, rate = 1f;
		WrapMode? wrap;

		internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }

		public string name { get; set; }
		public float length { get { return clip.length; } }
		// The state's own wrap mode if set, else the clip's (read when it matters, so a clip's mode set later counts).
		public WrapMode wrapMode { get { return wrap ?? clip.wrapMode; } set { wrap = value; } }
		public float speed { get { return rate; } set { Refresh(); from = Raw; anchor = Time.time; rate = value; } }
		// Unclamped, as in Unity: looping and ClampForever states run past the length, negative speeds below zero.
		public float time { get { Refresh(); return Raw; } set { Refresh(); from = value; anchor = Time.time; } }

		float Raw { get { return playing ? from + (Time.time - anchor) * rate : from; } }

		// When the state stops by itself: Once (and Default) at either end of the clip, per the direction of play;
		// a state faded out by CrossFade at stopAt; others never.
		internal float EndClock
		{
			get
			{
				float end = float.PositiveInfinity;
				WrapMode w = wrapMode;
				if ((w == WrapMode.Once || w == WrapMode.Default) && rate != 0f)
					end = anchor + ((rate > 0f ? length : 0f) - from) / rate;
				return Math.Min(end, stopAt);
			}
		}

		// A state that has run out stops and rewinds, as Unity's Once does.
		internal void Refresh()
		{
			if (!playing) return;
			float end = EndClock;
			if (Time.time >= end) { Stop(); endedAt = end; }
		}

		internal void Start(float at)
		{
			if (!playing) { playing = true; anchor = at; }
			stopAt = float.PositiveInfinity;
		}

		internal void Stop()
		{
			if (playing) endedAt = Time.time;
			playing = false;
			from = 0f;
			stopAt = float.PositiveInfinity;
		}
	}

	public sealed class Animation : Behaviour
	{
		// The states and queue live in a holder that names its Animation: a copy made by Instantiate sees
		// another owner and builds fresh states from the same clips, as Unity's copy would.
		sealed class Book
		{
			internal Animation owner;
			internal readonly List<AnimationState> states = new List<AnimationState>();
			internal readonly List<KeyValuePair<AnimationState, float>> queue = new List<KeyValuePair<AnimationState, float>>();
		}

		Book book;
		AnimationClip defaultClip;

		public bool playAutomatically { get; set; } = true;

		Book B
		{
			get
			{
				if (book != null && ReferenceEquals(book.owner, this)) return book;
				var fresh = new Book { owner = this };
				if (book != null) foreach (AnimationState s in book.states) fresh.states.Add(new AnimationState(s.name, s.clip));
				return book = fresh;
			}
		}

		AnimationState Find(string name) { return B.states.FirstOrDefault(s => s.name == name); }

		// Brings every state up to the current time: ended states stop, and queued states start once all
		// others have ended (at the moment the last one ended).
		void Advance()
		{
			Book b = B;
			while (b.queue.Count > 0)
			{
				float end = b.queue[0].Value;
				foreach (AnimationState s in b.states) end = Math.Max(end, s.playing ? s.EndClock : s.endedAt);
				if (end > Time.time) break;
				AnimationState next = b.queue[0].Key;
				b.queue.RemoveAt(0);
				foreach (AnimationState s in b.states) s.Refresh();
				next.Start(end);
			}
			foreach (AnimationState s in b.states) s.Refresh();
		}

		// The default clip; setting one that is not among the states adds it, as the editor lists it.
		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (!ReferenceEquals(value, null) && Find(value.name) == null) AddClip(value, value.name);
			}
		}

		public AnimationState this[string name] { get { Advance(); return Find(name); } }

		public bool isPlaying { get { Advance(); return B.states.Any(s => s.playing); } }
		public bool IsPlaying(string name) { Advance(); AnimationState s = Find(name); return s != null && s.playing; }

		public void AddClip(AnimationClip clip, string newName)
		{
			B.states.RemoveAll(s => s.name == newName);
			B.states.Add(new AnimationState(newName, clip));
		}

		public bool Play() { return !ReferenceEquals(defaultClip, null) && Play(defaultClip.name); }
		// Stops the other states; the state plays on from its current time (Stop and the end of a Once rewind it).
		public bool Play(string animation)
		{
			Advance();
			AnimationState target = Find(animation);
			if (target == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState s in B.states) if (s != target) s.Stop();
			target.Start(Time.time);
			return true;
		}

		// The others fade out over fadeLength and then stop.
		public void CrossFade(string animation, float fadeLength)
		{
			Advance();
			AnimationState target = Find(animation);
			if (target == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return; }
			foreach (AnimationState s in B.states)
				if (s != target && s.playing) { if (fadeLength <= 0f) s.Stop(); else s.stopAt = Math.Min(s.stopAt, Time.time + fadeLength); }
			target.Start(Time.time);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			if (queue == QueueMode.PlayNow) { CrossFade(animation, fadeLength); return Find(animation); }
			Advance();
			AnimationState target = Find(animation);
			if (target != null) B.queue.Add(new KeyValuePair<AnimationState, float>(target, Time.time));
			Advance();
			return target;
		}

		public void Stop()
		{
			foreach (AnimationState s in B.states) s.Stop();
			B.queue.Clear();
		}
		public void Stop(string name) { Advance(); AnimationState s = Find(name); if (s != null) s.Stop(); }

		internal override void EngineAwake() { if (playAutomatically && !ReferenceEquals(defaultClip, null) && IsLive) Play(); }
	}
}
