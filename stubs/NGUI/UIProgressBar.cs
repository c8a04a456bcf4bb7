// Stand-in for NGUI's UIProgressBar: a 0..1 value shown by the foreground's fill or width and the thumb's place; a change calls onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

	public static UIProgressBar current;

	public Transform thumb;
	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;
	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	int mFullSize = -1;

	public UIWidget foregroundWidget { get { return mFG; } set { if (mFG != value) { mFG = value; mFullSize = -1; ForceUpdate(); } } }
	public UIWidget backgroundWidget { get { return mBG; } set { if (mBG != value) { mBG = value; mFullSize = -1; ForceUpdate(); } } }
	public FillDirection fillDirection { get { return mFill; } set { if (mFill != value) { mFill = value; ForceUpdate(); } } }
	bool isHorizontal { get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; } }
	bool isInverted { get { return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom; } }

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (Mathf.Abs(before - this.value) < 0.00001f) return;
			ForceUpdate();
			if (current == null && gameObject.activeInHierarchy && EventDelegate.IsValid(onChange))
			{
				current = this;
				try { EventDelegate.Execute(onChange); }
				finally { current = null; }
			}
		}
	}

	void Start() { ForceUpdate(); }

	public virtual void ForceUpdate()
	{
		float v = value;
		if (mFG != null)
		{
			var sprite = mFG as UIBasicSprite;
			if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
			{
				sprite.fillAmount = v;
				sprite.invert = isInverted;
			}
			else
			{
				// A foreground that is not a filled sprite is resized here, its width or height
				// set to its share of the full size, unlike NGUI, which keeps its size and cuts
				// its drawn region.
				if (mFullSize < 0) mFullSize = mBG != null ? (isHorizontal ? mBG.width : mBG.height) : (isHorizontal ? mFG.width : mFG.height);
				int size = Mathf.RoundToInt(mFullSize * v);
				if (isHorizontal) mFG.width = size; else mFG.height = size;
			}
		}
		if (thumb != null)
		{
			var bar = mBG != null ? mBG : mFG;
			if (bar != null)
			{
				// The thumb sits along the bar at the value: at its start for 0, its end for 1.
				var d = bar.drawingDimensions;
				float full = isHorizontal ? (mFullSize > 0 ? mFullSize : bar.width) : (mFullSize > 0 ? mFullSize : bar.height);
				float f = isInverted ? 1f - v : v;
				var local = isHorizontal ? new Vector3(d.x + full * f, (d.y + d.w) * 0.5f, 0f) : new Vector3((d.x + d.z) * 0.5f, d.y + full * f, 0f);
				var world = bar.transform.TransformPoint(local);
				var p = thumb.parent != null ? thumb.parent.InverseTransformPoint(world) : world;
				thumb.localPosition = new Vector3(p.x, p.y, thumb.localPosition.z);
			}
		}
	}
}
