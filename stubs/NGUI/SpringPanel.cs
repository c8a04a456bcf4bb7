// Stand-in for NGUI's SpringPanel: springs a panel's local position to a target over the frames (clip offset the other way), then calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	[System.NonSerialized] public OnFinished onFinished;

	void Update()
	{
		var t = transform;
		var before = t.localPosition;
		var after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		t.localPosition = after;

		var offset = after - before;
		var panel = GetComponent<UIPanel>();
		// Unlike NGUI's SpringPanel, this stub updates no scroll view's scroll bars while
		// springing.
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - offset.x, panel.clipOffset.y - offset.y);

		if (!done) return;
		enabled = false;
		if (onFinished != null)
		{
			var prev = current;
			current = this;
			try { onFinished(); }
			finally { current = prev; }
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
