/*
 * UI tests of creating a PIN, unlocking with PIN or fingerprint, leaving the unlock screen, and
 * the lock after time spent in the background. PhoneWithPin logs in with PIN 1234, optionally
 * enables the fingerprint, then quits and restarts. The app therefore opens on the unlock screen.
 * The lock-time test reaches into AbstractAppLockService by reflection to move the lock moment
 * instead of waiting.
 */
using System.Reflection;
using MvvmCross.Platform;
using Solrevel.Core;
using Xunit;

namespace Solrevel.Tests;

/// <summary>Creating the PIN, unlocking with PIN or fingerprint, the lock after time in the background.</summary>
public class PinTests
{
    static TestPhone PhoneWithPin(bool fingerprint = false)
    {
        var phone = new TestPhone();
        phone.Start();
        phone.LogInWithPin();
        if (fingerprint) phone.Do("fingerprint on");
        // Quitting and starting again makes the app open with a PIN already stored.
        phone.Device.Quit();
        phone.Start();
        return phone;
    }

    [Fact]
    public void ANewPinIsEnteredTwiceAndDifferingPinsStartOver()
    {
        using var phone = new TestPhone();
        phone.Start();
        phone.LogIn("anna", "Sommer2024");
        phone.Do("tap termofuseconfirmbutton");

        // Three digits fill three of four dots; the fourth digit moves on to the confirm page.
        Assert.Contains("pinstringLengthVisualizer TextView \"●●●○\"", phone.EnterPin("enter", "123"));
        Assert.Contains("confirmHeaderTextView TextView \"Neue PIN bestätigen\"", phone.EnterPin("enter", "4"));
        // 1235 differs from 1234, so the mismatch dialog appears, and OK empties the pad to start
        // over.
        string screen = phone.EnterPin("confirm", "1235");
        Assert.Contains("-- dialog: PINs stimmen nicht überein --", screen);
        Assert.Contains("pinstringLengthVisualizer TextView \"○○○○\"", phone.Do("button OK"));

        phone.EnterPin("enter", "4321");
        Assert.StartsWith("== TimeTrackingView ==", phone.EnterPin("confirm", "4321"));
    }

    [Fact]
    public void TheAppStartsOnTheUnlockScreenWhereOnlyTheRightPinUnlocks()
    {
        using var phone = PhoneWithPin();
        Assert.Contains("headerTextView TextView \"PIN eingeben\"", phone.Device.Screen);

        // 1243 is not the stored 1234.
        Assert.Contains("-- dialog: Falsche PIN --", phone.EnterPin("enter", "1243"));
        Assert.Contains("pinstringLengthVisualizer TextView \"○○○○\"", phone.Do("button OK"));
        Assert.StartsWith("== TimeTrackingView ==", phone.EnterPin("enter", "1234"));
    }

    [Fact]
    public void ARecognisedFingerUnlocksAndAFailedOneLeavesThePinPad()
    {
        using var phone = PhoneWithPin(fingerprint: true);
        Assert.Contains("fingerprint_status TextView \"Sensor berühren\"", phone.Device.Screen);
        // A failed finger stays on the unlock view but removes the fingerprint prompt, leaving the
        // PIN pad.
        string screen = phone.Do("finger fail");
        Assert.StartsWith("== AppUnlockView ==", screen);
        Assert.DoesNotContain("fingerprint_status", screen);

        phone.Device.Quit();
        phone.Start();
        Assert.StartsWith("== TimeTrackingView ==", phone.Do("finger ok"));
    }

    [Fact]
    public void TheUnlockScreenLeadsToTheLoginOrLogsOut()
    {
        using var phone = PhoneWithPin();
        Assert.StartsWith("== LoginView ==", phone.Do("tap loginwithusernamebutton"));

        phone.Device.Quit();
        phone.Start();
        // Logging out from the unlock screen also forgets the PIN, so the next start goes to the
        // login.
        Assert.StartsWith("== LoginView ==", phone.Do("tap logoutButton"));
        phone.Device.Quit();
        Assert.StartsWith("== LoginView ==", phone.Start());
    }

    [Fact]
    public void AfterTheLockTimeInTheBackgroundResumingAsksForThePin()
    {
        using var phone = PhoneWithPin();
        phone.EnterPin("enter", "1234");

        phone.Do("home");
        // Resuming right after going home does not ask for the PIN.
        Assert.StartsWith("== TimeTrackingView ==", phone.Do("resume"));

        phone.Do("home");
        var lockService = Mvx.Resolve<IAppLockService>();
        // The private _lockAtDateTime is set on going home to more than 290 seconds ahead. Setting
        // it one second into the past makes the next resume act as if the lock time had elapsed.
        var lockAt = typeof(AbstractAppLockService).GetField("_lockAtDateTime", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.True(((DateTime)lockAt.GetValue(lockService) - DateTime.UtcNow).TotalSeconds > 290);
        lockAt.SetValue(lockService, DateTime.UtcNow.AddSeconds(-1));

        Assert.StartsWith("== AppUnlockView ==", phone.Do("resume"));
        Assert.StartsWith("== TimeTrackingView ==", phone.EnterPin("enter", "1234"));
    }
}
