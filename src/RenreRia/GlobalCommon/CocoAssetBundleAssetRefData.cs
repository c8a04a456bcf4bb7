using UnityEngine;

namespace RenreRia.GlobalCommon
{
	// One asset of type T in a bundle, used and let go through the bundle's counts.
	public class CocoAssetBundleAssetRefData<T> : CocoAssetRefData where T : Object
	{
		public CocoAssetBundleAssetRefData(TallenorAssetBundleRefData pBundleData, string pAssetName)
		{
			mBundleData = pBundleData;
			mAssetName = pAssetName;
		}

		public override bool IsDownloaded
		{
			get { return mBundleData.IsDownloaded; }
		}

		public T UseAsset()
		{
			return mBundleData.UseAsset<T>(mAssetName);
		}

		public void UnuseAsset()
		{
			mBundleData.UnuseAsset(mAssetName);
		}

		public override void CleanAllUnusedDatas()
		{
			mBundleData.CleanAllUnusedDatas();
		}

		TallenorAssetBundleRefData mBundleData;
		string mAssetName;
	}
}
