// Stand-in for NGUI's UIScrollView: while enabled, drags passed to it move its panel along its axes (clip offset the other way); no momentum or bounds.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits = false;
	public float momentumAmount = 35f;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	public bool isDragging { get; private set; }

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); } }

	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		isDragging = pressed;
		if (pressed)
		{
			var sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
		}
	}

	public void Drag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		var move = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
		if (movement == Movement.Custom) move = new Vector3(delta.x * customMovement.x, delta.y * customMovement.y, 0f);
		MoveRelative(move);
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		var p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}

	/// <summary>
	/// These do nothing in this stub, unlike NGUI, where ResetPosition moves the content back to
	/// its start and UpdateScrollbars sets the scroll bars from the content's place.
	/// </summary>
	public void ResetPosition() { }
	public void UpdatePosition() { }
	public void UpdateScrollbars() { }
}
