// Stand-in for Prime31 Etcetera's EtceteraAndroidManager: the alert and album events the game subscribes to.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;
	public static event Action<string> albumChooserSucceededEvent;
	public static event Action albumChooserCancelledEvent;

	internal static void RaiseAlertButtonClicked(string title) { var h = alertButtonClickedEvent; if (h != null) h(title); }
	internal static void RaiseAlertCancelled() { var h = alertCancelledEvent; if (h != null) h(); }
	internal static void RaiseAlbumChooserCancelled() { var h = albumChooserCancelledEvent; if (h != null) h(); }
}
