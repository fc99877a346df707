/*
 * Base for app lock services. It holds the deadline after which the lock screen is due and a flag
 * for a lock already shown. It also shares the messenger, view-state and login-data services with
 * subclasses. Subclasses call SetLockTimer to start the countdown and read ShouldShowLock to
 * decide whether to lock.
 */
using System;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace Solrevel.Core
{
    public abstract class AbstractAppLockService : MvxNavigatingObject, IAppLockService
    {
        private const double LockTimeDurationInSeconds = 300.0;

        protected readonly IMvxMessenger _messenger;
        protected readonly INMViewStateService _viewStateService;
        protected readonly ILoginDataService _loginDataService;

        protected DateTime _lockAtDateTime;
        protected bool _wasLocked;

        public AbstractAppLockService(IMvxMessenger messenger, INMViewStateService viewStateService, ILoginDataService loginDataService)
        {
            _messenger = messenger;
            _viewStateService = viewStateService;
            _loginDataService = loginDataService;
        }

        public abstract void Initialize();

        /// <summary>
        /// Sets the deadline to 300 seconds (five minutes) after the current UTC time; calling it
        /// again pushes the deadline out.
        /// </summary>
        protected void SetLockTimer()
        {
            var now = DateTime.UtcNow;
            _lockAtDateTime = now.AddSeconds(LockTimeDurationInSeconds);
        }


        /// <summary>
        /// True when _wasLocked is set, or when no deadline was ever set (it still equals default
        /// DateTime); otherwise true only once UTC time reaches the deadline, e.g. a timer set at
        /// 10:00:00 yields false until 10:05:00.
        /// </summary>
        public bool ShouldShowLock
        {
            get
            {
                if (!_wasLocked)
                {
                    if (_lockAtDateTime != new DateTime())
                    {
                        return _lockAtDateTime != new DateTime() && _lockAtDateTime <= DateTime.UtcNow;
                    }
                }

                return true;
            }
        }
    }
}
