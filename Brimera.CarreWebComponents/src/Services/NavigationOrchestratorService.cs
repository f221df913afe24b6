using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;

namespace Brimera.CarreWebComponents.Services;

/// <summary>
/// Navigation des applis web : retour à la page précédente, remontée vers la page parente, et point
/// d'entrée au-delà duquel le retour ferme la fenêtre hôte (<see cref="BackBehavior"/> « close »).
/// </summary>
public class NavigationOrchestratorService : INavigationService
{
    private const string CloseBehavior = "close";

    private readonly NavigationManager _NavigationManager;
    private readonly IJSRuntime _JsRuntime;

    /// <summary>Pages quittées, la plus récente en haut.</summary>
    private readonly Stack<string> _History = new();
    private string _Current;
    private string? _StartPath;
    private bool _GoingBack;

    public NavigationOrchestratorService(NavigationManager navigationManager, IJSRuntime jsRuntime)
    {
        _NavigationManager = navigationManager;
        _JsRuntime = jsRuntime;
        _Current = navigationManager.Uri;
        navigationManager.LocationChanged += OnLocationChanged;
    }

    /// <summary>
    /// Ce que fait un retour depuis le point d'entrée : « close » ferme la fenêtre hôte.
    /// </summary>
    public string? BackBehavior { get; set; }

    /// <inheritdoc />
    public bool CanGoBack => _History.Count > 0 || (BackBehavior == CloseBehavior && IsAtStart);

    private bool IsAtStart => _StartPath is not null && string.Equals(PathOf(_NavigationManager.Uri), _StartPath, StringComparison.OrdinalIgnoreCase);

    /// <summary>Fixe le point d'entrée : le retour ne remonte pas au-delà.</summary>
    public void SetStartUri(string uri) => _StartPath = PathOf(_NavigationManager.ToAbsoluteUri(uri).ToString());

    /// <summary>Prend la page courante pour point d'entrée quand l'hôte n'en a fixé aucun.</summary>
    public Task InitializeAsync()
    {
        _StartPath ??= PathOf(_NavigationManager.Uri);
        return Task.CompletedTask;
    }

    /// <summary>Revient à la page précédente ; depuis le point d'entrée, ferme la fenêtre hôte si demandé.</summary>
    public async Task GoBackAsync()
    {
        if (BackBehavior == CloseBehavior && IsAtStart)
        {
            await CloseHostAsync();
            return;
        }

        if (_History.Count > 0)
        {
            // The browser history is used, so its own back and ours stay in step; the arrival is
            // not recorded as a new page.
            _History.Pop();
            _GoingBack = true;
            await _JsRuntime.InvokeVoidAsync("history.back");
            return;
        }

        // No page was left in this session (a direct link): back leads to the entry point.
        if (_StartPath is not null && !IsAtStart)
            _NavigationManager.NavigateTo(_StartPath);
    }

    /// <summary>Remonte à la page parente que donne <paramref name="parentOf"/> pour le chemin courant.</summary>
    public async Task GoUpAsync(Func<string, string?> parentOf)
    {
        string path = PathOf(_NavigationManager.Uri);
        string? parent = BackBehavior == CloseBehavior && IsAtStart ? null : parentOf(path);

        // Without a parent (top page, or the entry point of a closing host), up means back.
        if (parent is null || string.Equals(parent, path, StringComparison.OrdinalIgnoreCase))
        {
            await GoBackAsync();
            return;
        }

        _NavigationManager.NavigateTo(parent);
    }

    /// <inheritdoc />
    void INavigationService.GoBack() => _ = GoBackAsync();

    private Task CloseHostAsync()
        => _JsRuntime.InvokeVoidAsync("eval", "if (window.carreWindow) { window.carreWindow.close(); } else { window.parent.postMessage({ type: 'close-window' }, '*'); }").AsTask();

    private void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        if (_GoingBack)
            _GoingBack = false;
        else if (!string.Equals(PathOf(e.Location), PathOf(_Current), StringComparison.OrdinalIgnoreCase))
            _History.Push(_Current);

        _Current = e.Location;
    }

    /// <summary>Chemin sans base, requête ni fragment : « settings/tpe/?id=3 » donne « /settings/tpe ».</summary>
    private string PathOf(string uri)
        => "/" + _NavigationManager.ToBaseRelativePath(uri).Split('?', '#')[0].Trim('/');
}
