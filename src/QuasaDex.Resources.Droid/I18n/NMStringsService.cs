/*
 * Resolves string resources by name.
 */
using QuasaDex.Resources.Core.I18n;

namespace QuasaDex.Resources.Droid.I18n
{
	public class NMStringsService : AbstractResourceService, INMStringsService
    {
		const string ResourceType = "string";

		public string GetString(string key)
		{
			int resourceId = GetResourceId(key, ResourceType);

			// Unknown keys come back unchanged, so missing text shows its key instead of failing.
			return resourceId == 0 ? key : Resources.GetString(resourceId);
		}
    }
}
