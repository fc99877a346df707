/*
 * Checks the helpers of Solrevel.Core directly, without starting a phone. It covers data-contract
 * string round trips, JSON status parsing, dictionary comparison, UTC and date-only conversions of
 * backend timestamps, and the binding value converters. Only the last test touches the IoC
 * container: it resets it first and registers a string service that echoes keys.
 */
using System.Globalization;
using System.Runtime.Serialization;
using MvvmCross.Platform;
using Newtonsoft.Json;
using QuasaDex.Resources.Core.I18n;
using Solrevel.Core;
using Solrevel.iOS;
using Xunit;

namespace Solrevel.Tests;

/// <summary>The helpers of Solrevel.Core: serializing, dictionaries, dates and the value converters.</summary>
public class CoreHelpersTests
{
    /// <summary>
    /// A German culture gives a comma as the decimal separator, which the hours converter shows and
    /// reads back.
    /// </summary>
    static readonly CultureInfo German = new("de-DE");

    /// <summary>
    /// It returns the key itself, so an assertion can name exactly which string was looked up.
    /// </summary>
    sealed class KeyStrings : INMStringsService
    {
        public string GetString(string key) => key;
    }

    [Fact]
    public void DataContractObjectsSurviveAStringRoundTrip()
    {
        var serializer = new DataContractSerializer(typeof(DeleteTimeRequestFURLE));
        var request = new DeleteTimeRequestFURLE(new Order { OrderId = "A-1", OrderDayDate = new DateTime(2024, 5, 6) });
        // The request is written to a string and read back through the same serializer. Its
        // OrderId and OrderDayDateTime come from the order it was built from.
        var read = (DeleteTimeRequestFURLE)serializer.ReadObjectFromString(serializer.WriteObjectToString(request));
        Assert.Equal("A-1", read.OrderId);
        Assert.Equal(new DateTime(2024, 5, 6), read.OrderDayDateTime);
    }

    [Fact]
    public void LoginAndResetRepliesWithAnExplicitNullKeepTheirStatus()
    {
        // An explicit "error": null must not disturb the status. A null status paired with an
        // error text reads as Failure.
        Assert.Equal(LoginResultStatus.OK, JsonConvert.DeserializeObject<LoginResultJSON>("{\"status\":\"ok\",\"access_token\":\"abc\",\"error\":null}").Status);
        Assert.Equal(LoginResultStatus.Failure, JsonConvert.DeserializeObject<LoginResultJSON>("{\"status\":null,\"error\":\"failed\"}").Status);
        Assert.Equal(ResetPasswordResultStatus.OK, JsonConvert.DeserializeObject<ResetPasswordResultJSON>("{\"status\":\"ok\",\"error\":null}").Status);
    }

    [Fact]
    public void DictionariesHaveEqualContentsRegardlessOfOrder()
    {
        var dict = new Dictionary<string, int> { ["a"] = 1, ["b"] = 2 };
        Assert.True(dict.HasEqualContents(new Dictionary<string, int> { ["b"] = 2, ["a"] = 1 }));
        Assert.False(dict.HasEqualContents(new Dictionary<string, int> { ["a"] = 1, ["b"] = 3 }));
        Assert.False(dict.HasEqualContents(new Dictionary<string, int> { ["a"] = 1, ["c"] = 2 }));
        // A null dictionary compares as unequal rather than throwing.
        Assert.False(dict.HasEqualContents(null));
    }

    [Fact]
    public void BackendTimestampsAreReadAsUtc()
    {
        // With %K the offset is optional. "10:30+02:00" becomes 08:30 UTC, a string without an
        // offset is taken as UTC as it stands, and a string that fails to parse gives
        // default(DateTime).
        const string format = "yyyy'-'MM'-'dd'T'HH':'mm':'ss%K";
        var zoned = SaveAssign.CreateDateTimeInUTCFromDateString("2024-05-06T10:30:00+02:00", format);
        Assert.Equal(new DateTime(2024, 5, 6, 8, 30, 0), zoned);
        var unzoned = SaveAssign.CreateDateTimeInUTCFromDateString("2024-05-06T10:30:00", format);
        Assert.Equal(new DateTime(2024, 5, 6, 10, 30, 0), unzoned);
        Assert.Equal(DateTimeKind.Utc, unzoned.Kind);
        Assert.Equal(default, SaveAssign.CreateDateTimeInUTCFromDateString("6.5.2024", format));
        Assert.Equal("2024-05-06T08:30:00", SaveAssign.CreateDateTimeStringInUTCFromDateTime(zoned, "yyyy'-'MM'-'dd'T'HH':'mm':'ss"));
    }

    [Fact]
    public void DateOnlyStringsDropTheTime()
    {
        // The time 23:59 is dropped in both directions, and only the calendar date survives.
        Assert.Equal(new DateTime(2024, 5, 6), SaveAssign.CreateDateTimeWithDateOnlyFromDateString("2024-05-06T23:59:00"));
        Assert.Equal("2024-05-06", SaveAssign.CreateDateOnlyStringFromDateTime(new DateTime(2024, 5, 6, 23, 59, 0)));
    }

    [Fact]
    public void TimeSpanConvertersShowHoursAndMinutesAndReadThemBack()
    {
        var hours = new TimeSpanToHoursConverter();
        // 90 minutes is 1.5 hours, shown as "1,5" in German. Reading back "1,75" hours gives 105
        // minutes. The minutes converter reads unparsable text such as "x" as zero.
        Assert.Equal("1,5", hours.Convert(TimeSpan.FromMinutes(90), null, null, German));
        Assert.Equal(TimeSpan.FromMinutes(105), hours.ConvertBack("1,75", null, null, German));
        var minutes = new TimeSpanToMinutesConverter();
        Assert.Equal("90", minutes.Convert(TimeSpan.FromMinutes(90), null, null, German));
        Assert.Equal(TimeSpan.FromMinutes(135), minutes.ConvertBack("135", null, null, German));
        Assert.Equal(TimeSpan.Zero, minutes.ConvertBack("x", null, null, German));
    }

    [Fact]
    public void EnumAndBoolConvertersMapBothWays()
    {
        var types = new TimeTrackingTypeToIntConverter();
        // AbsenceTime maps to 1 and 1 maps back to AbsenceTime, so the pager position and the type
        // stay in step.
        Assert.Equal(1, types.Convert(TimeTrackingType.AbsenceTime, null, null, German));
        Assert.Equal(TimeTrackingType.AbsenceTime, types.ConvertBack(1, null, null, German));
        var invert = new InvertBoolConverter();
        Assert.Equal(false, invert.Convert(true, null, null, German));
        Assert.Equal(true, invert.ConvertBack(false, null, null, German));
    }

    [Fact]
    public void TrackingStatusExplanationsComeFromTheStrings()
    {
        // The container is reset so that the converter resolves KeyStrings. Ok has no explanation
        // and gives an empty string, while TooMuchTimeTracked gives its key.
        Mvx.Reset();
        Mvx.RegisterSingleton<INMStringsService>(new KeyStrings());
        var converter = new TrackingStatusToExplanationStringConverter();
        Assert.Equal("", converter.Convert(TrackingStatus.Ok, null, null, German));
        Assert.Equal("time_tracking_view_tracking_status_too_much_time_tracked_explanation", converter.Convert(TrackingStatus.TooMuchTimeTracked, null, null, German));
    }
}
