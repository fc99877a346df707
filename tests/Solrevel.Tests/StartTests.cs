/*
 * A fresh phone starts on the login screen with German labels and no crash. If the backend data
 * demands a higher app version, login leads to the incompatible-version screen. That lock is
 * stored, so the next start opens the same screen without a login.
 */
using Xunit;

namespace Solrevel.Tests;

/// <summary>The start: setup, plugins, app and app start up to the first screen.</summary>
public class StartTests
{
    [Fact]
    public void TheAppStartsOnTheLoginScreen()
    {
        using var phone = new TestPhone();
        string screen = phone.Start();

        Assert.StartsWith("== LoginView ==", screen);
        Assert.Contains("userEditText EditText \"\" hint=\"Benutzername\"", screen);
        Assert.Contains("loginButton Button \"Anmelden\"", screen);
        Assert.DoesNotContain("crash", screen);
    }

    [Fact]
    public void AStoredIncompatibleVersionLockOpensTheIncompatibleVersionScreen()
    {
        using var phone = new TestPhone(data =>
        {
            // The lowest version 2.0.0 is above the app's 1.0.0; the server version 2.1.0 appears
            // in the message.
            data["lowestAppVersion"] = "2.0.0";
            data["serverVersion"] = "2.1.0";
        });
        phone.Start();
        Assert.StartsWith("== IncompatibleAppVersionView ==", phone.LogIn("anna", "Sommer2024"));

        // Quits and starts again to show that the version lock was kept on the phone.
        phone.Device.Quit();
        string screen = phone.Start();

        Assert.StartsWith("== IncompatibleAppVersionView ==", screen);
        Assert.Contains("Ihre App-Version 1.0.0 wird nicht mehr unterstützt. Bitte installieren Sie die aktuelle Version 2.1.0", screen);
        Assert.Contains("Button \"Im Google Play Store öffnen\"", screen);
    }
}
