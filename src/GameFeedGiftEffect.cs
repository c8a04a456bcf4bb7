/*
 * Start runs the whole popup as one coroutine (appear, stay, then, with autoDisappear, fly and
 * hide), so GiftCategory and UiCategoryButtonTrans must be set before its first frame. Without
 * autoDisappear the popup stays shown and IsGiftEffectHide stays false.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The popup of a gift won: the gift's picture pops up (over a gray background if asked), stays a moment, then, if
/// autoDisappear, flies into its button (the category's or the map/home button) and hides itself (IsGiftEffectHide).
/// </summary>
public class GameFeedGiftEffect : MonoBehaviour
{
	public bool autoDisappear;
	public bool showGrayBackground;
	public bool playAudioEffect = true;

	public UISprite giftSprite;
	public GameObject grayBackgroundObj;
	public float appearTime = 0.4f;
	public float stayTime = 1.5f;
	public float flyTime = 0.6f;

	public GameFeedCategory GiftCategory { get; set; }
	public Transform UiCategoryButtonTrans { get; set; }
	public int WillAddFoodCount { get; set; }
	public bool IsGiftEffectHide { get; private set; }

	IEnumerator Start()
	{
		if (grayBackgroundObj != null) grayBackgroundObj.SetActive(showGrayBackground);
		if (giftSprite != null)
		{
			string spriteName = GameData.SharedData.GetCategoryGiftSpriteName(GiftCategory);
			if (!string.IsNullOrEmpty(spriteName)) giftSprite.spriteName = spriteName;
		}
		AudioSource audioSource = GetComponent<AudioSource>();
		if (audioSource != null)
		{
			audioSource.enabled = playAudioEffect && RenreRia.GlobalCommon.TallenorGlobalDefs.Settings_MusicIsOn;
			if (audioSource.enabled) audioSource.Play();
		}

		// The scale the object starts with is the target, and it grows from 1% of it. With
		// appearTime 0.4 at 60 fps this takes about 24 frames, and the assignment after the loop
		// snaps to full size because t stops short of 1.
		Vector3 fullScale = transform.localScale;
		for (float t = 0f; t < 1f; t += Time.deltaTime / appearTime)
		{
			transform.localScale = Vector3.Lerp(fullScale * 0.01f, fullScale, t);
			yield return null;
		}
		transform.localScale = fullScale;

		yield return new WaitForSeconds(stayTime);
		if (!autoDisappear) yield break;

		if (grayBackgroundObj != null) grayBackgroundObj.SetActive(false);
		// Without a button to fly to, the popup hides where it stands.
		if (UiCategoryButtonTrans != null)
		{
			Vector3 fromPos = transform.position;
			for (float t = 0f; t < 1f; t += Time.deltaTime / flyTime)
			{
				transform.position = Vector3.Lerp(fromPos, UiCategoryButtonTrans.position, t);
				transform.localScale = Vector3.Lerp(fullScale, fullScale * 0.2f, t);
				yield return null;
			}
		}

		IsGiftEffectHide = true;
		gameObject.SetActive(false);
	}
}
