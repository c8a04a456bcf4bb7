using System.Collections.Generic;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;

// One step of the dress-up flow: the UI categories and icons it offers, and the dress slots (style
// categories) taken by this step and the steps before it, which a later step does not offer again.
public class GameDressUICategoryStepData
{
	private HashSet<string> mPrevDressedSlots = new HashSet<string>();
	private HashSet<string> mDressedSlotInfo = new HashSet<string>();
	private List<TallenorUIDressCategoryData> mAvailableUICategoryDatas = new List<TallenorUIDressCategoryData>();
	private Dictionary<TallenorUIDressCategoryData, List<TallenorDressIconCategoryItemData>> mAvailableIconItemDatas =
		new Dictionary<TallenorUIDressCategoryData, List<TallenorDressIconCategoryItemData>>();

	public HashSet<string> DressedSlotInfo { get { return mDressedSlotInfo; } }

	public List<TallenorUIDressCategoryData> AvailableUICategoryDatas { get { return mAvailableUICategoryDatas; } }

	public bool HasAvailableIconItemData { get { return mAvailableUICategoryDatas.Count > 0; } }

	// Takes over the slots dressed by the steps before this one.
	public void AddDressedSlotInfo(HashSet<string> pDressedSlotInfo)
	{
		mPrevDressedSlots.UnionWith(pDressedSlotInfo);
		mDressedSlotInfo.UnionWith(pDressedSlotInfo);
	}

	// A pack fits this step when any of its items does.
	public bool IsCompatibleWithCategoryData(TallenorDressCategoryItemPackData pCategoryItemPack)
	{
		foreach (TallenorDressIconCategoryItemData vItemData in pCategoryItemPack.ItemDatas.Values)
		{
			if (IsCompatibleWithIconItemData(vItemData)) { return true; }
		}
		return false;
	}

	// An item fits unless it dresses a slot that an earlier step dressed.
	public bool IsCompatibleWithIconItemData(TallenorDressIconCategoryItemData pItemData)
	{
		TallenorDressStyleCategoryItemData vStyleItemData = pItemData as TallenorDressStyleCategoryItemData;
		if (vStyleItemData == null) { return true; }
		return !mPrevDressedSlots.Contains(vStyleItemData.StyleItemInfo.category);
	}

	// Records the icons a UI category offers in this step; the list may come again with more items.
	public void AddAvailableIconItemDatas(TallenorUIDressCategoryData pUICategoryData, List<TallenorDressIconCategoryItemData> pIconItemDatas)
	{
		if (pIconItemDatas.Count <= 0) { return; }

		List<TallenorDressIconCategoryItemData> vItemDatas;
		if (!mAvailableIconItemDatas.TryGetValue(pUICategoryData, out vItemDatas))
		{
			vItemDatas = new List<TallenorDressIconCategoryItemData>();
			mAvailableIconItemDatas.Add(pUICategoryData, vItemDatas);
			mAvailableUICategoryDatas.Add(pUICategoryData);
		}

		foreach (TallenorDressIconCategoryItemData vItemData in pIconItemDatas)
		{
			if (vItemDatas.Contains(vItemData)) { continue; }
			vItemDatas.Add(vItemData);

			TallenorDressStyleCategoryItemData vStyleItemData = vItemData as TallenorDressStyleCategoryItemData;
			if (vStyleItemData != null) { mDressedSlotInfo.Add(vStyleItemData.StyleItemInfo.category); }
		}
	}

	public List<TallenorDressIconCategoryItemData> GetAvailableIconItemDatas(TallenorUIDressCategoryData pUICategoryData)
	{
		List<TallenorDressIconCategoryItemData> vItemDatas;
		if (mAvailableIconItemDatas.TryGetValue(pUICategoryData, out vItemDatas)) { return vItemDatas; }
		return new List<TallenorDressIconCategoryItemData>();
	}
}
