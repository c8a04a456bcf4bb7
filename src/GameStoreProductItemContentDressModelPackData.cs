/*
 * Store content for a set of dress model packs: IsObtained is true only when none of them is still
 * locked, which is also true for an empty set. Release hands the whole array to the dress asset
 * manager.
 */
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

/// <summary>
/// Store content that releases its locked dress model packs.
/// </summary>
public class GameStoreProductItemContentDressModelPackData : TallenorStoreProductItemContentBaseData
{
	public GameStoreProductItemContentDressModelPackData(string[] pModelPacks)
	{
		mModelPacks = pModelPacks;
	}

	public override bool IsObtained
	{
		get
		{
			foreach (string vModelPack in mModelPacks)
			{
				if (TallenorDressAssetManager.SharedManager.DressModelPackIsLocked(vModelPack)) { return false; }
			}
			return true;
		}
	}

	public override void Release()
	{
		TallenorDressAssetManager.SharedManager.ReleaseDressModelPacks(mModelPacks);
	}

	string[] mModelPacks;
}
