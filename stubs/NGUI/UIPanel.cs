// Stand-in for NGUI's UIPanel: keeps its alpha, depth, clip region and clip offset; draws and clips nothing.
using UnityEngine;

public class UIPanel : UIRect
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] int mSortingOrder = 0;
	[SerializeField] Clipping mClipping = Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public int refreshCount { get; private set; }

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public override float finalAlpha
	{
		get
		{
			var t = transform.parent;
			var parent = t != null ? t.GetComponentInParent<UIPanel>() : null;
			return mAlpha * (parent != null ? parent.finalAlpha : 1f);
		}
	}
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
	public Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public bool hasClipping { get { return mClipping == Clipping.SoftClip || mClipping == Clipping.TextureMask; } }
	// (x, y) the centre and (z, w) the size of the clipped area, before the clip offset.
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
	public Vector4 finalClipRegion { get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); } }

	public Vector2 GetViewSize()
	{
		return hasClipping ? new Vector2(mClipRange.z, mClipRange.w) : new Vector2(Screen.width, Screen.height);
	}

	/// <summary>
	/// In this stub, Refresh and RebuildAllDrawCalls only add to refreshCount and SetDirty does
	/// nothing, unlike NGUI, where they rebuild or mark the panel's draw calls.
	/// </summary>
	public void Refresh() { refreshCount++; }
	public void RebuildAllDrawCalls() { refreshCount++; }
	public void SetDirty() { }
}
