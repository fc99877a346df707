/*
 * Static shortcut that resolves the strings service on every call and looks up the key.
 */
using MvvmCross.Platform;
using QuasaDex.Resources.Core.I18n;

namespace QuasaDex.Resources.Core
{
	public static class NMResources
	{
		public static string GetString(string key)
		{
			return Mvx.Resolve<INMStringsService>().GetString(key);
		}
	}
}
