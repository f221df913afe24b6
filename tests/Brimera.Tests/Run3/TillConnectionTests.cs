using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using Server = Brimera.ApiServer.ApiServer;

namespace Brimera.Tests.Run3;

/// <summary>
/// The till's connection at start (the home's "En ligne" and ACCÉDER): 008's ConfigDataStore reloads the config
/// object and its server machine's settings from the API server stand-in, started with its seed.
/// </summary>
public sealed class TillConnectionTests : IAsyncLifetime
{
    /// <summary>
    /// The folder name is unique to each instance, so runs never share seeded data. DisposeAsync
    /// removes it recursively.
    /// </summary>
    private readonly string _DataFolder = Path.Combine(Path.GetTempPath(), "till-connection-" + Guid.NewGuid().ToString("N"));
    private WebApplication _Server;

    /// <summary>Sends the till's envelopes to the stand-in over HTTP, as the till's request provider does.</summary>
    private sealed class Transport(HttpClientUniversalApiService http) : IUniversalRequestProvider
    {
        /// <summary>
        /// Forwards the envelope unchanged to the HTTP service.
        /// </summary>
        public Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.DEFAULT, CancellationToken cancellationToken = default) =>
            http.ExecuteApiRequest(request, httpClientConfiguration, cancellationToken);

        /// <summary>
        /// Does nothing, because this transport keeps no token.
        /// </summary>
        public void ResetToken() { }
    }

    /// <summary>The till paired to the seeded machine CAISSE1.</summary>
    private sealed class PairedTill : IPosMachineContext
    {
        /// <summary>
        /// IsPosMachineIdSet is true from the start, so the store sees a paired till without any
        /// pairing step.
        /// </summary>
        public string PosMachineId { get; private set; } = "6d3c1a52-0b7e-4f0c-9a51-1f2b6a0e0101";
        public string PosMachineName { get; private set; } = "CAISSE1";
        public void SetPosMachineId(string posMachineId, string posMachineName) => (PosMachineId, PosMachineName) = (posMachineId, posMachineName);
        public bool IsPosMachineIdSet() => !string.IsNullOrEmpty(PosMachineId);
        public int SalesOrderIndex { get; set; }
        public int ResetSalesOrderIndexDay { get; set; }
        public bool UseEmbeddedPrinter => false;
        public string PreparationProfilId => string.Empty;
        public string DefaultSalesTypeName => string.Empty;
        public string CustomPaymentTypes => string.Empty;
    }

    public async Task InitializeAsync()
    {
        // Port 0 lets the OS choose a free port. Server.Address later reads back the port actually
        // bound.
        _Server = Server.Create(new[] { "--ApiServer:Port=0", "--ApiServer:DataFolder=" + _DataFolder });
        await _Server.StartAsync();
    }

    public async Task DisposeAsync()
    {
        await _Server.DisposeAsync();
        // Runs after the server is disposed, so nothing is still using the folder when it is
        // removed.
        Directory.Delete(_DataFolder, true);
    }

    [Fact]
    public async Task TheTillLoadsItsConfigurationFromTheSeededServer()
    {
        var http = new HttpClientUniversalApiService(
            new HttpClient { BaseAddress = new Uri($"http://{Server.Address(_Server)}/") }, new EmptyApiClientRequestContext());
        var store = new ConfigDataStore(new PairedTill(), new UniversalApiService(new Transport(http), NullLogger<UniversalApiService>.Instance),
            new MemoryCache(new MemoryCacheOptions()), NullLogger<ConfigDataStore>.Instance);

        ApiResult<ConfigObject> loaded = await store.ReloadConfigObjectApiAsync();

        // The load's ErrorMessage is passed as the assertion message, so a failed load reports the
        // server's reason.
        Assert.True(loaded.IsSuccess, loaded.ErrorMessage);
        Assert.Equal("CAISSE1", store.GetServerPosMachine()?.Name);
    }
}
