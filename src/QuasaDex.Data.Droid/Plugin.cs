/*
 * Registers the Android implementations of the cache, file-system and preference services with the
 * MvvmCross container when the plugin loads.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;
using QuasaDex.Data.Core.Caching;
using QuasaDex.Data.Core.FileSystem;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Data.Droid.FileSystem;
using QuasaDex.Data.Droid.UserPreferences;

namespace QuasaDex.Data.Droid
{
	public class Plugin : IMvxPlugin
	{
		public void Load()
		{
			// Each registration is lazy, so an instance is built on first resolve and reused
			// afterwards.
			Mvx.LazyConstructAndRegisterSingleton<INMFileCacheService, NMFileCacheService>();
			Mvx.LazyConstructAndRegisterSingleton<INMFileSystemService, NMFileSystemService>();
			Mvx.LazyConstructAndRegisterSingleton<INMUserPreferencesService, NMUserPreferencesService>();
		}
	}
}
