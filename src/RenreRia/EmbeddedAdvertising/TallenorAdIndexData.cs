using System.Collections.Generic;
using Boomlagoon.JSON;

namespace RenreRia.EmbeddedAdvertising
{
	// The downloaded ad index: the apps to show on the shelf, each with its icon's url and version.
	// Its form: { "apps": [ { "icon": "http://.../icon.png", "version": 3 }, ... ] }
	internal class TallenorAdIndexData
	{
		public class AppData
		{
			public string IconUrl { get; set; }
			public int IconVersion { get; set; }
		}

		public List<AppData> Apps
		{
			get { return mApps; }
		}

		// The index read from its JSON; null when it lists no app with an icon.
		public static TallenorAdIndexData PhaseData(JSONObject pJson)
		{
			JSONArray lApps = pJson.GetArray("apps");
			if (lApps == null)
			{
				return null;
			}

			TallenorAdIndexData lIndexData = new TallenorAdIndexData();
			foreach (JSONValue lValue in lApps)
			{
				JSONObject lApp = lValue.Obj;
				if (lApp == null || string.IsNullOrEmpty(lApp.GetString("icon")))
				{
					continue;
				}
				AppData lAppData = new AppData();
				lAppData.IconUrl = lApp.GetString("icon");
				lAppData.IconVersion = (int)lApp.GetNumber("version");
				lIndexData.mApps.Add(lAppData);
			}
			return lIndexData.mApps.Count > 0 ? lIndexData : null;
		}

		List<AppData> mApps = new List<AppData>();
	}
}
