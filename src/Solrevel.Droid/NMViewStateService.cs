/*
 * Reports which view model is on screen by reading the application state monitor and the current
 * top activity, both resolved from MvvmCross on each read. Both properties apply the same guard:
 * the app must be in the foreground, and the top activity must be an MvvmCross view with a view
 * model attached. If any of these fails, they return null.
 */
using System;
using Solrevel.Core;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using QuasaDex.MvvmCross.Droid;

namespace Solrevel.Droid
{
    public class NMViewStateService: AbstractNMViewStateService
    {
        public override IMvxViewModel TopMostFullScreenViewModel
        {
            get
            {
                var applicationStateMonitor = Mvx.Resolve<INMAndroidApplicationStateMonitor>();
                var mvxView = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity as MvvmCross.Core.Views.IMvxView;
                if(applicationStateMonitor.ApplicationState == NMAndroidApplicationState.Foreground && mvxView != null && mvxView.ViewModel != null)
                {
                    return mvxView.ViewModel;
                }

                return null;
            }
        }

        public override Type TopMostFullScreenViewModelType
        {
            get
            {
                var applicationStateMonitor = Mvx.Resolve<INMAndroidApplicationStateMonitor>();
                var mvxView = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity as MvvmCross.Core.Views.IMvxView;
                if(applicationStateMonitor.ApplicationState == NMAndroidApplicationState.Foreground && mvxView != null && mvxView.ViewModel != null)
                {
                    // The type comes from the view's associated view-model lookup, which can
                    // itself return null even though the guard above passed.
                    return mvxView.FindAssociatedViewModelTypeOrNull();   
                }

                return null;
            }
        }
    }
}
