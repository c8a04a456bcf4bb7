/*
 * Fetches an advertising index JSON and versioned ad images through Unity's WWW inside coroutines,
 * keeping a copy of each under Application.temporaryCachePath. Both methods are IEnumerators that
 * a MonoBehaviour must drive with StartCoroutine, and each reports through a callback that
 * receives null on failure. Index data prefers the network and falls back to the cached copy.
 * Images prefer the cached copy and go to the network only when no file exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using RenreRia.GlobalCommon;

namespace RenreRia.EmbeddedAdvertising
{
    internal class TallenorAdDownloadManager
    {
        #region Methods

        public TallenorAdDownloadManager()
        {

        }

        /// <summary>
        /// Runs up to two loads. The network URL is tried when the device reports any reachability.
        /// The cached file is tried only if the network attempt produced no parsed index. The
        /// callback runs once at the end with the parsed data or null.
        /// </summary>
        public IEnumerator DownloadIndexData(string pUrl, Action<TallenorAdIndexData> pEndAction)
        {
            string tUrlLocaltion = null;
            TallenorAdIndexData indexData = null;

            // The name keeps the URL's base name, then an underscore, then the extension with its
            // dot; for example a URL ending in ads/index.json maps to index_.json in the temporary
            // cache folder.
            string cachePath = Application.temporaryCachePath + "/" + Path.GetFileNameWithoutExtension(pUrl) + "_" + Path.GetExtension(pUrl);
            if (File.Exists(cachePath))
            {
                // Existence is checked before the network request, so a file written later in this
                // same call is not used as the fallback.
                tUrlLocaltion = TallenorPlatformSpecialSettings.LocalPathProtocalHeader + cachePath;
            }

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                using (WWW www = new WWW(pUrl))
                {
                    yield return www;

                    if (!string.IsNullOrEmpty(www.error))
                    {
                        Debug.LogWarning(this.GetType() + "->DownloadIndexData: www error [" + www.error + "]");
                    }
                    else
                    {
                        Boomlagoon.JSON.JSONObject jo = Boomlagoon.JSON.JSONObject.Parse(www.text);

                        if (jo == null)
                        {
                            Debug.LogWarning(www.text);
                            Debug.LogWarning(this.GetType() + "->DownloadIndexData: json parse failed.");
                        }
                        else
                        {
                            indexData = TallenorAdIndexData.PhaseData(jo);
                            if (indexData == null)
                            {
                                Debug.LogWarning(this.GetType() + "->DownloadIndexData: index data parse failed.");
                            }
                            else
                            {
                                // The cache is overwritten only after JSON parsing and
                                // TallenorAdIndexData.PhaseData both succeed, so a malformed
                                // response never replaces a stored copy.
                                File.WriteAllBytes(cachePath, www.bytes);
                            }
                        }
                    }
                }
            }

            // Reached when the device is offline, the request failed, or either parse step
            // returned null.
            if (indexData == null && !string.IsNullOrEmpty(tUrlLocaltion))
            {
                using (WWW www = new WWW(tUrlLocaltion))
                {
                    yield return www;

                    if (!string.IsNullOrEmpty(www.error))
                    {
                        Debug.LogWarning(this.GetType() + "->DownloadIndexData: www error [" + www.error + "]");
                    }
                    else
                    {
                        Boomlagoon.JSON.JSONObject jo = Boomlagoon.JSON.JSONObject.Parse(www.text);

                        if (jo == null)
                        {
                            Debug.LogWarning(www.text);
                            Debug.LogWarning(this.GetType() + "->DownloadIndexData: json parse failed.");
                        }
                        else
                        {
                            indexData = TallenorAdIndexData.PhaseData(jo);
                            if (indexData == null)
                            {
                                Debug.LogWarning(this.GetType() + "->DownloadIndexData: index data parse failed.");
                            }
                        }
                    }
                }
            }

            if (pEndAction != null)
            {
                pEndAction(indexData);
            }
        }

        public IEnumerator DownloadImage(string pUrl, int pVersion, Action<Texture2D> pEndAction)
        {
            Texture2D texture = null;
            // The version is part of the file name: banner.png with version 3 becomes
            // banner_3.png, so a request for version 4 finds no file and goes to the network.
            string cachePath = Application.temporaryCachePath + "/" + Path.GetFileNameWithoutExtension(pUrl) + "_" + pVersion + Path.GetExtension(pUrl);
            if (File.Exists(cachePath))
            {
                // pUrl is replaced, so an image cached for a given version is not fetched again.
                pUrl = TallenorPlatformSpecialSettings.LocalPathProtocalHeader + cachePath;
            }

            using (WWW www = new WWW(pUrl))
            {
                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogWarning(this.GetType() + "->DownloadIndexData: www error [" + www.error + "]");
                }
                else
                {
                    texture = www.textureNonReadable;
                    // Runs for cache hits too, rewriting the file with the bytes just read from
                    // it.
                    File.WriteAllBytes(cachePath, www.bytes);
                }
            }

            if (pEndAction != null)
            {
                pEndAction(texture);
            }
        }

        #endregion
    }
}
