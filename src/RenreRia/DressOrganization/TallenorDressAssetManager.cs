/*
 * Builds the dress catalogue from a text asset in Resources and answers queries about it. Each
 * "pack" line opens a style pack, and the item and skin lines after it fall into per-category item
 * packs, which are linked by category name to the registered dress and make tabs. Pack locks
 * combine the configurations with the set of released packs. Item ids seen while their pack was
 * locked are saved in PlayerPrefs per pack. InitConfigurationDatas must run before LoadDressDatas,
 * because items are marked as seen locked while the catalogue is being read. Model pack prefabs
 * are cached by name until CleanUnusedModelPacks drops them.
 */
using System.Collections.Generic;
using UnityEngine;
using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
	// The dress catalogue (read from the text asset dress_asset_catalogue), the model pack switches, the dress UI tabs and
	// their item packs, the "newly unlocked" marks of the style items, and the loaded model packs.
	public class TallenorDressAssetManager
	{
		/// <summary>
		/// Resources path of the catalogue text asset.
		/// </summary>
		private const string CATALOGUE_RESOURCE_NAME = "dress_asset_catalogue";
		/// <summary>
		/// The full PlayerPrefs key is this prefix plus the pack name, and its value lists ids,
		/// e.g. "3,7".
		/// </summary>
		private const string NEW_UNLOCK_KEY_PREFIX = "TallenorDressStylePack_LockedItems_";

		/// <summary>
		/// Created lazily by SharedManager; a plain object, not a component.
		/// </summary>
		private static TallenorDressAssetManager mSharedManager;

		/// <summary>
		/// Dress tabs by name; registering a tab with a name already present replaces the earlier
		/// one.
		/// </summary>
		private Dictionary<string, TallenorUIDressCategoryData> mUICategoryDatas = new Dictionary<string, TallenorUIDressCategoryData>();
		private Dictionary<string, TallenorUIDressCategoryData> mMakeUICategoryDatas = new Dictionary<string, TallenorUIDressCategoryData>();
		private Dictionary<string, TallenorDressModelPackConfigurationData> mModelPackConfigurations = new Dictionary<string, TallenorDressModelPackConfigurationData>();
		/// <summary>
		/// Only grows in this class; each name here overrides its configured lock.
		/// </summary>
		private HashSet<string> mReleasedModelPacks = new HashSet<string>();
		/// <summary>
		/// A sub-category entry switches the effect by its value; a main category switches it on by
		/// being in the set.
		/// </summary>
		private Dictionary<string, bool> mLightEffectSubCategories = new Dictionary<string, bool>();
		private HashSet<string> mLightEffectMainCategories = new HashSet<string>();

		/// <summary>
		/// Makes LoadDressDatas read the catalogue only once.
		/// </summary>
		private bool mDressDatasLoaded;
		private Dictionary<string, TallenorDressGlobalCatetoryInfo> mCategoryInfos = new Dictionary<string, TallenorDressGlobalCatetoryInfo>();
		/// <summary>
		/// Every item pack in creation order; LinkItemPacks scans this list.
		/// </summary>
		private List<TallenorDressCategoryItemPackData> mCategoryItemPackDatas = new List<TallenorDressCategoryItemPackData>();
		/// <summary>
		/// Style items by name across all packs, so a later item with the same name replaces an
		/// earlier one; skins are not kept here.
		/// </summary>
		private Dictionary<string, TallenorDressStyleCategoryItemData> mStyleItemDatas = new Dictionary<string, TallenorDressStyleCategoryItemData>();
		private List<string> mBasicDressItemNames = new List<string>();
		/// <summary>
		/// Pack name to the ids of its items that were seen while locked.
		/// </summary>
		private Dictionary<string, HashSet<int>> mLockedSeenItemIds = new Dictionary<string, HashSet<int>>();
		/// <summary>
		/// Model pack prefabs by name; LoadModelItem reloads an entry that is missing or destroyed.
		/// </summary>
		private Dictionary<string, GameObject> mModelPacks = new Dictionary<string, GameObject>();

		public static TallenorDressAssetManager SharedManager
		{
			get
			{
				if (mSharedManager == null)
				{
					mSharedManager = new TallenorDressAssetManager();
				}
				return mSharedManager;
			}
		}

		public TallenorRoleIdleAnimPlayerData RoleAnimationPlayerData { get; private set; }

		public string DressSoundName { get; private set; }

		public List<string> BasicDressItemNames { get { return mBasicDressItemNames; } }

		public Dictionary<string, TallenorDressStyleCategoryItemData> StyleItemDatas { get { return mStyleItemDatas; } }

		#region Configuration

		public void AddUICategoryData(TallenorUIDressCategoryData pUICategoryData)
		{
			// Linking at once means a tab registered after loading still gets its items.
			mUICategoryDatas[pUICategoryData.Name] = pUICategoryData;
			LinkItemPacks(pUICategoryData);
		}

		public void AddMakeUICategoryData(TallenorUIDressCategoryData pUICategoryData)
		{
			mMakeUICategoryDatas[pUICategoryData.Name] = pUICategoryData;
			LinkItemPacks(pUICategoryData);
		}

		public TallenorUIDressCategoryData DressUICategoryData(string pName)
		{
			TallenorUIDressCategoryData lData;
			mUICategoryDatas.TryGetValue(pName, out lData);
			return lData;
		}

		public TallenorUIDressCategoryData MakeUICategoryData(string pName)
		{
			TallenorUIDressCategoryData lData;
			mMakeUICategoryDatas.TryGetValue(pName, out lData);
			return lData;
		}

		// Packs without a configuration are open and shown.
		public void InitConfigurationDatas(Dictionary<string, TallenorDressModelPackConfigurationData> pModelPackConfigurations)
		{
			// Copies the dictionary, not the configuration objects it holds.
			mModelPackConfigurations = new Dictionary<string, TallenorDressModelPackConfigurationData>(pModelPackConfigurations);
		}

		public void InitLightEffectCategoryConfigurationDatas(Dictionary<string, bool> pSubCategories, HashSet<string> pMainCategories)
		{
			mLightEffectSubCategories = new Dictionary<string, bool>(pSubCategories);
			mLightEffectMainCategories = new HashSet<string>(pMainCategories);
		}

		public void InitRoleAnimationConfigurationDatas(TallenorRoleIdleAnimPlayerData pAnimPlayerData)
		{
			RoleAnimationPlayerData = pAnimPlayerData;
		}

		// Whether the light effect of a category's models is switched on.
		public bool CategoryLightEffectIsOn(string pCategory)
		{
			bool lOn;
			// Example: sub "hair" mapped to false falls through to the main set, so "hair" is
			// still on when the main set contains it.
			return (mLightEffectSubCategories.TryGetValue(pCategory, out lOn) && lOn) || mLightEffectMainCategories.Contains(pCategory);
		}

		#endregion

		#region Model pack locks

		// A configured locked pack stays locked until a bought store product releases it (its purchase record releases it again
		// at every launch).
		public bool DressModelPackIsLocked(string pModelPack)
		{
			TallenorDressModelPackConfigurationData lConfiguration;
			// A pack with no configuration, or one not marked locked, is open.
			if (!mModelPackConfigurations.TryGetValue(pModelPack, out lConfiguration) || !lConfiguration.locked)
			{
				return false;
			}
			// A configured locked pack opens once it has been released.
			return !mReleasedModelPacks.Contains(pModelPack);
		}

		public bool DressModelPackIsHidden(string pModelPack)
		{
			TallenorDressModelPackConfigurationData lConfiguration;
			return mModelPackConfigurations.TryGetValue(pModelPack, out lConfiguration) && lConfiguration.hidden;
		}

		// Called by the store content that unlocks model packs when its product is bought or its purchase record is loaded.
		public void ReleaseDressModelPacks(string[] pModelPacks)
		{
			mReleasedModelPacks.UnionWith(pModelPacks);
		}

		// An item is newly unlocked when it was seen locked and its pack is open now, until the player picks it.
		public bool DressStylePackIsItemNewUnlocked(TallenorDressStylePackInfo pPackInfo, int pItemId)
		{
			HashSet<int> lIds;
			// Not new when the pack has no saved ids or this id was never marked.
			if (!mLockedSeenItemIds.TryGetValue(pPackInfo.name, out lIds) || !lIds.Contains(pItemId))
			{
				return false;
			}
			// Linear search of the pack's item list by id.
			TallenorDressStyleItemInfo lItemInfo = pPackInfo.items.Find(pItem => pItem.id == pItemId);
			// Example: item 5 was marked while its pack was locked; once the pack is released this
			// returns true until the flag is cancelled.
			return lItemInfo != null && !DressModelPackIsLocked(lItemInfo.modelPack);
		}

		public void DressStylePackCancelNewUnlockFlag(TallenorDressStylePackInfo pPackInfo, int pItemId)
		{
			HashSet<int> lIds;
			// Remove returns false for an id that is not marked, so PlayerPrefs are written only
			// on a change.
			if (mLockedSeenItemIds.TryGetValue(pPackInfo.name, out lIds) && lIds.Remove(pItemId))
			{
				SaveLockedSeenItemIds(pPackInfo.name);
			}
		}

		void SaveLockedSeenItemIds(string pPackName)
		{
			List<string> lIds = new List<string>();
			// Needs the pack's entry, which LoadLockedSeenItemIds creates when the catalogue
			// reaches the pack line.
			foreach (int lId in mLockedSeenItemIds[pPackName])
			{
				lIds.Add(lId.ToString());
			}
			// An empty set is saved as an empty string, which LoadLockedSeenItemIds reads back as
			// no ids.
			PlayerPrefs.SetString(NEW_UNLOCK_KEY_PREFIX + pPackName, string.Join(",", lIds.ToArray()));
		}

		#endregion

		#region Catalogue

		public TallenorDressGlobalCatetoryInfo GetDressCategoryInfo(string pCategory)
		{
			TallenorDressGlobalCatetoryInfo lInfo;
			mCategoryInfos.TryGetValue(pCategory, out lInfo);
			return lInfo;
		}

		public TallenorDressStyleCategoryItemData GetStyleItemData(string pItemName)
		{
			TallenorDressStyleCategoryItemData lData;
			mStyleItemDatas.TryGetValue(pItemName, out lData);
			return lData;
		}

		// Reads the catalogue once, gives each UI tab the item packs of its categories and marks the items seen locked.
		public void LoadDressDatas()
		{
			if (mDressDatasLoaded)
			{
				return;
			}
			// Set before parsing, so even a second call made during this one returns at once.
			mDressDatasLoaded = true;

			TallenorDressStylePackInfo lPack = null;
			Dictionary<string, TallenorDressCategoryItemPackData> lPackCategories = null;
			TextAsset lCatalogue = Resources.Load<TextAsset>(CATALOGUE_RESOURCE_NAME);
			// Lines are split on '\n' and trimmed, so a trailing '\r' from CRLF text is removed.
			foreach (string lLine in lCatalogue.text.Split('\n'))
			{
				// The first field picks the record kind; blank lines and unknown kinds match no
				// case and are skipped.
				string[] lFields = lLine.Trim().Split('|');
				switch (lFields[0])
				{
					case "category":
						// Record layout: category|name|x,y,z|scale|angle, with numbers in
						// invariant format.
						string[] lPos = lFields[2].Split(',');
						TallenorDressGlobalCatetoryInfo lInfo = new TallenorDressGlobalCatetoryInfo();
						lInfo.name = lFields[1];
						lInfo.focusPos = new Vector3(ParseFloat(lPos[0]), ParseFloat(lPos[1]), ParseFloat(lPos[2]));
						lInfo.focusScale = ParseFloat(lFields[3]);
						lInfo.focusAngle = ParseFloat(lFields[4]);
						mCategoryInfos[lInfo.name] = lInfo;
						break;
					case "pack":
						// Item and skin lines belong to the most recent pack line, so one must
						// come before them. Each pack gets fresh category item packs.
						lPack = new TallenorDressStylePackInfo();
						lPack.name = lFields[1];
						lPack.iconUiAtlas = lFields[2];
						lPackCategories = new Dictionary<string, TallenorDressCategoryItemPackData>();
						// Saved ids are loaded before the pack's items, so AddItemData can add to
						// them.
						LoadLockedSeenItemIds(lPack.name);
						break;
					case "item":
						// Record layout: item|id|name|category|modelPack|modelItem.
						TallenorDressStyleItemInfo lItemInfo = NewItemInfo(lPack, lFields[1], lFields[2], lFields[3], lFields[4], lFields[5]);
						TallenorDressStyleCategoryItemData lStyleData = new TallenorDressStyleCategoryItemData(lItemInfo, CategoryItemPack(lPack, lPackCategories, lItemInfo.category));
						AddItemData(lStyleData);
						mStyleItemDatas[lItemInfo.name] = lStyleData;
						break;
					case "skin":
						// Record layout: skin|id|name|modelPack|modelItem; the category is always
						// "skin".
						TallenorDressStyleItemInfo lSkinInfo = NewItemInfo(lPack, lFields[1], lFields[2], "skin", lFields[3], lFields[4]);
						AddItemData(new TallenorDressSkinCategoryItemData(lSkinInfo, CategoryItemPack(lPack, lPackCategories, lSkinInfo.category)));
						break;
					case "basic":
						// The names PrepareBasicDress puts on the main character.
						mBasicDressItemNames.Add(lFields[1]);
						break;
					case "sound":
						DressSoundName = lFields[1];
						break;
				}
			}

			// Tabs registered before loading are linked here, once the item packs exist.
			List<TallenorUIDressCategoryData> lUICategoryDatas = new List<TallenorUIDressCategoryData>(mUICategoryDatas.Values);
			lUICategoryDatas.AddRange(mMakeUICategoryDatas.Values);
			foreach (TallenorUIDressCategoryData lUICategoryData in lUICategoryDatas)
			{
				LinkItemPacks(lUICategoryData);
			}
		}

		// Gives a UI category the loaded item packs of its categories (a category added after the catalogue was read, as a
		// second launch in the same process does, gets them at once).
		void LinkItemPacks(TallenorUIDressCategoryData pUICategoryData)
		{
			foreach (TallenorDressCategoryItemPackData lItemPack in mCategoryItemPackDatas)
			{
				// Links a pack when its category is in the tab's list; the Contains check stops a
				// second copy when a tab is linked both on registration and after loading.
				if (System.Array.IndexOf(pUICategoryData.Categories, lItemPack.Category) >= 0 && !pUICategoryData.CategoryItemPackDatas.Contains(lItemPack))
				{
					pUICategoryData.CategoryItemPackDatas.Add(lItemPack);
				}
			}
		}

		TallenorDressStyleItemInfo NewItemInfo(TallenorDressStylePackInfo pPack, string pId, string pName, string pCategory, string pModelPack, string pModelItem)
		{
			TallenorDressStyleItemInfo lInfo = new TallenorDressStyleItemInfo();
			lInfo.id = int.Parse(pId);
			lInfo.name = pName;
			lInfo.category = pCategory;
			lInfo.modelPack = pModelPack;
			lInfo.modelItem = pModelItem;
			// The icon sprite has the item's name and lives in the pack's icon atlas.
			lInfo.icon = pName;
			lInfo.iconInUiAtlas = pPack.iconUiAtlas;
			// Adds the item to the pack's list, which DressStylePackIsItemNewUnlocked searches by
			// id.
			pPack.items.Add(lInfo);
			return lInfo;
		}

		TallenorDressCategoryItemPackData CategoryItemPack(TallenorDressStylePackInfo pPack, Dictionary<string, TallenorDressCategoryItemPackData> pPackCategories, string pCategory)
		{
			TallenorDressCategoryItemPackData lItemPack;
			// One item pack for each category within a pack. Example: a pack with two "hair" items
			// and one "shoes" item yields two item packs.
			if (!pPackCategories.TryGetValue(pCategory, out lItemPack))
			{
				lItemPack = new TallenorDressCategoryItemPackData(pCategory, pPack);
				pPackCategories.Add(pCategory, lItemPack);
				mCategoryItemPackDatas.Add(lItemPack);
			}
			return lItemPack;
		}

		void AddItemData(TallenorDressIconCategoryItemData pItemData)
		{
			// Same name within an item pack replaces the earlier item.
			pItemData.linkedIconPackBundleData.ItemDatas[pItemData.itemInfo.name] = pItemData;

			string lPackName = pItemData.linkedIconPackBundleData.IconPackInfo.name;
			// Add returns false for an id that is already marked, so each newly marked id is saved
			// once.
			if (DressModelPackIsLocked(pItemData.itemInfo.modelPack) && mLockedSeenItemIds[lPackName].Add(pItemData.itemInfo.id))
			{
				SaveLockedSeenItemIds(lPackName);
			}
		}

		void LoadLockedSeenItemIds(string pPackName)
		{
			HashSet<int> lIds = new HashSet<int>();
			// An empty saved string splits into one empty piece, which the length check skips.
			foreach (string lId in PlayerPrefs.GetString(NEW_UNLOCK_KEY_PREFIX + pPackName, string.Empty).Split(','))
			{
				if (lId.Length > 0)
				{
					lIds.Add(int.Parse(lId));
				}
			}
			mLockedSeenItemIds[pPackName] = lIds;
		}

		static float ParseFloat(string pText)
		{
			// Invariant culture, so "1.5" parses the same under any device locale.
			return float.Parse(pText, System.Globalization.CultureInfo.InvariantCulture);
		}

		#endregion

		#region Assets

		// The model of an item: the child of that name in its model pack prefab, or null when the pack or the child is missing.
		public GameObject LoadModelItem(string pModelPack, string pModelItem)
		{
			GameObject lPack;
			// A cached prefab that Unity has destroyed compares equal to null and is loaded again.
			if (!mModelPacks.TryGetValue(pModelPack, out lPack) || lPack == null)
			{
				// The Resources path is the pack name.
				lPack = Resources.Load<GameObject>(pModelPack);
				if (lPack == null)
				{
					Debug.LogWarning("TallenorDressAssetManager: no model pack " + pModelPack);
					return null;
				}
				mModelPacks[pModelPack] = lPack;
			}
			// Transform.Find looks among the prefab's direct children, or follows a slash path.
			Transform lItem = lPack.transform.Find(pModelItem);
			if (lItem == null)
			{
				Debug.LogWarning("TallenorDressAssetManager: no model " + pModelItem + " in " + pModelPack);
				return null;
			}
			// Returns the child inside the prefab itself; the controller makes an instance of it.
			return lItem.gameObject;
		}

		// Lets go the model packs that no dressed or waiting item uses.
		public void CleanUnusedModelPacks(HashSet<string> pUsedModelPacks)
		{
			// The names are collected first because removing keys while enumerating them throws.
			List<string> lUnused = new List<string>();
			foreach (string lPack in mModelPacks.Keys)
			{
				if (!pUsedModelPacks.Contains(lPack))
				{
					lUnused.Add(lPack);
				}
			}
			foreach (string lPack in lUnused)
			{
				// This drops only the cache entry; the next LoadModelItem reloads the pack.
				mModelPacks.Remove(lPack);
			}
		}

		public void CleanAllUnusedUiAtlasDatas()
		{
			// Cleans every item pack of every style pack, whichever tab holds it.
			foreach (TallenorDressCategoryItemPackData lItemPack in mCategoryItemPackDatas)
			{
				lItemPack.CleanAllUnusedDatas();
			}
		}

		#endregion
	}
}
