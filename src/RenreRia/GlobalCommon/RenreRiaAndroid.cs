/*
 * Maps the device's system language to an Android-style locale code, with Chinese variants picked
 * by hand, others matched through a neutral culture's English name, and English as the fallback.
 */
using System.Globalization;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	// The framework's Android bridge: the device's language as an Android locale name ("zh_CN", "ja", ...).
	public static class RenreRiaAndroid
	{
		public static string GetCurrentLanguage()
		{
			SystemLanguage lLanguage = Application.systemLanguage;
			switch (lLanguage)
			{
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
				return "zh_CN";
			case SystemLanguage.ChineseTraditional:
				return "zh_TW";
			}

			string lName = lLanguage == SystemLanguage.Hungarian ? "Hungarian" : lLanguage.ToString();
			// A language such as French matches the neutral culture named French, which gives
			// "fr".
			foreach (CultureInfo lCulture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
			{
				if (lCulture.EnglishName == lName)
				{
					return lCulture.TwoLetterISOLanguageName;
				}
			}
			// Reached when no neutral culture's English name matches the language's name.
			return "en";
		}
	}
}
