namespace RenreRia.DressOrganization
{
	// A skin: a texture put on the character's own body (its modelItem names the texture).
	public class TallenorDressSkinCategoryItemData : TallenorDressIconCategoryItemData
	{
		public TallenorDressSkinCategoryItemData(TallenorDressStyleItemInfo pItemInfo, TallenorDressCategoryItemPackData pIconPackBundleData)
			: base(pItemInfo, pIconPackBundleData)
		{
		}

		public TallenorDressStyleItemInfo SkinItemInfo { get { return itemInfo; } }
	}
}
