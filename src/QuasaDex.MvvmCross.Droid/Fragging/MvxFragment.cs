using System;
using Android.OS;
using Android.Support.V4.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;

namespace QuasaDex.MvvmCross.Droid.Fragging
{
	/// <summary>
	/// Marks a fragment that creates its own view model from the request in its arguments.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class MvxOwnedViewModelFragmentAttribute : Attribute
	{
	}

	/// <summary>
	/// The view model is the binding context's data context, so setting one rebinds all bindings.
	/// </summary>
	public class MvxFragment : Fragment, IMvxView, IMvxBindingContextOwner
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

			// A view model assigned before OnCreate wins over the one in the arguments.
			if (ViewModel == null)
			{
				ViewModel = MvxFragmentViewModel.LoadFromArguments(Arguments);
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			BindingContext.ClearAllBindings();
		}
	}

	public static class MvxFragmentViewModel
	{
		/// <summary>
		/// Key under which the serialized view model request must be stored in the fragment's
		/// arguments.
		/// </summary>
		public const string RequestArgumentKey = "__mvxViewModelRequest";

		/// <summary>
		/// Builds the view model of the request that the fragment view loader put into the arguments.
		/// </summary>
		public static IMvxViewModel LoadFromArguments(Bundle arguments)
		{
			// Null arguments or a missing key give a null view model instead of an error.
			string serializedRequest = arguments?.GetString(RequestArgumentKey);
			if (serializedRequest == null)
			{
				return null;
			}

			// The request is read back with the same navigation serializer, then passed to the
			// view model loader.
			var request = Mvx.Resolve<IMvxNavigationSerializer>().Serializer.DeserializeObject<MvxViewModelRequest>(serializedRequest);
			return Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request);
		}
	}
}
