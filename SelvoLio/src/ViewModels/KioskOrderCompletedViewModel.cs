/*
 * Drives the kiosk's order-completed screen. It chooses status, detail and instruction texts from
 * the appearance config by order-completed scenario and printing outcome. On appearing it starts a
 * countdown that returns to the welcome view, and it can show the receipt overlay. One
 * CancellationTokenSource, shared by StartCountdownAsync, OnDisappearing and GoToWelcome, stops
 * the running countdown.
 */
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

[QueryProperty(nameof(KioskContext), nameof(KioskContext))]
[QueryProperty(nameof(KioskLaunchContext), nameof(KioskLaunchContext))]
[QueryProperty(nameof(ReceiptTextItems), nameof(ReceiptTextItems))]
public partial class KioskOrderCompletedViewModel : BaseKioskPageViewModel
{
    protected override KioskConfigDialogModel.TabSelection GetInitialConfigTab()
        => KioskConfigDialogModel.TabSelection.OrderCompleted;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CountdownText))]
    private int _CountdownSeconds = 30;

    [ObservableProperty]
    private System.Threading.CancellationTokenSource _CountdownCancellation;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasReceiptTextItems))]
    private List<TextItem> _ReceiptTextItems;

    public bool HasReceiptTextItems => ReceiptTextItems?.Count > 0;

    public bool IsPaymentSuccessfull => KioskContext?.OrderCompletedScenario == EOrderCompletedScenario.PaymentSucceeded;

    public bool IsPayAtPos => KioskContext?.OrderCompletedScenario == EOrderCompletedScenario.PayAtPos;

    public KioskOrderCompletedViewModel(ViewModelService viewModelService, ConfigChangeTracker configChangeTracker, Microsoft.Maui.Dispatching.IDispatcher dispatcher)
        : base(viewModelService, configChangeTracker, dispatcher)
    {
    }

    /// <summary>
    /// Every property raised here reads KioskContext, so bindings go stale unless they are raised
    /// again when the context changes.
    /// </summary>
    protected override void InternalOnKioskContextChanged(KioskContext value)
    {
        OnPropertyChanged(nameof(IsPaymentSuccessfull));
        OnPropertyChanged(nameof(IsPayAtPos));
        OnPropertyChanged(nameof(PaymentStatusText));
        OnPropertyChanged(nameof(PaymentStatusDetailText));
        OnPropertyChanged(nameof(InstructionMessageText));
    }

    public string CountdownText
    {
        get
        {
            if (KioskAppearanceConfig is null) return string.Empty;
            // The config text is a format string for the remaining seconds, e.g. "Back in {0} s"
            // with 12 gives "Back in 12 s".
            return string.Format(KioskAppearanceConfig.OrderCompleted.CountdownMessage.Text, CountdownSeconds);
        }
    }

    public string PaymentStatusText
    {
        get
        {
            // A null result means nothing to display until both context and config are available.
            if (KioskContext is null || KioskAppearanceConfig is null) return null;
            if (KioskContext.OrderCompletedScenario == EOrderCompletedScenario.PayAtPos)
                return KioskAppearanceConfig?.OrderCompleted.PayAtPosStatus.Text;
            return KioskAppearanceConfig?.OrderCompleted.SuccessStatus.Text;
        }
    }

    public string PaymentStatusDetailText
    {
        get
        {
            if (KioskContext is null || KioskAppearanceConfig is null) return null;
            if (KioskContext.OrderCompletedScenario == EOrderCompletedScenario.PayAtPos)
                return KioskAppearanceConfig?.OrderCompleted.PayAtPosInstruction.Text;
            // Any scenario other than pay-at-POS has no detail line.
            return null;
        }
    }

    public string InstructionMessageText
    {
        get
        {
            if (KioskContext is null) return null;
            if (KioskAppearanceConfig is null) return null;
            // For pay-at-POS the instruction is shown through PaymentStatusDetailText instead.
            if (KioskContext.OrderCompletedScenario == EOrderCompletedScenario.PayAtPos)
                return null;
            // Only an explicit true selects the printing-failed text; anything else falls back to
            // the success instruction.
            if (KioskContext.IsPrintingFailed == true)
                return KioskAppearanceConfig?.OrderCompleted.PrintingFailedInstruction.Text;
            return KioskAppearanceConfig?.OrderCompleted.SuccessInstruction.Text;
        }
    }

    public override async void OnAppearing()
    {
        base.OnAppearing();
        // As an async void override, the countdown keeps running after OnAppearing returns, until
        // it is cancelled or finishes.
        await StartCountdownAsync();
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();
        // Cancelling interrupts the pending delay, and StartCountdownAsync swallows the resulting
        // exception, so leaving the page never navigates.
        CountdownCancellation?.Cancel();
    }

    private async Task StartCountdownAsync()
    {
        // Any earlier loop is cancelled first so that two loops never decrement the same counter.
        CountdownCancellation?.Cancel();
        CountdownCancellation = new System.Threading.CancellationTokenSource();
        // With 30 seconds, the loop waits 30 one-second delays and then navigates.
        CountdownSeconds = KioskAppearanceConfig?.OrderCompleted.CountdownSeconds ?? 30;
        try
        {
            while (CountdownSeconds > 0)
            {
                await Task.Delay(1000, CountdownCancellation.Token);
                CountdownSeconds--;
            }
            // Reached only when the counter reaches zero without cancellation.
            await GoToWelcome();
        }
        catch (OperationCanceledException) { }
    }

    [RelayCommand]
    private async Task GoToWelcome()
    {
        // When triggered from the UI, this stops the countdown so it cannot navigate a second
        // time.
        CountdownCancellation?.Cancel();
        ViewModelService.KioskInactivityTimeoutService.Stop();
        // Forwards KioskLaunchContext so the welcome view receives the same launch context as a
        // query parameter.
        await ViewModelService.GotoAsync("//KioskWelcomeView", new Dictionary<string, object> { { "KioskLaunchContext", KioskLaunchContext } }, true);
    }

    [RelayCommand]
    private async Task ShowReceipt()
    {
        // Does nothing when the receipt list is null or empty.
        if (HasReceiptTextItems)
        {
            await ViewModelService.ShowReceptOverlayAsync(KioskAppearanceConfig, ReceiptTextItems, null);
        }
    }

    [RelayCommand]
    private Task GoBackward() => ViewModelService.GoBackwardAsync();
}
