/*
 * Settings activity bound to the core settings view model. Its custom toolbar title is localized,
 * and both the toolbar's navigation icon and the logout menu item run the view model's close
 * command. It reports whether the app lock should stop it from resuming. It is not marked
 * NoHistory, so it stays on the back stack.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using QuasaDex.MvvmCross.Droid;
using Android.Support.V7.App;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Widget;
using QuasaDex.Resources.Core;
using Core = Solrevel.Core;
using MvvmCross.Platform;

namespace Solrevel.Droid
{
	[Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Solrevel.Theme.Tab")]
	public class SettingsViewActivity : NMAppCompatActivity<Core.SettingsViewModel>, INMConditionalPreventResumeView
	{
		public bool ContainsSensitiveContent
		{
			get { return SolrevelApplication.ContainsSensitiveContent; }
		}

		public bool ShouldPreventResume
		{
			// Resolved on every check, so the current lock state decides each time.
			get { return Mvx.Resolve<Core.IAppLockService>().ShouldShowLock; }
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.SettingsViewLayout);
			IntializeSupportActionBar();
		}

		void IntializeSupportActionBar()
		{
			var actionBar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.Main_Toolbar);
			var titleTextView = actionBar.FindViewById<TextView>(Resource.Id.action_bar_title);

			var imageView = actionBar.FindViewById<ImageView>(Resource.Id.navigation_icon);
			// Unlike the change-password screen, closing goes through the view model's command,
			// and only when that command can run.
			imageView.Click += (sender, e) =>
			{
				if (ViewModel.CloseCommand.CanExecute())
				{
					ViewModel.CloseCommand.Execute();
				}
			};

			titleTextView.SetTextColor(Resources.GetColor(Resource.Color.Settings_View_White_Jogging));
			titleTextView.Text = NMResources.GetString("settings_view_title");

			// Must run before SupportActionBar is used on the next line. Hiding the built-in title
			// leaves only the custom text view visible.
			SetSupportActionBar(actionBar);
			SupportActionBar.SetDisplayShowTitleEnabled(false);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				// Logout runs the same close command as the navigation icon. Returning true marks
				// the item consumed. Any other item falls through to the base handling.
				case Resource.Id.MenuLogout:
					{
						if (ViewModel.CloseCommand.CanExecute())
						{
							ViewModel.CloseCommand.Execute();
						}
					}
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}
	}
}
