using UnityEngine;

/// <summary>
/// A shower bubble that always faces the main camera; a tap pops it (a foam bubble shrinks away, any other is removed).
/// </summary>
public class GameObjectLookAtMainCamera : MonoBehaviour
{
	void LateUpdate()
	{
		Camera mainCamera = Camera.main;
		if (mainCamera != null) transform.LookAt(mainCamera.transform.position);
	}

	public void GetTapMessage()
	{
		BathroomBubbleAnimationPlay bubbleAnimation = GetComponent<BathroomBubbleAnimationPlay>();
		if (bubbleAnimation != null)
		{
			StartCoroutine(bubbleAnimation.PlayToSmallAnimation(0.2f));
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
