// Stand-in for NGUI's UIWidget: keeps colour, alpha, depth, size and pivot, and sizes its BoxCollider when asked; draws nothing.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	public bool autoResizeBoxCollider = false;
	public bool hideIfOffScreen = false;

	protected bool mChanged = true;

	public Color color { get { return mColor; } set { if (mColor != value) { mColor = value; MarkAsChanged(); } } }
	public override float alpha { get { return mColor.a; } set { var c = mColor; c.a = value; color = c; } }
	/// <summary>
	/// Only the nearest panel's own alpha counts in this stub, unlike NGUI, which multiplies by the
	/// parent rect's final alpha up the whole chain.
	/// </summary>
	public override float finalAlpha { get { var p = panel; return alpha * (p != null ? p.alpha : 1f); } }
	public int depth { get { return mDepth; } set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } } }
	public Pivot pivot { get { return mPivot; } set { if (mPivot != value) { mPivot = value; MarkAsChanged(); ResizeCollider(); } } }
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }
	public int width { get { return mWidth; } set { SetDimensions(value, mHeight); } }
	public int height { get { return mHeight; } set { SetDimensions(mWidth, value); } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	public UIPanel panel { get { return gameObject.GetComponentInParent<UIPanel>(); } }
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }
	public bool hasChanged { get { return mChanged; } }
	public virtual Texture mainTexture { get { return null; } set { } }

	public void SetDimensions(int w, int h)
	{
		w = Mathf.Max(w, 2);
		h = Mathf.Max(h, 2);
		if (w == mWidth && h == mHeight) return;
		mWidth = w;
		mHeight = h;
		MarkAsChanged();
		if (autoResizeBoxCollider) ResizeCollider();
	}

	// The widget's rectangle in its own space: (x, y) of the bottom-left corner, then width and height.
	public Vector4 drawingDimensions
	{
		get
		{
			var po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	public void ResizeCollider()
	{
		var box = GetComponent<BoxCollider>();
		if (box == null) return;
		var d = drawingDimensions;
		box.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f, box.center.z);
		box.size = new Vector3(d.z - d.x, d.w - d.y, box.size.z);
	}

	public virtual void MarkAsChanged() { mChanged = true; }
	/// <summary>
	/// The base does nothing in this stub, unlike NGUI, which rounds the widget's position and
	/// resets its scale.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}
