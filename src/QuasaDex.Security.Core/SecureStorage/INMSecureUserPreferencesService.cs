/*
 * Declares a key-value preference store for strings, bools and ints, with removal by key.
 */
namespace QuasaDex.Security.Core.SecureStorage
{
	public interface INMSecureUserPreferencesService
	{
		void PutString (string key, string value);

		string GetString (string key);

		void PutBool (string key, bool value);

		bool GetBool (string key, bool defaultValue);

		void PutInt (string key, int value);

		/// <summary>
		/// The caller's defaultValue covers entries that are missing or unreadable as an int.
		/// </summary>
		int GetInt (string key, int defaultValue);

		void Remove (string key);
	}
}
