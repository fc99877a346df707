/*
 * Base for services that find Android resources by name through the application context resolved
 * from MvvmCross.
 */
using Android.Content;
using Android.Content.Res;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;

namespace QuasaDex.Resources.Droid
{
	public abstract class AbstractResourceService
	{
		protected Context Context
		{
			get { return Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext; }
		}
		protected Android.Content.Res.Resources Resources
		{
			get { return Context.Resources; }
		}

		/// <summary>
		/// Searches the app's own package; Android returns 0 when no resource of that type and name
		/// exists.
		/// </summary>
		protected int GetResourceId(string key, string resourceType)
		{
			return Resources.GetIdentifier(key, resourceType, Context.PackageName);
		}
	}
}
