/*
 * A feed drag button that shows how many unlocks remain and, at zero, a lock or free-unlock badge.
 * Setting RemainingCount drives every badge. The label shows the count, or "99+" above 99. At zero
 * or below, the free badge appears only when AllowGetFree is set and a rewarded ad is ready, and
 * showing it logs an impression event. Child sprites and the label are found by name in InitTarget
 * when not assigned in the inspector. The protected accessors rerun that search whenever their
 * field is still null. While dragging, the icon's world y is clamped and an offset is added.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameFeedDragFrameButton: GameUIDragButton {

    // icon拖拽时的偏移
    public Vector3 iconDragOffset = Vector3.zero;

    /// <summary>
    /// Decides whether the number sprite and count label are visible. It only takes effect the next
    /// time RemainingCount is assigned.
    /// </summary>
    public bool ShowRemainingCount{
        get;
        set;
    }

    /// <summary>
    /// Only when true can a count of zero or less show the free-unlock badge instead of the lock.
    /// </summary>
    public bool AllowGetFree{
        get;
        set;
    }

    /// <summary>
    /// Set by the RemainingCount setter, and true only while the free-unlock badge is shown.
    /// </summary>
    public bool IsGetFreeShowing{
        get;
        set;
    }

    // 二级精灵，显示剩余的解锁次数
    public UISprite numSprite;

    // 二级文字，显示剩余的解锁次数
    public UILabel countLabel;

    // 二级精灵，解锁
    public UISprite lockSprite;

    // 二级精灵，免费解锁
    public UISprite getfreeSprite;

    private bool mShowingGetFree;

    // 当前解锁剩余的次数
    private int mRemainingCount;
    /// <summary>
    /// Each assignment refreshes every badge, even when the value is unchanged.
    /// </summary>
    public int RemainingCount {
        set {
            mRemainingCount = value;
            if(NumSprite != null) {
                NumSprite.gameObject.SetActive(ShowRemainingCount);
            }
            if(CountLabel != null) {
                // For example, 5 shows "5", while 100 and int.MaxValue show "99+". Negative values
                // are printed as they are.
                CountLabel.text = (value == int.MaxValue || value > 99) ? "99+" : value.ToString();
                CountLabel.gameObject.SetActive(ShowRemainingCount);
            }

                // Cleared first so that every path except the ad-ready one leaves it false.
                IsGetFreeShowing = false;
                // Any positive count hides both the lock and free badges.
                if(value > 0) {
                    if(GetfreeSprite != null) {
                        GetfreeSprite.gameObject.SetActive(false);
                    }
                    if(LockSprite != null) {
                        LockSprite.gameObject.SetActive(false);
                    }
                } else {
                    if(AllowGetFree) {
                        // Ad readiness is checked only at the moment of assignment, so the badge
                        // reflects that moment until the next set.
                        if(TallenorAdRewardController.SharedController.IsRvAdsReady()) {
                            IsGetFreeShowing = true;

							// Flurry埋点：Rewarded Videos Available Impression
							var parameters =  new Dictionary<string, object>();
							// The impression key is the scene's name, an underscore and this
							// object's name. It is logged every time an assignment shows the
							// badge.
							parameters.Add("Video_Available_Impression", GameData.SharedData.getFlurrySceneName(GameMainController.SharedController.CurrentSceneId) + "_" + gameObject.name);
							TallenorAdRewardController.SharedController.ActivitiesNumberCount("Rewarded_Videos", parameters);

                            if(GetfreeSprite != null) {
                                GetfreeSprite.gameObject.SetActive(true);
                            }
                            if(LockSprite != null) {
                                LockSprite.gameObject.SetActive(false);
                            }
                        } else {
                            if(GetfreeSprite != null) {
                                GetfreeSprite.gameObject.SetActive(false);
                            }
                            if(LockSprite != null) {
                                LockSprite.gameObject.SetActive(true);
                            }
                        }
                    } else {
                        // When free unlock is not allowed, a count of zero or less always shows
                        // the lock.
                        if(GetfreeSprite != null) {
                            GetfreeSprite.gameObject.SetActive(false);
                        }
                        if(LockSprite != null) {
                            LockSprite.gameObject.SetActive(true);
                        }
                    }
                }
        }
        get {
            return mRemainingCount;
        }
    }

    // 重载函数，初始化目标
    protected override void InitTarget() {
        // The base target is initialised before the feed-specific children are looked up.
        base.InitTarget();

        // The search covers this object and its children, with names lowercased. The first match
        // fills each empty field, and already-assigned fields are kept. For example, "Lock_Icon"
        // matches "lock".
        UISprite[] sprites = this.gameObject.GetComponentsInChildren<UISprite>();
        foreach(UISprite sprite in sprites) {
            string name = sprite.name.ToLower();
            if(lockSprite == null && name.Contains("lock")) {
                lockSprite = sprite;
            }
            if(getfreeSprite == null && name.Contains("getfree")) {
                getfreeSprite = sprite;
            }
            if(numSprite == null && name.Contains("num")) {
                numSprite = sprite;
            }
        }

        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach(UILabel label in labels) {
            string name = label.name.ToLower();
            // The count label is the first label whose lowercased name contains "count".
            if(countLabel == null && name.Contains("count")) {
                countLabel = label;
            }
        }
    }
    // 当前解锁精灵
    protected UISprite LockSprite {
        get {
            // If no matching child exists, InitTarget reruns on every access and null is returned,
            // which is why RemainingCount null-checks each accessor.
            if(lockSprite == null) {
                InitTarget();
            }
            return lockSprite;
        }
    }
    // 当前免费解锁精灵
    protected UISprite GetfreeSprite {
        get {
            if(getfreeSprite == null) {
                InitTarget();
            }
            return getfreeSprite;
        }
    }
    // 当前剩余解锁次数精灵
    protected UISprite NumSprite {
        get {
            if(numSprite == null) {
                InitTarget();
            }
            return numSprite;
        }
    }
    // 当前剩余解锁次数文本
    protected UILabel CountLabel {
        get {
            if(countLabel == null) {
                InitTarget();
            }
            return countLabel;
        }
    }
    public override void OnDragItemUpdate (GameObject go, Vector2 delta)
    {
        base.OnDragItemUpdate (go, delta);
        // The icon's world y is kept at -0.6 or higher. When the drag is not broken,
        // iconDragOffset is then applied in the icon's local space. A zero offset leaves the
        // position unchanged.
        Vector3 iconPos = IconSprite.transform.position;
        iconPos.y = Mathf.Max(-0.6f, iconPos.y);
        IconSprite.transform.position = iconPos;
        if(!DragIsBreaked) {
            IconSprite.transform.position = IconSprite.transform.TransformPoint(iconDragOffset);
        }

    }
}
