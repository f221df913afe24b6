/*
 * Keeps a card-payment terminal client logged in. ForceLoginAsync builds options from system
 * configuration, initializes the client when the state calls for it, logs out an existing session,
 * then logs in and records the time and token. EnsureLoggedInAsync reuses a login less than 24
 * hours old or joins a pending relogin. RequestRelogin queues one background relogin of up to
 * three attempts, and StartAutoRelogin runs a 24-hour timer loop that does the same. Every path
 * ends in ForceLoginAsync, which a one-slot semaphore serializes, so State and Token only change
 * under that lock; all timing goes through the injected TimeProvider.
 */
using Microsoft.Extensions.Logging;

using Brimera.ApplicationObjects;
using Brimera.Objects.Services.BusinessServices;

namespace SelvoLio.Services.Nepting;

/// <summary>
/// Gestion du cycle de vie applicatif du login Nepting.
/// Le login doit être effectué avant toute transaction et maintenu valide.
/// L'expiration est fixée à 24h.
/// </summary>
public sealed class NepLoginService : INepLoginService, IDisposable
{
    #region Champs privés

    private readonly INepTransactionClient _NepClient;
    /// <summary>
    /// Source of the terminal address and merchant settings, read again by BuildLoginOptions on
    /// each login.
    /// </summary>
    private readonly SystemConfigurationStateService _ConfigService;
    private readonly ILogger<NepLoginService> _Logger;
    private readonly TimeProvider _TimeProvider;
    /// <summary>
    /// One-slot semaphore that lets only one ForceLoginAsync run at a time, whichever caller
    /// started it.
    /// </summary>
    private readonly SemaphoreSlim _LoginLock = new(1, 1);

    /// <summary>
    /// Age after which IsLoggedIn turns false, and also the period of the auto-relogin timer.
    /// </summary>
    private static readonly TimeSpan S_LoginValidity = TimeSpan.FromHours(24);
    /// <summary>
    /// Base of the auto-relogin backoff, doubled per failed attempt, which gives 5 then 10 minutes.
    /// </summary>
    private static readonly TimeSpan S_RetryDelay = TimeSpan.FromMinutes(5);

    /// <summary>Délai avant re-login lorsque le terminal demande une mise à jour</summary>
    private static readonly TimeSpan S_UpdateReloginDelay = TimeSpan.FromMinutes(1);

    /// <summary>Backoff court entre deux tentatives de re-login</summary>
    private static readonly TimeSpan S_ReloginRetryDelay = TimeSpan.FromSeconds(10);

    /// <summary>Timeout par tentative de re-login</summary>
    internal static readonly TimeSpan LoginAttemptTimeout = TimeSpan.FromMinutes(3);
    /// <summary>
    /// Attempts per relogin round, shared by RequestRelogin's background task and the auto-relogin
    /// loop.
    /// </summary>
    private const int MaxRetryAttempts = 3;

    /// <summary>
    /// Created by StartAutoRelogin and cleared by StopAutoRelogin; a live, uncancelled source is
    /// what IsAutoReloginActive reports.
    /// </summary>
    private CancellationTokenSource? _ReloginCts;
    private PeriodicTimer? _ReloginTimer;
    private Task? _ReloginTask;
    /// <summary>
    /// Lock object that makes the IsReloginPending check and the _PendingRelogin assignment in
    /// RequestRelogin a single step, so two callers cannot both start a relogin.
    /// </summary>
    private readonly object _PendingReloginGate = new();
    /// <summary>
    /// Task of the relogin started by RequestRelogin; while it is still running,
    /// EnsureLoggedInAsync awaits it instead of logging in itself.
    /// </summary>
    private Task<NepTransactionResult>? _PendingRelogin;

    #endregion

    #region Constructeur

    public NepLoginService(
        INepTransactionClient nepClient,
        SystemConfigurationStateService configService,
        ILogger<NepLoginService> logger,
        TimeProvider? timeProvider = null)
    {
        _NepClient = nepClient;
        _ConfigService = configService;
        _Logger = logger;
        // Defaults to the system clock; a test clock drives IsLoggedIn, the delays, the periodic
        // timer and the per-attempt timeouts alike.
        _TimeProvider = timeProvider ?? TimeProvider.System;
    }

    #endregion

    #region INepLoginService - Propriétés

    /// <summary>Numéro du poste (POS) pour le login Nepting</summary>
    public int PosNumber { get; set; } = 1;

    /// <inheritdoc />
    public ENepLoginState State { get; private set; } = ENepLoginState.Uninitialized;

    /// <inheritdoc />
    public bool IsLoggedIn
        => LastLoginUtc is { } last && _TimeProvider.GetUtcNow().UtcDateTime - last < S_LoginValidity;

    /// <inheritdoc />
    public DateTime? LastLoginUtc { get; private set; }

    /// <inheritdoc />
    public string? Token { get; private set; }

    /// <inheritdoc />
    public bool IsAutoReloginActive => _ReloginCts is { IsCancellationRequested: false };

    /// <inheritdoc />
    public DateTime? LastAutoReloginUtc { get; private set; }

    /// <inheritdoc />
    public int AutoReloginCount { get; private set; }

    /// <inheritdoc />
    public bool IsReloginPending => _PendingRelogin is { IsCompleted: false };

    #endregion

    #region INepLoginService - Méthodes publiques

    /// <inheritdoc />
    public async Task<NepTransactionResult> EnsureLoggedInAsync(int posNumber, CancellationToken ct = default)
    {
        // Un nouveau login est en cours : l'attendre
        if (_PendingRelogin is { IsCompleted: false } pending)
        {
            // WaitAsync lets ct cancel only this caller's wait; the pending relogin keeps running
            // and other callers still get its result.
            return await pending.WaitAsync(ct).ConfigureAwait(false);
        }

        // Validity is judged by the age of LastLoginUtc alone, not by State, so a login done 23
        // hours ago answers OK without contacting the terminal.
        if (IsLoggedIn)
        {
            _Logger.LogDebug("Login NEP encore valide (dernier login : {LastLogin})", LastLoginUtc);
            return new NepTransactionResult { GlobalStatus = NepGlobalStatus.OK, Token = Token };
        }

        // With forceInit false, the client is re-initialized only if State shows it never was or a
        // previous step failed.
        return await ForceLoginAsync(posNumber, false, ct).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task<NepTransactionResult> ForceLoginAsync(int posNumber, bool forceInit, CancellationToken ct = default)
    {
        // Acquired before the try, so a cancelled wait throws to the caller without reaching the
        // finally, which would otherwise release a slot never taken.
        await _LoginLock.WaitAsync(ct).ConfigureAwait(false);

        try
        {
            // Also stores posNumber into PosNumber, which the auto-relogin loop reuses.
            NepLoginOptions? options = BuildLoginOptions(posNumber);
            if (options == null)
            {
                _Logger.LogWarning("Configuration Nepting incomplète — login impossible");
                State = ENepLoginState.LoginFailed;
                return NepTransactionResult.Failure(NepGlobalStatus.Err_FailedLogin);
            }

            // Init si nécessaire
            if (State is ENepLoginState.Uninitialized or ENepLoginState.InitFailed or ENepLoginState.LoginFailed or ENepLoginState.LogoutFailed || forceInit)
            {
                // Entered from Uninitialized or any failed state, or when forced. State then
                // becomes Initialized, so the logout step below is skipped and the login runs on
                // the freshly initialized client.
                State = ENepLoginState.Initializing;
                if(forceInit)
                {
                    // Fermer d'abord l'ancienne instance pour forcer sa recréation au prochain Init
                    _Logger.LogInformation("Fermeture du client NEP avant recréation (forceInit)");
                    await _NepClient.CloseAsync().ConfigureAwait(false);
                }
                _Logger.LogInformation("Initialisation du client NEP (EftAddress={Eft})", options.EftAddress);

                var initResult = await _NepClient.InitAsync(options.EftAddress, ct).ConfigureAwait(false);
                if (!initResult.IsSuccess)
                {
                    State = ENepLoginState.InitFailed;
                    _Logger.LogError("InitAsync NEP échoué (code={Code})", initResult.GlobalStatus);
                    // InitFailed makes the next call try init again before logging in.
                    return initResult;
                }

                State = ENepLoginState.Initialized;
            }

            // Déjà logué → logout préalable
            if (State == ENepLoginState.LoggedIn)
            {
                State = ENepLoginState.LoggingOut;
                _Logger.LogInformation("Logout du client NEP (EftAddress={Eft})", options.EftAddress);
                var logoutResult = await _NepClient.LogoutAsync(ct).ConfigureAwait(false);
                if (!logoutResult.IsSuccess)
                {
                    // Restoring LoggedIn means the next call again logs out before logging in.
                    State = ENepLoginState.LoggedIn;
                    _Logger.LogError("LogoutAsync NEP échoué (code={Code})", logoutResult.GlobalStatus);
                    return logoutResult;
                }
                State = ENepLoginState.LoggedOut;
            }

            // Login
            State = ENepLoginState.LoggingIn;
            _Logger.LogInformation("Login NEP en cours (MerchantCode={Merchant}, PosNumber={Pos})", options.MerchantCode, options.PosNumber);

            var result = await _NepClient.LoginAsync(options, ct).ConfigureAwait(false);

            if (result.IsSuccess)
            {
                State = ENepLoginState.LoggedIn;
                // Starts the 24-hour window checked by IsLoggedIn.
                LastLoginUtc = _TimeProvider.GetUtcNow().UtcDateTime;
                Token = result.Token;
                _Logger.LogInformation("Login NEP réussi — Commerçant={Label}, Terminal={Sn}, Services={Services}",
                    result.MerchantLabel, result.TerminalSn, result.ServiceLabel);

                // Warning si TRS dégradée présente
                if (result.OfflineTrsCount is not null and not "0")
                {
                    // The counts come back as text; only null and the exact string "0" count as
                    // none.
                    _Logger.LogWarning("Terminal Nepting : {Count} transaction(s) dégradée(s) en attente",
                        result.OfflineTrsCount);
                }
                if (result.OfflineTrsBlocked is not null and not "0")
                {
                    _Logger.LogWarning("Terminal Nepting : {Count} transaction(s) dégradée(s) BLOQUÉE(S) — manipulation du terminal requise !",
                        result.OfflineTrsBlocked);
                }
            }
            else
            {
                // LastLoginUtc and Token keep their previous values here, while LoginFailed forces
                // an init on the next call.
                State = ENepLoginState.LoginFailed;
                _Logger.LogWarning("Login NEP échoué (code={Code})", result.GlobalStatus);
            }

            return result;
        }
        catch (OperationCanceledException)
        {
            _Logger.LogInformation("Login NEP annulé");
            State = ENepLoginState.LoginFailed;
            // Cancellation inside the try becomes an Err_Aborted result instead of an exception;
            // only a cancelled wait on the lock escapes as OperationCanceledException.
            return NepTransactionResult.Failure(NepGlobalStatus.Err_Aborted);
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "Erreur inattendue lors du login NEP");
            // As for a cancellation, LoginFailed makes the next call re-initialize the client
            // before logging in, whichever step threw.
            State = ENepLoginState.LoginFailed;
            return NepTransactionResult.Failure(NepGlobalStatus.Err_UnexpectedError);
        }
        finally
        {
            // Runs on every exit after the lock was acquired, early returns included.
            _LoginLock.Release();
        }
    }

    /// <inheritdoc />
    public void RequestRelogin(int posNumber, NepCode reason)
    {
        lock (_PendingReloginGate)
        {
            if (IsReloginPending)
            {
                return; // Un seul re-login à la fois
            }

            // Sys_UpdateNeeded waits one minute before the first attempt; any other reason starts
            // at once.
            TimeSpan delay = reason == NepCode.Sys_UpdateNeeded ? S_UpdateReloginDelay : TimeSpan.Zero;
            _Logger.LogInformation("Nouveau login NEP demandé (code {Code}) dans {Delay}", (int)reason, delay);
            // The async method runs synchronously up to its first await, and its task is stored
            // before the gate is released.
            _PendingRelogin = ReloginAfterAsync(posNumber, delay);
        }
    }

    /// <summary>Nouveau login (invalide puis reconnecte le terminal), avec retries</summary>
    private async Task<NepTransactionResult> ReloginAfterAsync(int posNumber, TimeSpan delay)
    {
        // Result returned if an exception escapes before any attempt completes.
        var result = NepTransactionResult.Failure(NepGlobalStatus.Err_UnexpectedError);
        try
        {
            if (delay > TimeSpan.Zero)
            {
                await Task.Delay(delay, _TimeProvider).ConfigureAwait(false);
            }
            for (int attempt = 1; attempt <= MaxRetryAttempts; attempt++)
            {
                using CancellationTokenSource attemptCts = new(LoginAttemptTimeout, _TimeProvider);
                try
                {
                    // Attempt 1 keeps the current client, and attempts 2 and 3 close and
                    // re-initialize it. Each token expires after three minutes; ForceLoginAsync
                    // only lets OperationCanceledException out when that happens while it waits
                    // for the lock, which the catch below handles.
                    result = await ForceLoginAsync(posNumber, attempt > 1, attemptCts.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Tentative expirée : on considère l'échec et on relance
                    result = NepTransactionResult.Failure(NepGlobalStatus.Err_Aborted);
                }
                if (result.IsSuccess)
                {
                    _Logger.LogInformation("Nouveau login NEP réussi (tentative {Attempt}/{Max})", attempt, MaxRetryAttempts);
                    return result;
                }
                _Logger.LogWarning("Nouveau login NEP tentative {Attempt}/{Max} échouée (code={Code} extendedResult={ER})", attempt, MaxRetryAttempts, result.GlobalStatus, result.ExtendedResult);
                if (attempt < MaxRetryAttempts)
                {
                    // The pause before the next attempt is one minute if the terminal asked for an
                    // update and ten seconds otherwise; it takes no token, so nothing can cut it
                    // short.
                    await Task.Delay(result.ExtendedCode == NepCode.Sys_UpdateNeeded ? S_UpdateReloginDelay : S_ReloginRetryDelay, _TimeProvider).ConfigureAwait(false);
                }
            }
        }
        catch (Exception ex)
        {
            // An exception ends the loop early and falls through to the same invalidation as
            // exhausted attempts.
            _Logger.LogError(ex, "Erreur du nouveau login NEP");
        }
        // Invalide le login perdu pour que la caisse refuse le paiement carte avec un message clair
        LastLoginUtc = null;
        _Logger.LogError("Nouveau login NEP échoué après {Max} tentatives : paiement carte indisponible", MaxRetryAttempts);
        return result;
    }

    /// <inheritdoc />
    public void StartAutoRelogin()
    {
        // Stopping first means a repeated call replaces the loop rather than running a second one.
        StopAutoRelogin();

        _ReloginCts = new CancellationTokenSource();
        var ct = _ReloginCts.Token;

        // The first tick comes one validity period after start, not immediately.
        _ReloginTimer = new PeriodicTimer(S_LoginValidity, _TimeProvider);

        // Passing the token to Task.Run keeps the loop from starting if it is cancelled before
        // being scheduled.
        _ReloginTask = Task.Run(async () =>
        {
            _Logger.LogInformation("Timer de re-login NEP démarré (intervalle : {Interval}h)", S_LoginValidity.TotalHours);
            try
            {
                // Returns false once the timer is disposed, which ends the loop; a cancelled token
                // throws instead, caught below.
                while (await _ReloginTimer.WaitForNextTickAsync(ct).ConfigureAwait(false))
                {
                    // Awaited inside the loop, so a slow round, with its backoff delays, postpones
                    // the next wait.
                    await ReloginWithRetryAsync(ct).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                _Logger.LogInformation("Timer de re-login NEP arrêté");
            }
        }, _ReloginCts.Token);
    }

    /// <summary>Re-login périodique avec retries (3 tentatives, backoff), le timer ne recommence qu'au tick suivant</summary>
    private async Task ReloginWithRetryAsync(CancellationToken ct)
    {
        for (int attempt = 1; attempt <= MaxRetryAttempts; attempt++)
        {
            _Logger.LogInformation("Re-login NEP automatique — tentative {Attempt}/{Max}", attempt, MaxRetryAttempts);
            // Uses the PosNumber last stored by BuildLoginOptions, which is 1 until a login sets
            // it.
            var result = await ForceLoginAsync(PosNumber, attempt > 1, ct).ConfigureAwait(false);
            if (result.IsSuccess)
            {
                LastAutoReloginUtc = _TimeProvider.GetUtcNow().UtcDateTime;
                // The counter is incremented inside the log call, so the logged total is the new
                // count.
                _Logger.LogInformation("Re-login NEP automatique réussi (total={Count})", ++AutoReloginCount);
                return;
            }
            _Logger.LogWarning("Re-login NEP tentative {Attempt}/{Max} échouée (code={Code})", attempt, MaxRetryAttempts, result.GlobalStatus);
            if (attempt < MaxRetryAttempts)
            {
                // After attempt 1 fails, 300 s × 1 gives 5 min; after attempt 2, 300 s × 2 gives
                // 10 min; attempt 3 is followed by no delay.
                var delay = TimeSpan.FromSeconds(S_RetryDelay.TotalSeconds * (1 << (attempt - 1))); // 5min, 10min
                _Logger.LogInformation("Prochaine tentative dans {Delay}", delay);
                // Unlike ForceLoginAsync, this delay throws on cancellation, which ends the loop
                // in StartAutoRelogin.
                await Task.Delay(delay, _TimeProvider, ct).ConfigureAwait(false);
            }
        }
        _Logger.LogError("Re-login NEP automatique échoué après {Max} tentatives — le prochain essai aura lieu au prochain tick (24h)", MaxRetryAttempts);
    }

    /// <inheritdoc />
    public void StopAutoRelogin()
    {
        if (_ReloginCts is not null)
        {
            // Cancelled before disposal so the loop sees the cancellation; the loop task is
            // dropped rather than awaited, so it may still be finishing after this returns.
            _ReloginCts.Cancel();
            _ReloginCts.Dispose();
            _ReloginCts = null;
            _ReloginTimer?.Dispose();
            _ReloginTimer = null;
            _ReloginTask = null;
        }
    }

    #endregion

    #region Méthodes privées

    /// <summary>
    /// Returns null when the EFT address, merchant code or web service URL is missing, and on any
    /// exception while reading configuration; ForceLoginAsync turns null into Err_FailedLogin.
    /// </summary>
    private NepLoginOptions? BuildLoginOptions(int posNumber)
    {
        try
        {
            var nepConfig = _ConfigService.GetNeptingSystemConfiguration().Config;
            var hwConfig = _ConfigService.GetTpeSystemConfiguration();

            var eftAddress = $"{hwConfig.Peripheric.Ip}:{hwConfig.Peripheric.TcpIpPort}";

            // Stored before validation, so even a build that returns null updates PosNumber.
            PosNumber = posNumber;

            // Trimming colons and spaces leaves nothing when IP and port both render as empty
            // text: ":" trims to "".
            if (string.IsNullOrWhiteSpace(eftAddress.Trim(':', ' ')))
            {
                _Logger.LogWarning("Aucune adresse EFT configurée (Ip et Port sont vides)");
                return null;
            }

            var webServiceUrl = nepConfig.WebServiceUrl;
            var merchantCode = nepConfig.MerchantCode;

            if (string.IsNullOrWhiteSpace(merchantCode))
            {
                _Logger.LogWarning("MerchantCode non configuré");
                return null;
            }

            if (string.IsNullOrWhiteSpace(webServiceUrl))
            {
                _Logger.LogWarning("WebServiceUrl non configuré");
                return null;
            }

            _Logger.LogInformation("BuildLoginOptions — EftAddress={Eft} MerchantCode={MC} StoreId={SI} PosNumber={PN} TerminalType={TT}",
                eftAddress, merchantCode, nepConfig.StoreId, PosNumber, "25");

            // User and Password are sent empty, and the remaining literal values are the same on
            // every login.
            return new NepLoginOptions
            {
                EftAddress = eftAddress,
                User = string.Empty,
                Password = string.Empty,
                WebServiceUrl = webServiceUrl,
                MerchantCode = merchantCode,
                PosNumber = PosNumber.ToString(),
                StoreId = nepConfig.StoreId,
                TerminalType = "25",
                UpdateActivated = "1",
                LoadBalancingAlgo = "0",
                PosEditor = "Brimera",
                PosSolution = "CarréPOS Borne",
                PosVersion = SystemConfig.AppVersion
            };
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "Erreur lors de la construction des options de login NEP");
            return null;
        }
    }

    #endregion

    #region IDisposable

    /// <inheritdoc />
    public void Dispose()
    {
        // Stops the auto-relogin loop, then disposes the semaphore.
        StopAutoRelogin();
        _LoginLock.Dispose();
    }

    #endregion
}
