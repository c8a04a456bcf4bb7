using UnityEngine;
using System.Collections.Generic;
using RenreRia.DressOrganization;

/// <summary>
/// The dress-up colour slider (the UISlider named DressColorSlider, its palette shown by a UITexture under it): moving it
/// tints the selected dressed item with the palette colour under the slider; each item keeps its colour until reset.
/// </summary>
public class GameDressColorController
{
	public const string ColorSliderName = "DressColorSlider";

	private static GameDressColorController mSharedController;

	private UISlider mColorSlider;
	private UITexture mPaletteTexture;
	private Texture2D mPalette;
	// The slider value chosen for each item, by item name.
	private Dictionary<string, float> mItemColorValues = new Dictionary<string, float>();
	private bool mIsUpdatingSlider;

	public static GameDressColorController SharedController
	{
		get
		{
			if (mSharedController == null) mSharedController = new GameDressColorController();
			return mSharedController;
		}
	}

	public TallenorDressIconCategoryItemData ItemData { get; set; }

	// True while the finger holds the slider, so the scene leaves the touch alone.
	public bool IsSlideringBlock { get; private set; }

	// Finds the scene's slider and listens to it; called when the dress scene builds its UI.
	public void Init()
	{
		IsSlideringBlock = false;
		mPalette = null;
		GameObject sliderObj = GameObject.Find(ColorSliderName);
		mColorSlider = sliderObj != null ? sliderObj.GetComponent<UISlider>() : null;
		if (mColorSlider == null) return;

		mPaletteTexture = mColorSlider.GetComponentInChildren<UITexture>();
		EventDelegate.Add(mColorSlider.onChange, OnColorSliderChanged);
		UIEventListener.Get(mColorSlider.gameObject).onPress += OnColorSliderPressed;
		if (mColorSlider.thumb != null) UIEventListener.Get(mColorSlider.thumb.gameObject).onPress += OnColorSliderPressed;
	}

	// Puts the palette of the item's category on the slider and the slider at the item's colour; false when it can't.
	public bool UpdateDressColorSlider()
	{
		if (mColorSlider == null || ItemData == null) return false;

		TallenorDressStyleCategoryItemData styleData = ItemData as TallenorDressStyleCategoryItemData;
		string category = styleData != null ? styleData.StyleItemInfo.category : null;
		mPalette = Resources.Load<Texture2D>(GameData.SharedData.GetDressColorSliderPalette(category));
		if (mPalette == null || mPalette.width <= 0 || mPalette.height <= 0) return false;
		if (mPaletteTexture != null) mPaletteTexture.mainTexture = mPalette;

		float value;
		if (!mItemColorValues.TryGetValue(ItemData.itemInfo.name, out value)) value = 0f;
		mIsUpdatingSlider = true;
		mColorSlider.value = value;
		mIsUpdatingSlider = false;
		return true;
	}

	public void ShowColorSlider(bool pShow)
	{
		if (!pShow) IsSlideringBlock = false;
		if (mColorSlider != null) mColorSlider.gameObject.SetActive(pShow);
	}

	// The item goes back to its own colour (white tint) and forgets the chosen one.
	public void ResetStyleItemColor(string pItemName)
	{
		mItemColorValues.Remove(pItemName);
		ApplyItemColor(pItemName, Color.white);
	}

	private void OnColorSliderPressed(GameObject pObject, bool pIsPressed)
	{
		IsSlideringBlock = pIsPressed;
	}

	private void OnColorSliderChanged()
	{
		if (mIsUpdatingSlider || ItemData == null || mPalette == null) return;

		float value = mColorSlider.value;
		mItemColorValues[ItemData.itemInfo.name] = value;
		int x = Mathf.Clamp(Mathf.RoundToInt(value * (mPalette.width - 1)), 0, mPalette.width - 1);
		Color color = mPalette.GetPixel(x, mPalette.height / 2);
		color.a = 1f;
		ApplyItemColor(ItemData.itemInfo.name, color);
	}

	private void ApplyItemColor(string pItemName, Color pColor)
	{
		TallenorDressController dressController = TallenorDressController.SharedController;
		foreach (KeyValuePair<string, SkinnedMeshRenderer> pair in dressController.mDressedSytleItemLinkedRenderers)
		{
			SkinnedMeshRenderer itemRenderer = pair.Value;
			if (itemRenderer == null) continue;
			TallenorDressStyleCategoryItemData itemData = dressController.GetDressStyleCategoryItemData(itemRenderer.gameObject);
			if (itemData != null && itemData.itemInfo.name == pItemName) itemRenderer.material.color = pColor;
		}
	}
}
