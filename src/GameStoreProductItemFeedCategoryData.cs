using RenreRia.GlobalCommon;

/// <summary>
/// Store content that makes every food unlimited.
/// </summary>
public class GameStoreProductItemFeedCategoryData : TallenorStoreProductItemContentBaseData
{
	public override bool IsObtained
	{
		get { return GameData.SharedData.FeedAllCountsLimitationIsReleased(); }
	}

	public override void Release()
	{
		GameData.SharedData.FeedReleaseAllRemainingCountsLimitation();
	}
}
