using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using TimeNet.Backend;
using TimeNet.Device;

namespace Solrevel.Tests;

/// <summary>A phone with the app installed, and the backend replacement on a free port of this machine.</summary>
sealed class TestPhone : IDisposable
{
    /// <summary>
    /// Each phone gets its own folder for its backend data and phone storage, deleted in Dispose.
    /// </summary>
    readonly string _folder = Directory.CreateTempSubdirectory("timenet-").FullName;

    public TestPhone(Action<JsonObject> changeBackendData = null)
    {
        // The shared backend data is copied and changed per phone, so tests do not change each
        // other's data.
        var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "backend-data.json"))).AsObject();
        changeBackendData?.Invoke(data);
        File.WriteAllText(BackendDataPath, data.ToJsonString());
        // The port is kept so RestartBackend comes back at the same URL.
        _port = FreePort();
        Backend = BackendServer.Start(_port, BackendDataPath);
        // This variable is process-wide, and Dispose clears it again.
        Environment.SetEnvironmentVariable("TIMENET_BACKEND_URL", Backend.Url);
        Device = new AndroidDevice(DataFolder);
    }

    readonly int _port;

    string BackendDataPath => Path.Combine(_folder, "backend-data.json");

    public BackendServer Backend { get; private set; }

    /// <summary>The backend is restarted: it forgets its sessions and the changes made since its start.</summary>
    public void RestartBackend()
    {
        // Waits for the old server to stop before a new one binds the same port.
        Backend.DisposeAsync().AsTask().Wait();
        Backend = BackendServer.Start(_port, BackendDataPath);
    }
    public AndroidDevice Device { get; }

    /// <summary>The phone's storage for the app: its preferences and files.</summary>
    public string DataFolder => Path.Combine(_folder, "phone");

    public string Start() => Device.Start();

    public string Do(string command) => Device.Do(command);

    public string LogIn(string user, string password)
    {
        Do("type userEditText " + user);
        Do("type passwordEditText " + password);
        return Do("tap loginButton");
    }

    /// <summary>Enters the digits on the PIN pad of the page shown (button ids app_unlock_enter_button0.. or app_unlock_confirm_button0..).</summary>
    public string EnterPin(string pad, string pin)
    {
        string screen = null;
        foreach (char digit in pin) screen = Do($"tap app_unlock_{pad}_button{digit}");
        return screen;
    }

    /// <summary>Logs in as anna, accepts the terms and sets the PIN 1234: the time-tracking screen follows.</summary>
    public string LogInWithPin()
    {
        LogIn("anna", "Sommer2024");
        Do("tap termofuseconfirmbutton");
        EnterPin("enter", "1234");
        return EnterPin("confirm", "1234");
    }

    /// <summary>Today's order as the backend holds it, asked with the app's session through its BackendService.</summary>
    public static Solrevel.Core.Order OrderOfTodayAtTheBackend(string orderId)
        => MvvmCross.Platform.Mvx.Resolve<Solrevel.Core.IBackendService>().GetOrders().Result
            .Days.Single(d => d.Date == DateTime.Today).Orders.Single(o => o.OrderId == orderId);

    static int FreePort()
    {
        // Port 0 makes the system pick a free port. The listener is stopped so the backend can
        // bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        // Device and backend stop before their shared folder is deleted.
        Device.Dispose();
        Backend.DisposeAsync().AsTask().Wait();
        Environment.SetEnvironmentVariable("TIMENET_BACKEND_URL", null);
        Directory.Delete(_folder, true);
    }
}
