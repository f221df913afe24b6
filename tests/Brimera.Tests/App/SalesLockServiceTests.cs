/*
 * Checks that SalesLockService keeps the last lock it read when the server stops answering, and
 * then reports it as a Z catch-up. LockServer replaces the request provider beneath the real
 * UniversalApiService and SalesLockApiService. It answers every request with State, or with a
 * failure while Away.
 */
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging.Abstractions;
using SelvoLio.Services;
using Xunit;

namespace Brimera.Tests.App;

public class SalesLockServiceTests
{
    /// <summary>The server's /SalesLock/State answer, or no answer while it is away.</summary>
    private sealed class LockServer : IUniversalRequestProvider
    {
        /// <summary>
        /// Public fields so the test can change the answer between refreshes.
        /// </summary>
        public SalesLockState? State;
        public bool Away;

        public Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.DEFAULT, CancellationToken cancellationToken = default) =>
            Task.FromResult(Away
                ? ApiResult<ApiResponse>.Failure("Serveur injoignable")
                : ApiResult<ApiResponse>.Success(ApiResponse.CreateOkReponse(State, request)));

        public void ResetToken() { }
    }

    [Fact]
    public async Task A_late_Z_lock_is_kept_while_the_server_is_away_and_then_reads_as_a_Z_catch_up()
    {
        var server = new LockServer { State = new SalesLockState { Kind = ESalesLockKind.LateZ, Text = "Z du 12 non fait" } };
        var salesLock = new SalesLockService(new SalesLockApiService(new UniversalApiService(server, NullLogger<UniversalApiService>.Instance)));

        await salesLock.RefreshAsync();
        Assert.False(salesLock.NewSaleAllowed);
        Assert.Equal("Z du 12 non fait", salesLock.NewSaleRefusal);
        // While the server answers, the late Z refuses new sales with the state's text, but is not
        // yet a catch-up.
        Assert.False(salesLock.IsZCatchUp);

        server.Away = true;
        await salesLock.RefreshAsync();

        // A failed refresh keeps the earlier refusal rather than allowing sales, and marks it as a
        // Z catch-up.
        Assert.False(salesLock.NewSaleAllowed);
        Assert.True(salesLock.IsZCatchUp);
    }
}
