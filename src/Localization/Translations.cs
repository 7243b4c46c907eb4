using UnityEngine;

namespace Localization
{
	/// <summary>
	/// The texts of the current language, read from Resources/Localisation/&lt;language&gt; (key=value
	/// lines). A language with no table falls back to en_US.
	/// </summary>
	public static class Translations
	{
		public const string DEFAULT_LANGUAGE = "en_US";

		private static string s_language;
		private static LocalizedTextBundle s_bundle;

		public static string CurrentLanguage
		{
			get { return s_language; }
			set
			{
				TextAsset table = (TextAsset)Resources.Load("Localisation/" + value);
				if (table == null && value != DEFAULT_LANGUAGE)
				{
					Debug.LogWarning("No texts for " + value + ", using " + DEFAULT_LANGUAGE);
					value = DEFAULT_LANGUAGE;
					table = (TextAsset)Resources.Load("Localisation/" + value);
				}
				s_bundle = LocalizedTextBundle.FromTextAsset(table);
				s_language = value;
			}
		}

		/// <summary>
		/// The text for key (the device language's table is loaded if no language was set yet), its {0}, {1}... filled from parameters.
		/// </summary>
		public static string Get(string key, params object[] parameters)
		{
			if (s_bundle == null)
			{
				CurrentLanguage = Localizer.GetDeviceLanguage();
			}
			return s_bundle.Translate(key, parameters);
		}
	}
}
