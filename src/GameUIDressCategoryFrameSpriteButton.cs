using UnityEngine;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

/// <summary>
/// A category tab of the dress panel: shows its category's frame sprites, the selected one while
/// it is the current tab.
/// </summary>
public class GameUIDressCategoryFrameSpriteButton : TallenorUIWidget<TallenorUIFrameSpriteButtonData>
{
	public UISprite target;

	TallenorUIDressCategoryData mItemData;
	bool mIsSelected;

	public UIAtlas ItemUiAtlas
	{
		set { target.atlas = value; }
	}

	public TallenorUIDressCategoryData ItemData
	{
		get { return mItemData; }
		set
		{
			mItemData = value;
			if (mItemData != null)
			{
				ContentData = mItemData.ButtonData;
			}
		}
	}

	public bool Selected
	{
		get { return mIsSelected; }
		set
		{
			mIsSelected = value;
			UpdateContent();
		}
	}

	protected override void Init()
	{
		base.Init();
		if (target == null)
		{
			target = GetComponent<UISprite>();
		}
	}

	protected override void UpdateContent()
	{
		if (target == null || contentData == null)
		{
			return;
		}
		string lSpriteName = (mIsSelected && !string.IsNullOrEmpty(contentData.selectedSprite)) ? contentData.selectedSprite : contentData.normalSprite;
		if (!string.IsNullOrEmpty(lSpriteName))
		{
			target.spriteName = lSpriteName;
		}
	}
}
