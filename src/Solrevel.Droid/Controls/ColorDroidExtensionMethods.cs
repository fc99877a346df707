/*
 * Converts an MvvmCross platform-neutral color into an Android Color through the native color
 * service registered with the MvvmCross container.
 */
using Android.Graphics;
using MvvmCross.Platform;
using MvvmCross.Platform.UI;

namespace Solrevel.Droid
{
	public static class ColorDroidExtensionMethods
	{
		public static Color ToColor(this MvxColor color)
		{
			return (Color)Mvx.Resolve<IMvxNativeColor>().ToNative(color);
		}
	}
}
