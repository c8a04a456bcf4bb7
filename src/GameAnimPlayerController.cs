using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenreRia.GlobalCommon;

// Plays a character's scene animations (GameCharacterAnimType) on its Animation: one at a time, or a list after another, in order or at random, each with its sound.
public class GameAnimPlayerController : MonoBehaviour {
	private Transform mRoleTrans;
	private Animation mAnimation;
	private AudioSource mAudioSource;
	// speeds set per animation type; a type not set plays at 1
	private Dictionary<GameCharacterAnimType, float> mAnimSpeeds = new Dictionary<GameCharacterAnimType, float>();
	private Coroutine mQueueRoutine;

	public void InitAnimationCompoment(Transform pRoleTrans) {
		mRoleTrans = pRoleTrans;
		mAnimation = pRoleTrans.GetComponent<Animation>();
		if (mAnimation == null) {
			mAnimation = pRoleTrans.GetComponentInChildren<Animation>();
		}
		mAudioSource = pRoleTrans.GetComponent<AudioSource>();
	}

	// Plays one animation with the wrap mode; pSpeed scales the speed set for its type.
	public void PlayCharacterAnim(GameCharacterAnimType pType, WrapMode pWrapMode, float pSpeed = 1f) {
		StopAnimQueue();
		GameSceneSimpleAnimData tAnimData = GameData.SharedData.GameSceneAnimDatas(pType);
		if (tAnimData == null) {
			Debug.LogWarning("no animation of type " + pType);
			return;
		}
		PlayAnimData(tAnimData, pWrapMode, AnimSpeed(pType) * pSpeed);
	}

	// Plays a clip by name, outside the scene animation types.
	public void PlayCharacterOneAnim(string pAnimName, WrapMode pWrapMode) {
		StopAnimQueue();
		PlayAnimData(new GameSceneSimpleAnimData(pAnimName, string.Empty), pWrapMode, 1f);
	}

	// Plays the first type's animations once each, then the second type's, picked by pMode; pIsLoop keeps the second going.
	public void PlayCharacterAnimsQueue(GameCharacterAnimType pFirstType, GameCharacterAnimType pSecondType, bool pIsLoop, AnimListPlayMode pMode) {
		StopAnimQueue();
		mQueueRoutine = StartCoroutine(PlayAnimLists(AnimList(pFirstType), AnimSpeed(pFirstType), AnimList(pSecondType), AnimSpeed(pSecondType), pIsLoop, pMode));
	}

	// Plays the first list in order once, then the second list at random for as long as nothing else is played.
	public void PlayCharacterAnimListToList(GameCharacterAnimType pFirstType, GameCharacterAnimType pSecondType) {
		PlayCharacterAnimsQueue(pFirstType, pSecondType, true, AnimListPlayMode.RandomList);
	}

	public void StopCharacterAnim() {
		StopAnimQueue();
		if (mAnimation != null) {
			mAnimation.Stop();
		}
	}

	public void SetCharacterAnimSpeed(GameCharacterAnimType pType, float pSpeed) {
		mAnimSpeeds[pType] = pSpeed;
		GameSceneSimpleAnimData tAnimData = GameData.SharedData.GameSceneAnimDatas(pType);
		if (tAnimData == null || mAnimation == null) { return; }
		AnimationState tState = mAnimation[tAnimData.AnimName];
		if (tState != null) {
			tState.speed = pSpeed;
		}
	}

	public bool IsPlayingAnimation(string pAnimName) {
		return mAnimation != null && mAnimation.IsPlaying(pAnimName);
	}

	// Plays a sound on the character: a one-shot over whatever plays, or as the source's own clip.
	public void PlayTargetAudio(AudioClip pClip, bool pIsLoop, bool pIsOneShot = false, float pVolume = 1f) {
		AudioSource tSource = RoleAudioSource;
		if (pIsOneShot) {
			tSource.PlayOneShot(pClip, pVolume);
			return;
		}
		tSource.volume = pVolume;
		tSource.loop = pIsLoop;
		tSource.clip = pClip;
		tSource.Play();
	}

	private AudioSource RoleAudioSource {
		get {
			if (mAudioSource == null) {
				GameObject tRoleObj = mRoleTrans != null ? mRoleTrans.gameObject : gameObject;
				mAudioSource = tRoleObj.GetComponent<AudioSource>();
				if (mAudioSource == null) {
					mAudioSource = tRoleObj.AddComponent<AudioSource>();
					mAudioSource.playOnAwake = false;
				}
			}
			return mAudioSource;
		}
	}

	private float AnimSpeed(GameCharacterAnimType pType) {
		float tSpeed;
		return mAnimSpeeds.TryGetValue(pType, out tSpeed) ? tSpeed : 1f;
	}

	// the type's animation list, or its single animation as a list of one
	private List<GameSceneSimpleAnimData> AnimList(GameCharacterAnimType pType) {
		List<GameSceneSimpleAnimData> tList = GameData.SharedData.GameScenePlayerAnimDatas(pType);
		if (tList != null) { return tList; }
		tList = new List<GameSceneSimpleAnimData>();
		GameSceneSimpleAnimData tAnimData = GameData.SharedData.GameSceneAnimDatas(pType);
		if (tAnimData != null) { tList.Add(tAnimData); }
		return tList;
	}

	private void StopAnimQueue() {
		if (mQueueRoutine != null) {
			StopCoroutine(mQueueRoutine);
			mQueueRoutine = null;
		}
	}

	private IEnumerator PlayAnimLists(List<GameSceneSimpleAnimData> pFirstList, float pFirstSpeed, List<GameSceneSimpleAnimData> pSecondList, float pSecondSpeed, bool pIsLoop, AnimListPlayMode pMode) {
		foreach (GameSceneSimpleAnimData tAnimData in pFirstList) {
			yield return WaitAnimEnd(PlayAnimData(tAnimData, WrapMode.Once, pFirstSpeed));
		}
		if (pSecondList.Count <= 0) { yield break; }

		if (pIsLoop && pSecondList.Count == 1) {
			PlayAnimData(pSecondList[0], WrapMode.Loop, pSecondSpeed);
			yield break;
		}
		do {
			if (pMode == AnimListPlayMode.RandomList) {
				yield return WaitAnimEnd(PlayAnimData(pSecondList[Random.Range(0, pSecondList.Count)], WrapMode.Once, pSecondSpeed));
			} else {
				foreach (GameSceneSimpleAnimData tAnimData in pSecondList) {
					yield return WaitAnimEnd(PlayAnimData(tAnimData, WrapMode.Once, pSecondSpeed));
				}
			}
		} while (pIsLoop);
		mQueueRoutine = null;
	}

	// a clip of no length still lets a frame pass
	private static object WaitAnimEnd(float pDuration) {
		return pDuration > 0f ? new WaitForSeconds(pDuration) : null;
	}

	// Plays the animation and its sound; returns how long it runs at that speed.
	private float PlayAnimData(GameSceneSimpleAnimData pAnimData, WrapMode pWrapMode, float pSpeed) {
		if (mAnimation == null) { return 0f; }
		AnimationState tState = mAnimation[pAnimData.AnimName];
		if (tState == null) {
			mAnimation.Play(pAnimData.AnimName);
			return 0f;
		}
		tState.wrapMode = pWrapMode;
		tState.speed = pSpeed;
		bool tWasPlaying = mAnimation.IsPlaying(pAnimData.AnimName);
		mAnimation.CrossFade(pAnimData.AnimName);
		if (tWasPlaying && pWrapMode != WrapMode.Loop) {
			// a one-shot asked for again starts over
			mAnimation.Rewind(pAnimData.AnimName);
		}

		if (!string.IsNullOrEmpty(pAnimData.AudioName) && TallenorGlobalDefs.Settings_MusicIsOn) {
			AudioClip tClip = Resources.Load(pAnimData.AudioName, typeof(AudioClip)) as AudioClip;
			if (tClip != null) {
				PlayTargetAudio(tClip, false, true);
			}
		}
		float tSpeed = Mathf.Abs(pSpeed);
		return tSpeed > 0f ? tState.length / tSpeed : tState.length;
	}
}
