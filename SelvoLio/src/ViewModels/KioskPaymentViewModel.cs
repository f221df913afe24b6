/*
 * Runs the kiosk card-payment screen for the current sales order and picks one of two terminal
 * paths from the TPE configuration when the page loads. In the INepService path, one awaited call
 * chain logs in, sends the amount and handles success or failure. In the ConcertV3TpeIp path, the
 * terminal is connected and started on a worker thread, and a one-second dispatcher timer then
 * polls its status. Both paths pass an accepted payment to AddPayment, which records it on the
 * order and runs the sync workflow. That workflow's callback chooses fallback, full or
 * order-number printing and then opens the order completed view. Failures show a translated status
 * and go back, and OnDisappearing stops the timer and releases the terminal.
 */
using System;
using System.Collections.Generic;
using SelvoLio.BusinessServices;
using SelvoLio.Services;
using SelvoLio.Services.Nepting;
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Peripherics.Tpe;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

[QueryProperty(nameof(KioskContext), "KioskContext")]
[QueryProperty(nameof(KioskLaunchContext), "KioskLaunchContext")]
public partial class KioskPaymentViewModel : BaseKioskPageViewModel
{
    /// <summary>
    /// Created in the constructor and used only to warn when the terminal's final amount differs
    /// from the requested one.
    /// </summary>
    private Microsoft.Extensions.Logging.ILogger _Logger;

    protected override KioskConfigDialogModel.TabSelection GetInitialConfigTab() => KioskConfigDialogModel.TabSelection.Payment;

    /// <summary>
    /// Set from the order's TotalDue in Loaded and converted to whole cents, rounding away from
    /// zero, wherever an amount goes to a terminal.
    /// </summary>
    [ObservableProperty] decimal _PaymentAmount;
    /// <summary>
    /// Text bound to the screen. It is overwritten by translated statuses, by terminal labels
    /// during polling, by interaction prompts and by exception messages.
    /// </summary>
    [ObservableProperty] string _TransactionStatus = "Transaction en cours";
    [ObservableProperty] bool _IsPaymentProcessing;
    [ObservableProperty] string _TotalWithMessage = string.Empty;
    [ObservableProperty] bool _IsDevMode;

    /// <summary>
    /// Set in Loaded from the UseLocalNepting option. It decides which path runs and how
    /// CancelTPETransaction and ForcePayment behave.
    /// </summary>
    bool _IsNeptingMode;
    /// <summary>
    /// May be null when no INepService is registered; StartNeptingPaymentAsync then shows an error
    /// and navigates back.
    /// </summary>
    readonly INepService? _NepService;
    /// <summary>
    /// Non-null only while TransactAsync is awaited, so CancelTPETransaction can tell that a
    /// transaction is running and abort it.
    /// </summary>
    Task<NepTransactionResult>? _TransactionTask;
    /// <summary>
    /// Terminal owned by this view model: created in InitializeTPEAsync, read by the timer and
    /// CompletePayment, and disposed in OnDisappearing.
    /// </summary>
    ConcertV3TpeIp? _ConcertV3TpeIp;
    /// <summary>
    /// Counts timer ticks between status checks, so the terminal is queried on every fourth
    /// one-second tick.
    /// </summary>
    int _TickCount;
    /// <summary>
    /// Exists only in the ConcertV3TpeIp path; it is stopped on a final status, when a payment is
    /// forced, and in OnDisappearing.
    /// </summary>
    Microsoft.Maui.Dispatching.IDispatcherTimer? _PaymentTimer;

    public KioskPaymentViewModel(ViewModelService viewModelService, ConfigChangeTracker configChangeTracker, Microsoft.Maui.Dispatching.IDispatcher dispatcher) : base(viewModelService, configChangeTracker, dispatcher)
    {
        // GetService returns null instead of throwing when the service is not registered, which is
        // why _NepService is nullable.
        _NepService = viewModelService.ServiceProvider.GetService<INepService>();
        _Logger = viewModelService.LoggerFactory.CreateLogger("KioskPaymentViewModel");
    }

    /// <summary>
    /// Rounds to the nearest cent with midpoint away from zero, e.g. 12.345 becomes 1234.5 and then
    /// 1235. Convert.ToInt32 throws if the result exceeds the int range.
    /// </summary>
    public int GetPaymentAmountInCents()
    {
        return Convert.ToInt32(Math.Round(PaymentAmount * 100, MidpointRounding.AwayFromZero));
    }

    string GetCurrentLanguageCode()
    {
        // Any language without a mapping here falls back to "FR", so translations always get a
        // supported code.
        return BusinessContext.Current.CurrentLanguage switch
        {
            EAppLanguage.Francais => "FR",
            EAppLanguage.English => "EN",
            EAppLanguage.Espagnol => "ES",
            EAppLanguage.Allemand => "DE",
            _ => "FR"
        };
    }

    void SetPaymentStatus(EPaymentStatus status)
    {
        TransactionStatus = TranslationService.GetPaymentStatusText(status, GetCurrentLanguageCode());
    }

    /// <summary>
    /// Does nothing without a loaded sales order. The INepService path returns before any timer is
    /// created, so the polling timer exists only for the ConcertV3TpeIp path.
    /// </summary>
    public override async void Loaded()
    {
        base.Loaded();

        if (KioskContext?.OpSalesOrder?.SalesOrder is not null)
        {
            PaymentAmount = KioskContext.OpSalesOrder.SalesOrder.TotalDue;
            // Formats the amount with the current culture's currency format after the configured
            // total label.
            TotalWithMessage = $"{KioskAppearanceConfig.Payment.Total.Text} {PaymentAmount:C}";
            var tpeConfig = ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration();
            _IsNeptingMode = tpeConfig?.Options?.UseLocalNepting == true;

            if (_IsNeptingMode)
            {
                // The whole transaction, including navigation after success or failure, completes
                // inside this call, hence the immediate return.
                await StartNeptingPaymentAsync();
                return;
            }
            else
            {
                // Mode traditionnel : TPE Concert IP
                await InitializeTPEAsync();
            }

            // The timer starts only after InitializeTPEAsync has returned, even if initialization
            // failed. Tick then returns at once while _ConcertV3TpeIp is null, for example when no
            // TCP/IP terminal is configured.
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher is not null)
            {
                _PaymentTimer = dispatcher.CreateTimer();
                _PaymentTimer.Interval = TimeSpan.FromSeconds(1);
                _PaymentTimer.Tick += PaymentTimer_Tick;
                _PaymentTimer.Start();
            }
        }
    }

    /// <summary>
    /// Stops polling before the terminal is released so no later tick touches a disposed terminal.
    /// Nulling both fields makes Tick's guard return early.
    /// </summary>
    public override void OnDisappearing()
    {
        base.OnDisappearing();

        if (_PaymentTimer is not null)
        {
            _PaymentTimer.Stop();
            _PaymentTimer = null;
        }

        if (_ConcertV3TpeIp is not null)
        {
            // Exceptions from Dispose are swallowed so leaving the page always finishes clearing
            // the field.
            try
            {
                _ConcertV3TpeIp.Dispose();
            }
            catch { }
            _ConcertV3TpeIp = null;
        }
    }

    /// <summary>
    /// Only configurations flagged TCP/IP with a non-empty address create a terminal; otherwise
    /// nothing starts and no status is polled. IsPaymentProcessing covers only the
    /// connect-and-start phase and is cleared in finally even on success.
    /// </summary>
    private async Task InitializeTPEAsync()
    {
        IsPaymentProcessing = true;

        try
        {
            var tpeConfig = ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration();

            if (tpeConfig?.Peripheric?.IsTcpIpPeripheric == true && !string.IsNullOrEmpty(tpeConfig.Peripheric.Ip))
            {
                // Utilisation du TPE Concert (V3/V4) via IP
                _ConcertV3TpeIp = new ConcertV3TpeIp(tpeConfig.Peripheric.Ip, tpeConfig.Peripheric.TcpIpPort);

                // Connect and StartTransaction run on the thread pool to keep the UI thread free.
                // An exception thrown there is rethrown at this await and shown by the catch
                // below.
                await Task.Run(async () =>
                {
                    _ConcertV3TpeIp.Connect();

                    // The amount is sent only when the terminal reports SendingAmount right after
                    // connecting; any other status leaves the timer to report it.
                    if (_ConcertV3TpeIp != null && _ConcertV3TpeIp.TransactionStatus == ETpeTransactionStatus.SendingAmount)
                    {
                        int paymentAmountInCents = Convert.ToInt32(Math.Round(PaymentAmount * 100, MidpointRounding.AwayFromZero));
                        var posMachine = ViewModelService.PosMachineService.GetServerPosMachine();

                        if (posMachine is not null)
                        {
                            // The server POS machine's index identifies this till to the terminal.
                            // Without a POS machine no transaction is started.
                            int posNumber = posMachine.PosMachineIndex;
                            _ConcertV3TpeIp.StartTransaction(posNumber, paymentAmountInCents, EConcertTransactionType.Debit,
                                tpeConfig.Options.V3ReceiptPrintByPos, tpeConfig.Options.V3WithLenChars, tpeConfig.Options.ConcertVersion);
                        }
                    }
                });
            }
        }
        catch (Exception ex)
        {
            TransactionStatus = TranslationService.GetPaymentStatusText(EPaymentStatus.Refused, GetCurrentLanguageCode()) + ": " + ex.Message;
        }
        finally
        {
            IsPaymentProcessing = false;
        }
    }

    /// <summary>
    /// Checks status on every fourth tick. Starting at 0, ticks one to three raise the count to 3,
    /// and tick four sees 3 &gt; 2, resets it to 0 and queries the terminal, so checks happen about
    /// every four seconds.
    /// </summary>
    private async void PaymentTimer_Tick(object sender, EventArgs e)
    {
        if (_PaymentTimer == null || _ConcertV3TpeIp == null)
            return;

        if (_TickCount > 2)
        {
            _TickCount = 0;
            // The terminal's own label is shown on every check, so intermediate states appear
            // until a final status is reached.
            TransactionStatus = _ConcertV3TpeIp.GetTransactionStatusLabel();

            if (_ConcertV3TpeIp.TransactionStatus == ETpeTransactionStatus.Accepted)
            {
                // Stopped before the await so no further tick can complete the same payment twice.
                // "CB BORNE" is the payment type name that AddPayment looks up.
                _PaymentTimer.Stop();
                await CompletePayment(PaymentAmount, "CB BORNE");
            }
            else if (_ConcertV3TpeIp.TransactionStatus == ETpeTransactionStatus.Aborded ||
                _ConcertV3TpeIp.TransactionStatus == ETpeTransactionStatus.ArgumentException ||
                _ConcertV3TpeIp.TransactionStatus == ETpeTransactionStatus.Unavailable ||
                _ConcertV3TpeIp.TransactionStatus == ETpeTransactionStatus.Unknown)
            {
                // For these failure statuses the Error text stays on screen for three seconds
                // before navigating back. Any other status keeps polling.
                _PaymentTimer.Stop();
                IsPaymentProcessing = false;
                SetPaymentStatus(EPaymentStatus.Error);
                await Task.Delay(3000);
                await ViewModelService.GoBackwardAsync();
            }
        }
        else
        {
            _TickCount++;
        }
    }

    /// <summary>
    /// Builds the receipt data from the terminal's last response and records the payment. Any
    /// exception, including a FormatException from an AK value that is not valid Base64, ends with
    /// the Refused text plus the message and clears the busy flag.
    /// </summary>
    private async Task CompletePayment(decimal paymentValue, string paymentType)
    {
        try
        {
            string barCode = string.Empty;
            string operationCode = string.Empty; // Plus d'authorisation
            string ak = string.Empty;

            if (_ConcertV3TpeIp?.ReceivedMessageObject != null && _ConcertV3TpeIp.ReceivedMessageObject.ZTs != null && _ConcertV3TpeIp.ReceivedMessageObject.ZTs.Count > 0)
            {
                // Each ZT tag is parsed as a nested message. When several carry an AK field, the
                // last one wins, since each overwrites ak.
                foreach (ConvertV3Tag tag in _ConcertV3TpeIp.ReceivedMessageObject.ZTs)
                {
                    if (ConcertV3Helper.TryParse(tag.Value, out ConcertV3Message message) && !string.IsNullOrEmpty(message.AK.Value))
                    {
                        byte[] resultBytes = Convert.FromBase64String(message.AK.Value);
                        // The decoded AK text is passed to AddPayment as the transaction receipt
                        // commands.
                        ak = System.Text.Encoding.ASCII.GetString(resultBytes);
                    }
                }
            }

            SetPaymentStatus(EPaymentStatus.Success);
            await AddPayment(paymentType, paymentValue, barCode, null, ak);
            IsPaymentProcessing = false;
        }
        catch (Exception ex)
        {
            TransactionStatus = TranslationService.GetPaymentStatusText(EPaymentStatus.Refused, GetCurrentLanguageCode()) + ": " + ex.Message;
            IsPaymentProcessing = false;
        }
    }

    /// <summary>
    /// Resolves the payment type by name, so the name must exist in PaymentTypeService. The type is
    /// dereferenced without a null check.
    /// </summary>
    private async Task AddPayment(string paymentTypeName, decimal paymentValue, string? barCode = null, string? operationCode = null,
            string transactionReceiptCmds = null)
    {
        var paymentType = ViewModelService.PaymentTypeService.GetPaymentTypeByName(paymentTypeName);

        ViewModelService.SalesOrderPaymentService.AddPaymentToSalesOrder(
            KioskContext.OpSalesOrder,
            paymentType.Type,
            paymentValue,
            additionalInfo: null,
            barCode: barCode,
            qty: 1,
            operationCode,
            transactionReceiptCmds);

        // Runs before the send so the sync workflow receives the order after the payment line was
        // added.
        ViewModelService.SalesOrderService.RefreshPropertiesOffline(KioskContext.OpSalesOrder);
        await SalesOrderSendAfterPayment(printReceipt: true, printCBTransaction: true, string.Empty, useDirectSync: true);
    }

    /// <summary>
    /// Nothing is sent, and no navigation follows, when the order or its details are null.
    /// </summary>
    private async Task SalesOrderSendAfterPayment(bool printReceipt, bool printCBTransaction, string sharedPrinterId, bool useDirectSync)
    {
        if (KioskContext != null && KioskContext.OpSalesOrder != null && KioskContext.OpSalesOrder.SalesOrderDetails != null)
        {
            var viewModel = new CashInSyncSalesOrderToServerWorkflow(KioskContext.OpSalesOrder, KioskContext.OpSalesOrder.MergeMode,
                printReceipt, printCBTransaction, sharedPrinterId, this, useDirectSync);

            // Only a true result continues. SyncFailed then decides whether the fallback receipt
            // is printed at once or the usual receipt choice is offered, and each choice stores
            // its receipt text on KioskContext for the printing methods.
            viewModel.Run(async result => 
            {
                if (result == true)
                {
                    KioskContext.OrderCompletedScenario = EOrderCompletedScenario.ValidationCaissierSortieCaisse;

                    if (viewModel.SyncFailed)
                    {
                        KioskContext.IsSynchronisationFailed = true;
                        KioskContext.FallbackReceiptTextItems = viewModel.ReceiptTextItems;
                        await PrintFallbackReceipt();
                    }
                    else
                    {
                        KioskContext.ReceiptTextItems = viewModel.ReceiptTextItems;
                        await ConfirmPrintReceipt();
                    }
                }
            });
        }
    }

    [RelayCommand]
    private void GoBackward()
    {
        ViewModelService.GoBackwardAsync();
    }

    /// <summary>
    /// Developer menu. The Ok button must be confirmed, and only a chosen value of "cancel" or
    /// "force" triggers an action.
    /// </summary>
    [RelayCommand]
    private void ConfirmCancelPayment()
    {
        // Afficher un menu de choix pour dev mode
        var choices = new List<ChoiceItem>
        {
            new ChoiceItem(){ Name = "Annuler le paiement", Value = "cancel" },
            new ChoiceItem(){ Name = "Forcer le paiement", Value = "force" }
        };

        ViewModelService.ShowChoiceDialog(
            "Mode Développement",
            "Choisir une action:",
            "force",
            choices,
            0,
            (dialogResult, selectedChoice) =>
            {
                if (dialogResult is true)
                {
                    if (selectedChoice?.Value == "cancel")
                    {
                        CancelTPETransaction();
                    }
                    else if (selectedChoice?.Value == "force")
                    {
                        ForcePayment();
                    }
                }
            });
    }

    /// <summary>
    /// A running INepService transaction is aborted without awaiting. Otherwise, including that
    /// mode with no transaction in flight, the page simply navigates back.
    /// </summary>
    private void CancelTPETransaction()
    {
        if (_IsNeptingMode && _NepService is not null && _TransactionTask is not null)
        {
            // Mode Nepting : annuler via AbortAsync
            _ = _NepService.AbortAsync();
        }
        else
        {
            // Mode traditionnel
            ViewModelService.GoBackwardAsync();
        }
    }

    /// <summary>
    /// Records a successful payment without an accepted terminal result. The INepService branch
    /// adds a plain "CB BORNE" payment with no terminal data. The other branch stops polling first
    /// and still reads any AK text the terminal already returned.
    /// </summary>
    private async void ForcePayment()
    {
        if (_IsNeptingMode)
        {
            // Mode Nepting : forcer l'acceptation
            SetPaymentStatus(EPaymentStatus.Success);
            await AddPayment("CB BORNE", PaymentAmount);
            IsPaymentProcessing = false;
        }
        else
        {
            // Mode traditionnel
            _PaymentTimer?.Stop();
            SetPaymentStatus(EPaymentStatus.Success);
            await CompletePayment(PaymentAmount, "CB BORNE");
        }
    }

    /// <summary>
    /// Démarre une transaction de paiement via le nouveau service Nepting
    /// </summary>
    private async Task StartNeptingPaymentAsync()
    {
        // Without the service the error text stays visible for three seconds before going back.
        if (_NepService is null)
        {
            TransactionStatus = $"{TranslationService.GetText(ETranslationKey.PaymentStatus_Error, GetCurrentLanguageCode())}: Service unavailable";
            await Task.Delay(3000);
            await ViewModelService.GoBackwardAsync();
            return;
        }

        SetPaymentStatus(EPaymentStatus.InProgress);

        try
        {
            // Logs in with the current POS machine index, or 1 when there is none. A failed login
            // shows Refused and goes back without starting a transaction.
            var loginResult = await _NepService.EnsureLoggedInAsync(CurrentPosMachine?.PosMachineIndex ?? 1);
            if (!loginResult.IsSuccess)
            {
                SetPaymentStatus(EPaymentStatus.Refused);
                await Task.Delay(3000);
                await ViewModelService.GoBackwardAsync();
                return;
            }

            var posMachine = ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration().Peripheric;
            int paymentAmountInCents = Convert.ToInt32(Math.Round(PaymentAmount * 100, MidpointRounding.AwayFromZero));

            // Twelve digits from local time, two each for year, month, day, hour, minute and
            // second. The same value is used to query the last transaction if the reply is not a
            // success.
            var merchantTransactionId = DateTime.Now.ToString("yyMMddHHmmss");
            var salesOrderId = KioskContext.OpSalesOrder.SalesOrder.SalesOrderId;
            var salesOrderIdString = salesOrderId.ToString();

            // The amount is sent as a cent string, e.g. 12.50 becomes "1250". PosNumber pads the
            // index to two digits, so 3 becomes "03", and it defaults to "01".
            var transactionOptions = new NepTransactionOptions
            {
                EftAddress = $"{posMachine.Ip}:{posMachine.TcpIpPort}",
                Type = "Debit", 
                Token = _NepService.Token,
                Amount = paymentAmountInCents.ToString(),
                CurrencyCode = "978", // EUR
                CurrencyFraction = "2",
                CurrencyAlpha = "EUR",
                PosNumber = CurrentPosMachine?.PosMachineIndex.ToString("00") ?? "01",
                MerchantTransactionId = merchantTransactionId,
                MerchantPrivateData = salesOrderIdString,
                MeanOfPayment = "Carte",
                PosCapabilities = "2000000",
                PosEditor = "Brimera",
                PosSolution = "CarréPOS Borne",
                PosVersion = SystemConfig.RenriLiaVersion,
            };

            // Installed before TransactAsync so terminal display prompts reach TransactionStatus,
            // marshalled to the main thread because callbacks may arrive on another thread.
            _NepService.InteractionHandler = new KioskNepInteractionHandler((status) =>
            {
                MainThread.BeginInvokeOnMainThread(() => 
                    TransactionStatus = status);
            });

            SetPaymentStatus(EPaymentStatus.InProgress);
            IsPaymentProcessing = true;

            _TransactionTask = _NepService.TransactAsync(transactionOptions);

            // The task is stored before the await so CancelTPETransaction can abort it while this
            // method waits.
            var txResult = await _TransactionTask;
            KioskContext.NeptingTxResult = txResult;
            _TransactionTask = null;

            // A failed reply is checked against the terminal's last transaction with the same
            // merchant id. If that one succeeded, it replaces the reply, so a payment the terminal
            // accepted is still recorded.
            if (!txResult.IsSuccess)
            {
                var lastResult = await _NepService.LastTransactionAsync(merchantTransactionId);
                if (lastResult.IsSuccess)
                {
                    txResult = lastResult;
                }
            }

            if (txResult.IsSuccess)
            {
                // The final amount is compared as a string and only logged; the payment is still
                // recorded with PaymentAmount.
                if (txResult.PosFinalAmount is not null && txResult.PosFinalAmount != paymentAmountInCents.ToString())
                    _Logger.LogWarning($"[NEP] Montant final ({txResult.PosFinalAmount}) ≠ montant demandé ({paymentAmountInCents})");

                SetPaymentStatus(EPaymentStatus.Success);
                IsPaymentProcessing = false;

                // The card scheme picks the payment type name, with "CB BORNE" as the default. The
                // merchant id goes in as the bar code, the AID as the operation code and the
                // holder ticket as the receipt commands.
                await AddPayment(txResult.ConvertSchemeToPaymentType(txResult.Scheme, "CB BORNE"),
                    PaymentAmount,
                    txResult.MerchantTrsId,
                    txResult.Aid,
                    txResult.HolderTicket ?? string.Empty);
            }
            else
            {
                IsPaymentProcessing = false;

                // Only the status is used here. Title and detail text are rebuilt below for the
                // overlay.
                var (status, _, _) = ResolveNepFailureState(txResult, GetCurrentLanguageCode());
                SetPaymentStatus(status);

                var title = status switch
                {
                    EPaymentStatus.Refused => TranslationService.GetPaymentStatusText(EPaymentStatus.Refused, GetCurrentLanguageCode()),
                    EPaymentStatus.Cancelled => TranslationService.GetPaymentStatusText(EPaymentStatus.Cancelled, GetCurrentLanguageCode()),
                    _ => TranslationService.GetPaymentStatusText(EPaymentStatus.Error, GetCurrentLanguageCode())
                };

                // The detail line comes only from ExtendedCode. ExtendedResult text is not used in
                // this overlay.
                var extendedMessage = txResult.ExtendedCode is not null
                    ? TranslationService.GetNepResultText((int?)txResult.ExtendedCode, GetCurrentLanguageCode())
                    : null;

                await ViewModelService.ShowKioskCancelConfirmationOverlayAsync(
                    KioskContext,
                    KioskAppearanceConfig,
                    EConfirmationScenario.TPEError,
                    extendedMessage,
                    title);

                // Runs after the overlay returns. The holder ticket is printed or displayed, and
                // then the page navigates back.
                await PrintHolderTicket(txResult);
            }
        }
        catch (Exception ex)
        {
            // Covers exceptions from login, transaction and recording alike: show Refused with the
            // message, wait three seconds, go back.
            TransactionStatus = $"{TranslationService.GetPaymentStatusText(EPaymentStatus.Refused, GetCurrentLanguageCode())}: {ex.Message}";

            await Task.Delay(3000);
            await ViewModelService.GoBackwardAsync();
        }
        finally
        {
            // Runs on every exit, including the early return after a failed login, so the busy
            // flag and the in-flight task never outlive this method.
            IsPaymentProcessing = false;
            _TransactionTask = null;
        }
    }

    /// <summary>
    /// Handler pour les interactions Nepting lors d'un paiement
    /// </summary>
    private sealed class KioskNepInteractionHandler : INepInteractionHandler
    {
        private readonly Action<string> _UpdateStatus;

        public KioskNepInteractionHandler(Action<string> updateStatus)
        {
            _UpdateStatus = updateStatus;
        }

        public Task<NepInteractionResponse> OnDisplayAsync(NepInteractionData data)
        {
            if (!string.IsNullOrWhiteSpace(data.Text))
            {
                _UpdateStatus(data.Text);
            }
            return Task.FromResult(NepInteractionResponse.Accept());
        }

        public Task<NepInteractionResponse> OnQuestionAsync(NepInteractionData data)
        {
            return Task.FromResult(NepInteractionResponse.Accept());
        }

        public Task<NepInteractionResponse> OnMenuAsync(NepInteractionData data)
        {
            return Task.FromResult(NepInteractionResponse.WithInput("0"));
        }

        public Task<NepInteractionResponse> OnEntryAsync(NepInteractionData data)
        {
            return Task.FromResult(NepInteractionResponse.WithInput(string.Empty));
        }

        public Task<NepInteractionResponse> OnCardInfoAsync(NepInteractionData data)
        {
            return Task.FromResult(NepInteractionResponse.Accept());
        }
        
    }

    /// <summary>
    /// Determines the payment status and the message to display when a Nepting transaction fails.
    /// </summary>
    /// <returns>
    /// A tuple containing:
    /// <list type="number">
    /// <item>The <see cref="EPaymentStatus"/> to set on the payment screen.</item>
    /// <item>The formatted error message string.</item>
    /// <item>A <c>bool</c> indicating whether the transaction was cancelled by the card holder.</item>
    /// </list>
    /// </returns>
    private (EPaymentStatus Status, string Message, bool CanRetry) ResolveNepFailureState(
        NepTransactionResult txResult, string languageCode)
    {
        bool userCancelled = txResult.GlobalStatus == NepGlobalStatus.Aborted
                          || txResult.ExtendedCode is NepCode.UserAbort;

        var status = txResult.GlobalStatus switch
        {
            NepGlobalStatus.Aborted => EPaymentStatus.Cancelled,
            NepGlobalStatus.Rejected => EPaymentStatus.Refused,
            _ => EPaymentStatus.Error
        };

        var title = TranslationService.GetPaymentStatusText(status, languageCode);

        string? extendedMessage = null;
        
        if (txResult.ExtendedCode is not null)
        {
            extendedMessage = TranslationService.GetNepResultText((int?)txResult.ExtendedCode, languageCode);
        }
        else if (!string.IsNullOrWhiteSpace(txResult.ExtendedResult))
        {
            extendedMessage = txResult.ExtendedResult;
        }

        // The detail goes on a second line only when it is non-blank and differs from the title;
        // otherwise the title alone is returned.
        var statusMessage = !string.IsNullOrWhiteSpace(extendedMessage) && extendedMessage != title
            ? $"{title}\n{extendedMessage}"
            : title;

        return (status, statusMessage, userCancelled);
    }

    /// <summary>
    /// Prints the terminal's holder ticket as small left-aligned text. A failed print shows it on
    /// screen instead; a successful one waits three seconds and goes back, because this follows a
    /// failed payment.
    /// </summary>
    public async Task PrintHolderTicket(NepTransactionResult txResult)
    {
        var textItems = TextItemsHelperForApp.Default.GetTextItemsForText(txResult.HolderTicket, 28, ETextAlignment.Left, 
            fontSize: EFontSize.SMALLER_NORMAL, fontWeight: EFontWeight.NORMAL, fontStyle: EFontStyle.REGULAR);

        var workflow = new PrintOnReceiptPrinterWorkflow(textItems, this);

        workflow.Run(async (result) =>
        {
            if (result == false)
            {
                await DisplayHolderTicket(textItems, txResult);
            }
            else
            {
                await Task.Delay(3000);
                await ViewModelService.GoBackwardAsync();
            }
        });
    }

    /// <summary>
    /// Called when the sales order sync fails after a card payment has already been accepted.
    /// Prints the fallback receipt then shows the order completed view,
    /// bypassing the normal ConfirmPrintReceipt flow.
    /// </summary>
    public async Task PrintFallbackReceipt()
    {
        var textItems = KioskContext.FallbackReceiptTextItems;
        var workflow = new PrintOnReceiptPrinterWorkflow(textItems, this);

        workflow.Run(async (result) =>
        {
            if (result == false)
            {
                await DisplayReceipt(textItems);
            }
            else
            {
                await GotoOrderCompletedAsync();
            }
        });
    }

    /// <summary>
    /// When the final terminal amount is 15000 cents or more, the full receipt prints without
    /// asking, e.g. 15000 prints and 14999 asks. NeptingTxResult is set here only by the
    /// INepService path; when it is null the customer is always asked. A true overlay result prints
    /// the full receipt, anything else prints the order number.
    /// </summary>
    public async Task ConfirmPrintReceipt()
    {
        if (KioskContext != null && KioskContext.NeptingTxResult != null && KioskContext.NeptingTxResult.GetFinalPosAmountValueInCts() >= 15000)
        {
            await PrintFullReceipt();
        }
        else 
        {
            var cancel = await ViewModelService.ShowKioskCancelConfirmationOverlayAsync(
                        KioskContext, 
                        KioskAppearanceConfig,
                        EConfirmationScenario.PrintReceiptOrder);

            if (cancel == true)
            {
                await PrintFullReceipt();
            }
            else
            {
                await PrintOrderNumber();
            }
        }
    }

    public async Task PrintOrderNumber()
    {
        // Builds a slip with only the order number for the current POS machine. It goes to the
        // order completed view the same way as the full receipt.
        var textItems = TextItemsHelperForApp.Default.GetTextItemsForKioskOrderNumber(CurrentPosMachine, KioskContext.OpSalesOrder.SalesOrder, false);
        var workflow = new PrintOnReceiptPrinterWorkflow(textItems, this);

        workflow.Run(async (result) =>
        {
            if (result == false)
            {
                await DisplayReceipt(textItems);
            }
            else
            {
                await GotoOrderCompletedAsync();
            }
        });
    }

    public async Task PrintFullReceipt()
    {
        var textItems = KioskContext.ReceiptTextItems;
        var workflow = new PrintOnReceiptPrinterWorkflow(textItems, this);

        workflow.Run(async (result) => 
        {
            if (result == false)
            {
                await DisplayReceipt(textItems);
            }
            else
            {
                await GotoOrderCompletedAsync();
            }
        });
    }

    /// <summary>
    /// Forwards both contexts under the same keys this class's QueryProperty attributes declare.
    /// </summary>
    private async Task GotoOrderCompletedAsync()
    {
        var parameters = new Dictionary<string, object> 
        { 
            { "KioskContext", KioskContext }, 
            { "KioskLaunchContext", KioskLaunchContext} 
        };

        await ViewModelService.GotoAsync(nameof(KioskOrderCompletedView), parameters);
    }

    /// <summary>
    /// Shown when physical printing fails. Closing the dialog always continues to the order
    /// completed view, whatever the dialog result.
    /// </summary>
    private async Task DisplayReceipt(List<TextItem> textItems)
    {
        var textItemsModel = new TextItemsModel();
        textItemsModel.TextItems = textItems;

        await ViewModelService.ShowTextItemsDialog("TICKET DE CAISSE", "L'impression physique a échoué, prenez un photo",
            textItemsModel,
            async (dialogResult) => await GotoOrderCompletedAsync(), 
            false);
    }

    /// <summary>
    /// Unlike DisplayReceipt, closing leads back after three seconds instead of to the order
    /// completed view, since only the failed-payment path shows the holder ticket.
    /// </summary>
    private async Task DisplayHolderTicket(List<TextItem> textItems, NepTransactionResult txResult)
    {
        var textItemsModel = new TextItemsModel();
        textItemsModel.TextItems = textItems;

        await ViewModelService.ShowTextItemsDialog("TICKET CLIENT", "L'impression physique a échoué, prenez un photo",
            textItemsModel,
            async (dialogResult) =>
            {
                await Task.Delay(3000);
                await ViewModelService.GoBackwardAsync();
            });
    }
}
