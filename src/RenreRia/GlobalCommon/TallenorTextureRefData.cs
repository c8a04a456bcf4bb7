using System.Collections;
using System.IO;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	// A texture loaded from a url (the web, or a local file behind LocalPathProtocalHeader); the texture is made on first use and destroyed on clean once unused.
	public class TallenorTextureRefData : CocoAssetRefData
	{
		// pVersion is the cache version of the url, -1 for none; the stand-in WWW keeps no cache, so every version loads from the url.
		public TallenorTextureRefData(string pUrl, int pVersion)
		{
			mUrl = pUrl;
			mVersion = pVersion;
			TallenorGlobalDefs.ShareGlobalHelper.StartCoroutine(Download());
		}

		public override bool IsDownloaded
		{
			get { return mIsDownloaded; }
		}

		// The texture, counted as one more use; null while not downloaded or when the download failed.
		public Texture2D UseTexture()
		{
			if (mTexture == null && mBytes != null)
			{
				mTexture = new Texture2D(2, 2);
				mTexture.LoadImage(mBytes);
				mTexture.name = Path.GetFileNameWithoutExtension(mUrl);
			}
			if (mTexture != null)
			{
				mUseCount++;
			}
			return mTexture;
		}

		public void UnuseTexture()
		{
			if (mUseCount > 0)
			{
				mUseCount--;
			}
		}

		public override void CleanAllUnusedDatas()
		{
			if (mUseCount <= 0 && mTexture != null)
			{
				Object.Destroy(mTexture);
				mTexture = null;
			}
		}

		IEnumerator Download()
		{
			using (WWW www = new WWW(mUrl))
			{
				yield return www;

				if (string.IsNullOrEmpty(www.error))
				{
					mBytes = www.bytes;
				}
				else
				{
					Debug.LogWarning(GetType() + "->Download: www error [" + www.error + "] version " + mVersion);
				}
			}
			// Set on failure too, so that waiters go on (and find no texture).
			mIsDownloaded = true;
		}

		string mUrl;
		int mVersion;
		bool mIsDownloaded;
		byte[] mBytes;
		Texture2D mTexture;
		int mUseCount;
	}
}
