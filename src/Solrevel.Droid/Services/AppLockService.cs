/*
 * Starts the base class's lock timer each time the app goes to the background. Nothing happens
 * until Initialize subscribes to the background message.
 */
using Solrevel.Core;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.MvvmCross.Core;
using System;
using System.Timers;

namespace Solrevel.Droid
{
    public class AppLockService : AbstractAppLockService
    {
        /// <summary>
        /// Kept in a field because the MvvmCross messenger drops a subscription once its token is
        /// garbage collected.
        /// </summary>
        MvxSubscriptionToken _appDidEnterBackgroundMessageToken;

        public AppLockService(IMvxMessenger messenger, INMViewStateService viewStateService, ILoginDataService loginDataService) : base(messenger, viewStateService, loginDataService)
        {
        }

        public override void Initialize()
        {
            SubscribeForAppDidEnterBackground();
        }

        private void SubscribeForAppDidEnterBackground()
        {
            _appDidEnterBackgroundMessageToken = _messenger.Subscribe<NMAppDidEnterBackgroundMessage>(OnAppDidEnterBackgroundMessage);
        }

        private void OnAppDidEnterBackgroundMessage(NMAppDidEnterBackgroundMessage m)
        {
            SetLockTimer();
        }
    }
}
