/*
 * Gets and sets int and string values by string key, then close ends the session.
 */
namespace brasatia.utils
{
	public interface SaveSession
	{
		int getInt(string key);
		void setInt(string key, int value);
		string getString(string key);
		void setString(string key, string value);
		void close();
	}
}
