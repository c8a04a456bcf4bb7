/*
 * Shows a gallery photo in the UITexture and widens the texture and its border strips to match the
 * loaded image's aspect ratio. Setting TextureContent assigns the texture and calls StretchBorders
 * with the ratio of the image's aspect to the widget's. StretchBorders scales the widget width and
 * widens each border's clip panel. It then fills each border's grid with enough copies of
 * captureBorderItemPrefab to span the new width.
 */
using UnityEngine;

using TallenorPlay;

/// <summary>
/// Gallery照片內頁
/// </summary>
[AddComponentMenu("Game/UI/Popup Photo - Content")]
public class GameUIPopupPhotoContent : MonoBehaviour 
{
	/// <summary>
	/// 背景物件
	/// </summary>
	public GameObject photoBackground;

	/// <summary>
	/// 本身的texture
	/// </summary>
	private UITexture mUITexture;

	/// <summary>
	/// 拍照相框物件
	/// </summary>
	public GameObject[] photoBorders;
    public GameObject captureBorderItemPrefab;

	/// <summary>
	/// attribute - Texture
	/// </summary>
	public Texture TextureContent
	{
		set 
		{
			if(null == mUITexture)
			{
				mUITexture = GetComponent<UITexture>();
			}
			mUITexture.mainTexture = value;	

			float tLoadWidth, tLoadHeight;
			// 没有读取到图片时，外框就采用原図尺寸以避免拉长框体
			if( null != value ){
				tLoadWidth = value.width;
				tLoadHeight = value.height;
			} else {
				tLoadWidth = Screen.width;
				tLoadHeight = Screen.height;
			}
			// 裁切框体：把Texture大小覆盖两侧外框
			StretchBorders(mUITexture.height * tLoadWidth / (mUITexture.width * tLoadHeight));
        }
    }

    /// <summary>
    /// 拉長border
    /// </summary>
    /// <param name="pStretchRatio"> 實際拉長的比例 </param>
    void StretchBorders( float pStretchRatio )
    {
        // do nothing while ratio = 1
        if (pStretchRatio == 1.0)
        {
            // A ratio of exactly 1 leaves the widget and borders unchanged and adds no border
            // items.
            return;
        }

        mUITexture.width = (int)(mUITexture.width * pStretchRatio);
        if (null == captureBorderItemPrefab)
        {
            return;
        }
        UISprite tItemSprite = captureBorderItemPrefab.GetComponent<UISprite>();
        if (null == tItemSprite)
        {
            return;
        }

        int tSpriteWidth = tItemSprite.width;
        int tSpriteHeight = tItemSprite.height;
        // One more item than the number of whole sprites that fit, so the row also covers the
        // leftover width; a width of 533 with 100-wide sprites gives 6 items.
        int tItemCount = (mUITexture.width / tSpriteWidth) + 1;

        for (int i = 0 ; i < photoBorders.Length ; i++) 
        {
            GameObject tBorderObj = photoBorders[i];

            // 設定遮罩寬度，以免超出螢幕
            UIPanel tPanel = tBorderObj.GetComponent<UIPanel>();
            if(null != tPanel)
            {
                Vector4 tClipRegion = tPanel.baseClipRegion;
                tClipRegion.z = mUITexture.width + 2;   // +2 for avoid neighbor content
                tPanel.baseClipRegion = tClipRegion;
            }

            UIGrid tGrid = tBorderObj.GetComponentInChildren<UIGrid>();
            if( null != tGrid )
            {

			    tGrid.cellWidth = tSpriteWidth - 1;  // -1 : 原图的透明边缘
			    tGrid.cellHeight = tSpriteHeight;
			    tGrid.pivot = UIWidget.Pivot.Center;

                for ( int itemIndex = 0 ; itemIndex < tItemCount ; itemIndex++ ) 
                {
                    // item
                    RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(tGrid.gameObject
                                                                  , null
                                                                  , captureBorderItemPrefab);
                }

                tGrid.repositionNow = true;
            }

        }
    }
}
