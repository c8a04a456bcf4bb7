using System.Collections.Generic;
using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
	// The items of one category in one style pack, by name; also the bundle of their icon atlases, used and let go by count.
	public class TallenorDressCategoryItemPackData : TallenorAssetBundleRefData
	{
		public TallenorDressCategoryItemPackData(string pCategory, TallenorDressStylePackInfo pPackInfo)
		{
			Category = pCategory;
			IconPackInfo = pPackInfo;
			ItemDatas = new Dictionary<string, TallenorDressIconCategoryItemData>();
		}

		public string Category { get; private set; }

		public TallenorDressStylePackInfo IconPackInfo { get; private set; }

		public Dictionary<string, TallenorDressIconCategoryItemData> ItemDatas { get; private set; }

		public UIAtlas UseUiAtlas(string pAtlasName)
		{
			return UseAsset<UIAtlas>(pAtlasName);
		}

		public void UnuseUiAtlas(string pAtlasName)
		{
			UnuseAsset(pAtlasName);
		}
	}
}
