/*
 * Drives the kiosk page where the customer chooses to pay at the kiosk or at the counter. Paying
 * at the kiosk is offered only when the app config enables it and the card terminal is ready.
 * PayAtKiosk checks the machine licence, then terminal readiness, then stops the inactivity timer
 * and opens the payment page. If the customer comes back, OnAppearing restarts that timer.
 * PayAtPos runs a sync workflow on the current order and, on success, records the outcome in the
 * kiosk context and opens the completed page.
 */
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using SelvoLio.Services.Nepting;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Generic;

namespace SelvoLio.ViewModels;

public partial class KioskPaymentModeSelectionViewModel : BaseKioskPageViewModel
{
    /// <summary>
    /// Set only when PayAtKiosk stops the inactivity timer, so OnAppearing knows this page owes a
    /// restart.
    /// </summary>
    private bool _StoppedInactivity = false;

    protected override KioskConfigDialogModel.TabSelection GetInitialConfigTab()
        => KioskConfigDialogModel.TabSelection.PaymentModeSelection;


    public KioskPaymentModeSelectionViewModel(
        ViewModelService viewModelService,
        ConfigChangeTracker configChangeTracker,
        Microsoft.Maui.Dispatching.IDispatcher dispatcher)
        : base(viewModelService, configChangeTracker, dispatcher)
    {
    }

    /// <summary>
    /// Re-evaluated on every read. Without local Nepting it is always true. With it, the value is
    /// false when no INepService is registered or the service is not logged in.
    /// </summary>
    private bool IsPaymentServiceInitialized
    {
        get
        {
            var systemConfiguration = ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration();

            if (systemConfiguration.Options.UseLocalNepting)
            {
                var nepService = ViewModelService.ServiceProvider.GetService<INepService>();
                if (nepService == null || !nepService.IsLoggedIn)
                    return false;
            }

            return true;
        }
    }
        /// <summary>
        /// A null app config yields false.
        /// </summary>
        public bool IsKioskPaymentActive => KioskAppConfig?.IsKioskPaymentActive == true && IsPaymentServiceInitialized;

    [RelayCommand]
    async private Task PayAtKiosk()
    {
        // Checks run in order: licence, then terminal. Either failure shows a message and leaves
        // the timer and page unchanged.
        if (!ViewModelService.PosMachineService.IsValid())
        {
            await ViewModelService.ShowInfoDialog("LICENCE", "Licence ou machine invalide", "Fermer");
            return;
        }

        if (!IsPaymentServiceInitialized)
        {
            await ViewModelService.ShowToastAsync(
                "Le terminal de paiement n'est pas prêt. Veuillez contacter le responsable",
                5000);
            return;
        }

        // The flag is set alongside stopping the timer, so returning to this page restarts it
        // once.
        _StoppedInactivity = true;
        ViewModelService.KioskInactivityTimeoutService.Stop();
        await ViewModelService.GotoAsync("KioskPaymentView", new Dictionary<string, object>
            {
                {"KioskContext",KioskContext},
                {"KioskLaunchContext",KioskLaunchContext }
            }, true);
    }

    [RelayCommand]
    async private Task PayAtPos()
    {
        var vm = new KioskPayAtPosSyncWorkflow(KioskContext.OpSalesOrder, this);
        vm.Run(
            result =>
            {
                if (result == true)
                {
                    // The scenario and print-failure flag are stored in KioskContext, which is
                    // passed to the completed page.
                    KioskContext.OrderCompletedScenario = EOrderCompletedScenario.PayAtPOS;
                    KioskContext.IsPrintingFailed = vm.PrintFailed;

                    var paras = new Dictionary<string, object>
                    {
                        {"KioskContext",KioskContext},
                        {"KioskLaunchContext",KioskLaunchContext }
                    };

                    // This path stops the timer without setting _StoppedInactivity, so OnAppearing
                    // does not restart it.
                    ViewModelService.KioskInactivityTimeoutService.Stop();
                    ViewModelService.GotoAsync("KioskOrderCompletedView", paras, true);
                }
            });
    }

    public override void OnAppearing()
    {
        base.OnAppearing();
        // The timer is not restarted in config launch mode. The flag is cleared first, so each
        // stop leads to a single restart.
        if (_StoppedInactivity && KioskLaunchContext?.LaunchMode != EKioskLaunchMode.Config)
        {
            _StoppedInactivity = false;
            ViewModelService.KioskInactivityTimeoutService.Start();
        }
    }

    [RelayCommand]
    async private Task GoBackward()
    {
        await ViewModelService.GoBackwardAsync();
    }
}
