// Stand-in for NGUI's WindowAutoYaw example script: turns its object about y by up to yawAmount degrees as it sits left or right on the UI camera's view.
using UnityEngine;

public class WindowAutoYaw : MonoBehaviour
{
	public int updateOrder = 0;
	public Camera uiCamera;
	public float yawAmount = 20f;

	void OnEnable()
	{
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	void OnDisable() { transform.localRotation = Quaternion.identity; }

	void Update()
	{
		if (uiCamera == null) return;
		var view = uiCamera.WorldToViewportPoint(transform.position);
		transform.localRotation = Quaternion.Euler(0f, (view.x * 2f - 1f) * yawAmount, 0f);
	}
}
