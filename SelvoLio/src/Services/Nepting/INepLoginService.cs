/*
 * Login-only view with the same state, login and relogin members and signatures as INepService,
 * but without transactions or the interaction handler.
 */
using System.Threading;
using System.Threading.Tasks;

namespace SelvoLio.Services.Nepting;

/// <summary>
/// Thin facade over the login-related methods of <see cref="INepService"/>.
/// </summary>
public interface INepLoginService
{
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
    /// <summary>
    /// Takes the POS number and the NepCode that prompted the relogin, and returns void rather than
    /// a task, so callers do not await it.
    /// </summary>
    void RequestRelogin(int posNumber, NepCode reason);

    void StartAutoRelogin();
    void StopAutoRelogin();
}
