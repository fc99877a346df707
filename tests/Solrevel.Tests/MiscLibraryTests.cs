using System.Reflection;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using QuasaDex.Misc.Core;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Misc.Core.ExtensionMethods;
using QuasaDex.Misc.Core.Logging;
using QuasaDex.Misc.Core.Timer;
using QuasaDex.Misc.Core.TimeOfDay;
using QuasaDex.Misc.Core.WeakReferences;
using Xunit;

namespace Solrevel.Tests;

/// <summary>QuasaDex.Misc: times of day, versions, task collapsing, regexes, URIs, weak references, timer, alerts, logging.</summary>
public class MiscLibraryTests
{
    sealed class Traces : IMvxTrace
    {
        public readonly List<string> Lines = new();
        public void Trace(MvxTraceLevel level, string tag, Func<string> message) => Lines.Add(message());
        public void Trace(MvxTraceLevel level, string tag, string message) => Lines.Add(message);
        public void Trace(MvxTraceLevel level, string tag, string message, params object[] args) => Lines.Add(string.Format(message, args));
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
        Assert.Equal(new TimeOfDay(12, 0, 0), noon);
        Assert.Equal(43200, noon.TotalSeconds);
        Assert.True(TimeOfDay.TryParse("13:05:09", out var later));
        Assert.Equal("13:05:09", later.ToString());
        Assert.False(TimeOfDay.TryParse("24:00", out _));
        Assert.False(TimeOfDay.TryParse("noon", out _));

        Assert.True(noon < later && later >= noon && noon != later);
        var dateTime = new DateTime(2024, 5, 6, 12, 30, 0);
        Assert.Equal(new TimeOfDay(12, 30), dateTime.GetTimeOfDay());
        Assert.True(noon < dateTime && later > dateTime && noon <= dateTime && later >= dateTime);

        later.TotalSeconds = 3661;
        Assert.Equal("01:01:01", later.ToString());
    }

    [Fact]
    public void VersionUtilsFindsNewerVersions()
    {
        Assert.True(VersionUtils.IsVersionNewerComparedToCurrentVersion("1.2.3", "1.10.0"));
        Assert.True(VersionUtils.IsVersionNewerComparedToCurrentVersion("1.2", "1.2.1"));
        Assert.False(VersionUtils.IsVersionNewerComparedToCurrentVersion("1.2.3", "1.2.3"));
        Assert.False(VersionUtils.IsVersionNewerComparedToCurrentVersion("2.0.0", "1.9.9"));
        Assert.False(VersionUtils.IsVersionNewerComparedToCurrentVersion("1.2.3", null));
    }

    [Fact]
    public async Task TaskCollapserRunsOneTaskForCallersOfTheSameKey()
    {
        var collapser = new NMTaskCollapser<string>();
        var gate = new TaskCompletionSource<string>();
        int runs = 0;
        Func<Task<string>> run = () => { runs++; return gate.Task; };

        var first = collapser.RunCollapsed("orders", run);
        var second = collapser.RunCollapsed("orders", run);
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
        int runs = 0;
        Func<Task> run = () => { runs++; return gate.Task; };

        var kept = collapser.RunCollapsed("sync", run);
        var cancelled = collapser.RunCollapsed("sync", run, cancellation.Token);
        cancellation.Cancel();
        gate.SetResult();

        await kept;
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => cancelled);
        Assert.Equal(1, runs);
        await Assert.ThrowsAnyAsync<Exception>(() => collapser.RunCollapsed("sync", () => throw new InvalidOperationException()));
    }

    [Fact]
    public void RegexesCheckBankCodesMailAddressesAndTags()
    {
        Assert.Matches(Regexes.FormallyCorrectBlz, "37040044");
        Assert.DoesNotMatch(Regexes.FormallyCorrectBlz, "97040044");
        Assert.Matches(Regexes.FormallyCorrectBic, "COBADEFFXXX");
        Assert.DoesNotMatch(Regexes.FormallyCorrectBic, "COBAATFF");
        Assert.Matches(Regexes.FormallyCorrectBicSoFar, "COBADE");
        Assert.Matches(Regexes.FormallyCorrectEMailAddress, "anna.berg@example.com");
        Assert.DoesNotMatch(Regexes.FormallyCorrectEMailAddress, "anna.berg@");
        Assert.Matches(Regexes.FormallyCorrectEMailAddressSoFar, "anna..berg");
        Assert.Equal("a\nb", Regexes.BrTags.Replace("a<br />b", "\n"));
        Assert.Equal("fett", Regexes.HtmlTags.Replace("<b>fett</b>", ""));
        Assert.Matches(Regexes.UpperCaseLetters, "abC");
        Assert.DoesNotMatch(Regexes.NonAlphaNumericCharacters, "abc123");
    }

    [Fact]
    public void UriExtensionsAddOrReplaceQueryParametersAndSplitTheUri()
    {
        var uri = new Uri("https://example.com/api/v1/orders?day=1");
        Assert.Equal("https://example.com/api/v1/orders?day=2", uri.AddOrReplaceQueryParameter("day", "2").AbsoluteUri);
        var added = uri.AddOrReplaceQueryParameter("user", "anna");
        Assert.Equal("https://example.com/api/v1/orders?day=1&user=anna", added.AbsoluteUri);
        Assert.Same(uri, uri.AddOrReplaceQueryParameter("user", null));

        Assert.Equal(new Dictionary<string, string> { ["day"] = "1", ["user"] = "anna" }, added.GetParameters());
        Assert.Null(new Uri("https://example.com/").GetParameters());
        Assert.Equal(new[] { "api", "v1", "orders" }, uri.GetPaths());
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
        NMLog.Log("Sync", "sent {0} of {1}", 2, 3);

        Assert.Equal(new[] { "[QuasaDex.Sync: sent 2 of 3" }, traces.Lines);
    }

    static (TestPhone, INMAlertService) PhoneWithAlerts()
    {
        var phone = new TestPhone();
        phone.Start();
        return (phone, Mvx.Resolve<INMAlertService>());
    }

    [Fact]
    public void InfoAlertAsyncIsConfirmedByItsButton()
    {
        var (phone, alerts) = PhoneWithAlerts();
        using var _ = phone;
        var result = alerts.ShowInfoAlertAsync("Hinweis", "Gespeichert", "Gut");

        Assert.Contains("-- dialog: Hinweis --\nGespeichert\nbuttons: [Gut]", phone.Do("wait 0"));
        phone.Do("button Gut");
        Assert.True(result.Wait(2000));
        Assert.Equal(NMInfoAlertResult.Confirmed, result.Result);
    }

    [Fact]
    public void ConfirmationAlertAsyncTellsConfirmFromDecline()
    {
        var (phone, alerts) = PhoneWithAlerts();
        using var _ = phone;
        var declined = alerts.ShowConfirmationAlertAsync("Löschen?", "Zeit löschen", "Ja", "Nein");
        Assert.Contains("buttons: [Nein] [Ja]", phone.Do("wait 0"));
        phone.Do("button Nein");
        var confirmed = alerts.ShowConfirmationAlertAsync("Löschen?", "Zeit löschen", "Ja", "Nein");
        phone.Do("wait 0");
        phone.Do("button Ja");

        Assert.True(Task.WhenAll(declined, confirmed).Wait(2000));
        Assert.Equal(NMConfirmationAlertResult.Declined, declined.Result);
        Assert.Equal(NMConfirmationAlertResult.Confirmed, confirmed.Result);
    }

    [Fact]
    public void MultiOptionAlertAsyncReturnsTheChosenOption()
    {
        var (phone, alerts) = PhoneWithAlerts();
        using var _ = phone;
        var chosen = alerts.ShowMultiOptionAlertAsync("Anmeldung", new[] { "PIN", "Fingerabdruck" }, "Abbrechen");
        Assert.Contains("buttons: [PIN] [Fingerabdruck] [Abbrechen]", phone.Do("wait 0"));
        phone.Do("button Fingerabdruck");
        var cancelled = alerts.ShowMultiOptionAlertAsync("Anmeldung", new[] { "PIN" }, "Abbrechen");
        phone.Do("wait 0");
        phone.Do("button Abbrechen");

        Assert.True(Task.WhenAll(chosen, cancelled).Wait(2000));
        Assert.Equal(1, chosen.Result.SelectedOption);
        Assert.False(cancelled.Result.WasConfirmed);
    }

    [Fact]
    public void MultiOptionAlertAsyncWithMessageShowsTheChoiceAfterTheMessage()
    {
        var (phone, alerts) = PhoneWithAlerts();
        using var _ = phone;
        var chosen = alerts.ShowMultiOptionAlertAsync("Anmeldung", "Wie melden Sie sich an?", new[] { "PIN", "Fingerabdruck" }, "Abbrechen", "Weiter", "Methode");
        Assert.Contains("Wie melden Sie sich an?\nbuttons: [Abbrechen] [Weiter]", phone.Do("wait 0"));
        Assert.Contains("-- dialog: Methode --\nbuttons: [PIN] [Fingerabdruck] [Abbrechen]", phone.Do("button Weiter"));
        phone.Do("button PIN");

        Assert.True(chosen.Wait(2000));
        Assert.Equal(0, chosen.Result.SelectedOption);
        Assert.True(chosen.Result.WasConfirmed);
    }
}
