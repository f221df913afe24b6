/*
 * Lower-level terminal client: beside the transaction calls it offers InitAsync with an EFT
 * address, LoginAsync with NepLoginOptions, logging setup and CloseAsync, and it is
 * IAsyncDisposable. Every operation except ConfigureLogging and CloseAsync returns a
 * NepTransactionResult.
 */
using System.Threading;
using System.Threading.Tasks;

namespace SelvoLio.Services.Nepting;

public interface INepTransactionClient : IAsyncDisposable
{
    INepInteractionHandler? InteractionHandler { get; set; }

    /// <summary>
    /// The default fileSize 1048576 is 1024 × 1024 bytes, which is 1 MiB; logLevel defaults to 3
    /// and fileCount to 5.
    /// </summary>
    void ConfigureLogging(string logPath,
                          int logLevel = 3,
                          uint fileSize = 1048576,   // 1 MB
                          uint fileCount = 5);

    // ─── Lifecycle ─────────────────────────────────────────────────
    Task<NepTransactionResult> InitAsync(string eftAddress, CancellationToken ct = default);

    Task<NepTransactionResult> LoginAsync(NepLoginOptions options, CancellationToken ct = default);

    // ─── Transactions ──────────────────────────────────────────────
    Task<NepTransactionResult> TransactAsync(NepTransactionOptions options, CancellationToken ct = default);
    Task<NepTransactionResult> AbortAsync(CancellationToken ct = default);
    Task<NepTransactionResult> LogoutAsync(CancellationToken ct = default);
    Task<NepTransactionResult> LastTransactionAsync(string merchantTransactionId, CancellationToken ct = default);
    Task<NepTransactionResult> FetchOfflineTransactionsAsync(CancellationToken ct = default);
    Task CloseAsync();

    Task<NepTransactionResult> PingAsync(string eftAddress, CancellationToken ct = default);

}
