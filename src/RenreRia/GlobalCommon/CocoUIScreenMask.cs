using System.Collections;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	// The full-screen mask over the game: its UITexture's colour covers the screen, its BoxCollider swallows touches.
	public class CocoUIScreenMask : MonoBehaviour
	{
		// Only the latest fade goes on; an older one stops where it is.
		private int mFadeId;

		public Color MaskColor
		{
			get { return GetComponent<UITexture>().color; }
			set { GetComponent<UITexture>().color = value; }
		}

		public bool ColliderEnabled
		{
			get { return GetComponent<BoxCollider>().enabled; }
			set { GetComponent<BoxCollider>().enabled = value; }
		}

		// Fades the mask from its current colour to pToColor over pDuration seconds.
		public IEnumerator FadeMask(Color pToColor, float pDuration)
		{
			int lFadeId = ++mFadeId;
			Color lFromColor = MaskColor;
			for (float lTime = 0; lTime < pDuration; lTime += Time.deltaTime)
			{
				MaskColor = Color.Lerp(lFromColor, pToColor, lTime / pDuration);
				yield return null;
				if (lFadeId != mFadeId)
				{
					yield break;
				}
			}
			MaskColor = pToColor;
		}
	}
}
