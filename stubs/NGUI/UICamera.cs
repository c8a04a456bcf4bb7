// Stand-in for NGUI's UICamera: the touch state scripts read, Notify, and host helpers (Press, Click, Drag) that deliver NGUI's input messages to a UI object.
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	public class MouseOrTouch
	{
		public Vector2 pos, lastPos, delta, totalDelta;
		public Camera pressedCam;
		public GameObject last, current, pressed, dragged;
		public float clickTime;
		public bool dragStarted;
	}

	public bool useMouse = true;
	public bool useTouch = true;
	public bool allowMultiTouch = true;
	public bool useKeyboard = true;
	public bool useController = true;
	public LayerMask eventReceiverMask = -1;
	public float mouseDragThreshold = 4f;
	public float touchDragThreshold = 40f;

	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static int currentTouchID = -100;
	public static Camera currentCamera;
	public static UICamera current;
	public static ControlScheme currentScheme = ControlScheme.Touch;
	public static GameObject hoveredObject;
	public static GameObject genericEventHandler;
	public static Vector2 lastTouchPosition;
	public static bool isDragging;
	public static int touchCount { get; private set; }
	static GameObject sSelected;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	public static GameObject selectedObject
	{
		get { return sSelected; }
		set
		{
			if (sSelected == value) return;
			var old = sSelected;
			sSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	// Sends an NGUI event to every script on the object (and to the generic handler), as SendMessage does.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		if (genericEventHandler != null && genericEventHandler != go && genericEventHandler.activeInHierarchy)
			genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// The UICamera whose camera draws the object: the one above it in the hierarchy, else one whose camera sees its layer.
	public static UICamera FindFor(GameObject go)
	{
		if (go == null) return null;
		var ui = go.GetComponentInParent<UICamera>();
		return ui != null ? ui : FindCameraForLayer(go.layer);
	}
	public static UICamera FindCameraForLayer(int layer)
	{
		foreach (var cam in Camera.allCameras)
		{
			var ui = cam.GetComponent<UICamera>();
			if (ui != null && (cam.cullingMask & (1 << layer)) != 0) return ui;
		}
		return null;
	}

	// An object takes input while it is active, its colliders (if it has any) are not all off, and its UICamera is enabled
	// with touch or mouse on (the game switches UICameras off to block input).
	public static bool CanReceive(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		var cols = go.GetComponents<Collider>();
		if (cols.Length > 0 && !cols.Any(c => c.enabled)) return false;
		var ui = FindFor(go);
		return ui == null || (ui.enabled && (ui.useTouch || ui.useMouse));
	}

	public static Vector2 ScreenPositionOf(GameObject go)
	{
		var ui = FindFor(go);
		var cam = ui != null ? ui.cachedCamera : NGUITools.FindCameraForLayer(go.layer);
		var p = cam != null ? cam.WorldToScreenPoint(go.transform.position) : go.transform.position;
		return new Vector2(p.x, p.y);
	}

	// ---- input from the host ----
	public static bool Press(GameObject go, bool pressed)
	{
		if (pressed)
		{
			if (!CanReceive(go)) return false;
			BeginTouch(go);
			Notify(go, "OnPress", true);
			selectedObject = go;
			return true;
		}
		if (go == null) return false;
		bool delivered = go.activeInHierarchy;
		Notify(go, "OnPress", false);
		EndTouch();
		return delivered;
	}

	// A tap: press, release, then OnClick if the object still takes input.
	public static bool Click(GameObject go)
	{
		if (!Press(go, true)) return false;
		Press(go, false);
		if (!CanReceive(go)) return false;
		currentTouch.current = go;
		Notify(go, "OnClick", null);
		return true;
	}

	// A whole drag in one call: press, OnDragStart, a few OnDrag moves adding up to delta, then the release
	// (OnDragEnd, OnPress false, and OnDrop on dropTarget, else on the object under the end point).
	public static bool Drag(GameObject go, Vector2 delta) { return Drag(go, delta, null); }
	public static bool Drag(GameObject go, Vector2 delta, GameObject dropTarget)
	{
		if (!BeginDrag(go)) return false;
		const int steps = 4;
		for (int i = 0; i < steps; i++) MoveDrag(delta / steps);
		EndDrag(dropTarget);
		return true;
	}

	// The same drag in steps, for a host that runs frames between them.
	public static bool BeginDrag(GameObject go) { return Press(go, true); }
	public static void MoveDrag(Vector2 delta)
	{
		var t = currentTouch;
		var go = t.pressed;
		if (go == null) return;
		if (!t.dragStarted)
		{
			t.dragStarted = true;
			t.dragged = go;
			isDragging = true;
			Notify(go, "OnDragStart", null);
		}
		t.lastPos = t.pos;
		t.pos += delta;
		t.delta = delta;
		t.totalDelta += delta;
		lastTouchPosition = t.pos;
		Input.mousePosition = t.pos;
		t.current = t.last = hoveredObject = ObjectAt(t.pos, go);
		Notify(t.dragged, "OnDrag", delta);
	}
	public static void EndDrag(GameObject dropTarget = null)
	{
		var t = currentTouch;
		var go = t.pressed;
		if (go == null) return;
		var target = dropTarget != null ? dropTarget : ObjectAt(t.pos, go);
		t.current = hoveredObject = target;
		if (t.dragStarted) Notify(t.dragged, "OnDragEnd", null);
		Notify(go, "OnPress", false);
		if (t.dragStarted && target != null) Notify(target, "OnDrop", t.dragged);
		EndTouch();
	}

	static void BeginTouch(GameObject go)
	{
		current = FindFor(go);
		currentCamera = current != null ? current.cachedCamera : NGUITools.FindCameraForLayer(go.layer);
		var pos = ScreenPositionOf(go);
		currentTouch = new MouseOrTouch { pos = pos, lastPos = pos, pressed = go, current = go, last = go, pressedCam = currentCamera, clickTime = RealTime.time };
		currentTouchID = 0;
		currentScheme = ControlScheme.Touch;
		lastTouchPosition = pos;
		Input.mousePosition = pos;   // Unity moves the mouse position with the first touch
		hoveredObject = go;
		touchCount = 1;
	}
	static void EndTouch()
	{
		currentTouch.pressed = null;
		currentTouch.dragStarted = false;
		isDragging = false;
		touchCount = 0;
	}

	// The nearest enabled collider under a screen point seen by the touch's camera, other than the dragged object.
	static GameObject ObjectAt(Vector2 screenPos, GameObject ignore)
	{
		var cam = currentCamera;
		if (cam == null) return null;
		int mask = cam.cullingMask & (current != null ? (int)current.eventReceiverMask : -1);
		var ray = cam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
		foreach (var hit in Physics.RaycastAll(ray, Mathf.Infinity, mask).OrderBy(h => h.distance))
		{
			var g = hit.collider != null ? hit.collider.gameObject : null;
			if (g == null || (ignore != null && g.transform.IsChildOf(ignore.transform))) continue;
			return g;
		}
		return null;
	}
}
