/*
 * Runs a card-payment dialog against a payment terminal. On load it reads the terminal
 * configuration. On the IsV3 path with a TCP/IP peripheral, it connects a ConcertV3TpeIp and
 * starts a debit; otherwise it offers manual validation. A one-second dispatcher timer polls the
 * terminal status every fourth tick while IsEnabled is true, then closes the dialog, marks an
 * abort or offers manual validation. Commands report the outcome through Callback, and
 * OnDisappearing stops the timer and disposes the terminal unless IsAuto was set.
 */
using Microsoft.Maui.Dispatching;
using System.Collections.ObjectModel;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Peripherics.Tpe;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

public partial class CreditCartTransactionFormDialogModel : BaseBusinessDialogViewModel
{

    #region Properties

    [ObservableProperty]
    private Microsoft.Maui.Controls.LayoutOptions _verticalOptions;

    [ObservableProperty]
    private bool _optionsVisible;

    [ObservableProperty]
    private TpeSystemConfigurationStateManager _manager;

    [ObservableProperty]
    private bool _isTraceMode;

    /// <summary>
    /// Counts timer ticks since the last status poll; it is reset to 0 after each poll.
    /// </summary>
    private int _TickCount;

    /// <summary>
    /// Held so StopTimer can stop the timer and detach the handler; null when no timer runs.
    /// </summary>
    private IDispatcherTimer? _timer;

    /// <summary>
    /// Receives (true, IsManualValidation) from ManualValidation and (true, false) from
    /// AutoValidation; it may be unset, so every call uses ?.Invoke.
    /// </summary>
    public Action<bool, bool> Callback { get; set; }

    [ObservableProperty]
    private string _transactionId = string.Empty;

    [ObservableProperty]
    private string _clientTicket = string.Empty;

    [ObservableProperty]
    private ObservableCollection<string> _traceMessages = new();

    [ObservableProperty]
    private decimal _amountToDebit;

    [ObservableProperty]
    private string _paymentType;

    [ObservableProperty]
    private bool _isManualValidation;

    private bool _isManualValidationVisible = false;

    public bool IsManualValidationVisible
    {
        get => _isManualValidationVisible;
        set
        {
            // An unchanged value returns early with no notification. Any real change, to true or
            // false, also clears IsAutoEnabled, which raises no notification of its own.
            if (_isManualValidationVisible == value) return;
            _isManualValidationVisible = value;
            OnPropertyChanged();
            IsAutoEnabled = false;
        }
    }

    [ObservableProperty]
    private bool _isAborded;

    [ObservableProperty]
    private string _transactionStatus = String.Empty;

    #endregion Properties

    #region CTOR

    public CreditCartTransactionFormDialogModel(ViewModelService viewModelService, decimal valueToDebit, string paymentType)
        : base(viewModelService)
    {
        // Writes the backing fields directly, so no change notification is raised during
        // construction.
        _amountToDebit = valueToDebit;
        _paymentType = paymentType;
        _verticalOptions = AppDialogPreferences.DialogVerticalOptions;
    }

    #endregion CTOR

    #region Methods

    public override void Loaded()
    {
        base.Loaded();

        IsManualValidation = false;

        Manager = ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration();

        // The options are tested in a fixed order: local Yavin, then local Belorder, then IsV3,
        // then the V2 fallback. Only the first true flag decides the branch.
        if (Manager.Options.UseLocalYavin)
        {
            LoadedYavin();
        }
        else if (Manager.Options.UseLocalBelorder)
        {
            LoadedBelorder();
        }
        else if (Manager.Options.IsV3)
        {
            // LoadedV3 is not awaited, so the timer below is created while the terminal is still
            // connecting.
            FireAndForget.Forget(this.LoadedV3(), nameof(Loaded));
        }
        else
        {
            LoadedV2();
        }

        // Stopping any earlier timer first keeps a repeated Loaded from leaving two handlers
        // ticking.
        StopTimer();
        var timer = Microsoft.Maui.Controls.Application.Current?.Dispatcher.CreateTimer();
        // Without a current Application, no timer exists and the terminal status is never polled.
        if (timer == null) return;
        _timer = timer;
        timer.Interval = TimeSpan.FromSeconds(1);
        timer.Tick += DispatcherTimer_Tick;
        timer.Start();
    }

    private void StopTimer()
    {
        if (_timer == null) return;
        _timer.Stop();
        _timer.Tick -= DispatcherTimer_Tick;
        _timer = null;
    }

    private void LoadedYavin()
    {
    }

    private void LoadedBelorder()
    {
    }

    private async Task LoadedV3()
    {
        if (Manager != null)
        {
            // A connection is made only for a TCP/IP peripheral with a non-empty IP.
            if (Manager.Peripheric.IsTcpIpPeripheric && !String.IsNullOrEmpty(Manager.Peripheric.Ip))
            {
                ConcertV3TpeIp = new ConcertV3TpeIp(Manager.Peripheric.Ip, Manager.Peripheric.TcpIpPort);
                // Connect and StartTransaction run on the thread pool so the UI thread is not
                // blocked.
                await Task.Run(async () =>
                {
                    ConcertV3TpeIp.Connect();
                    // The debit starts only if the terminal reports SendingAmount after Connect.
                    if (ConcertV3TpeIp != null && ConcertV3TpeIp.TransactionStatus == ETpeTransactionStatus.SendingAmount)
                    {
                        // Converts the amount to cents. For example, 12.345 becomes 1234.5, which
                        // rounds away from zero to 1235.
                        int amount = Convert.ToInt32(Math.Round(this.AmountToDebit * 100, MidpointRounding.AwayFromZero));
                        PosMachine posMachine = this.ViewModelService.PosMachineService.GetServerPosMachine();
                        if (posMachine == null)
                        {
                            // With no server POS machine, the dialog closes and no debit is sent.
                            await ViewModelService.CloseDialogAsync();
                            return;
                        }
                        int pos = posMachine.PosMachineIndex;

                        ConcertV3TpeIp.StartTransaction(
                            pos,
                            amount,
                            EConcertTransactionType.Debit,
                            Manager.Options.V3ReceiptPrintByPos,
                            Manager.Options.V3WithLenChars,
                            Manager.Options.ConcertVersion
                            );
                    }
                });
                // This also runs after the lambda returns early, and it is what lets
                // DispatcherTimer_Tick begin polling.
                IsEnabled = true;
            }
            else
            {
                // The popup appears only when the terminal option is active, but manual validation
                // is offered either way.
                if (Manager.Options.IsActive)
                {
                    ViewModelService.ShowPopupAsync("TPE NON PARAMETRE.\nOPERATION MANUELLE ...", 2000, "#323232", "White");
                }
                IsManualValidationVisible = true;
            }
        }
    }

    private void LoadedV2()
    {
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();

        StopTimer();

        // After AutoValidation has set IsAuto, polling state and the terminal connection are left
        // untouched here.
        if (!IsAuto)
        {
            IsEnabled = false;
            try
            {
                if (ConcertV3TpeIp != null)
                {
                    ConcertV3TpeIp.Dispose();
                    ConcertV3TpeIp = null;
                }
            }
            catch (Exception)
            {
                IsEnabled = false;
            }
        }
    }

    #endregion Methods

    #region Private Methods

    protected void DispatcherTimer_Tick(object sender, EventArgs e)
    {
        // While IsEnabled is false, ticks are not even counted, so polling resumes with the count
        // where it stopped.
        if (!IsEnabled)
        {
            return;
        }

        // Ticks 1 to 3 only increment the count; tick 4 polls and resets it, giving one poll about
        // every four seconds.
        if (this._TickCount > 2)
        {
            _TickCount = 0;
            if (this.ConcertV3TpeIp != null)
            {
                TransactionStatus = this.ConcertV3TpeIp.GetTransactionStatusLabel();

                // Accepted stops polling and closes the dialog unless IsAuto is set. Callback is
                // not invoked on this path.
                if (this.ConcertV3TpeIp.TransactionStatus == ETpeTransactionStatus.Accepted)
                {
                    IsEnabled = false;
                    if (!this.IsAuto)
                    {
                        this.ViewModelService.CloseDialogAsync();
                        return;
                    }
                }
                else if (
                    this.ConcertV3TpeIp.TransactionStatus == ETpeTransactionStatus.Aborded
                    || this.ConcertV3TpeIp.TransactionStatus == ETpeTransactionStatus.ArgumentException
                    )
                {
                    IsEnabled = false;
                    // Hiding manual validation here also clears IsAutoEnabled if the visibility
                    // actually changes.
                    IsAborded = true;
                    IsManualValidationVisible = false;
                }
                else if (
                    this.ConcertV3TpeIp.TransactionStatus == ETpeTransactionStatus.Unavailable
                    || this.ConcertV3TpeIp.TransactionStatus == ETpeTransactionStatus.Unknown
                    )
                {
                    // Unavailable or Unknown stops polling and lets the user validate by hand. Any
                    // other status keeps polling with the label updated.
                    IsEnabled = false;
                    IsManualValidationVisible = true;
                }
            }
            return;
        }
        _TickCount++;
        return;
    }

    #endregion Private Methods

    #region Command Methods

    [RelayCommand]
    public void ManualValidation()
    {
        OptionsVisible = false;

        // When manual card validation is secured, the user must confirm first. Only a true answer
        // validates, while false or null shows the popup below.
        if (this.ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager().Options.IsManualCBValidationSecured)
        {
            this.ViewModelService.ShowInfoDialog(
                  $"Attention",
                  $"Cette action sera enregistrée",
                   $"OK",
                  async (value) =>
                  {
                      if (value ?? false)
                      {
                          IsEnabled = false;
                          IsManualValidation = true;

                          // The close is awaited here, so Callback runs after the dialog has
                          // closed.
                          await ViewModelService.CloseDialogAsync();
                          this.Callback?.Invoke(true, IsManualValidation);
                      }
                      else
                      {
                          ViewModelService.ShowPopupAsync("CODE INVALIDE", 2000, "#323232", "White");
                      }
                  });
        }
        else
        {
            IsEnabled = false;
            IsManualValidation = true;

            // The close is not awaited on this path, so Callback may run before the dialog has
            // finished closing.
            ViewModelService.CloseDialogAsync();
            this.Callback?.Invoke(true, IsManualValidation);
        }
    }

    [RelayCommand]
    public async Task RefreshTrace()
    {
    }

    [RelayCommand]
    public void AutoValidation()
    {
        // IsAuto is set before closing so OnDisappearing skips disposing the terminal.
        this.IsAuto = true;
        this.ViewModelService.CloseDialogAsync();
        this.Callback?.Invoke(true, false);
    }

    [RelayCommand]
    public void Options()
    {
        OptionsVisible = !OptionsVisible;
    }

    /// <summary>
    /// Null until LoadedV3 creates it, and set back to null when OnDisappearing disposes it.
    /// </summary>
    internal ConcertV3TpeIp? ConcertV3TpeIp { get; private set; }

    [RelayCommand]
    public void CancelTransaction()
    {
        // Navigates back without invoking Callback.
        ViewModelService.GoBackwardAsync();
    }

    public bool IsAuto { get; set; }

    public bool IsAutoEnabled { get; set; }

    public bool IsAutoFinalizing { get; set; }
    #endregion Command Methods
}
