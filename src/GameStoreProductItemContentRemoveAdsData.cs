using RenreRia.GlobalCommon;

/// <summary>
/// Store content that removes the ads.
/// </summary>
public class GameStoreProductItemContentRemoveAdsData : TallenorStoreProductItemContentBaseData
{
	public override bool IsObtained
	{
		get { return GameData.SharedData.AdsIsRemoved; }
	}

	public override void Release()
	{
		GameData.SharedData.RemoveAds();
	}
}
