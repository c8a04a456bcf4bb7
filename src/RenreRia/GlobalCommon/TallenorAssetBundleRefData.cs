using System.Collections.Generic;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	// A bundle of assets used by name and by count; unused assets are let go on clean.
	// The stand-in engine has no AssetBundle: a bundle's assets are the game's Resources of those names.
	public class TallenorAssetBundleRefData : CocoAssetRefData
	{
		// Resources are at hand from the start.
		public override bool IsDownloaded
		{
			get { return true; }
		}

		// The named asset, loaded on its first use and counted as one more use.
		public T UseAsset<T>(string pAssetName) where T : Object
		{
			Object lAsset;
			if (!mAssets.TryGetValue(pAssetName, out lAsset) || lAsset == null)
			{
				lAsset = Resources.Load(pAssetName, typeof(T));
				if (lAsset == null)
				{
					return null;
				}
				mAssets[pAssetName] = lAsset;
				mUseCounts[pAssetName] = 0;
			}
			mUseCounts[pAssetName]++;
			return lAsset as T;
		}

		public void UnuseAsset(string pAssetName)
		{
			int lCount;
			if (mUseCounts.TryGetValue(pAssetName, out lCount) && lCount > 0)
			{
				mUseCounts[pAssetName] = lCount - 1;
			}
		}

		public override void CleanAllUnusedDatas()
		{
			List<string> lUnusedNames = new List<string>();
			foreach (KeyValuePair<string, int> lPair in mUseCounts)
			{
				if (lPair.Value <= 0)
				{
					lUnusedNames.Add(lPair.Key);
				}
			}
			foreach (string lName in lUnusedNames)
			{
				Object lAsset = mAssets[lName];
				if (lAsset != null && !(lAsset is GameObject) && !(lAsset is Component))
				{
					Resources.UnloadAsset(lAsset);
				}
				mAssets.Remove(lName);
				mUseCounts.Remove(lName);
			}
		}

		Dictionary<string, Object> mAssets = new Dictionary<string, Object>();
		Dictionary<string, int> mUseCounts = new Dictionary<string, int>();
	}
}
