// Stand-in for NGUI's ExampleDragDropItem example script: while enabled, a drag moves its object with the touch; the release or StopDragging ends it.
using UnityEngine;

public class ExampleDragDropItem : MonoBehaviour
{
	bool mDragging;
	Transform mStartParent;
	Vector3 mStartPosition;

	public bool isDragging { get { return mDragging; } }

	void OnDragStart()
	{
		if (!enabled || mDragging) return;
		mDragging = true;
		mStartParent = transform.parent;
		mStartPosition = transform.localPosition;
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled || !mDragging) return;
		transform.localPosition += new Vector3(delta.x, delta.y, 0f);
	}

	void OnDragEnd()
	{
		if (mDragging) StopDragging(UICamera.hoveredObject, false);
	}

	// Ends the drag on the given surface. The item stays where it is when keepPlace is true; otherwise it goes back to the parent
	// and place it was dragged from, as an NGUI drag-drop item does when not dropped into a container.
	public void StopDragging(GameObject surface, bool keepPlace)
	{
		if (!mDragging) return;
		mDragging = false;
		if (keepPlace) return;
		if (mStartParent != null && transform.parent != mStartParent) transform.SetParent(mStartParent, false);
		transform.localPosition = mStartPosition;
	}
}
