/*
 * A store product button whose price label text comes from its product data. Setting
 * StoreProductData refreshes the label through UpdatePriceLabel. For an owned product it shows the
 * unlocked text; for an owned RemoveAds product it instead moves the title, swaps its localized
 * text and blanks the price. Otherwise it shows the currency symbol plus the price, or nothing
 * when there is no price.
 */
using RenreRia.GlobalCommon;
using UnityEngine;

using TallenorPlay;

public class GameUIStoreProductSpriteButton : TallenorUISpriteButton
{
	/// <summary>
	/// 價格顯示
	/// </summary>
	public UILabel priceLabel;
    public UILabel titleLabel;
    public GameStoreProductId mProductId;

	/// <summary>
	/// 商品資料
	/// </summary>
	RenreRia.GlobalCommon.TallenorStoreProductItemData mProductData;

	
	/// <summary>
	/// 商品資料
	/// </summary>
	public RenreRia.GlobalCommon.TallenorStoreProductItemData StoreProductData
	{
		get { return mProductData; }
		set
		{
			mProductData = value;
            UpdatePriceLabel();
		}
	}
	
	/// <summary>
	/// 更新價格顯示
	/// </summary>
	public void UpdatePriceLabel()
	{
		if(null == mProductData)
		{
			return;
		}
		
		if(null == priceLabel)
		{
			return;
		}

		if(mProductData.IsContentsObtained)
		{
            if (mProductId == GameStoreProductId.RemoveAds)
            {
                titleLabel.transform.localPosition = new Vector3(0.0f, 4.99f, 0.0f);
                titleLabel.text = Localization.Get("txt_store_no_ads");
                // The UILocalize key is set as well, so the title keeps this text when
                // localization is applied again.
                titleLabel.GetComponentInChildren<UILocalize>().key = "txt_store_no_ads";
                priceLabel.text = string.Empty;
            }
            else
            {
			    priceLabel.text = Localization.Get("txt_store_product_unlocked");
            }
		}
		else
		{
			if(string.IsNullOrEmpty(mProductData.Price))
			{
				priceLabel.text = string.Empty;
			}
			else
			{
				priceLabel.text = mProductData.CurrencySymbol + mProductData.Price;
			}
		}
		
		priceLabel.MakePixelPerfect();
	}
	
	/// <summary>
	/// 顯示深度
	/// </summary>
	public override int Depth
	{
		get { return base.Depth; }
		set
		{
			base.Depth = value;
			if(null != priceLabel)
			{
				priceLabel.depth = value + 1;
			}
            if (null != titleLabel)
            {
				titleLabel.depth = value + 1;
            }
		}
	}
	
	public UIAtlas UiAtlas
	{
		set { target.atlas = value; }
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	protected override void Init()
	{
		base.Init();
		// Labels are looked up only when priceLabel is unassigned, so titleLabel stays null if
		// only the price label was assigned; names are matched in lowercase, with 'price' checked
		// before 'title'.
		if(null == priceLabel)
		{
			UILabel[] tLabels = GetComponentsInChildren<UILabel>();
			for(int i = 0; i < tLabels.Length; ++i)
			{
				UILabel tLabel = tLabels[i];
				string tLabelName = tLabel.name;
				tLabelName = tLabelName.ToLower();
				
				if((null == priceLabel) && tLabelName.Contains("price"))
				{
					priceLabel = tLabel;
				}
                else if ((null == titleLabel) && tLabelName.Contains("title"))
                {
                    titleLabel = tLabel;
                }
			}
		}
	}
}
