/*
 * Adjusts the intents MvvmCross builds for activities. When the requested view model is one of the
 * root types, it adds NewTask and ClearTask, so Android empties the task and the screen starts as
 * its only activity.
 */
using System;
using Android.Content;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using Solrevel.Core;

namespace Solrevel.Droid
{
	public class SolrevelAndroidViewsContainer : MvxAndroidViewsContainer
	{
		/// <summary>
		/// The screens the app starts over with: nothing shown before them stays behind them.
		/// </summary>
		private static readonly Type[] RootViewModelTypes =
		{
			typeof(LoginViewModel),
			typeof(TimeTrackingViewModel),
			typeof(IncompatibleAppVersionViewModel)
		};

		public SolrevelAndroidViewsContainer(Context applicationContext) : base(applicationContext)
		{
		}

		protected override void AdjustIntentForPresentation(Intent intent, MvxViewModelRequest request)
		{
			base.AdjustIntentForPresentation(intent, request);

			// Only an exact type match counts; a subclass of a listed view model is not treated as
			// a root.
			if (Array.IndexOf(RootViewModelTypes, request.ViewModelType) >= 0)
			{
				intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
			}
		}
	}
}
