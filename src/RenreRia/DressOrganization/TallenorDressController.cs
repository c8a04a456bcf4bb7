/*
 * Dresses characters in two phases, exposed through a singleton component that is created on
 * demand and kept across scene loads. The Prepare methods fill the current character's pending
 * sets: items to add with their models loaded through the asset manager, items to remove, and a
 * skin waiting to be switched in. UpdateStyleItems and UpdateDressSkin then apply these sets,
 * making instances of models under the character, binding their bones and setting the linked
 * icons' Selected flags. SetDressCharacter has to pick a character before any Prepare, Update or
 * query call, since those calls work on that character. PrepareDressDatas has to load the
 * catalogue before items can be found by name.
 */
using System.Collections.Generic;
using UnityEngine;
using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
	// Dresses the character it is set to: prepares the catalogue and the basic dress, puts on and takes off style items (one a
	// category, bound to the character's bones), random and designed dresses, skins, plays the main character's suit effect and
	// dress sound, and stops or resets the character's idle animation. Each character keeps its own dress.
	public class TallenorDressController : MonoBehaviour
	{
		// What one character wears and what waits to be put on or taken off.
		private class DressedCharacter
		{
			public Transform character;
			public Transform rootBone;
			/// <summary>
			/// Worn items by name; after UpdateStyleItems there is at most one per category.
			/// </summary>
			public Dictionary<string, TallenorDressStyleCategoryItemData> styleItems = new Dictionary<string, TallenorDressStyleCategoryItemData>();
			/// <summary>
			/// The instance made for each worn item.
			/// </summary>
			public Dictionary<string, GameObject> itemObjects = new Dictionary<string, GameObject>();
			/// <summary>
			/// The skinned renderer of each worn item; UpdateDressSkin leaves these renderers
			/// alone.
			/// </summary>
			public Dictionary<string, SkinnedMeshRenderer> renderers = new Dictionary<string, SkinnedMeshRenderer>();
			public Dictionary<string, TallenorDressStyleCategoryItemData> willAddItems = new Dictionary<string, TallenorDressStyleCategoryItemData>();
			/// <summary>
			/// Same keys as willAddItems; a value is null when the model was not found, which still
			/// counts as ready.
			/// </summary>
			public Dictionary<string, GameObject> willAddModels = new Dictionary<string, GameObject>();
			public HashSet<string> willRemoveItems = new HashSet<string>();
			public TallenorDressSkinCategoryItemData skin;
			public TallenorDressSkinCategoryItemData willSwitchSkin;
			/// <summary>
			/// Loaded in PrepareSwitchSkin from the skin's model item path.
			/// </summary>
			public Texture willSwitchSkinTexture;
		}

		/// <summary>
		/// Set by Awake and by SharedController.
		/// </summary>
		private static TallenorDressController mSharedController;

		private TallenorDressAssetManager mAssetManager;
		/// <summary>
		/// Keyed by the character's transform; SetDressCharacter drops keys whose characters have
		/// been destroyed.
		/// </summary>
		private Dictionary<Transform, DressedCharacter> mCharacters = new Dictionary<Transform, DressedCharacter>();
		/// <summary>
		/// Null after CleanDressCharacter removes the current character, until SetDressCharacter
		/// sets another.
		/// </summary>
		private DressedCharacter mCurrCharacter;
		/// <summary>
		/// Only this character plays the suit effect and the dress sound.
		/// </summary>
		private DressedCharacter mMainCharacter;
		/// <summary>
		/// Model item names, kept only in memory.
		/// </summary>
		private HashSet<string> mRewardUnlockedItems = new HashSet<string>();
		private bool mDressDatasPrepared;
		private bool mBasicDressPrepared;
		/// <summary>
		/// Added to this object the first time the dress sound plays.
		/// </summary>
		private AudioSource mAudioSource;

		// The renderers of the current character's style items, by item name.
		public Dictionary<string, SkinnedMeshRenderer> mDressedSytleItemLinkedRenderers = new Dictionary<string, SkinnedMeshRenderer>();

		public static TallenorDressController SharedController
		{
			get
			{
				if (mSharedController == null)
				{
					GameObject lObject = new GameObject("TallenorDressController");
					// Keeps the controller, and every character's dress record, across scene
					// loads.
					DontDestroyOnLoad(lObject);
					// AddComponent runs Awake, which also stores the new component.
					mSharedController = lObject.AddComponent<TallenorDressController>();
				}
				return mSharedController;
			}
		}

		public ParticleSystem MainCharacterSuitEffect { get; set; }

		public bool DressSoundEffectDisabled { get; set; }

		public bool AllsDressDataPrepareIsReady { get { return mDressDatasPrepared; } }

		public bool AllBasicDressPrepareIsReady { get { return mBasicDressPrepared; } }

		/// <summary>
		/// The live dictionary of the current character, not a copy.
		/// </summary>
		public Dictionary<string, TallenorDressStyleCategoryItemData> CurrStyleItemDatas { get { return mCurrCharacter.styleItems; } }

		// Every item waiting to be put on has had its model loaded.
		public bool AllWillAddedStyleItemsIsReady
		{
			get
			{
				// Only checks that a model entry exists, so a model that was not found does not
				// hold this back.
				foreach (string lName in mCurrCharacter.willAddItems.Keys)
				{
					if (!mCurrCharacter.willAddModels.ContainsKey(lName))
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool AllWillSwitchSkinItemsIsReady
		{
			// Ready when no skin waits or its texture has loaded.
			get { return mCurrCharacter.willSwitchSkin == null || mCurrCharacter.willSwitchSkinTexture != null; }
		}

		void Awake()
		{
			// A controller placed in a scene takes over the shared reference when it wakes.
			mSharedController = this;
			mAssetManager = TallenorDressAssetManager.SharedManager;
		}

		#region Preparing

		public void PrepareDressDatas()
		{
			// The asset manager reads the catalogue only once, however often this runs.
			mAssetManager.LoadDressDatas();
			mDressDatasPrepared = true;
		}

		// The character set now is the main one: it gets the basic dress, the suit effect and the dress sound.
		public void PrepareBasicDress()
		{
			// Must follow SetDressCharacter. The basic dress replaces whatever that character wore
			// or had waiting.
			mMainCharacter = mCurrCharacter;
			PrepareDesignItems(mAssetManager.BasicDressItemNames);
			mBasicDressPrepared = true;
		}

		public void SetDressCharacter(Transform pCharacter, string pRootBoneName)
		{
			// Destroyed characters compare equal to null; they are collected first and removed
			// afterwards, since keys cannot be removed while being enumerated.
			List<Transform> lGone = new List<Transform>();
			foreach (Transform lCharacter in mCharacters.Keys)
			{
				if (lCharacter == null)
				{
					lGone.Add(lCharacter);
				}
			}
			foreach (Transform lCharacter in lGone)
			{
				mCharacters.Remove(lCharacter);
			}

			DressedCharacter lDressed;
			if (!mCharacters.TryGetValue(pCharacter, out lDressed))
			{
				lDressed = new DressedCharacter();
				lDressed.character = pCharacter;
				mCharacters.Add(pCharacter, lDressed);
			}
			// Searches depth first from the character itself; without a match the character acts
			// as the root.
			lDressed.rootBone = FindDescendant(pCharacter, pRootBoneName) ?? pCharacter;
			mCurrCharacter = lDressed;
			// Aliases the current character's renderer dictionary, so the public field follows
			// later dressing.
			mDressedSytleItemLinkedRenderers = lDressed.renderers;
		}

		// Forgets a character that is about to go, with what it wears.
		public void CleanDressCharacter(Transform pCharacter)
		{
			DressedCharacter lDressed;
			if (!mCharacters.TryGetValue(pCharacter, out lDressed))
			{
				return;
			}
			// Destroys only the instances; linked icons keep their Selected state.
			foreach (GameObject lObject in lDressed.itemObjects.Values)
			{
				if (lObject != null)
				{
					Destroy(lObject);
				}
			}
			mCharacters.Remove(pCharacter);
			if (mCurrCharacter == lDressed)
			{
				mCurrCharacter = null;
				// A fresh empty dictionary, so the public field no longer shows the removed
				// character's renderers.
				mDressedSytleItemLinkedRenderers = new Dictionary<string, SkinnedMeshRenderer>();
			}
		}

		public void PrepareAddStyleItem(string pItemName, TallenorDressStyleCategoryItemData pItemData)
		{
			PrepareAddItem(mCurrCharacter, pItemName, pItemData);
		}

		public void PrepareRemoveStyleItem(string pItemName, TallenorDressStyleCategoryItemData pItemData)
		{
			// Cancels a pending add; removal is queued only for an item that is worn.
			mCurrCharacter.willAddItems.Remove(pItemName);
			if (mCurrCharacter.styleItems.ContainsKey(pItemName))
			{
				mCurrCharacter.willRemoveItems.Add(pItemName);
			}
		}

		// Takes off everything of the tab's categories, and drops what waited to be put on there.
		public void PrepareRemoveStyleItemsByUICategory(TallenorUIDressCategoryData pUICategoryData)
		{
			List<string> lCategories = new List<string>(pUICategoryData.Categories);
			foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> lItem in mCurrCharacter.styleItems)
			{
				if (lCategories.Contains(lItem.Value.StyleItemInfo.category))
				{
					mCurrCharacter.willRemoveItems.Add(lItem.Key);
				}
			}
			foreach (string lCategory in lCategories)
			{
				// Also clears pending adds in the tab's categories that are not worn yet.
				DropWillAddCategory(mCurrCharacter, lCategory);
			}
		}

		// A designed dress (category -> item name) replaces the whole dress.
		public void PrepareDesignStyleItems(Dictionary<string, string> pDesignItems)
		{
			// Only the item names are used; the category keys are ignored.
			PrepareDesignItems(new List<string>(pDesignItems.Values));
		}

		// One random item a category, from the items not rejected (any item of the category when none is left); locked items only
		// when allowed. The picks join the rejected items when asked, so the next character differs.
		public void PrepareRandomStyleItems(bool pAllowLockedItems, ref Dictionary<string, TallenorDressStyleCategoryItemData> pRejectItemDatas, bool pRejectPickedItems)
		{
			Dictionary<string, List<TallenorDressStyleCategoryItemData>> lAllItems = new Dictionary<string, List<TallenorDressStyleCategoryItemData>>();
			Dictionary<string, List<TallenorDressStyleCategoryItemData>> lFreshItems = new Dictionary<string, List<TallenorDressStyleCategoryItemData>>();
			foreach (TallenorDressStyleCategoryItemData lItemData in mAssetManager.StyleItemDatas.Values)
			{
				TallenorDressStyleItemInfo lInfo = lItemData.StyleItemInfo;
				// Hidden packs are always skipped; locked ones are kept when allowed or when the
				// item was unlocked by a reward.
				if (mAssetManager.DressModelPackIsHidden(lInfo.modelPack))
				{
					continue;
				}
				if (!pAllowLockedItems && mAssetManager.DressModelPackIsLocked(lInfo.modelPack) && !DressItemIsRewardUnlocked(lInfo.modelItem))
				{
					continue;
				}
				AddToCategoryList(lAllItems, lItemData);
				// An item is fresh when its name is not a key of the rejected dictionary.
				if (!pRejectItemDatas.ContainsKey(lInfo.name))
				{
					AddToCategoryList(lFreshItems, lItemData);
				}
			}

			List<string> lPicked = new List<string>();
			foreach (KeyValuePair<string, List<TallenorDressStyleCategoryItemData>> lCategory in lAllItems)
			{
				List<TallenorDressStyleCategoryItemData> lChoices;
				// Example: if all three "hat" items are rejected, "hat" has no fresh list and the
				// pick comes from all three.
				if (!lFreshItems.TryGetValue(lCategory.Key, out lChoices))
				{
					lChoices = lCategory.Value;
				}
				// The integer Range excludes its upper bound, so the index runs from 0 to Count-1;
				// every list here holds at least one item.
				TallenorDressStyleCategoryItemData lPick = lChoices[Random.Range(0, lChoices.Count)];
				lPicked.Add(lPick.StyleItemInfo.name);
				if (pRejectPickedItems)
				{
					pRejectItemDatas[lPick.StyleItemInfo.name] = lPick;
				}
			}
			// Items worn but not picked are queued for removal.
			PrepareDesignItems(lPicked);
		}

		public void PrepareSwitchSkin(TallenorDressSkinCategoryItemData pSkinData)
		{
			mCurrCharacter.willSwitchSkin = pSkinData;
			mCurrCharacter.willSwitchSkinTexture = Resources.Load<Texture>(pSkinData.SkinItemInfo.modelItem);
		}

		void PrepareDesignItems(List<string> pItemNames)
		{
			DressedCharacter lDressed = mCurrCharacter;
			// Any earlier pending changes are thrown away.
			lDressed.willAddItems.Clear();
			lDressed.willAddModels.Clear();
			lDressed.willRemoveItems.Clear();
			// Example: worn {A,B}, list {B,C}: A is queued for removal, C for adding, and B stays.
			foreach (string lName in lDressed.styleItems.Keys)
			{
				if (!pItemNames.Contains(lName))
				{
					lDressed.willRemoveItems.Add(lName);
				}
			}
			foreach (string lName in pItemNames)
			{
				TallenorDressStyleCategoryItemData lItemData = mAssetManager.GetStyleItemData(lName);
				if (lItemData == null)
				{
					Debug.LogWarning("TallenorDressController: no dress item " + lName);
					continue;
				}
				if (!lDressed.styleItems.ContainsKey(lName))
				{
					PrepareAddItem(lDressed, lName, lItemData);
				}
			}
		}

		void PrepareAddItem(DressedCharacter pDressed, string pItemName, TallenorDressStyleCategoryItemData pItemData)
		{
			// One pending item per category: a new pick replaces an earlier pending pick of the
			// same category.
			DropWillAddCategory(pDressed, pItemData.StyleItemInfo.category);
			// Putting an item back on cancels its queued removal.
			pDressed.willRemoveItems.Remove(pItemName);
			pDressed.willAddItems[pItemName] = pItemData;
			// The model loads now, so the Update call later only makes the instance.
			pDressed.willAddModels[pItemName] = mAssetManager.LoadModelItem(pItemData.StyleItemInfo.modelPack, pItemData.StyleItemInfo.modelItem);
		}

		static void DropWillAddCategory(DressedCharacter pDressed, string pCategory)
		{
			// Names are collected first because entries cannot be removed while enumerating.
			List<string> lNames = new List<string>();
			foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> lItem in pDressed.willAddItems)
			{
				if (lItem.Value.StyleItemInfo.category == pCategory)
				{
					lNames.Add(lItem.Key);
				}
			}
			foreach (string lName in lNames)
			{
				pDressed.willAddItems.Remove(lName);
				pDressed.willAddModels.Remove(lName);
			}
		}

		static void AddToCategoryList(Dictionary<string, List<TallenorDressStyleCategoryItemData>> pLists, TallenorDressStyleCategoryItemData pItemData)
		{
			List<TallenorDressStyleCategoryItemData> lList;
			if (!pLists.TryGetValue(pItemData.StyleItemInfo.category, out lList))
			{
				lList = new List<TallenorDressStyleCategoryItemData>();
				pLists.Add(pItemData.StyleItemInfo.category, lList);
			}
			lList.Add(pItemData);
		}

		#endregion

		#region Dressing

		// Takes off and puts on what waits; pRefreshAll shows and binds again every item worn; pPlayEffect plays the suit effect
		// and dress sound when the main character's dress changed; pCleanUnused lets go the model packs no longer used.
		public void UpdateStyleItems(bool pPlayEffect = true, bool pRefreshAll = false, bool pCleanUnused = true)
		{
			DressedCharacter lDressed = mCurrCharacter;
			bool lChanged = false;

			foreach (string lName in lDressed.willRemoveItems)
			{
				// True only when the item was actually worn.
				lChanged |= TakeOffItem(lDressed, lName);
			}
			lDressed.willRemoveItems.Clear();

			foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> lItem in lDressed.willAddItems)
			{
				List<string> lSameCategory = new List<string>();
				foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> lWorn in lDressed.styleItems)
				{
					if (lWorn.Value.StyleItemInfo.category == lItem.Value.StyleItemInfo.category)
					{
						lSameCategory.Add(lWorn.Key);
					}
				}
				// Worn items of the same category come off first, keeping one item per category.
				foreach (string lName in lSameCategory)
				{
					TakeOffItem(lDressed, lName);
				}
				// willAddModels always has this key, since PrepareAddItem adds both entries
				// together.
				PutOnItem(lDressed, lItem.Key, lItem.Value, lDressed.willAddModels[lItem.Key]);
				lChanged = true;
			}
			lDressed.willAddItems.Clear();
			lDressed.willAddModels.Clear();

			if (pRefreshAll)
			{
				// Binds every worn item again to the current root bone, which SetDressCharacter
				// may have changed.
				foreach (SkinnedMeshRenderer lRenderer in lDressed.renderers.Values)
				{
					if (lRenderer != null)
					{
						lRenderer.gameObject.SetActive(true);
						BindBones(lDressed, lRenderer);
					}
				}
			}

			// Only when something was taken off or put on; PlayDressEffects further limits this to
			// the main character.
			if (pPlayEffect && lChanged)
			{
				PlayDressEffects(lDressed);
			}

			if (pCleanUnused)
			{
				HashSet<string> lUsedPacks = new HashSet<string>();
				// Example: one character wears an item from pack "p1" and another waits for one
				// from "p2"; both packs stay cached and all others are dropped.
				foreach (DressedCharacter lCharacter in mCharacters.Values)
				{
					foreach (TallenorDressStyleCategoryItemData lItemData in lCharacter.styleItems.Values)
					{
						lUsedPacks.Add(lItemData.StyleItemInfo.modelPack);
					}
					foreach (TallenorDressStyleCategoryItemData lItemData in lCharacter.willAddItems.Values)
					{
						lUsedPacks.Add(lItemData.StyleItemInfo.modelPack);
					}
				}
				mAssetManager.CleanUnusedModelPacks(lUsedPacks);
			}
		}

		// Puts the waiting skin's texture on the character's own renderers (not on its style items).
		public void UpdateDressSkin()
		{
			DressedCharacter lDressed = mCurrCharacter;
			if (lDressed.willSwitchSkin == null)
			{
				return;
			}
			// Includes inactive renderers, and skips those of worn style items.
			foreach (SkinnedMeshRenderer lRenderer in lDressed.character.GetComponentsInChildren<SkinnedMeshRenderer>(true))
			{
				if (!lDressed.renderers.ContainsValue(lRenderer))
				{
					// Reading material gives this renderer its own material instance, so other
					// users of the shared material keep their texture.
					lRenderer.material.mainTexture = lDressed.willSwitchSkinTexture;
				}
			}
			if (lDressed.skin != null && lDressed.skin.linkedUiIconItem != null)
			{
				lDressed.skin.linkedUiIconItem.Selected = false;
			}
			lDressed.skin = lDressed.willSwitchSkin;
			if (lDressed.skin.linkedUiIconItem != null)
			{
				lDressed.skin.linkedUiIconItem.Selected = true;
			}
			lDressed.willSwitchSkin = null;
			lDressed.willSwitchSkinTexture = null;
			// A skin switch always plays the effects for the main character, even when the same
			// skin is chosen again.
			PlayDressEffects(lDressed);
		}

		void PutOnItem(DressedCharacter pDressed, string pItemName, TallenorDressStyleCategoryItemData pItemData, GameObject pModel)
		{
			// Recorded as worn even without a model, so the icon still shows as selected.
			pDressed.styleItems[pItemName] = pItemData;
			if (pItemData.linkedUiIconItem != null)
			{
				pItemData.linkedUiIconItem.Selected = true;
			}
			if (pModel == null)
			{
				return;
			}

			GameObject lObject = (GameObject)Instantiate(pModel, pDressed.character);
			// Drops the "(Clone)" suffix Unity adds to instance names.
			lObject.name = pModel.name;
			lObject.SetActive(true);
			pDressed.itemObjects[pItemName] = lObject;

			// Only the first skinned renderer, searching inactive children too, is bound and
			// tracked.
			SkinnedMeshRenderer lRenderer = lObject.GetComponentInChildren<SkinnedMeshRenderer>(true);
			if (lRenderer != null)
			{
				BindBones(pDressed, lRenderer);
				pDressed.renderers[pItemName] = lRenderer;
			}

			// Particle systems in the item follow its category's light effect switch.
			bool lLightEffectOn = mAssetManager.CategoryLightEffectIsOn(pItemData.StyleItemInfo.category);
			foreach (ParticleSystem lEffect in lObject.GetComponentsInChildren<ParticleSystem>(true))
			{
				lEffect.gameObject.SetActive(lLightEffectOn);
			}
		}

		bool TakeOffItem(DressedCharacter pDressed, string pItemName)
		{
			TallenorDressStyleCategoryItemData lItemData;
			if (!pDressed.styleItems.TryGetValue(pItemName, out lItemData))
			{
				return false;
			}
			pDressed.styleItems.Remove(pItemName);
			pDressed.renderers.Remove(pItemName);
			GameObject lObject;
			if (pDressed.itemObjects.TryGetValue(pItemName, out lObject))
			{
				pDressed.itemObjects.Remove(pItemName);
				if (lObject != null)
				{
					// Hidden at once, because Destroy takes effect only at the end of the frame.
					lObject.SetActive(false);
					Destroy(lObject);
				}
			}
			if (lItemData.linkedUiIconItem != null)
			{
				lItemData.linkedUiIconItem.Selected = false;
			}
			return true;
		}

		// The item's renderer follows the character's skeleton: its root and each bone by name.
		static void BindBones(DressedCharacter pDressed, SkinnedMeshRenderer pRenderer)
		{
			// The bones property returns a copy, so the changed array must be assigned back below.
			Transform[] lBones = pRenderer.bones;
			for (int i = 0; i < lBones.Length; i++)
			{
				// Bones are matched by name under the root bone; a bone with no match keeps its
				// old reference.
				Transform lBone = lBones[i] != null ? FindDescendant(pDressed.rootBone, lBones[i].name) : null;
				if (lBone != null)
				{
					lBones[i] = lBone;
				}
			}
			pRenderer.bones = lBones;
			pRenderer.rootBone = pDressed.rootBone;
		}

		/// <summary>
		/// Depth-first pre-order search from pParent itself; the first match wins.
		/// </summary>
		static Transform FindDescendant(Transform pParent, string pName)
		{
			if (pParent.name == pName)
			{
				return pParent;
			}
			foreach (Transform lChild in pParent)
			{
				Transform lFound = FindDescendant(lChild, pName);
				if (lFound != null)
				{
					return lFound;
				}
			}
			return null;
		}

		void PlayDressEffects(DressedCharacter pDressed)
		{
			// Other characters change silently.
			if (pDressed != mMainCharacter)
			{
				return;
			}
			if (MainCharacterSuitEffect != null)
			{
				MainCharacterSuitEffect.Play();
			}
			if (!DressSoundEffectDisabled && !string.IsNullOrEmpty(mAssetManager.DressSoundName))
			{
				if (mAudioSource == null)
				{
					mAudioSource = gameObject.AddComponent<AudioSource>();
				}
				// The clip is loaded from Resources under the dress sound name each time it plays.
				mAudioSource.PlayOneShot(Resources.Load<AudioClip>(mAssetManager.DressSoundName));
			}
		}

		#endregion

		#region Queries

		public bool StyleItemIsDressed(string pItemName)
		{
			return mCurrCharacter.styleItems.ContainsKey(pItemName);
		}

		public bool StyleItemIsSkinned(string pSkinName)
		{
			// Compared by skin name, not by data object.
			return mCurrCharacter.skin != null && mCurrCharacter.skin.SkinItemInfo.name == pSkinName;
		}

		// The style item whose renderer is on this object.
		public TallenorDressStyleCategoryItemData GetDressStyleCategoryItemData(GameObject pRendererObject)
		{
			foreach (KeyValuePair<string, SkinnedMeshRenderer> lPair in mCurrCharacter.renderers)
			{
				if (lPair.Value != null && lPair.Value.gameObject == pRendererObject)
				{
					// Every renderer key is also worn, since PutOnItem and TakeOffItem add and
					// remove both entries together.
					return mCurrCharacter.styleItems[lPair.Key];
				}
			}
			return null;
		}

		// The icon atlases of the tab's item packs are at hand.
		public bool UiCategoryIconUiAtlasesIsReady(TallenorUIDressCategoryData pUICategoryData)
		{
			foreach (TallenorDressCategoryItemPackData lItemPack in pUICategoryData.CategoryItemPackDatas)
			{
				// A tab with no item packs counts as ready.
				if (!lItemPack.IsDownloaded)
				{
					return false;
				}
			}
			return true;
		}

		// Items unlocked for this session by a rewarded video, by model item.
		public void AddRewardUnlockDressItem(string pModelItem)
		{
			mRewardUnlockedItems.Add(pModelItem);
		}

		public bool DressItemIsRewardUnlocked(string pModelItem)
		{
			return mRewardUnlockedItems.Contains(pModelItem);
		}

		#endregion

		// Stops the character's idle animation; with pDisablePlayer the player stays off, else it goes on with the dress poses.
		public void StopCharacterIdleAnimation(bool pDisablePlayer = true)
		{
			// Does nothing while no character is set.
			if (mCurrCharacter == null)
			{
				return;
			}
			TallenorRoleIdleAnimationPlayer lPlayer = mCurrCharacter.character.GetComponent<TallenorRoleIdleAnimationPlayer>();
			if (lPlayer == null)
			{
				return;
			}
			lPlayer.StopAnimation();
			if (pDisablePlayer)
			{
				lPlayer.enabled = false;
			}
			else
			{
				lPlayer.enabled = true;
				// The poses come from InitRoleAnimationConfigurationDatas on the asset manager.
				lPlayer.UpdateAnimationDatas(mAssetManager.RoleAnimationPlayerData);
			}
		}
	}
}
