/*
 * A Blazor page that loads two system-configuration states, time tracking and the web-app manager,
 * from the configuration API. It shows a switch for each application and writes both states back
 * before the user leaves. OnInitializedAsync fills the availability result, the optional host
 * settings and the two state managers; the render helpers read them, and each switch edits a
 * manager in memory through its setter. SaveAsync saves every loaded manager, marks the system
 * configuration as changed and sets _Saved, which both the Back button path and the navigation
 * guard rely on. The cancellation token passed to the availability filter is cancelled on Dispose.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Shell.Resources;
using Brimera.CarreWebComponents.BackOffice.Stores.Resources;
using Brimera.CarreWebComponents.Services;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stores;

/// <summary>⚙️ Paramètres · Réglages → Back-office : l'articulation du périmètre entre le poste
/// et l'établissement (la configuration du serveur).</summary>
/// <remarks>
/// Interrupteurs de chaque application : grisés tant que l'établissement ne les autorise pas, avec la
/// raison du blocage ; ceux du poste s'annoncent à part. Lecture à l'ouverture, écriture à
/// l'enregistrement — au retour comme sur une navigation interne : un réglage de périmètre ne se
/// perd pas en silence.
/// </remarks>
[Authorize]
[Route("/settings/backoffice")]
public class BackOfficeSettings : ComponentBase, IDisposable
{
    [Inject]
    private BackOfficeChanges Changes { get; set; } = null!;
    [Inject]
    private BackOfficeAppCatalog Catalog { get; set; } = null!;
    [Inject]
    private IStringLocalizer<ShellText> ShellL { get; set; } = null!;
    [Inject]
    private IServiceProvider Services { get; set; } = null!;
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;
    [Inject]
    private NavigationOrchestratorService Navigation { get; set; } = null!;
    [Inject]
    private SystemConfigurationStateApiService ConfigApi { get; set; } = null!;
    [Inject]
    private IStringLocalizer<StoresText> L { get; set; } = null!;
    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Starts true so the Back button and options menu stay disabled, SaveAndBackAsync does nothing
    /// and the navigation guard lets navigation through until OnInitializedAsync has finished.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// Holds the last load failure; if both loads fail, the web-app message overwrites the
    /// time-tracking one.
    /// </summary>
    private string _Error;
    /// <summary>
    /// Null when no IBackOfficeAppSettings is registered, and then no web-app or device switch is
    /// rendered.
    /// </summary>
    private IBackOfficeAppSettings _Host;
    /// <summary>
    /// Null when its load failed; it is then skipped at render and at save.
    /// </summary>
    private TimeTrackerSystemConfigurationManager _TimeTracker;
    /// <summary>
    /// Null when its load failed; rendering then stops after the time-tracking switch, and saving
    /// skips it.
    /// </summary>
    private ZalneRexSystemConfigurationStateManager _WebApp;
    /// <summary>Le périmètre que l'établissement autorise : les interrupteurs hors de ce périmètre
    /// sont grisés.</summary>
    private BackOfficeAppFilterResult _Availability;
    /// <summary>
    /// Set after a successful save so the navigation guard lets the re-issued navigation through
    /// instead of saving a second time.
    /// </summary>
    private bool _Saved;
    private readonly CancellationTokenSource _Cancellation = new();

    protected override async Task OnInitializedAsync()
    {
        // Resolved with GetService rather than [Inject], so a missing registration gives null
        // instead of failing the component.
        _Host = Services.GetService(typeof(IBackOfficeAppSettings)) as IBackOfficeAppSettings;
        var filter = Services.GetService(typeof(IBackOfficeAppFilter)) as IBackOfficeAppFilter;
        // Without a filter, _Availability stays null and ReasonFor never greys anything.
        if (filter != null) _Availability = await filter.GetAsync(_Cancellation.Token);

        // Both requests are started before either is awaited, so they run concurrently.
        var timeTracker = ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.TimeTrackerManager.Code);
        var webApp = ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.ZalneRexManager.Code);

        var resultTimeTracker = await timeTracker;
        // A failed or empty result leaves the manager null and sets the warning text; the other
        // part still loads and renders.
        if (resultTimeTracker is { IsSuccess: true, Data: not null })
            _TimeTracker = new TimeTrackerSystemConfigurationManager(resultTimeTracker.Data);
        else
            _Error = L["LoadFailed", resultTimeTracker.ErrorMessage ?? string.Empty].Value;

        var resultWebApp = await webApp;
        if (resultWebApp is { IsSuccess: true, Data: not null })
            _WebApp = new ZalneRexSystemConfigurationStateManager(resultWebApp.Data);
        else
            _Error = L["LoadFailed", resultWebApp.ErrorMessage ?? string.Empty].Value;

        // Cleared even after a failure, so save and navigation work on whatever did load.
        _Loading = false;
    }

    /// <summary>La raison de griser une application, ou <c>null</c> si elle est libre de se
    /// régler.</summary>
    private string ReasonFor(string code, bool onDevice = false)
    {
        // Hors périmètre : la raison, c'est le profil qui la donne.
        if (_Availability?.AllowedCodes is { } allowed && !allowed.Contains(code))
            return ShellL["Profile"];

        // The back-office entry has no catalog app of its own and takes the products app's state:
        // the code "backoffice" is looked up as "products".
        var app = Catalog.Find(code == "backoffice" ? "products" : code);
        var state = _Availability?.Apps.FirstOrDefault(state => state.App.Code == app?.Code);

        // A code unknown to the catalog is never greyed here, unless the profile check above has
        // already excluded it.
        if (app is null) return null;

        // Device switches use the state's Reason and application switches its ActivationReason;
        // the value is a key localized through ShellL.
        var raison = onDevice ? state?.Reason : state?.ActivationReason;
        return raison != null ? ShellL[raison] : null;
    }

    /// <returns><c>true</c> si la configuration a bien été enregistrée.</returns>
    private async Task<bool> SaveAsync()
    {
        // The web app is saved first, then time tracking. The first failure shows a snackbar and
        // returns, so time tracking is not sent after a web-app failure, and neither the change
        // mark nor _Saved is set.
        foreach (SystemConfigurationStateManager state in new SystemConfigurationStateManager?[] { _WebApp, _TimeTracker })
        {
            if (state is null) continue;

            state.Synchronize();
            var result = await ConfigApi.SaveSystemConfigurationStateApiAsync(state.SystemConfigurationState);

            if (!result.IsSuccess)
            {
                Snackbar.Add(L["SaveFailed", result.ErrorMessage ?? string.Empty], Severity.Error);
                return false;
            }
        }

        // Reached only when every loaded state saved; with both managers null it still marks and
        // returns true.
        Changes.Mark(ETransferConfigDataFlag.SystemConfiguration, null);
        _Saved = true;
        return true;
    }

    private async Task SaveAndBackAsync()
    {
        // While loading, a click does nothing; after a failed save the user stays on the page with
        // the snackbar.
        if (_Loading) return;

        if (await SaveAsync())
            await Navigation.BackAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["BackOfficeSettingsTitle"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderContent);
        builder.CloseComponent();

        // Keeps a centred 900 px column: at a 1200 px width, 50% - 450px = 150px of padding; below
        // 932 px the 16 px floor applies.
        builder.AddMarkupContent(61, "<style>\r\n    /* Un formulaire est centré et borné à 900 px : en marges intérieures, la barre de défilement reste au bord de l'écran. */\r\n    .bs-body { padding-left: max(16px, calc(50% - 450px)); padding-right: max(16px, calc(50% - 450px)); }\r\n</style>");
    }

    private void RenderContent(RenderTreeBuilder content)
    {
        // Catches internal navigation so that leaving the page saves the settings first.
        content.OpenComponent<NavigationLock>(6);
        content.AddComponentParameter(7, "OnBeforeInternalNavigation", EventCallback.Factory.Create<LocationChangingContext>(this, OnBeforeNavigateAsync));
        content.CloseComponent();

        content.OpenComponent<PageHeader>(9);
        content.AddComponentParameter(10, "Title", L["BackOfficeSettingsTitle"].Value);
        content.AddAttribute(11, "LeftSection", (RenderFragment)(left =>
        {
            left.OpenComponent<HeaderButton>(12);
            left.AddComponentParameter(13, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
            left.AddComponentParameter(14, "Label", L["Back"].Value);
            // Back saves before leaving and stays put if saving fails.
            left.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create(this, SaveAndBackAsync));
            left.AddComponentParameter(16, "Disabled", _Loading);
            left.CloseComponent();
        }));
        content.AddAttribute(17, "RightSection", (RenderFragment)(right =>
        {
            right.OpenComponent<HeaderMenu>(18);
            right.AddComponentParameter(19, "Label", L["Options"].Value);
            right.AddComponentParameter(20, "Disabled", _Loading);
            right.AddAttribute(21, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<HeaderMenuItem>(22);
                menu.AddComponentParameter(23, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M15.11,12.45L14,10.24l-3.11,6.21C10.73,16.79,10.38,17,10,17s-0.73-0.21-0.89-0.55L7.38,13H2v5c0,1.1,0.9,2,2,2h16 c1.1,0,2-0.9,2-2v-5h-6C15.62,13,15.27,12.79,15.11,12.45z\"/><path d=\"M20,4H4C2.9,4,2,4.9,2,6v5h6c0.38,0,0.73,0.21,0.89,0.55L10,13.76l3.11-6.21c0.34-0.68,1.45-0.68,1.79,0L16.62,11H22V6 C22,4.9,21.1,4,20,4z\"/></g></g>");
                menu.AddComponentParameter(24, "Label", L["ServiceStatusTitle"].Value);
                menu.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create(this, () => NavigationManager.NavigateTo("settings/services")));
                menu.CloseComponent();
            }));
            right.CloseComponent();
        }));
        content.CloseComponent();

        if (_Loading)
        {
            content.OpenComponent<MudProgressLinear>(26);
            content.AddComponentParameter(27, "Color", Color.Primary);
            content.AddComponentParameter(28, "Indeterminate", true);
            content.CloseComponent();
        }

        // Shown together with whichever part did load.
        if (_Error != null)
        {
            content.OpenComponent<MudAlert>(29);
            content.AddComponentParameter(30, "Severity", Severity.Warning);
            content.AddComponentParameter(31, "Dense", true);
            content.AddComponentParameter(32, "Class", "ma-2");
            content.AddAttribute(33, "ChildContent", (RenderFragment)(alert => alert.AddContent(34, _Error)));
            content.CloseComponent();
        }

        content.OpenElement(35, "div");
        content.AddAttribute(36, "class", "bo-scroll");
        content.OpenComponent<MudPaper>(37);
        content.AddComponentParameter(38, "Elevation", 0);
        content.AddComponentParameter(39, "Class", "bs-body py-2");
        content.AddAttribute(40, "ChildContent", (RenderFragment)RenderBody);
        content.CloseComponent();
        content.CloseElement();
    }

    private void RenderBody(RenderTreeBuilder body)
    {
        body.OpenComponent<MudText>(41);
        body.AddComponentParameter(42, "Typo", Typo.subtitle2);
        body.AddComponentParameter(43, "Class", "mt-4 mb-1");
        body.AddAttribute(44, "ChildContent", (RenderFragment)(text => text.AddContent(45, L["Applications"].Value)));
        body.CloseComponent();

        // Copied to locals so the setter lambdas capture the manager instance used for this
        // render.
        var timeTracker = _TimeTracker;
        // The time-tracking switch takes its reason only from ReasonFor with the code
        // "timemanager".
        if (timeTracker != null)
            body.AddContent(46, Toggle(L["TimeTracking"], timeTracker.ConfigGeneral.IsManagerEnabled,
                v => timeTracker.ConfigGeneral.IsManagerEnabled = v, ReasonFor("timemanager")));

        var webApp = _WebApp;
        // Without the web-app configuration, neither the web apps nor the device section are
        // rendered. The device section needs UseZalneRex for its fallback reason.
        if (webApp == null) return;

        // The backoffice entry is read and written through BackOfficeSwitch and gets a help
        // caption; the other entries map to membership in EnabledWebApps. A reason given by the
        // host wins over ReasonFor.
        foreach (var app in _Host?.WebApps ?? Array.Empty<BackOfficeWebAppToggle>())
        {
            if (app.Code == "backoffice")
            {
                body.AddContent(47, Toggle(app.Name, BackOfficeSwitch.IsOn(webApp.Config),
                    v => BackOfficeSwitch.Set(webApp.Config, v), app.Reason ?? ReasonFor(app.Code)));

                body.OpenComponent<MudText>(48);
                body.AddComponentParameter(49, "Typo", Typo.caption);
                body.AddComponentParameter(50, "Class", "ml-4 mb-1 mud-text-secondary");
                body.AddAttribute(51, "ChildContent", (RenderFragment)(text => text.AddContent(52, L["BackOfficeAppHelp"].Value)));
                body.CloseComponent();
            }
            else
            {
                body.AddContent(53, Toggle(app.Name, webApp.Config.EnabledWebApps.Contains(app.Code),
                    v => webApp.Config.SetWebAppEnabled(app.Code, v), app.Reason ?? ReasonFor(app.Code)));
            }
        }

        var host = _Host;
        // The device section appears only when the host offers at least one device toggle.
        if (host?.DeviceToggles is not { Count: > 0 } deviceToggles) return;

        body.OpenComponent<MudText>(54);
        body.AddComponentParameter(55, "Typo", Typo.subtitle2);
        body.AddComponentParameter(56, "Class", "mt-4 mb-1");
        body.AddAttribute(57, "ChildContent", (RenderFragment)(text => text.AddContent(58, L["OnThisDevice"].Value)));
        body.CloseComponent();

        foreach (var toggle in deviceToggles)
        {
            // The toggle's own reason comes first, then ReasonFor in device mode when it has a
            // code, then the establishment text when UseZalneRex is off. For example, a toggle
            // with no reason and no code, with UseZalneRex false, is greyed with the Establishment
            // text.
            var reason = toggle.Reason
                ?? (toggle.Code != null ? ReasonFor(toggle.Code, true) : null)
                ?? (webApp.Config.UseZalneRex ? null : ShellL["Establishment"].Value);
            body.AddContent(59, Toggle(toggle.Label, toggle.Get(), toggle.Set, reason));
        }
    }

    /// <returns>Le rendu de l'interrupteur, grisé avec sa raison quand il y en a une.</returns>
    private RenderFragment Toggle(string label, bool value, Action<bool> set, string reason) => builder =>
    {
        // The value is not bound two-way: ValueChanged runs set, the callback re-renders this
        // component, and the switch then shows the value read back from the manager.
        builder.OpenComponent<MudSwitch<bool>>(63);
        builder.AddComponentParameter(64, "Value", value);
        builder.AddComponentParameter(65, "ValueChanged", EventCallback.Factory.Create<bool>(this, set));
        builder.AddComponentParameter(66, "Label", label);
        builder.AddComponentParameter(67, "Color", Color.Primary);
        // Any non-null reason, even an empty one, disables the switch and is shown as a caption
        // below it.
        builder.AddComponentParameter(68, "Disabled", reason is not null);
        builder.CloseComponent();
        if (reason is not null)
        {
            builder.OpenComponent<MudText>(69);
            builder.AddComponentParameter(70, "Typo", Typo.caption);
            builder.AddComponentParameter(71, "Class", "ml-4 mb-1 mud-text-disabled");
            builder.AddAttribute(72, "ChildContent", (RenderFragment)(text => text.AddContent(73, reason)));
            builder.CloseComponent();
        }
    };

    private async Task OnBeforeNavigateAsync(LocationChangingContext context)
    {
        // After a save, or while loading, navigation passes without saving.
        if (_Saved || _Loading) return;

        // The navigation is held while saving; after success it is issued again to the same
        // target, and _Saved lets that second pass through. On failure the user stays on the page.
        context.PreventNavigation();

        if (await SaveAsync())
            NavigationManager.NavigateTo(context.TargetLocation);
    }

    public void Dispose()
    {
        // Cancels the availability request if it is still waiting on the token.
        _Cancellation.Cancel();
        _Cancellation.Dispose();
    }
}
