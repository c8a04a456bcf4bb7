using UnityEngine;

/// <summary>
/// Scrolls a tool menu (a clipped NGUI scroll view) to a page: its panel springs to the given local position.
/// </summary>
public class GameScrollViewArrawController : MonoBehaviour
{
	public UIScrollView targetScrollView;
	public float springStrength = 13f;

	public void MoveToolMenu(Vector3 pPosition)
	{
		SpringPanel.Begin(targetScrollView.gameObject, pPosition, springStrength);
	}
}
