using MvvmCross.Droid.Views;

namespace Solrevel.Droid
{
	/// <summary>
	/// Splash screen on an AppCompat (action bar) activity: runs the setup, then starts the app.
	/// </summary>
	public abstract class NMMvxActionBarSplashScreenActivity : MvxSplashScreenActivity
	{
		/// <summary>
		/// Subclasses pass the layout resource that the splash screen shows.
		/// </summary>
		protected NMMvxActionBarSplashScreenActivity(int resourceId) : base(resourceId)
		{
		}
	}
}
