/*
 * Runs the app end to end on a TestPhone against the local backend, driving it with text commands
 * and asserting on the returned screen text. Each test starts the phone and logs in with PIN 1234
 * before tapping through the time-tracking screen. Some tests change the backend data before start
 * to shape the days and orders. The backend's state is read back through
 * TestPhone.OrderOfTodayAtTheBackend. The screen is in German, so dates in expected texts are
 * formatted with the de-DE culture.
 */
using System.Globalization;
using System.Text.Json.Nodes;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using Solrevel.Core;
using Xunit;

namespace Solrevel.Tests;

/// <summary>The time-tracking screen: days, orders of the selected day, starting and stopping the tracking, the outbox.</summary>
public class OrdersTests
{
    [Fact]
    public void TheScreenShowsTheDaysAndTheOrdersOfTheSelectedDay()
    {
        // Empties the orders of the third day in the backend data, so selecting calendar item 2
        // shows the no-orders fallback text.
        using var phone = new TestPhone(data => data["users"][0]["days"][2]["orders"] = new JsonArray());
        phone.Start();
        string screen = phone.LogInWithPin();

        // Month and day names are formatted in de-DE because the app shows them in German.
        Assert.Contains($"title TextView \"{DateTime.Today.ToString("MMMM yyyy", new CultureInfo("de-DE"))}\"", screen);
        Assert.Contains($"[1] {DateTime.Today.ToString("ddd | dd", new CultureInfo("de-DE"))} <unselected_date_item>", screen);
        Assert.Contains("lastUpdate TextView \"Aktualisiert: ", screen);
        Assert.Contains("[0] Beispiel AG | Wartung | ", screen);
        Assert.Contains("[1] Muster GmbH | Montage Halle 3 | ", screen);
        // Reaches the view model of the top activity to check that the no-orders label is off
        // while today has orders.
        Assert.False(((TimeTrackingViewModel)((IMvxView)Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity).ViewModel).ShowNoOrdersAvailableLabel);

        // Calendar item 0 is the day before today; item 1 is today, as asserted above.
        screen = phone.Do("tapitem calendar_view 0");
        Assert.Contains("[0] " + DateTime.Today.AddDays(-1).ToString("ddd | dd", new CultureInfo("de-DE")) + " <selected_date_item>", screen);
        Assert.Contains("KST 12 | 08:00 | <ic_status_checkmark_blue> | Manuell erfasst", screen);
        Assert.Contains("fallback_text TextView \"Für diesen Tag sind keine Aufträge vorhanden.\"", phone.Do("tapitem calendar_view 2"));
        Assert.Contains("[0] Beispiel AG", phone.Do("tap toolbarTodayDateIcon"));
        Assert.Contains("-- dialog: Auftragsstatus --\nStatus des Auftrags: Offen", phone.Do("tap statusTextBox 0"));
    }

    [Fact]
    public void StartingStampsTheStartAndNoOtherOrderCanBeStartedMeanwhile()
    {
        using var phone = new TestPhone();
        phone.Start();
        phone.LogInWithPin();

        string screen = phone.Do("tap startTimerImage 0");
        // The timer starts from zero, so only the last seconds digit can vary by the time the
        // screen is read.
        Assert.Matches(@"\| 00:00:0\d \| <OrderListBlueStop>", screen);
        Assert.Contains("Muster GmbH | Montage Halle 3 | " + DateTime.Today.AddDays(-30).ToString("dd.MM.yyyy") + " - offen | Werk Nord | AID: 4711 | KST 12 | Offen\n", screen);
        // The backend holds exactly one interval with no end, so the start stamp reached it.
        Assert.Null(TestPhone.OrderOfTodayAtTheBackend("B-200").WorkIntervals.Single().EndedTimestamp);

        // A second tap right after starting is refused with an error dialog that names the
        // two-minute minimum.
        Assert.Contains("-- dialog: Fehler --", phone.Do("tap startTimerImage 0"));
        Assert.Contains("frühestens 2 Minuten nach dem Start", phone.Device.Screen);
    }

    [Fact]
    public void StoppingStampsTheEndAndShowsTheWorkedTimeFromTheBackend()
    {
        // The first backend order of the second day tracks since 90 minutes, so login shows a
        // green stop icon and stopping gives "01:30".
        using var phone = new TestPhone(data =>
            data["users"][0]["days"][1]["orders"][0]["trackingSinceMinutes"] = 90);
        phone.Start();
        Assert.Contains("| <OrderListGreenStop>", phone.LogInWithPin());

        string screen = phone.Do("tap startTimerImage 1");

        Assert.Contains("KST 12 | 01:30 | Offen | <OrderListGreenStart>", screen);
        Assert.Equal(1.5, TestPhone.OrderOfTodayAtTheBackend("A-100").WorkDuration.Value, 2);
    }

    [Fact]
    public void OfflineStampsWaitInTheOutboxUntilTheDeviceIsOnline()
    {
        using var phone = new TestPhone();
        phone.Start();
        phone.LogInWithPin();

        // While offline the start stamp is kept back, and today's date item shows the ↑ marker.
        // Going online sends it, clears the marker and leaves exactly one interval at the backend.
        phone.Do("offline");
        string screen = phone.Do("tap startTimerImage 0");
        Assert.Contains(DateTime.Today.ToString("dd", CultureInfo.InvariantCulture) + " | ↑ <unselected_date_item>", screen);

        screen = phone.Do("online");
        Assert.DoesNotContain("↑", screen);
        Assert.Single(TestPhone.OrderOfTodayAtTheBackend("B-200").WorkIntervals);
    }
}
