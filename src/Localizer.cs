public static class Localizer
{
	public static string Get(string key, params object [] list)
	{
		// The translation is a composite format string whose {0}, {1}... are filled from list.
		return Localization.Translations.Get(key, list);
	}

	// Returns a language string that corresponds to the current Unity locale / platform
	public static string GetDeviceLanguage()
	{
		switch (UnityEngine.Application.systemLanguage)
		{
		// Language strings taken from Unity3D's SystemLanguage
		// https://docs.unity3d.com/ScriptReference/SystemLanguage.html

		case UnityEngine.SystemLanguage.French:
			return "fr_FR";

		case UnityEngine.SystemLanguage.German:
			return "de_DE";

		case UnityEngine.SystemLanguage.Italian:
			return "it_IT";

		case UnityEngine.SystemLanguage.Spanish:
			return "es_ES";

		// SystemLanguage has a single Portuguese value, so a second lookup picks the variant.
		// Anything other than pt_PT falls back to pt_BR.
		case UnityEngine.SystemLanguage.Portuguese:
			// No info on subtypes, getting subsequent language infos...
			var secondLanguage = DialogUtility.e();

			switch (secondLanguage)
			{
			case "pt_PT": return "pt_PT";
			case "pt_BR":
			default:
				return "pt_BR";
			}

		case UnityEngine.SystemLanguage.Russian:
			return "ru_RU";

		// Unlisted languages fall back to en_US.
		case UnityEngine.SystemLanguage.English:
		default:
			return "en_US";
		}
	}
}
