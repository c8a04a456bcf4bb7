using UnityEngine;

/// <summary>
/// An arrow button of a paged drag view: Move (or a tap on it) springs the view to this arrow's
/// page, the view's local position given by targetPosition.
/// </summary>
public class GameDragViewArrowButton : MonoBehaviour
{
	public UIScrollView dragView;
	public Vector3 targetPosition = Vector3.zero;
	public float springStrength = 13.0f;

	public void Move()
	{
		if (dragView == null)
		{
			dragView = transform.parent.GetComponentInChildren<UIScrollView>();
		}
		if (dragView == null)
		{
			return;
		}
		SpringPanel.Begin(dragView.gameObject, targetPosition, springStrength);
	}

	void OnClick()
	{
		Move();
	}
}
