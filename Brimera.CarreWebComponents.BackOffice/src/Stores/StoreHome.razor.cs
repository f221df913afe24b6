using System.Diagnostics;

using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stores.Resources;
using Brimera.Objects.api.DTO;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

namespace Brimera.CarreWebComponents.BackOffice.Stores;

/// <summary>
/// Tableau de bord de l'établissement (<c>/home</c>).
/// Affiche les applications disponibles pour l'utilisateur dans l'établissement choisi.
/// Sans aucune tuile à afficher, un message invite l'utilisateur à se rendre dans les
/// paramètres du back-office.
/// </summary>
[Authorize]
public partial class StoreHome : ComponentBase, IDisposable
{
    /// <summary>Adresse de la page d'accueil ouverte depuis la page pilote d'établissement.</summary>
    public const string FromPilotRoute = "/home?from=pilot";

    private bool _Loading = true;

    /// <summary>Arrêt des réinterrogations périodiques hors ligne et des contrôles en cours à la fin du composant.</summary>
    private readonly CancellationTokenSource _Stop = new();

    /// <summary>Temps écoulé depuis la création du composant, jusqu'à son premier rendu.</summary>
    private readonly Stopwatch _FirstRenderTimer = Stopwatch.StartNew();

    [Inject]
    private StoreSession Session { get; set; } = default!;

    [Inject]
    private ILogger<StoreHome> Logger { get; set; } = default!;

    /// <summary>Catalogue des applications du back-office.</summary>
    [Inject]
    private BackOfficeAppCatalog Catalog { get; set; } = default!;

    [Inject]
    private IServiceProvider Services { get; set; } = default!;

    [Inject]
    private IStringLocalizer<StoresText> L { get; set; } = default!;

    [Inject]
    private Brimera.ApplicationObjects.EstablishmentCurrency Currency { get; set; } = default!;

    private IBackOfficeStores? _Host;

    /// <summary>
    /// Résultat du filtre d'accès : applications masquées et applications accordées
    /// pour l'établissement courant.
    /// Null tant que <c>OnInitializedAsync</c> n'a pas calculé le filtre ou si le service
    /// n'est pas disponible.
    /// </summary>
    private BackOfficeAppFilterResult? _Availability;

    /// <summary>
    /// Vrai si l'action est permise dans l'établissement courant.
    /// Vrai aussi quand le filtre est indisponible ou pour une action sans code.
    /// </summary>
    private bool IsAllowed(BackOfficeHostAction action)
    {
        // Missing filter result or missing allowed set means no restriction, so every action
        // passes.
        return action.Code is null
            || _Availability?.AllowedCodes is not IReadOnlySet<string> allowed
            || allowed.Contains(action.Code);
    }

    /// <summary>
    /// Empty while loading. A group keeps only its allowed children and is dropped when none
    /// remain; an action without children is kept only if allowed. Recomputed on every read, and
    /// the markup reads it twice per render.
    /// </summary>
    private IReadOnlyList<BackOfficeHostAction> Actions => _Loading
        ? []
        : (_Host?.StoreActions ?? []).Select(action => action with
        {
            Children = action.Children is { } children
                ? [.. children.Where(IsAllowed)]
                : null
        }).Where(action => action.Children is { } children ? children.Count > 0 : IsAllowed(action)).ToArray();

    private bool _Checking;

    /// <summary>
    /// Le contrôle de connexion a duré assez longtemps pour que l'indicateur de contrôle
    /// soit montré à l'utilisateur.
    /// </summary>
    private bool _CheckingVisible;

    private bool _Offline;

    private int _TilesVersion;

    /// <summary>Indique s'il existe au moins une tuile à afficher.</summary>
    private bool HasTiles => Catalog.Tiles(null, _Availability?.HiddenCodes, _Availability?.AllowedCodes).Any();

    private string Title =>
        _Host?.Current?.Info?.DisplayName is { Length: > 0 } name
            ? name
            : L["StoreHome"];

    /// <summary>Indique si la navigation vers /home venait de la page pilote d'établissement.</summary>
    [SupplyParameterFromQuery(Name = "from")]
    public string? From { get; set; }

    private Task BackAsync()
    {
        // Retour à la page pilote si l'établissement y a été ouvert ;
        // sinon, retour simple à la liste des établissements.
        return _Host is null
            ? Task.CompletedTask
            : _Host.Current is { } current && Session.OpenedFromPilot
                ? _Host.LeaveStoreAsync(StorePilotPage.UriOf(current.PosId))
                : _Host.LeaveStoreAsync();
    }

    protected override async Task OnInitializedAsync()
    {
        _Host = Services.GetService(typeof(IBackOfficeStores)) as IBackOfficeStores;

        // Provenance en mémoire pour pouvoir servir une page déjà initialisée.
        if (From == "pilot")
        {
            Session.OpenedFromPilot = true;
        }

        // Prérendu non interactif : le filtre d'accès n'est calculé qu'en rendu interactif.
        if (AssignedRenderMode is not null)
        {
            // During prerendering the method stops here: _Loading stays true and the page shows
            // only the progress bar until the interactive render runs initialization again.
            if(RendererInfo.IsInteractive==false)
                return;
        }

        if (Services.GetService(typeof(IBackOfficeAppFilter)) is IBackOfficeAppFilter availability)
        {
            _Availability = await availability.GetAsync(_Stop.Token);
        }
        // A store already known to be offline opens in the offline state, so the first render
        // skips the visible check.
        _Offline = _Host?.Current is { Online: false };
        _Loading = false;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Durée depuis la création du composant jusqu'à son premier rendu.
            _FirstRenderTimer.Stop();
            Logger.LogDebug("[CarreBO.Perf] /home : premier rendu du composant en {ElapsedMs} ms", _FirstRenderTimer.ElapsedMilliseconds);

            // Déjà hors ligne à l'ouverture : pas de contrôle visible immédiat.
            if (!_Offline)
            {
                await CheckConnectionAsync(visible: true);
            }
            // Réinterrogation périodique tant que l'établissement est hors ligne.
            RecheckWhileOfflineAsync();
        }
    }

    /// <summary>
    /// Tâche périodique : tant que le composant est actif, réinterroge le réseau lorsque
    /// l'établissement est hors ligne, pour repasser en ligne si le réseau est revenu.
    /// </summary>
    private async Task RecheckWhileOfflineAsync()
    {
        using var timer = new PeriodicTimer(S_RecheckPeriod);
        try
        {
            // Returns false or throws once _Stop is cancelled, which is how Dispose ends the loop.
            while (await timer.WaitForNextTickAsync(_Stop.Token))
            {
                // Rien à revérifier en ligne.
                if (!_Offline)
                {
                    // The timer keeps ticking while online so that a later switch to offline is
                    // picked up within one period, at most 30 s.
                    continue;
                }
                await CheckConnectionAsync(visible: false);
            }
        }
        catch (OperationCanceledException)
        {
            // Arrêt (disposition du composant) : la réinterrogation prend fin.
        }
    }

    /// <summary>
    /// Recalcule les applications accessibles de l'établissement et, s'il est toujours
    /// l'établissement courant, renouvelle les tuiles.
    /// </summary>
    private async Task RefreshAvailabilityAsync(UserStore store)
    {
        if (Services.GetService(typeof(IBackOfficeAppFilter)) is not IBackOfficeAppFilter availability)
        {
            return;
        }
        try
        {
            var result = await availability.GetAsync(_Stop.Token);
            // Courant quitté entre-temps : résultat obsolète, sans suite.
            if (_Stop.IsCancellationRequested || !ReferenceEquals(store, _Host?.Current))
            {
                return;
            }
            _Availability = result;
            _TilesVersion++;
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            Logger.LogWarning(exception, "Recalcul des applications de l'établissement en échec");
        }
    }

    /// <summary>
    /// Contrôle de connexion de l'établissement courant. Le résultat est ignoré si
    /// l'établissement courant a changé entre-temps ou si le composant a été libéré.
    /// Ne peut lancer deux contrôles à la fois.
    /// </summary>
    /// <remarks>
    /// Visible : l'indicateur de contrôle est affiché si le contrôle dépasse un court délai.
    /// </remarks>
    private async Task CheckConnectionAsync(bool visible)
    {
        // _Checking prevents overlap between the first visible check and the periodic one. Without
        // a current store there is nothing to check.
        if (_Checking || _Stop.IsCancellationRequested || _Host?.Current is not { } store)
        {
            return;
        }

        // Un retour en ligne depuis hors ligne oblige à recalculer les applications exposées.
        var wasOffline = _Offline;

        _Checking = true;
        var timer = Stopwatch.StartNew();
        // Not awaited: the indicator appears only after S_CheckingDelay and only if _Checking is
        // still true, so a quick check never shows it.
        if (visible) ShowCheckingAsync();
        try
        {
            var result = await _Host.GetRealTimeDataAsync(store, _Stop.Token);
            // Courant quitté entre-temps : sans suite.
            if (_Stop.IsCancellationRequested || !ReferenceEquals(store, _Host.Current))
            {
                return;
            }
            // A successful call with no data still counts as offline.
            _Offline = !result.IsSuccess || result.Data is null;
            if (_Offline)
            {
                Logger.Log(visible ? LogLevel.Information : LogLevel.Debug, "Vérification de connexion de l'établissement : hors ligne");
                return;
            }
            if (wasOffline)
            {
                // Runs only on a switch from offline to online; later successes keep the current
                // filter.
                await RefreshAvailabilityAsync(store);
            }
        }
        catch (OperationCanceledException) when (_Stop.IsCancellationRequested)
        {
            // Page quittée (disposition) : vérification inutile, sans suite.
        }
        catch (Exception exception)
        {
            // Any failure other than disposal marks the store offline, so the periodic loop will
            // retry it.
            _Offline = true;
            Logger.LogWarning(exception, "Vérification de connexion de l'établissement en échec");
        }
        finally
        {
            // The outcome reads "annulée" when the component was disposed or the store changed,
            // which covers the early returns above.
            Logger.LogDebug("[CarreBO.Perf] /home : vérification de connexion en {ElapsedMs} ms ({Outcome})", timer.ElapsedMilliseconds, _Stop.IsCancellationRequested || !ReferenceEquals(store, _Host.Current) ? "annulée" : _Offline ? "échec" : "succès");
            _Checking = false;
            // Reset in every case, so an indicator shown by ShowCheckingAsync never stays on after
            // the check ends.
            _CheckingVisible = false;
            // Rafraîchit l'affichage sauf si le composant a été libéré.
            if (!_Stop.IsCancellationRequested)
            {
                // InvokeAsync because the continuation may run after awaits outside the renderer's
                // context.
                await InvokeAsync(StateHasChanged);
            }
        }
    }

    /// <summary>
    /// Affiche l'indicateur de contrôle seulement si le contrôle dépasse le délai, sans
    /// scintillement pour un contrôle qui revient aussitôt.
    /// </summary>
    private async Task ShowCheckingAsync()
    {
        try
        {
            await Task.Delay(S_CheckingDelay, _Stop.Token);
        }
        catch (OperationCanceledException)
        {
            return;
        }

        await InvokeAsync(() =>
        {
            // The check may have ended during the delay; setting the flag then would leave the
            // indicator on with nothing to clear it.
            if (!_Checking)
            {
                return;
            }
            _CheckingVisible = true;
            StateHasChanged();
        });
    }

    /// <summary>Période entre deux réinterrogations du réseau tant que le courant est hors ligne.</summary>
    private static readonly TimeSpan S_RecheckPeriod = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Délai avant l'affichage de l'indicateur de contrôle : le contrôle revient typiquement aussitôt.
    /// </summary>
    private static readonly TimeSpan S_CheckingDelay = TimeSpan.FromMilliseconds(400);

    public void Dispose()
    {
        // Cancelling stops the periodic loop, the pending delay and any check in progress. Code
        // that still runs afterwards tests IsCancellationRequested before touching the UI.
        _Stop.Cancel();
        _Stop.Dispose();
    }
}
