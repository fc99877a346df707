/*
 * Compares two dictionaries by their key-value pairs instead of by reference.
 */
using System.Collections.Generic;

namespace Solrevel.Core
{
	public static class IDictionaryExtensionMethods
	{
		public static bool HasEqualContents<TKey, TValue>(this IDictionary<TKey, TValue> dict1, IDictionary<TKey, TValue> dict2)
		{
			// The same reference counts as equal, and that includes both being null. One null is
			// not equal, and different counts end the check early.
			if (dict1 == dict2) return true;
			if (dict1 == null || dict2 == null) return false;
			if (dict1.Count != dict2.Count) return false;

			var valueComparer = EqualityComparer<TValue>.Default;

			foreach (var kvp in dict1)
			{
				TValue value2;
				// With equal counts, finding every key of dict1 in dict2 with an equal value
				// proves both hold the same pairs, so dict2 does not need its own pass.
				if (!dict2.TryGetValue(kvp.Key, out value2)) return false;
				if (!valueComparer.Equals(kvp.Value, value2)) return false;
			}
			
			return true;
		}
	}
}
