/*
 * Puts one payment facade over a login service and two interchangeable transaction clients. Login
 * state and relogin control pass straight through to the login service. Each transaction call
 * picks its client at that moment from the app-to-app setting: the app-to-app client when it is on
 * and the SDK client otherwise. The interaction handler is always read and written on the SDK
 * client, whichever client is active.
 */
using Brimera.Objects.Services.BusinessServices;

namespace SelvoLio.Services.Nepting;

public sealed class NepService : INepService
{
    private readonly INepLoginService _LoginService;
    private readonly INepTransactionClient _TransactionSDKClient;
    private readonly INepTransactionClient _TransactionAppToAppClient;
    private readonly ISuperSettingsService _SuperSettingsService;

    /// <summary>
    /// Both clients share the INepTransactionClient type, so only parameter position tells them
    /// apart: the second argument becomes the SDK client and the third the app-to-app client.
    /// Swapping them at registration would invert the routing.
    /// </summary>
    public NepService(INepLoginService loginService, INepTransactionClient transactionClient, INepTransactionClient transactionAppToAppClient, ISuperSettingsService superSettingsService)
    {
        _LoginService = loginService;
        _TransactionSDKClient = transactionClient;
        _TransactionAppToAppClient = transactionAppToAppClient;
        _SuperSettingsService = superSettingsService;
    }

    /// <summary>
    /// Evaluated again on every access and never cached, so changing UseAppToAppNepting between a
    /// TransactAsync and a later AbortAsync or LastTransactionAsync sends the later call to the
    /// other client.
    /// </summary>
    private INepTransactionClient ActiveClient => _SuperSettingsService.UseAppToAppNepting ? _TransactionAppToAppClient : _TransactionSDKClient;

    // --------------------------------------------------
    // Login
    // --------------------------------------------------

    public ENepLoginState State => _LoginService.State;

    public bool IsLoggedIn => _LoginService.IsLoggedIn;

    public DateTime? LastLoginUtc => _LoginService.LastLoginUtc;

    public string? Token => _LoginService.Token;

    public bool IsAutoReloginActive => _LoginService.IsAutoReloginActive;

    public DateTime? LastAutoReloginUtc => _LoginService.LastAutoReloginUtc;

    public int AutoReloginCount => _LoginService.AutoReloginCount;

    /// <summary>
    /// Login calls go to the login service directly and do not depend on which transaction client
    /// is active.
    /// </summary>
    public Task<NepTransactionResult> EnsureLoggedInAsync(int posNumber, CancellationToken ct = default) => _LoginService.EnsureLoggedInAsync(posNumber, ct);

    public Task<NepTransactionResult> ForceLoginAsync(int posNumber, bool forceInit, CancellationToken ct = default) => _LoginService.ForceLoginAsync(posNumber, forceInit, ct);

    public bool IsReloginPending => _LoginService.IsReloginPending;

    public void RequestRelogin(int posNumber, NepCode reason) => _LoginService.RequestRelogin(posNumber, reason);

    public void StartAutoRelogin() => _LoginService.StartAutoRelogin();

    public void StopAutoRelogin() => _LoginService.StopAutoRelogin();

    /// <summary>
    /// Bound to the SDK client only, so while app-to-app routing is on, a handler set here sits on
    /// a client that is not receiving transaction calls.
    /// </summary>
    public INepInteractionHandler? InteractionHandler
    {
        get => _TransactionSDKClient.InteractionHandler;
        set => _TransactionSDKClient.InteractionHandler = value;
    }

    // --------------------------------------------------
    // Transaction
    // --------------------------------------------------

    public Task<NepTransactionResult> TransactAsync(NepTransactionOptions options, CancellationToken ct = default) => ActiveClient.TransactAsync(options, ct);

    /// <summary>
    /// Aborting goes to the active client, the same client TransactAsync uses, so it targets the
    /// transaction started through this facade.
    /// </summary>
    public Task<NepTransactionResult> AbortAsync(CancellationToken ct = default) => ActiveClient.AbortAsync(ct);

    /// <summary>
    /// Queries the client that is active at the time of this call, which may differ from the one
    /// that ran the original transaction.
    /// </summary>
    public Task<NepTransactionResult> LastTransactionAsync(string merchantTransactionId, CancellationToken ct = default) => ActiveClient.LastTransactionAsync(merchantTransactionId, ct);

    public Task<NepTransactionResult> FetchOfflineTransactionsAsync(CancellationToken ct = default) => ActiveClient.FetchOfflineTransactionsAsync(ct);

    /// <summary>
    /// Logout is routed to the active transaction client rather than to the login service.
    /// </summary>
    public Task<NepTransactionResult> LogoutAsync(CancellationToken ct = default) => ActiveClient.LogoutAsync(ct);

    public Task<NepTransactionResult> PingAsync(string? eftAddress, CancellationToken ct = default) => ActiveClient.PingAsync(eftAddress, ct);
}
