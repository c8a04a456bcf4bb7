// Stand-in for NGUI's TypewriterEffect: types its UILabel's text out at charsPerSecond, then calls onFinished.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
	public static TypewriterEffect current;

	public int charsPerSecond = 20;
	/// <summary>
	/// fadeInTime and keepFullDimensions are never read in this stub, while NGUI fades characters
	/// in and keeps the label sized to its full text.
	/// </summary>
	public float fadeInTime = 0f;
	public float delayOnPeriod = 0f;
	public float delayOnNewLine = 0f;
	public bool keepFullDimensions = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	string mShownText;
	int mOffset;
	float mNextChar;
	bool mReset = true;
	bool mActive;

	public bool isActive { get { return mActive; } }

	void OnEnable()
	{
		mReset = true;
		mActive = true;
	}

	public void ResetToBeginning()
	{
		Finish(false);
		mReset = true;
		mActive = true;
		mNextChar = 0f;
		mOffset = 0;
	}

	// Shows the whole text at once and calls onFinished.
	public void Finish() { Finish(true); }

	void Finish(bool notify)
	{
		if (!mActive) return;
		mActive = false;
		if (!mReset && mLabel != null && mLabel.text == mShownText) mLabel.text = mFullText;
		mShownText = null;
		if (notify) Finished();
	}

	void Finished()
	{
		var prev = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = prev; }
	}

	void Update()
	{
		if (!mActive) return;
		if (mLabel == null) mLabel = GetComponent<UILabel>();
		if (mLabel == null) return;

		// New text set on the label while typing starts the typing over with it.
		if (!mReset && mLabel.text != mShownText) mReset = true;
		if (mReset)
		{
			mReset = false;
			mFullText = mLabel.text;
			mOffset = 0;
			mNextChar = RealTime.time;
			Show();
		}

		while (mOffset < mFullText.Length && mNextChar <= RealTime.time)
		{
			// Each character is typed one at a time, markup included; NGUI skips encoded symbols
			// in one step.
			char c = mFullText[mOffset++];
			float delay = charsPerSecond > 0 ? 1f / charsPerSecond : 0f;
			if (c == '.' || c == '!' || c == '?') delay = Mathf.Max(delay, delayOnPeriod);
			else if (c == '\n') delay = Mathf.Max(delay, delayOnNewLine);
			mNextChar += delay;
		}
		Show();

		if (mOffset >= mFullText.Length)
		{
			mActive = false;
			mShownText = null;
			Finished();
		}
	}

	void Show()
	{
		mShownText = mFullText.Substring(0, mOffset);
		mLabel.text = mShownText;
	}
}
