using System.Collections.Generic;
using UnityEngine;

// Plays a role's idle animations on its Animation component: the basic idle and the special poses of its player data, one after another, each with its sound.
namespace RenreRia.GlobalCommon
{
	public class TallenorRoleIdleAnimationPlayer : MonoBehaviour
	{
		private Animation mAnimation;
		private AudioSource mAudioSource;
		private TallenorRoleIdleAnimPlayerData mAnimPlayerData;
		private TallenorRoleIdleAnimData mCurrAnimData;
		private bool mCurrIsSpecial;
		private float mCurrEndTime;
		private int mLastSpecialIndex = -1;
		private int mNextSequenceIndex;
		private bool mSequenceIsOver;

		private Animation RoleAnimation
		{
			get
			{
				if (mAnimation == null)
				{
					mAnimation = GetComponent<Animation>();
					if (mAnimation == null) { mAnimation = GetComponentInChildren<Animation>(); }
				}
				return mAnimation;
			}
		}

		void Update()
		{
			if (mAnimPlayerData == null || mSequenceIsOver || RoleAnimation == null) { return; }
			// the current animation goes on until its length has passed, unless something else stopped it
			if (mCurrAnimData != null && Time.time < mCurrEndTime && mAnimation.IsPlaying(mCurrAnimData.AnimName)) { return; }

			if (mCurrAnimData != null && mCurrAnimData.FollowAnimData != null)
			{
				PlayAnimData(mCurrAnimData.FollowAnimData, mCurrIsSpecial, true);
				return;
			}
			PlayNextAnimation(true);
		}

		// Sets what the player plays from now on; the specials start over. pSwitchAnimation goes on to it at once.
		public void UpdateAnimationDatas(TallenorRoleIdleAnimPlayerData pAnimPlayerData, bool pSwitchAnimation = false, bool pCrossFade = false)
		{
			mAnimPlayerData = pAnimPlayerData;
			mLastSpecialIndex = -1;
			mNextSequenceIndex = 0;
			mSequenceIsOver = false;
			if (pSwitchAnimation) { SwitchAnimation(pCrossFade); }
		}

		// Leaves the current animation and plays the next one of the data now.
		public void SwitchAnimation(bool pCrossFade)
		{
			if (mAnimPlayerData == null || RoleAnimation == null) { return; }
			PlayNextAnimation(pCrossFade);
		}

		// Stops the idle animation being played, and its sound.
		public void StopAnimation()
		{
			if (mCurrAnimData != null && RoleAnimation != null)
			{
				mAnimation.Stop(mCurrAnimData.AnimName);
			}
			EndCurrentAnimation(true);
		}

		private void PlayNextAnimation(bool pCrossFade)
		{
			List<TallenorRoleIdleAnimData> tSpecials = mAnimPlayerData.SpecialAnimDatas;
			TallenorRoleIdleAnimData tBasic = mAnimPlayerData.BasicAnimData;
			TallenorRoleIdleAnimPlayerData.AnimSwitchMode tMode = mAnimPlayerData.SwitchMode;

			bool tHasSpecial = tSpecials != null && tSpecials.Count > 0;
			if (tMode == TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce && tHasSpecial && mNextSequenceIndex >= tSpecials.Count)
			{
				tHasSpecial = false;
			}
			// a special pose is followed by the basic idle; after the basic idle one comes at the data's rate
			bool tPlaySpecial = tHasSpecial && (tBasic == null || (!mCurrIsSpecial && Random.value < mAnimPlayerData.SpecialAnimRate));

			if (tPlaySpecial)
			{
				int tIndex = 0;
				switch (tMode)
				{
					case TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandom:
						tIndex = Random.Range(0, tSpecials.Count);
						break;
					case TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently:
						if (mLastSpecialIndex < 0 || tSpecials.Count < 2)
						{
							tIndex = Random.Range(0, tSpecials.Count);
						}
						else
						{
							tIndex = Random.Range(0, tSpecials.Count - 1);
							if (tIndex >= mLastSpecialIndex) { tIndex++; }
						}
						break;
					case TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce:
						tIndex = mNextSequenceIndex++;
						break;
				}
				mLastSpecialIndex = tIndex;
				PlayAnimData(tSpecials[tIndex], true, pCrossFade);
			}
			else if (tBasic != null)
			{
				PlayAnimData(tBasic, false, pCrossFade);
			}
			else
			{
				// nothing left to play (the specials were played once): hold the last pose
				EndCurrentAnimation(false);
				mSequenceIsOver = true;
			}
		}

		private void PlayAnimData(TallenorRoleIdleAnimData pAnimData, bool pIsSpecial, bool pCrossFade)
		{
			EndCurrentAnimation(false);
			mCurrAnimData = pAnimData;
			mCurrIsSpecial = pIsSpecial;
			mCurrEndTime = Time.time;

			AnimationState tState = mAnimation[pAnimData.AnimName];
			if (tState != null)
			{
				if (pCrossFade) { mAnimation.CrossFade(pAnimData.AnimName); }
				else { mAnimation.Play(pAnimData.AnimName); }
				float tSpeed = Mathf.Abs(tState.speed);
				mCurrEndTime += tSpeed > 0f ? tState.length / tSpeed : tState.length;
			}
			PlayAnimAudio(pAnimData.AnimAudioData);

			if (mAnimPlayerData != null && mAnimPlayerData.AnimStartAction != null) { mAnimPlayerData.AnimStartAction(pAnimData); }
		}

		// Lets go of the current animation; its looping sound stops, and with pStopAudio any sound of it.
		private void EndCurrentAnimation(bool pStopAudio)
		{
			TallenorRoleIdleAnimData tAnimData = mCurrAnimData;
			if (tAnimData == null) { return; }
			mCurrAnimData = null;
			mCurrIsSpecial = false;

			TallenorRoleIdleAnimAudioData tAudioData = tAnimData.AnimAudioData;
			if (tAudioData != null && (pStopAudio || tAudioData.AudioIsLoop) && mAudioSource != null
			    && mAudioSource.clip != null && mAudioSource.clip.name == tAudioData.AudioResourceName)
			{
				mAudioSource.Stop();
			}

			if (mAnimPlayerData != null && mAnimPlayerData.AnimEndAction != null) { mAnimPlayerData.AnimEndAction(tAnimData); }
		}

		private void PlayAnimAudio(TallenorRoleIdleAnimAudioData pAudioData)
		{
			if (pAudioData == null || string.IsNullOrEmpty(pAudioData.AudioResourceName) || !TallenorGlobalDefs.Settings_MusicIsOn) { return; }
			AudioClip tClip = Resources.Load(pAudioData.AudioResourceName, typeof(AudioClip)) as AudioClip;
			if (tClip == null) { return; }

			if (mAudioSource == null)
			{
				mAudioSource = GetComponent<AudioSource>();
				if (mAudioSource == null)
				{
					mAudioSource = gameObject.AddComponent<AudioSource>();
					mAudioSource.playOnAwake = false;
				}
			}
			mAudioSource.clip = tClip;
			mAudioSource.loop = pAudioData.AudioIsLoop;
			mAudioSource.Play();
		}
	}
}
