namespace Brimera.CarreWebComponents.BackOffice.Shell;

using Brimera.CarreWebComponents.Services;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;

/// <summary>
/// The orchestrator of inside navigation which remembers the page a trip came from, so
/// that its back button can go back to it - a search, a selection.
/// </summary>
/// <remarks>
/// Each arrival which changes the page records the page being left as the caller, unless
/// the arrival was marked by a back button, which forgets it.
/// <br/>
/// An arrival which does not change the page - a selection which answers by a query
/// string - leaves the caller as it is.
/// <br/>
/// The caller is only a hint: <see cref="ParentOrCaller"/> refuses it when it is
/// absent, when it is the structural ancestor of the page or the page itself, when it belongs
/// to no web app, or when its own parent is the page.
/// </remarks>
public sealed class BackOfficeNavigationService : NavigationOrchestratorService
{
    /// <summary>
    /// The navigation manager is kept so that PathOf can make each URI relative to the application
    /// base.
    /// </summary>
    private readonly NavigationManager _Navigation;
    private string? _Current;
    /// <summary>
    /// The caller is null until a page change happens and after a back navigation. ParentOrCaller
    /// then falls back to the parent.
    /// </summary>
    private string? _Caller;
    /// <summary>
    /// The flag covers a single arrival: OnLocationChanged resets it whether or not the page
    /// changed.
    /// </summary>
    private bool _Forget;

    /// <summary>Instantiates the orchestrator.</summary>
    /// <param name="navigationManager">Blazor navigation manager.</param>
    /// <param name="jsRuntime">JavaScript runtime.</param>
    /// <param name="catalog">The registry of the web apps of the back-office.</param>
    public BackOfficeNavigationService( NavigationManager navigationManager, IJSRuntime jsRuntime, BackOfficeAppCatalog catalog )
        : base( navigationManager, jsRuntime )
    {
        _Navigation = navigationManager;
        this.Catalog = catalog;
        // The starting path is taken at construction, so the first page change already has a
        // caller.
        _Current = PathOf( navigationManager.Uri );

        // The handler is never unsubscribed, so this instance lives as long as the navigation
        // manager does.
        navigationManager.LocationChanged += this.OnLocationChanged;
    }

    /// <summary>The registry of the web apps of the back-office.</summary>
    public BackOfficeAppCatalog Catalog { get; }

    /// <summary>Marks the next arrival as a back navigation, which forgets the caller.</summary>
    internal void ForgetCallerOnNextArrival()
    {
        _Forget = true;
    }

    /// <summary>Cancels the mark of a back navigation which failed.</summary>
    internal void CancelForget()
    {
        _Forget = false;
    }

    /// <summary>The page a back button leads to: the caller of the trip, or else the parent of the page.</summary>
    /// <param name="path">The path of the page.</param>
    /// <returns>The path of the page the back button leads to.</returns>
    internal string ParentOrCaller( string path )
    {
        // The parent is computed first because the caller is rejected when it equals the parent or
        // when its own parent is the page. Rejecting a caller whose parent is the page stops back
        // from bouncing between a parent and its child.
        string parent = this.Catalog.ParentOf( path );
        // The field is read once, so every test below sees the same value.
        string? caller = _Caller;
        return caller is null ||
               caller.Equals( parent, StringComparison.OrdinalIgnoreCase ) ||
               caller.Equals( path, StringComparison.OrdinalIgnoreCase ) ||
               this.Catalog.Match( caller ) is null ||
               string.Equals( this.Catalog.ParentOf( caller ), path, StringComparison.OrdinalIgnoreCase )
                   ? parent
                   : caller;
    }

    private void OnLocationChanged( object? sender, LocationChangedEventArgs e )
    {
        // Paths are normalised in the same way as _Current, so "/a/", "/a?x=1" and "/a#y" all
        // compare equal to "/a".
        string path = this.PathOf( e.Location );
        if ( !path.Equals( _Current, StringComparison.OrdinalIgnoreCase ) )
        {
            // A change made only to the query string or the fragment keeps both the caller and the
            // current page.
            _Caller = _Forget ? null : _Current;
        }

        _Current = path;
        // The mark is cleared even when the path did not change, so a back navigation to the same
        // page does not carry over.
        _Forget = false;
    }

    private string PathOf( string uri )
    {
        // The path is cut at the first '?' or '#', and slashes are trimmed before one leading
        // slash is added back. For example, "settings/tpe/?id=3" becomes "/settings/tpe", and the
        // base itself becomes "/".
        return "/" + _Navigation.ToBaseRelativePath( uri ).Split( '?', '#' )[ 0 ].Trim( '/' );
    }
}
