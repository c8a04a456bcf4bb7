/*
 * Scales a map label up from a tiny size and tints it with the locked or unlocked colour, chosen
 * from GameData. Start records the inspector scale and shrinks the label to 1%. StartChangeColor
 * picks the colour and tweens the scale back. For FeedOutdoor, that call also arms a per-frame
 * check in Update, which switches to the unlocked colour once invitations remain or the scene
 * becomes enterable.
 */
using UnityEngine;

public class GameMapBuildingNameController : MonoBehaviour {

	private Camera mUICamera;
	public GameSceneId targetSceneId;
	public Color targetUnLockedColor;
	public Color targetLockedColor;
	
	
	private UITexture selfUITexture;
	
	private Color mSelfToColor;
	
	private Vector3 mSelfScaleRecord;
	
	private bool mIsNeedChange = false;
	
	// Use this for initialization
	void Start () {
		
		// This must be recorded before the shrink below, because StartChangeColor tweens back to
		// this value.
		mSelfScaleRecord = transform.localScale;
		
		selfUITexture = gameObject.GetComponent<UITexture>();
		
		transform.localScale = Vector3.one * 0.01f;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Only FeedOutdoor is polled, and the unlock check for it also counts remaining
		// invitations.
		if(targetSceneId != GameSceneId.FeedOutdoor)
			return;
		
		if(!mIsNeedChange)
			return;
		
		if(GameData.SharedData.InvitationRemainingTimes > 0 || GameData.SharedData.IsSceneAllowEnter(targetSceneId))
		{
			selfUITexture.color = targetUnLockedColor;
			mSelfToColor = targetUnLockedColor;	
			// Clearing the flag stops polling once unlocked, so a later relock is not picked up
			// here.
			mIsNeedChange = false;
		}
		
	}
	
	private void CheckLockColor()
	{
		if(targetSceneId == GameSceneId.FeedOutdoor)
		{
			if(GameData.SharedData.InvitationRemainingTimes > 0 || GameData.SharedData.IsSceneAllowEnter(targetSceneId))
			{
				selfUITexture.color = targetUnLockedColor;
				mSelfToColor = targetUnLockedColor;	
			}
			else
			{
				selfUITexture.color = targetLockedColor;
				mSelfToColor = targetLockedColor;		
			}
		}
		else
		{
			if(GameData.SharedData.IsSceneAllowEnter(targetSceneId))
			{
				selfUITexture.color = targetUnLockedColor;
				mSelfToColor = targetUnLockedColor;	
			}
			else
			{
				selfUITexture.color = targetLockedColor;
				mSelfToColor = targetLockedColor;		
			}	
		}
	}
	
	private void OnItemPress(GameObject pObj, bool pIsDown)
	{
		if(pIsDown)
		{
			// Press and release use fixed sizes of 1.3 and one, not the recorded scale.
			transform.localScale = Vector3.one * 1.3f;		
		}
		else	
		{
			transform.localScale = Vector3.one;	
		}
	}
	
	
	public void StartChangeColor( )
	{
		mIsNeedChange = true;
		
		
		CheckLockColor();
		
		iTween.ScaleTo(gameObject, iTween.Hash("scale", mSelfScaleRecord, "time", 1f, "easetype", iTween.EaseType.easeOutElastic));	
	}
	
	
	/// <summary>
	/// Copies the current colour and replaces only its alpha, so RGB from CheckLockColor is kept.
	/// </summary>
	private void ChangeColorAlpha(float pValue)
	{
		Color pSelfToColor = selfUITexture.color;
		
		pSelfToColor.a = pValue;
		
		selfUITexture.color = pSelfToColor;
	}
	
}
