using Xunit;

namespace Solrevel.Tests;

/// <summary>Logging in, resetting the password, the terms of use and the forced password change, on the device.</summary>
public class LoginTests
{
    [Fact]
    public void AUserWhoAcceptedTheTermsGoesOnToCreateAPinAndStaysLoggedInAcrossARestart()
    {
        using var phone = new TestPhone();
        phone.Start();
        Assert.StartsWith("== TermsOfServiceView ==", phone.LogIn("anna", "Sommer2024"));
        phone.Do("tap termofuseconfirmbutton");

        phone.Device.Quit();
        phone.Start();
        string screen = phone.LogIn("anna", "Sommer2024");

        Assert.StartsWith("== AppUnlockView ==", screen);
        Assert.Contains("headerTextView TextView \"Neue PIN eingeben\"", screen);
        Assert.Contains("loginButtonContainer LinearLayout (gone)", screen);
    }

    [Fact]
    public void AWrongPasswordOfflineAndAnotherUserNameEachShowTheirAlert()
    {
        using var phone = new TestPhone();
        phone.Start();

        Assert.Contains("-- dialog: Anmeldung fehlgeschlagen --\nBenutzername oder Passwort ist falsch.", phone.LogIn("anna", "Winter2024"));
        phone.Do("button OK");

        phone.Do("offline");
        Assert.Contains("-- dialog: Keine Internetverbindung --", phone.Do("tap loginButton"));
        phone.Do("button OK");
        phone.Do("online");

        phone.LogIn("anna", "Sommer2024");
        phone.Device.Quit();
        phone.Start();
        string screen = phone.LogIn("bernd", "Start1234");
        Assert.StartsWith("== LoginView ==", screen);
        Assert.Contains("Bitte melden Sie sich mit dem Benutzernamen an, mit dem Sie bereits angemeldet sind.", screen);
    }

    [Fact]
    public void AResetIsConfirmedForAKnownEmailAndRefusedForAnUnknownOne()
    {
        using var phone = new TestPhone();
        phone.Start();

        Assert.Contains("TxtTitle TextView \"Passwort zurücksetzen\"", phone.Do("tap resetButton"));
        phone.Do("type edittext anna@example.com");
        Assert.Contains("Eine E-Mail zum Zurücksetzen des Passworts wurde an anna@example.com gesendet.", phone.Do("button Senden"));
        phone.Do("button OK");

        phone.Do("tap resetButton");
        phone.Do("type edittext niemand@example.com");
        Assert.Contains("Zur E-Mail-Adresse niemand@example.com ist kein Benutzer bekannt.", phone.Do("button Senden"));
    }

    [Fact]
    public void RejectingTheTermsLogsOutAfterAConfirmation()
    {
        using var phone = new TestPhone();
        phone.Start();
        phone.LogIn("anna", "Sommer2024");

        Assert.Contains("-- dialog: Nutzungsbedingungen ablehnen? --", phone.Do("tap termofusedismissbutton"));
        Assert.StartsWith("== LoginView ==", phone.Do("button Ablehnen"));

        phone.Device.Quit();
        Assert.StartsWith("== LoginView ==", phone.Start());
        Assert.StartsWith("== TermsOfServiceView ==", phone.LogIn("bernd", "Start1234"));
    }

    [Fact]
    public void AForcedPasswordChangeChecksTheFieldsAndThePolicyThenGoesOnToThePin()
    {
        using var phone = new TestPhone();
        phone.Start();
        phone.LogIn("bernd", "Start1234");
        string screen = phone.Do("tap termofuseconfirmbutton");
        Assert.StartsWith("== ChangePasswordView ==", screen);
        Assert.Contains("navigation_icon ImageView (gone)", screen);
        Assert.Contains("Das Passwort muss mindestens 8 Zeichen lang sein", phone.Do("tap showPasswordPolicyButton"));
        phone.Do("button OK");

        Assert.Contains("-- dialog: Passwort fehlt --", phone.Do("tap confirmButton"));
        phone.Do("button OK");
        phone.Do("type passwordEditText Herbst2024");
        phone.Do("type Change_Password_Repeat_Input Herbst2025");
        Assert.Contains("-- dialog: Passwörter stimmen nicht überein --", phone.Do("enter Change_Password_Repeat_Input"));
        phone.Do("button OK");
        phone.Do("type passwordEditText kurz1");
        phone.Do("type Change_Password_Repeat_Input kurz1");
        Assert.Contains("-- dialog: Passwortänderung fehlgeschlagen --", phone.Do("tap confirmButton"));
        phone.Do("button OK");

        phone.Do("type passwordEditText Herbst2024");
        phone.Do("type Change_Password_Repeat_Input Herbst2024");
        Assert.StartsWith("== AppUnlockView ==", phone.Do("tap confirmButton"));

        phone.Device.Quit();
        phone.Start();
        Assert.StartsWith("== AppUnlockView ==", phone.LogIn("bernd", "Herbst2024"));
    }
}
