/*
 * A dress-icon button that layers select, lock, free-unlock and new-badge sprites around its main
 * sprite and binds the main sprite to an item's icon. Init fills any unassigned overlay from child
 * sprites by name. It then reapplies the stored flags through the property setters, so each found
 * overlay matches its flag. Setting Locked recomputes whether the free-unlock badge shows instead
 * of the lock. Setting ItemData releases the old item's atlas and link before taking the new
 * item's.
 */
using System.Collections.Generic;
using UnityEngine;
using RenreRia.DressOrganization;

using TallenorPlay;

public class GameUIDressIconSpriteButton : RenreRia.GlobalCommon.TallenorUISpriteButton, ITallenorUIDressIconWidget
{
	/// <summary>
	/// 選中時顯示的圖塊
	/// </summary>
	public UISprite selectTarget;
	bool mIsSelected;
	/// <summary>
	/// 鎖住時顯示的圖塊
	/// </summary>
	public UISprite lockTarget;
	/// <summary>
	/// 免費解鎖時顯示的圖塊
	/// </summary>
	public UISprite getFreeTarget;
	bool mIsLocked;
	/// <summary>
	/// 新資訊時顯示的圖塊
	/// </summary>
	public UISprite newTarget;
	bool mIsNew;
	public int index;

	/// <summary>
	/// item對應的data
	/// </summary>
	RenreRia.DressOrganization.TallenorDressIconCategoryItemData mItemData;

    /// <summary>
    /// True only while the icon is locked and the free-unlock badge is shown instead of the lock;
    /// UpdateLockFlag sets it.
    /// </summary>
    private bool mShowGetFree = false;

	/// <summary>
	/// 鎖住
	/// </summary>
	public bool Locked
	{
		get { return mIsLocked; }
		set
		{
			mIsLocked = value;
			UpdateLockFlag();
		}
	}
	
	/// <summary>
	/// 新資訊
	/// </summary>
	public bool IsNew
	{
		get { return mIsNew; }
		set
		{
			mIsNew = value;
			if(null != newTarget)
			{
				newTarget.gameObject.SetActive(value);
			}
		}
	}

    public bool IsGetFreeShowed
    {
        get { return mShowGetFree; }
    }
	
	/// <summary>
	/// 顯示深度
	/// </summary>
	public override int Depth
	{
		get { return base.Depth; }
		// Keeps the overlays ordered around the main sprite: for Depth 10, select is 9, lock and
		// getfree are 12 and new is 13, so the select highlight sits behind the icon.
		set
		{
			base.Depth = value;
			if(null != selectTarget)
			{
				selectTarget.depth = value - 1;
			}
			
			if(null != lockTarget)
			{
				lockTarget.depth = value + 2;
			}

            if (null != getFreeTarget)
            {
                getFreeTarget.depth = value + 2;
            }
			
			if(null != newTarget)
			{
				newTarget.depth = value + 3;
			}
		}
	}
 
	/// <summary>
	/// 更新鎖和是否有獲取模式的圖塊
	/// </summary>
	public void UpdateLockFlag()
	{
		if(mIsLocked)
		{
            // Free unlock is offered only for indexes whose remainder by 3 is not 2, and only when
            // a rewarded ad is ready: index 4 (remainder 1) qualifies, while index 5 (remainder 2)
            // never does.
            mShowGetFree = ((2 != (index % 3)) && TallenorAdRewardController.SharedController.IsRvAdsReady());
            if (mShowGetFree)
            {
                if (null != lockTarget) lockTarget.gameObject.SetActive(false);
                if (null != getFreeTarget) getFreeTarget.gameObject.SetActive(true);

				// Each time the badge is shown here, one impression event is counted, tagged with
				// the current scene's name and this object's name.
				Dictionary<string, object> dictionaryLog = new Dictionary<string, object>();
				dictionaryLog.Add("Video_Available_Impression", GameData.SharedData.getFlurrySceneName(GameMainController.SharedController.CurrentSceneId) + "_" + gameObject.name);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount("Rewarded_Videos", dictionaryLog);
            }
            else
            {
                if (null != lockTarget) lockTarget.gameObject.SetActive(true);
                if (null != getFreeTarget) getFreeTarget.gameObject.SetActive(false);
            }
		}
		else
		{
            mShowGetFree = false;

			if(null != lockTarget) lockTarget.gameObject.SetActive(false);
            if (null != getFreeTarget) getFreeTarget.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 初始化
	/// </summary>
	protected override void Init()
	{
		base.Init();
		// Child sprites are matched by their lowercase name. The if/else chain puts each sprite
		// into at most one slot, trying select, then lock, then new, then getfree.
		if((null == selectTarget) || (null == lockTarget) || (null == newTarget) || (null == getFreeTarget))
		{
			UISprite[] tSprites = GetComponentsInChildren<UISprite>(true);
			for(int i = 0; i < tSprites.Length; ++i)
			{
				UISprite tSprite = tSprites[i];
				// Skips the button's own main sprite so it cannot become an overlay.
				if(tSprite == target) continue;

				string tSpriteName = tSprite.name;
				tSpriteName = tSpriteName.ToLower();

				if((null == selectTarget) && tSpriteName.Contains("select"))
				{
					selectTarget = tSprite;
				}
				else if((null == lockTarget) && tSpriteName.Contains("lock"))
				{
					lockTarget = tSprite;
				}
				else if((null == newTarget) && tSpriteName.Contains("new"))
				{
					newTarget = tSprite;
				}
                else if ((null == getFreeTarget) && tSpriteName.Contains("getfree"))
                {
                    getFreeTarget = tSprite;
                }
			}
		}
		
		// Running the setters again pushes the current flags onto any overlays found just now.
		Selected = mIsSelected;
		Locked = mIsLocked;
		IsNew = mIsNew;
	}
	
	/// <summary>
	/// 關聯的item定義
	/// </summary>
	public RenreRia.DressOrganization.TallenorDressIconCategoryItemData ItemData
	{
		get { return mItemData; }
		set
		{
			// The atlas taken for the old item is released, and its back-link is cleared before
			// the new item is linked.
			if(null != mItemData)
			{
				if(null != mItemData.linkedIconPackBundleData)
				{
					mItemData.linkedIconPackBundleData.UnuseUiAtlas(mItemData.itemInfo.iconInUiAtlas);
				}
				target.atlas = null;
				target.spriteName = null;
				mItemData.linkedUiIconItem = null;
			}
			
			mItemData = value;
			
			if(null != mItemData)
			{
				if(null != mItemData.linkedIconPackBundleData)
				{
					target.atlas = mItemData.linkedIconPackBundleData.UseUiAtlas(mItemData.itemInfo.iconInUiAtlas);
				}
				target.spriteName = mItemData.itemInfo.icon;
				mItemData.linkedUiIconItem = this;
			}
		}
	}
	
	/// <summary>
	/// 設定圖塊大小
	/// </summary>
	/// <param name="size"></param>
	public void setSpriteSize(Vector2 size)
	{
		target.width = (int)size.x;
		target.height = (int)size.y;
	}

	/// <summary>
	/// 選中
	/// </summary>
	public bool Selected
	{
		get { return mIsSelected; }
		set
		{
			mIsSelected = value;
			if(null != selectTarget)
			{
				selectTarget.gameObject.SetActive(value);
			}
		}
	}

	/// <summary>
	/// 序號
	/// </summary>
	public int Index
	{
		set { index = value; }
	}
}
