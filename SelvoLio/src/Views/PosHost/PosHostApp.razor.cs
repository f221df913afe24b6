using SelvoLio.Services;
using SelvoLio.Views.BlazorShared;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace SelvoLio.Views.PosHost;

/*
 * L'hôte unique de la caisse (desktop ET smartphone) : les mêmes écrans, en Blazor natif.
 *
 * Hôte partagé : à la fermeture de l'appli caisse on masque l'hôte (display:none)
 * au lieu de le détruire, il revient instantanément à l'ouverture. Les fractions
 * de vue (Blazor.Sale / Blazor.Settings) FERMENT l'hôte en se fermant, pour ne
 * jamais occuper deux vues sur pile-vues (discipline du moteur, Session.OpenSale).
 */
public partial class PosHostApp : IDisposable
{
    /* HOSTS.md §8 : le shell PUBLIE le nom du viseur (l'ÉTAT) ;
     * le viseur le compose et l'affiche (PadAppFrame). L'hôte ne fait que
     * déclarer ce qu'il sait (accueil · l'appli caisse monte le sien). */
    private string PageName() => Session.IsSaleShown
        ? "PosSaleApp"
        : (Session.LauncherViewModel is null ? (Session.LauncherToolViewModel is null ? "PadHome" : Session.LauncherToolViewModel.GetType().Name) : "PadLauncher");

    [Inject]
    private Microsoft.JSInterop.IJSRuntime JS { get; set; } = null!;

    [Inject]
    private BlazorHostSession Session { get; set; } = null!;

    /* L'appli caisse ne monte (et ne s'initialise) qu'à l'ouverture : l'accueil
     * s'affiche sans attendre le montage lourd de l'appli. */
    private bool _IsSaleMounted;

    public PosHostApp()
    {
        StartupTrace.Mark("Hote Blazor : construction");
    }

    protected override void OnInitialized()
    {
        StartupTrace.Mark("Hote Blazor : OnInitialized");
        // If the sale is already shown at init, the sale app mounts straight away and the one-time
        // appearing handler is never attached.
        _IsSaleMounted = Session.IsSaleShown;
        Session.HostStateChanged += OnHostStateChanged;
        PadTheme.Changed += OnThemeChanged;
        if (! _IsSaleMounted)
        {
            Session.PosHostAppearing += OnSaleAppearing;
        }
    }

    private void OnSaleAppearing()
    {
        /* une fois */
        Session.PosHostAppearing -= OnSaleAppearing;
        // Switching to the sale app is one-way: nothing here ever sets this back to false, so the
        // home surface is not shown again while the host lives.
        _IsSaleMounted = true;
        // InvokeAsync marshals the re-render onto the renderer's context, because these events may
        // be raised from other threads.
        InvokeAsync(StateHasChanged);
    }

    private void OnThemeChanged() => InvokeAsync(async () =>
    {
        // Later theme switches reach the page through the same JS call as the first render.
        await JS.InvokeVoidAsync("padSetTheme", PadTheme.IsDark);
    });

    protected override void OnAfterRender(bool firstRender)
    {
        if (! firstRender)
        {
            return;
        }

        /* thème sauvegardé : évite le flash clair au démarrage en mode sombre */
        _ = JS.InvokeVoidAsync("padSetTheme", PadTheme.IsDark);

        StartupTrace.Mark(_IsSaleMounted ? "Hote Blazor : premier rendu" : "Accueil Blazor : premier rendu");

        /* le rendu est prêt : on prévient l'app PUIS on retire le splash
         * (si VenteCheck bloque le premier rendu, l'écran de vente s'affichera AVANT le splash) */
        Session.NotifyHostRendered();
        // Release the splash only after NotifyHostRendered, so whatever the app does on that
        // notice is in place before the splash goes.
        StartupSplash.Release(nameof(PosHostApp));
    }

    private void OnHostStateChanged() => InvokeAsync(StateHasChanged);

    private void CloseDiagnostic() => Session.TryCloseNetworkDiagnostic();

    public void Dispose()
    {
        // Removing a handler that was never added or is already gone does nothing, so this holds
        // in both init paths.
        Session.PosHostAppearing -= OnSaleAppearing;
        Session.HostStateChanged -= OnHostStateChanged;
        PadTheme.Changed -= OnThemeChanged;
    }
}
