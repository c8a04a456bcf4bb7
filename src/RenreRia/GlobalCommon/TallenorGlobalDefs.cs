using System.Collections;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	// The framework's global helpers: child instancing, asset cleaning, picking and screen/world conversions, UV fitting and the shared settings.
	public static class TallenorGlobalDefs
	{
		public const string ResourceName_TextureWhite = "texture_white";

		const string SETTINGS_KEY_MUSIC_IS_ON = "Settings_MusicIsOn";

		// Saved with the player's preferences; music is on until switched off.
		public static bool Settings_MusicIsOn
		{
			get { return PlayerPrefs.GetInt(SETTINGS_KEY_MUSIC_IS_ON, 1) != 0; }
			set { PlayerPrefs.SetInt(SETTINGS_KEY_MUSIC_IS_ON, value ? 1 : 0); }
		}

		// A helper object kept across levels, for coroutines of objects that are not behaviours.
		public static MonoBehaviour ShareGlobalHelper
		{
			get
			{
				if (mShareGlobalHelper == null)
				{
					GameObject lHelperObject = new GameObject("TallenorGlobalHelper");
					Object.DontDestroyOnLoad(lHelperObject);
					mShareGlobalHelper = lHelperObject.AddComponent<TallenorGlobalHelper>();
				}
				return mShareGlobalHelper;
			}
		}

		static TallenorGlobalHelper mShareGlobalHelper;

		class TallenorGlobalHelper : MonoBehaviour
		{
		}

		public static GameObject AddChild(this GameObject pParent, GameObject pPrefab)
		{
			return AddChild(pParent, null, pPrefab);
		}

		// An instance of the prefab under the parent, at its origin and in its layer, named pName (the prefab's name when none); null without a prefab.
		public static GameObject AddChild(GameObject pParent, string pName, GameObject pPrefab)
		{
			if (pPrefab == null)
			{
				return null;
			}

			GameObject lObject = Object.Instantiate(pPrefab) as GameObject;
			lObject.name = string.IsNullOrEmpty(pName) ? pPrefab.name : pName;
			if (pParent != null)
			{
				Transform lTrans = lObject.transform;
				lTrans.parent = pParent.transform;
				lTrans.localPosition = Vector3.zero;
				lTrans.localRotation = Quaternion.identity;
				lTrans.localScale = Vector3.one;
				lObject.layer = pParent.layer;
			}
			return lObject;
		}

		// The first component T on the object or one of its parents.
		public static T FindInParents<T>(this GameObject pObject) where T : Component
		{
			for (Transform lTrans = pObject != null ? pObject.transform : null; lTrans != null; lTrans = lTrans.parent)
			{
				T lComponent = lTrans.GetComponent<T>();
				if (lComponent != null)
				{
					return lComponent;
				}
			}
			return null;
		}

		public static IEnumerator CleanUnusedAssets()
		{
			yield return Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}

		// The object whose collider is hit first through the screen position, among the layers of the mask.
		public static GameObject PickObject(Camera pCamera, Vector3 pScreenPos, int pLayerMask)
		{
			RaycastHit lHit;
			if (Physics.Raycast(pCamera.ScreenPointToRay(pScreenPos), out lHit, pCamera.farClipPlane, pLayerMask))
			{
				return lHit.collider.gameObject;
			}
			return null;
		}

		// The world point under the screen position that lies at the world depth pWorldZ.
		public static Vector3 GetWorldPos(Camera pCamera, Vector3 pScreenPos, float pWorldZ)
		{
			return RayPointAtWorldZ(pCamera.ScreenPointToRay(pScreenPos), pWorldZ);
		}

		public static Vector3 GetWorldPosFromViewport(Camera pCamera, Vector3 pViewportPos, float pWorldZ)
		{
			return RayPointAtWorldZ(pCamera.ViewportPointToRay(pViewportPos), pWorldZ);
		}

		static Vector3 RayPointAtWorldZ(Ray pRay, float pWorldZ)
		{
			Vector3 lOrigin = pRay.origin;
			Vector3 lDirection = pRay.direction;
			if (Mathf.Approximately(lDirection.z, 0f))
			{
				return new Vector3(lOrigin.x, lOrigin.y, pWorldZ);
			}
			return lOrigin + lDirection * ((pWorldZ - lOrigin.z) / lDirection.z);
		}

		// The angle brought into -180..180 degrees.
		public static float WrapAngle(float pAngle)
		{
			while (pAngle > 180f)
			{
				pAngle -= 360f;
			}
			while (pAngle < -180f)
			{
				pAngle += 360f;
			}
			return pAngle;
		}

		// Crops the texture's uv rectangle around its centre to the aspect the widget shows (its scale counted when pIncludeScale), so the picture is not stretched.
		public static void NormalizeUITextureUVRect(UITexture pUiTexture, bool pIncludeScale = true)
		{
			Texture lTexture = pUiTexture.mainTexture;
			if (lTexture == null || lTexture.width <= 0 || lTexture.height <= 0 || pUiTexture.width <= 0 || pUiTexture.height <= 0)
			{
				return;
			}

			float lWidgetAspect = (float)pUiTexture.width / pUiTexture.height;
			Vector3 lScale = pUiTexture.transform.localScale;
			if (pIncludeScale && lScale.y != 0f)
			{
				lWidgetAspect *= Mathf.Abs(lScale.x / lScale.y);
			}
			float lTextureAspect = (float)lTexture.width / lTexture.height;

			Rect lUVRect = new Rect(0f, 0f, 1f, 1f);
			if (lTextureAspect > lWidgetAspect)
			{
				lUVRect.width = lWidgetAspect / lTextureAspect;
				lUVRect.x = (1f - lUVRect.width) / 2f;
			}
			else
			{
				lUVRect.height = lTextureAspect / lWidgetAspect;
				lUVRect.y = (1f - lUVRect.height) / 2f;
			}
			pUiTexture.uvRect = lUVRect;
		}
	}
}
