/*
 * UI tests of the settings screen opened from time tracking: terms of use, login method, password
 * change and logout. Each test gets its own TestPhone through the field, which xUnit disposes
 * through IDisposable after that test. The private helpers repeat the login and PIN steps, and
 * OpenSettings ends on the settings screen. StoredData reads back everything the app wrote, for
 * the logout checks.
 */
using Xunit;

namespace Solrevel.Tests;

/// <summary>The settings, opened from the time-tracking screen: terms of use, login method, change password, log out.</summary>
public sealed class SettingsTests : IDisposable
{
    /// <summary>
    /// xUnit creates an instance per test, so each test has its own phone, backend and data folder.
    /// </summary>
    readonly TestPhone _phone = new();

    public void Dispose() => _phone.Dispose();

    /// <summary>
    /// Taps each digit and returns the screen after the last tap; an empty pin returns null.
    /// </summary>
    string EnterPin(string pad, string pin)
    {
        string screen = null;
        foreach (char digit in pin) screen = _phone.Do($"tap app_unlock_{pad}_button{digit}");
        return screen;
    }

    void LogInWithPin()
    {
        _phone.Start();
        _phone.LogIn("anna", "Sommer2024");
        _phone.Do("tap termofuseconfirmbutton");
        EnterPin("enter", "1234");
        EnterPin("confirm", "1234");
    }

    string OpenSettings()
    {
        LogInWithPin();
        return _phone.Do("tap toolbarSettingsButton");
    }

    [Fact]
    public void SettingsShowTheUserAndTheVersionAndCloseByBackOrTheNavigationIcon()
    {
        string screen = OpenSettings();

        Assert.StartsWith("== SettingsViewActivity ==", screen);
        Assert.Contains("action_bar_title TextView \"Einstellungen\"", screen);
        Assert.Contains("userTextView TextView \"anna\"", screen);
        // The order of the items here is what the tapitem indices in the other tests rely on.
        Assert.Contains("[0] Nutzungsbedingungen\n  [1] Anmeldeart\n  [2] Passwort ändern\n  [3] Abmelden", screen);
        Assert.Contains("versionTextView TextView \"Version 1.0.0 (1)\"", screen);

        Assert.StartsWith("== TimeTrackingView ==", _phone.Do("tap navigation_icon"));
        _phone.Do("tap toolbarSettingsButton");
        Assert.StartsWith("== TimeTrackingView ==", _phone.Do("back"));
    }

    [Fact]
    public void TermsOfUseOpenWithoutAcceptAndReject()
    {
        OpenSettings();
        string screen = _phone.Do("tapitem listView 0");

        Assert.StartsWith("== TermsOfServiceView ==", screen);
        Assert.Contains("webView WebView url=https://www.example.com/timenet/nutzungsbedingungen.html", screen);
        // Opened from settings, the terms show no accept or reject buttons.
        Assert.Contains("buttonContainer LinearLayout (gone)", screen);
        Assert.StartsWith("== SettingsViewActivity ==", _phone.Do("back"));
    }

    [Fact]
    public void LoginMethodCreatesANewPinThatUnlocksAfterARestart()
    {
        OpenSettings();
        // Item 1 starts entering a new PIN.
        Assert.Contains("headerTextView TextView \"Neue PIN eingeben\"", _phone.Do("tapitem listView 1"));
        EnterPin("enter", "5678");
        Assert.StartsWith("== TimeTrackingView ==", EnterPin("confirm", "5678"));

        _phone.Device.Quit();
        Assert.StartsWith("== AppUnlockView ==", _phone.Start());
        // After the restart the old PIN 1234 no longer unlocks.
        Assert.Contains("-- dialog: Falsche PIN --", EnterPin("enter", "1234"));
        _phone.Do("button OK");
        Assert.StartsWith("== TimeTrackingView ==", EnterPin("enter", "5678"));
    }

    [Fact]
    public void ChangePasswordReturnsToSettingsAndTheNewPasswordLogsIn()
    {
        OpenSettings();
        Assert.StartsWith("== ChangePasswordView ==", _phone.Do("tapitem listView 2"));
        _phone.Do("type passwordEditText Winter2025");
        _phone.Do("type Change_Password_Repeat_Input Winter2025");
        Assert.StartsWith("== SettingsViewActivity ==", _phone.Do("tap confirmButton"));

        // Item 3 logs out; the new password then logs in and leads to the terms again.
        _phone.Do("tapitem listView 3");
        Assert.StartsWith("== TermsOfServiceView ==", _phone.LogIn("anna", "Winter2025"));
    }

    /// <summary>
    /// Joins the text of every file under the phone's data folder, so assertions can search
    /// everything the app stored.
    /// </summary>
    string StoredData() => string.Concat(Directory.GetFiles(_phone.DataFolder, "*", SearchOption.AllDirectories).Select(File.ReadAllText));

    [Fact]
    public void LogOutShowsTheLoginAndLeavesNoOrdersSessionOrOutboxAfterARestart()
    {
        LogInWithPin();
        _phone.Do("offline");
        // Offline, the start stamp stays stored; the _orderId element shows the outbox item on
        // disk next to the order data.
        _phone.Do("tap startTimerImage");
        Assert.Contains("<_orderId>B-200</_orderId>", StoredData());
        Assert.Contains("Muster GmbH", StoredData());

        _phone.Do("tap toolbarSettingsButton");
        Assert.StartsWith("== LoginView ==", _phone.Do("tapitem listView 3"));
        // After logout, going online and restarting, none of the order id, the customer name or
        // the user name remains in storage.
        _phone.Do("online");
        _phone.Device.Quit();

        Assert.StartsWith("== LoginView ==", _phone.Start());
        string stored = StoredData();
        Assert.DoesNotContain("B-200", stored);
        Assert.DoesNotContain("Muster GmbH", stored);
        Assert.DoesNotContain("anna", stored);
    }
}
