/*
 * Runs the kiosk's hub sales queue against a real API server on the loopback. AppGlobals.Install
 * swaps the process-wide Preferences, FileSystem and Connectivity for in-memory, temp-folder and
 * offline versions through their non-public setters, and the shared collection keeps these tests
 * from running alongside others that touch them. Each test sets BusinessCentral mode, builds a
 * SalesOrderApiService over an HttpClient and wraps it with SalesOrderService in a HubSalesQueue.
 * Sales enter with TryEnqueue and leave only through ReplayAsync once the register answers, and
 * each finally block puts the mode back to Local and removes what the test wrote.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using SelvoLio.BusinessServices;
using SelvoLio.Services;
using Xunit;
using Server = Brimera.ApiServer.ApiServer;

namespace Brimera.Tests.App.Services;

/// <summary>Runs alone: it sets the process-wide business context, preferences, file system and network.</summary>
[CollectionDefinition(nameof(AppGlobals), DisableParallelization = true)]
public sealed class AppGlobals
{
    /// <summary>
    /// Called at the start of each test in the collection; every call installs new instances, so
    /// preferences left by an earlier test are gone.
    /// </summary>
    public static void Install()
    {
        Set(typeof(Preferences), "SetDefault", new MemoryPreferences());
        Set(typeof(FileSystem), "SetCurrent", new TempFileSystem());
        Set(typeof(Connectivity), "SetCurrent", new Offline());
    }

    /// <summary>
    /// Finds the named non-public static method and passes it the one implementation; a missing
    /// method fails here with a NullReferenceException through the null-forgiving operator.
    /// </summary>
    private static void Set(Type type, string method, object implementation) =>
        type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [implementation]);

    private sealed class MemoryPreferences : IPreferences
    {
        private readonly Dictionary<string, object?> _Values = new();
        public bool ContainsKey(string key, string? sharedName = null) => _Values.ContainsKey(key);
        public void Remove(string key, string? sharedName = null) => _Values.Remove(key);
        public void Clear(string? sharedName = null) => _Values.Clear();
        public void Set<T>(string key, T value, string? sharedName = null) => _Values[key] = value;
        /// <summary>
        /// Casts the stored object back to T, so a key written with another type throws
        /// InvalidCastException rather than falling back to the default.
        /// </summary>
        public T Get<T>(string key, T defaultValue, string? sharedName = null) =>
            _Values.TryGetValue(key, out var value) ? (T)value! : defaultValue;
    }

    private sealed class TempFileSystem : IFileSystem
    {
        /// <summary>
        /// A new temp path per instance, unique by its Guid; it is only a path, nothing here
        /// creates the folder, and app data shares it.
        /// </summary>
        public string CacheDirectory { get; } = Path.Combine(Path.GetTempPath(), "app-services-" + Guid.NewGuid().ToString("N"));
        public string AppDataDirectory => CacheDirectory;
        public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new FileNotFoundException(filename);
        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(false);
    }

    private sealed class Offline : IConnectivity
    {
        public IEnumerable<ConnectionProfile> ConnectionProfiles => [];
        /// <summary>
        /// Reports no network access and no profiles, and the event accessors drop every handler,
        /// so no change is ever raised.
        /// </summary>
        public NetworkAccess NetworkAccess => NetworkAccess.None;
        public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged { add { } remove { } }
    }
}

/// <summary>
/// The kiosk's sales queue (BusinessCentral mode): a sale the register could not take waits on the device,
/// its card receipt encrypted, and reaches the register (the API server stand-in) once it is back.
/// </summary>
[Collection(nameof(AppGlobals))]
public sealed class HubSalesQueueTests
{
    [Fact]
    public async Task A_sale_waits_while_the_register_is_away_and_reaches_it_with_its_receipt_once_back()
    {
        AppGlobals.Install();
        BusinessContext.Current.ApiConnectionMode = EApiConnectionMode.BusinessCentral;
        // Binds port 0 so the OS picks a free port, then stops at once: the client targets a port
        // where nothing listens yet, and the server later takes that same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string data = Path.Combine(Path.GetTempPath(), "hub-queue-" + Guid.NewGuid().ToString("N"));
        var transport = new HttpClientUniversalApiService(
            new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/"), Timeout = TimeSpan.FromSeconds(10) },
            new EmptyApiClientRequestContext());
        var api = new SalesOrderApiService(transport);
        var queue = new HubSalesQueue(new SalesOrderService(null, api, null, null, NullLogger<SalesOrderService>.Instance),
            api, new SuperSecureSettingsService(), new SalesDocumentStore());
        var id = Guid.NewGuid();
        var sale = new SalesOrderMobileObject
        {
            CloseSalesOrder = true,
            IdemPotentId = Guid.NewGuid().ToString("N"),
            SalesOrder = new SalesOrder { SalesOrderId = id },
            SalesOrderPayments = [new SalesOrderPayment { SalesOrderId = id, TransactionReceiptCmds = "CB 12,50 EUR" }],
        };
        try
        {
            Assert.True(queue.TryEnqueue(sale));
            // With nothing on the port the replay cannot deliver: the sale stays in the main queue
            // and none moves to the to-verify set.
            await queue.ReplayAsync().WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Equal(1, queue.Count);
            Assert.Equal(0, queue.ToVerifyCount);

            // Starts the API server on the probed port with its own data folder; await using
            // disposes it when the try block ends.
            await using var server = Server.Create(["--ApiServer:Port=" + port, "--ApiServer:DataFolder=" + data]);
            await server.StartAsync().WaitAsync(TimeSpan.FromSeconds(30));
            // Same queue, now with the server up: this replay delivers the sale and removes it
            // from the queue.
            await queue.ReplayAsync().WaitAsync(TimeSpan.FromSeconds(30));

            Assert.Equal(0, queue.Count);
            // Reads the order back from the server, with the error message as the assertion text
            // if the read failed; the receipt arrives readable, so the encryption holds only on
            // the device.
            var kept = await api.GetSalesOrderApiAsync(id).WaitAsync(TimeSpan.FromSeconds(30));
            Assert.True(kept.IsSuccess, kept.ErrorMessage);
            Assert.Equal("CB 12,50 EUR", Assert.Single(kept.Data.SalesOrderPayments).TransactionReceiptCmds);
        }
        finally
        {
            // Puts the process-wide mode back to Local so later tests don't inherit
            // BusinessCentral, and removes the server folder with everything it wrote.
            BusinessContext.Current.ApiConnectionMode = EApiConnectionMode.Local;
            if (Directory.Exists(data)) Directory.Delete(data, true);
        }
    }

    [Fact]
    public async Task A_sale_that_waits_for_the_register_keeps_its_card_receipt_only_encrypted_on_the_device()
    {
        AppGlobals.Install();
        BusinessContext.Current.ApiConnectionMode = EApiConnectionMode.BusinessCentral;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var api = new SalesOrderApiService(new HttpClientUniversalApiService(
            new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/"), Timeout = TimeSpan.FromSeconds(10) },
            new EmptyApiClientRequestContext()));
        var queue = new HubSalesQueue(new SalesOrderService(null, api, null, null, NullLogger<SalesOrderService>.Instance),
            api, new SuperSecureSettingsService(), new SalesDocumentStore());
        var id = Guid.NewGuid();
        // Reads the queue's private static folder by reflection; queued sales are written there as
        // json files, one folder for every queue instance.
        string root = (string)typeof(HubSalesQueue).GetField("S_Root", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
        try
        {
            Assert.True(queue.TryEnqueue(new SalesOrderMobileObject
            {
                CloseSalesOrder = true,
                IdemPotentId = Guid.NewGuid().ToString("N"),
                SalesOrder = new SalesOrder { SalesOrderId = id },
                SalesOrderPayments = [new SalesOrderPayment { SalesOrderId = id, TransactionReceiptCmds = "CB 9,90 EUR" }],
            }));
            await queue.ReplayAsync().WaitAsync(TimeSpan.FromSeconds(30));

            // Exactly one json file mentions this order id; Assert.Single with a predicate fails
            // on zero or several.
            string file = Assert.Single(Directory.EnumerateFiles(root, "*.json"), it => File.ReadAllText(it).Contains(id.ToString()));
            Assert.DoesNotContain("CB 9,90 EUR", File.ReadAllText(file));
        }
        finally
        {
            BusinessContext.Current.ApiConnectionMode = EApiConnectionMode.Local;
            // The folder is shared with other runs, so only the files naming this order are
            // deleted.
            foreach (var file in Directory.EnumerateFiles(root, "*.json").Where(it => File.ReadAllText(it).Contains(id.ToString())))
                File.Delete(file);
        }
    }

    [Fact]
    public async Task A_receipt_the_device_can_no_longer_read_holds_the_sale_for_a_check_then_it_goes_on_request_without_it()
    {
        AppGlobals.Install();
        BusinessContext.Current.ApiConnectionMode = EApiConnectionMode.BusinessCentral;
        string data = Path.Combine(Path.GetTempPath(), "hub-queue-" + Guid.NewGuid().ToString("N"));
        // Port 0 lets the server pick its own port; Server.Address then gives the address it
        // bound.
        await using var server = Server.Create(["--ApiServer:Port=0", "--ApiServer:DataFolder=" + data]);
        await server.StartAsync().WaitAsync(TimeSpan.FromSeconds(30));
        var api = new SalesOrderApiService(new HttpClientUniversalApiService(
            new HttpClient { BaseAddress = new Uri($"http://{Server.Address(server)}/"), Timeout = TimeSpan.FromSeconds(10) },
            new EmptyApiClientRequestContext()));
        var secure = new SuperSecureSettingsService();
        var queue = new HubSalesQueue(new SalesOrderService(null, api, null, null, NullLogger<SalesOrderService>.Instance),
            api, secure, new SalesDocumentStore());
        var id = Guid.NewGuid();
        try
        {
            Assert.True(queue.TryEnqueue(new SalesOrderMobileObject
            {
                CloseSalesOrder = true,
                IdemPotentId = Guid.NewGuid().ToString("N"),
                SalesOrder = new SalesOrder { SalesOrderId = id },
                SalesOrderPayments = [new SalesOrderPayment { SalesOrderId = id, TransactionReceiptCmds = "CB 8,00 EUR" }],
            }));
            // Replaces the queue key after the sale is enqueued, so the receipt stored under the
            // earlier key no longer decrypts.
            secure.HubQueueKey = Convert.ToBase64String(new byte[32]);

            // After these two replays the sale sits in the to-verify set and the server has no
            // order with its id.
            await queue.ReplayAsync().WaitAsync(TimeSpan.FromSeconds(30));
            await queue.ReplayAsync().WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Equal(1, queue.ToVerifyCount);
            Assert.False((await api.GetSalesOrderApiAsync(id).WaitAsync(TimeSpan.FromSeconds(30))).IsSuccess);

            // includeToVerify lets this replay take the held sale too, and it goes out without the
            // unreadable receipt.
            await queue.ReplayAsync(includeToVerify: true).WaitAsync(TimeSpan.FromSeconds(30));

            Assert.Equal(0, queue.Count);
            var kept = await api.GetSalesOrderApiAsync(id).WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Null(Assert.Single(kept.Data.SalesOrderPayments).TransactionReceiptCmds);
        }
        finally
        {
            BusinessContext.Current.ApiConnectionMode = EApiConnectionMode.Local;
            if (Directory.Exists(data)) Directory.Delete(data, true);
        }
    }
}
