/*
 * Activity for changing the password, bound to the core change-password view model. It sets up a
 * custom toolbar whose navigation icon closes the screen. The Done key on the repeat-password
 * field submits the change and hides the keyboard. Through the conditional resume interface, it
 * reports whether the app lock should stop the screen from resuming.
 */
using Android.App;
using Android.Content.PM;
using QuasaDex.MvvmCross.Droid;
using Android.OS;
using Core = Solrevel.Core;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Support.V7.App;
using Android.Widget;
using QuasaDex.Resources.Core;
using Android.Views.InputMethods;
using MvvmCross.Platform;

namespace Solrevel.Droid
{
	/// <summary>
	/// NoHistory means the activity finishes once the user leaves it, so returning to the app does
	/// not reopen it.
	/// </summary>
	[Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Solrevel.Theme.Tab", NoHistory=true)]
	public class ChangePasswordView : NMAppCompatActivity<Core.ChangePasswordViewModel>, INMConditionalPreventResumeView
	{
		public bool ContainsSensitiveContent
		{
			get {return SolrevelApplication.ContainsSensitiveContent; }
		}

		public bool ShouldPreventResume
		{
			// The lock service is resolved on each read, so the answer follows the lock state at
			// the moment of the check.
			get { return Mvx.Resolve<Core.IAppLockService>().ShouldShowLock; }
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.ChangePasswordViewLayout);

			IntializeSupportActionBar();

			var passwordEditText = FindViewById<EditText>(Resource.Id.Change_Password_Repeat_Input);

			// The handler is attached to the last field, so pressing Done there acts as submitting
			// the form.
			passwordEditText.EditorAction += HandleEditorAction;
		}

		void HandleEditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			if (e.ActionId == ImeAction.Done)
			{
				// The command runs only when it reports it can. The keyboard is hidden either way,
				// and the event is marked handled so the system takes no default Done action.
				if (ViewModel.ConfirmPasswordCommand.CanExecute())
				{
					ViewModel.ConfirmPasswordCommand.Execute();
				}

				this.HideKeyboard();

				e.Handled = true;
			}
			else
				e.Handled = false; // let the system handle it :)
		}

		void IntializeSupportActionBar()
		{
			// The title and navigation icon are looked up inside the toolbar rather than the whole
			// layout.
			var actionBar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.Main_Toolbar);
			var titleTextView = actionBar.FindViewById<TextView>(Resource.Id.Change_Password_Title_Label);

			var imageView = actionBar.FindViewById<ImageView>(Resource.Id.navigation_icon);
			imageView.Click += (sender, e) =>
			{
				// Finish closes the screen directly without going through the view model.
				Finish();
			};

			titleTextView.SetTextColor(Resources.GetColor(Resource.Color.Settings_View_White_Jogging));
			// The title text comes from the shared localized resources by key.
			titleTextView.Text = NMResources.GetString("change_password_view_title");

			// SupportActionBar is only set after this call, so the next line must come after it.
			// Turning off the built-in title leaves only the custom title text view.
			SetSupportActionBar(actionBar);
			SupportActionBar.SetDisplayShowTitleEnabled(false);
		}
	}
}
