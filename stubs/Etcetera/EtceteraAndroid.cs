// Stand-in for Prime31 Etcetera's EtceteraAndroid: alerts, toasts, text to speech and the photo album of a device that refuses each request.
using UnityEngine;

/// <summary>
/// Each method only logs, where Etcetera opens native Android UI; alerts and album picks answer at
/// once, as cancelled or with the negative button.
/// </summary>
public static class EtceteraAndroid
{
	public enum AlertDialogTheme { Theme_Holo_Light_Dialog }

	public static void initTTS() { Debug.Log("Etcetera: initTTS"); }
	public static void setAlertDialogTheme(AlertDialogTheme theme) { Debug.Log("Etcetera: alert dialog theme " + theme); }

	public static void showToast(string text, bool useShortDuration) { Debug.Log("Etcetera: toast " + text); }

	public static void showAlert(string title, string message, string positiveButton)
	{
		Debug.Log("Etcetera: alert '" + title + "': " + message + " [" + positiveButton + "] -> cancelled");
		EtceteraAndroidManager.RaiseAlertCancelled();
	}
	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("Etcetera: alert '" + title + "': " + message + " [" + positiveButton + "] [" + negativeButton + "] -> " + negativeButton);
		EtceteraAndroidManager.RaiseAlertButtonClicked(negativeButton);
	}

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		Debug.Log("Etcetera: save " + pathToPhoto + " to the album as " + title + " -> failed");
		return false;
	}

	public static void promptForPictureFromAlbum(string name)
	{
		Debug.Log("Etcetera: pick a picture from the album as " + name + " -> cancelled");
		EtceteraAndroidManager.RaiseAlbumChooserCancelled();
	}
}
