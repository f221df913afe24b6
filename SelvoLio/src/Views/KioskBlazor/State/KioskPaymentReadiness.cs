/*
 * Decides whether payment can proceed. It returns false when the terminal step was skipped at
 * launch, and true when the UseLocalNepting option is off. Otherwise it returns true only when an
 * INepService is registered and reports IsLoggedIn.
 */
using Brimera.Objects.Kiosk;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views.KioskBlazor.State;

public static class KioskPaymentReadiness
{
    public static bool IsPaymentServiceInitialized(ViewModelService viewModelService)
    {
        if (KioskLaunchContext.Instance.IsTpeSkipped)
            return false;

        var tpeConfig = viewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration();
        if (!tpeConfig.Options.UseLocalNepting)
            return true;

        return viewModelService.ServiceProvider.GetService<SelvoLio.Services.Nepting.INepService>()?.IsLoggedIn == true;
    }
}
