/*
 * Runs a card-payment overlay that debits a fixed amount through a payment terminal and reports
 * the outcome once, through the callback. The constructor picks a path from the terminal
 * configuration. One path runs a Nepting service transaction asynchronously. The other connects a
 * TCP/IP V3 terminal on a background task and then polls its status with a timer. Other protocols
 * only show an unavailable message. Both paths end in Close, which is guarded by _IsClosed, so the
 * callback runs at most once, after the terminal is disposed; unknown results or errors keep the
 * overlay open with a code-protected manual validation instead.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using SelvoLio.Services.Nepting;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;
using Brimera.Peripherics;
using Brimera.Peripherics.Tpe;
using RenriLia.Plus.ApiClient;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Services;
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using Brimera.ZalneRex.Agent.Contracts;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;


namespace SelvoLio.ViewModels
{
    public partial class CreditCardTransactionOverlayViewModel : BaseBusinessPageViewModel
    {
        /// <summary>
        /// Invoked only from Close, with the dialog result (true accepted, false refused or
        /// cancelled), the transaction id, whether validation was forced manually, and the customer
        /// ticket.
        /// </summary>
        private readonly Action<bool?, string, bool, string> _Callback;
        private System.Timers.Timer _PollingTimer;
        /// <summary>
        /// Counts 500 ms timer ticks so that only every third tick polls the terminal.
        /// </summary>
        private int _TickCount;
        /// <summary>
        /// Set once by Close and never cleared; every await and handler checks it so that a late
        /// terminal answer cannot close the overlay or change its status a second time.
        /// </summary>
        private bool _IsClosed;

        // Paramètres de transaction
        private readonly decimal _AmountToDebit;
        private readonly string _PaymentType;

        /// <summary>
        /// Kept only while a Nepting transaction can be aborted; Cancel reads it together with
        /// _IsNepTransactionRunning.
        /// </summary>
        private INepService _NepService;
        private bool _IsNepTransactionRunning;
        /// <summary>
        /// Set by Cancel so that a later failed Nepting result is treated as an operator
        /// cancellation rather than an uncertain result.
        /// </summary>
        private bool _IsAbortRequested;

        /// <summary>
        /// Terminal configuration loaded by LoadTpe; its Options decide which protocol path runs
        /// and its Peripheric supplies the IP address and port.
        /// </summary>
        [ObservableProperty] private TpeSystemConfigurationStateManager manager;
        [ObservableProperty] private decimal amountToDebit;
        [ObservableProperty] private string paymentType;
        [ObservableProperty] private string transactionStatus;
        [ObservableProperty] private string transactionId;
        [ObservableProperty] private string clientTicket;
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(ManualValidationCommand))]
        private bool isManualValidationVisible;
        [ObservableProperty] private bool isAborded;
        [ObservableProperty] private bool isAutoEnabled;
        [ObservableProperty] private bool isPolling;
        [ObservableProperty] private bool isTraceMode;
        [ObservableProperty] private ObservableCollection<string> traceMessages = new();

        internal ConcertV3TpeIp ConcertV3TpeIp { get; private set; }
        public ColorPalette ColorPalette { get; }

        private readonly ILogger<CreditCardTransactionOverlayViewModel> _Logger;

        public CreditCardTransactionOverlayViewModel(
            ViewModelService viewModelService,
            decimal amountToDebit,
            string paymentType,
            Action<bool?, string, bool, string> callback,
            ColorPalette colorPalette = null)
            : base(viewModelService)
        {
            // Zero passes this check; only negative amounts are rejected.
            if (amountToDebit < 0)
                throw new ArgumentException("Le montant à débiter doit être positif.", nameof(amountToDebit));

            _AmountToDebit = amountToDebit;
            _PaymentType = paymentType;
            _Callback = callback;
            AmountToDebit = amountToDebit;
            PaymentType = paymentType;
            _Logger = viewModelService.ServiceProvider.GetRequiredService<ILogger<CreditCardTransactionOverlayViewModel>>();
            ColorPalette = colorPalette ?? AppPalette.Current;

            // Starts the terminal work from the constructor, so a connection or transaction may
            // already be running when the view binds.
            LoadTpe();
        }

        private void LoadTpe()
        {
            Manager = ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration();

            // The order of checks matters: Nepting wins over every other flag, and the
            // Yavin/Belorder flags are refused before IsV3 is considered.
            if (Manager.Options.UseLocalNepting)
            {
                // LoadNepting is not awaited; its outcome only shows up through property changes
                // and Close.
                FireAndForget.Forget(LoadNepting(), "LoadTpe");
                return;
            }
            if (Manager.Options.UseLocalYavin || Manager.Options.UseLocalBelorder)
            {
                SetUnavailable("Ce protocole TPE n'est pas disponible sur cette version.",
                               "This terminal protocol is not available in this version.");
                return;
            }
            if (Manager.Options.IsV3) { LoadV3(); return; }

            SetUnavailable("Ce protocole TPE n'est pas disponible sur cette version.",
                           "This terminal protocol is not available in this version.");
        }

        private void LoadV3()
        {
            // Only a TCP/IP terminal with a non-empty IP is supported here; anything else falls to
            // the manual-validation message.
            if (Manager.Peripheric.IsTcpIpPeripheric && !string.IsNullOrEmpty(Manager.Peripheric.Ip))
            {
                ConcertV3TpeIp = new ConcertV3TpeIp(Manager.Peripheric.Ip, Manager.Peripheric.TcpIpPort);
                Task.Factory.StartNew(() =>
                {
                    // Connect blocks, so it runs off the UI thread; the transaction starts only if
                    // the terminal reports SendingAmount once connected.
                    ConcertV3TpeIp.Connect();
                    // Uses the null-conditional because Close may dispose and null the terminal
                    // while this task is still running.
                    if (ConcertV3TpeIp?.TransactionStatus == ETpeTransactionStatus.SendingAmount)
                    {
                        var posMachine = ViewModelService.PosMachineService.GetCurrentPosMachine();
                        ConcertV3TpeIp.StartTransaction(
                            posMachine.PosMachineIndex,
                            ToCents(_AmountToDebit),
                            EConcertTransactionType.Debit,
                            Manager.Options.V3ReceiptPrintByPos,
                            Manager.Options.V3WithLenChars,
                            Manager.Options.ConcertVersion);
                    }
                });
                // Polling starts right away without waiting for Connect, so early polls may read
                // the status of a connection still in progress.
                StartPolling();
            }
            else
            {
                SetUnavailable("Adresse du terminal non configurée.",
                               "Terminal address not configured.");
            }
        }

        private void StartPolling()
        {
            IsPolling = true;
            // Ticks every 500 ms and repeats until StopPolling disposes it.
            _PollingTimer = new System.Timers.Timer(500);
            _PollingTimer.Elapsed += OnPollingTick;
            _PollingTimer.AutoReset = true;
            _PollingTimer.Start();
        }

        private void StopPolling()
        {
            IsPolling = false;
            // StopPolling can be reached several times (status handling, manual validation,
            // Cancel) and before any timer exists, so a null timer is a no-op.
            if (_PollingTimer == null) return;
            _PollingTimer.Stop();
            _PollingTimer.Elapsed -= OnPollingTick;
            _PollingTimer.Dispose();
            _PollingTimer = null;
        }

        private void OnPollingTick(object sender, System.Timers.ElapsedEventArgs e)
        {
            _TickCount++;
            // Ticks 1 and 2 return; tick 3 resets the count and polls, so the terminal is read
            // about every 1.5 s.
            if (_TickCount <= 2) return;
            _TickCount = 0;
            // The timer fires on a worker thread; bound properties and Close are updated on the
            // main thread.
            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(PollTpeStatus);
        }

        private void PollTpeStatus()
        {
            // Null once the terminal has been disposed by Close, in which case a queued poll does
            // nothing.
            if (ConcertV3TpeIp != null)
            {
                TransactionStatus = ConcertV3TpeIp.GetTransactionStatusLabel();
                HandleStatus(ConcertV3TpeIp.TransactionStatus);
            }
        }

        /// <summary>
        /// Only Accepted, Aborded/ArgumentException and Unknown/Unavailable stop polling; any other
        /// status leaves the timer running for the next poll.
        /// </summary>
        private void HandleStatus(ETpeTransactionStatus status,
                                  Action onAccepted = null,
                                  Action onTimeout = null)
        {
            switch (status)
            {
                case ETpeTransactionStatus.Accepted:
                    StopPolling();
                    onAccepted?.Invoke();
                    // StopPolling runs before Close so no further tick can act on a disposed
                    // terminal.
                    Close(true, manual: false);
                    break;
                case ETpeTransactionStatus.Aborded:
                case ETpeTransactionStatus.ArgumentException:
                    StopPolling();
                    IsAborded = true;
                    Close(false, manual: false);
                    break;
                // These statuses leave the overlay open and hand the decision to the operator
                // through manual validation.
                case ETpeTransactionStatus.Unknown:
                case ETpeTransactionStatus.Unavailable:
                    StopPolling();
                    IsManualValidationVisible = true;
                    break;
                default:
                    onTimeout?.Invoke();
                    break;
            }
        }

        /// <summary>
        /// _IsClosed changes do not refresh the command, so the handler re-checks this condition
        /// itself.
        /// </summary>
        private bool CanManuallyValidate() => IsManualValidationVisible && !_IsClosed;

        [RelayCommand(CanExecute = nameof(CanManuallyValidate))]
        private async Task ManualValidationAsync()
        {
            if (!CanManuallyValidate()) return;

            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.Francais;
            var options = ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager().Options;
            // Asks for a security code according to the manual card-validation security option;
            // the dialog prompt follows the current language.
            bool ok = await new SecurityCheckWorkflow(
                this,
                french ? "ENTRER LE CODE POUR FORCER LA VALIDATION"
                       : "ENTER CODE TO FORCE VALIDATION",
                null,
                new[] { new SecurityRequirement(Lock: new FunctionSecurityLock(
                    options.IsManualCBValidationSecured, ESecurityCodeCheck.CreditCardFunction, null)) },
                false).RunAsync();

            // The overlay can close while the code dialog is open, for example when a polled
            // status arrives, so _IsClosed is checked again after the await.
            if (!ok || _IsClosed) return;

            StopPolling();
            // Reports success with manual set to true; no transaction id or ticket is attached
            // unless the Nepting path had already set them.
            Close(true, manual: true);
        }

        [RelayCommand]
        private void Cancel()
        {
            // A running Android Nepting transaction is only asked to abort; the overlay stays open
            // and LoadNepting closes it once TransactAsync returns.
            if (OperatingSystem.IsAndroid() && _IsNepTransactionRunning && _NepService != null)
            {
                _IsAbortRequested = true;
                // The abort task is discarded; its result is not observed here.
                _ = _NepService.AbortAsync();
                return;
            }

            StopPolling();
            Close(false, manual: false);
        }

        [RelayCommand]
        private void RefreshTrace()
        {
        }

        private void Close(bool? dialogResult, bool manual)
        {
            // Makes Close idempotent so the callback runs once even when a status, Cancel and
            // manual validation race.
            if (_IsClosed) return;
            _IsClosed = true;
            // Hides the manual validation button and, through the attribute on the field, disables
            // its command.
            IsManualValidationVisible = false;
            DisposeTpe();
            _Callback(dialogResult, TransactionId, manual, ClientTicket);
        }

        private void DisposeTpe()
        {
            // A failing Dispose is only logged so that the callback below still runs.
            try
            {
                ConcertV3TpeIp?.Dispose();
                ConcertV3TpeIp = null;
            }
            catch (Exception ex) { _Logger.LogError(ex, "Error disposing TPE"); }
        }

        /// <summary>
        /// Rounds half away from zero: 12.345 gives 1234.5, then 1235 cents; amounts beyond the
        /// Int32 range make Convert.ToInt32 throw.
        /// </summary>
        private static int ToCents(decimal amount)
            => Convert.ToInt32(Math.Round(amount * 100, MidpointRounding.AwayFromZero));

        private async Task LoadNepting()
        {
            // Optional service: a missing registration leaves the overlay open with manual
            // validation instead of throwing.
            var nepService = ViewModelService.ServiceProvider.GetService<INepService>();
            if (nepService == null)
            {
                SetUnavailable("Service Nepting indisponible.", "Nepting service unavailable.");
                return;
            }
            TransactionStatus = "Initialisation Nepting...";

            try
            {
                var posMachine = ViewModelService.PosMachineService.GetCurrentPosMachine();
                // Without a current POS machine, index 1 is used for login and relogin, and "01"
                // for the POS number.
                var login = await nepService.EnsureLoggedInAsync(posMachine?.PosMachineIndex ?? 1);
                // Each await is followed by a _IsClosed check because manual validation or Cancel
                // may have closed the overlay meanwhile.
                if (_IsClosed) return;
                if (!login.IsSuccess)
                {
                    // A failed regular login is retried once with a forced login before giving up.
                    login = await nepService.ForceLoginAsync(posMachine?.PosMachineIndex ?? 1, true);
                    if (!login.IsSuccess)
                    {
                        SetUnavailable("Erreur de connexion Nepting.", "Nepting connection error.");
                        return;
                    }
                }
                if (_IsClosed) return;

                var peripheric = Manager.Peripheric;
                int amountInCents = ToCents(_AmountToDebit);
                // Built from local time to the second, e.g. 25 Mar 14:03:09 gives a string like
                // yyMMddHHmmss; it is reused below to match the last-transaction query to this
                // request.
                var merchantTxId = DateTime.Now.ToString("yyMMddHHmmss");
                var options = new NepTransactionOptions
                {
                    EftAddress = $"{peripheric.Ip}:{peripheric.TcpIpPort}",
                    Type = "Debit",
                    Token = nepService.Token,
                    Amount = amountInCents.ToString(),
                    CurrencyCode = TpeCurrency.NumericCode,
                    CurrencyFraction = "2",
                    CurrencyAlpha = TpeCurrency.Alpha,
                    PosNumber = posMachine?.PosMachineIndex.ToString("00") ?? "01",
                    MerchantTransactionId = merchantTxId,
                    MerchantPrivateData = string.Empty,
                    MeanOfPayment = "Carte",
                    PosCapabilities = "2000000",
                    PosEditor = "Brimera",
                    PosSolution = "CarréPOS Borne",
                    PosVersion = SystemConfig.RenriLiaVersion
                };

                // Handler texte pour l'écran d'avancement, puis lancement de la transaction.
                nepService.InteractionHandler = new NepStatusCallbackInteractionHandler(
                    status => Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(
                        () => TransactionStatus = status));

                TransactionStatus = "Présentez carte...";
                // Published before TransactAsync so Cancel can send an abort while the terminal
                // waits for the card.
                _NepService = nepService;
                _IsNepTransactionRunning = true;
                var result = await nepService.TransactAsync(options);
                if (_IsClosed)
                {
                    // L'écran a été fermé (validation manuelle) avant la réponse du TPE :
                    // un paiement accepté est journalisé pour rapprochement.
                    if (result.IsSuccess)
                        _Logger.LogError("Paiement Nepting accepté après la fermeture de l'écran, à rapprocher : merchantTxId={MtxId} authNb={Auth}",
                            result.MerchantTrsId, result.AuthorizationNumber);
                    return;
                }

                // A GlobalStatus of 2 or 3 is handled as an abort and closes immediately with a
                // refused result.
                if (result.GlobalStatus == 2 || result.GlobalStatus == 3)
                {
                    IsAborded = true;
                    Close(false, false);
                    return;
                }
                else if (!result.IsSuccess)
                {
                    // Réponse non concluante : interrogation de la dernière transaction, retenue
                    // seulement si elle correspond à ce merchantTxId.
                    var lastResult = await nepService.LastTransactionAsync(merchantTxId);
                    // Only a last transaction that succeeded for this exact merchantTxId replaces
                    // the inconclusive answer; otherwise the original failure is kept.
                    if (lastResult.IsSuccessFor(merchantTxId)) result = lastResult;
                }

                // Le service mémorise la demande de nouveau Login pour la prochaine transaction.
                if (result.ReloginReason is { } reloginCode)
                {
                    _Logger.LogInformation("[NEP] La transaction demande un nouveau Login (extendedResult={ER})", result.ExtendedResult);
                    nepService.RequestRelogin(posMachine?.PosMachineIndex ?? 1, reloginCode);
                }

                // Cleared before closing so that a later Cancel closes directly instead of sending
                // another abort.
                _IsNepTransactionRunning = false;
                if (_IsClosed) return;
                if (result.IsSuccess)
                {
                    // These values are copied before Close because Close passes them to the
                    // callback.
                    TransactionId = result.TransactionId;
                    ClientTicket = result.CustomerTicket;
                    Close(true, manual: false);
                }
                else
                {
                    // A result with GlobalStatus 2 or 3 again counts as an abort, distinct from
                    // the operator cancellation below.
                    if (result.GlobalStatus == 2 || result.GlobalStatus == 3)
                    {
                        IsAborded = true;
                        Close(false, manual: false);
                    }
                    else if (_IsAbortRequested)
                    {
                        // Bouton « annuler » cliqué mais le TPE n'a pas réagi à
                        // l'ordre d'abort : on conclut à l'annulation opérateur
                        // plutôt qu'à un échec.
                        Close(false, false);
                    }
                    else
                    {
                        // Leaves the overlay open with the terminal's extended result and manual
                        // validation, since the payment may or may not have gone through.
                        SetUnavailable("Résultat incertain : " + result.ExtendedResult,
                                       "Uncertain result: " + result.ExtendedResult);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reset so that Cancel closes the overlay instead of aborting a transaction that
                // has already ended.
                _IsNepTransactionRunning = false;
                _Logger.LogError(ex, "Erreur de transaction Nepting");
                SetUnavailable("Erreur : " + ex.Message, "Error: " + ex.Message);
            }
        }

        private void SetUnavailable(string french, string english)
        {
            // Ignored once closed so a late failure cannot re-show the manual validation button.
            if (_IsClosed) return;
            TransactionStatus = BusinessContext.Current.CurrentLanguage == EAppLanguage.Francais ? french : english;
            // Manual validation (or Cancel) is then the only way to close the overlay.
            IsManualValidationVisible = true;
        }
    }
}
