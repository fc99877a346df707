/*
 * Schedules the recurring background data sync. Initialize creates the dispatcher from the
 * application context and schedules SyncDataJob once. It then subscribes to the foreground
 * message, so every return to the foreground schedules the job again. Because the job replaces the
 * current one, repeated scheduling does not stack duplicates. The latest attempt sets
 * IsBackgroundDataRefreshAvailable, so a later successful reschedule clears an earlier failure.
 * Initialize must run first, since scheduling uses the dispatcher it creates.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Firebase.JobDispatcher;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Platform.Plugins;
using System;
using Job = Firebase.JobDispatcher.Job;
using Solrevel.Core;
using MvvmCross.Plugins.Messenger;
using QuasaDex.MvvmCross.Core;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Misc.Core.Device;

namespace Solrevel.Droid
{
    public interface IJobScheduler
    {
        void Initialize();
    }

    public class JobScheduler : AbstractBackgroundDataRefreshService, IJobScheduler
    {
        private const string LogTag = nameof(JobScheduler);

        private readonly IMvxMessenger _messenger;

        FirebaseJobDispatcher _jobDispatcher;
        private bool _hasSchedulingFailed = false;
        /// <summary>
        /// Held in a field so the messenger keeps the foreground subscription alive.
        /// </summary>
        private MvxSubscriptionToken _appWillEnterForegroundSubscriptionToken;

        public JobScheduler(INMUserPreferencesService userPreferencesService, INMAlertService alertService, IMvxMessenger messenger, INMDeviceInfoService deviceInfoService) : base(userPreferencesService, alertService, deviceInfoService)
        {
            _messenger = messenger;
        }

        public override bool IsBackgroundDataRefreshAvailable => !_hasSchedulingFailed;

        private Context Context => Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;

        public void Initialize()
        {
            _jobDispatcher = JobDispatchHelpers.CreateJobDispatcher(Context);
            ScheduleSyncDataJob();

            _appWillEnterForegroundSubscriptionToken = _messenger.Subscribe<NMAppWillEnterForegroundMessage>(OnAppWillEnterForegroundMessage);
        }

        private void ScheduleSyncDataJob()
        {
            var builder = _jobDispatcher.NewJobBuilder();
            var jobBuilder = JobDispatchHelpers.SetService<SyncDataJob>(builder, SyncDataJob.JobTag);
            // The job runs on any network, starts between 3 and 6 hours after scheduling and
            // repeats; its Forever lifetime keeps it across device reboots.
            var job = jobBuilder
                        .SetConstraints(Constraint.OnAnyNetwork)
                        .SetTrigger(Trigger.ExecutionWindow(SyncDataJob.MinTimeToStartInSecs, SyncDataJob.MaxTimeToStartInSecs))
                        .SetRecurring(true)
                        .SetLifetime(Lifetime.Forever)
                        .SetReplaceCurrent(true)
                        .Build();
            
            var schedulingResult = _jobDispatcher.Schedule(job);
            // Only the dispatcher's success constant counts as scheduled; any other value sets the
            // failure flag and is logged as an error.
            if(schedulingResult == FirebaseJobDispatcher.ScheduleResultSuccess)
            {
                _hasSchedulingFailed = false;
                Mvx.TaggedTrace(LogTag, "Successfully scheduled SyncDataJob for background execution");
            }
            else
            {
                _hasSchedulingFailed = true;
                Mvx.TaggedError(LogTag, $"Scheduling SyncDataJob failed. Reason: {GetSchedulingFailureReason(schedulingResult)}");
            }
        }

        private void OnAppWillEnterForegroundMessage(NMAppWillEnterForegroundMessage msg)
        {
            ScheduleSyncDataJob();
        }

        /// <summary>
        /// Turns a scheduling result code into a log label; codes outside 1 to 4 fall to the
        /// default and keep their number, so result 7 logs "Unknown (7)".
        /// </summary>
        private static string GetSchedulingFailureReason(int schedulingResult)
        {
            switch (schedulingResult)
            {
                case 1: return $"Unknown Error ({schedulingResult})";
                case 2: return $"No Driver Available ({schedulingResult})";
                case 3: return $"Unsupported Trigger ({schedulingResult})";
                case 4: return $"Bad Service ({schedulingResult})";
                default: return $"Unknown ({schedulingResult})";
            }
        }
    }
}
