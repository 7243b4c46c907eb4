/*
 * Picks the UI language once per process and points each reference font at a Russian or a western
 * replacement to match. A static flag keeps the first instance alive across scene loads and
 * destroys any later copy before it can apply its settings again.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/Localisation Manager")]
public class LocalisationManager : MonoBehaviour
{
	private static bool created = false;

	public string forcedLanguage;

	[SerializeField] private UIFont[] m_referenceFontArray;
	[SerializeField] private UIFont[] m_occidentalFontArray;
	[SerializeField] private UIFont[] m_russianFontArray;

	public void Awake()
	{
		if (!created) {
			// this is the first instance - make it persist
			DontDestroyOnLoad(this);
			created = true;
		} else {
			// this must be a duplicate from a scene reload - DESTROY!
			Destroy(gameObject);
			return;
		}
		
		if (!string.IsNullOrEmpty (forcedLanguage)) {
			Localization.Translations.CurrentLanguage = forcedLanguage;
		} else {
			string language = Localizer.GetDeviceLanguage();
			Localization.Translations.CurrentLanguage = language;
		}

		for (int i = 0; i < m_referenceFontArray.Length; i++) {
			// The three arrays are parallel: entry i of each replacement array pairs with
			// reference font i, so both replacement arrays must be at least as long as the
			// reference array.
			m_referenceFontArray[i].replacement = (Localization.Translations.CurrentLanguage.Equals("ru_RU") ? m_russianFontArray[i] : m_occidentalFontArray[i]);
		}
	}
}
