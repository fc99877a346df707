/*
 * Gives typed access to the view model and tells it when the activity starts and stops. Also
 * offers a helper that hides the soft keyboard.
 */
using Android.Views.InputMethods;
using MvvmCross.Droid.Support.V7.AppCompat;
using QuasaDex.MvvmCross.Core;

namespace QuasaDex.MvvmCross.Droid
{
	/// <summary>
	/// An activity owning its view model, which it tells when it appears and disappears.
	/// </summary>
	public class NMAppCompatActivity<TViewModel> : MvxAppCompatActivity where TViewModel : NMViewModel
	{
		public new TViewModel ViewModel
		{
			// A hard cast: a non-null view model of another type throws here.
			get => (TViewModel)base.ViewModel;
			set => base.ViewModel = value;
		}

		protected override void OnStart()
		{
			base.OnStart();

			// With no view model, no notification is sent; the same holds in OnStop.
			ViewModel?.OnViewModelWillAppear();
		}

		protected override void OnStop()
		{
			base.OnStop();

			ViewModel?.OnViewModelWillDisappear();
		}

		public void HideKeyboard()
		{
			var inputMethodManager = (InputMethodManager)GetSystemService(InputMethodService);
			// When no view has focus, the window token passed is null.
			inputMethodManager.HideSoftInputFromWindow(CurrentFocus?.WindowToken, HideSoftInputFlags.None);
		}
	}
}
