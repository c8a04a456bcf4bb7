/*
 * Store content for a set of scenes: IsObtained is true only when every scene may be entered,
 * which is also true for an empty array. Release opens them all at once through GameData.
 */
using RenreRia.GlobalCommon;

/// <summary>
/// Store content that opens its scenes for good.
/// </summary>
public class GameStoreProductItemContentSceneLimitationData : TallenorStoreProductItemContentBaseData
{
	public GameStoreProductItemContentSceneLimitationData(GameSceneId[] pSceneIds)
	{
		mSceneIds = pSceneIds;
	}

	public override bool IsObtained
	{
		get
		{
			foreach (GameSceneId vSceneId in mSceneIds)
			{
				if (!GameData.SharedData.IsSceneReleasedAllowEnter(vSceneId)) { return false; }
			}
			return true;
		}
	}

	public override void Release()
	{
		GameData.SharedData.ReleaseSceneAllowEnter(mSceneIds, true);
	}

	GameSceneId[] mSceneIds;
}
