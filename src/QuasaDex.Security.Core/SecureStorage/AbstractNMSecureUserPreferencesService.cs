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
			var started = GetString (key);

			bool parsedValue;
			return (started != null) && bool.TryParse (started, out parsedValue)
				? parsedValue : defaultValue;
		}

		public int GetInt (string key, int defaultValue = default(int))
		{
			var started = GetString (key);

			int parsedValue;
			return (started != null) && int.TryParse (started, out parsedValue)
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
