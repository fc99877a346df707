/*
 * Base class for Firebase JobDispatcher services. OnStartJob stores the job parameters, starts the
 * subclass's OnPerformWork on a thread-pool task and returns at once. The task later reports the
 * result through JobFinished. The stored parameters are the state shared by that task and
 * OnStopJob, and both change them under one lock. A completion that arrives after OnStopJob has
 * cleared them only logs and does not call JobFinished.
 */
using System;
using System.Threading.Tasks;
using Firebase.JobDispatcher;
using MvvmCross.Platform;

namespace Solrevel.Droid
{
    public abstract class AbstractJob : JobService
    {
        protected abstract Task OnPerformWork(string jobTag);

        /// <summary>
        /// Non-null only while a started job has neither finished nor been stopped.
        /// </summary>
        private IJobParameters _jobParameters;
        private object _jobParametersLock = new object();

        public override bool OnStartJob(IJobParameters jobParameters)
        {
            var jobTag = jobParameters.Tag;
            Mvx.TaggedTrace(jobTag, "OnStartJob() called; beginning data synchronization");

            // mark the Job as being in progress, otherwise OnStopJob() will never be called
            SaveJobParameters(jobParameters);

            Task.Run(async () =>
            {
                try
                {
                    // Any exception from the subclass's work is caught here, so the task logs it
                    // and reports the job as failed instead of faulting.
                    await OnPerformWork(jobTag).ConfigureAwait(false);
                    FinishJobIfNecessary(jobTag, true);
                }
                catch (Exception e)
                {
                    Mvx.TaggedTrace(jobTag, $"Exception occurred in {nameof(OnPerformWork)}(): {e}");
                    FinishJobIfNecessary(jobTag, false);
                }
            });

            // parameter indicates whether the job has more work to do
            return true;
        }

        public override bool OnStopJob(IJobParameters jobParameters)
        {
            // parameter indicates whether the job should be rescheduled
            Mvx.TaggedTrace(jobParameters.Tag, $"{nameof(OnStopJob)}() called; asking system to reschedule for later");
            // Clearing the parameters makes a task that finishes after this point log instead of
            // calling JobFinished on a job the system has already stopped.
            SaveJobParameters(null);
            return true;
        }

        private void SaveJobParameters(IJobParameters jobParameters)
        {
            lock(_jobParametersLock)
            {
                _jobParameters = jobParameters;
            }
        }

        void FinishJobIfNecessary(string jobTag, bool didSucceed)
        {
            lock(_jobParametersLock)
            {
                // if OnStopJob() wasn't called while executing, we need to call JobFinished() manually
                if(_jobParameters != null)
                {
                    // A failed run asks the dispatcher for a reschedule, and a successful run does
                    // not.
                    var rescheduleBecauseFailed = !didSucceed;
                    Mvx.TaggedTrace(jobTag, $"Notifying JobFinished(). Must job be rescheduled because it failed? {rescheduleBecauseFailed}");
                    JobFinished(_jobParameters, rescheduleBecauseFailed);
                }
                else
                {
                    Mvx.TaggedTrace(jobTag, "Job has completed its work while it had already been stopped");
                }

                _jobParameters = null;
            }
        }
    }
}
