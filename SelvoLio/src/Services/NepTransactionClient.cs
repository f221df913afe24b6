/*
 * Drives a payment terminal through the native NepLib calls wrapped by NepPosInterop. InitAsync
 * opens the library for a terminal address, and CloseAsync or DisposeAsync close it only if that
 * init succeeded. Login, transaction, logout, last-transaction and offline-fetch requests each
 * fill a NepMessage through a callback in SendRequestAndLoopAsync, which sends it under a
 * single-slot semaphore and then hands control to NepInteractionLoop with the injected or default
 * handler. Ping and abort skip both the semaphore and the loop, so an abort can go out while a
 * request is still in its loop. Failures come back through NepTransactionResult.Failure with the
 * native code, or -2 for cancellation or lock timeout and -1 for other exceptions.
 */
using SelvoLio.Services.Nepting;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Services;

/// <summary>
/// Wrapper de haut niveau autour de <see cref="NepPosInterop"/> (P/Invoke NepLib.dll).
/// Orchestre le cycle Send → ReadMessage en boucle, appelle l'<see cref="InteractionHandler"/>
/// à chaque interaction TPE, et retourne une <see cref="NepTransactionResult"/> agrégée.
/// </summary>
public sealed class NepTransactionClient(ILogger<NepTransactionClient> logger) : INepTransactionClient, IAsyncDisposable
{
    private readonly ILogger<NepTransactionClient> _Logger = logger;

    // Verrou : NEP est synchrone — une seule transaction à la fois
    private readonly SemaphoreSlim _RequestLock = new(1, 1);

    // Mémorisé pour le PosAbort envoyé depuis un thread différent de la boucle d'envoi
    private string? _CurrentMessageId;

    // Handler injectable : null → handler par défaut
    public INepInteractionHandler? InteractionHandler { get; set; }

    // Handler par défaut réutilisable
    private readonly INepInteractionHandler _DefaultHandler = new NepDefaultInteractionHandler();

    /// <summary>
    /// Set only by InitAsync, true when InitNepLib returns a positive code, and cleared by
    /// CloseAsync. The request methods never check it; it only decides whether CloseAsync calls
    /// CloseNepLib.
    /// </summary>
    private bool _Initialized;

    // ───────────────────────────────────────────────────────
    // Configuration des logs NEP (optionnel — avant InitAsync)
    // ───────────────────────────────────────────────────────

    /// <summary>
    /// Configure le logging NEP natif (chemin, niveau, taille et nombre de fichiers).
    /// </summary>
    public void ConfigureLogging(string logPath, int logLevel = 3, uint fileSize = 1048576u, uint fileCount = 5u)
    {
        // Forwards each setting to the native library in its own call. The default 1048576 is 1024
        // × 1024, and the default file count is 5.
        NepPosInterop.SetLogPath(logPath);
        NepPosInterop.SetLogLevel(logLevel);
        NepPosInterop.SetLogFileSize(fileSize);
        NepPosInterop.SetLogFileCount(fileCount);
    }

    // ───────────────────────────────────────────────────────
    // InitAsync — Initialise la connexion au TPE
    // ───────────────────────────────────────────────────────

    /// <summary>
    /// Initialise NepLib (InitNepLib) pour le TPE à l'adresse donnée.
    /// Un code &lt;= 0 est une erreur.
    /// </summary>
    public async Task<NepTransactionResult> InitAsync(string eftAddress, CancellationToken ct = default)
    {
        // The native call runs on a pool thread so the caller is not blocked. ct can only stop the
        // task before it starts; it cannot interrupt InitNepLib once that call is running.
        var code = await Task.Run(() => NepPosInterop.InitNepLib(eftAddress), ct).ConfigureAwait(false);
        _Initialized = code > 0;
        if (!_Initialized)
        {
            _Logger.LogWarning("InitNepLib retourné {Code} (<=0 = erreur)", code);
        }
        else
        {
            _Logger.LogInformation("InitNepLib OK (code={Code})", code);
        }
        // Success builds a result with GlobalStatus 1 directly, with no interaction loop. A code
        // of 0 or -5, for example, goes to Failure carrying that code.
        return code > 0
            ? new NepTransactionResult { GlobalStatus = 1 }
            : NepTransactionResult.Failure(code);
    }

    /// <summary>
    /// Ferme la connexion TPE si elle a été initialisée.
    /// </summary>
    public async Task CloseAsync()
    {
        // A second CloseAsync or DisposeAsync, or one after a failed init, returns here without
        // calling the native library.
        if (!_Initialized) return;
        var code = await Task.Run(NepPosInterop.CloseNepLib).ConfigureAwait(false);
        if (code <= 0)
        {
            _Logger.LogWarning("CloseNepLib retourné {Code} (<=0 = erreur)", code);
        }
        // The flag is cleared even when CloseNepLib reports an error, so a failed close is never
        // retried by a later CloseAsync.
        _Initialized = false;
    }

    // ───────────────────────────────────────────────────────
    // PingAsync — Teste la connectivité du TPE
    // ───────────────────────────────────────────────────────

    /// <summary>
    /// DoPing(eftAddress) — test de connectivité du TPE, API standalone.
    /// Pas de boucle ReadMessage d'interaction. Un code 0 signifie succès.
    /// </summary>
    public Task<NepTransactionResult> PingAsync(string eftAddress, CancellationToken ct = default)
    {
        return Task.Run(() =>
        {
            var code = NepPosInterop.DoPing(eftAddress);
            // Unlike InitNepLib and send, where a positive code is success, only exactly 0
            // succeeds here, so any positive code is a failure too.
            return code == 0
                ? new NepTransactionResult { GlobalStatus = 1 }
                : NepTransactionResult.Failure(code);
        }, ct);
    }

    // ───────────────────────────────────────────────────────
    // LoginAsync — Authentification et références fixes du TPE
    // ───────────────────────────────────────────────────────
    public Task<NepTransactionResult> LoginAsync(NepLoginOptions options, CancellationToken ct = default)
    {
        // Fields set with SetField are sent even when their option is null or empty, while
        // SetOptional fields are left out. The assignment inside the MESSAGE_ID call stores the
        // new id so AbortAsync can refer to this request.
        return SendRequestAndLoopAsync(msg =>
        {
            msg.SetField("MESSAGE_NAME", "PosRequest");
            msg.SetField("MESSAGE_TYPE", "Login");
            msg.SetField("MESSAGE_ID", _CurrentMessageId = GenerateMessageId());
            msg.SetField("EFT_ADDRESS", options.EftAddress);
            msg.SetField("USER", options.User);
            msg.SetField("PASSWORD", options.Password);
            msg.SetField("WEB_SERVICE_URL", options.WebServiceUrl);
            msg.SetField("MERCHANT_CODE", options.MerchantCode);
            msg.SetField("POS_NUMBER", options.PosNumber);
            SetOptional(msg, "EFT_NUMBER", options.EftNumber);
            SetOptional(msg, "POS_ALIAS", options.PosAlias);
            SetOptional(msg, "CASHIER_ID", options.CashierId);
            SetOptional(msg, "STORE_ID", options.StoreId);
            SetOptional(msg, "TERMINAL_TYPE", options.TerminalType);
            SetOptional(msg, "UPDATE_ACTIVATED", options.UpdateActivated);
            SetOptional(msg, "LOAD_BALANCING_ALGO", options.LoadBalancingAlgo);
            msg.SetField("POS_EDITOR", options.PosEditor);
            msg.SetField("POS_SOLUTION", options.PosSolution);
            msg.SetField("POS_VERSION", options.PosVersion);
            SetOptional(msg, "RUF1", options.Ruf1);
            SetOptional(msg, "RUF2", options.Ruf2);
            SetOptional(msg, "RUF3", options.Ruf3);
        }, ct);
    }

    // ───────────────────────────────────────────────────────
    // TransactAsync — PosTransaction UNIQUE + SubMessageType (paiement/avoir/annulation)
    // ───────────────────────────────────────────────────────
    public Task<NepTransactionResult> TransactAsync(NepTransactionOptions options, CancellationToken ct = default)
    {
        return SendRequestAndLoopAsync(msg =>
        {
            msg.SetField("MESSAGE_NAME", "PosRequest");
            // MESSAGE_TYPE comes from options.Type rather than a literal, so this one method
            // covers whatever variants Type and SUB_MESSAGE_TYPE select. The id is stored for
            // AbortAsync, as in LoginAsync.
            msg.SetField("MESSAGE_TYPE", options.Type);
            msg.SetField("MESSAGE_ID", _CurrentMessageId = GenerateMessageId());
            msg.SetField("EFT_ADDRESS", options.EftAddress);
            msg.SetField("TOKEN", options.Token);
            msg.SetField("AMOUNT", options.Amount);
            msg.SetField("CURRENCY_CODE", options.CurrencyCode);
            msg.SetField("CURRENCY_FRACTION", options.CurrencyFraction);
            msg.SetField("CURRENCY_ALPHA", options.CurrencyAlpha);
            msg.SetField("POS_NUMBER", options.PosNumber);
            SetOptional(msg, "MERCHANT_TRS_ID", options.MerchantTransactionId);
            SetOptional(msg, "EFT_NUMBER", options.EftNumber);
            SetOptional(msg, "STORE_ID", options.StoreId);
            SetOptional(msg, "MEAN_OF_PAYMENT", options.MeanOfPayment);
            SetOptional(msg, "MEAN_OF_PAYMENT_TYPE", options.MeanOfPaymentType);
            SetOptional(msg, "LUNCH_VOUCHER_ELIGIBLE_AMOUNT", options.LunchVoucherEligibleAmount);
            SetOptional(msg, "TIPS_AMOUNT", options.TipsAmount);
            SetOptional(msg, "DONATION_AMOUNT", options.DonationAmount);
            SetOptional(msg, "SERVICE_LABEL", options.ServiceLabel);
            SetOptional(msg, "POS_CAPABILITIES", options.PosCapabilities);
            SetOptional(msg, "SUB_MESSAGE_TYPE", options.SubMessageType);
            SetOptional(msg, "CASHIER_ID", options.CashierId);
            SetOptional(msg, "MERCHANT_PRIVATE_DATA", options.MerchantPrivateData);
            SetOptional(msg, "REF_MERCHANT_TRS_ID", options.RefMerchantTrsId);
            SetOptional(msg, "RESERVATION_ID", options.ReservationId);
            SetOptional(msg, "TRS_ADVICE_IDENTIFIER", options.TrsAdviceIdentifier);
            SetOptional(msg, "ENTRY_MODE_DEACTIVATED", options.EntryModeDeactivated);
            SetOptional(msg, "CARD_TOKEN", options.CardToken);
            SetOptional(msg, "WALLET_DATA", options.WalletData);
            SetOptional(msg, "TICKET_TYPE", options.TicketType);
            SetOptional(msg, "TICKET_FORMAT", options.TicketFormat);
            SetOptional(msg, "USER_LANGUAGE", options.UserLanguage);
            SetOptional(msg, "CUSTOMER_LANGUAGE", options.CustomerLanguage);
            // POS_EDITOR, POS_SOLUTION and POS_VERSION are optional here, whereas LoginAsync
            // always sets them.
            SetOptional(msg, "POS_EDITOR", options.PosEditor);
            SetOptional(msg, "POS_SOLUTION", options.PosSolution);
            SetOptional(msg, "POS_VERSION", options.PosVersion);
            SetOptional(msg, "RUF3", options.Ruf3);
        }, ct);
    }

    // ───────────────────────────────────────────────────────
    // AbortAsync — PosAbort : envoi direct, hors boucle d'interaction
    // ───────────────────────────────────────────────────────
    public Task<NepTransactionResult> AbortAsync(CancellationToken ct = default)
    {
        // Does not take _RequestLock, so it can be sent from another thread while a request holds
        // the lock and its interaction loop is still running.
        return Task.Run(() =>
        {
            using var msg = new NepMessage();
            msg.SetField("MESSAGE_NAME", "PosAbort");
            msg.SetField("MESSAGE_TYPE", "PosAbort");
            // Uses the id stored by the latest LoginAsync or TransactAsync; before either has run
            // it is null and MESSAGE_ID is omitted. Logout, LastTransaction and FetchOfflineTrs
            // set no id, so the stored one stays unchanged.
            SetOptional(msg, "MESSAGE_ID", _CurrentMessageId);
            msg.LogFields(_Logger, ">>> PosAbort");

            int sendCode = msg.Send();
            // Only the send code is checked and no reply is read in this method, so success means
            // only that the message was sent.
            if (sendCode > 0)
            {
                return new NepTransactionResult { GlobalStatus = 1 };
            }

            _Logger.LogWarning("SendNepMessage PosAbort retourné {Code} (<=0 = erreur)", sendCode);
            return NepTransactionResult.Failure(sendCode);
        }, ct);
    }

    // ───────────────────────────────────────────────────────
    // LogoutAsync — Fermeture de la session TPE
    // ───────────────────────────────────────────────────────
    public Task<NepTransactionResult> LogoutAsync(CancellationToken ct = default)
    {
        return SendRequestAndLoopAsync(msg =>
        {
            // Carries neither MESSAGE_ID nor EFT_ADDRESS, unlike LoginAsync and TransactAsync.
            msg.SetField("MESSAGE_NAME", "PosRequest");
            msg.SetField("MESSAGE_TYPE", "Logout");
        }, ct);
    }

    // ───────────────────────────────────────────────────────
    // LastTransactionAsync — Récupère la dernière transaction
    // ───────────────────────────────────────────────────────
    public Task<NepTransactionResult> LastTransactionAsync(
        string merchantTransactionId, CancellationToken ct = default)
    {
        return SendRequestAndLoopAsync(msg =>
        {
            msg.SetField("MESSAGE_NAME", "PosRequest");
            msg.SetField("MESSAGE_TYPE", "LastTransaction");
            // Always set, even when null or empty, because SetField is used here rather than
            // SetOptional.
            msg.SetField("MERCHANT_TRS_ID", merchantTransactionId);
        }, ct);
    }

    // ───────────────────────────────────────────────────────
    // FetchOfflineTransactionsAsync — Récupère les transactions offline
    // ───────────────────────────────────────────────────────
    public Task<NepTransactionResult> FetchOfflineTransactionsAsync(CancellationToken ct = default)
    {
        return SendRequestAndLoopAsync(msg =>
        {
            msg.SetField("MESSAGE_NAME", "PosRequest");
            msg.SetField("MESSAGE_TYPE", "FetchOfflineTrs");
        }, ct);
    }

    /// <inheritdoc />
    public async ValueTask DisposeAsync()
    {
        // Delegates to CloseAsync, which does nothing if InitAsync never succeeded.
        await CloseAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Pattern commun : construit le message via le callback, l'envoie, puis lance la boucle interaction.
    /// </summary>
    private async Task<NepTransactionResult> SendRequestAndLoopAsync(
        Action<NepMessage> buildMessage, CancellationToken ct)
    {
        // Timeout unique du lock inter-requêtes : si la requête précédente n'a pas rendu la main,
        // on abandonne (code -2) plutôt que de bloquer l'UI indéfiniment.
        bool acquired;
        try
        {
            // The semaphore has one slot, so only one request at a time can be between send and
            // the end of its interaction loop. A second caller waits up to S_RequestLockTimeout,
            // three minutes.
            acquired = await _RequestLock.WaitAsync(S_RequestLockTimeout, ct).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Cancellation while waiting means the lock was never taken, so this return must stay
            // outside the try whose finally calls Release.
            _Logger.LogInformation("Opération NEP annulée avant envoi : une requête précédente attendait encore sa réponse");
            return NepTransactionResult.Failure(-2);
        }

        // False means the wait timed out without taking the lock. Returning before the try keeps
        // the finally from releasing a slot this call never got; on a SemaphoreSlim(1,1) whose
        // count is already 1, that Release would throw SemaphoreFullException.
        if (!acquired)
        {
            _Logger.LogWarning("Requête NEP abandonnée : la précédente attend sa réponse depuis plus de {Minutes} min",
                S_RequestLockTimeout.TotalMinutes);
            return NepTransactionResult.Failure(-2);
        }

        try
        {
            // The using spans the awaited loop below, so the message is disposed only after the
            // interaction loop returns or throws.
            using var txMsg = new NepMessage();
            // The builder runs while the lock is held, so _CurrentMessageId is replaced only by
            // the request that owns the lock.
            buildMessage(txMsg);
            txMsg.LogFields(_Logger, ">>> PosRequest");

            int sendCode = txMsg.Send();
            // A send code of 0 or below stops here before any loop, and that native code is
            // returned unchanged.
            if (sendCode <= 0)
            {
                _Logger.LogWarning("SendNepMessage retourné {Code} (<=0 = erreur)", sendCode);
                return NepTransactionResult.Failure(sendCode);
            }

            // The handler is resolved on each request, so a new InteractionHandler takes effect on
            // the next call; null falls back to the shared default instance.
            return await NepInteractionLoop.RunAsync(
                InteractionHandler ?? _DefaultHandler, _Logger, ct).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            _Logger.LogInformation("Opération NEP annulée");
            // Cancellation during send or the loop gives -2, the same code as a lock timeout.
            return NepTransactionResult.Failure(-2);
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "Erreur SendRequestAndLoopAsync");
            // Any other exception, whether from the builder, send or loop, is logged and turned
            // into -1 rather than propagated.
            return NepTransactionResult.Failure(-1);
        }
        finally
        {
            // Reached only after a successful acquire, on every exit from the try, including the
            // early send failure and both catches.
            _RequestLock.Release();
        }
    }

    /// <summary>
    /// Uses local time as hours, minutes, seconds and milliseconds, so 14:05:09.123 gives
    /// "140509123". The value repeats each day, and two calls in the same millisecond get the same
    /// id.
    /// </summary>
    private static string GenerateMessageId() => DateTime.Now.ToString("HHmmssfff");

    /// <summary>
    /// Timeout unique du lock inter-requêtes.
    /// </summary>
    private static readonly TimeSpan S_RequestLockTimeout = TimeSpan.FromMinutes(3);

    /// <summary>N'ajoute le champ que s'il a une valeur. Sans effet sur une chaîne vide / null.</summary>
    private static void SetOptional(NepMessage msg, string field, string? value)
    {
        // IsNullOrEmpty lets a whitespace-only value such as " " through, so it is still sent.
        if (!string.IsNullOrEmpty(value)) msg.SetField(field, value);
    }
}
