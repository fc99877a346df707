/*
 * Turns a color resource name into an MvxColor, falling back to black with a warning when the name
 * has no resource.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.UI;
using QuasaDex.Resources.Core.Color;
using Android.Support.V4.Content;

namespace QuasaDex.Resources.Droid.Color
{
	public class NMColorService : AbstractResourceService, INMColorService
	{
		const string ResourceType = "color";

		public MvxColor GetColor(string key)
		{
			int resourceId = GetResourceId(key, ResourceType);

			if (resourceId != 0)
			{
				// The packed ARGB int from ContextCompat feeds MvxColor directly.
				var androidColor = ContextCompat.GetColor(Context, resourceId);
				return new MvxColor(androidColor);
			}

			Mvx.Warning("no color for key: {0}", key);
			return MvxColors.Black;
		}
	}
}
