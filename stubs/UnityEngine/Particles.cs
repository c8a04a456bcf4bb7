// Stand-in for Unity's ParticleSystem: keeps play state on the game clock and a particle count, simulates and draws no particles.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[SerializeField] float m_Duration = 5f;
		[SerializeField] bool m_Looping = true;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] float m_StartDelay;
		[SerializeField] float m_StartLifetime = 5f;
		[SerializeField] float m_StartSpeed = 5f;
		[SerializeField] float m_StartSize = 1f;
		[SerializeField] Color m_StartColor = Color.white;
		[SerializeField] float m_EmissionRate = 10f;
		[SerializeField] int m_MaxParticles = 1000;
		[SerializeField] float m_PlaybackSpeed = 1f;

		// Play state (not serialized): the system's time is mTime at game time mClock, moving on while playing.
		enum State { Stopped, Playing, Paused }
		State mState;
		float mTime, mClock;
		int mCount;

		public float duration { get { return m_Duration; } }
		public bool loop { get { return m_Looping; } set { m_Looping = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public float startDelay { get { return m_StartDelay; } set { m_StartDelay = value; } }
		public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
		public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
		public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }
		public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = Math.Max(0, value); } }
		public float playbackSpeed { get { return m_PlaybackSpeed; } set { Rebase(); m_PlaybackSpeed = value; } }

		float RawTime() { return mState == State.Playing ? mTime + (Time.time - mClock) * m_PlaybackSpeed : mTime; }
		void Rebase() { mTime = RawTime(); mClock = Time.time; }
		// A non-looping system plays until its last particles have lived out: delay + duration + lifetime.
		void Settle()
		{
			if (mState == State.Playing && !m_Looping && RawTime() >= m_StartDelay + m_Duration + m_StartLifetime)
			{
				mState = State.Stopped;
				mTime = 0f;
				mCount = 0;
			}
		}

		public bool isPlaying { get { Settle(); return mState == State.Playing; } }
		public bool isPaused { get { Settle(); return mState == State.Paused; } }
		public bool isStopped { get { Settle(); return mState == State.Stopped; } }
		public float time
		{
			get
			{
				Settle();
				float t = Math.Max(0f, RawTime());
				return m_Looping && m_Duration > 0f ? t % m_Duration : Math.Min(t, m_Duration);
			}
			set { Settle(); mTime = value; mClock = Time.time; }
		}
		public int particleCount { get { Settle(); return mCount; } }
		public bool IsAlive(bool withChildren = true)
		{
			if (!isStopped || mCount > 0) return true;
			if (withChildren) foreach (var child in Children()) if (child.IsAlive(false)) return true;
			return false;
		}

		ParticleSystem[] Children() { return gameObject != null ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0]; }

		// With children (the default, as in Unity) the call goes to every ParticleSystem below this one too.
		public void Play(bool withChildren = true)
		{
			Settle();
			if (mState == State.Paused) { mState = State.Playing; mClock = Time.time; }
			else if (mState == State.Stopped) { mState = State.Playing; mTime = 0f; mClock = Time.time; }
			if (withChildren) foreach (var child in Children()) if (child != this) child.Play(false);
		}
		public void Stop(bool withChildren = true)
		{
			mState = State.Stopped;
			mTime = 0f;
			if (withChildren) foreach (var child in Children()) if (child != this) child.Stop(false);
		}
		public void Pause(bool withChildren = true)
		{
			Settle();
			if (mState == State.Playing) { Rebase(); mState = State.Paused; }
			if (withChildren) foreach (var child in Children()) if (child != this) child.Pause(false);
		}
		public void Clear(bool withChildren = true)
		{
			mCount = 0;
			if (withChildren) foreach (var child in Children()) if (child != this) child.Clear(false);
		}
		// Moves the system's time on by t seconds (from 0 if restart) and leaves it paused, as Unity does.
		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			Settle();
			mTime = (restart ? 0f : RawTime()) + t;
			mClock = Time.time;
			mState = State.Paused;
			if (withChildren) foreach (var child in Children()) if (child != this) child.Simulate(t, false, restart);
		}
		/// <summary>
		/// Emit only raises a counter capped at maxParticles and spawns nothing. Playing never
		/// emits at emissionRate and particles never age out, so particleCount changes only through
		/// Emit, Clear, deactivation or the end of a non-looping run. In Unity it counts live
		/// particles emitted over time.
		/// </summary>
		public void Emit(int count) { mCount = Math.Min(m_MaxParticles, mCount + Math.Max(0, count)); }

		internal override void OnActivated() { if (m_PlayOnAwake) Play(false); }
		internal override void OnDeactivated() { Stop(false); mCount = 0; }
	}
}
