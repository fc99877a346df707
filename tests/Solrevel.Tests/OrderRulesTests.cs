/*
 * Checks the editing, stamping and tracking rules of a single Order without any screen. Each xUnit
 * test gets a new instance, so the constructor sets up a fresh Mvx container for every test. The
 * container gets a current-time service and a strings service that echoes its keys. Every test
 * builds its own order dated today through OrderOfToday, changes its tracking, status, expiry or
 * duration, and reads the derived flags and texts.
 */
using MvvmCross.Platform;
using QuasaDex.Resources.Core.I18n;
using Solrevel.Core;
using Xunit;

namespace Solrevel.Tests;

/// <summary>The tracking and editing rules of an order that the time-tracking screen rests on.</summary>
public class OrderRulesTests
{
    /// <summary>
    /// Returns each key unchanged, so the CannotEditExplanation assertions can compare against
    /// resource keys instead of translated German text.
    /// </summary>
    sealed class KeyStrings : INMStringsService
    {
        public string GetString(string key) => key;
    }

    public OrderRulesTests()
    {
        // The container is cleared first, so registrations left by other test classes that also
        // use Mvx do not carry over into these tests.
        Mvx.Reset();
        Mvx.RegisterType<ICurrentTimeService, CurrentTimeService>();
        Mvx.RegisterSingleton<INMStringsService>(new KeyStrings());
    }

    /// <summary>
    /// Defaults to status 0 and MultiStamp, dated today's local date, so the rules that depend on
    /// the day treat it as an order of today.
    /// </summary>
    static Order OrderOfToday(int status = 0, OrderTrackingType trackingType = OrderTrackingType.MultiStamp) => new Order
    {
        OrderId = "A-1", Status = status, TrackingType = trackingType, OrderDayDate = DateTime.Now.Date
    };

    [Fact]
    public void StartAndStopTrackingRecordsAnIntervalAndItsWorkDuration()
    {
        var order = OrderOfToday();
        Assert.True(order.IsStampButtonVisible);

        order.StartTracking();
        Assert.True(order.IsTracking);
        Assert.False(order.CanEdit);
        Assert.False(order.CanView);

        // Moves the start of the first interval 90 minutes back in UTC, so stopping now yields 90
        // / 60 = 1.5 hours, shown as "01:30".
        order.WorkIntervals[0].StartedDateTime = DateTime.UtcNow.AddMinutes(-90);
        order.StopTracking();
        Assert.False(order.IsTracking);
        // Compared to two decimals because StopTracking takes the real clock, which adds a few
        // milliseconds beyond the 90 minutes.
        Assert.Equal(1.5, order.WorkDuration.Value, 2);
        Assert.Equal("01:30", order.WorkDurationReadableString);
        Assert.True(order.CanEdit);
    }

    [Fact]
    public void SingleStampOrdersAllowOneIntervalOnly()
    {
        var order = OrderOfToday(trackingType: OrderTrackingType.SingleStamp);
        order.StartTracking();
        order.StopTracking();
        // After one recorded interval, a single-stamp order hides the stamp button, while a
        // multi-stamp order keeps it for the next interval.
        Assert.False(order.IsStampButtonVisible);

        var multi = OrderOfToday();
        multi.StartTracking();
        multi.StopTracking();
        Assert.True(multi.IsStampButtonVisible);
    }

    [Fact]
    public void StoppingAnOrderThatNeverTrackedIsAnInvalidState()
    {
        // StopTracking with no interval ever started throws rather than recording an end.
        Assert.Throws<InvalidAppStateException>(() => OrderOfToday().StopTracking());
    }

    [Fact]
    public void ManuallyEditedOrdersCanBeEditedButNotStamped()
    {
        var order = OrderOfToday(status: Order.OrderStatusFirstManuallyEdited);
        Assert.False(order.IsStampButtonVisible);
        Assert.True(order.CanEdit);
    }

    [Fact]
    public void LockedOrdersExplainWhy()
    {
        // Status 50 is expected to lock the order, show the lock overlay and give the status
        // explanation key.
        var closed = OrderOfToday(status: 50);
        Assert.False(closed.CanEdit);
        Assert.True(closed.IsOrderLockedOverlayVisible);
        Assert.Equal("order_locked_by_status_explanation", closed.CannotEditExplanation);

        var expired = OrderOfToday();
        expired.EditExpired = true;
        Assert.False(expired.CanEdit);
        Assert.Equal("order_locked_by_edit_expired_explanation", expired.CannotEditExplanation);

        var tooLong = OrderOfToday();
        // A duration of 10.5 without AllowWorkUnlimited locks editing; setting the flag lifts that
        // lock for the same duration.
        tooLong.WorkDuration = 10.5;
        Assert.False(tooLong.CanEdit);
        Assert.Equal("order_locked_by_allow_work_unlimited_explanation", tooLong.CannotEditExplanation);
        tooLong.AllowWorkUnlimited = true;
        Assert.True(tooLong.CanEdit);
    }

    [Fact]
    public void TrackingBeyondTheUnlimitedMaximumIsTooMuchTimeTracked()
    {
        var order = OrderOfToday();
        order.AllowWorkUnlimited = true;
        order.StartTracking();
        // Even with unlimited work allowed, a duration of 14 while tracking gives
        // TooMuchTimeTracked, no longer counts as tracking and has no readable duration.
        order.WorkDuration = 14;
        Assert.Equal(TrackingStatus.TooMuchTimeTracked, order.TrackingStatus);
        Assert.False(order.IsTracking);
        Assert.Null(order.WorkDurationReadableString);
    }

    [Fact]
    public void OrdersOfOtherDaysStampOnlyToStopARunningTracking()
    {
        var yesterday = OrderOfToday();
        // An order dated yesterday cannot be stamped until a tracking is running, so stamping
        // there only serves to stop it.
        yesterday.OrderDayDate = DateTime.Now.Date.AddDays(-1);
        Assert.False(yesterday.CanStamp);
        yesterday.StartTracking();
        Assert.True(yesterday.CanStamp);
    }
}
