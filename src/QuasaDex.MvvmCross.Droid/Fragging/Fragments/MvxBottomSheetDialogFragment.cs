/*
 * A bottom-sheet dialog fragment bound to an MvvmCross view model, which it loads from its
 * arguments when none has been set.
 */
using Android.OS;
using Android.Support.Design.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;

namespace QuasaDex.MvvmCross.Droid.Fragging.Fragments
{
	public class MvxBottomSheetDialogFragment : BottomSheetDialogFragment, IMvxView, IMvxBindingContextOwner
	{
		public IMvxBindingContext BindingContext { get; set; } = new MvxBindingContext();

		public IMvxViewModel ViewModel
		{
			get => BindingContext.DataContext as IMvxViewModel;
			set => BindingContext.DataContext = value;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// A view model assigned before OnCreate is kept. Otherwise it comes from the arguments
			// and stays null if they hold no request.
			if (ViewModel == null)
			{
				ViewModel = MvxFragmentViewModel.LoadFromArguments(Arguments);
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			// Bindings are dropped only after the base fragment has been destroyed.
			BindingContext.ClearAllBindings();
		}
	}
}
