/*
 * Unit tests for the outbox list, its file storage, OutboxService's handling of failed sends and
 * the SaveAssign date conversions. The outbox tests use one fixed day and orders made by OrderOn.
 * OutboxService is built from EditTests.Fake.Of proxies whose answers depend on the member name
 * called. The date tests reset the container first and need no further registration.
 */
using MvvmCross.Platform;
using MvvmCross.Plugins.File;
using MvvmCross.Plugins.Messenger;
using QuasaDex.Network.Core.Reachability;
using Solrevel.Core;
using Xunit;

namespace Solrevel.Tests;

/// <summary>The outbox's order, storage and sending, and the date handling of the backend's timestamps.</summary>
public class OutboxAndDateRulesTests
{
    /// <summary>
    /// A fixed local day, so the outbox and date assertions do not depend on the clock.
    /// </summary>
    static readonly DateTime Day = new DateTime(2026, 3, 2);

    /// <summary>
    /// DayId is built from the order id, so two orders with the same id get the same DayId and
    /// differ only by their date.
    /// </summary>
    static Order OrderOn(DateTime day, string orderId = "A-1") => new Order { OrderId = orderId, DayId = orderId + "-day", OrderDayDate = day };

    [Fact]
    public void TheOutboxHandsOutItsItemsInTheOrderTheyWereAddedWhateverTheirKind()
    {
        var outbox = new OutboxItems();
        var order = OrderOn(Day);
        var start = new AddStampRequestFURLE(order, true, Day.AddHours(8));
        var workTime = new SetWorkTimeRequestFURLE(order, Day.AddHours(8), Day.AddHours(16), 30, "");
        var stop = new AddStampRequestFURLE(order, false, Day.AddHours(17));
        var delete = new DeleteTimeRequestFURLE(order);
        // Items of four different request kinds are added in a mixed sequence.
        foreach (var item in new IOutboxItem[] { start, workTime, stop, delete }) outbox.AddOutboxItem(item);

        Assert.True(outbox.ContainsItemForOrder(order));
        // The same order id and DayId on the next day is not found, so the match is by value and
        // the date counts.
        Assert.False(outbox.ContainsItemForOrder(OrderOn(Day.AddDays(1))));
        // Items come out first in, first out regardless of kind. An empty outbox gives null, and
        // popping removes the item, so the order is no longer contained afterwards.
        Assert.Equal(new IOutboxItem[] { start, workTime, stop, delete }, new[] { outbox.PopNextOutboxItem(), outbox.PopNextOutboxItem(), outbox.PopNextOutboxItem(), outbox.PopNextOutboxItem() });
        Assert.Null(outbox.PopNextOutboxItem());
        Assert.False(outbox.ContainsItemForOrder(order));
    }

    [Fact]
    public void TheOutboxSurvivesBeingWrittenAndReadBack()
    {
        // A temporary folder for the file store, deleted in finally even when an assertion fails.
        string folder = Directory.CreateTempSubdirectory("timenet-outbox-").FullName;
        try
        {
            var fileService = new FileService(new MvxFileStore(folder));
            var outbox = new OutboxItems();
            outbox.AddOutboxItem(new SetAbsenceTimeRequestFURLE(OrderOn(Day), 2, 4.5, "Arzt"));
            outbox.AddOutboxItem(new AddStampRequestFURLE(OrderOn(Day, "B-2"), true, Day.AddHours(9)));
            fileService.WriteOutboxItems(outbox);

            var read = fileService.ReadOutboxItems();

            Assert.Equal(2, read.Count);
            // A new Order instance is found after reading back, so the stored items match by value
            // and not by reference.
            Assert.True(read.ContainsItemForOrder(OrderOn(Day)));
            Assert.IsType<SetAbsenceTimeRequestFURLE>(read.PopNextOutboxItem());
            var stamp = Assert.IsType<AddStampRequestFURLE>(read.PopNextOutboxItem());
            // Compares order id, timestamp and start flag together as one tuple after the round
            // trip.
            Assert.Equal(("B-2", Day.AddHours(9), true), (stamp.OrderId, stamp.TimeStamp, stamp.IsStartTime));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public async Task AnItemWithoutAReplyIsKeptForTheNextRunInsteadOfBeingSentAgainAndAgain()
    {
        // A fresh container that holds only a messenger hub.
        Mvx.Reset();
        Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
        var order = OrderOn(Day);
        int sent = 0;
        // Answers true for every property whose getter starts with get_Is, and a completed true
        // task for the connection check; any other member returns null.
        Func<string, object[], object> online = (name, args) => name.StartsWith("get_Is") ? true : name == "IsInternetConnectionAvailableAsync" ? Task.FromResult(true) : null;
        var service = new OutboxService(
            EditTests.Fake.Of<IApplicationLifecycleMessageHandler>(online), EditTests.Fake.Of<IAppVersionCompatibilityService>(online),
            EditTests.Fake.Of<IFileService>(online),
            EditTests.Fake.Of<IBackendService>((name, args) => ++sent switch
            {
                1 => Task.FromResult<GetOrdersResultJSON>(null),
                2 => throw new HttpRequestException("connection refused"),
                _ => Task.FromResult(new GetOrdersResultJSON())
            }),
            EditTests.Fake.Of<INMReachabilityService>(online), EditTests.Fake.Of<ICompanyDataService>((name, args) => name == "GetOrderById" ? order : null),
            EditTests.Fake.Of<IExceptionReportingService>(online), EditTests.Fake.Of<ILoginDataService>(online));

        // Adding sends at once; the null reply leaves the item in the outbox after exactly one
        // call.
        await service.AddOutboxItem(new AddStampRequestFURLE(order, true, Day.AddHours(8)));
        Assert.Equal((1, 1), (sent, service.NumberOfItemsInOutbox()));
        // The failed call still counts only once: two calls in all and the item kept, so there is
        // no repeated sending within one run.
        await service.ProcessOutbox(); // the backend cannot be reached
        Assert.Equal((2, 1), (sent, service.NumberOfItemsInOutbox()));
    }

    [Fact]
    public void TimestampsAreReadAsUtcAndDatesWithoutTheirTime()
    {
        Mvx.Reset();
        // %K accepts an offset such as +01:00 as well as a trailing Z.
        const string format = "yyyy'-'MM'-'dd'T'HH':'mm':'ss%K";

        // 10:15 at +01:00 becomes 09:15 with Kind Utc.
        var utc = SaveAssign.CreateDateTimeInUTCFromDateString("2026-03-02T10:15:00+01:00", format);
        Assert.Equal((DateTimeKind.Utc, 9, 15), (utc.Kind, utc.Hour, utc.Minute));
        Assert.Equal("2026-03-02T09:15:00Z", SaveAssign.CreateDateTimeStringInUTCFromDateTime(utc, format));
        // A string that does not match the format gives default(DateTime) instead of throwing.
        Assert.Equal(default, SaveAssign.CreateDateTimeInUTCFromDateString("02.03.2026 10:15", format));

        // Only the date as written is kept: 23:30Z stays on the same day whatever the local offset
        // is.
        Assert.Equal(Day, SaveAssign.CreateDateTimeWithDateOnlyFromDateString("2026-03-02T23:30:00Z"));
        Assert.Equal("2026-03-02", SaveAssign.CreateDateOnlyStringFromDateTime(Day));
    }
}
