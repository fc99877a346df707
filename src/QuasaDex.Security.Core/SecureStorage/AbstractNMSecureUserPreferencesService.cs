/*
 * Base for secure preference stores. Subclasses implement string get, put and remove. The bool and
 * int accessors are built on those: writes store the value's ToString text, and reads parse that
 * text back.
 */
namespace QuasaDex.Security.Core.SecureStorage
{
	public abstract class AbstractNMSecureUserPreferencesService : INMSecureUserPreferencesService
	{
		#region INMSecureUserPreferencesService implementation

		#region Core API

		public abstract string GetString (string key);

		public abstract void PutString (string key, string value);


		#endregion Core API

		public abstract void Remove (string key);

		#region Non-core API

		public bool GetBool (string key, bool defaultValue)
		{
			var stringValue = GetString (key);

			bool parsedValue;
			// A missing key, which gives null, or unparsable text returns defaultValue.
			// bool.TryParse ignores case, so the "True" that PutBool writes reads back as true.
			return (stringValue != null) && bool.TryParse (stringValue, out parsedValue)
				? parsedValue : defaultValue;
		}

		public int GetInt (string key, int defaultValue = default(int))
		{
			var stringValue = GetString (key);

			int parsedValue;
			// Unparsable text returns defaultValue, as does a number outside the int range: "42"
			// gives 42, "abc" gives the default.
			return (stringValue != null) && int.TryParse (stringValue, out parsedValue)
				? parsedValue : defaultValue;
		}

		public void PutInt (string key, int value)
		{
			PutString (key, value.ToString ());
		}

		public void PutBool (string key, bool value)
		{
			PutString (key, value.ToString ());
		}

		#endregion Non-core API

		#endregion
	}
}
