using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// A store product: bundle id, title, icon, price, the contents it releases, and its purchase
	/// state, saved under a hashed key with a device-bound verification entry.
	/// </summary>
	public class TallenorStoreProductItemData
	{
		public TallenorStoreProductItemData(string pEncryptionPrefix, string pBundleId, string pTitle, TallenorUISpriteButtonData pIconData,
		                                    string pPrice, TallenorStoreProductItemContentBaseData[] pContents)
		{
			mEncryptionPrefix = pEncryptionPrefix;
			BundleId = pBundleId;
			mTitle = pTitle;
			mIconData = pIconData;
			Price = pPrice;
			CurrencySymbol = string.Empty;
			mContents = pContents;
			mIsPurchased = false;
		}

		public string BundleId { get; private set; }
		public string Price { get; set; }
		public string CurrencySymbol { get; set; }

		// 内容是否已经全部获得: bought, or every content already released by other means
		public bool IsContentsObtained
		{
			get
			{
				if (mIsPurchased) { return true; }
				if (mContents == null || mContents.Length == 0) { return false; }
				foreach (TallenorStoreProductItemContentBaseData vContent in mContents)
				{
					if (!vContent.IsObtained) { return false; }
				}
				return true;
			}
		}

		// 购买: releases every content and saves the purchase
		public void Purchase()
		{
			mIsPurchased = true;
			SavePurchaseStatus();
			ReleaseContents();
		}

		// 读取购买记录: a record that fails its check is ignored
		public void LoadPurchaseStatus()
		{
			string vKey = PurchaseKey;
			if (!PlayerPrefs.HasKey(vKey)) { return; }
			int vPurchased = PlayerPrefs.GetInt(vKey);
			if (vPurchased != 1) { return; }

			string vVerificationKey = (vKey + mVerificationSuffix).GetHashCode().ToString();
			int vVerificationValue = (mEncryptionPrefix + vPurchased.ToString()).GetHashCode();
			if (vVerificationValue == PlayerPrefs.GetInt(vVerificationKey))
			{
				mIsPurchased = true;
				// Releases kept only in memory are applied again on every launch.
				ReleaseContents();
			}
		}

		void SavePurchaseStatus()
		{
			string vKey = PurchaseKey;
			int vPurchased = mIsPurchased ? 1 : 0;
			PlayerPrefs.SetInt(vKey, vPurchased);

			string vVerificationKey = (vKey + mVerificationSuffix).GetHashCode().ToString();
			int vVerificationValue = (mEncryptionPrefix + vPurchased.ToString()).GetHashCode();
			PlayerPrefs.SetInt(vVerificationKey, vVerificationValue);
		}

		void ReleaseContents()
		{
			if (mContents == null) { return; }
			foreach (TallenorStoreProductItemContentBaseData vContent in mContents)
			{
				vContent.Release();
			}
		}

		string PurchaseKey
		{
			get { return string.Format("{0}_{1}", mPurchaseKeyPrefix, BundleId).GetHashCode().ToString(); }
		}

		string mEncryptionPrefix;
		string mTitle;
		TallenorUISpriteButtonData mIconData;
		TallenorStoreProductItemContentBaseData[] mContents;
		bool mIsPurchased;
		const string mPurchaseKeyPrefix = "store_product_purchased";
		const string mVerificationSuffix = "_verification";
	}
}
