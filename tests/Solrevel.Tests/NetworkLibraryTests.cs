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
        Assert.Equal("Basic YW5uYTpTb21tZXIyMDI0", auth.GetBasicAuthHeader("anna", "Sommer2024").ToString());

        var request = new HttpRequestMessage(HttpMethod.Get, "https://anna:Sommer2024@example.com/api/orders");
        auth.PrepareHttpRequestMessageWithInlineBasicAuth(request);
        Assert.Equal("https://example.com/api/orders", request.RequestUri.AbsoluteUri);
        Assert.Equal("Basic YW5uYTpTb21tZXIyMDI0", request.Headers.Authorization.ToString());

        var plain = new HttpRequestMessage(HttpMethod.Get, "https://example.com/api/orders?mail=anna@example.com");
        auth.PrepareHttpRequestMessageWithInlineBasicAuth(plain);
        Assert.Equal("https://example.com/api/orders?mail=anna@example.com", plain.RequestUri.AbsoluteUri);
        Assert.Null(plain.Headers.Authorization);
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
        Assert.Equal(new[] { true, true }, indicator.Shown);

        indicator.StopDataTransfer();
        indicator.StartDataTransfer();
        indicator.StopDataTransfer();
        Thread.Sleep(800);
        lock (indicator.Shown) Assert.Equal(new[] { true, true, true, false }, indicator.Shown);
    }

    [Fact]
    public void ReachabilityChangesRaiseEventsAndMessages()
    {
        using var phone = new TestPhone();
        phone.Start();
        var reachability = Mvx.Resolve<INMReachabilityService>();
        Assert.True(reachability.IsInternetConnectionAvailableAsync().Result);
        Assert.Equal(NMConnectedNetworkType.WiFi, reachability.GetConnectedNetworkTypeAsync().Result);

        var seen = new List<string>();
        reachability.InternetConnectionAvailabilityChanged += (s, connected) => seen.Add("event " + connected);
        reachability.ConnectedNetworkTypeChanged += (s, type) => seen.Add("event " + type);
        var messenger = Mvx.Resolve<IMvxMessenger>();
        using var connection = messenger.Subscribe<NMInternetConnectionAvailabilityChangedMessage>(m => seen.Add("message " + m.IsConnected));
        using var type = messenger.Subscribe<NMConnectedNetworkTypeChangedMessage>(m => seen.Add("message " + m.ConnectedNetworkType));

        phone.Do("offline");
        Assert.False(reachability.IsInternetConnectionAvailableAsync().Result);
        phone.Do("online");

        Assert.Equal(new[] { "event False", "message False", "event None", "message None", "event True", "message True", "event Wifi", "message Wifi" }, seen);
        Assert.Equal(NMConnectedNetworkType.WiFi, reachability.GetConnectedNetworkTypeAsync().Result);
    }
}
