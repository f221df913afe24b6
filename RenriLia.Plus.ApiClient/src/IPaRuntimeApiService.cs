/*
 * Declares asynchronous operations that query, connect, test, disconnect, overview and
 * test-deposit against a runtime connection.
 */
using RenriLia.Plus.Contracts.Pa;

namespace RenriLia.Plus.ApiClient;

public interface IPaRuntimeApiService
{
    Task<PaRuntimeStatusDto> GetStatusAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// Connecting is the only operation here that returns PaRuntimeConnectDto; test and disconnect
    /// return the plain status type.
    /// </summary>
    Task<PaRuntimeConnectDto> ConnectAsync(CancellationToken cancellationToken = default);
    Task<PaRuntimeStatusDto> TestConnectionAsync(CancellationToken cancellationToken = default);
    Task<PaRuntimeStatusDto> DisconnectAsync(CancellationToken cancellationToken = default);
    Task<PaRuntimeOverviewDto> GetOverviewAsync(CancellationToken cancellationToken = default);

    Task<PaTestDepositResultDto> TestDepositAsync(CancellationToken cancellationToken = default);
}
