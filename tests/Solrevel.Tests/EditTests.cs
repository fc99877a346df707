/*
 * Tests time editing at two levels. The first tests drive the whole app through TestPhone
 * commands; each Do returns the resulting screen as text, which is matched against labels, dialogs
 * and values, while the backend replacement's stored orders are read directly. The later tests
 * load TimeTrackingEditViewModel through MvvmCross with DispatchProxy fakes in the container, and
 * those fakes record what would go to the outbox, the alert service and the view dispatcher. xUnit
 * makes a new instance for each test, so these recorded lists start empty every time.
 */
using System.Globalization;
using System.Reflection;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Resources.Core.I18n;
using Solrevel.Core;
using Xunit;

namespace Solrevel.Tests;

/// <summary>Editing times from the time-tracking screen, and the edit rules those screens rest on.</summary>
public class EditTests
{
    /// <summary>
    /// Starts and logs in a phone, then taps the given calendar item, which must open the
    /// time-tracking list. The phone is returned undisposed, and callers dispose it with using.
    /// Item "0" is yesterday, as the toolbar title checked below shows, and the backend's day
    /// offset for it is -1. Item "2" has offset 1.
    /// </summary>
    static TestPhone OnTimeTrackingScreen(string day)
    {
        var phone = new TestPhone();
        phone.Start();
        phone.LogInWithPin();
        Assert.StartsWith("== TimeTrackingView ==", phone.Do("tapitem calendar_view " + day));
        return phone;
    }

    [Fact]
    public void ANewWorkTimeOfAPastDayIsSavedAndItsWorkedTimeShown()
    {
        using var phone = OnTimeTrackingScreen("0");
        Assert.Contains("toolbarTitle TextView \"" + DateTime.Today.AddDays(-1).ToString("dd.MM.yyyy") + " Beispiel AG\"", phone.Do("tapitem time_detail_list_view 0"));
        phone.Do("tap work_time_from");
        phone.Do("time time_picker 07:30");
        phone.Do("button OK");
        phone.Do("tap work_time_till");
        phone.Do("time time_picker 16:00");
        // From 07:30 to 16:00 is 8 h 30 min, shown before any break is set.
        Assert.Contains("work_time_total TextView \"8 Std. 30 Min.\"", phone.Do("button OK"));
        phone.Do("tap break_time");
        // A break of 24 hours is refused with the maximum-break message before the real break is
        // picked.
        Assert.Contains("Die maximale Pausendauer ist erreicht.", phone.Do("select hours_picker 24"));
        phone.Do("select hours_picker 0");
        phone.Do("select minutes_picker 45");
        Assert.Contains("break_time TextView \"0 Std. 45 Min.\"", phone.Do("button OK"));
        phone.Do("type worktime_comment Wartung erledigt");

        string screen = phone.Do("tap toolbarSaveButton");

        Assert.StartsWith("== TimeTrackingView ==", screen);
        Assert.Contains("[0] Beispiel AG | Wartung | ", screen);
        // The list shows the work time net of the break: 8:30 minus 0:45 gives 07:45.
        Assert.Contains("| 07:45 | <ic_status_checkmark_blue> | Manuell erfasst", screen);
        Assert.Equal("Wartung erledigt", (string)phone.Backend.OrderOf("anna", -1, "B-200")["comment"]);
    }

    [Fact]
    public void AnAbsenceBookedOnAFutureDayArrivesAtTheBackend()
    {
        using var phone = OnTimeTrackingScreen("2");
        string editor = phone.Do("tapitem time_detail_list_view 0");
        // On a future day the tab strip is hidden and the pager stands on the absence page.
        Assert.Contains("slidingTabLayout TabLayout (gone)", editor);
        Assert.Contains("pager NMViewPager page 2", editor);
        Assert.Contains("choices: Urlaub | Krankheit | Schulung", editor);
        // Index 1 of the choices Urlaub, Krankheit and Schulung is Krankheit.
        phone.Do("select absence_type_spinner 1");
        phone.Do("tap abscence_time");
        phone.Do("select hours_picker 7");
        phone.Do("select minutes_picker 30");
        Assert.Contains("abscence_time TextView \"7 Std. 30 Min.\"", phone.Do("button OK"));
        phone.Do("type abscencetime_comment Arzttermin");

        Assert.StartsWith("== TimeTrackingView ==", phone.Do("tap save_button"));
        var order = phone.Backend.OrderOf("anna", 1, "A-100");
        Assert.Equal("Krankheit", (string)order["absenceType"]);
        // 7 h 30 min arrives as 7.5 hours.
        Assert.Equal(7.5, (double)order["absenceDuration"]);
        Assert.Equal("Arzttermin", (string)order["comment"]);
    }

    [Fact]
    public void DeletingATimeAsksFirstThenClearsItAtTheBackend()
    {
        using var phone = OnTimeTrackingScreen("0");
        phone.Do("tapitem time_detail_list_view 1");
        string question = phone.Do("tap toolbarDeleteButton");
        Assert.Contains("-- dialog: Zeiten löschen? --", question);
        Assert.Contains("buttons: [Nein] [Ja]", question);
        // Answering Nein leaves the editor open and the backend untouched, so the start is still
        // stored.
        Assert.StartsWith("== TimeTrackingEditView ==", phone.Do("button Nein"));
        Assert.NotNull(phone.Backend.OrderOf("anna", -1, "A-100")["startedTimestamp"]);

        phone.Do("tap toolbarDeleteButton");
        string screen = phone.Do("button Ja");

        Assert.StartsWith("== TimeTrackingView ==", screen);
        // Once deleted, the 08:00 start no longer appears in the list, and the backend holds no
        // start or duration for the order.
        Assert.DoesNotContain("08:00", screen);
        var order = phone.Backend.OrderOf("anna", -1, "A-100");
        Assert.Null(order["startedTimestamp"]);
        Assert.Null(order["workDuration"]);
    }

    [Fact]
    public void LeavingWithUnsavedChangesAsksWhetherToDiscardThem()
    {
        using var phone = OnTimeTrackingScreen("0");
        phone.Do("tapitem time_detail_list_view 1");
        // Choosing the 60-minute break is an unsaved change, so both back and the toolbar's up
        // button ask before leaving.
        phone.Do("tap break_duration_60m");
        Assert.Contains("-- dialog: Bearbeitung abbrechen? --", phone.Do("back"));
        Assert.StartsWith("== TimeTrackingEditView ==", phone.Do("button Nein"));
        Assert.Contains("-- dialog: Bearbeitung abbrechen? --", phone.Do("tap toolbarUpButton"));

        Assert.StartsWith("== TimeTrackingView ==", phone.Do("button Ja"));
        // Discarding with Ja keeps the stored 30-minute break.
        Assert.Equal(30, (double)phone.Backend.OrderOf("anna", -1, "A-100")["breakDuration"]);
    }

    [Fact]
    public void AnOrderThatMayOnlyBeViewedOpensTheReadOnlyView()
    {
        using var phone = OnTimeTrackingScreen("0");
        // Item 2 is an order whose editing period has ended, so it opens read-only with its reason
        // and stored values.
        string screen = phone.Do("tapitem time_detail_list_view 2");

        Assert.StartsWith("== TimeTrackingReadonlyView ==", screen);
        Assert.Contains("reasonTextView TextView \"Der Bearbeitungszeitraum für diesen Auftrag ist abgelaufen.\"", screen);
        Assert.Contains("vonEditText TextView \"07:00\"", screen);
        Assert.Contains("bisEditText TextView \"15:00\"", screen);
        Assert.Contains("pauseTextView TextView \"0 Std. 30 Min.\"", screen);
        Assert.Contains("workingTimeCommentTextView TextView \"Jahresinventur\"", screen);
        Assert.StartsWith("== TimeTrackingView ==", phone.Do("back"));
    }

    // The rules, on the view model as the time-tracking screen opens it, with the services it talks to faked.

    internal class Fake : DispatchProxy
    {
        /// <summary>
        /// Receives the called member's name and arguments. Property getters arrive under their
        /// get_ names.
        /// </summary>
        public Func<string, object[], object> Handler;

        /// <summary>
        /// Creates a proxy implementing T that routes every call to the handler.
        /// </summary>
        public static T Of<T>(Func<string, object[], object> handler)
        {
            object fake = Create<T, Fake>();
            ((Fake)fake).Handler = handler;
            return (T)fake;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            var type = method.ReturnType;
            // When the handler returns null, the proxy answers with a completed Task for
            // Task-returning members and a zero value for value types. It returns null for void
            // members and for other reference types.
            return Handler(method.Name, args) ?? (type == typeof(Task) ? Task.CompletedTask : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
        }
    }

    /// <summary>
    /// These record, in order, the outbox items, the confirm action of each alert call, and each
    /// presentation hint sent to the dispatcher.
    /// </summary>
    readonly List<object> _outbox = new();
    readonly List<Action> _confirmations = new();
    readonly List<MvxPresentationHint> _closings = new();

    static readonly DateTime Yesterday = DateTime.Today.AddDays(-1);

    /// <summary>
    /// Resets the container and registers the fakes before loading the view model, since it
    /// resolves its services from the container. The string fake returns the key, so displayed
    /// texts are keys. Company data serves the given order, two absence types with ids 1 and 2, and
    /// permission to edit absences. The allowAbsenceTimesOnly parameter is passed only when it is
    /// true.
    /// </summary>
    TimeTrackingEditViewModel Open(Order order, bool allowAbsenceTimesOnly = false)
    {
        Mvx.Reset();
        Mvx.RegisterType<ICurrentTimeService, CurrentTimeService>();
        Mvx.RegisterSingleton(Fake.Of<INMStringsService>((name, args) => args[0]));
        Mvx.RegisterSingleton(Fake.Of<IOutboxService>((name, args) => { if (name == "AddOutboxItem") _outbox.Add(args[0]); return null; }));
        Mvx.RegisterSingleton(Fake.Of<INMAlertService>((name, args) => { _confirmations.Add(args.OfType<Action>().First()); return null; }));
        Mvx.RegisterSingleton(Fake.Of<IMvxViewDispatcher>((name, args) => { _closings.Add((MvxPresentationHint)args[0]); return true; }));
        var types = new List<AbsenceType> { new() { AbsenceId = 1, AbsenceDescription = "Urlaub" }, new() { AbsenceId = 2, AbsenceDescription = "Krankheit" } };
        Mvx.RegisterSingleton(Fake.Of<ICompanyDataService>((name, args) =>
            name == "GetOrderById" ? order : name == "GetAbscenceTypes" ? types : name == "get_IsAbsenceTimeEditingAllowed" ? true : null));
        var parameters = allowAbsenceTimesOnly ? (object)new { orderId = order.OrderId, date = order.OrderDayDate, allowAbsenceTimesOnly = true }
                                               : new { orderId = order.OrderId, date = order.OrderDayDate };
        return (TimeTrackingEditViewModel)new MvxViewModelLoader().LoadViewModel(
            new MvxViewModelRequest(typeof(TimeTrackingEditViewModel), MvxNavigationParameters.ToDictionary(parameters)));
    }

    /// <summary>
    /// Builds an order for yesterday. Without hours it has no times, no durations and no break.
    /// With hours it starts at 08:00 local time and ends that many hours later, both stored as UTC,
    /// with a 30-minute break.
    /// </summary>
    static Order OrderOfYesterday(double? workHours = null) => new Order
    {
        OrderId = "A-1", DayId = "anna-A-1", OrderDayDate = Yesterday,
        StartedDateTime = workHours == null ? default : Yesterday.AddHours(8).ToUniversalTime(),
        EndedDateTime = workHours == null ? default : Yesterday.AddHours(8 + workHours.Value).ToUniversalTime(),
        WorkDuration = workHours, BreakDuration = workHours == null ? null : 30
    };

    /// <summary>
    /// Reads back the form-encoded body the request would send, unescaped so that timestamps with
    /// colons can be matched as plain text.
    /// </summary>
    static string Sent(object request) => Uri.UnescapeDataString(((IHTTPByteContent)request).CreateFormUrlEncodedContent().ReadAsStringAsync().Result);

    /// <summary>
    /// Formats a local time as UTC with a Z suffix, which matches how a sent timestamp is expected
    /// to look.
    /// </summary>
    static string Utc(DateTime local) => local.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", System.Globalization.CultureInfo.InvariantCulture);

    [Fact]
    public void AWorkTimeAcrossMidnightLastsIntoTheNextDayAndTakesTheBreakOfItsButton()
    {
        var viewModel = Open(OrderOfYesterday());
        viewModel.StartedTimeStamp = new TimeSpan(22, 0, 0);
        // An end before the start means the work runs past midnight. From 22:00 yesterday to 06:15
        // today is 8 h 15 min, and the end is sent with today's date.
        viewModel.EndedTimeStamp = new TimeSpan(6, 15, 0);
        viewModel.Set30MinCommand.Execute();
        // The last break button pressed wins, so the break is 60 minutes, not 30 or 90.
        viewModel.Set60MinCommand.Execute();

        Assert.Equal("8 time_tracking_edit_view_hours_abbreviation 15 time_tracking_edit_view_minutes_abbreviation", viewModel.TotalWorkTimeDurationString);
        Assert.Equal(TimeSpan.FromHours(1), viewModel.BreakDuration);
        viewModel.SaveCommand.Execute();
        string sent = Sent(Assert.IsType<SetWorkTimeRequestFURLE>(Assert.Single(_outbox)));
        Assert.Contains("startedTimeStamp=" + Utc(Yesterday.AddHours(22)), sent);
        Assert.Contains("endedTimeStamp=" + Utc(DateTime.Today.AddHours(6.25)), sent);
        // The trailing & ensures the value is exactly 60 and not a longer number.
        Assert.Contains("breakDuration=60&", sent);
        Assert.IsType<MvxClosePresentationHint>(Assert.Single(_closings));
    }

    [Fact]
    public void OnlyAChangedValidTimeCountsAsUnsavedAndLeavingItAsksFirst()
    {
        var logged = Open(OrderOfYesterday(8.5));
        // The order is shown as stored, so nothing is unsaved and cancel is disabled.
        Assert.False(logged.CancelCommand.CanExecute());
        logged.Set45MinCommand.Execute();
        Assert.True(logged.CancelCommand.CanExecute());
        logged.CancelCommand.Execute();
        Assert.Empty(_closings);
        // Cancel only asks through the alert service. The view closes only when the captured
        // confirm action runs.
        Assert.Single(_confirmations).Invoke();
        Assert.Single(_closings);

        var empty = Open(OrderOfYesterday());
        // A break on an order without a valid time is not an unsaved change. Setting an end time
        // is.
        empty.Set45MinCommand.Execute();
        Assert.False(empty.CancelCommand.CanExecute());
        empty.EndedTimeStamp = new TimeSpan(12, 0, 0);
        Assert.True(empty.CancelCommand.CanExecute());
    }

    [Fact]
    public void WithoutAValidTimeNothingIsSentAndFutureDaysTakeAbsencesOnly()
    {
        var noInterval = Open(OrderOfYesterday());
        // Equal start and end give no interval, so saving sends nothing. The absence tab, which
        // has no absence time yet, sends nothing either.
        noInterval.StartedTimeStamp = noInterval.EndedTimeStamp = new TimeSpan(9, 0, 0);
        noInterval.SaveCommand.Execute();
        noInterval.CurrentPagerTab = TimeTrackingType.AbsenceTime;
        noInterval.SaveCommand.Execute();
        Assert.Empty(_outbox);

        var future = OrderOfYesterday();
        future.OrderDayDate = DateTime.Today.AddDays(1);
        var absenceOnly = Open(future, allowAbsenceTimesOnly: true);
        // With only absence times allowed, switching to the work-time tab is refused.
        absenceOnly.CurrentPagerTab = TimeTrackingType.WorkTime;
        Assert.Equal(TimeTrackingType.AbsenceTime, absenceOnly.CurrentPagerTab);
        // Position 1 is Krankheit, which has absenceId 2. 4 h 30 min is sent as 4.5.
        absenceOnly.CurrentAbsenceTypeDescription = absenceOnly.GetAbsenceTypeDescriptionForPosition(1);
        absenceOnly.AbsenceTime = new TimeSpan(4, 30, 0);
        absenceOnly.SaveCommand.Execute();
        var phoneCulture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a phone set to German sends the same number
        try
        {
            string sent = Sent(Assert.IsType<SetAbsenceTimeRequestFURLE>(Assert.Single(_outbox)));
            Assert.Contains("absenceId=2&absenceDuration=4.5&", sent);
        }
        finally
        {
            // The culture is restored so later tests in the process keep the original one.
            CultureInfo.CurrentCulture = phoneCulture;
        }
    }

    [Fact]
    public void AnAbsenceOfATypeNoLongerKnownOpensAndIsSavedUnderTheTypeChosen()
    {
        var order = OrderOfYesterday();
        // This absence type is not among the two known types. The order still opens on the absence
        // tab with nothing unsaved.
        order.AbsenceType = "Betriebsurlaub";
        order.AbsenceDuration = 8;
        var viewModel = Open(order);
        Assert.Equal(TimeTrackingType.AbsenceTime, viewModel.CurrentPagerTab);
        Assert.False(viewModel.CancelCommand.CanExecute());

        viewModel.CurrentAbsenceTypeDescription = "Urlaub";
        viewModel.SaveCommand.Execute();
        // The chosen type Urlaub goes out with its id 1, and the stored 8 hours is kept.
        Assert.Contains("absenceId=1&absenceDuration=8&", Sent(Assert.IsType<SetAbsenceTimeRequestFURLE>(Assert.Single(_outbox))));
    }
}
