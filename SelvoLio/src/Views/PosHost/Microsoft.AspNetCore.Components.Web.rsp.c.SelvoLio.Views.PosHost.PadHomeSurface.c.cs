#pragma warning disable 1591

namespace SelvoLio.Views.PosHost
{
    using global::Brimera.ApplicationObjects;
    using global::SelvoLio.ViewModels;
    using global::SelvoLio.Views.BlazorShared;
    #line default
#if WINDOWS
    [global::WinRT.WinRTRuntimeClassName("Windows.Foundation.IClosable")]
    [global::WinRT.WinRTExposedType(typeof(global::WinRT.RenriLia_KioskVtableClasses.AisanceApp_Views_KioskBlazor_Components_Overlays_KioskMessagePopupOverlayWinRTTypeDetails))]
#endif
    public class PadHomeSurface : global::Microsoft.AspNetCore.Components.ComponentBase, global::System.IDisposable
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
#nullable restore
#line 24 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/PadHomeSurface.razor"
         // The tool view model takes priority over the launcher. Only when neither exists does the
         // default home show, which covers a session that is not ready yet.
         if (Session.LauncherToolViewModel is { } home)
    {
        // Branches are tried in order, and the first match wins. A view model type matching two
        // tests goes to the earlier screen, so reordering changes which screen appears.
        if (home is BOGroupHomeViewModel or BOGroupLaunchViewModel)
        {
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadGroupLauncher>(0);
            __builder.AddComponentParameter(1, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.BasePageViewModel>(home));
            // Keying on the view model makes Blazor build a new component when the tool changes,
            // instead of reusing the old instance with stale state under a new Vm.
            __builder.SetKey(home);
            __builder.CloseComponent();
        }
        else if (home is KioskHomeViewModel kioskHome)
        {
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadKioskHome>(2);
            __builder.AddComponentParameter(3, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.KioskHomeViewModel>(kioskHome));
            __builder.SetKey(kioskHome);
            __builder.CloseComponent();
        }
        else if (home is DeviceInfoViewModel deviceInfo)
        {
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadDeviceInfo>(4);
            __builder.AddComponentParameter(5, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.DeviceInfoViewModel>(deviceInfo));
            __builder.SetKey(deviceInfo);
            __builder.CloseComponent();
        }
        else if (home is SupportHomeViewModel supportHome)
        {
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadSupport>(6);
            __builder.AddComponentParameter(7, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.SupportHomeViewModel>(supportHome));
            __builder.SetKey(supportHome);
            __builder.CloseComponent();
        }
        else if (home is SettingsHomeViewModel or SettingsViewModel or AccountSettingsViewModel or SecuritySettingsViewModel
            or AboutSettingsViewModel or SysAdminSettingsViewModel or TechnicalLogsViewModel or PrintersSettingsViewModel
            or TpeTechAdminViewModel or TimeTrackerConfigSettingsViewModel or TimeTrackerConfigHomeViewModel or PadTypeCodesSettingsViewModel
            or PaxDisplaySettingsViewModel)
        {
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadSettings>(8);
            __builder.AddComponentParameter(9, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.BasePageViewModel>(home));
            __builder.SetKey(home);
            __builder.CloseComponent();
        }
        else if (home is HubPairingViewModel hubPairing)
        {
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadHubPairing>(10);
            __builder.AddComponentParameter(11, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.HubPairingViewModel>(hubPairing));
            __builder.SetKey(hubPairing);
            __builder.CloseComponent();
        }
        else if (home is PadConfigSettingsViewModel configSettings)
        {
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadConfigSettings>(12);
            __builder.AddComponentParameter(13, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.PadConfigSettingsViewModel>(configSettings));
            __builder.SetKey(configSettings);
            __builder.CloseComponent();
        }
        else if (home is CashCounterViewModel cashCounter)
        {
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadScannedCashCounter>(14);
            __builder.AddComponentParameter(15, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.CashCounterViewModel>(cashCounter));
            __builder.SetKey(cashCounter);
            __builder.CloseComponent();
        }
        else if (home is MainTimeTrackingViewModel timeTrackingHome)
        {
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadTimeClockStart>(16);
            __builder.AddComponentParameter(17, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.MainTimeTrackingViewModel>(timeTrackingHome));
            __builder.SetKey(timeTrackingHome);
            __builder.CloseComponent();
        }
        else if (home is TimeTrackingUserLoginViewModel timeLogin && ShowTimeClock)
        {
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadTimeClockLogin>(18);
            __builder.AddComponentParameter(19, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.TimeTrackingUserLoginViewModel>(timeLogin));
            __builder.SetKey(timeLogin);
            __builder.CloseComponent();
        }
        else if (home is TimeTrackingUserHomeViewModel timeUserHome && ShowTimeClock)
        {
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadTimeClockHome>(20);
            __builder.AddComponentParameter(21, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel>(timeUserHome));
            __builder.SetKey(timeUserHome);
            __builder.CloseComponent();
        }
        else
        {
            // Any tool with no dedicated screen lands here, so this must accept any
            // BasePageViewModel.
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadLauncherTool>(22);
            __builder.AddComponentParameter(23, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.BasePageViewModel>(home));
            __builder.SetKey(home);
            __builder.CloseComponent();
        }
    }
    else if (Session.LauncherViewModel is { } launcher)
    {
        // The launcher carries no key, so one PadLauncher instance is reused if the launcher view
        // model is replaced.
        __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadLauncher>(24);
        __builder.AddComponentParameter(25, "Vm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.ViewModels.LaunchViewModel>(launcher));
        __builder.CloseComponent();
    }
    else
    {
        // Session pas encore prête : accueil par défaut.
        __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadHome>(26);
        __builder.CloseComponent();
    }
        }
        #pragma warning restore 1998
#nullable restore
#line 86 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/PadHomeSurface.razor"
       

    /// <summary>
    /// This is injected, and it must be set before OnInitialized, which subscribes to it.
    /// </summary>
    [global::Microsoft.AspNetCore.Components.InjectAttribute] private BlazorHostSession Session { get; set; } = default!;

    // Écrans de pointage : affichés si le pointage est actif, ou avec les dialogues Blazor non vérifiés.
    private static bool ShowTimeClock => SystemConfig.IsCarreTimeTracking || PadDialogHost.BlazorUnverifiedDialogs;

    // La surface se redessine quand l'état de l'hôte change.
    protected override void OnInitialized() { Session.HostStateChanged += OnHostStateChanged; }
    /// <summary>
    /// The host may raise the event off the renderer's dispatcher, so the re-render goes through
    /// InvokeAsync and is not awaited.
    /// </summary>
    private void OnHostStateChanged() { _ = InvokeAsync(StateHasChanged); }
    /// <summary>
    /// Unsubscribing keeps the session from holding this surface after disposal and calling
    /// StateHasChanged on it.
    /// </summary>
    public void Dispose() { Session.HostStateChanged -= OnHostStateChanged; }
#nullable disable
    }
}
#pragma warning restore 1591
