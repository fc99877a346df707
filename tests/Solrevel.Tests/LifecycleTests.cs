using MvvmCross.Platform;
using QuasaDex.Resources.Core;
using Solrevel.Core;
using Xunit;

namespace Solrevel.Tests;

/// <summary>Incompatible and optional app versions, the background refresh job, data across background and restart, error alerts.</summary>
public class LifecycleTests
{
    [Fact]
    public void AnIncompatibleVersionKeepsTheStorePageOpenUntilTheAppsVersionChanges()
    {
        // The lowest accepted 2.0.0 is above the app's 1.0.0.
        using var phone = new TestPhone(data => { data["lowestAppVersion"] = "2.0.0"; data["serverVersion"] = "2.1.0"; });
        phone.Start();
        Assert.StartsWith("== IncompatibleAppVersionView ==", phone.LogIn("anna", "Sommer2024"));
        // Confirming opens the store page named in the resources.
        Assert.Contains("-> opened " + NMResources.GetString("googleplay_url"), phone.Do("tap confirmButton"));

        // a lock stored while version 0.9.0 was installed is lifted when 1.0.0 starts
        Mvx.Resolve<IAppVersionCompatibilityService>().LockIncompatibleAppVersionAndShowIncompatibleAppVersionViewModel("2.1.0", "0.9.0");
        phone.Device.Quit();
        // The first screen after the restart is the login, not the incompatibility page.
        Assert.StartsWith("== LoginView ==", phone.Start());
    }

    [Fact]
    public void ANewerServerVersionIsAnnouncedOnceAndItsUpdateButtonOpensTheStorePage()
    {
        using var phone = new TestPhone(data => data["serverVersion"] = "1.1.0");
        phone.Start();

        // Only the server version is newer, so login succeeds and the update is offered in a
        // dialog.
        Assert.Contains("-- dialog: Update verfügbar --\nVersion 1.1.0 von TimeNet ist im Google Play Store verfügbar.", phone.LogInWithPin());
        Assert.Contains("-> opened https://play.google.com/store/apps/details?id=solrevel.droid", phone.Do("button Aktualisieren"));

        phone.Do("home");
        // Neither a resume nor a restart (below) announces the same version again.
        Assert.DoesNotContain("-- dialog", phone.Do("resume"));
        phone.Device.Quit();
        phone.Start();
        Assert.DoesNotContain("-- dialog", phone.EnterPin("enter", "1234"));
    }

    [Fact]
    public void TheSyncJobRefreshesTheOrdersAndAnUnschedulableJobIsAnnounced()
    {
        using var phone = new TestPhone();
        // With the job driver off, scheduling fails and the app reports it after login.
        phone.Do("jobdriver off");
        phone.Start();
        string screen = phone.LogInWithPin();
        // Closes the dialog, and the driver is turned back on before the app goes to the
        // background.
        phone.Do("button OK");
        phone.Do("jobdriver on");
        Assert.Contains("-- dialog: Hintergrundaktualisierung nicht verfügbar --", screen);

        // back in the foreground, however long the app was away, the job is scheduled
        phone.Do("home");
        // Collects anything held only weakly, such as a messenger subscription whose token was
        // dropped, so the resume must schedule without it.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.Contains("-- dialog: Hintergrundaktualisierung aktiv --", phone.Do("resume"));
        phone.Do("button OK");
        Assert.Contains(Android.StandIn.Jobs.ScheduledJobs, job => job.Tag == Solrevel.Droid.SyncDataJob.JobTag);

        phone.Device.Quit();
        phone.Start();
        // Once the job is scheduled, a restart announces nothing.
        Assert.DoesNotContain("-- dialog", phone.EnterPin("enter", "1234"));

        // the same user stamps B-200 elsewhere; the job brings it to the screen
        Mvx.Resolve<IBackendService>().AddStamp(new AddStampRequestFURLE(new Order { OrderId = "B-200" }, true, DateTime.UtcNow)).Wait();
        Assert.DoesNotContain("<OrderListBlueStop>", phone.Device.Screen);
        Assert.DoesNotContain("!!", phone.Do("runjobs"));
        Assert.Contains("<OrderListBlueStop>", phone.Do("wait 500")); // the job works on a thread of its own
    }

    [Fact]
    public void OrdersAndAnOfflineStampOutliveARestartAndTheStampIsSentOnceOnline()
    {
        using var phone = new TestPhone();
        phone.Start();
        phone.LogInWithPin();

        // Offline, the stamp is kept on the phone, and the list marks it with ↑ until it is sent.
        phone.Do("offline");
        phone.Do("tap startTimerImage 0");
        phone.Do("home");
        string resumed = phone.Do("resume");
        phone.Device.Quit();
        phone.Start();
        string restarted = phone.EnterPin("enter", "1234");
        phone.Do("online");

        Assert.Contains("<OrderListBlueStop>", resumed);
        Assert.Contains("<OrderListBlueStop>", restarted);
        Assert.Contains(" | ↑ <unselected_date_item>", restarted);
        // Once online the ↑ goes away, and the backend holds a single interval, so the stamp was
        // sent only once despite the resume and the restart.
        Assert.DoesNotContain("↑", phone.Do("wait 500"));
        Assert.Single(TestPhone.OrderOfTodayAtTheBackend("B-200").WorkIntervals);
    }

    [Fact]
    public void ABackendErrorStatusAndAnUnsuccessfulOrdersReplyShowTheirAlerts()
    {
        using var phone = new TestPhone();
        phone.Start();
        phone.LogInWithPin();
        var login = Mvx.Resolve<ILoginDataService>();

        // The restarted backend no longer knows the session, so the next request is answered 401.
        phone.RestartBackend();
        phone.Do("tap toolbarSettingsButton");
        // The alert names the address, the status and the session that failed.
        Assert.Contains($"-- dialog: Fehler --\nBei der Verbindung zum Server ist ein Fehler aufgetreten.\nAdresse: {phone.Backend.Url}/password/policy\nStatus: Unauthorized\nSitzung: {login.SessionID}", phone.Do("tapitem listView 2"));
        phone.Do("button OK");

        // the app refreshes orders silently; the alert of an unsuccessful reply, as the service shows it
        var backend = Mvx.Resolve<IBackendService>();
        var reports = Mvx.Resolve<IExceptionReportingService>();
        login.DoLogin("dora", "Nebel2024").Wait();
        reports.ShowGetOrdersResultUnsuccessfulExceptionAlert(new GetOrdersUnsuccessfulException(backend.GetOrders().Result));
        Assert.Contains("-- dialog: Fehler --\nDie Aufträge konnten nicht geladen werden: Wartungsarbeiten bis 18 Uhr", phone.Do("wait 1"));
    }
}
