using RenreRia.GlobalCommon;

/// <summary>
/// A store product that also names the title shown once its contents are obtained.
/// </summary>
public class GameStoreProductItemData : TallenorStoreProductItemData
{
	public GameStoreProductItemData(string pEncryptionPrefix, string pBundleId, string pTitle, TallenorUISpriteButtonData pIconData,
	                                string pPrice, TallenorStoreProductItemContentBaseData[] pContents, string pObtainedTitle)
		: base(pEncryptionPrefix, pBundleId, pTitle, pIconData, pPrice, pContents)
	{
		mObtainedTitle = pObtainedTitle;
	}

	string mObtainedTitle;
}
