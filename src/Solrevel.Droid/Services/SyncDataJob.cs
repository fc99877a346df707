/*
 * Background job that the dispatcher runs to refresh orders. When a user is logged in, it awaits
 * the company data service's order update; otherwise it only logs.
 */
using System;
using System.Threading.Tasks;
using Solrevel.Core;
using Android.App;
using Firebase.JobDispatcher;
using MvvmCross.Platform;

namespace Solrevel.Droid
{
    /// <summary>
    /// The service name and the dispatcher's execute action let the Firebase dispatcher start this
    /// service by intent.
    /// </summary>
    [Service(Name = "solrevel.droid.SyncDataJob"), IntentFilter(new[] { "com.firebase.jobdispatcher.ACTION_EXECUTE" })]
    public class SyncDataJob : AbstractJob
    {
        public const string JobTag = nameof(SyncDataJob);
        // In seconds, the execution window runs from 10800 to 21600.
        public const int MinTimeToStartInSecs = 3 * 60 * 60; //3 hours
        public const int MaxTimeToStartInSecs = 6 * 60 * 60; //6 hours

        protected override async Task OnPerformWork(string jobTag)
        {
            var loginDataService = Mvx.Resolve<ILoginDataService>();
            var isUserLoggedIn = loginDataService.IsUserLoggedIn;

            if (isUserLoggedIn)
            {
                var companyDataService = Mvx.Resolve<ICompanyDataService>();
                Mvx.TaggedTrace(jobTag, "User is logged in, updating orders");
                await companyDataService.UpdateOrders().ConfigureAwait(false);
                Mvx.TaggedTrace(jobTag, "Order update complete");
            }
            else
            {
                Mvx.TaggedTrace(jobTag, "User not logged in");
            }
        }


    }
}
