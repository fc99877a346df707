/*
 * Drives the app's IBackendService, resolved from the container after TestPhone.Start has wired
 * the app, against the backend replacement and its known users. The tests cover login outcomes,
 * the app-version gate, the refusal of requests made without a session, and a stamp that comes
 * back in the orders. Every test builds its own TestPhone and disposes it with using, so no state
 * carries from one test to the next.
 */
using System.Net;
using MvvmCross.Platform;
using Solrevel.Core;
using Xunit;

namespace Solrevel.Tests;

/// <summary>The app's BackendService, as the app wires it, against the backend replacement.</summary>
public class BackendServiceTests
{
    [Fact]
    public async Task TheBackendGrantsATokenRefusesAWrongPasswordAndAsksForAPasswordChange()
    {
        using var phone = new TestPhone();
        phone.Start();
        var backend = Mvx.Resolve<IBackendService>();

        var granted = await backend.Login("anna", "Sommer2024");
        Assert.Equal(LoginResultStatus.OK, granted.Status);
        // A granted login carries a 32-character session id along with the terms-of-use link.
        Assert.Equal(32, granted.SessionId.Length);
        Assert.Equal("https://www.example.com/timenet/nutzungsbedingungen.html", granted.TermsOfUse);

        var refused = await backend.Login("anna", "Winter2024");
        Assert.Equal(LoginResultStatus.Failure, refused.Status);
        Assert.Equal("Benutzername oder Passwort ist falsch.", refused.Message);

        // This user's start password is accepted but flagged, so the status asks for a new
        // password instead of reporting success or failure.
        Assert.Equal(LoginResultStatus.ChangePW, (await backend.Login("bernd", "Start1234")).Status);
    }

    [Fact]
    public async Task AnAppVersionBelowTheLowestAcceptedIsRejected()
    {
        // The constructor's action edits the backend's data before the phone starts. Raising the
        // lowest accepted version to 1.2.0 puts the app's own 1.0.0 below it.
        using var phone = new TestPhone(data => { data["lowestAppVersion"] = "1.2.0"; data["serverVersion"] = "1.3.0"; });
        phone.Start();

        // The rejection is thrown, not returned as a status. It carries both the app's version and
        // the server's current version for the user-facing message.
        var rejection = await Assert.ThrowsAsync<IncompatibleAppVersionException>(() => Mvx.Resolve<IBackendService>().Login("anna", "Sommer2024"));
        Assert.Equal("1.0.0", rejection.AppVersion);
        Assert.Equal("1.3.0", rejection.CurrentVersion);
    }

    [Fact]
    public async Task RequestsWithoutASessionAreRefusedWithTheResponse()
    {
        using var phone = new TestPhone();
        phone.Start();

        // No login has run on this phone, so GetOrders goes out without a session. The
        // BackendException keeps the whole HTTP response, which lets the test read its 401 status.
        var refusal = await Assert.ThrowsAsync<BackendException>(() => Mvx.Resolve<IBackendService>().GetOrders());
        Assert.Equal(HttpStatusCode.Unauthorized, refusal.HttpResponseMessage.StatusCode);
    }

    [Fact]
    public async Task AStampComesBackInTheOrders()
    {
        using var phone = new TestPhone();
        phone.Start();
        // Logging in through ILoginDataService, rather than IBackendService.Login, is what leaves
        // a session behind for the calls that follow.
        await Mvx.Resolve<ILoginDataService>().DoLogin("anna", "Sommer2024");
        var backend = Mvx.Resolve<IBackendService>();
        var today = (await backend.GetOrders()).Days.Single(d => d.Date == DateTime.Today);
        var order = today.Orders.Single(o => o.OrderId == "B-200");
        // The day's date is copied onto the order before the stamp request is built from it.
        order.OrderDayDate = today.Date;

        var started = DateTime.UtcNow;
        var reply = await backend.AddStamp(new AddStampRequestFURLE(order, true, started));

        var stamped = reply.Days.Single(d => d.Date == DateTime.Today).Orders.Single(o => o.OrderId == "B-200");
        Assert.True(reply.HasSuccessStatus);
        // The echoed start is compared in UTC to the second, with a Z suffix. The interval has no
        // end yet because only a start was stamped.
        Assert.Equal(started.ToString("yyyy-MM-ddTHH:mm:ssZ"), stamped.WorkIntervals.Single().StartedTimestamp);
        Assert.Null(stamped.WorkIntervals.Single().EndedTimestamp);
    }
}
