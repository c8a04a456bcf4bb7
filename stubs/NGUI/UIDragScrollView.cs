// Stand-in for NGUI's UIDragScrollView: passes presses and drags on its object to the scroll view above it, while enabled.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView Target
	{
		get
		{
			if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			return scrollView;
		}
	}

	void OnPress(bool pressed)
	{
		var sv = Target;
		if (enabled && sv != null) sv.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		var sv = Target;
		if (enabled && sv != null) sv.Drag(delta);
	}
}
