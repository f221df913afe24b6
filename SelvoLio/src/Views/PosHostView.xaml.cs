/*
 * Hosts the point-of-sale Blazor WebView page and keeps the page lifecycle of four possible
 * screens in step: home, launcher, launcher tool and sale. OnAppearing, OnNavigatedTo and
 * OnDisappearing pick the active screen from the shared BlazorHostSession, with a tool taking
 * precedence over the launcher, then the sale, then home. HostStateChanged raises the same calls
 * when the screen switches in place. The ViewModel fields record which view models have been shown
 * so that they can later be torn down. The back button runs through TryHandleLauncherBack, then
 * the session, then the base page.
 */
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.Extensions.DependencyInjection;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorShared;
using Brimera.ApplicationObjects;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.Infrastructure;
using Brimera.TechnicalServices;
using MudBlazor.Services;
using SelvoLio.Views.BlazorShared.Hosting;
using SelvoLio.Views.PosHost;

namespace SelvoLio.Views;

// Hôte Blazor WebView de la place de vente.
public partial class PosHostView
{
    /// <summary>
    /// Resolved from the service provider on every access rather than stored in a field;
    /// GetRequiredService throws if no MainViewModel is registered.
    /// </summary>
    private MainViewModel _MainViewModel => _Services.GetRequiredService<MainViewModel>();

    private readonly IServiceProvider _Services;
    private readonly BlazorHostSession _Session;
    private readonly PadDialogHost _DialogHost;
    /// <summary>
    /// Set to true in OnAppearing and false in OnDisappearing, and mirrored to the dialog host;
    /// OnHostStateChanged ignores switches while it is false.
    /// </summary>
    private bool _IsOnScreen;

    // Suit le lanceur ou l'outil en cours pour déclencher OnAppearing/Loaded/OnNavigateTo/OnDisappearing
    // au cycle des états.
    private SelvoLio.ViewModels.LaunchViewModel? _LauncherViewModel;
    /// <summary>
    /// Holds the tool that received appearing calls, so ToolDisappearing can stop the timers that
    /// match its type; ToolDisappearing resets it to null.
    /// </summary>
    private SelvoLio.ViewModels.BasePageViewModel? _ToolViewModel;

    // PosOrderViewModel résolu à la demande.
    private SelvoLio.ViewModels.PosOrderViewModel? _ViewModel;
    private SelvoLio.ViewModels.PosOrderViewModel ViewModel
    {
        get
        {
            // The first read also sets BindingContext, so any access binds the page to the sale
            // view model; the disappearing paths read _ViewModel with ?. so that they never force
            // this resolution.
            if (_ViewModel is null)
            {
                StartupTrace.Mark("PosHostView : resolution PosOrderViewModel");
                BindingContext = _ViewModel = _Services.GetRequiredService<PosOrderViewModel>();
                StartupTrace.Mark("PosHostView : PosOrderViewModel resolu");
            }
            return _ViewModel;
        }
    }

    public PosHostView(IServiceProvider services, BlazorHostSession session)
    {
        InitializeComponent();

        _Services = services;
        _Session = session;
        _DialogHost = services.GetRequiredService<PadDialogHost>();
        // Le libellé d'ouverture n'apparaît que si la vente est affichée.
        BootLabel.IsVisible = _Session.IsSaleShown;
        // Subscribed for the lifetime of the view; nothing in this class unsubscribes.
        _Session.HostStateChanged += OnHostStateChanged;
        // Bornes temporelles de l'initialisation du WebView.
        HostWebView.BlazorWebViewInitializing += (_, _) => StartupTrace.Mark("WebView : initialisation");
        HostWebView.BlazorWebViewInitialized += (_, _) =>
        {
            StartupTrace.Mark("WebView : initialisee");
            // Chien de garde du thread UI : ce handler tourne sur le thread principal.
            UiThreadProbe.Start(Dispatcher);
        };
        // Stops the boot spinner once the session reports that the Blazor content has rendered.
        _Session.HostRendered += () => BootRing.IsRunning = false;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        _IsOnScreen = _DialogHost.IsOnScreen = true;
        // L'outil prime sur le lanceur, puis la vente, puis l'accueil.
        if (_Session.LauncherToolViewModel is not null)
            ToolAppearing();
        else if (_Session.LauncherViewModel is not null)
            LauncherAppearing();
        else if (_Session.IsSaleShown)
            SaleAppearing();
        else
            HomeAppearing();
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // Launcher and tool screens already receive OnNavigateTo inside LauncherAppearing and
        // ToolAppearing, so returning here avoids a second call; the sale and home Appearing
        // methods do not call it, so it is supplied below.
        if (_Session.LauncherViewModel is not null || _Session.LauncherToolViewModel is not null)
            return;
        if (_Session.IsSaleShown)
            ViewModel.OnNavigateTo();
        else
            HomeNavigateTo();
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        _IsOnScreen = _DialogHost.IsOnScreen = false;
        // _LauncherViewModel is not cleared here, so the next OnAppearing reassigns it from the
        // session.
        _LauncherViewModel?.OnDisappearing();
        ToolDisappearing();
        if (_Session.IsSaleShown)
        {
            _ViewModel?.OnDisappearing();
        }

    }

    /// <summary>
    /// Ends the previous launcher and tool before it picks the new screen. This means a tool shown
    /// again after the switch still gets a full Disappearing/Appearing pair.
    /// </summary>
    private void OnHostStateChanged()
    {
        // Seule la vue visible suit les basculements (les autres le découvriront au
        // prochain OnAppearing).
        if (!_IsOnScreen)
            return;
        _LauncherViewModel?.OnDisappearing();
        _LauncherViewModel = null;
        ToolDisappearing();
        if (_Session.LauncherToolViewModel is not null)
        {
            _ViewModel?.OnDisappearing();
            ToolAppearing();
        }
        else if (_Session.LauncherViewModel is not null)
        {
            _ViewModel?.OnDisappearing();
            LauncherAppearing();
        }
        else if (_Session.IsSaleShown)
        {
            // No navigation event fires during an in-place switch, so OnNavigateTo is called
            // directly. The sale view model is not told to disappear here, which keeps its state.
            SaleAppearing();
            ViewModel.OnNavigateTo();
        }
        else
        {
            _ViewModel?.OnDisappearing();
            HomeAppearing();
            HomeNavigateTo();
        }
    }
    private void HomeAppearing()
    {
        StartupTrace.Mark("PosHostView OnAppearing (accueil)");
        _MainViewModel.OnAppearing();
    }
    private void HomeNavigateTo()
    {
        // Loaded runs only once per view model, guarded by IsLoaded; later visits only navigate.
        if (!_MainViewModel.IsLoaded)
            _MainViewModel.Loaded();
        _MainViewModel.OnNavigateTo();
    }
    private void LauncherAppearing()
    {
        _LauncherViewModel = _Session.LauncherViewModel;
        _LauncherViewModel?.OnAppearing();

        if (_LauncherViewModel is not null)
        {
            if(!_LauncherViewModel.IsLoaded)
                _LauncherViewModel.Loaded();

            _LauncherViewModel.OnNavigateTo();
        }


    }

    /// <summary>
    /// A tool that is not yet loaded gets Loaded. An already loaded time-tracking tool instead
    /// restarts what ToolDisappearing stopped. For example, a TimeTrackingUserHomeViewModel that
    /// reappears restarts its timer and inactivity tracking and refreshes its task state.
    /// </summary>
    private void ToolAppearing()
    {
        _ToolViewModel = _Session.LauncherToolViewModel;
        _ToolViewModel?.OnAppearing();

        if (_ToolViewModel is null)
            return;
        if (!_ToolViewModel.IsLoaded)
            _ToolViewModel.Loaded();
        else if (_ToolViewModel is TimeTrackingUserLoginViewModel login)
            login.StartTimer();
        else if (_ToolViewModel is TimeTrackingUserHomeViewModel home)
        {
            home.StartTimer();
            home.StartInactivityTracking();
            home.RefreshTaskStateCommand.Execute(null);
        }

        _ToolViewModel.OnNavigateTo();
    }

    /// <summary>
    /// Mirrors ToolAppearing. For the home time-tracking tool, clearing NavigateAction stops the
    /// inactivity service from holding a navigation callback after the tool has left.
    /// </summary>
    private void ToolDisappearing()
    {
        _ToolViewModel?.OnDisappearing();
        if (_ToolViewModel is TimeTrackingUserLoginViewModel login)
            login.StopTimer();
        else if (_ToolViewModel is TimeTrackingUserHomeViewModel home)
        {
            home.StopTimer();
            home.ViewModelService.InactivityTimeoutService.Stop();
            home.ViewModelService.InactivityTimeoutService.NavigateAction = null;
        }

        _ToolViewModel = null;
    }

    private void SaleAppearing()
    {
        // On n'initialise le terminal que s'il ne l'est pas encore : à la simple
        // réapparition, l'état de la vente en cours est conservé.
        if (!ViewModel.IsLoaded)
        {
            // Runs only on the first sale display; IsLoaded is then true, so later visits skip it.
            ViewModel.Loaded();
        }

        ViewModel.OnAppearing();
        _Session.NotifyPosHostAppearing();
        // La connexion n'est tentée qu'une seule fois.
        PadNeptingLogin.BeginOnce(ViewModel.ViewModelService, ViewModel);
    }

    // Bouton retour : ferme d'abord les boîtes de dialogue, puis l'outil en cours,
    // puis revient à l'accueil.
    public bool TryHandleLauncherBack()
    {
        // Handlers run in order, and the first one that consumes the press wins: overlay dialogs,
        // pad dialogs, network diagnostic, the tool's own back action, closing the tool, the power
        // menu, then the launcher.
        if (DialogService.TryHandleOverlayBack(this) || _DialogHost.TryHandleBack())
            return true;

        if (_Session.TryCloseNetworkDiagnostic())
            return true;

        // Le pointage garde la main : le retour y est sans effet.
        if (_Session.LauncherToolViewModel is TimeTrackingUserHomeViewModel
            || (_Session.LauncherToolViewModel is TimeTrackingUserLoginViewModel timeLogin && timeLogin.IsCarreTimeTracking))
            return true;

        // From here each known tool maps back to its own command and always returns true. The
        // settings tools skip the command while IsBusy but still consume the press, so a busy
        // screen is neither closed nor left.
        if (_Session.LauncherToolViewModel is BOGroupLaunchViewModel group)
        {
            group.GoBackwardCommand.Execute(null);
            return true;
        }
        if (_Session.LauncherToolViewModel is SupportHomeViewModel support && support.ChatUrl is not null)
        {
            support.CloseChatCommand.Execute(null);
            return true;
        }
        if (_Session.LauncherToolViewModel is AccountSettingsViewModel account)
        {
            if (!account.IsBusy)
                account.ValidCommand.Execute(null);
            return true;
        }
        if (_Session.LauncherToolViewModel is SecuritySettingsViewModel security)
        {
            if (!security.IsBusy)
                security.ValidCommand.Execute(null);
            return true;
        }
        if (_Session.LauncherToolViewModel is PrintersSettingsViewModel printers)
        {
            if (!printers.IsBusy)
                printers.ValidCommand.Execute(null);
            return true;
        }
        if (_Session.LauncherToolViewModel is TpeTechAdminViewModel tpeAdmin)
        {
            if (!tpeAdmin.IsBusy)
                tpeAdmin.GoBackwardCommand.Execute(null);
            return true;
        }
        if (_Session.LauncherToolViewModel is PadTypeCodesSettingsViewModel typeCodes)
        {
            if (!typeCodes.IsBusy)
                typeCodes.ValidCommand.Execute(null);
            return true;
        }
        if (_Session.LauncherToolViewModel is PadConfigSettingsViewModel padConfig)
        {
            if (!padConfig.IsBusy)
                padConfig.BackCommand.Execute(null);
            return true;
        }

        // Tools without a specific case fall through to the session's generic close.
        if (_Session.TryCloseLauncherTool())
            return true;

        // L'outil racine ne se ferme pas par retour.
        if (_Session.RootToolViewModel is not null && ReferenceEquals(_Session.LauncherToolViewModel, _Session.RootToolViewModel))
            return false;

        if (!_Session.IsSaleShown && _MainViewModel.PowerMenuVisible)
        {
            _MainViewModel.TogglePowerMenuCommand.Execute(null);
            return true;
        }

        // With only the launcher open and nothing else consuming the press, back returns to home.
        if (_Session.LauncherViewModel is not null)
        {
            _Session.ShowHome();
            return true;
        }

        return false;
    }

    protected override bool OnBackButtonPressed()
    {
        // The || chain short-circuits, so the base page only handles the press when neither this
        // view nor the session consumed it.
        return TryHandleLauncherBack() || _Session.TryHandleBack() || base.OnBackButtonPressed();
    }
}
