/*
 * Maps a string key to text, taking any number of extra arguments through params.
 */
namespace brasatia.utils
{
	public interface TranslationBundle
	{
		string Translate(string key, params object[] parameters);
	}
}
