using System;
using System.Collections;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	// Plays a UI's appear and disappear transitions over the frames (a fade of its alpha unless the owner gives its own coroutines) and tells when each has finished.
	public class TallenorUITransitionPlayer : MonoBehaviour
	{
		// A transition from pNormalizedTime (0 = its start, 1 = its end) on; it calls pEndAction when done.
		public delegate IEnumerator TransitionCoroutineFunc(float pNormalizedTime, Action pEndAction);

		private enum TransitionStatus
		{
			Hided,
			Appearing,
			Showed,
			Disappearing,
		}

		public float duration = 0.3f;

		public TransitionCoroutineFunc appearCoroutneFunc;
		public TransitionCoroutineFunc disappearCoroutneFunc;

		public event Action<TallenorUITransitionPlayer> onUIAppeared;
		public event Action<TallenorUITransitionPlayer> onUIDisappeared;

		private TransitionStatus mStatus = TransitionStatus.Hided;
		// How far the UI is shown, 0 hidden to 1 shown; a transition that interrupts another starts from it.
		private float mShownRatio;
		// Only the latest transition may finish; an interrupted one ends quietly.
		private int mPlayId;

		public bool IsHided
		{
			get { return mStatus == TransitionStatus.Hided; }
		}

		public bool IsShowed
		{
			get { return mStatus == TransitionStatus.Showed; }
		}

		public void Appear()
		{
			if (mStatus == TransitionStatus.Showed || mStatus == TransitionStatus.Appearing)
			{
				return;
			}
			mStatus = TransitionStatus.Appearing;
			Play(true, appearCoroutneFunc != null ? appearCoroutneFunc : FadeIn, mShownRatio);
		}

		public void Disappear()
		{
			if (mStatus == TransitionStatus.Hided || mStatus == TransitionStatus.Disappearing)
			{
				return;
			}
			mStatus = TransitionStatus.Disappearing;
			Play(false, disappearCoroutneFunc != null ? disappearCoroutneFunc : FadeOut, 1 - mShownRatio);
		}

		private void Play(bool pAppear, TransitionCoroutineFunc pFunc, float pNormalizedTime)
		{
			int lPlayId = ++mPlayId;
			StartCoroutine(pFunc(pNormalizedTime, () =>
			{
				if (lPlayId != mPlayId)
				{
					return;
				}
				mShownRatio = pAppear ? 1 : 0;
				mStatus = pAppear ? TransitionStatus.Showed : TransitionStatus.Hided;
				Action<TallenorUITransitionPlayer> lEvent = pAppear ? onUIAppeared : onUIDisappeared;
				if (lEvent != null)
				{
					lEvent(this);
				}
			}));
		}

		private IEnumerator FadeIn(float pNormalizedTime, Action pEndAction)
		{
			return Fade(true, pNormalizedTime, pEndAction);
		}

		private IEnumerator FadeOut(float pNormalizedTime, Action pEndAction)
		{
			return Fade(false, pNormalizedTime, pEndAction);
		}

		private IEnumerator Fade(bool pAppear, float pNormalizedTime, Action pEndAction)
		{
			UIRect lRect = GetComponent<UIRect>();
			int lPlayId = mPlayId;
			float lTime = pNormalizedTime * duration;
			while (lPlayId == mPlayId)
			{
				float lRatio = duration > 0 ? Mathf.Clamp01(lTime / duration) : 1;
				mShownRatio = pAppear ? lRatio : 1 - lRatio;
				if (lRect != null)
				{
					lRect.alpha = mShownRatio;
				}
				if (lRatio >= 1)
				{
					pEndAction();
					yield break;
				}
				yield return null;
				lTime += Time.deltaTime;
			}
		}
	}
}
