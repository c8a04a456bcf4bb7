using System.Collections;
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	// The more-apps shelf icon: downloads the ad index and one app's icon, and shows it on the shelf's texture once the shelf is there.
	public class TallenorAppShelfIconController : MonoBehaviour
	{
		const string SHELF_TAG = "MoreApps_AppShelf";

		static TallenorAppShelfIconController mSharedController;

		public static TallenorAppShelfIconController SharedController
		{
			get
			{
				if (mSharedController == null)
				{
					GameObject lObject = new GameObject("TallenorAppShelfIconController");
					DontDestroyOnLoad(lObject);
					mSharedController = lObject.AddComponent<TallenorAppShelfIconController>();
				}
				return mSharedController;
			}
		}

		public static void InitAd(string pIndexUrl)
		{
			SharedController.StartCoroutine(SharedController.LoadAd(pIndexUrl));
		}

		IEnumerator LoadAd(string pIndexUrl)
		{
			TallenorAdIndexData lIndexData = null;
			yield return StartCoroutine(mDownloadManager.DownloadIndexData(pIndexUrl, delegate(TallenorAdIndexData pData) { lIndexData = pData; }));
			if (lIndexData == null)
			{
				yield break;
			}

			TallenorAdIndexData.AppData lApp = lIndexData.Apps[Random.Range(0, lIndexData.Apps.Count)];
			Texture2D lIcon = null;
			yield return StartCoroutine(mDownloadManager.DownloadImage(lApp.IconUrl, lApp.IconVersion, delegate(Texture2D pTexture) { lIcon = pTexture; }));
			if (lIcon == null)
			{
				yield break;
			}

			// The shelf belongs to the game's screen, which may come after the download.
			UITexture lShelfTexture;
			while ((lShelfTexture = FindShelfTexture()) == null)
			{
				yield return new WaitForSeconds(1f);
			}
			lShelfTexture.mainTexture = lIcon;
		}

		UITexture FindShelfTexture()
		{
			GameObject lShelf = GameObject.FindWithTag(SHELF_TAG);
			return lShelf != null ? lShelf.GetComponentInChildren<UITexture>(true) : null;
		}

		TallenorAdDownloadManager mDownloadManager = new TallenorAdDownloadManager();
	}
}
