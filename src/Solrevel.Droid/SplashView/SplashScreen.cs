/*
 * Launcher activity that shows the splash layout while its base class starts the app.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Content;

namespace Solrevel.Droid
{
	// NoHistory drops the splash screen from the back stack once it is left, so Back does not
	// return to it.
	[Activity(MainLauncher = true
		, Theme = "@style/Solrevel.Theme.NoTitleBar"
		, NoHistory = true)]
#pragma warning disable CS0618 // Typ oder Element ist veraltet
	public class SplashScreen : NMMvxActionBarSplashScreenActivity
#pragma warning restore CS0618 // Typ oder Element ist veraltet
	{
		/// <summary>
		/// The layout id is handed to the base class, which displays it during startup.
		/// </summary>
		public SplashScreen() : base(Resource.Layout.SplashScreen)
		{

		}
	}
}
