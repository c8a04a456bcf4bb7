using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
	// A dress UI tab whose icons are style items (clothes, hair, accessories...).
	public class TallenorUIDressStyleCategoryData : TallenorUIDressCategoryData
	{
		public TallenorUIDressStyleCategoryData(string pName, TallenorUIFrameSpriteButtonData pButtonData, string[] pCategories) : base(pName, pButtonData, pCategories)
		{
		}
	}
}
