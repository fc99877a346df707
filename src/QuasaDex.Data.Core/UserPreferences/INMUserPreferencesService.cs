/*
 * Contract for keyed storage of strings, bools, ints and string lists, with removal by key; the
 * bool, int and list getters also take a default value, while the string getter does not.
 */
using System.Collections.Generic;

namespace QuasaDex.Data.Core.UserPreferences
{
    public interface INMUserPreferencesService
    {
        void PutString(string key, string value);

        string GetString(string key);

        void PutBool(string key, bool value);

        bool GetBool(string key, bool defaultValue);

        void PutInt(string key, int value);

        int GetInt(string key, int defaultValue);

        void PutList(string key, IList<string> value);

        IList<string> GetList(string key, IList<string> defaultValue);

        void Remove(string key);
    }
}
