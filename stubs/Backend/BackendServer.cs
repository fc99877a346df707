// Stands in for the TimeNet backend server. It keeps its users, sessions and orders in memory, loaded
// from a data file whose days are given relative to today, and answers the app's BackendService:
// password grant, password policy/change/reset, orders, stamps, work and absence times, deletes.
// Every request carries the app's version; one below the lowest accepted gets the incompatible-version reply.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TimeNet.Backend;

public sealed class BackendServer : IAsyncDisposable
{
    const string AppVersionHeader = "X-App-Version";
    const string TimestampFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'";

    readonly object _lock = new();
    readonly JsonObject _settings;
    readonly List<User> _users = new();
    readonly Dictionary<string, User> _sessions = new();

    public WebApplication Application { get; }
    public string Url { get; }

    BackendServer(string url, string dataPath)
    {
        Url = url;
        _settings = JsonNode.Parse(File.ReadAllText(dataPath)).AsObject();
        foreach (var user in _settings["users"].AsArray()) _users.Add(new User(user.AsObject()));

        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls(url);
        Application = builder.Build();
        Application.Use(CheckAppVersion);
        Application.MapPost("/token", Token);
        Application.MapGet("/password/policy", ctx => Authorized(ctx, user => Reply(ctx, 200, new JsonObject { ["status"] = "ok", ["message"] = PolicyText })));
        Application.MapPost("/password", ChangePassword);
        Application.MapPost("/password/reset", ResetPassword);
        Application.MapGet("/orders", ctx => Authorized(ctx, user => Orders(ctx, user)));
        Application.MapPost("/orders/stamp", ctx => Change(ctx, AddStamp));
        Application.MapPost("/orders/worktime", ctx => Change(ctx, SetWorkTime));
        Application.MapPost("/orders/absencetime", ctx => Change(ctx, SetAbsenceTime));
        Application.MapPost("/orders/deletetime", ctx => Change(ctx, DeleteTime));
    }

    public static BackendServer Start(int port, string dataPath)
    {
        var server = new BackendServer($"http://127.0.0.1:{port}", dataPath);
        server.Application.StartAsync().GetAwaiter().GetResult();
        return server;
    }

    public async ValueTask DisposeAsync()
    {
        await Application.StopAsync();
        await Application.DisposeAsync();
    }

    string PolicyText => (string)_settings["passwordPolicy"]["text"];

    /// <summary>A copy of the user's order on the day that many days from today, as the backend holds it now.</summary>
    public JsonObject OrderOf(string username, int dayOffset, string orderId)
    {
        lock (_lock)
        {
            var day = _users.First(u => u.Username == username).Days.First(d => d.Date == DateTime.Today.AddDays(dayOffset));
            return day.Orders.First(o => (string)o["orderId"] == orderId).DeepClone().AsObject();
        }
    }

    async Task CheckAppVersion(HttpContext ctx, Func<Task> next)
    {
        string appVersion = ctx.Request.Headers[AppVersionHeader];
        if (!Version.TryParse(appVersion, out var version) || version < Version.Parse((string)_settings["lowestAppVersion"]))
        {
            await Reply(ctx, 426, new JsonObject
            {
                ["status"] = "incompatible",
                ["message"] = $"Die App-Version {appVersion} wird nicht mehr unterstützt.",
                ["error_uri"] = (string)_settings["serverVersion"]
            });
            return;
        }
        await next();
    }

    async Task Token(HttpContext ctx)
    {
        var form = await ctx.Request.ReadFormAsync();
        if (form["grant_type"] != "password")
        {
            await Reply(ctx, 400, new JsonObject { ["error"] = "unsupported_grant_type" });
            return;
        }
        User user;
        lock (_lock) user = _users.FirstOrDefault(u => string.Equals(u.Username, form["username"], StringComparison.OrdinalIgnoreCase));
        if (user == null || user.Password != form["password"])
        {
            await Reply(ctx, 400, new JsonObject { ["error"] = "failed", ["error_description"] = "Benutzername oder Passwort ist falsch." });
            return;
        }
        // Sessions last as long as the process: nothing here removes one, although the reply gives
        // an expiry of 3600 seconds.
        string token = Guid.NewGuid().ToString("N");
        lock (_lock) _sessions[token] = user;
        await Reply(ctx, 200, new JsonObject
        {
            ["status"] = user.MustChangePassword ? "changepw" : "ok",
            ["access_token"] = token,
            ["token_type"] = "bearer",
            ["expires_in"] = 3600,
            ["termsOfUseURL"] = user.TermsOfUseUrl
        });
    }

    Task ChangePassword(HttpContext ctx) => Authorized(ctx, async user =>
    {
        string newPassword = (await ctx.Request.ReadFormAsync())["newPassword"];
        int minLength = (int)_settings["passwordPolicy"]["minLength"];
        if (newPassword == null || newPassword.Length < minLength || !newPassword.Any(char.IsDigit) || newPassword == user.Password)
        {
            await Reply(ctx, 200, new JsonObject { ["status"] = "failed", ["message"] = PolicyText });
            return;
        }
        lock (_lock)
        {
            user.Password = newPassword;
            user.MustChangePassword = false;
        }
        await Reply(ctx, 200, new JsonObject { ["status"] = "ok", ["message"] = "Das Passwort wurde geändert." });
    });

    async Task ResetPassword(HttpContext ctx)
    {
        string email = (await ctx.Request.ReadFormAsync())["email"];
        bool known;
        lock (_lock) known = _users.Any(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
        // No e-mail is sent; the reply only says so for a known address.
        await Reply(ctx, 200, known
            ? new JsonObject { ["status"] = "ok", ["message"] = $"Eine E-Mail zum Zurücksetzen des Passworts wurde an {email} gesendet." }
            : new JsonObject { ["status"] = "failed", ["message"] = $"Zur E-Mail-Adresse {email} ist kein Benutzer bekannt." });
    }

    Task Orders(HttpContext ctx, User user)
    {
        lock (_lock)
        {
            var reply = new JsonObject
            {
                ["status"] = user.OrdersStatus,
                ["message"] = user.OrdersMessage,
                ["servertime"] = DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture),
                ["serverversion"] = (string)_settings["serverVersion"],
                ["allowAbsenceEdit"] = (bool)_settings["allowAbsenceEdit"],
                ["absenceTypes"] = _settings["absenceTypes"].DeepClone(),
                ["days"] = new JsonArray(user.Days.Select(day => (JsonNode)new JsonObject
                {
                    ["date"] = day.Date.ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture),
                    ["orders"] = new JsonArray(day.Orders.Select(o => o.DeepClone()).ToArray())
                }).ToArray())
            };
            return Reply(ctx, 200, reply);
        }
    }

    Task Change(HttpContext ctx, Func<User, IFormCollection, bool> change) => Authorized(ctx, async user =>
    {
        var form = await ctx.Request.ReadFormAsync();
        bool changed;
        lock (_lock) changed = change(user, form);
        if (changed) await Orders(ctx, user);
        else await Reply(ctx, 404, new JsonObject { ["error"] = "unknown_order" });
    });

    bool AddStamp(User user, IFormCollection form)
    {
        string orderId = form["orderId"];
        bool isStart = bool.Parse(form["isStartTime"]);
        DateTime timeStamp = ParseTimestamp(form["timeStamp"]);
        var stampDay = user.Days.FirstOrDefault(d => d.Date == timeStamp.ToLocalTime().Date);
        var order = user.Days.SelectMany(d => d.Orders).FirstOrDefault(o => (string)o["orderId"] == orderId && OpenInterval(o) != null && !isStart)
                    ?? stampDay?.Orders.FirstOrDefault(o => (string)o["orderId"] == orderId);
        if (order == null) return false;

        var intervals = order["dayDetails"].AsArray();
        var open = OpenInterval(order);
        if (isStart)
        {
            if (open != null) open["startedTimestamp"] = Format(timeStamp);
            else intervals.Add(new JsonObject { ["startedTimestamp"] = Format(timeStamp), ["endedTimestamp"] = null });
        }
        else
        {
            if (open == null) return false;
            open["endedTimestamp"] = Format(timeStamp);
        }

        var closed = intervals.Where(i => i["endedTimestamp"] != null).ToList();
        order["startedTimestamp"] = intervals.Count > 0 ? intervals[0]["startedTimestamp"].DeepClone() : null;
        order["endedTimestamp"] = closed.Count > 0 ? closed[^1]["endedTimestamp"].DeepClone() : null;
        order["workDuration"] = closed.Sum(i => (ParseTimestamp((string)i["endedTimestamp"]) - ParseTimestamp((string)i["startedTimestamp"])).TotalHours);
        return true;
    }

    bool SetWorkTime(User user, IFormCollection form)
    {
        var order = OrderOfDay(user, form["dayId"]);
        if (order == null) return false;
        DateTime started = ParseTimestamp(form["startedTimeStamp"]);
        DateTime ended = ParseTimestamp(form["endedTimeStamp"]);
        double breakMinutes = ParseNumber(form["breakDuration"]);
        ClearTimes(order);
        order["startedTimestamp"] = Format(started);
        order["endedTimestamp"] = Format(ended);
        order["breakDuration"] = breakMinutes;
        order["workDuration"] = (ended - started).TotalHours - breakMinutes / 60;
        order["comment"] = (string)form["comment"];
        MarkEdited(order);
        return true;
    }

    bool SetAbsenceTime(User user, IFormCollection form)
    {
        var order = OrderOfDay(user, form["dayId"]);
        if (order == null || !(bool)_settings["allowAbsenceEdit"]) return false;
        int absenceId = int.Parse(form["absenceId"], CultureInfo.InvariantCulture);
        var absenceType = _settings["absenceTypes"].AsArray().FirstOrDefault(t => (int)t["absenceID"] == absenceId);
        if (absenceType == null) return false;
        ClearTimes(order);
        order["absenceID"] = absenceId;
        order["absenceType"] = (string)absenceType["absenceType"];
        order["absenceDuration"] = ParseNumber(form["absenceDuration"]);
        order["comment"] = (string)form["comment"];
        MarkEdited(order);
        return true;
    }

    bool DeleteTime(User user, IFormCollection form)
    {
        var order = OrderOfDay(user, form["dayId"]);
        if (order == null) return false;
        ClearTimes(order);
        order["comment"] = null;
        order["status"] = order["initialStatus"].DeepClone();
        order["statusDescription"] = order["initialStatusDescription"].DeepClone();
        return true;
    }

    async Task Authorized(HttpContext ctx, Func<User, Task> handle)
    {
        string authorization = ctx.Request.Headers.Authorization;
        User user = null;
        if (authorization != null && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
        {
            lock (_lock) _sessions.TryGetValue(authorization.Substring(7).Trim(), out user);
        }
        if (user == null) await Reply(ctx, 401, new JsonObject { ["error"] = "invalid_token" });
        else await handle(user);
    }

    static JsonObject OrderOfDay(User user, string dayId)
        => user.Days.SelectMany(d => d.Orders).FirstOrDefault(o => (string)o["dayId"] == dayId);

    static JsonObject OpenInterval(JsonObject order)
        => order["dayDetails"].AsArray().Select(i => i.AsObject()).FirstOrDefault(i => i["endedTimestamp"] == null);

    static void ClearTimes(JsonObject order)
    {
        foreach (var field in new[] { "startedTimestamp", "endedTimestamp", "breakDuration", "workDuration", "absenceID", "absenceType", "absenceDuration" })
            order[field] = null;
        order["dayDetails"] = new JsonArray();
    }

    static void MarkEdited(JsonObject order)
    {
        order["status"] = 10;
        order["statusDescription"] = "Manuell erfasst";
    }

    static DateTime ParseTimestamp(string text)
        => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

    static string Format(DateTime utc) => utc.ToUniversalTime().ToString(TimestampFormat, CultureInfo.InvariantCulture);

    static double ParseNumber(string text) => double.Parse(text.Replace(',', '.'), CultureInfo.InvariantCulture);

    static Task Reply(HttpContext ctx, int status, JsonObject body)
    {
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        return ctx.Response.WriteAsync(body.ToJsonString(new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
    }

    sealed class User
    {
        public User(JsonObject data)
        {
            Username = (string)data["username"];
            Password = (string)data["password"];
            Email = (string)data["email"];
            MustChangePassword = (bool?)data["mustChangePassword"] ?? false;
            TermsOfUseUrl = (string)data["termsOfUseUrl"];
            OrdersStatus = (string)data["ordersStatus"];
            OrdersMessage = (string)data["ordersMessage"];
            foreach (var dayData in data["days"]?.AsArray() ?? new JsonArray())
            {
                var date = DateTime.Today.AddDays((int)dayData["offset"]);
                Days.Add(new Day(date, dayData["orders"].AsArray().Select(o => CreateOrder(o.AsObject(), date)).ToList()));
            }
        }

        public string Username { get; }
        public string Password { get; set; }
        public string Email { get; }
        public bool MustChangePassword { get; set; }
        public string TermsOfUseUrl { get; }
        public string OrdersStatus { get; }
        public string OrdersMessage { get; }
        public List<Day> Days { get; } = new();

        JsonObject CreateOrder(JsonObject template, DateTime date)
        {
            var order = template.DeepClone().AsObject();
            order["dayId"] = $"{Username}-{date:yyyyMMdd}-{order["orderId"]}";
            order["projectStartDate"] = date.AddDays((int?)order["projectStartOffset"] ?? -30).ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture);
            order["projectEndDate"] = order["projectEndOffset"] == null ? null : date.AddDays((int)order["projectEndOffset"]).ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture);
            order.Remove("projectStartOffset");
            order.Remove("projectEndOffset");
            order["initialStatus"] = order["status"]?.DeepClone() ?? 0;
            order["initialStatusDescription"] = order["statusDescription"]?.DeepClone();
            order["dayDetails"] ??= new JsonArray();
            if (order["trackingSinceMinutes"] != null)
            {
                // tracking since then: an open stamped interval
                string started = Format(DateTime.UtcNow.AddMinutes(-(int)order["trackingSinceMinutes"]));
                order["dayDetails"].AsArray().Add(new JsonObject { ["startedTimestamp"] = started, ["endedTimestamp"] = null });
                order["startedTimestamp"] = started;
                order.Remove("trackingSinceMinutes");
            }
            if (order["from"] != null)
            {
                // pre-booked work time: "from"/"till" are local times of that day, "breakDuration" minutes
                DateTime from = date + TimeSpan.Parse((string)order["from"], CultureInfo.InvariantCulture);
                DateTime till = date + TimeSpan.Parse((string)order["till"], CultureInfo.InvariantCulture);
                order["startedTimestamp"] = Format(from);
                order["endedTimestamp"] = Format(till);
                order["workDuration"] = (till - from).TotalHours - ((double?)order["breakDuration"] ?? 0) / 60;
                order.Remove("from");
                order.Remove("till");
            }
            return order;
        }
    }

    sealed record Day(DateTime Date, List<JsonObject> Orders);
}
