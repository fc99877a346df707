/*
 * Builds a fragment for a view model request. The resolved IMvxViewsContainer maps the view model
 * type to a view type, Activator.CreateInstance creates it, and the request is serialized to JSON
 * into the fragment's arguments. The one-argument overload uses a new empty Bundle.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Exceptions;
using Fragment = Android.Support.V4.App.Fragment;

namespace QuasaDex.MvvmCross.Droid
{
	public interface INMSupportFragmentViewLoader
	{
		Fragment LoadFragment(MvxViewModelRequest request);
		Fragment LoadFragment(MvxViewModelRequest request, Bundle argumentsBundle);
	}

	public class NMSupportFragmentViewLoader : INMSupportFragmentViewLoader
	{
		public Fragment LoadFragment(MvxViewModelRequest request)
		{
			return LoadFragment(request, new Bundle());
		}

		public Fragment LoadFragment(MvxViewModelRequest request, Bundle argumentsBundle)
		{
			var viewsContainer = Mvx.Resolve<IMvxViewsContainer>();
			var viewType = viewsContainer.GetViewType(request.ViewModelType);

			// A failure at any step throws MvxException: when no view type is registered, no
			// instance is made, or the view is not a support Fragment.
			if (viewType == null)
				throw new MvxException("View Type not found for " + request.ViewModelType);

			// Activator.CreateInstance needs a public parameterless constructor on the view type.
			object instanceObject = Activator.CreateInstance(viewType);
			if (instanceObject == null)
				throw new MvxException("View not loaded for " + viewType);

			if (!(instanceObject is Fragment fragment))
				throw new MvxException("Loaded View is not a MvxFragment" + viewType);

			PutSerializedRequestIntoBundle(request, argumentsBundle);

			fragment.Arguments = argumentsBundle;

			return fragment;
		}

		private void PutSerializedRequestIntoBundle(MvxViewModelRequest request, Bundle bundle)
		{
			var serializer = Mvx.Resolve<IMvxNavigationSerializer>();
			var json = serializer.Serializer.SerializeObject(request);
			// The request is stored under __mvxViewModelRequest, replacing that key if the
			// supplied bundle already has it.
			bundle.PutString("__mvxViewModelRequest", json);
		}
	}
}
