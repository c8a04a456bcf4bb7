// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener): keeps play state on the game clock, makes no sound.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		int mSamples, mChannels = 1, mFrequency = 44100;

		AudioClip() { }

		// A clip of lengthSamples samples per channel; 0 samples makes a blank clip of length 0.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (lengthSamples < 0 || channels < 1 || frequency < 1) throw new ArgumentException("Invalid AudioClip length, channels or frequency");
			return new AudioClip { name = name, mSamples = lengthSamples, mChannels = channels, mFrequency = frequency };
		}

		public float length { get { return mFrequency > 0 ? (float)mSamples / mFrequency : 0f; } }
		public int samples { get { return mSamples; } }
		public int channels { get { return mChannels; } }
		public int frequency { get { return mFrequency; } }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_audioClip;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] float m_Pitch = 1f;
		[SerializeField] bool Loop;
		[SerializeField] bool Mute;

		// Play state (not serialized, so a copy made by Instantiate starts silent): the clip position is
		// mPosition at game time mClock, moving on at the pitch rate while playing and not paused.
		bool mPlaying, mPaused;
		float mPosition, mClock;

		public AudioClip clip { get { return m_audioClip; } set { m_audioClip = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { Settle(); return m_Pitch; } set { Settle(); mPosition = RawPosition(); mClock = Time.time; m_Pitch = value; } }
		public bool loop
		{
			get { return Loop; }
			set
			{
				Settle();
				float p = RawPosition(), len = Length;
				mPosition = Loop && len > 0f && p > 0f ? p % len : p;   // a loop switched off finishes the current round
				mClock = Time.time;
				Loop = value;
			}
		}
		public bool mute { get { return Mute; } set { Mute = value; } }

		float Length { get { return m_audioClip != null ? m_audioClip.length : 0f; } }
		float RawPosition() { return mPlaying && !mPaused ? mPosition + (Time.time - mClock) * m_Pitch : mPosition; }

		// A non-looping source stops by itself when its clip has played to the end (at once for a blank clip).
		void Settle()
		{
			if (!mPlaying || mPaused || Loop) return;
			if (m_audioClip == null || RawPosition() >= Length) { mPlaying = false; mPosition = 0f; }
		}

		// True from Play until the clip's length has passed (a looping source until Stop); false while paused.
		public bool isPlaying { get { Settle(); return mPlaying && !mPaused; } }

		public float time
		{
			get
			{
				Settle();
				float p = Math.Max(0f, RawPosition()), len = Length;
				return Loop && len > 0f ? p % len : Math.Min(p, len);
			}
			set { Settle(); mPosition = Math.Max(0f, value); mClock = Time.time; }
		}

		// Play resumes a paused source; otherwise it starts the clip from the beginning. Nothing plays without a clip.
		public void Play()
		{
			Settle();
			if (mPaused) { UnPause(); return; }
			if (m_audioClip == null) return;
			mPlaying = true;
			mPosition = 0f;
			mClock = Time.time;
		}
		// delay is in samples at 44.1 kHz, as Unity reads it.
		public void Play(ulong delay) { PlayDelayed(delay / 44100f); }
		public void PlayDelayed(float delay)
		{
			Play();
			if (mPlaying) mPosition = -Math.Max(0f, delay) * m_Pitch;
		}
		// One-shots mix over the source's own clip and leave its state alone.
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		public void Stop() { mPlaying = false; mPaused = false; mPosition = 0f; }
		public void Pause()
		{
			Settle();
			if (!mPlaying || mPaused) return;
			mPosition = RawPosition();
			mPaused = true;
		}
		public void UnPause()
		{
			if (!mPaused) return;
			mPaused = false;
			mClock = Time.time;
		}

		internal override void OnActivated() { if (enabled && m_PlayOnAwake) Play(); }
		internal override void OnDeactivated() { Stop(); }
		internal override void OnEnabledChanged(bool on) { if (on) OnActivated(); else Stop(); }
	}

	public sealed class AudioListener : Behaviour
	{
		static float sVolume = 1f;
		public static float volume { get { return sVolume; } set { sVolume = Mathf.Clamp01(value); } }
		public static bool pause { get; set; }
	}
}
