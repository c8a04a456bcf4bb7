using UnityEngine;
using RenreRia.SceneManagement;

/// <summary>
/// The panel of gesture hint icons: its children named after a gesture type ("Tap", "Drag",
/// "Pinch", ...) are shown for the gestures the current scene prompts and hidden once used.
/// </summary>
public class GameGesturePanel : MonoBehaviour
{
	// Shows the icons of the given types only; null or None entries show nothing.
	public void ResetShowedGestureTypes(TallenorGestureType[] pGestureTypes)
	{
		foreach (Transform vIcon in transform)
		{
			vIcon.gameObject.SetActive(false);
		}

		if (pGestureTypes == null)
		{
			return;
		}

		foreach (TallenorGestureType vGestureType in pGestureTypes)
		{
			Transform vIcon = GestureIcon(vGestureType);
			if (vIcon != null)
			{
				vIcon.gameObject.SetActive(true);
			}
		}
	}

	public void HideGestureIcon(TallenorGestureType pGestureType)
	{
		Transform vIcon = GestureIcon(pGestureType);
		if (vIcon != null)
		{
			vIcon.gameObject.SetActive(false);
		}
	}

	Transform GestureIcon(TallenorGestureType pGestureType)
	{
		if (pGestureType == TallenorGestureType.None)
		{
			return null;
		}
		return transform.Find(pGestureType.ToString());
	}
}
