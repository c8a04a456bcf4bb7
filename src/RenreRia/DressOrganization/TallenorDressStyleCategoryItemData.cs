namespace RenreRia.DressOrganization
{
	// A style item (clothes, hair, body...) that is dressed as a model on the character.
	public class TallenorDressStyleCategoryItemData : TallenorDressIconCategoryItemData
	{
		public TallenorDressStyleCategoryItemData(TallenorDressStyleItemInfo pItemInfo, TallenorDressCategoryItemPackData pIconPackBundleData)
			: base(pItemInfo, pIconPackBundleData)
		{
		}

		public TallenorDressStyleItemInfo StyleItemInfo { get { return itemInfo; } }
	}
}
