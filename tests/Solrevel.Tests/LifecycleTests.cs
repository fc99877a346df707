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
        using var phone = new TestPhone(data => { data["lowestAppVersion"] = "2.0.0"; data["serverVersion"] = "2.1.0"; });
        phone.Start();
        Assert.StartsWith("== IncompatibleAppVersionView ==", phone.LogIn("anna", "Sommer2024"));
        Assert.Contains("-> opened " + NMResources.GetString("googleplay_url"), phone.Do("tap confirmButton"));

        // a lock stored while version 0.9.0 was installed is lifted when 1.0.0 starts
        Mvx.Resolve<IAppVersionCompatibilityService>().LockIncompatibleAppVersionAndShowIncompatibleAppVersionViewModel("2.1.0", "0.9.0");
        phone.Device.Quit();
        Assert.StartsWith("== LoginView ==", phone.Start());
    }

    [Fact]
    public void ANewerServerVersionIsAnnouncedOnceAndItsUpdateButtonOpensTheStorePage()
    {
        using var phone = new TestPhone(data => data["serverVersion"] = "1.1.0");
        phone.Start();

        Assert.Contains("-- dialog: Update verfügbar --\nVersion 1.1.0 von TimeNet ist im Google Play Store verfügbar.", phone.LogInWithPin());
        Assert.Contains("-> opened https://play.google.com/store/apps/details?id=solrevel.droid", phone.Do("button Aktualisieren"));

        phone.Do("home");
        Assert.DoesNotContain("-- dialog", phone.Do("resume"));
        phone.Device.Quit();
        phone.Start();
        Assert.DoesNotContain("-- dialog", phone.EnterPin("enter", "1234"));
    }
}
