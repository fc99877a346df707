using System.Reflection;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using QuasaDex.Misc.Core;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Misc.Core.ExtensionMethods;
using QuasaDex.Misc.Core.Logging;
using QuasaDex.Misc.Core.Timer;
using QuasaDex.Misc.Core.TimeOfDay;
using QuasaDex.Misc.Core.Url;
using QuasaDex.Misc.Core.WeakReferences;
using Xunit;

namespace Solrevel.Tests;

/// <summary>QuasaDex.Misc: times of day, versions, task collapsing, regexes, URIs, weak references, timer, logging, alerts.</summary>
public class MiscLibraryTests
{
    sealed class Traces : List<string>, IMvxTrace
    {
        public void Trace(MvxTraceLevel level, string tag, Func<string> message) { }
        public void Trace(MvxTraceLevel level, string tag, string message) { }
        public void Trace(MvxTraceLevel level, string tag, string message, params object[] args) => Add(string.Format(message, args));
    }

    public MiscLibraryTests()
    {
        Mvx.Reset();
        Mvx.RegisterSingleton<IQuasaDexLoggingService>(new QuasaDexLoggingService());
    }

    [Fact]
    public void TimeOfDayParsesAndComparesWithDateTimes()
    {
        var noon = TimeOfDay.Parse("12:00");
        Assert.True(TimeOfDay.TryParse("13:05:09", out var later));
        Assert.Equal("13:05:09", later.ToString());
        Assert.False(TimeOfDay.TryParse("24:00", out _));
        Assert.True(noon < later && noon != later);
        var halfPast = new DateTime(2024, 5, 6, 12, 30, 0);
        Assert.Equal(new TimeOfDay(12, 30), halfPast.GetTimeOfDay());
        Assert.True(noon < halfPast && later >= halfPast);
        later.TotalSeconds = 3661;
        Assert.Equal("01:01:01", later.ToString());
    }

    [Fact]
    public void VersionUtilsFindsNewerVersions()
    {
        Assert.True(VersionUtils.IsVersionNewerComparedToCurrentVersion("1.2.3", "1.10.0"));
        Assert.True(VersionUtils.IsVersionNewerComparedToCurrentVersion("1.2", "1.2.1"));
        Assert.False(VersionUtils.IsVersionNewerComparedToCurrentVersion("1.2.3", "1.2.3"));
        Assert.False(VersionUtils.IsVersionNewerComparedToCurrentVersion("2.0", "1.9.9"));
    }

    [Fact]
    public async Task TaskCollapserRunsOneTaskForCallersOfTheSameKey()
    {
        var collapser = new NMTaskCollapser<string>();
        var gate = new TaskCompletionSource<string>();
        int runs = 0;
        var first = collapser.RunCollapsed("orders", () => { runs++; return gate.Task; });
        var second = collapser.RunCollapsed("orders", () => { runs++; return gate.Task; });
        var other = collapser.RunCollapsed("days", () => Task.FromResult("days"));
        gate.SetResult("orders");

        Assert.Equal(new[] { "orders", "orders", "days" }, await Task.WhenAll(first, second, other));
        Assert.Equal(1, runs);
        Assert.Equal("again", await collapser.RunCollapsed("orders", () => Task.FromResult("again")));
    }

    [Fact]
    public async Task PlainTaskCollapserCancelsOnlyTheCallerThatCancelled()
    {
        var collapser = new NMTaskCollapser();
        var gate = new TaskCompletionSource();
        using var cancellation = new CancellationTokenSource();
        var kept = collapser.RunCollapsed("sync", () => gate.Task);
        var cancelled = collapser.RunCollapsed("sync", () => throw new InvalidOperationException(), cancellation.Token);
        cancellation.Cancel();
        gate.SetResult();

        await kept;
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => cancelled);
        await Assert.ThrowsAsync<InvalidOperationException>(() => collapser.RunCollapsed("sync", () => throw new InvalidOperationException()));
    }

    [Fact]
    public void RegexesCheckBankCodesAndMailAddresses()
    {
        Assert.Matches(Regexes.FormallyCorrectBlz, "37040044");
        Assert.DoesNotMatch(Regexes.FormallyCorrectBlz, "97040044");
        Assert.Matches(Regexes.FormallyCorrectBic, "COBADEFFXXX");
        Assert.DoesNotMatch(Regexes.FormallyCorrectBic, "COBAATFF");
        Assert.Matches(Regexes.FormallyCorrectEMailAddress, "anna@example.com");
        Assert.DoesNotMatch(Regexes.FormallyCorrectEMailAddress, "anna@");
    }

    [Fact]
    public void UriExtensionsAddOrReplaceQueryParametersAndSplitTheUri()
    {
        var uri = new Uri("https://example.com/api/orders?day=1");
        Assert.Equal("https://example.com/api/orders?day=2", uri.AddOrReplaceQueryParameter("day", "2").AbsoluteUri);
        var added = uri.AddOrReplaceQueryParameter("user", "anna");
        Assert.Equal("https://example.com/api/orders?day=1&user=anna", added.AbsoluteUri);
        Assert.Equal(new Dictionary<string, string> { ["day"] = "1", ["user"] = "anna" }, added.GetParameters());
        Assert.Equal(new[] { "api", "orders" }, uri.GetPaths());
    }

    [Fact]
    public void CallableWeakRefCallsOnlyALiveTarget()
    {
        var target = new List<int>();
        new NMCallableWeakRef<List<int>>(target).CallWithNullSafeTarget(t => t.Add(1));
        new NMCallableWeakRef<List<int>>(null).CallWithNullSafeTarget(t => t.Add(2));
        Assert.Equal(new[] { 1 }, target);
    }

    [Fact]
    public void TimerGoesOffAfterItsDelayUnlessCancelled()
    {
        using var fired = new ManualResetEventSlim();
        var timer = new NMTimer(50, fired.Set);
        timer.Start();
        timer.Cancel();
        Assert.False(fired.Wait(300));
        timer.Start();
        Assert.True(fired.Wait(2000));
    }

    [Fact]
    public void NMLogTracesThroughTheLoggingServiceOnlyWhenEnabled()
    {
        var traces = new Traces();
        Mvx.RegisterSingleton<IMvxTrace>(traces);
        typeof(NMLog).GetField("_logService", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null); // a new process
        NMLog.Log("Sync", "skipped {0}", 1);
        Mvx.Resolve<IQuasaDexLoggingService>().LoggingEnabled = true;
        NMLog.Log("Sync", "sent {0}", 2);
        Assert.Equal(new[] { "[QuasaDex.Sync: sent 2" }, traces);
    }

    static INMAlertService Alerts(TestPhone phone)
    {
        phone.Start();
        return Mvx.Resolve<INMAlertService>();
    }

    static T Result<T>(Task<T> task) => task.Wait(2000) ? task.Result : throw new TimeoutException();

    [Fact]
    public void AUrlOpensAlsoWhenNoActivityIsLeft()
    {
        using var phone = new TestPhone();
        phone.Start();
        phone.Do("back");
        Mvx.Resolve<INMUrlHelperService>().OpenUrl("https://www.example.com/timenet");
        Assert.Contains("-> opened https://www.example.com/timenet", phone.Do("wait 0"));
    }

    [Fact]
    public void InfoAlertAsyncIsConfirmedByItsButton()
    {
        using var phone = new TestPhone();
        var result = Alerts(phone).ShowInfoAlertAsync("Hinweis", "Gespeichert", "Gut");
        Assert.Contains("-- dialog: Hinweis --\nGespeichert\nbuttons: [Gut]", phone.Do("wait 0"));
        phone.Do("button Gut");
        Assert.Equal(NMInfoAlertResult.Confirmed, Result(result));
    }

    [Fact]
    public void ConfirmationAlertAsyncTellsConfirmFromDecline()
    {
        using var phone = new TestPhone();
        var alerts = Alerts(phone);
        var declined = alerts.ShowConfirmationAlertAsync("Löschen?", "", "Ja", "Nein");
        Assert.Contains("buttons: [Nein] [Ja]", phone.Do("wait 0"));
        phone.Do("button Nein");
        var confirmed = alerts.ShowConfirmationAlertAsync("Löschen?", "", "Ja", "Nein");
        phone.Do("wait 0");
        phone.Do("button Ja");
        Assert.Equal(NMConfirmationAlertResult.Declined, Result(declined));
        Assert.Equal(NMConfirmationAlertResult.Confirmed, Result(confirmed));
    }

    [Fact]
    public void MultiOptionAlertAsyncReturnsTheChosenOption()
    {
        using var phone = new TestPhone();
        var alerts = Alerts(phone);
        var chosen = alerts.ShowMultiOptionAlertAsync("Art", new[] { "PIN", "Finger" }, "Abbrechen");
        Assert.Contains("buttons: [PIN] [Finger] [Abbrechen]", phone.Do("wait 0"));
        phone.Do("button Finger");
        var cancelled = alerts.ShowMultiOptionAlertAsync("Art", new[] { "PIN" }, "Abbrechen");
        phone.Do("wait 0");
        phone.Do("button Abbrechen");
        Assert.Equal(1, Result(chosen).SelectedOption);
        Assert.False(Result(cancelled).WasConfirmed);
    }

    [Fact]
    public void MultiOptionAlertAsyncWithMessageShowsTheChoiceAfterTheMessage()
    {
        using var phone = new TestPhone();
        var chosen = Alerts(phone).ShowMultiOptionAlertAsync("Art", "Wie?", new[] { "PIN", "Finger" }, "Abbrechen", "Weiter", "Wahl");
        Assert.Contains("Wie?\nbuttons: [Abbrechen] [Weiter]", phone.Do("wait 0"));
        Assert.Contains("-- dialog: Wahl --\nbuttons: [PIN] [Finger] [Abbrechen]", phone.Do("button Weiter"));
        phone.Do("button PIN");
        Assert.Equal(0, Result(chosen).SelectedOption);
    }
}
