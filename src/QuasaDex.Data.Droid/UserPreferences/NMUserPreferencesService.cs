/*
 * Stores and reads strings, booleans, ints and string lists in the app's default Android shared
 * preferences. Every call fetches the preferences anew via the application context; each writer
 * opens its own editor, applies one change and commits it synchronously, so the write is persisted
 * before returning.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Preferences;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using QuasaDex.Data.Core.UserPreferences;

namespace QuasaDex.Data.Droid.UserPreferences
{
	public class NMUserPreferencesService : INMUserPreferencesService
	{
		public void PutString(string key, string value)
		{
			ISharedPreferencesEditor editor = GetSharedPreferencesEditor();

			// A null value deletes the key, so a later GetString returns null for it.
			if (value == null)
				editor.Remove(key);
			else
				editor.PutString(key, value);

			editor.Commit();
		}

		public string GetString(string key)
		{
			var sharedPreferences = GetSharedPreferences();

			// Missing keys yield null.
			return sharedPreferences.GetString(key, null);
		}

		public void PutBool(string key, bool value)
		{
			ISharedPreferencesEditor editor = GetSharedPreferencesEditor();

			editor.PutBoolean(key, value);

			editor.Commit();
		}

		public bool GetBool(string key, bool defaultValue)
		{
			var sharedPreferences = GetSharedPreferences();

			return sharedPreferences.GetBoolean(key, defaultValue);
		}

		public void PutList(string key, IList<string> value)
		{
			ISharedPreferencesEditor editor = GetSharedPreferencesEditor();

			editor.PutStringSet(key, value);

			editor.Commit();
		}

		public IList<string> GetList(string key, IList<string> defaultValue)
		{
			var sharedPreferences = GetSharedPreferences();

			// The stored set is copied into a new list, so duplicates written through PutList come
			// back once and order is not kept.
			return new List<string>(sharedPreferences.GetStringSet(key, defaultValue));
		}

		public void PutInt(string key, int value)
		{
			ISharedPreferencesEditor editor = GetSharedPreferencesEditor();

			editor.PutInt(key, value);

			editor.Commit();
		}

		public int GetInt(string key, int defaultValue)
		{
			var sharedPreferences = GetSharedPreferences();

			return sharedPreferences.GetInt(key, defaultValue);
		}

		public void Remove(string key)
		{
			ISharedPreferencesEditor editor = GetSharedPreferencesEditor();
			editor.Remove(key);
			editor.Commit();
		}

		private ISharedPreferences GetSharedPreferences()
		{
			// Resolved on each call, so IMvxAndroidGlobals must already be registered.
			var globals = Mvx.Resolve<IMvxAndroidGlobals>();

			return PreferenceManager.GetDefaultSharedPreferences(globals.ApplicationContext);
		}

		private ISharedPreferencesEditor GetSharedPreferencesEditor()
		{
			ISharedPreferences sharedPreferences = GetSharedPreferences();

			return sharedPreferences.Edit();
		}
	}
}
