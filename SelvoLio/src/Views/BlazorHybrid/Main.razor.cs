/*
 * Renders the app's router, which resolves pages from this assembly and from the BackOffice and
 * Agent page assemblies, and picks a layout from the assembly that defines each page. Unmatched
 * routes show a warning inside AdminLayout. OnInitialized subscribes to two session events: one
 * for routes the session asks to open, one for the hardware back key. Dispose removes both
 * subscriptions. The back handler tries its options in a fixed order, and the first one that
 * handles the press ends it. The first render releases the startup splash.
 */
using System.Reflection;
using SelvoLio.Services;
using SelvoLio.Views.BlazorHybrid.Layout;
using SelvoLio.Views.BlazorShared;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.Agent.Pages;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.ZalneRex.Agent.Contracts;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using MudBlazor;

namespace SelvoLio.Views.BlazorHybrid;

public class Main : ComponentBase, IDisposable
{
    #region DI

    [Inject]
    private ILogger<Main> Logger { get; set; }
    [Inject]
    private BlazorHostSession Session { get; set; }
    [Inject]
    private NavigationManager NavigationManager { get; set; }
    [Inject]
    private NavigationOrchestratorService Navigation { get; set; }
    [Inject]
    private BackOfficeCloudHost CloudHost { get; set; }
    [Inject]
    private IAgentHost AgentHost { get; set; }
    [Inject]
    private Microsoft.JSInterop.IJSRuntime JS { get; set; }

    #endregion

    #region Parameters

    // Pages BackOffice et Agent routees en plus de celles de l'application.
    private static readonly Assembly[] S_AdditionalAssemblies =
    [
        typeof(BackOfficeChanges).Assembly,
        typeof(Brimera.CarreWebComponents.Agent.Pages.Agent).Assembly,
    ];

    #endregion

    #region Functions

    /// <summary>
    /// Layout selon l'assembly de la page : pages Agent -> AgentLayout, pages de
    /// l'application -> AdminLayout, le reste -> HostLayout.
    /// </summary>
    private static Type LayoutFor(RouteData routeData)
    {
        // Agent pages are checked first. A page type defined in this component's assembly gets
        // AdminLayout, and pages from any other assembly, such as the BackOffice ones, get
        // HostLayout.
        if (routeData.PageType.Assembly == typeof(Brimera.CarreWebComponents.Agent.Pages.Agent).Assembly)
            return typeof(AgentLayout);
        return routeData.PageType.Assembly == typeof(Main).Assembly
            ? typeof(AdminLayout)
            : typeof(HostLayout);
    }

    protected override void OnInitialized()
    {
        Logger?.LogInformation("Main component initialized");
        // Both handlers are removed in Dispose, so the session does not keep calling into a
        // discarded component.
        Session.BackOfficeRouteRequested += OnBackOfficeRouteRequested;
        Session.BackRequested += OnBackRequested;
        base.OnInitialized();
    }

    /// <summary>
    /// Touche retour materielle : ferme d'abord le popover ouvert cote JS, puis
    /// remonte la pile de navigation.
    /// </summary>
    private void OnBackRequested()
    {
        // The event can be raised outside the renderer, so the work runs through InvokeAsync. The
        // continuation runs only when the task faulted and logs its exception, since nothing else
        // awaits this task.
        InvokeAsync(async () =>
        {
            // Order matters: JS popover, full-screen tool, CarreBO hub or parent, cloud home,
            // known parent route, then leaving or going back. Each step that handles the press
            // returns at once.
            if (await ClosePopoverAsync())
                return;
            // Outil plein ecran : son retour est intercepte avant la navigation.
            if (Session.TryHandleBackOfficeToolBack())
                return;
            // Query and fragment are dropped and slashes are normalised. For example, the relative
            // path "agent/?tab=2" becomes "/agent", and an empty relative path becomes "/".
            var path = "/" + NavigationManager.ToBaseRelativePath(NavigationManager.Uri).Split('?', '#')[0].Trim('/');
            // Hub CarreBO : la touche retour ferme l'application.
            if (SystemConfig.IsCarreBO && CarreBoStartPage.IsStart(path))
            {
                // On the CarreBO start page there is no screen above, so the session is left
                // instead of navigating.
                await Session.LeaveAsync();
                return;
            }
            // Ecrans CarreBO : remontee vers leur ecran parent.
            if (SystemConfig.IsCarreBO)
            {
                // BackTarget receives the entry route. A null target means no parent is known, and
                // the press falls through to the checks below.
                var target = CarreBoStartPage.BackTarget(path, Session.BackOfficeEntryRoute);
                if (target is not null)
                {
                    Session.RequestBackOfficeRoute(target);
                    return;
                }
            }

            // Accueil cloud : quitter le magasin ramene au choix des magasins.
            if (path == "/home" && CloudHost.Current is not null)
            {
                // Only at "/home" with a current store does back leave the store. Otherwise
                // "/home" follows the generic rules.
                await CloudHost.LeaveStoreAsync();
                return;
            }
            // Parent connu de la route, sinon retour de pile ou sortie de l'application.
            var up = ParentOf(path);
            if (up != null)
            {
                NavigationManager.NavigateTo(up);
                return;
            }
            // No parent route was found. Without a back-office entry route the session is left,
            // otherwise the orchestrator goes back in its own history.
            await (Session.BackOfficeEntryRoute == null ? Session.LeaveAsync() : Navigation.GoBackAsync());
        }).ContinueWith(task => Logger?.LogError(task.Exception, "Retour matériel : échec de la navigation"),
            TaskContinuationOptions.OnlyOnFaulted);
    }

    /// <summary>
    /// Fixed parent map. "/settings/device" returns the entry route, which can be null. "/" leads
    /// to "/home" only while a cloud store is current. Any null result falls through to the
    /// leave-or-go-back step.
    /// </summary>
    private string ParentOf(string path) => path switch
    {
        "/actions" => "/agent",
        "/agent" => AgentHost.HomeRoute,
        // Point d'entree : retour vers la route d'entree de la session.
        "/settings/device" => Session.BackOfficeEntryRoute,
        // Cloud : la racine remonte a l'accueil cloud (liste des magasins).
        "/" => CloudHost.Current is not null ? "/home" : null,
        _ => null,
    };

    private async Task<bool> ClosePopoverAsync()
    {
        try
        {
            // True means the JS side reported it closed a popover, so the back press is consumed.
            // A JSException counts as "no popover" so back handling continues, and other
            // exceptions reach the logging continuation.
            return await JS.InvokeAsync<bool>("carreHost.closePopover");
        }
        catch (Microsoft.JSInterop.JSException)
        {
            return false;
        }
    }

    /// <summary>
    /// Route demandee par la session : navigation sur le thread de rendu.
    /// </summary>
    private void OnBackOfficeRouteRequested()
    {
        // Navigation is dispatched to the renderer, like the back handler.
        InvokeAsync(NavigateToRequestedRoute);
    }

    private void NavigateToRequestedRoute()
    {
        // A null route means there is nothing to open, so no navigation occurs.
        string path = Session.TakeBackOfficeRoute();
        if (path is not null)
            NavigationManager.NavigateTo(path);
    }

    /// <summary>
    /// Premier rendu : libere l'ecran de demarrage.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
            Logger?.LogInformation("Main component rendered for the first time");
            // Only on the first render, so the splash is released once per component instance.
            StartupSplash.Release("Main");
        }
        base.OnAfterRender(firstRender);
    }

    public void Dispose()
    {
        Session.BackOfficeRouteRequested -= OnBackOfficeRouteRequested;
        Session.BackRequested -= OnBackRequested;
    }

    /// <summary>
    /// Route data is cascaded under the name "DevRouteData" around each RouteView, so components
    /// below the route can receive it by that name.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Router>(0);
        __builder.AddComponentParameter(1, "AppAssembly", typeof(Main).Assembly);
        __builder.AddComponentParameter(2, "AdditionalAssemblies", S_AdditionalAssemblies);
        __builder.AddAttribute(3, "Found", (RenderFragment<RouteData>)(routeData => __builder2 =>
        {
            __builder2.OpenComponent<CascadingValue<RouteData>>(4);
            __builder2.AddComponentParameter(5, "Value", routeData);
            __builder2.AddComponentParameter(6, "Name", "DevRouteData");
            __builder2.AddComponentParameter(7, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<RouteView>(8);
                __builder3.AddComponentParameter(9, "RouteData", routeData);
                // The default layout is chosen per matched route, so the same router mixes Agent,
                // admin and host layouts.
                __builder3.AddComponentParameter(10, "DefaultLayout", LayoutFor(routeData));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.AddAttribute(11, "NotFound", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<LayoutView>(12);
            // Not-found pages use AdminLayout whatever assembly the requested path would have
            // belonged to.
            __builder2.AddComponentParameter(13, "Layout", typeof(AdminLayout));
            __builder2.AddAttribute(14, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<MudAlert>(15);
                __builder3.AddComponentParameter(16, "Severity", Severity.Warning);
                __builder3.AddComponentParameter(17, "Class", "ma-4");
                __builder3.AddAttribute(18, "ChildContent", (RenderFragment)(__builder4 =>
                {
                    __builder4.AddContent(19, "Page introuvable.");
                }));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    #endregion

}
