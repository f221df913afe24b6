/*
 * Full terminal service: its login-state, login and relogin members match INepLoginService one for
 * one, and it adds the interaction handler and the transaction calls, each returning a
 * NepTransactionResult. Login here is driven by a POS number rather than by login options, unlike
 * INepTransactionClient.LoginAsync.
 */
using System.Threading;
using System.Threading.Tasks;

namespace SelvoLio.Services.Nepting;

public interface INepService
{
    // ─── Login state ──────────────────────────────────────────────
    ENepLoginState State { get; }
    bool IsLoggedIn { get; }
    DateTime? LastLoginUtc { get; }
    string? Token { get; }

    // ─── Auto-relogin ──────────────────────────────────────────────
    bool IsAutoReloginActive { get; }
    DateTime? LastAutoReloginUtc { get; }
    int AutoReloginCount { get; }

    Task<NepTransactionResult> EnsureLoggedInAsync(int posNumber, CancellationToken ct = default);

    Task<NepTransactionResult> ForceLoginAsync(int posNumber, bool forceInit, CancellationToken ct = default);

    // ─── Event-driven login (triggered by incidents) ───────────────
    bool IsReloginPending { get; }
    void RequestRelogin(int posNumber, NepCode reason);

    void StartAutoRelogin();
    void StopAutoRelogin();

    /// <summary>
    /// Nullable, so a service may run with no handler attached.
    /// </summary>
    INepInteractionHandler? InteractionHandler { get; set; }

    // ─── Transactions (return NepTransactionResult) ────────────────
    Task<NepTransactionResult> TransactAsync(NepTransactionOptions options, CancellationToken ct = default);
    Task<NepTransactionResult> AbortAsync(CancellationToken ct = default);
    /// <summary>
    /// Queries by a merchant transaction id string that the caller supplies.
    /// </summary>
    Task<NepTransactionResult> LastTransactionAsync(string merchantTransactionId, CancellationToken ct = default);
    Task<NepTransactionResult> FetchOfflineTransactionsAsync(CancellationToken ct = default);
    Task<NepTransactionResult> LogoutAsync(CancellationToken ct = default);
    /// <summary>
    /// The only call in this interface that takes an EFT address directly.
    /// </summary>
    Task<NepTransactionResult> PingAsync(string eftAddress, CancellationToken ct = default);
}
