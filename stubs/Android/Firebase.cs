// Stands in for the Firebase JobDispatcher binding: jobs scheduled through the dispatcher are kept by the phone
// (they outlive the app's process) and run when the device says so ("runjobs").
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;

namespace Firebase.JobDispatcher
{
    public interface IJobParameters
    {
        string Tag { get; }
    }

    public static class Constraint
    {
        public const int OnUnmeteredNetwork = 1;
        public const int OnAnyNetwork = 2;
        public const int DeviceCharging = 4;
    }

    public static class Lifetime
    {
        public const int UntilNextBoot = 1;
        public const int Forever = 2;
    }

    public class JobTrigger : Java.Lang.Object
    {
        internal JobTrigger(int windowStart, int windowEnd)
        {
            WindowStart = windowStart;
            WindowEnd = windowEnd;
        }

        public int WindowStart { get; }
        public int WindowEnd { get; }
    }

    public static class Trigger
    {
        public static JobTrigger ExecutionWindow(int windowStart, int windowEnd) => new JobTrigger(windowStart, windowEnd);
    }

    public class Job : Java.Lang.Object, IJobParameters
    {
        public string Tag { get; internal set; }
        public Type Service { get; internal set; }
        public int[] Constraints { get; internal set; } = new int[0];
        public JobTrigger Trigger { get; internal set; }
        public bool Recurring { get; internal set; }
        public int Lifetime { get; internal set; }
        public bool ReplaceCurrent { get; internal set; }

        public class Builder : Java.Lang.Object
        {
            internal readonly Job Job = new Job();

            public Builder SetConstraints(params int[] constraints) { Job.Constraints = constraints; return this; }
            public Builder SetTrigger(JobTrigger trigger) { Job.Trigger = trigger; return this; }
            public Builder SetRecurring(bool recurring) { Job.Recurring = recurring; return this; }
            public Builder SetLifetime(int lifetime) { Job.Lifetime = lifetime; return this; }
            public Builder SetReplaceCurrent(bool replaceCurrent) { Job.ReplaceCurrent = replaceCurrent; return this; }
            /// <summary>
            /// Build hands back the one Job the builder has been filling, without the checks of the
            /// real builder, which throws on an invalid job such as one with no service or tag;
            /// setter calls after Build still change the job already built.
            /// </summary>
            public Job Build() => Job;
        }
    }

    public abstract class JobService : Android.App.Service
    {
        public abstract bool OnStartJob(IJobParameters job);
        public abstract bool OnStopJob(IJobParameters job);

        /// <summary>The scheduler keeps recurring jobs scheduled; one-off jobs are gone once run.</summary>
        public void JobFinished(IJobParameters job, bool needsReschedule)
        {
        }
    }

    public class FirebaseJobDispatcher : Java.Lang.Object
    {
        public const int ScheduleResultSuccess = 0;
        public const int ScheduleResultNoDriverAvailable = 2;

        public Job.Builder NewJobBuilder() => new Job.Builder();

        public int Schedule(Job job)
        {
            if (!Phone.JobDriverAvailable) return ScheduleResultNoDriverAvailable;
            Jobs.Schedule(job);
            return ScheduleResultSuccess;
        }
    }

    public static class JobDispatchHelpers
    {
        public static FirebaseJobDispatcher CreateJobDispatcher(Context context) => new FirebaseJobDispatcher();

        public static Job.Builder SetService<T>(Job.Builder builder, string tag) where T : JobService
        {
            builder.Job.Service = typeof(T);
            builder.Job.Tag = tag;
            return builder;
        }
    }
}

namespace Android.StandIn
{
    using Firebase.JobDispatcher;

    /// <summary>The phone's job scheduler (Google Play services on a phone).</summary>
    public static class Jobs
    {
        static readonly List<Job> Scheduled = new List<Job>();

        public static IReadOnlyList<Job> ScheduledJobs { get { lock (Scheduled) return Scheduled.ToList(); } }

        internal static void Clear()
        {
            lock (Scheduled) Scheduled.Clear();
        }

        internal static void Schedule(Job job)
        {
            lock (Scheduled)
            {
                if (job.ReplaceCurrent) Scheduled.RemoveAll(j => j.Tag == job.Tag);
                else if (Scheduled.Any(j => j.Tag == job.Tag)) return;
                Scheduled.Add(job);
            }
        }

        /// <summary>Runs every scheduled job whose constraints hold, on the main thread, as the scheduler would.</summary>
        public static int RunDue()
        {
            // Only the any-network constraint can hold a job back; unmetered-network and charging
            // constraints, the trigger's execution window and the lifetime are ignored, unlike the
            // real scheduler.
            var due = ScheduledJobs.Where(j => !j.Constraints.Contains(Constraint.OnAnyNetwork) || Phone.IsOnline).ToList();
            foreach (var job in due)
            {
                Phone.RunOnMainThread(() => ((JobService)Activator.CreateInstance(job.Service)).OnStartJob(job));
                if (!job.Recurring) lock (Scheduled) Scheduled.Remove(job);
            }
            return due.Count;
        }
    }
}
