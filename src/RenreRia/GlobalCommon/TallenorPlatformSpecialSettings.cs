using UnityEngine;
using UnityEngine.iOS;

namespace RenreRia.GlobalCommon
{
	// Settings that depend on the platform and the device: its class (end and resolution), image format, id, matched resources and urls.
	public static class TallenorPlatformSpecialSettings
	{
		public static string DefaultImageFormat
		{
			get { return "png"; }
		}

		public static string UUID
		{
			get { return SystemInfo.deviceUniqueIdentifier; }
		}

		// Put before an absolute file path to load it through WWW.
		public static string LocalPathProtocalHeader
		{
			get
			{
				return (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) ? "file:///" : "file://";
			}
		}

		// iOS devices up to the A5 generation; elsewhere less than 1 GB of memory or a single core.
		public static bool IsLowEndDevice
		{
			get
			{
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					DeviceGeneration lGeneration = Device.generation;
					return (lGeneration != DeviceGeneration.Unknown && (int)lGeneration <= (int)DeviceGeneration.iPad3Gen)
						|| lGeneration == DeviceGeneration.iPodTouch5Gen || lGeneration == DeviceGeneration.iPadMini1Gen;
				}
				return SystemInfo.systemMemorySize < 1000 || SystemInfo.processorCount < 2;
			}
		}

		// iOS devices from the A7 generation on; elsewhere about 2 GB of memory and four cores or more.
		public static bool IsHighEndDevice
		{
			get
			{
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					return (int)Device.generation >= (int)DeviceGeneration.iPhone5S;
				}
				return SystemInfo.systemMemorySize >= 1800 && SystemInfo.processorCount >= 4;
			}
		}

		public static bool IsHighResolutionDevice
		{
			get { return Mathf.Max(Screen.width, Screen.height) >= 1920; }
		}

		public static bool IsLowResolutionDevice
		{
			get { return Mathf.Max(Screen.width, Screen.height) <= 1024; }
		}

		// The resource in the version matching the device ("_hd" for high resolution, "_sd" for low end or low resolution), else the plain one.
		public static T LoadResourceMatchDevice<T>(string pResourceName) where T : Object
		{
			string lSuffix = IsHighResolutionDevice ? "_hd" : ((IsLowResolutionDevice || IsLowEndDevice) ? "_sd" : null);
			T lResource = lSuffix != null ? Resources.Load(pResourceName + lSuffix, typeof(T)) as T : null;
			if (lResource == null)
			{
				lResource = Resources.Load(pResourceName, typeof(T)) as T;
			}
			return lResource;
		}

		// Opens the url in the system browser; when pRequireNetwork, only while the network is reachable.
		public static void OpenUrl(string pUrl, bool pRequireNetwork)
		{
			if (pRequireNetwork && Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.LogWarning("TallenorPlatformSpecialSettings->OpenUrl: network not reachable [" + pUrl + "]");
				return;
			}
			Application.OpenURL(pUrl);
		}
	}
}
