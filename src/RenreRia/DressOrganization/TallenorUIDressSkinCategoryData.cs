using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
	// A dress UI tab whose icons are skins of the character.
	public class TallenorUIDressSkinCategoryData : TallenorUIDressCategoryData
	{
		public TallenorUIDressSkinCategoryData(string pName, TallenorUIFrameSpriteButtonData pButtonData, string[] pCategories) : base(pName, pButtonData, pCategories)
		{
		}
	}
}
