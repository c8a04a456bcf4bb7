// Stand-in for NGUI's UIPlayTween: plays a target's tweeners forward or back on its trigger or Play, then calls its onFinished.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public static UIPlayTween current;

	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public bool resetIfDisabled = false;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UITweener[] mTweens;
	int mActive;
	bool mForward;

	/// <summary>
	/// Hover triggers do nothing in this stub, unlike NGUI, whose UIPlayTween also plays on
	/// OnHover.
	/// </summary>
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true); }
	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Play(true); }
	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (trigger == Trigger.OnPress || (trigger == Trigger.OnPressTrue && isPressed) || (trigger == Trigger.OnPressFalse && !isPressed))
			Play(trigger != Trigger.OnPress || isPressed);
	}
	void OnSelect(bool isSelected)
	{
		if (!enabled) return;
		if (trigger == Trigger.OnSelect || (trigger == Trigger.OnSelectTrue && isSelected) || (trigger == Trigger.OnSelectFalse && !isSelected))
			Play(trigger != Trigger.OnSelect || isSelected);
	}

	public void Play(bool forward)
	{
		var go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(go, true);
		}
		mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		mActive = 0;
		if (playDirection == Direction.Reverse) forward = !forward;
		mForward = forward;

		foreach (var tw in mTweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (ifDisabledOnPlay == EnableCondition.IgnoreDisabledState && !tw.enabled) continue;
			if (!tw.enabled && resetIfDisabled) tw.ResetToBeginning();
			mActive++;
			if (playDirection == Direction.Toggle) tw.Toggle();
			else
			{
				if (resetOnPlay) { tw.Play(forward); tw.ResetToBeginning(); }
				tw.Play(forward);
			}
			EventDelegate.Add(tw.onFinished, OnTweenFinished, true);
		}
		if (mActive == 0) Finish();
	}

	void OnTweenFinished()
	{
		if (--mActive <= 0) Finish();
	}

	void Finish()
	{
		mActive = 0;
		var go = tweenTarget != null ? tweenTarget : gameObject;
		if ((disableWhenFinished == DisableCondition.DisableAfterForward && mForward) ||
			(disableWhenFinished == DisableCondition.DisableAfterReverse && !mForward))
			NGUITools.SetActive(go, false);
		var prev = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = prev; }
	}
}
