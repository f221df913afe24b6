/*
 * Runs one EFT transaction exchange on a pool thread. It polls the native library about once per
 * second, hands each terminal interaction to the caller's handler, and answers with an EftResponse
 * that echoes the interaction's type and id. The loop ends when a PosResponse arrives, which
 * becomes a NepTransactionResult holding the named fields plus every raw field. It also ends when
 * a receive returns a negative code, or when cancellation is seen before the next receive. One
 * NepMessage is reused for all receives, while each reply builds its own message and frees it
 * after sending.
 */
using SelvoLio.Services.Nepting;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Services;

/// <summary>
/// Orchestre la boucle d'interaction EFT : ReceiveNepMessage → handler utilisateur → SendNepMessage.
/// </summary>
internal static class NepInteractionLoop
{
    /// <summary>
    /// Each receive waits at most this long, so a cancelled token is noticed within about one
    /// second.
    /// </summary>
    private const int ReceiveTimeoutMs = 1000;

    internal static async Task<NepTransactionResult> RunAsync(
        INepInteractionHandler handler,
        ILogger logger,
        CancellationToken ct)
    {
        // The native calls block, so they run under Task.Run. If the token is already cancelled
        // before the work starts, the returned task is cancelled instead of yielding Failure(-2).
        return await Task.Run(() =>
        {
            // The same native message is passed to every Receive and is freed when the lambda
            // returns by any path.
            using var msg = new NepMessage();

            while (!ct.IsCancellationRequested)
            {
                var rc = msg.Receive(ReceiveTimeoutMs);

                // A negative receive code ends the transaction, and that code becomes the failure
                // result.
                if (rc < 0)
                {
                    logger.LogWarning("ReceiveNepMessage retourné {Code} (<0 = erreur)", rc);
                    return NepTransactionResult.Failure(rc);
                }

                // Zero is treated as nothing received, so the loop checks cancellation again and
                // polls once more.
                if (rc == 0)
                    continue;

                var messageName = msg.GetField("MESSAGE_NAME");

                // PosResponse is the only message name that ends the loop with a result; anything
                // else is handled as an interaction that needs a reply.
                if (messageName == "PosResponse")
                {
                    msg.LogFields(logger, "<<< PosResponse");
                    return ExtractResult(msg);
                }

                // A missing type or id becomes an empty string so the reply can still echo it. An
                // empty type parses to Unknown.
                var messageType = msg.GetField("MESSAGE_TYPE") ?? "";
                var messageId = msg.GetField("MESSAGE_ID") ?? "";
                var interactionType = ParseInteractionType(messageType);

                msg.LogFields(logger, "<<< Interaction");

                // TEXT is read twice: once as a single value for Text, and once through its
                // repeated occurrences for MenuOptions.
                var data = new NepInteractionData
                {
                    Type = interactionType,
                    MessageId = messageId,
                    Text = msg.GetField("TEXT"),
                    Title = msg.GetField("TITLE"),
                    Amount = msg.GetField("AMOUNT"),
                    CardToken = msg.GetField("CARD_TOKEN"),
                    MenuOptions = ExtractMenuOptions(msg)
                };

                // This blocks the pool thread until the handler finishes, so the next receive
                // happens only after this interaction's reply has been sent.
                var response = DispatchInteractionAsync(handler, data, logger).GetAwaiter().GetResult();

                // The reply echoes the raw type string rather than the parsed enum, so Unknown
                // interactions are still answered with the terminal's own type.
                SendEftResponse(messageType, messageId, response, logger);
            }

            // This is reached only when cancellation is seen at the top of the loop, and it
            // reports the code -2.
            return NepTransactionResult.Failure(-2);
        }, ct).ConfigureAwait(false);
    }

    private static async Task<NepInteractionResponse> DispatchInteractionAsync(
        INepInteractionHandler handler,
        NepInteractionData data,
        ILogger logger)
    {
        try
        {
            // PosResult and Unknown fall to the default branch, which accepts them without calling
            // the handler.
            return data.Type switch
            {
                NepInteractionType.PosDisplay => await handler.OnDisplayAsync(data).ConfigureAwait(false),
                NepInteractionType.PosQuestion => await handler.OnQuestionAsync(data).ConfigureAwait(false),
                NepInteractionType.PosMenu => await handler.OnMenuAsync(data).ConfigureAwait(false),
                NepInteractionType.PosEntry => await handler.OnEntryAsync(data).ConfigureAwait(false),
                NepInteractionType.PosInfo or NepInteractionType.CardInfo => await handler.OnCardInfoAsync(data).ConfigureAwait(false),
                _ => NepInteractionResponse.Accept()
            };
        }
        catch (Exception ex)
        {
            // A throwing handler is logged and answered with an accept, so the terminal still gets
            // a reply and the loop carries on.
            logger.LogError(ex, "Erreur handler interaction {Type}", data.Type);
            return NepInteractionResponse.Accept();
        }
    }

    /// <summary>
    /// GLOBAL_STATUS is written as the status's ToString text, while INPUT_TEXT and AMOUNT are
    /// added only when set. If the library refuses a field, SetField throws and RunAsync ends with
    /// that exception.
    /// </summary>
    private static void SendEftResponse(
        string messageType,
        string messageId,
        NepInteractionResponse response,
        ILogger logger)
    {
        using var msg = new NepMessage();

        msg.SetField("MESSAGE_NAME", "EftResponse");
        msg.SetField("MESSAGE_TYPE", messageType);
        msg.SetField("MESSAGE_ID", messageId);
        msg.SetField("GLOBAL_STATUS", response.GlobalStatus.ToString());

        if (response.InputText is not null)
            msg.SetField("INPUT_TEXT", response.InputText);

        if (response.Amount is not null)
            msg.SetField("AMOUNT", response.Amount);

        msg.LogFields(logger, ">>> EftResponse");

        var rc = msg.Send();

        // A failed send is only logged; the loop goes on to the next receive.
        if (rc <= 0)
            logger.LogWarning("SendNepMessage EftResponse retourné {Code} (<=0 = erreur)", rc);
    }

    /// <summary>
    /// Field names are walked by index until the first null, so RawFields holds every field the
    /// message reports. If a name appears twice, its later GetField value overwrites the earlier
    /// one.
    /// </summary>
    private static NepTransactionResult ExtractResult(NepMessage msg)
    {
        var rawFields = new Dictionary<string, string>();
        var i = 0;

        while (true)
        {
            var name = msg.GetFieldNameAt(i);
            if (name is null)
                break;

            var value = msg.GetField(name);
            if (value is not null)
                rawFields[name] = value;

            i++;
        }

        // A missing or non-numeric GLOBAL_STATUS yields 0, because a failed TryParse leaves the
        // out value at 0.
        _ = int.TryParse(msg.GetField("GLOBAL_STATUS"), out var globalStatus);

        // The three Is flags are true only for the exact text "1". For example, "0", "true" or a
        // missing field all give false.
        return new NepTransactionResult
        {
            GlobalStatus = globalStatus,
            Token = msg.GetField("TOKEN"),
            AuthorizationNumber = msg.GetField("AUTHORIZATION_NUMBER"),
            TransactionId = msg.GetField("TRANSACTION_ID"),
            MerchantTicket = msg.GetField("MERCHANT_TICKET"),
            CustomerTicket = msg.GetField("CUSTOMER_TICKET"),
            HolderTicket = msg.GetField("HOLDER_TICKET"),
            CardToken = msg.GetField("CARD_TOKEN"),
            Amount = msg.GetField("AMOUNT"),
            PosFinalAmount = msg.GetField("POS_FINAL_AMOUNT"),
            TipsAmount = msg.GetField("TIPS_AMOUNT"),
            DonationAmount = msg.GetField("DONATION_AMOUNT"),
            MerchantTrsId = msg.GetField("MERCHANT_TRS_ID"),
            MerchantPrivateData = msg.GetField("MERCHANT_PRIVATE_DATA"),
            TestIndicator = msg.GetField("TEST_INDICATOR"),
            SignatureRequired = msg.GetField("SIGNATURE_REQUIRED"),
            Scheme = msg.GetField("SCHEME"),
            EntryMode = msg.GetField("ENTRY_MODE"),
            ApplicationName = msg.GetField("APPLICATION_NAME"),
            AuthResponseCode = msg.GetField("AUTH_RESPONSE_CODE"),
            LocalTimestamp = msg.GetField("LOCAL_TIMESTAMP"),
            MaskedAccountIdentifier = msg.GetField("MASKED_ACCOUNT_IDENTIFIER"),
            ExpirationDate = msg.GetField("EXPIRATION_DATE"),
            Aid = msg.GetField("AID"),
            CardIssuerCountryCode = msg.GetField("CARD_ISSUER_COUNTRY_CODE"),
            ReservationId = msg.GetField("RESERVATION_ID"),
            TrsAdviceIdentifier = msg.GetField("TRS_ADVICE_IDENTIFIER"),
            ExtendedResult = msg.GetField("EXTENDED_RESULT"),
            MerchantLabel = msg.GetField("MERCHANT_LABEL"),
            StoreLabels = ExtractRepeatableField(msg, "STORE_LABEL"),
            CurrencyCode = msg.GetField("CURRENCY_CODE"),
            CurrencyFraction = msg.GetField("CURRENCY_FRACTION"),
            CurrencyAlpha = msg.GetField("CURRENCY_ALPHA"),
            ServiceLabels = ExtractRepeatableField(msg, "SERVICE_LABEL"),
            TerminalSn = msg.GetField("TERMINAL_SN"),
            TrsTypeAllowed = msg.GetField("TRS_TYPE_ALLOWED"),
            OfflineTrsCount = msg.GetField("OFFLINE_TRS_COUNT"),
            OfflineTrsBlocked = msg.GetField("OFFLINE_TRS_BLOCKED"),
            SmsTicket = msg.GetField("SMS_TICKET"),
            InitialDebitTransactionId = msg.GetField("INITIAL_DEBIT_TRS_ID"),
            MopId = msg.GetField("MOP_ID"),
            IsLocalMode = msg.GetField("LOCAL_MODE") == "1",
            IsTrsRecorded = msg.GetField("TRS_RECORDED") == "1",
            IsTrsSettled = msg.GetField("TRS_SETTLED") == "1",
            RawFields = rawFields
        };
    }

    /// <summary>
    /// At most 20 TEXT occurrences are read, stopping at the first null. For example, three
    /// occurrences give a list of three. None gives null rather than an empty list, so handlers can
    /// tell that no menu was sent.
    /// </summary>
    private static IReadOnlyList<string>? ExtractMenuOptions(NepMessage msg)
    {
        var options = new List<string>();

        for (var i = 0; i < 20; i++)
        {
            var option = msg.GetRepeatableField("TEXT", i);
            if (option is null)
                break;

            options.Add(option);
        }

        return options.Count > 0 ? options : null;
    }

    /// <summary>
    /// This has no upper bound and stops at the first missing index. An absent field yields an
    /// empty list, not null.
    /// </summary>
    private static IReadOnlyList<string> ExtractRepeatableField(NepMessage msg, string fieldName)
    {
        var values = new List<string>();
        var i = 0;

        while (true)
        {
            var val = msg.GetRepeatableField(fieldName, i);
            if (val is null)
                break;

            values.Add(val);
            i++;
        }

        return values;
    }

    /// <summary>
    /// Matching is exact and case-sensitive; any other text maps to Unknown.
    /// </summary>
    private static NepInteractionType ParseInteractionType(string messageType) => messageType switch
    {
        "PosDisplay" => NepInteractionType.PosDisplay,
        "PosQuestion" => NepInteractionType.PosQuestion,
        "PosMenu" => NepInteractionType.PosMenu,
        "PosEntry" => NepInteractionType.PosEntry,
        "PosInfo" => NepInteractionType.PosInfo,
        "CardInfo" => NepInteractionType.CardInfo,
        "PosResult" => NepInteractionType.PosResult,
        _ => NepInteractionType.Unknown
    };
}
