using System.Collections.Generic;
using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
	// A category tab of the dress UI: its name, its button's sprites, the dress categories it shows and the item packs found for them.
	public abstract class TallenorUIDressCategoryData
	{
		protected TallenorUIDressCategoryData(string pName, TallenorUIFrameSpriteButtonData pButtonData, string[] pCategories)
		{
			Name = pName;
			ButtonData = pButtonData;
			Categories = pCategories;
			CategoryItemPackDatas = new List<TallenorDressCategoryItemPackData>();
			ShouldShowInPanel = true;
		}

		public string Name { get; private set; }

		public TallenorUIFrameSpriteButtonData ButtonData { get; private set; }

		public string[] Categories { get; private set; }

		public List<TallenorDressCategoryItemPackData> CategoryItemPackDatas { get; private set; }

		public bool ShouldShowInPanel { get; set; }

		// True while one of its style items is unlocked and not yet looked at.
		public bool IsNew
		{
			get
			{
				TallenorDressAssetManager lManager = TallenorDressAssetManager.SharedManager;
				foreach (TallenorDressCategoryItemPackData lItemPack in CategoryItemPackDatas)
				{
					foreach (TallenorDressIconCategoryItemData lItemData in lItemPack.ItemDatas.Values)
					{
						TallenorDressStyleCategoryItemData lStyleItemData = lItemData as TallenorDressStyleCategoryItemData;
						if (lStyleItemData == null || lManager.DressModelPackIsLocked(lStyleItemData.StyleItemInfo.modelPack))
						{
							continue;
						}
						if (lManager.DressStylePackIsItemNewUnlocked((TallenorDressStylePackInfo)lStyleItemData.linkedIconPackBundleData.IconPackInfo, lStyleItemData.StyleItemInfo.id))
						{
							return true;
						}
					}
				}
				return false;
			}
		}
	}
}
