// Stand-in for Unity's legacy Animation component, AnimationState and AnimationClip: keeps clip play state on the game clock, moves nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public sealed class AnimationClip : Object
	{
		float mLength;
		public AnimationClip() { frameRate = 60f; legacy = true; }

		// Settable so that a blank clip (length 0) can be given a length by whoever builds it.
		public float length { get { return mLength; } set { mLength = Math.Max(0f, value); } }
		public float frameRate { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
		public bool empty { get { return mLength <= 0f; } }
		// Posing objects is left out: there is nothing to draw.
		public void SampleAnimation(GameObject go, float time) { }
	}

	public sealed class AnimationState
	{
		readonly Animation mOwner;
		WrapMode mWrapMode;
		float mSpeed = 1f;
		// While playing, the state's time is mTime at game time mClock and moves on at speed.
		internal bool mOn;
		float mTime, mClock;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			mOwner = owner;
			this.clip = clip;
			this.name = name;
			weight = 0f;
		}

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public int layer { get; set; }
		public float weight { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		// Default means "as the clip says", then "as the Animation says", then Once.
		public WrapMode wrapMode
		{
			get
			{
				if (mWrapMode != WrapMode.Default) return mWrapMode;
				if (clip != null && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
				return mOwner.mDefaultWrapMode != WrapMode.Default ? mOwner.mDefaultWrapMode : WrapMode.Once;
			}
			set { mWrapMode = value; }
		}
		public float speed { get { return mSpeed; } set { Rebase(); mSpeed = value; } }
		public float time { get { mOwner.Advance(); return RawTime(); } set { mTime = value; mClock = Time.time; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public float normalizedSpeed { get { return length > 0f ? speed / length : 0f; } set { speed = value * length; } }
		// Disabling pauses the state where it is; enabling goes on from there.
		public bool enabled
		{
			get { mOwner.Advance(); return mOn; }
			set
			{
				mOwner.Advance();
				if (value == mOn) return;
				Rebase();
				mOn = value;
			}
		}

		float RawTime() { return mOn ? mTime + (Time.time - mClock) * mSpeed : mTime; }
		void Rebase() { mTime = RawTime(); mClock = Time.time; }

		internal bool Loops { get { var w = wrapMode; return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever; } }
		// The game time at which a playing, non-looping state reaches its end: start + length/|speed|.
		internal float EndClock()
		{
			if (!mOn) return float.NegativeInfinity;
			if (Loops) return float.PositiveInfinity;
			float len = length;
			if (len <= 0f) return mClock;
			if (mSpeed > 0f) return mClock + (len - mTime) / mSpeed;
			if (mSpeed < 0f) return mClock + mTime / -mSpeed;
			return float.PositiveInfinity;
		}
		internal void StartAt(float clock) { mOn = true; mTime = 0f; mClock = clock; weight = 1f; }
		internal void Halt() { mOn = false; mTime = 0f; }
		internal void Settle() { if (mOn && Time.time >= EndClock()) Halt(); }
		internal void Rewind() { mTime = 0f; mClock = Time.time; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[SerializeField] AnimationClip m_Animation;
		[SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
		[SerializeField] WrapMode m_WrapMode;
		[SerializeField] bool m_PlayAutomatically = true;
		[SerializeField] bool m_AnimatePhysics;

		// Built from the serialized clips on first use; not serialized, so a copy made by Instantiate starts still.
		List<AnimationState> mStates;
		readonly List<Queued> mQueue = new List<Queued>();
		struct Queued { public AnimationState State; public PlayMode Mode; }

		internal WrapMode mDefaultWrapMode { get { return m_WrapMode; } }

		List<AnimationState> States()
		{
			if (mStates != null) return mStates;
			mStates = new List<AnimationState>();
			if (m_Animation != null) AddState(m_Animation, m_Animation.name);
			foreach (var c in m_Animations) if (c != null && Find(c.name) == null) AddState(c, c.name);
			return mStates;
		}
		AnimationState AddState(AnimationClip clip, string name)
		{
			var s = new AnimationState(this, clip, name);
			mStates.Add(s);
			return s;
		}
		AnimationState Find(string name)
		{
			foreach (var s in States()) if (s.name == name) return s;
			return null;
		}
		AnimationState Lookup(string name)
		{
			Advance();
			var s = Find(name);
			if (s == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found! (" + this.name + ")");
			return s;
		}

		// Brings the states up to the current game time: ended states stop, and queued ones start when the states before them end.
		internal void Advance()
		{
			var states = States();
			while (mQueue.Count > 0)
			{
				float end = float.NegativeInfinity;
				foreach (var s in states) end = Math.Max(end, s.EndClock());
				if (end > Time.time) break;
				var q = mQueue[0];
				mQueue.RemoveAt(0);
				foreach (var s in states) if (s.mOn && s.EndClock() <= end) s.Halt();
				StopOthers(q.State, q.Mode);
				q.State.StartAt(float.IsNegativeInfinity(end) ? Time.time : end);
			}
			foreach (var s in states) s.Settle();
		}
		void StopOthers(AnimationState keep, PlayMode mode)
		{
			foreach (var s in States()) if (s != keep && (mode == PlayMode.StopAll || s.layer == keep.layer)) s.Halt();
		}

		public AnimationClip clip
		{
			get { return m_Animation; }
			set
			{
				m_Animation = value;
				if (value != null && Find(value.name) == null) AddState(value, value.name);
			}
		}
		public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
		public bool animatePhysics { get { return m_AnimatePhysics; } set { m_AnimatePhysics = value; } }
		// Setting it sets every state's wrap mode too.
		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; foreach (var s in States()) s.wrapMode = value; }
		}
		public bool isPlaying
		{
			get
			{
				Advance();
				foreach (var s in States()) if (s.mOn) return true;
				return false;
			}
		}
		public AnimationState this[string name] { get { Advance(); return Find(name); } }
		public bool IsPlaying(string name)
		{
			Advance();
			var s = Find(name);
			return s != null && s.mOn;
		}

		// Plays the default clip; false when there is none.
		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return m_Animation != null && Play(m_Animation.name, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		// A clip that is already playing goes on from where it is; otherwise it starts from the beginning.
		public bool Play(string animation, PlayMode mode)
		{
			var s = Lookup(animation);
			if (s == null) return false;
			StopOthers(s, mode);
			mQueue.RemoveAll(q => mode == PlayMode.StopAll || q.State.layer == s.layer);
			if (!s.mOn) s.StartAt(Time.time);
			s.weight = 1f;
			return true;
		}
		// No blending is drawn: a cross-fade switches at once.
		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			var s = Lookup(animation);
			if (s == null) return;
			if (!s.mOn) s.StartAt(Time.time);
			s.weight = targetWeight;
		}
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			var s = Lookup(animation);
			if (s == null) return null;
			if (queue == QueueMode.PlayNow) { Play(animation, mode); return s; }
			mQueue.Add(new Queued { State = s, Mode = mode });
			Advance();
			return s;
		}
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			return PlayQueued(animation, queue, mode);
		}

		public void Stop()
		{
			mQueue.Clear();
			foreach (var s in States()) s.Halt();
		}
		public void Stop(string name)
		{
			var s = Find(name);
			if (s == null) return;
			mQueue.RemoveAll(q => q.State == s);
			s.Halt();
		}
		public void Rewind() { Advance(); foreach (var s in States()) s.Rewind(); }
		public void Rewind(string name) { Advance(); var s = Find(name); if (s != null) s.Rewind(); }
		public void Sample() { }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) throw new ArgumentNullException("clip");
			var existing = Find(newName);
			if (existing != null) { mStates.Remove(existing); mQueue.RemoveAll(q => q.State == existing); }
			// Under another name the clip is added as a renamed copy, so the name survives Instantiate.
			if (clip.name != newName) { clip = Object.Instantiate(clip); clip.name = newName; }
			AddState(clip, newName);
			var list = new List<AnimationClip>(m_Animations);
			list.RemoveAll(c => c != null && c.name == newName);
			list.Add(clip);
			m_Animations = list.ToArray();
		}
		public void RemoveClip(AnimationClip clip)
		{
			foreach (var s in States().ToArray()) if (s.clip == clip) RemoveState(s);
			m_Animations = Array.FindAll(m_Animations, c => c != clip);
		}
		public void RemoveClip(string clipName)
		{
			var s = Find(clipName);
			if (s == null) return;
			RemoveState(s);
			m_Animations = Array.FindAll(m_Animations, c => c == null || c.name != clipName);
		}
		void RemoveState(AnimationState s) { mStates.Remove(s); mQueue.RemoveAll(q => q.State == s); }
		public AnimationClip GetClip(string name) { var s = Find(name); return s != null ? s.clip : null; }
		public int GetClipCount() { return States().Count; }
		public IEnumerator GetEnumerator() { Advance(); return new List<AnimationState>(States()).GetEnumerator(); }

		// The default clip starts when the object becomes active if playAutomatically is set; deactivating stops all.
		internal override void OnActivated() { if (enabled && m_PlayAutomatically && m_Animation != null) Play(); }
		internal override void OnDeactivated() { Stop(); }
		internal override void OnEnabledChanged(bool on) { if (on) OnActivated(); else Stop(); }
	}
}
