/*
 * Defines a bottom-sheet dialog fragment whose start and stop forward to its NMViewModel's appear
 * and disappear hooks, with a generic subclass that narrows the view model type. On every start it
 * first clears the cache entry for the view model's runtime type under singleInstanceCache. A
 * subclass can return false from UseDimmedBackground to switch the dialog to the frameless style.
 */
using Android.Views;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using QuasaDex.MvvmCross.Core;
using QuasaDex.MvvmCross.Droid.Fragging;
using QuasaDex.MvvmCross.Droid.Fragging.Fragments;

namespace QuasaDex.MvvmCross.Droid
{
	[MvxOwnedViewModelFragment]
	public class NMSupportBottomSheetDialogFragment : MvxBottomSheetDialogFragment
	{
		private const string LogTag = nameof(NMSupportBottomSheetDialogFragment);
        /// <summary>
        /// Read only in OnCreate, so changing it after creation has no effect on the dialog.
        /// </summary>
        protected virtual bool UseDimmedBackground => true;

        public new NMViewModel ViewModel
		{
			get => (NMViewModel)base.ViewModel;
			set => base.ViewModel = value;
		}

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (!UseDimmedBackground)
            {
                // SetStyle runs in OnCreate, before the dialog is built. The current Theme is kept
                // and only the style changes.
                SetStyle(DialogFragment.StyleNoFrame, Theme);
            }
        }

		public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        public override void OnStart()
		{
			base.OnStart();

			// Runs on every start, after base.OnStart and before the appear hook, and uses the
			// view model's own runtime type as the cache key.
			RemoveViewModelFromCacheIfNecessary();

			ViewModel.OnViewModelWillAppear();
		}
		
		private void RemoveViewModelFromCacheIfNecessary()
		{
			var cache = Mvx.Resolve<IMvxMultipleViewModelCache>();

			var viewModelType = ViewModel.GetType();
			cache.GetAndClear(viewModelType, "singleInstanceCache");
		}

		public override void OnStop()
		{
			base.OnStop();

			ViewModel.OnViewModelWillDisappear();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}
	}

    /// <summary>
    /// Narrows ViewModel to TViewModel by casting the base value.
    /// </summary>
    public abstract class NMSupportBottomSheetDialogFragment<TViewModel> : NMSupportBottomSheetDialogFragment where TViewModel : NMViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
