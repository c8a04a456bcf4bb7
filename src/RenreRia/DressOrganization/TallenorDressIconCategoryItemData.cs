namespace RenreRia.DressOrganization
{
	// An item as the dress UI shows it: its catalogue info, the icon pack that holds its icon and the UI icon showing it now.
	public abstract class TallenorDressIconCategoryItemData
	{
		public TallenorDressStyleItemInfo itemInfo;
		public TallenorDressCategoryItemPackData linkedIconPackBundleData;
		public ITallenorUIDressIconWidget linkedUiIconItem;

		protected TallenorDressIconCategoryItemData(TallenorDressStyleItemInfo pItemInfo, TallenorDressCategoryItemPackData pIconPackBundleData)
		{
			itemInfo = pItemInfo;
			linkedIconPackBundleData = pIconPackBundleData;
		}
	}
}
