using UnityEngine;

/// <summary>
/// The bubble over the pony that asks for a feed category: shows the category's icon, follows the
/// pony on screen, and reports a tap with its category.
/// </summary>
public class GameFeedPrompt : MonoBehaviour
{
	public delegate void OnFeedPromptClicked(GameFeedCategory pCategory);

	public OnFeedPromptClicked onFeedPromptClicked;

	public UISprite iconSprite;
	// World offset from the followed object, so the bubble sits above the pony's head.
	public Vector3 followOffset = Vector3.zero;

	GameFeedCategory mCategory;

	public GameFeedCategory FeedPromptCategory
	{
		get { return mCategory; }
		set
		{
			mCategory = value;
			if (iconSprite == null)
			{
				iconSprite = GetComponentInChildren<UISprite>();
			}
			GameFeedDragFrameButtonData vData = GameData.SharedData.FeedUICategoryData(mCategory);
			if (iconSprite != null && vData != null)
			{
				iconSprite.spriteName = vData.UIStyleData.itemSpriteName;
			}
		}
	}

	public Transform FollowObjectTrans { get; set; }

	void LateUpdate()
	{
		if (FollowObjectTrans == null)
		{
			return;
		}
		Camera vSceneCamera = GameMainController.SharedController.SceneMainCamera;
		Camera vUICamera = NGUITools.FindCameraForLayer(gameObject.layer);
		if (vSceneCamera == null || vUICamera == null)
		{
			return;
		}
		Vector3 vScreenPos = vSceneCamera.WorldToScreenPoint(FollowObjectTrans.position + followOffset);
		vScreenPos.z = 0;
		transform.position = vUICamera.ScreenToWorldPoint(vScreenPos);
		Vector3 vLocalPos = transform.localPosition;
		vLocalPos.z = 0;
		transform.localPosition = vLocalPos;
	}

	void OnClick()
	{
		if (onFeedPromptClicked != null)
		{
			onFeedPromptClicked(mCategory);
		}
	}
}
