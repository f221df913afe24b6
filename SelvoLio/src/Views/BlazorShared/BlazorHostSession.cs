using System.IO;

using Brimera.ApplicationObjects;

using Brimera.Objects;
using Brimera.TechnicalServices;

using SelvoLio.Models;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost;

using Microsoft.Maui.Controls;
using Brimera.CarreWebComponents.Catalog;

namespace SelvoLio.Views.BlazorShared;

/// <summary>
/// Commandes et mode d'un Blazor hôte dans un rendu partagé : Pad vs Kiosk.
/// Une fois rattaché à la page hôte, créée à l'initialisation d'SelvoLio.
/// </summary>
public sealed class BlazorHostSession
{
    // ─── Tablette (Pad) ──────────────────────────────────────────────────

    /// <summary>
    /// Correspondance nom de fichier → URL servie par BlazorWebView pour les images Touch ; le dictionnaire
    /// évite un contrôle d'existence disque par image.
    /// </summary>
    private static readonly Dictionary<string, string> S_TouchImageUrls = TouchImages.Products
        .ToDictionary(e => e.File, e => $"/{e.Url}", StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Without a Blazor home the sale is the only screen, so the session starts with the sale
    /// shown.
    /// </summary>
    private bool _IsSaleShown = !AppHost.HasBlazorHome;

    /// <summary>
    /// Parents of the current launcher tool, pushed when a sub-page opens with preserveCurrent and
    /// popped by TryCloseLauncherTool.
    /// </summary>
    private readonly Stack<BasePageViewModel> _LauncherTools = new();

    private Func<Task>? _Leave;

    private string? _ReturnRoute;
    private Microsoft.Maui.Controls.ShellItem? _ReturnItem;
    private string? _BackOfficeRoute;

    public const string LoginRoute = "/login";

    public void SetReturnRoute(string route) => _ReturnRoute = route;

    /// <summary>
    /// Take methods read and clear in one step, so each stored route or item is consumed at most
    /// once.
    /// </summary>
    public string? TakeReturnRoute()
    {
        string? route = _ReturnRoute;
        _ReturnRoute = null;
        return route;
    }

    public void SetReturnToCurrentItem() => _ReturnItem = Shell.Current?.CurrentItem;

    public ShellItem? TakeReturnItem()
    {
        ShellItem? item = _ReturnItem;
        _ReturnItem = null;
        return item;
    }

    /// <summary>
    /// Route Blazor du back-office, donnée au moment où l'action est déclenchée : cette valeur reste disponible
    /// même si _BackOfficeRoute est consommée avant que l'accueil soit chargé.
    /// </summary>
    public string? BackOfficeEntryRoute { get; private set; }

    public event Action? BackOfficeRouteRequested;

    public void RequestBackOfficeRoute(string route)
    {
        // Both fields are set: _BackOfficeRoute is consumed by TakeBackOfficeRoute, while
        // BackOfficeEntryRoute stays readable afterwards.
        _BackOfficeRoute = BackOfficeEntryRoute = route;
        BackOfficeRouteRequested?.Invoke();
    }

    /// <summary>Route déjà affichée : navigation sur le Blazor actif, sans changer l'écran actuellement affiché.</summary>
    public void NavigateBackOffice(string route)
    {
        // Unlike RequestBackOfficeRoute, the entry route is left unchanged.
        _BackOfficeRoute = route;
        BackOfficeRouteRequested?.Invoke();
    }

    /// <summary>Écran d'entrée du back-office : `//MainPage` en mode Carré BO, `//BlazorHybridView` sinon.</summary>
    public static string BackOfficeShellRoute
        => SystemConfig.IsCarreBO ? "//MainPage" : "//BlazorHybridView";

    /// <summary>Prépare la route d'entrée du back-office et renvoie l'écran d'arrivée.</summary>
    public string PrepareBackOffice(string route)
    {
        // The current shell item is captured before navigation so that leaving the back office can
        // return to it.
        SetReturnToCurrentItem();
        RequestBackOfficeRoute(route);
        return BackOfficeShellRoute;
    }

    public string? TakeBackOfficeRoute()
    {
        string? route = _BackOfficeRoute;
        _BackOfficeRoute = null;
        return route;
    }

    /// <summary>Attache l'hôte Blazor de HostView.</summary>
    public void AttachHost(BlazorHybridViewViewModel host)
        => _Leave = () => host.GoBackwardCommand.ExecuteAsync(null);

    /// <summary>
    /// Quitte l'hôte Blazor rattaché par <see cref="AttachHost"/>.
    /// </summary>
    public Task LeaveAsync() => (_Leave
        ?? throw new InvalidOperationException("BlazorHostSession n'est rattaché à aucune page hôte."))();

    /// <summary>
    /// Outil back-office ouvert depuis le portail Kiosk (modale), consommé par le
    /// BB Button « Quitter » de MainPage.
    /// </summary>
    private Func<Task>? _BackOfficeToolClose;
    private Func<bool>? _BackOfficeToolBack;
    public void AttachBackOfficeTool(Func<Task> close, Func<bool> back)
    {
        _BackOfficeToolClose = close;
        _BackOfficeToolBack = back;
    }

    public bool TryCloseBackOfficeTool()
    {
        if (_BackOfficeToolClose is null)
            return false;

        // The close task is started without being awaited; true means only that a close handler
        // exists.
        _ = _BackOfficeToolClose();
        return true;
    }

    /// <summary>Retour consommé par l'outil back-office ouvert, s'il y en a un.</summary>
    public bool TryHandleBackOfficeToolBack() => _BackOfficeToolBack?.Invoke() == true;

    public event Action? BackRequested;

    /// <summary>
    /// Bouton Retour du dispositif : événement public, consommé par la page active.
    /// </summary>
    public bool RequestBack()
    {
        // Returns false when nobody subscribes, so the caller can fall back to the default back
        // behaviour.
        if (BackRequested is null)
            return false;

        BackRequested();
        return true;
    }

    /// <summary>Route du dossier ressources du hub : image affichée, même si absente du disque.</summary>
    public static string BlobUrl(string? code)
        => string.IsNullOrEmpty(code) ? string.Empty : TouchImageUrl(code) ?? $"/blob/{code.Replace('\\', '/')}";

    /// <summary>
    /// URL Blazor d'une image Touch connue, ou null si le code ne correspond à aucune image du catalogue.
    /// </summary>
    public static string? TouchImageUrl(string code)
    {
        // The code is normalised to the catalogue file names: the "V4/" prefix is removed and '-'
        // becomes '_', for example "V4/pizza-4" becomes "pizza_4.png".
        string media = code.Replace("V4/", "", StringComparison.OrdinalIgnoreCase).Replace('-', '_');
        if (!Path.HasExtension(media))
            media += ".png"; // codes sans suffixe

        return S_TouchImageUrls.GetValueOrDefault(media);
    }

    /// <summary>
    /// Demande d'affichage des commandes en attente.
    /// </summary>
    public event Action? PendingSalesOrdersRequested;

    public void RequestPendingSalesOrders()
    {
        _IsPendingSalesOrdersRequested = true;
        PendingSalesOrdersRequested?.Invoke();
    }

    public bool TakePendingSalesOrdersRequest()
    {
        bool pending = _IsPendingSalesOrdersRequested;
        _IsPendingSalesOrdersRequested = false;
        return pending;
    }

    /// <summary>Notification du dispositif « hôte apparu ».</summary>
    public event Action? PosHostAppearing;

    public void NotifyPosHostAppearing() => PosHostAppearing?.Invoke();

    public event Action? HostRendered;

    public void NotifyHostRendered() => HostRendered?.Invoke();

    /// <summary>Changement d'état de l'accueil Kiosk.</summary>
    public event Action? HostStateChanged;

    public bool IsSaleShown => _IsSaleShown;

    /// <summary>Portail d'accueil affiché.</summary>
    public LaunchViewModel? LauncherViewModel { get; private set; }

    /// <summary>Page de l'onglet outils courant. Les sous-pages ouvertes depuis cet onglet s'empilent ici.</summary>
    public BasePageViewModel? LauncherToolViewModel { get; private set; }

    /// <summary>Page racine de cet onglet.</summary>
    public BasePageViewModel? RootToolViewModel { get; private set; }

    public void SetRootTool(BasePageViewModel viewModel)
        => LauncherToolViewModel = RootToolViewModel = viewModel;

    public bool TryShowLauncherTool(BasePageViewModel viewModel, bool preserveCurrent = false)
    {
        // Tools are shown only over the launcher, with a Blazor home and while the POS host page
        // is the current page.
        if (IsSaleShown || !AppHost.HasBlazorHome || Shell.Current?.CurrentPage is not PosHostView)
            return false;

        if (preserveCurrent)
        {
            BasePageViewModel? current = LauncherToolViewModel;
            // The same view model is never pushed onto itself, so re-showing the current tool adds
            // no level.
            if (current is not null && !ReferenceEquals(current, viewModel))
                _LauncherTools.Push(current);
        }

        LauncherToolViewModel = viewModel;
        HostStateChanged?.Invoke();
        return true;
    }

    public bool TryCloseLauncherTool()
    {
        // The root tool cannot be closed; once the stack is empty, closing returns to the root
        // tool.
        if (LauncherToolViewModel is null || ReferenceEquals(LauncherToolViewModel, RootToolViewModel) || Shell.Current?.CurrentPage is not PosHostView)
            return false;

        LauncherToolViewModel = _LauncherTools.TryPop(out BasePageViewModel? parent) ? parent : RootToolViewModel;
        HostStateChanged?.Invoke();
        return true;
    }

    /// <summary>Accueil Kiosk (portail ou écran d'activation).</summary>
    public void ShowLauncher(LaunchViewModel viewModel)
    {
        // The flag is cleared before the caller sets it again in TryShowLauncherOverSale, so a
        // plain launcher never reopens a sale.
        _IsSaleBehindLauncher = false;
        _LauncherTools.Clear();
        LauncherToolViewModel = null; LauncherViewModel = viewModel;
        _IsSaleShown = false;
        PaxCustomerDisplay.ShowIdle();
        HostStateChanged?.Invoke();
    }

    /// <summary>
    /// Accueil affiché par-dessus une vente en cours : le retour à l'accueil rouvre la vente.
    /// </summary>
    private bool _IsSaleBehindLauncher;
    private LaunchViewModel? _SaleLauncher;

    public bool IsNetworkDiagnosticShown { get; private set; }
    public void ShowNetworkDiagnostic()
    {
        IsNetworkDiagnosticShown = true;
        HostStateChanged?.Invoke();
    }

    public bool TryCloseNetworkDiagnostic()
    {
        if (!IsNetworkDiagnosticShown)
            return false;
        IsNetworkDiagnosticShown = false;
        HostStateChanged?.Invoke();
        return true;
    }

    public void ShowSale()
    {
        _SaleLauncher = null;
        SetSaleShown(true);
    }

    public bool TryShowLauncherOverSale(Func<LaunchViewModel> createLauncher)
    {
        if (!IsSaleShown || !AppHost.HasBlazorHome) return false;
        // The launcher remembered for this sale is reused if one exists; otherwise a new one is
        // created.
        ShowLauncher(_SaleLauncher ?? createLauncher());
        // Set after ShowLauncher because ShowLauncher clears it.
        _IsSaleBehindLauncher = true;
        return true;
    }

    public void ShowHome()
    {
        if (!AppHost.HasBlazorHome)
            return;
        // The launcher was opened over a sale, so home goes back to that sale.
        if (_IsSaleBehindLauncher)
        {
            SetSaleShown(true);
            return;
        }
        // A launcher is restored only while the sale is shown; it is consumed here.
        LaunchViewModel? launcher = IsSaleShown ? _SaleLauncher : null;
        _SaleLauncher = null;
        if (launcher is not null) ShowLauncher(launcher);
        else SetSaleShown(false);
    }

    public void SetSaleLauncher(LaunchViewModel? launcher) => _SaleLauncher = launcher;

    private void SetSaleShown(bool isSaleShown)
    {
        _IsSaleBehindLauncher = false;
        // Nothing is raised if the mode is already set and no launcher or tool covers it, which
        // avoids redundant redraws.
        if (_IsSaleShown == isSaleShown && LauncherViewModel is null && LauncherToolViewModel is null)
            return;

        _LauncherTools.Clear();
        LauncherViewModel = null;
        LauncherToolViewModel = null;
        _IsSaleShown = isSaleShown;
        if (!isSaleShown)
            PaxCustomerDisplay.ShowIdle();
        HostStateChanged?.Invoke();
    }

    // ─── Interactions Tablette <-> PosPage (commande en cours) ───────────

    private Func<SelvoLio.Models.PosContext, bool>? _OpenPosOrder;
    private Action? _EndPosOrder;
    private Func<bool>? _HandleBack;
    private bool _IsPendingSalesOrdersRequested;

    public void AttachPadPos(
        Func<SelvoLio.Models.PosContext, bool> openPosOrder,
        Action endPosOrder,
        Func<bool> handleBack)
    {
        _OpenPosOrder = openPosOrder;
        _EndPosOrder = endPosOrder;
        _HandleBack = handleBack;
    }

    public event Action? ActionsRequested;

    /// <summary>Une vente Tablette est rattachée ?</summary>
    public bool IsPadPosAttached => _OpenPosOrder is not null;

    /// <summary>Demande d'afficher le menu d'actions de la commande active.</summary>
    public bool TryShowActions()
    {
        if (ActionsRequested is null)
            return false;

        ActionsRequested();
        return true;
    }

    public bool TryHandleBack() => _HandleBack?.Invoke() == true;

    /// <summary>Arrêt direct de la fenêtre de commande.</summary>
    public bool TryEndPosOrder()
    {
        if (_EndPosOrder is null)
            return false;

        _EndPosOrder();
        return true;
    }

    private TaskCompletionSource<bool>? _PadCompleted;
    /// <summary>
    /// ??= keeps one pending wait across repeated Begin calls, and asynchronous continuations keep
    /// waiters from running inside EndPadCompleted.
    /// </summary>
    public void BeginPadCompleted() => _PadCompleted ??= new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    public void EndPadCompleted(bool continueSale)
    {
        // The source is detached before it completes, so a new Begin started by a continuation
        // gets a fresh source.
        TaskCompletionSource<bool>? tsc = _PadCompleted;
        _PadCompleted = null;
        tsc?.TrySetResult(continueSale);
    }
    /// <summary>
    /// Without a pending wait this completes immediately with true, meaning the sale continues.
    /// </summary>
    public Task<bool> WaitPadCompletedAsync() => _PadCompleted?.Task ?? Task.FromResult(true);

    /// <summary>Ouvre une commande client (Pad).</summary>
    public bool TryOpenPosOrder(PosContext posContext) => _OpenPosOrder?.Invoke(posContext) == true;
}
