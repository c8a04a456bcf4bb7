/*
 * Makes a UI button's icon sprite follow a finger or mouse drag and then return to its starting
 * place. The press and drag handlers are public and take a GameObject, so outside event wiring
 * calls them. Start must run before any drag ends, because Init records the icon's resting local
 * position. Both the tweened return and a broken drag send the icon back to that recorded
 * position. Assigning ItemData swaps the icon sprite named in the style data. When the icon sprite
 * is not set in the inspector, it is found among the children on first use.
 */
using System;
using UnityEngine;
public class GameUIDragButton : MonoBehaviour
{
    public UISprite iconSprite;

    private GameUIDragButtonData mButtonData;
    private Camera mUICamera;

    private bool mAllowDrag = true;

    private Vector3 mIconOriginPosition;

    private bool mIsDraging;

    private bool mDragIsBreaked;

    public bool pixelSnap = true;

    public Vector3 normalScale = Vector3.one;
    public Vector3 selectedScale = Vector3.one * 1.2f;

#region Public Properties

    /// <summary>
    /// Searches the children on first read, so callers may use this before Start; it still returns
    /// null if no child sprite's name contains the marker.
    /// </summary>
    public UISprite IconSprite
    {
        get
        {
            if (iconSprite == null)
            {
                InitTarget();
            }
    
            return iconSprite;
        }
    }

    public UIAtlas ItemUiAtlas
    {
        get
        {
            return IconSprite.atlas;
        }

        set
        {
            // Only writes the atlas when it differs from the current one.
            if (IconSprite != null && 
                IconSprite.atlas != value)
            {
                IconSprite.atlas = value;
            }
        }
    }

    public GameUIDragButtonData ItemData
    {
        get
        {
            return mButtonData;
        }

        set
        {
            mButtonData = value;
            GameUIDragButtonStyleData styleData = mButtonData.UIStyleData;

            this.IconSprite.spriteName = styleData.itemSpriteName;

            // With pixelSnap on, the sprite is made pixel perfect after the swap; with it off, the
            // current size stays.
            if (this.pixelSnap)
            {
                this.IconSprite.MakePixelPerfect();
            }
        }
    }
    
    public Camera ObjectCamera
    {
        set
        {
            mUICamera = value;
        }
    }

    public bool AllowDragItem
    {
        get
        {
            return mAllowDrag;
        }

        set
        {
            mAllowDrag = value;
        }
    }

    public bool IsDragingItem
    {
        get
        {
            return mIsDraging;
        }
    }

    public bool DragIsBreaked
    {
        get
        {
            return mDragIsBreaked;
        }

        // Setting true ends the drag at once through StopDrag, which snaps the icon home without a
        // tween; setting false only clears the flag.
        set
        {
            mDragIsBreaked = value;

            if (mDragIsBreaked)
            {
                StopDrag();
            }
        }
    }
    
#endregion

#region MonoBehaviour functions

    void Start()
    {
        Init();
    }

	void Update()
    {
        
    }

#endregion

#region Protected VirtualFunctions

    /// <summary>
    /// Uses a Camera on this object or a parent when ObjectCamera was not assigned before Start;
    /// the local position captured here is the home for every reset.
    /// </summary>
    protected virtual void Init()
    {
        if (mUICamera == null)
        {
            mUICamera = gameObject.GetComponentInParent<Camera>();
        }

        mIconOriginPosition = IconSprite.transform.localPosition;
    }

    public virtual void OnPressItem(GameObject go, bool isPressed)
    {
        // Enlarges the icon to selectedScale while it is pressed (1.2 times by default) and
        // restores normalScale on release.
        IconSprite.transform.localScale = isPressed ? selectedScale: normalScale;
    }

    public virtual void OnDragItemStart(GameObject go)
    {
        if (!mAllowDrag)
        {
            return;
        }

        mIsDraging = true;
        mDragIsBreaked = false;
    }

    public virtual void OnDragItemUpdate(GameObject go, Vector2 delta)
    {
        if (!mAllowDrag)
        {
            return;
        }

        // Drops drag updates that arrive after StopDrag or before a drag start, so a broken drag
        // cannot move the icon again.
        if (!mIsDraging)
        {
            return;
        }

        // Places the icon under the current touch point by converting its screen pixel position to
        // world space through the UI camera.
        Vector3 newPos = UICamera.currentTouch.pos;
        IconSprite.transform.position = mUICamera.ScreenToWorldPoint(newPos);
    }

    public virtual void OnDragItemEnd(GameObject go)
    {
        if (!mAllowDrag)
        {
            return;
        }

        mIsDraging = false;
        mDragIsBreaked = false;

        // Unlike StopDrag, a normal release tweens the icon back over 0.3 seconds.
        ResetDragIconPosition();
    }
#endregion

#region Protected Functions

    protected virtual void InitTarget()
    {
        UISprite[] sprites = this.gameObject.GetComponentsInChildren<UISprite>();

        foreach (var s in sprites)
        {
            string name = s.name.ToLower();

            // Keeps the first child sprite whose lowercased name contains the marker; later
            // matches are skipped because iconSprite is then no longer null.
            if (iconSprite == null &&
                name.Contains("icon"))
            {
                iconSprite = s;
            }
        }
    }
    
#endregion

#region Public Functions

    public void UpdateDragIconPosition(Vector3 pLocalPosition)
    {
        IconSprite.transform.localPosition = pLocalPosition;
    }

    public void ResetDragIconPosition()
    {
        // islocal makes the tween target a local position, which matches how the origin was
        // recorded in Init.
        iTween.MoveTo(IconSprite.gameObject, 
            iTween.Hash("position", this.mIconOriginPosition,
                "islocal", true,
                "time", 0.3f));
    }
    
#endregion

#region Private Functions
    private void StopDrag()
    {
        if (!mAllowDrag)
        {
            return;
        }

        mIsDraging = false;

        UpdateDragIconPosition(mIconOriginPosition);
    }
    
#endregion
}
/// <summary>
/// Game UI drag button data, menu button use list class to show.
/// </summary>
public class GameUIDragButtonData
{
    /// <summary>
    /// Pairs a display name with the style that selects the icon sprite; both are fixed after
    /// construction.
    /// </summary>
    public GameUIDragButtonData(string pName,
        GameUIDragButtonStyleData pStyleData)
    {
        Name = pName;
        UIStyleData = pStyleData;
    }

    public string Name       { get; private set; }
    public GameUIDragButtonStyleData UIStyleData { get; private set; }
}

public class GameUIDragButtonStyleData
{
    public string itemSpriteName;

    public GameUIDragButtonStyleData(string pItemSpriteName)
    {
        itemSpriteName = pItemSpriteName;
    }
}
