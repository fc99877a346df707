// The phone's part: starts the app's process (its [Application] class, OnCreate, the MainLauncher activity),
// carries out the user's actions on the main thread, waits until the app is idle (no message due, no request
// under way) and prints the screen: the top activity's views and an open dialog.
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Runtime;
using Android.StandIn;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platform;

namespace TimeNet.Device;

public sealed class AndroidDevice : IDisposable
{
    static readonly string[] Commands =
    {
        "type <id> <text>", "tap <id> [n]", "tapitem <id> <n>", "select <id> <n>", "enter <id>", "time <id> <hh:mm>",
        "button <text>", "back", "home", "resume", "offline", "online", "fingerprint on|off", "finger ok|fail", "jobdriver on|off", "runjobs", "wait <ms>", "start", "quit"
    };

    readonly string _dataFolder;
    readonly AppPackage _package;
    readonly HttpRequestCounter _requests = new();
    int _reportedUrls;

    public AndroidDevice(string dataFolder)
    {
        _dataFolder = dataFolder;
        string appFolder = AppContext.BaseDirectory;
        _package = new AppPackage(typeof(Solrevel.Droid.Resource).Assembly, Path.Combine(appFolder, "Resources"),
                                  Path.Combine(appFolder, "Properties", "AndroidManifest.xml"));
        Phone.Unbox();
    }

    public bool IsRunning { get; private set; }

    /// <summary>Starts the app's process, as a tap on its icon does when it is not running.</summary>
    public string Start()
    {
        if (IsRunning) Quit();
        Mvx.Reset();
        Phone.StartProcess(_package, _dataFolder);
        IsRunning = true;
        OnMain(() =>
        {
            var application = (Application)Activator.CreateInstance(_package.ApplicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            Phone.Application = application;
            application.OnCreate();
            Phone.Activities.LaunchApp();
        });
        return Screen;
    }

    /// <summary>Ends the app's process; its files and preferences stay on the phone.</summary>
    public void Quit()
    {
        if (!IsRunning) return;
        WaitForIdle();
        Phone.EndProcess();
        Mvx.Reset();
        IsRunning = false;
    }

    public void Dispose()
    {
        Quit();
        _requests.Dispose();
    }

    /// <summary>Carries out one of the user's actions and returns the screen that follows.</summary>
    public string Do(string command)
    {
        string[] words = command.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        string failure = null;
        switch (words[0])
        {
            case "start": return Start();
            case "quit": Quit(); return "(app ended)";
            case "offline": Phone.SetOnline(false); break;
            case "online": Phone.SetOnline(true); break;
            case "fingerprint":
                Phone.FingerprintHardware = Phone.FingerprintEnrolled = argument == "on";
                break;
            case "finger":
                if (!Phone.TouchFingerprint(argument == "ok")) failure = "nothing listens to the fingerprint sensor";
                break;
            case "jobdriver":
                Phone.JobDriverAvailable = argument == "on";
                break;
            case "runjobs":
                if (Jobs.RunDue() == 0) failure = "no job is due";
                break;
            case "wait": Thread.Sleep(int.Parse(argument)); break;
            default:
                if (!IsRunning) return "(app not running: start it)";
                OnMain(() => failure = Act(words[0], argument));
                break;
        }
        WaitForIdle();
        return (failure == null ? "" : "!! " + failure + "\n") + Screen;
    }

    string Act(string verb, string argument)
    {
        string[] parts = argument.Split(' ', 2);
        switch (verb)
        {
            case "back": Phone.Activities.Back(); return null;
            case "home": Phone.Activities.MoveToBackground(); return null;
            case "resume": Phone.Activities.MoveToForeground(); return null;
            case "button":
                var dialog = TopDialog;
                var button = dialog?.ButtonActions.FirstOrDefault(b => b.Text == argument);
                if (button?.Click == null) return $"no button '{argument}'";
                button.Value.Click();
                return null;
        }

        var view = FindView(parts[0], verb == "tap" && parts.Length > 1 ? int.Parse(parts[1]) : 0);
        if (view == null) return $"no view '{parts[0]}' on the screen";
        if (!view.Enabled) return $"'{parts[0]}' is disabled";
        switch (verb)
        {
            case "type" when view is TextView textView:
                // Sets the whole text in one step, so text-change listeners see a single change,
                // where typing on a phone gives one change per key.
                textView.Text = parts.Length > 1 ? parts[1] : "";
                return null;
            case "tap":
                // Raises the view's Click directly, without the touch events that a finger on a
                // real screen goes through.
                return view.PerformClick() ? null : $"'{parts[0]}' does nothing when tapped";
            case "enter" when view is TextView field:
                field.OnEditorAction(field.ImeOptions);
                return null;
            case "tapitem":
                int item = int.Parse(parts[1]);
                bool clicked = view is AdapterView list ? list.PerformItemClick(item) : view is MvxRecyclerView recycler && recycler.PerformItemClick(item);
                return clicked ? null : $"no item {item} in '{parts[0]}'";
            case "select" when view is AdapterView spinner:
                spinner.SetSelection(int.Parse(parts[1]));
                return null;
            case "select" when view is ViewPager pager:
                pager.CurrentItem = int.Parse(parts[1]);
                return null;
            case "select" when view is TabLayout tabs:
                return tabs.SelectTab(int.Parse(parts[1])) ? null : $"no tab {parts[1]} in '{parts[0]}'";
            case "select" when view is NumberPicker numberPicker:
                numberPicker.Value = int.Parse(parts[1]);
                return null;
            case "time" when view is TimePicker picker:
                var time = TimeSpan.Parse(parts[1]);
                picker.Hour = time.Hours;
                picker.Minute = time.Minutes;
                return null;
            default:
                return $"unknown action '{verb}' on {view.GetType().Name}; actions: " + string.Join(", ", Commands);
        }
    }

    static Dialog TopDialog => Phone.Activities?.Top?.Dialogs.LastOrDefault();

    /// <summary>The view of that id on the screen (the n-th of them, in a list), in the open dialog first.</summary>
    View FindView(string name, int index = 0)
    {
        int id = _package.GetIdentifier(name, "id");
        var roots = new List<View>();
        if (TopDialog?.ContentView is View dialogView) roots.Add(dialogView);
        if (Phone.Activities?.Top?.ContentView is View content) roots.Add(content);
        return roots.SelectMany(Descendants).Where(v => (id != 0 && v.Id == id) || (id == 0 && v is TimePicker && name == "time_picker")).ElementAtOrDefault(index);
    }

    static IEnumerable<View> Descendants(View view)
    {
        if (view.Visibility != ViewStates.Visible || view.Offscreen) yield break;
        yield return view;
        if (view is ViewGroup group)
        {
            for (int i = 0; i < group.ChildCount; i++)
                foreach (var child in Descendants(group.GetChildAt(i))) yield return child;
        }
    }

    void OnMain(Action action)
    {
        using var done = new ManualResetEventSlim();
        Exception error = null;
        new Android.OS.Handler(Phone.MainLooper).Post(() =>
        {
            try { action(); }
            catch (Exception e) { error = e; }
            finally { done.Set(); }
        });
        done.Wait();
        WaitForIdle();
        if (error != null) lock (Phone.Crashes) Phone.Crashes.Add(error);
    }

    /// <summary>Waits until no message is due on the main thread and no HTTP request is under way, for a moment.</summary>
    void WaitForIdle()
    {
        if (Phone.MainLooper == null) return;
        var timeout = Stopwatch.StartNew();
        var quiet = Stopwatch.StartNew();
        while (timeout.ElapsedMilliseconds < 20000)
        {
            if (!Phone.MainLooper.IsIdleFor(TimeSpan.FromMilliseconds(50)) || _requests.InFlight > 0) quiet.Restart();
            else if (quiet.ElapsedMilliseconds >= 200) return;
            Thread.Sleep(10);
        }
    }

    /// <summary>The screen: the top activity's views, an open dialog, URLs handed to other apps, crashes.</summary>
    public string Screen
    {
        get
        {
            var text = new StringBuilder();
            var activity = Phone.Activities?.Top;
            if (!IsRunning) text.AppendLine("(app not running)");
            else if (activity == null) text.AppendLine("(home screen: no activity of the app)");
            else if (!Phone.Activities.InForeground) text.AppendLine($"(app in the background; last screen {activity.GetType().Name})");
            else
            {
                text.AppendLine($"== {activity.GetType().Name} ==");
                if (activity.ContentView is View content) Render(content, text, "");
                var dialog = TopDialog;
                if (dialog != null)
                {
                    text.AppendLine($"-- dialog: {dialog.TitleText} --");
                    if (!string.IsNullOrEmpty(dialog.MessageText)) text.AppendLine(dialog.MessageText);
                    if (dialog.ContentView is View dialogView) Render(dialogView, text, "");
                    text.AppendLine("buttons: " + string.Join(" ", dialog.ButtonActions.Select(b => $"[{b.Text}]")));
                }
            }
            lock (Phone.OpenedUrls)
            {
                foreach (var url in Phone.OpenedUrls.Skip(_reportedUrls)) text.AppendLine("-> opened " + url);
                _reportedUrls = Phone.OpenedUrls.Count;
            }
            lock (Phone.Crashes)
            {
                foreach (var crash in Phone.Crashes) text.AppendLine("!! crash: " + crash);
                Phone.Crashes.Clear();
            }
            return text.ToString().TrimEnd();
        }
    }

    void Render(View view, StringBuilder text, string indent)
    {
        if (view.Offscreen) return;
        string name = view.Id == 0 ? null : _package.NameOf(view.Id);
        if (view.Visibility != ViewStates.Visible)
        {
            if (name != null) text.AppendLine($"{indent}{name} {view.GetType().Name} ({view.Visibility.ToString().ToLowerInvariant()})");
            return;
        }
        string description = Describe(view);
        bool shown = name != null || description != null;
        if (shown) text.AppendLine($"{indent}{name ?? "-"} {view.GetType().Name}{description}{(view.Enabled ? "" : " (disabled)")}");
        if (view is AdapterView or RecyclerView)
        {
            var group = (ViewGroup)view;
            for (int i = 0; i < group.ChildCount; i++)
            {
                var item = group.GetChildAt(i);
                string background = item.Background?.Name == null ? "" : $" <{item.Background.Name}>";
                text.AppendLine($"{indent}  [{i}] {string.Join(" | ", Texts(item))}{background}");
            }
            if (view is Spinner spinner) text.AppendLine($"{indent}  choices: " + string.Join(" | ", spinner.DropDownViews.Select(v => string.Join(" ", Texts(v)))));
            return;
        }
        if (view is ViewGroup children)
        {
            for (int i = 0; i < children.ChildCount; i++) Render(children.GetChildAt(i), text, shown ? indent + "  " : indent);
        }
    }

    static string Describe(View view)
    {
        switch (view)
        {
            case TextView textView:
                string shownText = textView.IsPassword ? Android.Text.Method.PasswordTransformationMethod.Instance.GetTransformation(textView.Text) : textView.Text;
                string hint = string.IsNullOrEmpty(textView.Hint) ? "" : $" hint=\"{textView.Hint}\"";
                return shownText.Length == 0 && hint.Length == 0 && textView is not EditText ? null : $" \"{shownText}\"{hint}";
            case ImageView imageView:
                return imageView.Drawable == null ? null : $" <{imageView.Drawable}>";
            case WebView webView:
                return $" url={webView.Url}";
            case TimePicker picker:
                return $" {picker.Hour:00}:{picker.Minute:00}";
            case NumberPicker numberPicker:
                return $" {numberPicker.Value} ({numberPicker.MinValue}..{numberPicker.MaxValue})";
            case ViewPager pager:
                return $" page {pager.CurrentItem + 1}";
            default:
                return null;
        }
    }

    static IEnumerable<string> Texts(View view)
    {
        if (view.Visibility != ViewStates.Visible) yield break;
        if (view is TextView { Text.Length: > 0 } textView) yield return textView.Text;
        if (view is ImageView { Drawable: not null } image) yield return $"<{image.Drawable}>";
        if (view is ViewGroup group)
        {
            for (int i = 0; i < group.ChildCount; i++)
                foreach (var text in Texts(group.GetChildAt(i))) yield return text;
        }
    }

    /// <summary>Counts the app's HTTP requests under way, from the runtime's HTTP telemetry: its RequestStart
    /// comes on the caller's thread within SendAsync, before a new client's first request leaves the thread.</summary>
    sealed class HttpRequestCounter : EventListener
    {
        int _inFlight;

        public int InFlight => Volatile.Read(ref _inFlight);

        protected override void OnEventSourceCreated(EventSource source)
        {
            if (source.Name == "System.Net.Http") EnableEvents(source, EventLevel.Informational);
        }

        protected override void OnEventWritten(EventWrittenEventArgs entry)
        {
            if (entry.EventName == "RequestStart") Interlocked.Increment(ref _inFlight);
            else if (entry.EventName == "RequestStop") Interlocked.Decrement(ref _inFlight);
        }
    }
}
