using System.Net.Http;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Plugins.Messenger;
using QuasaDex.Network.Core.BasicAuth;
using QuasaDex.Network.Core.DataTransferMonitor;
using QuasaDex.Network.Core.Http;
using QuasaDex.Network.Core.Reachability;
using QuasaDex.Network.Droid;
using Xunit;

namespace Solrevel.Tests;

/// <summary>QuasaDex.Network: basic auth, the HTTP client pool, the data transfer indicator and reachability changes.</summary>
public class NetworkLibraryTests
{
    sealed class Inline : IMvxMainThreadDispatcher
    {
        public bool RequestMainThreadAction(Action action, bool maskExceptions = true) { action(); return true; }
    }

    sealed class Indicator : NMAbstractDataTransferMonitorService
    {
        public readonly List<bool> Shown = new();
        protected override void UpdateDataTransferIndicatorVisibility(bool visible) { lock (Shown) Shown.Add(visible); }
    }

    [Fact]
    public void BasicAuthMovesInlineCredentialsIntoTheHeader()
    {
        var auth = new NMBasicAuthService();
        Assert.Equal("Basic YW5uYTpTb21tZXIyNA==", auth.GetBasicAuthHeader("anna", "Sommer24").ToString());
        var request = new HttpRequestMessage(HttpMethod.Get, "https://anna:Sommer24@x.de/api");
        auth.PrepareHttpRequestMessageWithInlineBasicAuth(request);
        Assert.Equal("https://x.de/api", request.RequestUri.AbsoluteUri);
        Assert.Equal("Basic YW5uYTpTb21tZXIyNA==", request.Headers.Authorization.ToString());
        var plain = new HttpRequestMessage(HttpMethod.Get, "https://x.de/api?mail=a@x.de");
        auth.PrepareHttpRequestMessageWithInlineBasicAuth(plain);
        Assert.Equal("https://x.de/api?mail=a@x.de", plain.RequestUri.AbsoluteUri);
        Assert.Null(plain.Headers.Authorization);
        var port = new HttpRequestMessage(HttpMethod.Get, "https://x.de:8443/api?mail=a@x.de");
        auth.PrepareHttpRequestMessageWithInlineBasicAuth(port);
        Assert.Equal("https://x.de:8443/api?mail=a@x.de", port.RequestUri.AbsoluteUri);
        Assert.Null(port.Headers.Authorization);
    }

    [Fact]
    public void HttpClientPoolKeepsOneClientPerIdentifier()
    {
        Mvx.Reset();
        Mvx.RegisterType<INMDefaultHttpClientFactory, NMDefaultHttpClientFactory>();
        var pool = new NMHttpClientPool();

        var client = pool.GetOrCreateHttpClient();
        Assert.Same(client, pool.GetOrCreateHttpClient());
        var proxied = pool.GetOrCreateHttpClient("proxied", new NMWebProxy("127.0.0.1", 8888));
        Assert.NotSame(client, proxied);
        Assert.Same(proxied, pool.GetOrCreateHttpClient("proxied"));
        Assert.Equal(new[] { "DefaultHttpClientInstance", "proxied" }, pool.GetIdentifiersForPooledHttpClients().OrderBy(s => s));
    }

    [Fact]
    public void DataTransferIndicatorHidesAMomentAfterTheLastTransfer()
    {
        Mvx.Reset();
        Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(new Inline());
        var indicator = new Indicator();
        indicator.StartDataTransfer();
        indicator.StartDataTransfer();
        indicator.StopDataTransfer();
        Thread.Sleep(800);
        indicator.StopDataTransfer();
        indicator.StartDataTransfer();
        indicator.StopDataTransfer();
        SpinWait.SpinUntil(() => indicator.Shown.Count == 4, 5000);
        lock (indicator.Shown) Assert.Equal(new[] { true, true, true, false }, indicator.Shown);
    }

    [Fact]
    public void ReachabilityChangesRaiseEventsAndMessages()
    {
        using var phone = new TestPhone();
        phone.Start();
        var reachability = Mvx.Resolve<INMReachabilityService>();
        var seen = new List<object>();
        reachability.InternetConnectionAvailabilityChanged += (s, connected) => seen.Add(connected);
        reachability.ConnectedNetworkTypeChanged += (s, type) => seen.Add(type);
        var messenger = Mvx.Resolve<IMvxMessenger>();
        using var connection = messenger.Subscribe<NMInternetConnectionAvailabilityChangedMessage>(m => seen.Add("message " + m.IsConnected));
        using var type = messenger.Subscribe<NMConnectedNetworkTypeChangedMessage>(m => seen.Add("message " + m.ConnectedNetworkType));

        phone.Do("offline");
        Assert.False(reachability.IsInternetConnectionAvailableAsync().Result);
        phone.Do("online");
        Assert.Equal(new object[] { false, "message False", NMConnectedNetworkType.None, "message None", true, "message True", NMConnectedNetworkType.WiFi, "message Wifi" }, seen);
        Assert.Equal(NMConnectedNetworkType.WiFi, reachability.GetConnectedNetworkTypeAsync().Result);
    }
}
